using System;
using System.Diagnostics;
using System.Linq;
using Core.DAL;
using Core.BL.Entities;
using Core.DL;
using Core.Utilities;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Core.BL.Managers.Entities.Documents;

namespace Core.BL.Managers
{
    public static partial class CartManager
    {
        /// <summary>
        /// Result of adding one selection to the live cart; Cart is null when the call is refused
        /// before reaching the server.
        /// </summary>
        public class LiveCartAddItemCompletedEventArgs : EventArgs
        {
            public enum ActionStatus
            {
                Success,

                GeneralError,

                //the constant that indicates that an item being added to the cart has replaced a previous item in its market
                BetIsReplaced
            }

            public CallError Error { get; protected set; }
            public Cart Cart { get; protected set; }
            public ActionStatus Status { get; protected set; }
            public LiveCartAddItemCompletedEventArgs(Cart cart, ActionStatus status, CallError error)
            {
                this.Cart = cart;
                this.Status = status;
                this.Error = error;
            }
        }

        public class LiveCartClearItemsCompletedEventArgs : EventArgs
        {
            public CallError Error { get; private set; }
            public Cart Reply { get; private set; }
            public LiveCartClearItemsCompletedEventArgs(Cart reply, CallError error)
            {
                this.Reply = reply;
                this.Error = error;
            }
        }

        public class CartClearItemsCompletedEventArgs : EventArgs
        {
            public CallError Error { get; private set; }
            public Cart Reply { get; private set; }
            public CartClearItemsCompletedEventArgs(Cart reply, CallError error)
            {
                this.Reply = reply;
                this.Error = error;
            }
        }

        public class LiveCartRemoveItemCompletedEventArgs : EventArgs
        {
            public CallError Error { get; protected set; }
            public Cart Reply { get; private set; }
            public LiveCartRemoveItemCompletedEventArgs(Cart reply, CallError error)
            {
                this.Reply = reply;
                this.Error = error;
            }
        }

        /// <summary>
        /// Adds one outcome to the live cart through the server and merges the reply into the local
        /// live cart. marketId is used only locally; the server call takes eventId and outcomeId.
        /// </summary>
        public static async Task<LiveCartAddItemCompletedEventArgs> LiveCartAddItemAsync(CancellationToken cancellationToken, long marketId, long eventId, long outcomeId, double coeficient, double? amount, string specialBetId)
        {
            // The section check runs before the authorisation check, so a blocked section reports
            // code 6 even for a signed-out user, and code 0 shows up only when the section is
            // allowed.
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                return new LiveCartAddItemCompletedEventArgs(null, LiveCartAddItemCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new LiveCartAddItemCompletedEventArgs(null, LiveCartAddItemCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));

            var ret = await Core.DAL.CartManager.LiveCartAddItem(cancellationToken, AuthorizationManager.AuthorizationToken, eventId, outcomeId, coeficient, amount, specialBetId);
            // The local cart is merged and listeners are notified only when the server returns no
            // error. On error the cart is left unchanged and only the authorisation error check
            // runs.
            if (ret.Error == null)
            {
                DatesCollectionChanged();

                // The added selection is merged in before the other server elements, so the market
                // lookup below sees the item as the server returned it.
                MergeAddCartItem(liveCart, ret.Cart, marketId, outcomeId, coeficient, amount);
                CartManager.MergeCartElements(liveCart, ret.Cart, false);

                // Only Success and BetIsReplaced refresh the stored first value; on any other
                // status the market's item keeps its earlier FirstLinkedValue. The Count check
                // skips the lookup when the merge left the cart empty.
                if ((ret.Status == LiveCartAddItemCompletedEventArgs.ActionStatus.Success || ret.Status == LiveCartAddItemCompletedEventArgs.ActionStatus.BetIsReplaced) && liveCart.Items.Count > 0)
                {
                    var cartItem = liveCart.Items.Values.Where(a => a.MarketId == marketId).FirstOrDefault();
                    if (cartItem != null)
                        cartItem.FirstLinkedValue = cartItem.LinkedValue;
                }

                // The stake is recomputed after the merge and before observers are notified, so
                // listeners read totals that match the merged items.
                OnLiveCartStakeChanged();

                if(liveCartChanged!=null)
                    liveCartChanged();//notify all observers that the cart has changed
            }
            else
                AuthorizationManager.CheckAuthorizationError(ret.Error);
            return ret;
        }

        public static async Task<LiveCartMakeQuickBetCompletedEventArgs> LiveCartMakeQuickBetAsync(CancellationToken cancellationToken, long marketId, long outcomeId, double coeffictient, double? amount, double stakePerLine, string specialBetId, long? freeBetId, IProgress<CheckoutProgress> progress)
        {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                return new LiveCartMakeQuickBetCompletedEventArgs(null, LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new LiveCartMakeQuickBetCompletedEventArgs(null, LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));

            // The live cart timestamp goes with the request; it is only moved forward below when
            // the call returns no error.
            var dal = await Core.DAL.CartManager.LiveCartMakeQuickBet(cancellationToken, AuthorizationManager.AuthorizationToken, marketId, outcomeId, coeffictient, amount, stakePerLine, liveCart.TimeStamp.ToString(), specialBetId, freeBetId);
            LiveCartMakeQuickBetCompletedEventArgs ret = dal;

            if (ret.Error == null)
                liveCart.TimeStamp = ret.SuccessCart.TimeStamp;//update the cart timestamp (overrides the ts time last set)
            else AuthorizationManager.CheckAuthorizationError(ret.Error);

            // Local checkout carts are updated only for a fully successful bet; any other status
            // returns the reply without touching them.
            if (ret.Error == null && ret.Status == LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.Success)
            {
                await CartManager.UpdateLocalCheckoutCartsAsync(cancellationToken, ret, false, progress);
            }

            return ret;
        }

        public static async Task<LiveCartClearItemsCompletedEventArgs> ClearLiveCartItemsAsync(CancellationToken cancellationToken, string specificMarketId)
        {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                return new LiveCartClearItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new LiveCartClearItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            // A null or empty specificMarketId is passed through to the server unchanged.
            var dalRet = await Core.DAL.CartManager.LiveCartClearItems(cancellationToken, AuthorizationManager.AuthorizationToken,  specificMarketId);
            var ret = dalRet;

            if (ret.Error == null)
            {
                DatesCollectionChanged();

                CartManager.MergeCartElements(liveCart, ret.Reply, false);

                OnLiveCartStakeChanged();

                if (liveCartChanged != null)
                    liveCartChanged();//notify all observers that the cart has changed
            }
            else AuthorizationManager.CheckAuthorizationError(ret.Error);

            return ret;
        }

        public static async Task<CartClearItemsCompletedEventArgs> ClearCartItemsAsync(CancellationToken cancellationToken, string specificMarketId)
        {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Cart))
                return new CartClearItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
            if (!AuthorizationManager.IsAuthorized)
                return new CartClearItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));
            var dalRet = await Core.DAL.CartManager.CartClearItems(cancellationToken, AuthorizationManager.AuthorizationToken, specificMarketId);
            var ret = dalRet;

            if (ret.Error == null)
            {
                // This path calls OnCartUpdated and the regular cart's events, where the live cart
                // paths call DatesCollectionChanged and the live cart's events.
                CartManager.OnCartUpdated();

                // This assert only runs in debug builds; a release build reaches the merge even
                // when the regular cart has not been loaded.
                Debug.Assert(CartManager.cart != null);//cart merge assumes the cart is loaded
                CartManager.MergeCartElements(CartManager.cart, ret.Reply, false);

                OnCartStakeChanged();

                if (cartChanged != null)
                    cartChanged();
            }
            else AuthorizationManager.CheckAuthorizationError(ret.Error);

            return ret;
        }

        public static Task<bool> LiveCartChangeAcceptAny4MoreMarketsAsync(CancellationToken cancellationToken, bool newValue)
        {
            // Unlike the other calls, failures here come back as a thrown CallException instead of
            // an error inside the result, so callers must catch it.
            return Task.Run(async () =>
           {
               if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.LiveCart))
                   throw new CallException(new CallError(CallError.ErrorTypes.BL, 6, null, null, null, null));
               if (!AuthorizationManager.IsAuthorized)
                   throw new CallException(new CallError(CallError.ErrorTypes.BL, 0, null, null, null, null));

               //make the call to the server to change accept any 4 more markets policy (in memory only until user checkout and confirm decision)
               var ret = await Core.DAL.CartManager.LiveCartChangeAcceptAny4MoreMarkets(cancellationToken, AuthorizationManager.AuthorizationToken, liveCart.TimeStamp, newValue);
               if (ret.Error == null)
               {
                   DatesCollectionChanged();

                   // Only the accept-any-of-four flag is replaced with the server's reply; the
                   // rest of the live cart is left as it was.
                   liveCart.AcceptAnyOf4Future = ret.Reply;
                   //by setting the local cart to the servers reply
               }
               else AuthorizationManager.CheckAuthorizationError(ret.Error);
               // CheckAuthorizationError has already run for this error above; the exception is
               // thrown after it so both happen on failure.
               if (ret.Error != null)
                   throw new CallException(ret.Error);
               return ret.Reply;
           });
        }
    }
}
