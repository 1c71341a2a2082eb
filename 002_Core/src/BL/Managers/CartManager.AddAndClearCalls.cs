/*
 * Wraps the server cart calls for the live cart and the regular cart with local checks and local
 * state updates. Each method first checks that its cart section is allowed by SegmentsManager and
 * that the user is authorized. If either check fails it returns a BL CallError with code 6 or 0
 * without calling the server; otherwise it calls the matching Core.DAL.CartManager method with the
 * authorization token. The add and clear calls merge an error-free reply into the shared static
 * liveCart or cart and then raise the stake-changed and cart-changed notifications. Any error
 * reply goes to AuthorizationManager.CheckAuthorizationError, and the DAL result is returned as
 * is.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Core.DAL;
using Core.DL;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
    public static partial class CartManager
    {

        /// <summary>
        /// Adds one outcome to the live cart through the server and merges the reply into the local
        /// live cart. The server call takes the bet (marketId) and its position (outcomeId); eventId is used only locally.
        /// </summary>
        public static async Task<LiveCartAddItemCompletedEventArgs> LiveCartAddItemTaskAsync(CancellationToken cancellationToken, long marketId, long outcomeId, long eventId, double coeficient, double? amount, string specialBetId)
        {
            // The section check runs before the authorization check, so a disallowed section
            // reports code 6 even when the user is also unauthorized.
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                return new LiveCartAddItemCompletedEventArgs(null, LiveCartAddItemCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new LiveCartAddItemCompletedEventArgs(null, LiveCartAddItemCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));

            var ret = await Core.DAL.CartManager.LiveCartAddItem(cancellationToken, AuthorizationManager.AuthorizationToken, marketId, outcomeId, coeficient, amount, specialBetId);
            if (ret.Error == null)
            {
                DatesCollectionChanged();

                // The added item is merged first, using the locally supplied eventId, outcomeId,
                // coefficient and amount. The general element merge then runs over the same reply.
                MergeAddCartItem(liveCart, ret.Cart, eventId, outcomeId, coeficient, amount);
                CartManager.MergeCartElements(liveCart, ret.Cart, false);

                // Only a Success or BetIsReplaced status with a non-empty cart records the
                // baseline. The item is looked up by Id against marketId, not outcomeId; when no
                // item matches, nothing changes.
                if ((ret.Status == LiveCartAddItemCompletedEventArgs.ActionStatus.Success || ret.Status == LiveCartAddItemCompletedEventArgs.ActionStatus.BetIsReplaced) && liveCart.Items.Count > 0)
                {
                    var cartItem = liveCart.Items.Values.Where(a => a.Id == marketId).FirstOrDefault();
                    if (cartItem != null)
                        cartItem.FirstLinkedValue = cartItem.LinkedValue;
                }

                // Notifications fire only after both merges, so observers see the already-updated
                // cart.
                OnLiveCartStakeChanged();

                if(LiveCartChanged!=null)
                    LiveCartChanged();//notify all observers that the cart has changed
            }
            else
                AuthorizationManager.CheckAuthorizationError(ret.Error);
            return ret;
        }

        /// <summary>
        /// Places a single live bet directly. It sends the current live cart timestamp as a string
        /// and does not merge any items into the local cart.
        /// </summary>
        public static async Task<LiveCartMakeQuickBetCompletedEventArgs> LiveCartMakeQuickBetTaskAsync(CancellationToken cancellationToken, long marketId, long outcomeId, double coeffictient, double? amount, double stakePerLine, string specialBetId, long? freeBetId, IProgress<CheckoutProgress> progress)
        {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                return new LiveCartMakeQuickBetCompletedEventArgs(null, LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new LiveCartMakeQuickBetCompletedEventArgs(null, LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));

            var dal = await Core.DAL.CartManager.LiveCartMakeQuickBet(cancellationToken, AuthorizationManager.AuthorizationToken, marketId, outcomeId, coeffictient, amount, stakePerLine, liveCart.TimeStamp.ToString(), specialBetId, freeBetId);
            LiveCartMakeQuickBetCompletedEventArgs ret = dal;

            // Adopting the server timestamp means the next call sends the new value. This line
            // reads ret.SuccessCart whenever Error is null, whatever the status.
            if (ret.Error == null)
                liveCart.TimeStamp = ret.SuccessCart.TimeStamp;//update the cart timestamp (overrides the ts time last set)
            else AuthorizationManager.CheckAuthorizationError(ret.Error);

            // Checkout status is followed only for an error-free Success, with progress reported
            // through the given IProgress. Any other status returns at once.
            if (ret.Error == null && ret.Status == LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.Success)
            {
                await CartManager.GetCheckoutStatus(cancellationToken, ret, false, progress);
            }

            return ret;
        }

        public static async Task<LiveCartClearItemsCompletedEventArgs> LiveCartClearItemsTaskAsync(CancellationToken cancellationToken, string specificMarketId)
        {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                return new LiveCartClearItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new LiveCartClearItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            var dalRet = await Core.DAL.CartManager.LiveCartClearItems(cancellationToken, AuthorizationManager.AuthorizationToken,  specificMarketId);
            var ret = dalRet;

            if (ret.Error == null)
            {
                DatesCollectionChanged();

                // The reply is merged with the same false flag used by the add path, then the same
                // notifications follow.
                CartManager.MergeCartElements(liveCart, ret.Reply, false);

                OnLiveCartStakeChanged();

                if (LiveCartChanged != null)
                    LiveCartChanged();//notify all observers that the cart has changed
            }
            else AuthorizationManager.CheckAuthorizationError(ret.Error);

            return ret;
        }

        public static async Task<CartClearItemsCompletedEventArgs> CartClearItemsTaskAsync(CancellationToken cancellationToken, string specificMarketId)
        {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Cart))
                return new CartClearItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new CartClearItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            var dalRet = await Core.DAL.CartManager.CartClearItems(cancellationToken, AuthorizationManager.AuthorizationToken, specificMarketId);
            var ret = dalRet;

            if (ret.Error == null)
            {
                // The regular cart raises OnCartUpdated before merging, where the live cart paths
                // call DatesCollectionChanged instead.
                CartManager.OnCartUpdated();

                // Debug.Assert runs only in debug builds. In a release build the merge runs
                // without this check.
                Debug.Assert(CartManager.cart != null);//cart merge assumes the cart is loaded
                CartManager.MergeCartElements(CartManager.cart, ret.Reply, false);

                OnCartStakeChanged();

                if (CartChanged != null)
                    CartChanged();
            }
            else AuthorizationManager.CheckAuthorizationError(ret.Error);

            return ret;
        }

    }
}
