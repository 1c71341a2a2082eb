using System;
using System.Collections.Generic;
using Core.BL;
using System.Threading.Tasks;
using Core.DL;
using System.Threading;
using Core.BL.Managers;

namespace Core.DAL
{
    /// <summary>
    /// The cart calls of piece .LiveListAndLineCartParsers, moved here: they run on an API-call layer that exists nowhere (ApiCall,
    /// ApiNamedParam, and completions such as LiveCartAddItemCompleted). The same calls, with these signatures, are
    /// built in pieces .LineCheckoutAndLiveAddCalls and .LineAddAndLiveCheckoutCalls over CartSource.
    /// </summary>
    public partial class CartManager
    {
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
    }
}
