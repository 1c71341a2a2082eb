/*
 * Business-layer front for the operations history. Each static method first checks
 * AuthorizationManager.IsAuthorized. When not authorized, it returns a result with null data,
 * timestamp 0 and a BL CallError, and never reaches the data layer. When authorized, it forwards
 * its arguments plus AuthorizationManager.AuthorizationToken to the same-named
 * Core.DAL.OperationsManager method, passes any returned error to
 * AuthorizationManager.CheckAuthorizationError, and returns the data-layer result unchanged. The
 * nested result classes carry either a paginated dictionary keyed by long, or a nullable success
 * flag for cancelling a withdrawal.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Core.DL;
using Core.DAL;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
    /// <summary>
    /// Provides access to the operations history related data
    /// </summary>
    public static class OperationsManager
    {
        #region public & private classes
        #region paginated results args
        /// <summary>
        /// Common shape of the four paginated results: Items holds one page of entries keyed by
        /// long, alongside page and item totals.
        /// </summary>
        [Serializable]
			public abstract class PaginatedResultEventArgs<T> : BasePayloadCompletedEventArgs<T>
			{
				public Dictionary<long, T> Items;
				public long PagesCount;
				public long TotalItemsCount;

				public PaginatedResultEventArgs(Dictionary<long, T> items, long TimeStamp, CallError error)
					: base(items, TimeStamp, error)
				{
					// The constructor never fills the counts, so both read 0 until other code
					// assigns them; an unauthorized result therefore reports 0 pages and 0 items.
					TotalItemsCount = 0;
					PagesCount = 0;

					// Items refers to the same dictionary object that was passed in, so it is null
					// for the unauthorized results built in this class.
					Items = items;
				}
			}
        #endregion

        #region GetWithdrawals
        [Serializable]
			public class GetWithdrawalsCompletedEventArgs : PaginatedResultEventArgs<Withdrawal>
			{
				public GetWithdrawalsCompletedEventArgs(Dictionary<long, Withdrawal> items, long TimeStamp, CallError error)
					:base (items, TimeStamp, error)
				{		
				}

				public async override Task ApplyChanges(BasePayloadCompletedEventArgs<Withdrawal> modifyInfo, CommonCart Cart, bool GcCollect = false)
				{
					// Replaces the whole page with modifyInfo.NewOrModifiedItems rather than
					// merging, so entries absent from modifyInfo drop out of Items.
					Items = modifyInfo.NewOrModifiedItems;
				}
			}
        #endregion

        #region GetOperations
        [Serializable]
			public class GetOperationsCompletedEventArgs : PaginatedResultEventArgs<Operation>
			{
				public GetOperationsCompletedEventArgs(Dictionary<long, Operation> items, long TimeStamp, CallError error)
					: base (items, TimeStamp, error)
				{
				}

				public async override Task ApplyChanges(BasePayloadCompletedEventArgs<Operation> modifyInfo, CommonCart Cart, bool GcCollect = false)
				{
					// The assignment runs as a separate task; because it is awaited, Items has
					// already been replaced when the returned task completes.
					await Task.Factory.StartNew(() => Items = modifyInfo.NewOrModifiedItems);
				}
			}
        #endregion

        #region GetCurrentBets
        [Serializable]
			public class GetCurrentBetsCompletedEventArgs : PaginatedResultEventArgs<CommonBet>
			{
				public GetCurrentBetsCompletedEventArgs(Dictionary<long, CommonBet> items, long TimeStamp, CallError error)
					:base (items, TimeStamp, error)
				{		
				}

				public async override Task ApplyChanges(BasePayloadCompletedEventArgs<CommonBet> modifyInfo, CommonCart Cart, bool GcCollect = false)
				{
					await Task.Factory.StartNew(() => Items = modifyInfo.NewOrModifiedItems);
				}
			}

        #endregion

        #region GetCalcualtedBets
        [Serializable]
			public class GetCalcualtedBetsCompletedEventArgs : PaginatedResultEventArgs<CommonBet>
			{
				/// <summary>
				/// Stored exactly as given to the constructor; it is null in the unauthorized
				/// result built by GetCalcualtedBetsTaskAsync.
				/// </summary>
				public Dictionary<DateTime, long> AvailableDates;

				public GetCalcualtedBetsCompletedEventArgs(Dictionary<long, CommonBet> items, Dictionary<DateTime, long> availableDates, long TimeStamp, CallError error)
					:base (items, TimeStamp, error)
				{
					AvailableDates = availableDates;
				}

				public async override Task ApplyChanges(BasePayloadCompletedEventArgs<CommonBet> modifyInfo, CommonCart Cart, bool GcCollect = false)
				{
					// Only Items is replaced; AvailableDates keeps the value it had from
					// construction.
					await Task.Factory.StartNew(() => Items = modifyInfo.NewOrModifiedItems);
				}
        }
        #endregion

        #region CancelWithdrawal
        public class CancelWithdrawRequestCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            /// <summary>
            /// Nullable so the unauthorized path can report no outcome at all; there it is null
            /// alongside a BL error.
            /// </summary>
            public bool? Success;

            public CancelWithdrawRequestCompletedEventArgs(bool? success, CallError error)
                :base (error)
            {
                Success = success;
            }
        }
        #endregion
        #endregion

        #region public static methods
        #region GetWithdrawals
        /// <summary>
        /// Gets one page of withdrawals; iPage, iPerPage, md and sLangIso3 reach the data layer
        /// untouched, so any range checks on them happen there, and token is forwarded for
        /// cancellation.
        /// </summary>
        public async static Task<GetWithdrawalsCompletedEventArgs> GetWithdrawalsTaskAsync(CancellationToken token, long iPage, long iPerPage, long md, string sLangIso3)
		{
			// The guard comes first so no data-layer call is made without an authorization token;
			// the caller gets a BL error instead of an exception.
			if (!AuthorizationManager.IsAuthorized)
				return new GetWithdrawalsCompletedEventArgs(null, 0, new CallError(CallError.ErrorTypes.BL));

			GetWithdrawalsCompletedEventArgs args = await Core.DAL.OperationsManager.GetWithdrawals(token, iPage, iPerPage, md, sLangIso3, AuthorizationManager.AuthorizationToken);

			// Only failed calls are inspected, and args is returned whether or not the error
			// concerned authorization, so callers must still check Error themselves.
			if (args.Error != null)
				AuthorizationManager.CheckAuthorizationError(args.Error);
			
			return args;
		}
        #endregion

        #region GetOperations

        /// <summary>
        /// Same guard, forward and error check as GetWithdrawalsTaskAsync, applied to the
        /// operations history.
        /// </summary>
        public async static Task<GetOperationsCompletedEventArgs> GetOperationsTaskAsync(CancellationToken token, long iPage, long iPerPage, long md, string sLangIso3)
		{
			if (!AuthorizationManager.IsAuthorized)
				return new GetOperationsCompletedEventArgs(null, 0, new CallError(CallError.ErrorTypes.BL));

			GetOperationsCompletedEventArgs args = await Core.DAL.OperationsManager.GetOperations(token, iPage, iPerPage, md, sLangIso3, AuthorizationManager.AuthorizationToken);

			if (args.Error != null)
				AuthorizationManager.CheckAuthorizationError(args.Error);

			return args;
		}
        #endregion

        #region GetCurrentBets
        /// <summary>
        /// Same pattern, for bets listed as current.
        /// </summary>
        public async static Task<GetCurrentBetsCompletedEventArgs> GetCurrentBetsTaskAsync(CancellationToken token, long iPage, long iPerPage, long md, string sLangIso3)
		{
			if (!AuthorizationManager.IsAuthorized)
				return new GetCurrentBetsCompletedEventArgs(null, 0, new CallError(CallError.ErrorTypes.BL));

			GetCurrentBetsCompletedEventArgs args = await Core.DAL.OperationsManager.GetCurrentBets(token, iPage, iPerPage, md, sLangIso3, AuthorizationManager.AuthorizationToken);

			if (args.Error != null)
				AuthorizationManager.CheckAuthorizationError(args.Error);

			return args;
		}

        #endregion

        #region GetCalcualtedBets
        /// <summary>
        /// Unlike the other list calls, this one takes an optional date that is forwarded as is,
        /// null included; its result also carries AvailableDates.
        /// </summary>
        public async static Task<GetCalcualtedBetsCompletedEventArgs> GetCalcualtedBetsTaskAsync(CancellationToken token, long iPage, long iPerPage, DateTime? date, long md, string sLangIso3)
		{
			if (!AuthorizationManager.IsAuthorized)
				return new GetCalcualtedBetsCompletedEventArgs(null, null, 0, new CallError(CallError.ErrorTypes.BL));

			GetCalcualtedBetsCompletedEventArgs args = await Core.DAL.OperationsManager.GetCalcualtedBets(token, iPage, iPerPage, date, md, sLangIso3, AuthorizationManager.AuthorizationToken);

			if (args.Error != null)
				AuthorizationManager.CheckAuthorizationError(args.Error);

			return args;
		}
        #endregion

        #region CancelWithdrawRequest
        /// <summary>
        /// Cancels the withdrawal request with the given id; it is not paginated, so the result has
        /// only Success and Error.
        /// </summary>
        public async static Task<CancelWithdrawRequestCompletedEventArgs> CancelWithdrawRequestTaskAsync(CancellationToken token, long id, string sLangIso3)
        {
            if (!AuthorizationManager.IsAuthorized)
                return new CancelWithdrawRequestCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL));

            CancelWithdrawRequestCompletedEventArgs args = await Core.DAL.OperationsManager.CancelWithdrawRequest(token, id, sLangIso3, AuthorizationManager.AuthorizationToken);

            if (args.Error != null)
                AuthorizationManager.CheckAuthorizationError(args.Error);

            return args;
		}
        #endregion
        #endregion
    }
}
