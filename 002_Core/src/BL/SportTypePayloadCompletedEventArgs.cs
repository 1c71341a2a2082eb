/*
 * Holds the outcome of a sport-type payload request together with the working state used while it
 * is applied: merge delegates set in every constructor, buffers for incoming web-socket messages
 * and for unknown coefficients and events, and locks shared across instances.
 * UpdateEventDateCollection builds a sorted list of distinct event start times from the new or
 * modified sports and raises CollectionChangedEvent with it. ApplyNames applies a names dictionary
 * on a background task, announces success through a static event, and logs any failure instead of
 * throwing. ResetSocketState returns the message counters and buffers to their empty state.
 */
using System.Linq;
using Core.BL.Managers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Threading;
using System.Threading.Tasks;
using Core.DL;
using ModernHttpClient;
using WebSocket4Net;


#pragma warning disable 162


namespace Core.BL
{
	#region

	[Serializable]
	public partial class SportTypePayloadCompletedEventArgs : BasePayloadCompletedEventArgs<SportType>
	{
		#region Events

		/// <summary>
		/// Every constructor subscribes a no-op handler, so raising this event works even when no
		/// one else has subscribed.
		/// </summary>
		public event DateCollectionChangedEventHandler CollectionChangedEvent;

		/// <summary>
		/// These are public fields, so callers can replace them; CreateEventHandlers points them at
		/// the internal merge methods.
		/// </summary>
		public Action<Dictionary<long, SportType>, bool> MergeSports;
		public Action<Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>>> MergeMains;
		public Action<Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>>> MergeExtras;

		#endregion
		/// <summary>
		/// Stays null until UpdateEventDateCollection finds new or modified items, and keeps its
		/// previous list otherwise.
		/// </summary>
		List<DateTime> EventDatesCollection;

		#region Constructors

		/// <summary>
		/// Only this constructor sets IsLive; the other two leave it false.
		/// </summary>
		public SportTypePayloadCompletedEventArgs(bool IsLive, Core.DL.CallError error = null)
			: base(error)
		{
			CollectionChangedEvent = delegate { return; };

			#region
			// The capacity of 100 only preallocates storage; the list can still grow past it.
			WebSocketBuffer = new List<BetsManager.WebSocketMessageReceivedEventArgs>(WebSocketBufferSize);
			UnknownCoeffsBufferDictionary = new Dictionary<long, UnknownCoeffsBuffer>();
            UnknownEventsIds = new List<long>();
			#endregion

			this.IsLive = IsLive;
			CreateEventHandlers();
		}
		public SportTypePayloadCompletedEventArgs(Dictionary<long, SportType> reply, List<long> deletedEvents,
			long ts, Core.DL.CallError error)
			: base(reply, deletedEvents, ts, error)
		{
			CollectionChangedEvent = delegate { return; };

			#region
			WebSocketBuffer = new List<BetsManager.WebSocketMessageReceivedEventArgs>(WebSocketBufferSize);
			UnknownCoeffsBufferDictionary = new Dictionary<long, UnknownCoeffsBuffer>();
            UnknownEventsIds = new List<long>();
			#endregion

			CreateEventHandlers();
		}
        public SportTypePayloadCompletedEventArgs(Dictionary<long, SportType> reply, long ts, [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")] Core.DL.CallError error) : base(reply, ts, error)
        {
            CollectionChangedEvent = delegate { return; };

            #region
            WebSocketBuffer = new List<BetsManager.WebSocketMessageReceivedEventArgs>(WebSocketBufferSize);
            UnknownCoeffsBufferDictionary = new Dictionary<long, UnknownCoeffsBuffer>();
            UnknownEventsIds = new List<long>();
            #endregion
            CreateEventHandlers();
        }

		#endregion
        public event GetChangesNeededEventHandler GetChangesNeededEvent;

        #region ApplyChanges

		#region Events
		/// <summary>
		/// Example: events starting at 10:00, 10:00 and 09:00 give the list [09:00, 10:00]. When
		/// NewOrModifiedItems is null or empty, the old list, possibly null, is kept and the event
		/// is still raised with it.
		/// </summary>
		public void UpdateEventDateCollection()
		{
			if (NewOrModifiedItems != null && NewOrModifiedItems.Count > 0)
				EventDatesCollection = NewOrModifiedItems.Values.SelectMany(item => item.Championships.Values)
					.SelectMany(championship => championship.Events.Values)
					.Select(item => item.BeginTime)
					.Distinct()
					.OrderBy(item => item)
					.ToList();

			if (CollectionChangedEvent != null)
			{
				CollectionChangedEvent(this, new DatesCollectionChangedEventArgs(EventDatesCollection));
			}
		}

		public static event NamesSynchronisedEventHandler NamesSynchronisedEvent;

		/// <summary>
		/// Хэндлер
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Вообще никаких исключений не должно быть выкинуто наружу"), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Вообще никаких исключений не должно выкидываться во время обработки")]
		[SuppressMessage("Microsoft.Design", "CA2000:It is perfectly ok to not dispose of memory stream")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Плохой общий код. Не вижу смысла его улучшать.")]
		public async Task ApplyNames(Dictionary<long, SportType> Names)
		{
			// The apply runs on a thread-pool task and blocks there on ApplyNewValuesToTheCart, so
			// awaiting ApplyNames completes only after the names are applied and the event has
			// fired.
			await Task.Factory.StartNew(() =>
			{
				// Collects any exception thrown by the apply or by event subscribers; nothing is
				// rethrown to the caller.
				var TempExceptionItemaction = new ExceptionItemaction(Content: "ApplyNames was failed.");
				try
				{
					ApplyNewValuesToTheCart(Names).GetAwaiter().GetResult();
					// Subscribers receive the names and this instance. The event is skipped if the
					// apply threw.
					NamesSynchronisedEvent?.Invoke(Names, this);
				}

				catch (Exception e)
				{
					TempExceptionItemaction.AddInformation(exception: e);
				}

				// A warning is logged only when at least one exception was recorded.
				if (TempExceptionItemaction.Exceptions?.Any() ?? false) Logger.Warn(TempExceptionItemaction);
			});
		}
		#endregion


		#endregion

		#region

		#region WEB SOCKET MESSAGES RELATED


		private const Int32 WebSocketBufferSize = 100;
		private long WebSocketCurrentMessageCounter;
		private long LastProcessedMessageCounter;

		/// <summary>
		/// Both bounds return 0 for an empty buffer; otherwise each read scans the whole buffer.
		/// </summary>
		private long WebSocketBufferMin
		{
			get
			{
				if (WebSocketBuffer.Count < 1) return 0;

				return WebSocketBuffer.Min(item => item.WebSocketMessageArgs.Counter);

			}
		}
		private long WebSocketBufferMax
		{
			get
			{
				if (WebSocketBuffer.Count < 1) return 0;
				return WebSocketBuffer.Max(item => item.WebSocketMessageArgs.Counter);
			}
		}

		protected List<BetsManager.WebSocketMessageReceivedEventArgs> WebSocketBuffer;
		protected Dictionary<long, UnknownCoeffsBuffer> UnknownCoeffsBufferDictionary;

		/// <summary>
		/// Clears the counters and both buffers, but leaves UnknownEventsIds as it is.
		/// </summary>
		public void ResetSocketState()
		{
			LastProcessedMessageCounter = 0;
			WebSocketCurrentMessageCounter = 0;
			WebSocketBuffer.Clear();
			UnknownCoeffsBufferDictionary.Clear();
		}

		#endregion WEB SOCKET MESSAGES RELATED
        public bool IsLive;

		#endregion

		#region

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Общего и безопасного решения нет. Работа с сетью.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Потому что иначе будут потеряны последние изменения")]
        public Task UnknownEventNamesProccessTask;
        /// <summary>
        /// These fields are static, so they are shared by every instance, and each semaphore admits
        /// one holder at a time.
        /// </summary>
        static readonly SemaphoreSlim SnapshotRequestingLock = new SemaphoreSlim(1);
        static DateTime? LastSnapshotRequested;
		#endregion
        static readonly SemaphoreSlim _sl = new SemaphoreSlim(1);
		List<long> UnknownEventsIds;
		#region
		/// <summary>
		/// All three constructors call this, so the merge delegates are never null right after
		/// construction.
		/// </summary>
		private void CreateEventHandlers()
		{
			MergeSports = MergeSportsInternal;
			MergeMains = MergeMainsInternal;
			MergeExtras = MergeExtrasInternal;
		}
		#endregion
	}
	#endregion
}
