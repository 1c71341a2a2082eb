using System;
using System.Diagnostics;
using System.Linq;
using Core.DAL;
using Core.DL;
using System.Threading;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
    /// <summary>
    /// Members of CartManager that repeat others under the same name or role, moved here from their pieces: the
    /// delegates of piece .CartMerge (the app subscribes the parameterless ones of .LineAddAndListCalls), the four event-args types of piece
    /// .AddAndClearCalls (.CompletedEventArgs declares them with the base the parsers build on), .AddAndClearCalls's LiveCartChangeAcceptAny4MoreMarketsAsync (no
    /// source call, reply or LiveCart member for it exists) and .LineCheckoutCalls's CartAddItem (its DAL call with nine arguments
    /// exists nowhere; the call is .LineAddAndListCalls's CartAddItemAsync).
    /// </summary>
    public static partial class CartManager
    {
        /// <summary>
        /// Добавляет событие в корзину
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="EventId">ID события</param>
        /// <param name="MarketId">Рынок</param>
        public static async Task<CartAddItemCompletedEventArgs> CartAddItem(
            CancellationToken cancellationToken,
            long EventId,
            long MarketId,
            double? BetCoef,
            string RegToken,
            long SMGroup,
            double DefaultValue)
        {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Cart))
                return new CartAddItemCompletedEventArgs(new CallError(
                    CallError.ErrorTypes.BL, (long)CallError.ErrorCodes.SectionIsNotAllowed));
            if (!AuthorizationManager.IsAuthorized)
                return new CartAddItemCompletedEventArgs(new CallError(
                    CallError.ErrorTypes.BL, (long)CallError.ErrorCodes.UserNotAuthorized));

            CartAddItemCompletedEventArgs result = null;
            result = await Core.DAL.CartManager.CartAddItem(
                    cancellationToken,
                    AuthorizationManager.AuthorizationToken,
                    EventId,
                    MarketId,
                    BetCoef,
                    RegToken,
                    SMGroup,
                    DefaultValue,
                    null);
            if (result.Error != null)
                AuthorizationManager.CheckAuthorizationError(result.Error);
            return result;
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

        #region  fields

        public delegate void LiveCartChangedHandler(object sender, LiveCartChangedEventArgs e);

        public delegate void CartChangedHandler(object sender, CartChangedEventArgs e);

        public delegate void CheckoutCompletedHandler(object sender,
            EventArgs e);

        #endregion

        // From the static constructor of piece .CartMerge: three handlers that save the carts through savers that exist
        // nowhere (SaveLiliveCartItemsAsync, SaveCartItemsAsync); no field holds them and nothing raises them.
        static CartManager()
        {
            aea = (sender, e) => SaveLiliveCartItemsAsync(e.Value, e.IsFastBet);

            aeb = (sender, e) => SaveCartItemsAsync(e.Value);

            aec = (sender, e) => { };
        }
}
}
