/*
 * Removes items from the regular and live carts, lists live-cart items, and checks out the live
 * cart, each through the data layer with the current authorization token. Every method first
 * checks that its cart section is allowed and that the user is authorized, and if either check
 * fails it returns a BL-type error without calling the server. On success, the shared cart or
 * liveCart state is recalculated, merged with the reply and refreshed, and then the change event
 * is raised. On failure, the error goes to AuthorizationManager.CheckAuthorizationError and the
 * cart is left untouched.
 */
using System;
using System.Threading;
using Core.DL;
using System.Threading.Tasks;

namespace Core.BL.Managers {
    public static partial class CartManager {
        #region Async classes methods
        /// <summary>
        /// Returns the data-layer result unchanged on both success and failure, so callers read
        /// Error and Reply from the same object.
        /// </summary>
        public static async Task<CartRemoveItemCompletedEventArgs> CartRemoveItemTaskAsync(CancellationToken ct, long recID, string param = null) {
            // The section check runs before the authorization check. A disallowed section
            // therefore reports its own error code even for an unauthorized user.
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Cart))
                return new CartRemoveItemCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new CartRemoveItemCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            var Result = await DAL.CartManager.CartRemoveItem(ct, AuthorizationManager.AuthorizationToken, recID, param);
            if (Result.Error == null) {
                // The order is recalculate, merge the reply into the shared cart with the flag
                // false, refresh, and only then notify. Handlers of CartChanged therefore see the
                // merged state.
                CalculateCartAndCheckIfEmpty();
                MergeCartElements(cart, Result.Reply, false);
                RefreshCart();
                // The null check skips the call when nothing has subscribed.
                if (CartChanged != null)
                {
                    CartChanged();
                }
            } else {
                AuthorizationManager.CheckAuthorizationError(Result.Error);
            }
            return Result;
        }

        /// <summary>
        /// Follows the same gate, merge and notify pattern as the regular-cart removal, but works
        /// on liveCart and raises LiveCartChanged.
        /// </summary>
        public static async Task<LiveCartRemoveItemCompletedEventArgs> LiveCartRemoveItemTaskAsync(CancellationToken ct, long recID, string param = null) {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                return new LiveCartRemoveItemCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new LiveCartRemoveItemCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            var Result = await DAL.CartManager.LiveCartRemoveItem(ct, AuthorizationManager.AuthorizationToken, recID, param);
            if (Result.Error == null) {
                CalculateLiveCart();
                MergeCartElements(liveCart, Result.Reply, false);
                RefreshLiveCart();
                if (LiveCartChanged != null)
                    LiveCartChanged();
            } else {
                AuthorizationManager.CheckAuthorizationError(Result.Error);
            }
            return Result;
        }

        /// <summary>
        /// Changes nothing on the server and only lists items. The reply is still merged into
        /// liveCart, so listing also refreshes local live-cart state.
        /// </summary>
        public static async Task<LiveCartListItemsCompletedEventArgs> LiveCartListItemsTaskAsync(CancellationToken ct, string param = null) {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                return new LiveCartListItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new LiveCartListItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            var Result = await DAL.CartManager.LiveCartListItems(ct, AuthorizationManager.AuthorizationToken, param);
            if (Result.Error == null) {
                CalculateLiveCart();
                MergeCartElements(liveCart, Result.Reply, false);
                RefreshLiveCart();
                if (LiveCartChanged != null)
                    LiveCartChanged();
            } else {
                AuthorizationManager.CheckAuthorizationError(Result.Error);
            }
            return Result;
        }

        /// <summary>
        /// Sends the chosen items and bet systems with the local liveCart.TimeStamp, along with the
        /// optional language override, parameter and free-bet id.
        /// </summary>
        public static async Task<LiveCartCheckoutCompletedEventArgs> LiveCartCheckoutTaskAsync(CancellationToken ct, CommonCartItem[] items, CommonBetSystem[] systems, int overrideLangId = 0, string param = null, long? FreeBetId = null, IProgress<CheckoutProgress> progress = null) {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                return new LiveCartCheckoutCompletedEventArgs(null, null, LiveCartCheckoutCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new LiveCartCheckoutCompletedEventArgs(null, null, LiveCartCheckoutCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            LiveCartCheckoutCompletedEventArgs Result =
                await DAL.CartManager.LiveCartCheckout(ct, AuthorizationManager.AuthorizationToken, items, systems, overrideLangId, liveCart.TimeStamp, param, FreeBetId);
            if (Result.Error == null) {
                CalculateLiveCart();
                // The merge flag is true only for Success or LineChanges. For any other status it
                // is false, as in the removal and listing calls.
                MergeCartElements(liveCart, Result.Cart,
                    Result.Status == LiveCartCheckoutCompletedEventArgs.ActionStatus.Success || Result.Status == LiveCartCheckoutCompletedEventArgs.ActionStatus.LineChanges);
                // The selection is cleared only on Success, so after LineChanges or another status
                // the selected items stay as they were.
                if (Result.Status == LiveCartCheckoutCompletedEventArgs.ActionStatus.Success)
                    liveCartSelectedItems.Clear();
                RefreshLiveCart();
                if (LiveCartChanged != null)
                    LiveCartChanged();
                // The status follow-up runs after LiveCartChanged has fired, and only on Success.
                // The method returns only after GetCheckoutStatus completes, and any progress
                // reporter is passed along to it.
                if (Result.Status == LiveCartCheckoutCompletedEventArgs.ActionStatus.Success)
                    await GetCheckoutStatus(ct, Result, true, progress: progress);
            } else {
                AuthorizationManager.CheckAuthorizationError(Result.Error);
            }
            return Result;
        }
        #endregion
    }
}
