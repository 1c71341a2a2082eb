using System;
using System.Collections.Generic;
using Core.BL;
using Core.BL.Architecture;
using System.Threading.Tasks;
using Core.DL;
using Core.DL.ApiClasses;
using System.Threading;
using Core.BL.Managers;

namespace Core.DAL
{
    public partial class CartManager
    {


        /// <summary>
        /// Turns a list reply into a LiveCart, or a null cart plus an error when the call failed or
        /// the reply could not be parsed.
        /// </summary>
        public static Core.BL.Managers.CartManager.LiveCartListItemsCompletedEventArgs ParseLiveCartListItemsCompleted(Core.DL.ApiCallCompletedEventArgs args)
        {
            LiveCart lc = null;
            // When the transport already reported an error, the reply is not parsed and that error
            // is passed through unchanged with a null cart.
            if (null == args.Error)
            {
                try
                {
                    lc = new LiveCart();

                    // The result header is parsed before the items; if either step throws, the
                    // whole cart is discarded below.
                    ParseLiveCartResult(args.Reply, lc);
                    ParseLiveCartItems(args.Reply, lc);
                }
                catch (Exception ex)
                {
                    Logging.Error(ex.Message);
                    // A partly parsed cart is dropped so that a null cart always pairs with a set
                    // error.
                    lc = null;
                    // The parse failure becomes the call's error, so callers see a null cart
                    // together with a Parse-type error and never a half-filled cart.
                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, ex.Message, null, null);
                }
            }
            return new Core.BL.Managers.CartManager.LiveCartListItemsCompletedEventArgs(lc, args.Error);
        }

        /// <summary>
        /// Adds one selection to the live cart. Id and pos are narrowed to int before sending, so
        /// values outside the int range are truncated rather than rejected.
        /// </summary>
        public static Task<Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs> LiveCartAddItem(System.Threading.CancellationToken token, string accessToken, long id, long pos, double k, double? linkedValue, string LangIso3)
        {
            return ApiCall.MakeApiCall<Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs>(
                delegate(ApiCallCompletedEventArgs a)
                {
                    return LiveCartAddItemCompleted(a);
                },
                delegate(ApiCall c)
                {
                    c.AccessToken = accessToken;
                    c.AppendApiFunctions(
                        @"LiveCart", @"AddItem",
                        new ApiNamedParam(@"Id", (int)id),
                        new ApiNamedParam(@"Selection", (int)pos),
                        new ApiNamedParam(@"Coef", k),
                        new ApiNamedParam(@"LinkedValue", linkedValue),
                        new ApiNamedParam(@"LangId", LangIso3));
                },
                token
            );
        }

        /// <summary>
        /// Places a single bet on one selection without going through the cart. CheckoutType is
        /// optional and is sent as a null parameter when omitted.
        /// </summary>
        public static Task<Core.BL.Managers.CartManager.LiveCartMakeQuickBetCompletedEventArgs> LiveCartMakeQuickBet(System.Threading.CancellationToken token, string accessToken, long id, long pos, double coeff, double? linkedValue, double sum, string ts, string LangIso3, long? CheckoutType = null)
        {
            return ApiCall.MakeApiCall<Core.BL.Managers.CartManager.LiveCartMakeQuickBetCompletedEventArgs>(
                delegate(ApiCallCompletedEventArgs a)
                {
                    return LiveCartMakeQuickBetCompleted(a);
                },
                delegate(ApiCall c)
                {
                    c.AccessToken = accessToken;
                    c.AppendApiFunctions(
                        @"LiveCart", @"MakeQuickBet",
                        new ApiNamedParam(@"Id", (int)id),
                        new ApiNamedParam(@"Selection", (int)pos),
                        new ApiNamedParam(@"Coef", coeff),
                        new ApiNamedParam(@"LinkedValue", linkedValue),
                        new ApiNamedParam(@"Sum", sum),
                        new ApiNamedParam(@"TS", ts),
                        new ApiNamedParam(@"LangId", LangIso3),
                        new ApiNamedParam(@"CheckoutType", CheckoutType));
                },
                token
            );
        }

        /// <summary>
        /// Empties the live cart on the server; only the language is sent.
        /// </summary>
        public static Task<Core.BL.Managers.CartManager.LiveCartClearItemsCompletedEventArgs> LiveCartClearItems(System.Threading.CancellationToken token, string accessToken, string LangIso3)
        {
            return ApiCall.MakeApiCall<Core.BL.Managers.CartManager.LiveCartClearItemsCompletedEventArgs>(
                delegate(ApiCallCompletedEventArgs a)
                {
                    return LiveCartClearItemsCompleted(a);
                },
                delegate(ApiCall c)
                {
                    c.AccessToken = accessToken;
                    c.AppendApiFunctions(
                        @"LiveCart", @"ClearCart",
                        new ApiNamedParam(@"LangId", LangIso3));
                },
                token
            );
        }

        /// <summary>
        /// Removes one item by id; the id is narrowed to int like in AddItem.
        /// </summary>
        public static Task<Core.BL.Managers.CartManager.LiveCartRemoveItemCompletedEventArgs> LiveCartRemoveItem(System.Threading.CancellationToken token, string accessToken, long id, string LangIso3)
        {
            return ApiCall.MakeApiCall<Core.BL.Managers.CartManager.LiveCartRemoveItemCompletedEventArgs>(
                delegate(ApiCallCompletedEventArgs a)
                {
                    return LiveCartRemoveItemCompleted(a);
                },
                delegate(ApiCall c)
                {
                    c.AccessToken = accessToken;
                    c.AppendApiFunctions(
                        @"LiveCart", @"RemoveItem",
                            new ApiNamedParam(@"Id", (int)id),
                            new ApiNamedParam(@"LangId", LangIso3));
                },
                token
            );
        }

        /// <summary>
        /// Checks out the given single items and systems in one call; clearCart is passed through
        /// as an int flag and ts as a long, unlike the string ts of the quick bet.
        /// </summary>
        public static Task<Core.BL.Managers.CartManager.LiveCartCheckoutCompletedEventArgs> LiveCartCheckout(System.Threading.CancellationToken token, string accessToken, CommonCartItem[] cartItems, CommonBetSystem[] systemItems, int clearCart, long ts, string LangIso3, long? CheckoutType = null)
        {
            return ApiCall.MakeApiCall<Core.BL.Managers.CartManager.LiveCartCheckoutCompletedEventArgs>(
                delegate(ApiCallCompletedEventArgs a)
                {
                    return LiveCartCheckoutCompleted(a);
                },
                delegate(ApiCall c)
                {
                    c.AccessToken = accessToken;
                    c.AppendApiFunctions(
                        @"LiveCart", @"MakeBet",
                            new ApiNamedParam(@"CartItems", cartItems),
                            new ApiNamedParam(@"Systems", systemItems),
                            new ApiNamedParam(@"ClearCart", clearCart),
                            new ApiNamedParam(@"TS", ts),
                            new ApiNamedParam(@"LangId", LangIso3),
                            new ApiNamedParam(@"CheckoutType", CheckoutType));
                },
                token
            );
        }

        /// <summary>
        /// Asks the server for the symbols of the given coefficients; IsLive selects the live or
        /// the prematch variant of the lookup.
        /// </summary>
        public static Task<Core.BL.Managers.CartManager.CartItemSymbolsEventArgs> CartItemSymbols(CancellationToken token, String accessToken, List<BetCoefficient> data, bool IsLive,string LangIso3)
        {
            return ApiCall.MakeApiCall<Core.BL.Managers.CartManager.CartItemSymbolsEventArgs>(
                delegate(ApiCallCompletedEventArgs a)
                {
                    return CartItemSymbolsCompleted(a);
                },
                delegate(ApiCall c)
                {
                    c.AccessToken = accessToken;
                    c.AppendApiFunctions(
                        @"LiveCart", @"ItemSymbols",
                        new ApiNamedParam(@"Items", data),
                        new ApiNamedParam(@"IsLive", IsLive),
                        new ApiNamedParam(@"LangId", LangIso3));
                },
                token
            );
        }

        /// <summary>
        /// Fetches the current live cart; the reply is turned into a LiveCart by its completion
        /// handler.
        /// </summary>
        public static Task<Core.BL.Managers.CartManager.LiveCartListItemsCompletedEventArgs> LiveCartListItems(System.Threading.CancellationToken token, string accessToken, string LangIso3)
        {
            return ApiCall.MakeApiCall<Core.BL.Managers.CartManager.LiveCartListItemsCompletedEventArgs>(
                delegate(ApiCallCompletedEventArgs a)
                {
                    return LiveCartListItemsCompleted(a);
                },
                delegate(ApiCall c)
                {
                    c.AccessToken = accessToken;
                    c.AppendApiFunctions(
                        @"LiveCart", @"List",
                            new ApiNamedParam(@"LangId", LangIso3));
                },
                token
            );
        }

        /// <summary>
        /// Unlike the live handlers, this also reads the action status from the reply, which
        /// callers should check along with the error.
        /// </summary>
        private Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs CartAddItemCompleted(ApiCallCompletedEventArgs a)
        {
            Cart c = null;
            // GeneralError stays the status whenever the call failed or parsing threw, so a caller
            // never sees a success status with a null cart.
            Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs.ActionStatus status = Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs.ActionStatus.GeneralError;
            if (null == a.Error)
            {
                try
                {
                    c = new Cart();
                    ParseResultCart(a.Reply, c);
                    ParseCartItem(a.Reply, c, false);
                    BaseParser.CheckAttribute(a.Reply, clDefs.Status, typeof(long), DLStrings.FieldKeyResult);
                    // The status is read only after CheckAttribute confirms the field is a long;
                    // an unchecked cast of a missing or differently typed field would throw
                    // anyway, but the check keeps the failure reported as a parse error with the
                    // result key.
                    status = (Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs.ActionStatus)((long)a.Reply[clDefs.Status]);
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
                // Clearing needs nothing from the reply: a successful call is taken to mean the
                // cart is now empty, so a fresh empty Cart is returned without parsing.
                c = new Cart();
            }
            return new Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs(c, a.Error);
        }
        /// <summary>
        /// Parses the cart that remains after a removal; parse failures are reported the same way
        /// as in the add handler.
        /// </summary>
        private Core.BL.Managers.CartManager.CartRemoveItemCompletedEventArgs CartRemoveItemCompleted(ApiCallCompletedEventArgs a)
        {
            Cart c = null;
            if (null == a.Error)
            {
                try
                {
                    c = new Cart();
                    ParseResultCart(a.Reply, c);
                    ParseCartItem(a.Reply, c, false);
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
