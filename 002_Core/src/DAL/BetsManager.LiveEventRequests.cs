/*
 * Fetches event data for a base bet through the shared _me instance's src and parses it into sport
 * results. Each overload awaits the request, passes baseBet and the response to z, then hands the
 * response to a parser.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Core.DL;
using Core.BL;
using Core.BL.Managers;

namespace Core.DAL
{
    public partial class BetsManager
    {
        public static async Task<BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetLiveEventsBySport(CancellationToken cancellationToken, string baseBet)
        {
            // Uses the offline events request, and GetSports parses the response instead of
            // SportTypePayloadAsync.
            ApiCallCompletedEventArgs apiCallCompletedEventArgs = await _me.src.GetOfflineEventsTask(cancellationToken, baseBet);
            await z(baseBet, apiCallCompletedEventArgs);
            BL.Managers.BetsManager.GetSportsCompletedEventArgs result = await _me.GetSports(apiCallCompletedEventArgs);
            return result;
        }

        public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsBySport(CancellationToken cancellationToken, long[] categories, string baseBet)
        {
            ApiCallCompletedEventArgs apiCallCompletedEventArgs = await _me.src.GetLiveEventsBySportTask(cancellationToken, categories, baseBet);
            await z(baseBet, apiCallCompletedEventArgs);
            SportTypePayloadCompletedEventArgs result = await _me.SportTypePayloadAsync(apiCallCompletedEventArgs, true);
            return result;
        }

        public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsBySport(CancellationToken cancellationToken, long[] categories, long latestUpdateID, string baseBet)
        {
            ApiCallCompletedEventArgs apiCallCompletedEventArgs = await _me.src.GetLiveEventsBySportTask(cancellationToken, categories, latestUpdateID, baseBet);
            // When the parser says a snapshot is needed, the update is dropped and requested again
            // with update ID 0, the same value that the final line treats as a full load.
            if (BaseParser.IsSnapshotRequestNedded(apiCallCompletedEventArgs))
            {
                apiCallCompletedEventArgs = await _me.src.GetLiveEventsBySportTask(cancellationToken, categories, 0L, baseBet);
                await z(baseBet, apiCallCompletedEventArgs);
                SportTypePayloadCompletedEventArgs ba = await _me.SportTypePayloadAsync(apiCallCompletedEventArgs, true);
                return ba;
            }
            await z(baseBet, apiCallCompletedEventArgs);
            // The flag is true only for latestUpdateID 0: an ID of 0 gives true, while 57 gives
            // false.
            return await _me.SportTypePayloadAsync(apiCallCompletedEventArgs, latestUpdateID == 0L);
        }

    }
}
