/*
 * Holds the result of a call that returns items keyed by Int64 id: new or modified items, deleted
 * ids, a modification timestamp, timings and an error passed to the base class. Both collections
 * are created empty on first read when null, so callers can enumerate them without null checks.
 * SetIsSnapshot returns the same instance, so it can be chained after a constructor.
 * ApplyWebSocketChanges does nothing unless a subclass overrides it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.BL
{
    [Serializable]
    public partial class BasePayloadCompletedEventArgs<T> : BaseApiCallCompletedEventArgs
    {

        /// <summary>
        /// Protected so subclasses can set it directly; it stays false until SetIsSnapshot changes
        /// it.
        /// </summary>
        protected bool isSnapshot = false;

        private Dictionary<Int64, T> newOrModifiedItems = null;
        private List<Int64> deletedEventsIds = null;

        /// <summary>
        /// Leaves HttpModifyDate at 0; both collections read back empty through their getters.
        /// </summary>
        public BasePayloadCompletedEventArgs(DL.CallError callError = null) : base(callError) { }

        public BasePayloadCompletedEventArgs(Dictionary<Int64, T> reply, Int64 timestamp, DL.CallError error)
            : base(error)
        {
            this.NewOrModifiedItems = reply;
            this.HttpModifyDate = timestamp;
        }

        public BasePayloadCompletedEventArgs(Dictionary<Int64, T> reply, List<Int64> deletedEvents, Int64 timestamp, DL.CallError error)
            : base(error)
        {
            this.NewOrModifiedItems = reply;
            this.DeletedEventsIds = deletedEvents;
            HttpModifyDate = timestamp;
        }


        public TimeSpan ElapsedWebCallTime { get; set; }

        public TimeSpan ElapsedParsingTime { get; set; }

        /// <summary>
        /// The result of a DAL list call (BetsParseResult): its items, timings and exception, whose error becomes the
        /// result's error.
        /// </summary>
        public BasePayloadCompletedEventArgs(Dictionary<Int64, T> reply, TimeSpan elapsedWebCallTime, TimeSpan elapsedParsingTime, Exception exception = null)
            : base(Core.DAL.BetsParseException.ErrorOf(exception))
        {
            // This overload sets no deleted ids and no timestamp, so HttpModifyDate stays 0.
            this.NewOrModifiedItems = reply;
            this.ElapsedWebCallTime = elapsedWebCallTime;
            this.ElapsedParsingTime = elapsedParsingTime;
        }

        public bool IsSnapshot
        {
            get { return isSnapshot; }
        }

        public Dictionary<Int64, T> NewOrModifiedItems
        {
            get
            {
               // A null reply given to a constructor reads back as a new empty dictionary, and
               // items added to it stay on this instance.
               if(newOrModifiedItems == null)newOrModifiedItems = new Dictionary<long, T>();
                return newOrModifiedItems;
            }
            set
            {
                this.newOrModifiedItems = value;
            }
        }

        public List<Int64> DeletedEventsIds
        {
            get
            {
               if(deletedEventsIds == null)deletedEventsIds = new List<Int64>();
                return deletedEventsIds;
            }
            set
            {
                this.deletedEventsIds = value;
            }
        }

        public Int64 HttpModifyDate
        {
            get;
            set;
        }

        /// <summary>
        /// Completes at once without changing anything here.
        /// </summary>
        public virtual async Task ApplyWebSocketChanges(Managers.BetsManager.WebSocketMessageReceivedEventArgs WebSocketMessage) {}

        public virtual BasePayloadCompletedEventArgs<T> SetIsSnapshot(bool isSnapshot)
        {
            this.isSnapshot = isSnapshot;
            return this;
        }
    }
}
