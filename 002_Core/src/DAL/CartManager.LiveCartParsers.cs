/*
 * Turns parsed JSON replies from live-cart and cart API calls into the completed-event argument
 * objects that carry the cart data, a status and any error. Each parser runs only when the call
 * itself reported no error. It builds fresh cart objects from the reply with the shared
 * ParseSuccessItems, ParseCommonCartSystems, ParseLiveCartSystems and ParseLiveCartItems helpers,
 * then applies per-item checkout error codes from the "ts" map. A parse exception is logged and
 * stored as a Parse CallError on args, so callers always receive an event argument object instead
 * of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.BL;
using static Core.BL.Managers.AuthorizationManager;
using static Core.BL.Managers.CartManager;
using static Core.BL.Managers.PaymentSystemsManager;
using Core.DL;
using fastJSON;

namespace Core.DAL
{
    public partial class CartManager
    {
        /// <summary>
        /// Builds the quick-bet result. The status stays GeneralError unless "s" is read. If an
        /// exception is thrown after "s" has been read, for example in the "ts" loop, the returned
        /// status keeps the parsed value while data is null and the error is Parse.
        /// </summary>
        private LiveCartMakeQuickBetCompletedEventArgs ParseLiveCartMakeQuickBetCompleted(ApiCallCompletedEventArgs args)
        {
            LiveCart data = null;

            var operationStatus = LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.GeneralError;

            CommonCheckoutCompletedEventArgs.RequestInfo rInfo = null;

            if (args.Error == null)
            {
                try
                {
                    data = new LiveCart();

                    ParseSuccessItems(args.Reply, data);

                    ParseCommonCartSystems(args.Reply, data, out rInfo);

                    // The cast on the next line unboxes the reply value, so it must be stored as a
                    // boxed Int64. Any other type throws InvalidCastException, which the catch
                    // below turns into a Parse error.
                    BaseParser.CheckAttribute(args.Reply, "s", typeof (Int64), DateTime.MaxValue.ToString());

                    operationStatus = (LiveCartMakeQuickBetCompletedEventArgs.ActionStatus) (Int64) args.Reply["s"];

                    // "ts" maps item keys, written as strings, to checkout error codes. For
                    // example, the entry "15": 3 sets CheckoutError 3 on item 15 if that item was
                    // parsed from the reply.
                    if (BaseParser.HasOptionalAttribute(args.Reply, "ts", typeof (Dictionary<string, object>),
                                             DateTime.MaxValue.ToString()))
                    {
                        foreach (var checkoutErrorPair in args.Reply["ts"] as Dictionary<string, object>)
                        {
                            Int64 key;

                            if (Int64.TryParse(checkoutErrorPair.Key, out key))
                            {
                                // A value that is not numeric or is out of Int32 range throws
                                // here, and the catch then discards the whole cart.
                                var checkoutError = Convert.ToInt32(checkoutErrorPair.Value);

                                // Keys with no matching parsed item are skipped without any log
                                // entry.
                                if (data.Items.ContainsKey(key))
                                {
                                    data.Items[key].CheckoutError = checkoutError;
                                }
                            }
                            else
                            {
                                Logging.Warning("Unknown item key in fm request reply: {0}", checkoutErrorPair.Key);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    Logging.Error(exc.Message);

                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, exc.Message);

                    data = null;
                }
            }

            return new LiveCartMakeQuickBetCompletedEventArgs(data, operationStatus, args.Error)
                       {
                           Request = rInfo,
                       };
        }

        /// <summary>
        /// The cleared cart is built fresh from the reply, and no items are parsed for it.
        /// </summary>
        private LiveCartClearItemsCompletedEventArgs ParseLiveCartClearItemsCompleted(ApiCallCompletedEventArgs args)
        {
            LiveCart data = null;

            if (args.Error == null)
            {
                try
                {
                    data = new LiveCart();
                    // First() throws if a new LiveCart has no system entry. Zeroing here leaves
                    // the maximum bet and the overall coefficient at 0 unless ParseLiveCartSystems
                    // sets them.
                    data.Systems.First().Value.MaximumBet = 0;
                    data.Systems.First().Value.OverallCoefficientValue = 0;
                    ParseLiveCartSystems(args.Reply, data);
                }
                catch (Exception exc)
                {
                    Logging.Error(exc.Message);

                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, exc.Message);

                    data = null;
                }
            }

            return new LiveCartClearItemsCompletedEventArgs(data, args.Error);
        }

        /// <summary>
        /// Rebuilds the cart from the reply after an item removal. Systems are parsed first, then
        /// items.
        /// </summary>
        private LiveCartRemoveItemCompletedEventArgs ParseLiveCartRemoveItemCompleted(ApiCallCompletedEventArgs args)
        {
            LiveCart data = null;

            if (args.Error == null)
            {
                try
                {
                    data = new LiveCart();

                    ParseLiveCartSystems(args.Reply, data);

                    ParseLiveCartItems(args.Reply, data);
                }
                catch (Exception exc)
                {
                    Logging.Error(exc.Message);

                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, exc.Message);

                    data = null;
                }
            }

            return new LiveCartRemoveItemCompletedEventArgs(data, args.Error);
        }

        /// <summary>
        /// Assigns LocalOrder values to items that are non-Ok or changed. A null cart, null items
        /// or fewer than two items return at once and leave LocalOrder untouched.
        /// </summary>
        public static void SortCartItemsByChanges(CommonCart Cart)
        {
            if (Cart == null || Cart.Items == null || Cart.Items.Count < 2)
            {
                return;
            }

            var newSortedCartItemsList = new List<CommonCartItem>();

            long iter = 0;

            // This pass numbers every item that either has a betting status other than Ok or has a
            // symbol or coefficient change. Items that are Ok and unchanged keep their LocalOrder.
            foreach (var cartItem in Cart.Items.Values)
            {
                if (!(cartItem is LiveCart.CartItem && (cartItem as LiveCart.CartItem).BettingStatus != LiveCart.CartItem.EventBettingStatus.Ok) &&
                    !(cartItem is Core.BL.Cart.CartItem && (cartItem as Core.BL.Cart.CartItem).BettingStatus != Core.BL.Cart.CartItem.EventBettingStatus.Ok) &&
                    (cartItem.SymbolChange == ChangeDirection.None && cartItem.CoefficientChange == ChangeDirection.None))
                {
                    continue;
                }

                cartItem.LocalOrder = iter;
                iter++;

                newSortedCartItemsList.Add(cartItem);
            }

            // A coefficient change on a Core.BL.Cart.CartItem counts here only when its
            // TrueCoefficientValue is null. Symbol changes always count.
            var changedCartItems = from itm1 in Cart.Items.Values
                                   where itm1.SymbolChange != ChangeDirection.None ||
                                         (itm1.CoefficientChange != ChangeDirection.None && !(itm1 is Core.BL.Cart.CartItem)) ||
                                         (itm1.CoefficientChange != ChangeDirection.None && (itm1 is Core.BL.Cart.CartItem) && (itm1 as Core.BL.Cart.CartItem).TrueCoefficientValue == null)
                                   select itm1;

            // The numbering continues from the first pass. For items A (Ok, unchanged), B (not Ok)
            // and C (symbol change), B gets 0 and C gets 1, then this pass gives C 2.
            foreach (var cartItem in changedCartItems.ToList())
            {
                cartItem.LocalOrder = iter;
                iter++;
                newSortedCartItemsList.Add(cartItem);
            }
        }

        /// <summary>
        /// Produces two carts from one reply. The live cart comes from the live-cart parsers, and
        /// the common cart comes from the success items and common systems, which also supply
        /// rInfo.
        /// </summary>
        private LiveCartCheckoutCompletedEventArgs ParseLiveCartCheckoutCompleted(ApiCallCompletedEventArgs args)
        {
            LiveCart laiveCart = null;
            CommonCart cart = null;

            var operationActionStatus = LiveCartCheckoutCompletedEventArgs.ActionStatus.GeneralError;
            CommonCheckoutCompletedEventArgs.RequestInfo rInfo = null;

            if (args.Error == null)
            {
                try
                {
                    BaseParser.CheckAttribute(args.Reply, "s", typeof (Int64), DateTime.MaxValue.ToString());

                    operationActionStatus = (LiveCartCheckoutCompletedEventArgs.ActionStatus) (Int64) args.Reply["s"];

                    laiveCart = new LiveCart();

                    // The status is copied onto the live cart before its items are parsed, so the
                    // cart carries it even if the "ts" map overrides operationActionStatus later.
                    laiveCart.LastCheckoutCompletedStatus = operationActionStatus;

                    cart = new CommonCart();

                    ParseLiveCartSystems(args.Reply, laiveCart);

                    ParseLiveCartItems(args.Reply, laiveCart);

                    // Items are renumbered only for the two line-change statuses.
                    if (operationActionStatus == LiveCartCheckoutCompletedEventArgs.ActionStatus.LineChanges2 ||
                        operationActionStatus == LiveCartCheckoutCompletedEventArgs.ActionStatus.LineChanges)
                    {
                        SortCartItemsByChanges(laiveCart);
                    }

                    ParseSuccessItems(args.Reply, cart);
                    ParseCommonCartSystems(args.Reply, cart, out rInfo);

                    if (BaseParser.HasOptionalAttribute(args.Reply, "ts", typeof (Dictionary<string, object>),
                                             DateTime.MaxValue.ToString()))
                    {
                        foreach (var checkoutErrorPair in args.Reply["ts"] as Dictionary<string, object>)
                        {
                            Int64 key;

                            if (Int64.TryParse(checkoutErrorPair.Key, out key))
                            {
                                var checkoutError = Convert.ToInt32(checkoutErrorPair.Value);

                                // An entry with key 2 holds a replacement overall status instead
                                // of an item error. The loop then stops, so entries enumerated
                                // after it set no item errors.
                                if (key == 2)
                                {
                                    operationActionStatus =
                                        (LiveCartCheckoutCompletedEventArgs.ActionStatus) checkoutError;

                                    break;
                                }

                                if (laiveCart != null && laiveCart.Items.ContainsKey(key))
                                {
                                    laiveCart.Items[key].CheckoutError = checkoutError;
                                }
                            }
                            else
                            {
                                Logging.Warning("Unknown item key in fm request reply: {0}", checkoutErrorPair.Key);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    Logging.Error(exc.Message);

                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, exc.Message);

                    // Only the live cart is cleared here. The common cart and the status keep
                    // whatever was already parsed.
                    laiveCart = null;
                }
            }

            return new LiveCartCheckoutCompletedEventArgs(laiveCart, cart, operationActionStatus, args.Error)
                       {
                           Request = rInfo,
                       };
        }

        /// <summary>
        /// Copies the "ks" map into a string dictionary. If the map is missing, the result is
        /// empty.
        /// </summary>
        private CartItemSymbolsEventArgs ParseCartItemSymbolsCompleted(ApiCallCompletedEventArgs args)
        {
            var result = new Dictionary<string, string>();

            if (args.Error == null)
            {
                try
                {
                    if (BaseParser.HasOptionalAttribute(args.Reply, "ks", typeof (Dictionary<string, object>),
                                             DateTime.MaxValue.ToString()))
                    {
                        // When an exception occurs partway through, the entries added so far stay
                        // in the result, which is returned with the Parse error.
                        foreach (var pair in args.Reply["ks"] as Dictionary<string, object>)
                        {
                            result.Add(pair.Key, Convert.ToString(pair.Value));
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Unlike the other parsers, this one also calls CallError.ProcessNotification
                    // with the URL and message before logging.
                    CallError.ProcessNotification(args.Url, exc.Message);

                    Logging.Error(exc.Message);

                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, exc.Message);
                }
            }

            return new CartItemSymbolsEventArgs(result, args.Error);
        }

        /// <summary>
        /// Returns null data together with whatever error args already carries.
        /// </summary>
        public static CommonCartItemSymbCompletedEventArgs ParseCommonCartItemSymbCompleted(ApiCallCompletedEventArgs args)
        {
            string data = null;

            if (args.Error == null)
            {
                try
                {
                }
                catch (Exception exc)
                {
                    Logging.Error(exc.Message);

                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, exc.Message);

                    data = null;
                }
            }

            return new CommonCartItemSymbCompletedEventArgs(data, args.Error);
        }
    }
}
