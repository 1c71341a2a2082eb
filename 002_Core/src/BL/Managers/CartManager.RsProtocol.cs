using System;
using System.Collections.Generic;
using System.Linq;
using Core.DL;
using System.Threading.Tasks;
using System.Threading;

namespace Core.BL.Managers
{
    /// <summary>
    /// The cart calls of piece .SavedState (the names the app calls), moved here: their bodies run on a protocol that exists
    /// nowhere (TaskEx, RsProtocol, LiveCartParser, CartParser, ErrorCodes). The calls are built under these names
    /// in pieces .AddAndClearCalls and .RemoveAndLiveCheckoutCalls.
    /// </summary>
    public static partial class CartManager
    {
        #region Tasks

        #region LiveCartAddItem

        /// <summary>
        /// Simple LiveCartAddItem
        /// </summary>
        /// <param name="token">cancellation token</param>
        /// <param name="id">odd id to add</param>
        /// <param name="pos">position on list</param>
        /// <param name="EventId">event id</param>
        /// <param name="k">odd value</param>
        /// <param name="linkedValue">linked value</param>
        /// <param name="LangIso3">langIso3</param>
        /// <returns>Task</returns>
        public static Task<LiveCartAddItemCompletedEventArgs> LiveCartAddItemTaskAsync(CancellationToken token, long id, long pos,
                                                                               long EventId, double k, double? linkedValue, string LangIso3)
        {
            return TaskEx.Run((Func<LiveCartAddItemCompletedEventArgs>)delegate
            {
                // A token that is already cancelled throws here, before any server call, and the
                // returned task ends cancelled instead of yielding event args. Any cancellation
                // the parser raises from the same token is not caught either.
                token.ThrowIfCancellationRequested();
                // Stays Unknown only when neither catch ran and no success was reached. Any
                // exception other than these two escapes and faults the task.
                int err = (int)ErrorCodes.Unknown;
                try
                {
                    // The server reply replaces the whole live cart object, so stakes and bonus
                    // settings held in the old items are gone unless saveLiveCartState ran before
                    // this and restoreLiveCartState runs after.
                    liveCart = LiveCartParser.ParseAddItemResponse(RsProtocol.LiveCartAddItem(id, pos, EventId, String.Empty, k, linkedValue, LangIso3), token);
                    err = (int)ErrorCodes.Success;
                }
                catch (NetworkOperationException e)
                {
                    // Every network failure is reported as NoConnectionError, whatever the
                    // underlying cause was.
                    err = (int)ErrorCodes.NoConnectionError;
                }
                catch (GenericProtocolException e)
                {
                    // Protocol errors pass the server's own error code through, so callers can
                    // tell rejections apart from connection problems.
                    err = e.ErrorCode;
                }
                // The result flag is derived only from err. For example, err equal to Success
                // gives true, and any server code gives false.
                bool result = err == (int)ErrorCodes.Success;
                return new LiveCartAddItemCompletedEventArgs(err, null, result);
            });
        }

        #endregion

        #region LiveCartMakeQuickBet

        /// <summary>
        /// Simple LiveCartMakeQuickBet
        /// </summary>
        /// <param name="token">token</param>
        /// <param name="id">odd id</param>
        /// <param name="pos">position on list</param>
        /// <param name="coeff">current coeff</param>
        /// <param name="linkedValue">linked value</param>
        /// <param name="sum">sum</param>
        /// <param name="LangIso3">langIso3</param>
        /// <returns></returns>
        public static Task<LiveCartMakeQuickBetCompletedEventArgs> LiveCartMakeQuickBetTaskAsync(CancellationToken token, long id, long pos,
                                                                                                 double coeff, double? linkedValue, double sum, string LangIso3, long? CheckoutType = null, IProgress<CheckoutProgress> progress = null)
        {
            return TaskEx.Run((Func<LiveCartMakeQuickBetCompletedEventArgs>)delegate
            {
                RsProtocol.LiveCartResponse lcr = null;
                token.ThrowIfCancellationRequested();
                int err = (int)ErrorCodes.Unknown;
                try
                {
                    // The checkout type and progress reporter are handed straight to the protocol
                    // call. Their null defaults mean the caller supplies no checkout type and
                    // receives no progress reports.
                    lcr = RsProtocol.LiveCartMakeQuickBet(id, pos, String.Empty, coeff, linkedValue, sum, LangIso3, token, CheckoutType, progress);
                    err = (int)ErrorCodes.Success;
                }
                catch (NetworkOperationException e)
                {
                    err = (int)ErrorCodes.NoConnectionError;
                }
                catch (GenericProtocolException e)
                {
                    err = e.ErrorCode;
                }
                // The quick-bet response is parsed only on success. When the call failed, lcr is
                // still null and the current live cart is left untouched.
                if (err == (int)ErrorCodes.Success)
                    liveCart = LiveCartParser.ParseMakeQuickBetResponse(lcr, token);
                bool result = err == (int)ErrorCodes.Success;
                return new LiveCartMakeQuickBetCompletedEventArgs(err, null, result);
            });
        }

        #endregion

        #region LiveCartClearItems
        /// <summary>
        /// Simple LiveCartClearItems
        /// </summary>
        /// <param name="token">token</param>
        /// <returns></returns>
        public static Task<LiveCartClearItemsCompletedEventArgs> LiveCartClearItemsTaskAsync(CancellationToken token, string LangIso3)
        {
            return TaskEx.Run((Func<LiveCartClearItemsCompletedEventArgs>)delegate
            {
                token.ThrowIfCancellationRequested();
                // The local live cart is replaced with an empty one before the server is asked to
                // clear it, so it stays empty even when the server call fails and the result
                // reports an error.
                liveCart = new LiveCart();
                // delete all the existing things from the cart because we can bet only
                // one thing within one cart
                int err = (int)ErrorCodes.Unknown;
                try
                {
                    // The response to the clear request is not parsed. Only success or failure of
                    // the call matters here.
                    RsProtocol.LiveCartClearItems(LangIso3);
                    err = (int)ErrorCodes.Success;
                }
                catch (NetworkOperationException e)
                {
                    err = (int)ErrorCodes.NoConnectionError;
                }
                catch (GenericProtocolException e)
                {
                    err = e.ErrorCode;
                }
                bool result = err == (int)ErrorCodes.Success;
                return new LiveCartClearItemsCompletedEventArgs(err, null, result);
            });
        }
        #endregion

        #region CartClearItems
        /// <summary>
        /// Simple CartClearItems
        /// </summary>
        /// <param name="token">token</param>
        /// <returns></returns>
        public static Task<CartClearItemsCompletedEventArgs> CartClearItemsTaskAsync(CancellationToken token, string LangIso3)
        {
            return TaskEx.Run((Func<CartClearItemsCompletedEventArgs>)delegate
            {
                token.ThrowIfCancellationRequested();
                int err = (int)ErrorCodes.Unknown;
                try
                {
                    RsProtocol.CartClear(LangIso3);
                    err = (int)ErrorCodes.Success;
                }
                catch (NetworkOperationException e)
                {
                    err = (int)ErrorCodes.NoConnectionError;
                }
                catch (GenericProtocolException e)
                {
                    err = e.ErrorCode;
                }
                if (err == (int)ErrorCodes.Success)
                {
                    // The local cart is replaced only after the server confirms the clear; on any
                    // error the previous cart object and its items remain as they were.
                    cart = new Cart();
                }
                bool result = err == (int)ErrorCodes.Success;
                return new CartClearItemsCompletedEventArgs(err, null, result);
            });
        }
        #endregion

        #region LiveCartRemoveItem
        /// <summary>
        /// Simple LiveCartRemoveItem
        /// </summary>
        /// <param name="token">token</param>
        /// <param name="id">odd id</param>
        /// <returns></returns>
        public static Task<LiveCartRemoveItemCompletedEventArgs> LiveCartRemoveItemTaskAsync(CancellationToken token, long id, string LangIso3)
        {
            return TaskEx.Run((Func<LiveCartRemoveItemCompletedEventArgs>)delegate
            {

                token.ThrowIfCancellationRequested();
                int err = (int)ErrorCodes.Unknown;
                try
                {
                    // On success the server's reply becomes the new live cart. On error the
                    // previous live cart is kept.
                    liveCart = LiveCartParser.ParseRemoveItemResponse(RsProtocol.LiveCartRemoveItem(id, LangIso3), token);
                    err = (int)ErrorCodes.Success;
                }
                catch (NetworkOperationException e)
                {
                    err = (int)ErrorCodes.NoConnectionError;
                }
                catch (GenericProtocolException e)
                {
                    err = e.ErrorCode;
                }
                bool result = err == (int)ErrorCodes.Success;
                return new LiveCartRemoveItemCompletedEventArgs(err, null, result);
            });

        }
        #endregion

        #region CartRemoveItem
        /// <summary>
        /// Simple CartRemoveItem
        /// </summary>
        /// <param name="token">token</param>
        /// <param name="id">odd id</param>
        /// <returns></returns>
        public static Task<CartRemoveItemCompletedEventArgs> CartRemoveItemTaskAsync(CancellationToken token, long id, string LangIso3)
        {
            return TaskEx.Run((Func<CartRemoveItemCompletedEventArgs>)delegate
            {
                token.ThrowIfCancellationRequested();
                int err = (int)ErrorCodes.Unknown;
                try
                {
                    // The regular cart is replaced from the server's reply only when the call
                    // succeeds, so a failed remove leaves the local cart unchanged.
                    cart = CartParser.ParseRemoveItemResponse(RsProtocol.CartRemoveItem(id, LangIso3), token);
                    err = (int)ErrorCodes.Success;
                }
                catch (NetworkOperationException e)
                {
                    err = (int)ErrorCodes.NoConnectionError;
                }
                catch (GenericProtocolException e)
                {
                    err = e.ErrorCode;
                }
                bool result = err == (int)ErrorCodes.Success;
                return new CartRemoveItemCompletedEventArgs(err, null, result);
            });
        }
        #endregion

        #region LiveCartListItems

        public static Task<LiveCartListItemsCompletedEventArgs> LiveCartListItemsTaskAsync(CancellationToken token, string LangIso3)
        {
            return TaskEx.Run((Func<LiveCartListItemsCompletedEventArgs>)delegate
            {
                token.ThrowIfCancellationRequested();
                int err = (int)ErrorCodes.Unknown;
                try
                {
                    // Listing replaces the local live cart with the server's current view, which
                    // discards local stakes unless they are saved and restored around this call.
                    liveCart = LiveCartParser.ParseListItemsResponse(RsProtocol.LiveCartGetList(LangIso3), token);
                    err = (int)ErrorCodes.Success;
                }
                catch (NetworkOperationException e)
                {
                    err = (int)ErrorCodes.NoConnectionError;
                }
                catch (GenericProtocolException e)
                {
                    err = e.ErrorCode;
                }
                bool result = err == (int)ErrorCodes.Success;
                return new LiveCartListItemsCompletedEventArgs(err, null, result);
            });

        }
        #endregion

        #endregion
    }
}
