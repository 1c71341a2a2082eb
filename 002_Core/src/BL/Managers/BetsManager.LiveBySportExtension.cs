using System;
using System.Threading;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
	public static partial class BetsManager
	{
        #region async/await methods

        /// <summary>
        /// Declared as an extension on CancellationToken, so a caller's token can start the
        /// live-events request for these sport ids and language.
        /// </summary>
        public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsBySportTaskAsync(this CancellationToken cancelToken, long[] sids, string lng)
        {
            // Hands the token, ids and language unchanged to the data-access layer and returns its
            // awaited result.
            return await Core.DAL.BetsManager.GetLiveEventsBySport(cancelToken, sids, lng);
        }

        #endregion
    }
}
