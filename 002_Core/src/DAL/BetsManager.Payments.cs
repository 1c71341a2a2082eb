using System.Threading;
using System.Threading.Tasks;
using Core.DL;

namespace Core.DAL
{
    /// <summary>
    /// GetLiveSports, moved here from BetsManager.LiveEventRequests.cs: between its requests it awaits PaymentSystemsManager.t(), which
    /// exists nowhere, so this piece is left out. Nothing calls GetLiveSports.
    /// </summary>
    public partial class BetsManager
    {
        public static async Task<BL.Managers.BetsManager.GetSportsCompletedEventArgs> GetLiveSports(CancellationToken cancellationToken, long[] categories, string baseBet)
        {
            ApiCallCompletedEventArgs apiCallCompletedEventArgs = await _me.src.GetOfflineEventsTask(cancellationToken, baseBet);
            // When a snapshot is required, the offline response is replaced by a live-events
            // response for the categories, and only that response is parsed.
            if (BaseParser.IsSnapshotRequestNedded(apiCallCompletedEventArgs))
            {
                await _me.src.GetLiveEventsBySportTask(cancellationToken, categories, 0L, baseBet);
                await BL.Managers.PaymentSystemsManager.t();
                // Only the result of this second call is kept. The result of the first call is
                // discarded.
                apiCallCompletedEventArgs = await _me.src.GetLiveEventsBySportTask(cancellationToken, categories, 0L, baseBet);
            }
            BL.Managers.BetsManager.GetSportsCompletedEventArgs result = await _me.m(apiCallCompletedEventArgs, null);
            return result;
        }

    }
}
