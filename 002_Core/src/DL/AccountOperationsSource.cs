/*
 * Builds the query URLs for an account's operations, withdrawals, current bets, calculated bets
 * and withdrawal cancellation, and passes each URL to GetApiRequestTask with a request-type
 * number. For the four list kinds, CheckIsAvailable cancels the token it issued for the previous
 * request of that kind and issues a fresh one, so only the newest token of each kind stays live.
 * TicketInfo requests are gated instead by the shared IsAvailable flag, which LockAvailable
 * clears.
 */
namespace Core.DL
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using Core.BL.Managers;

    public class AccountOperationsSource : BaseSource
    {
        /// <summary>
        /// Request kinds, passed as ints in the type argument of GetApiRequestTask;
        /// CheckIsAvailable and LockAvailable receive the same numbers.
        /// </summary>
        private enum RequestType : int
        {
            Operations = 1,
            Withdrawals = 2,

            CurrentBets = 3,
            CalculatedBets = 4,
            CancelWithdraw = 5,
            TicketInfo = 6
        }

        /// <summary>
        /// One cancellation source per kind, keyed by the enum's int value. CheckIsAvailable
        /// replaces the entry of a list kind on each call, so that entry belongs to the latest
        /// check of that kind. This class never replaces the CancelWithdraw and TicketInfo entries.
        /// </summary>
        private Dictionary<int, CancellationTokenSource> htCEs = new Dictionary<int, CancellationTokenSource> { { (int)RequestType.Operations, new CancellationTokenSource() },
        { (int)RequestType.Withdrawals, new CancellationTokenSource() },
        { (int)RequestType.CurrentBets, new CancellationTokenSource() },
        { (int)RequestType.CalculatedBets, new CancellationTokenSource() },
        { (int)RequestType.CancelWithdraw, new CancellationTokenSource() },
        { (int)RequestType.TicketInfo, new CancellationTokenSource() } };

        public override bool CheckIsAvailable(int iRequsetType, CancellationToken ExternalToken, out CancellationToken InternalToken)
        {
            // The base call assigns InternalToken first, and only the four list kinds overwrite it
            // below.
            base.CheckIsAvailable(iRequsetType, ExternalToken, out InternalToken);

            var bRes = false;

            // A number outside the enum counts as available and keeps the token the base gave.
            if (!Enum.IsDefined(typeof(RequestType), iRequsetType))
                return true;

            switch ((RequestType)iRequsetType)
            {
                case RequestType.Operations:
                case RequestType.Withdrawals:
                case RequestType.CurrentBets:
                case RequestType.CalculatedBets:
                    if (htCEs.ContainsKey(iRequsetType))
                    {
                        // Cancels the token handed out by the earlier check of this kind before
                        // its source is replaced. For example, a second Operations check cancels
                        // the first one's token.
                        if (htCEs[iRequsetType].Token.CanBeCanceled)
                            htCEs[iRequsetType].Cancel();

                        // The new token fires when the caller's token is cancelled or when the
                        // next check of the same kind cancels this source.
                        htCEs[iRequsetType] = CancellationTokenSource.CreateLinkedTokenSource(ExternalToken, new CancellationTokenSource().Token);
                        InternalToken = htCEs[iRequsetType].Token;
                    }
                    bRes = true;
                    break;
                case RequestType.CancelWithdraw:
                    bRes = true;
                    break;
                case RequestType.TicketInfo:
                    // Unlike the list kinds, TicketInfo is refused once LockAvailable has cleared
                    // IsAvailable. Nothing in this class sets the flag back to true.
                    bRes = IsAvailable;
                    break;
            }

            return bRes;
        }

        public override void LockAvailable(int RequsetType)
        {
            base.LockAvailable(RequsetType);

            // Only TicketInfo clears the shared flag; other kinds run just the base logic.
            if (RequsetType != (int)RequestType.TicketInfo)
                return;

            IsAvailable = false;
        }

        public Task<ApiCallCompletedEventArgs> GetOperations(CancellationToken token,
                                                             long iPage, long iPerPage, long md, string langIso3, string sAccessToken)
        {
            var sUrl = API_METHODS_DIRECTORY + API_METHOD_GET_OPERATIONS + "?iPage={0}&iPerPage={1}&dcModifyDate={2}";

            sUrl += GetModifyDateParam(md, false);
            sUrl += GetLangUrlParam(langIso3, false);

            // The placeholders are filled after the extra parameters are appended. Page 2 with 20
            // per page gives iPage=2&iPerPage=20, and the escaped access token lands in slot {2}.
            sUrl = string.Format(sUrl, iPage, iPerPage, Uri.EscapeDataString(sAccessToken));

            return GetApiRequestTask(sUrl, token, type: (int)RequestType.Operations);
        }

        public Task<ApiCallCompletedEventArgs> GetWithdrawals(CancellationToken token,
                                                              long iPage, long iPerPage, long md, string langIso3, string sAccessToken)
        {
            var sUrl = API_METHODS_DIRECTORY + API_METHOD_GET_WITHDRAWALS + "?iPage={0}&iPerPage={1}&dcModifyDate={2}";

            sUrl += GetModifyDateParam(md, false);
            sUrl += GetLangUrlParam(langIso3, false);
            sUrl = string.Format(sUrl, iPage, iPerPage, Uri.EscapeDataString(sAccessToken));

            return GetApiRequestTask(sUrl, token, type: (int)RequestType.Withdrawals);
        }

        public Task<ApiCallCompletedEventArgs> GetCurrentBets(CancellationToken token,
                                                              long iPage, long iPerPage, long md, string langIso3, string sAccessToken)
        {
            var sUrl = API_METHODS_DIRECTORY + API_METHOD_GET_CURRENT_BETS + "?iPage={0}&iPerPage={1}&dcModifyDate={2}&iClientTimeZone={3}";

            sUrl += GetModifyDateParam(md, false);
            sUrl += GetLangUrlParam(langIso3, false);
            // The (int) cast drops any fraction of the zone offset, so an offset of 5.5 hours is
            // sent as 5.
            sUrl = string.Format(sUrl, iPage, iPerPage, Uri.EscapeDataString(sAccessToken), (int)TimeZoneManager.CurrentTimeZone.ZoneTotalHours);

            return GetApiRequestTask(sUrl, token, type: (int)RequestType.CurrentBets);
        }

        public Task<ApiCallCompletedEventArgs> GetCalculatedBets(CancellationToken token,
                                                                  long iPage, long iPerPage, System.DateTime? date, long md, string langIso3, string sAccessToken)
        {
            var sUrl = API_METHODS_DIRECTORY + API_METHOD_GET_CALCULATED_BETS + "?iPage={0}&iPerPage={1}&dcModifyDate={2}&sTicketDate={3}&iClientTimeZone={4}";

            // A missing date sends an empty sTicketDate; otherwise the year, month and day are
            // sent joined by dashes.
            var sDate = date.HasValue ? date.Value.ToString("yyyy-MM-dd") : "";

            sUrl += GetModifyDateParam(md, false);
            sUrl += GetLangUrlParam(langIso3, false);
            sUrl = string.Format(sUrl, iPage, iPerPage, Uri.EscapeDataString(sAccessToken), sDate, (int)TimeZoneManager.CurrentTimeZone.ZoneTotalHours);

            return GetApiRequestTask(sUrl, token, type: (int)RequestType.CalculatedBets);
        }

        public Task<ApiCallCompletedEventArgs> CancelWithdrawRequest(CancellationToken token, long id, string langIso3, string sAccessToken)
        {
            var sUrl = API_METHODS_DIRECTORY + API_METHOD_CANCEL_WITHDRAWAL + "?iId={0}&dcModifyDate={1}";

            sUrl += GetLangUrlParam(langIso3, false);
            // The access token goes into slot {1}, named dcModifyDate as in the other calls of this source.
            sUrl = string.Format(sUrl, id, Uri.EscapeDataString(sAccessToken));

            return GetApiRequestTask(sUrl, token, type: (int)RequestType.CancelWithdraw);
        }
    }
}
