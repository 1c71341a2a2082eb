/*
 * Business-layer entry points for live event lists, future live events, toto lists and toto
 * checkout. Each one awaits the matching call on DAL.BetsManager and returns its event args
 * unchanged. The two toto list methods first ask SegmentsManager whether the Toto section is
 * allowed. If it is not, they build a NotAllowed error result locally and never call the data
 * layer.
 */
using System;
using System.Collections.Generic;
using Core.DL;
using System.Threading.Tasks;
using Core.DAL;
using System.Threading;

namespace Core.BL.Managers
{
    public static partial class BetsManager
    {
      
        /// <summary>
        /// Forwards all arguments to the data layer; boolOnlyWithTV is false when the caller omits
        /// it.
        /// </summary>
        public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken cancelToken, long lngBranchID, string strLangID, bool boolOnlyWithTV = false)
        {
        	return await DAL.BetsManager.GetLiveEventsDetailedTaskAsync(cancelToken, lngBranchID, strLangID, boolOnlyWithTV);
        }
        
        /// <summary>
        /// Overload that takes an array of language ids alongside strLangID and forwards both as
        /// they are.
        /// </summary>
        public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken cancelToken, long lngBranchID, long[] langIds, string strLangID)
        {
            return await DAL.BetsManager.GetLiveEventsDetailedTaskAsync(cancelToken, lngBranchID, langIds, strLangID);
        }

        public static async Task<GetFutureLiveEventsCompletedEventArgs> GetFutureLiveEventsTaskAsync(CancellationToken cancelToken, bool onlyWTV, DateTime dtFromInclusive, string strLangID)
        {
            return await DAL.BetsManager.GetFutureLiveEventsTaskAsync(cancelToken, onlyWTV, dtFromInclusive, strLangID);
        }

        public static async Task<BetsManager.GetTotoListCompletedEventArgs> GetTotoListTaskAsync(CancellationToken cancelToken, bool onlyWTV, long lngBranchID, long lngGameID, string strLangID)
        {
            GetTotoListCompletedEventArgs getTotoListCompletedEventArgs;
            // When Toto is disallowed, the result holds a null dictionary, a 0 value and a
            // BL-typed CallError with the NotAllowed code. Callers should check the error before
            // reading the dictionary.
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Toto))
            {
                getTotoListCompletedEventArgs = new GetTotoListCompletedEventArgs((Dictionary<long, TotoItem>)null, 0L, new CallError(CallError.ErrorTypes.BL, (long)CallResultTypeEnum.NotAllowed, null, null, null, null));
            }
            else
            {
                getTotoListCompletedEventArgs = await DAL.BetsManager.GetTotoListTaskAsync(cancelToken, onlyWTV, lngBranchID, lngGameID, strLangID);
            }
            return getTotoListCompletedEventArgs;
        }

        public static async Task<BetsManager.GetTotoListCompletedEventArgs> GetTotoBetsListTaskAsync(CancellationToken cancelToken, long lngBranchID, string strLangID, string strAuthToken)
        {
            GetTotoListCompletedEventArgs getTotoListCompletedEventArgs;
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Toto))
            {
                getTotoListCompletedEventArgs = new GetTotoListCompletedEventArgs((Dictionary<long, TotoItem>)null, 0L, new CallError(CallError.ErrorTypes.BL, (long)CallResultTypeEnum.NotAllowed, null, null, null, null));
            }
            else
            {
                // Uses the DAL overload that takes an auth token, rather than the game id and TV
                // flag that GetTotoListTaskAsync passes.
                getTotoListCompletedEventArgs = await DAL.BetsManager.GetTotoListTaskAsync(cancelToken, lngBranchID, strLangID, strAuthToken);
            }
            return getTotoListCompletedEventArgs;
        }

        /// <summary>
        /// Forwards straight to DAL.BetsManager.TotoCheckoutTaskAsync with no Toto section check,
        /// unlike the two list methods above.
        /// </summary>
        public static async  Task<TotoCheckoutCompletedEventArgs> CheckOutTotoTask(CancellationToken cancelToken, long lngBranchID, double dblAmount, long[] arrOneArmBandits, long[] arrExacts, long[] arrHandicapTips, long[] arrRandomTips, string strCoupon,
            string strLangID, string strAuthToken)
        {
        	return await DAL.BetsManager.TotoCheckoutTaskAsync(cancelToken, lngBranchID, dblAmount, arrOneArmBandits, arrExacts, arrHandicapTips, arrRandomTips, strCoupon, strLangID, strAuthToken);
        }       
    }
}
