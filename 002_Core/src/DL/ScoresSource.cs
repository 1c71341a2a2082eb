/*
 * Builds the scores and live-scores API URLs and controls whether a new request of each type may
 * start. For Scores, every check cancels the previous internal token source and replaces it with
 * one linked to the caller's token, so a newer scores request cancels the older one. LiveScores
 * instead depends on the IsAvailable flag, which LockAvailable clears for that type. Request types
 * outside the enum are allowed without any checks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;

namespace Core.DL
{
    public class ScoresSource : BaseSource
    {
        private enum RequestType
        {
            Scores = 1,
            LiveScores = 2
        }

        /// <summary>
        /// Holds one token source for each request type, keyed by its int value, so the first
        /// Scores check already has a source to cancel.
        /// </summary>
        System.Collections.Generic.Dictionary<int, CancellationTokenSource> dictionaryTokenCancel = new System.Collections.Generic.Dictionary<int, CancellationTokenSource>() { { (int)RequestType.Scores, new CancellationTokenSource() }, { (int)RequestType.LiveScores, new CancellationTokenSource() } };

        public override bool CheckIsAvailable(int iRequsetType, CancellationToken ExternalToken, out CancellationToken InternalToken)
        {
            base.CheckIsAvailable(iRequsetType, ExternalToken, out InternalToken);

            if (!Enum.IsDefined(typeof(RequestType), iRequsetType))
            {
                return true;
            }

            RequestType requestType = (RequestType)iRequsetType;

            switch (requestType)
            {
                case RequestType.Scores:
                    {
                        if (!dictionaryTokenCancel.ContainsKey(iRequsetType))
                        {
                            return true;
                        }
                        // Any token that comes from a CancellationTokenSource can be cancelled, so
                        // the earlier scores request is cancelled here before its source is
                        // replaced.
                        if (dictionaryTokenCancel[iRequsetType].Token.CanBeCanceled)
                        {
                            dictionaryTokenCancel[iRequsetType].Cancel();
                        }

                        // Linking to ExternalToken means the new token is cancelled if either the
                        // caller cancels or a later Scores check replaces this source.
                        dictionaryTokenCancel[iRequsetType] = CancellationTokenSource.CreateLinkedTokenSource(ExternalToken,new CancellationTokenSource().Token);

                        InternalToken = dictionaryTokenCancel[iRequsetType].Token;
                        return true;
                    }
                case RequestType.LiveScores:
                    {
                        // Live scores are never cancelled here; a new request only starts while
                        // IsAvailable is true.
                        return IsAvailable;
                    }
            }
            return false;
        }

        public override void LockAvailable(int RequsetType)
        {
            base.LockAvailable(RequsetType);

            if (RequsetType == (int)RequestType.LiveScores)
            {
                IsAvailable = false;
            }
        }

        public Task<ApiCallCompletedEventArgs> GetScoresTask(CancellationToken token, DateTime dtDate, long md, string langIso3)
        {
            string endpoint = API_BASE_URL + API_METHOD_GET_SCORES + API_METHOD_PARAMS_OMIT_DETAILS;

            // string.Format inserts the date, formatted with TEXT_DATE_FORMAT, into the endpoint
            // template.
            endpoint = string.Format(endpoint, dtDate.ToString(TEXT_DATE_FORMAT));

            endpoint += GetModifyDateParam(md, false);
            endpoint += GetLangUrlParam(langIso3, false);

            return GetApiRequestTask(endpoint, token);
        }

        public Task<ApiCallCompletedEventArgs> GetLiveScoresTask(CancellationToken token, long md, string langIso3)
        {
            string endpoint = API_BASE_URL + API_METHOD_GET_LIVESCORES + API_METHOD_PARAMS_OMIT_DETAILS;

            endpoint += GetModifyDateParam(md, false);//if md is 0, we should set 'false' for not seting '&md=true' param .. it's the first param for the adddress
            endpoint += GetLangUrlParam(langIso3, false);

            // Unlike GetScoresTask, this passes the LiveScores request type along with the
            // request.
            return GetApiRequestTask(endpoint, token, type :(int)RequestType.LiveScores);
        }
    }
}
