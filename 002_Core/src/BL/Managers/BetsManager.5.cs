using System;
using System.Threading;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
	public static partial class BetsManager
	{
        #region async/await methods

        /// <summary>
        /// Extension methods on CancellationToken, so callers write
        /// token.GetLiveEventsBySportTaskAsync(...). Each forwards its arguments unchanged to the
        /// DAL method of the same name, and this layer adds no checks or caching.
        /// </summary>
        public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsBySportTaskAsync(this CancellationToken cancelToken, long[] sids, string lng)
        {
            return await Core.DAL.BetsManager.GetLiveEventsBySportTaskAsync(cancelToken, sids, lng);
        }

        public static async Task<BasePayloadCompletedEventArgs<SportType>> GetOfflineEventsWithExtrasTaskAsync(this CancellationToken cancelToken, long[] sids, long eventId, string lng)
        {
            return await Core.DAL.BetsManager.GetOfflineEventsWithExtrasTaskAsync(cancelToken, sids, eventId, lng);
        }

        public static async Task<GetSportsCompletedEventArgs> GetOfflineEventsTaskAsync(this CancellationToken cancelToken, string lng)
        {
            return await Core.DAL.BetsManager.GetOfflineEventsTaskAsync(cancelToken, lng);
        }

        /// <summary>
        /// The parameter is named dt here, but it is passed in the DAL's event position. Keep the
        /// argument order the same as the DAL signature.
        /// </summary>
        public static async Task<BasePayloadCompletedEventArgs<SportType>> GetOfflineEventsWithExtrasByEventTaskAsync(this CancellationToken cancelToken, long[] sids, long dt, string lng)
        {
            return await Core.DAL.BetsManager.GetOfflineEventsWithExtrasByEventTaskAsync(cancelToken, sids, dt, lng);
        }

        /// <summary>
        /// chids are championship ids, not the sport ids that the other calls take.
        /// </summary>
        public static async Task<GetExtrasCompletedEventArgs> GetOfflineExtrasTaskAsync(this CancellationToken cancelToken, long[] chids, string lng)
        {
            return await Core.DAL.BetsManager.GetOfflineExtrasTaskAsync(cancelToken, chids, lng);
        }

        #endregion
    }
}
