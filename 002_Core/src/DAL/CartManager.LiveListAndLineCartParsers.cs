/*
 * Converts completed cart API calls into the completed-event arguments for listing live cart items
 * and for adding, clearing and removing cart items. Each converter builds a fresh model only when
 * the call reported no error, then fills it from the reply. A parse exception is logged, the model
 * is dropped to null, and the call's error is replaced with a parse error. The model and error are
 * then wrapped in the matching event arguments.
 */
using System;
using System.Collections.Generic;
using Core.BL;
using System.Threading.Tasks;
using Core.DL;
using System.Threading;
using Core.BL.Managers;

namespace Core.DAL
{
    public partial class CartManager
    {


        /// <summary>
        /// Static, unlike the other converters, so it can run without a manager instance; returns a
        /// null cart whenever args.Error is set.
        /// </summary>
        public static Core.BL.Managers.CartManager.LiveCartListItemsCompletedEventArgs ParseLiveCartListItemsCompleted(Core.DL.ApiCallCompletedEventArgs args)
        {
            LiveCart lc = null;
            if (null == args.Error)
            {
                try
                {
                    lc = new LiveCart();

                    // Systems and items both fill the same LiveCart, and a throw from either
                    // discards the partly filled cart.
                    ParseLiveCartSystems(args.Reply, lc);
                    ParseLiveCartItems(args.Reply, lc);
                }
                catch (Exception ex)
                {
                    Logging.Error(ex.Message);
                    lc = null;
                    // Overwriting args.Error makes the returned event arguments report the failure
                    // as a parse error with code 2, carrying the exception message and URL.
                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, ex.Message, null, null);
                }
            }
            return new Core.BL.Managers.CartManager.LiveCartListItemsCompletedEventArgs(lc, args.Error);
        }


        private Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs CartAddItemCompleted(ApiCallCompletedEventArgs a)
        {
            Cart c = null;
            // Stays GeneralError on a transport error or on any throw, because it is only assigned
            // as the last step of parsing.
            Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs.ActionStatus status = Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs.ActionStatus.GeneralError;
            if (null == a.Error)
            {
                try
                {
                    c = new Cart();
                    ParseCartError(a.Reply, c);
                    ParseCartChecked(a.Reply, c, false);
                    BaseParser.CheckAttribute(a.Reply, "ActionStatus", typeof(long), "JsonCompletedEventArgsCart");
                    // The stored long is cast straight onto the enum, so its numeric value selects
                    // the status.
                    status = (Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs.ActionStatus)((long)a.Reply["ActionStatus"]);
                }
                catch (Exception ex)
                {
                    Logging.Error(ex.Message);
                    c = null;
                    a.Error = new CallError(CallError.ErrorTypes.Parse, 2, a.Url, ex.Message, null, null);
                }
            }
            return new Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs(c, status, a.Error);
        }
        private Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs CartClearItemsCompleted(ApiCallCompletedEventArgs a)
        {
            Cart c = null;
            if (null == a.Error)
            {
                // The reply is not parsed; a successful clear always yields a new, unparsed Cart.
                c = new Cart();
            }
            return new Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs(c, a.Error);
        }
        private Core.BL.Managers.CartManager.CartRemoveItemCompletedEventArgs CartRemoveItemCompleted(ApiCallCompletedEventArgs a)
        {
            Cart c = null;
            if (null == a.Error)
            {
                try
                {
                    c = new Cart();
                    // Same error-then-contents parsing as adding an item, but no action status is
                    // read.
                    ParseCartError(a.Reply, c);
                    ParseCartChecked(a.Reply, c, false);
                }
                catch (Exception ex)
                {
                    Logging.Error(ex.Message);
                    c = null;
                    a.Error = new CallError(CallError.ErrorTypes.Parse, 2, a.Url, ex.Message, null, null);
                }
            }
            return new Core.BL.Managers.CartManager.CartRemoveItemCompletedEventArgs(c, a.Error);
        }
    }
}
