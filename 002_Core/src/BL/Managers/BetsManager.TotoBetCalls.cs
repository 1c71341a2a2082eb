/*
 * Gates three Toto operations (checkout, a user's bet listing and the winning-bets listing) behind
 * the Toto section check in SegmentsManager. When the section is not allowed, each method builds a
 * result holding a BL-type CallError and never reaches the data layer. Otherwise it awaits the
 * matching Core.DAL.BetsManager method with the same arguments and returns that result. The check
 * runs on every call, and no state is shared between calls.
 */
using System.Threading;
using System.Threading.Tasks;
using Core.DL;

namespace Core.BL.Managers
{
    public static partial class BetsManager
    {
        #region Public Methods

        #region Toto

        public static async Task<TotoCheckoutCompletedEventArgs> CheckoutTotoTaskAsync(CancellationToken cancellationToken,
            long totoId, double amount, long[] eventIds, long[] outcomeIds, long[] marketIds, long[] oddIds,
            string token, string currency, string language)
        {
            TotoCheckoutCompletedEventArgs result;
            // The section check comes before any data-layer call, so a disallowed section sends no
            // request and reports the refusal inside the result rather than by an exception.
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Toto))
            {
                result = new TotoCheckoutCompletedEventArgs(TotoCheckoutCompletedEventArgs.Status.GeneralError, "",
                    new CallError(CallError.ErrorTypes.BL, 6L, null, null, null, null));
            }
            else
            {
                // All arguments pass through as given; the four id arrays get no length or null
                // check here.
                result = await Core.DAL.BetsManager.TotoCheckoutTaskAsync(cancellationToken, totoId, amount, eventIds,
                    outcomeIds, marketIds, oddIds, token, currency, language);
            }

            return result;
        }

        public static async Task<GetTotoBetsCompletedEventArgs> GetTotoBetsTaskAsync(CancellationToken cancellationToken,
            long totoId, long userId, long offset, long limit, string token)
        {
            GetTotoBetsCompletedEventArgs result;
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Toto))
            {
                // The zeros and the null only fill the payload, so callers must check the error
                // before using them.
                result = new GetTotoBetsCompletedEventArgs(0L, 0L, null,
                    new CallError(CallError.ErrorTypes.BL, 6L, null, null, null, null));
            }
            else
            {
                result = await Core.DAL.BetsManager.GetTotoBetsTaskAsync(cancellationToken, totoId, userId, offset,
                    limit, token);
            }

            return result;
        }

        public static async Task<GetTotoWinBetsCompletedEventArgs> GetTotoWinBetsTaskAsync(
            CancellationToken cancellationToken, long totoId, long offset, long limit, string token)
        {
            GetTotoWinBetsCompletedEventArgs result;
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Toto))
            {
                // As with the other refusals, the payload is zero and null, and only the attached
                // error is meaningful.
                result = new GetTotoWinBetsCompletedEventArgs(0L, null,
                    new CallError(CallError.ErrorTypes.BL, 6L, null, null, null, null));
            }
            else
            {
                result = await Core.DAL.BetsManager.GetTotoWinBetsTaskAsync(cancellationToken, totoId, offset, limit,
                    token);
            }

            return result;
        }

        #endregion

        #endregion
    }
}
