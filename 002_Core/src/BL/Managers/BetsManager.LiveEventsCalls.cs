/*
 * Exposes live-event queries to the business layer by forwarding each call, with its cancellation
 * token, the array c and the _ref string, unchanged to the same-named methods on
 * Core.DAL.BetsManager and returning their awaited result without caching or transforming it.
 */
using System;
using Core.BL;
using Core.DAL;
using Core.DL;
using System.Threading.Tasks;
using System.Threading;

namespace Core.BL.Managers
{
    public static partial class BetsManager
    {
        /// <summary>
        /// Unlike the other methods, this one also passes sport_id and returns a different
        /// event-args type.
        /// </summary>
        public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsBySportTaskAsync(CancellationToken ct, long[] c, long sport_id, string _ref)
        {
            return await Core.DAL.BetsManager.GetLiveEventsBySport(ct, c, sport_id, _ref);
        }
        /// <summary>
        /// Each overload with or without c calls the matching DAL overload.
        /// </summary>
        public static async Task<GetSportsCompletedEventArgs> GetLiveEventsTaskAsync(CancellationToken ct, string _ref)
        {
            return await Core.DAL.BetsManager.GetLiveEventsTaskAsync(ct, _ref);
        }
        public static async Task<GetSportsCompletedEventArgs> GetLiveEventsTaskAsync(CancellationToken ct, long[] c, string _ref)
        {
            return await Core.DAL.BetsManager.GetLiveEventsTaskAsync(ct, c, _ref);
        }
        /// <summary>
        /// The Detailed pair mirrors the plain pair but calls the DAL's detailed queries.
        /// </summary>
        public static async Task<GetSportsCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken ct, long[] c, string _ref)
        {
            return await Core.DAL.BetsManager.GetLiveEventsDetailedTaskAsync(ct, c, _ref);
        }
        public static async Task<GetSportsCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken ct, string _ref)
        {
            return await Core.DAL.BetsManager.GetLiveEventsDetailedTaskAsync(ct, _ref);
        }
    }
}
