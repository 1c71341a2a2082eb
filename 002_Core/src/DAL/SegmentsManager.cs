/*
 * Fetches the segment list for a language through a single shared SegmentsSource and turns the
 * reply into SyncronizeSegmentsCompletedEventArgs. SyncronizeSegmentsTaskAsync awaits the source,
 * then ParseSegments builds Segment objects from the reply's Data array and copies an optional
 * Description. The static constructor creates the one instance that every call uses.
 */
namespace Core.DAL
{
    using Core.BL.Managers;
    using Core.DL;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public class SegmentsManager
    {
        private SegmentsSource segmentsSource;
        protected static SegmentsManager _me;

        static SegmentsManager()
        {
            _me = new SegmentsManager();
        }

        protected SegmentsManager()
        {
            this.segmentsSource = new SegmentsSource();
        }

        /// <summary>
        /// A reply that already carries an error comes back with no segments and that error. Any
        /// parse failure is logged and recorded on the returned args' Error as a Parse error.
        /// </summary>
        private Core.BL.Managers.SegmentsManager.SyncronizeSegmentsCompletedEventArgs ParseSegments(ApiCallCompletedEventArgs reply)
        {
            // Segments and Description start null and the reply's error is copied in, so the early
            // return below needs no extra work.
            Core.BL.Managers.SegmentsManager.SyncronizeSegmentsCompletedEventArgs args = new Core.BL.Managers.SegmentsManager.SyncronizeSegmentsCompletedEventArgs(null, null, reply.Error);
            try
            {
                if (reply.Error != null)
                {
                    return args;
                }
                List<Core.BL.Segment> list = new List<Core.BL.Segment>();
                BaseParser.CheckAttribute(reply.Reply, "Data", typeof(List<object>));
                long itemIndex = 0L;
                // Each Data item goes to Segment.FromJSON in order; the enumerator is disposed in
                // the finally block even when an item throws.
                List<object>.Enumerator enumerator = (reply.Reply["Data"] as List<object>).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        object current = enumerator.Current;
                        // The number in the prefix is the item's position in Data, counted from 0,
                        // not a segment id; for example, a failure on the third item gives a
                        // message starting "Hall item Id=2: ".
                        string itemPrefix = $"Hall item Id={itemIndex}: ";
                        try
                        {
                            list.Add(Core.BL.Segment.FromJSON(current));
                        }
                        catch (Exception exception)
                        {
                            // One bad item aborts the whole parse: the partly filled list is
                            // dropped and Segments stays null.
                            throw new Exception(itemPrefix + " : " + exception.Message);
                        }
                        itemIndex += 1L;
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                args.Segments = list;
                if (BaseParser.HasOptionalAttribute(reply.Reply, "Description", typeof(string)))
                {
                    args.Description = Convert.ToString(reply.Reply["Description"]);
                }
            }
            catch (Exception error)
            {
                Logging.Error(error.Message);
                // Records the failure as a Parse error with code 2 and the reply URL; the args are
                // still returned rather than thrown.
                args.Error = new CallError(CallError.ErrorTypes.Parse, 2L, reply.Url, error.Message, null, null);
            }
            return args;
        }

        public static async Task<Core.BL.Managers.SegmentsManager.SyncronizeSegmentsCompletedEventArgs> SyncronizeSegmentsTaskAsync(CancellationToken token, string LangIso3)
        {
            SegmentsManager manager = _me;
            ApiCallCompletedEventArgs reply = await _me.segmentsSource.SyncronizeSegmentsTaskAsync(token, LangIso3);
            return manager.ParseSegments(reply);
        }
    }
}
