/*
 * Keeps the segment list and the active segment in static state, and decides whether a section is
 * permitted from a fixed table of allowed-section flags per segment id. The static constructor
 * sets a placeholder active segment, named with a localized string from StringTable, so
 * IsSectionAllowed gives an answer before any segments are loaded.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using Core.DL;
using Core.MD.SR;



namespace Core.BL.Managers
{
    public static class SegmentsManager
    {

        #region Static Data
        public const long SEGMENT_ID_DUMMY = 0;
        public const long SEGMENT_ID_NETWORK = 1;
        public const long SEGMENT_ID_BL = 2;

       
        public static event ActiveSegmentChangedEventHandler ActiveSegmentChangedEvent;
        public delegate void ActiveSegmentChangedEventHandler(Segment ActiveSegment);

        /// <summary>
        /// ToList returns a new list, so callers who change it do not change the stored segments.
        /// </summary>
        public static List<Segment> Segments { get { return _Segments.ToList(); } }
        public static Segment ActiveSegment { get { return _ActiveSegment; } }


        /// <summary>
        /// With no explicit values the members are None 0, Toto 1, Cart 2, LiveCart 3. For example,
        /// Cart | LiveCart equals 3, so HasFlag(Toto) is true for the network and BL segments.
        /// </summary>
        [Flags]
        public enum AllowedSections { None, Toto, Cart, LiveCart, PaySystemsOnline = LiveCart, PaySystemsOffline = Cart }
        
        private static Dictionary<long, AllowedSections> _AllowedSetionsBySegment { get; set; } //static
        private static Segment _ActiveSegment { get; set; }
        
        private static List<Segment> _Segments { get; set; }
        private static Segment DummySegement { get; set; }

        #endregion



        #region CTR
        static SegmentsManager()
        {
            // An empty handler lets the event be raised without a null check.
            ActiveSegmentChangedEvent = (ActiveSegment) => { return; }; // initialize 
            _Segments = new List<Segment>();
            // The placeholder uses SEGMENT_ID_NETWORK, not SEGMENT_ID_DUMMY, so until it is
            // replaced it gets the network segment's Cart and LiveCart permissions.
            DummySegement = new Segment(SEGMENT_ID_NETWORK, StringTable.Get(20909), null);
            _ActiveSegment = DummySegement;
            _AllowedSetionsBySegment = new Dictionary<long, AllowedSections>()
            {
                {SEGMENT_ID_DUMMY, AllowedSections.None},
                {SEGMENT_ID_NETWORK, AllowedSections.Cart | AllowedSections.LiveCart},
                {SEGMENT_ID_BL, AllowedSections.Cart | AllowedSections.LiveCart}
            };
        }
        #endregion
        #region Methods
        public static bool IsSectionAllowed(AllowedSections requestingSections)
        {
            // The ContainsKey check makes an active id other than 0, 1 or 2 return false instead
            // of throwing. HasFlag needs every requested bit, and requesting None (0) returns true
            // for any known id.
            return (_AllowedSetionsBySegment.ContainsKey(ActiveSegment.Id) &&  _AllowedSetionsBySegment[ActiveSegment.Id].HasFlag(requestingSections));
        }

        #endregion


 
        #region EventArgs
        public class SyncronizeSegmentsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public string Description { get; set; }
            public List<Segment> Segments { get; set; }
            public SyncronizeSegmentsCompletedEventArgs(List<Segment> segments, string Description, CallError error) : base(error) 
            { 
                Segments = segments;
                this.Description = Description;
            }
        }
        #endregion

    }
}
