using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;

namespace Core.DAL
{
    /// <summary>
    /// Members of the DAL CartManager that repeat others with the same signature or role, moved here from their
    /// pieces: .LineCheckoutAndLiveAddCalls's GetCheckoutStatus and LiveCartRemoveItem (built in .CheckoutStatusCall and .LineAddAndLiveCheckoutCalls over CartSource), .LineAddAndLiveCheckoutCalls's
    /// LiveCartClearItems (built in .LineCheckoutAndLiveAddCalls; this one parses the reply as a line cart's), and .ClearAndRemoveCalls's wrappers of checkout,
    /// list and check list (built in .LineCheckoutAndLiveAddCalls as CartCheckout, CartListItems, CartCheckList) with its five parsers, which
    /// hand the reply to constructors that don't exist (the parsers are .LiveListAndLineCartParsers's and .CheckoutParsers's: CartClearItemsCompleted,
    /// CartRemoveItemCompleted, CartCalculateCompleted, ParseCartListItemsCompleted, CartCheckListCompleted).
    /// </summary>
    public partial class CartManager
    {
        #region ParseCartCheckoutCompleted

        /// <summary>
        /// The promo code is optional; a null promoCodeId is forwarded to the checkout call as is.
        /// All other checkout settings are passed through unchecked.
        /// </summary>
        static async Task<Core.BL.Managers.CartManager.CartCheckoutCompletedEventArgs> ParseCartCheckoutCompleted(CancellationToken ct, string sessionId, CommonCartItem[] items, CommonBetSystem[] systems, int subscriptionPeriod, int subscriptionLetId, long budgetPlanId, string paymentType, long? promoCodeId)
        {
            ApiCallCompletedEventArgs args = await _me.ui.CartCheckout(ct, sessionId, items, systems, subscriptionPeriod, subscriptionLetId, budgetPlanId, paymentType, promoCodeId);
            return _me.ParseCartCheckoutCompleted(args);
        }
        Core.BL.Managers.CartManager.CartCheckoutCompletedEventArgs ParseCartCheckoutCompleted(ApiCallCompletedEventArgs args)
        {	// parse the JSon Result into the appropriate object
            var retVal = new Core.BL.Managers.CartManager.CartCheckoutCompletedEventArgs(args);
            return retVal;
        }
		#endregion
        #region ParseCartListItemsCompleted
        /// <summary>
        /// The id parameter defaults to null, so callers may omit it; the null is passed through to
        /// the remote list call unchanged.
        /// </summary>
        static async Task<Core.BL.Managers.CartManager.CartListItemsCompletedEventArgs> ParseCartListItemsCompleted(CancellationToken ct, string sessionId, string id = null)
        {
            ApiCallCompletedEventArgs args = await _me.ui.CartListItems(ct, sessionId, id);
            return ParseCartListItemsCompleted(args);
        }

        /// <summary>
        /// This overload is static and public, unlike its siblings, so other code can wrap a raw
        /// reply into a list result without an instance; the async overload calls it directly
        /// rather than through _me.
        /// </summary>
        static public Core.BL.Managers.CartManager.CartListItemsCompletedEventArgs ParseCartListItemsCompleted(ApiCallCompletedEventArgs args)
        {	// parse the JSon Result into the appropriate object
            var retVal = new Core.BL.Managers.CartManager.CartListItemsCompletedEventArgs(args);
            return retVal;
        }
		#endregion
        #region ParseCartCheckListCompleted

        static async Task<Core.BL.Managers.CartManager.CartCheckListCompletedEventArgs> ParseCartCheckListCompleted(CancellationToken ct, string sessionId, string id)
        {
            ApiCallCompletedEventArgs args = await _me.ui.CartCheckList(ct, sessionId, id);
            return _me.ParseCartCheckListCompleted(args);
        }
        Core.BL.Managers.CartManager.CartCheckListCompletedEventArgs ParseCartCheckListCompleted(ApiCallCompletedEventArgs args)
        {	// parse the JSon Result into the appropriate object
            var retVal = new Core.BL.Managers.CartManager.CartCheckListCompletedEventArgs(args);
            return retVal;
        }
		#endregion
    

        Core.BL.Managers.CartManager.CartRemoveItemCompletedEventArgs ParseCartRemoveItemCompleted(ApiCallCompletedEventArgs args)
        {	// parse the JSon Result into the appropriate object
            var retVal = new Core.BL.Managers.CartManager.CartRemoveItemCompletedEventArgs(args);
            return retVal;
        }

        /// <summary>
        /// No parsing happens here despite the comment; the reply is handed whole to the result
        /// type's constructor, which decides how to read it.
        /// </summary>
        Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs ParseCartClearItemsCompleted(ApiCallCompletedEventArgs args) {	// parse the JSon Result into the appropriate object
			var retVal = new Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs(args);	
			return retVal;
		}

        /// <summary>
        /// Asks the server to clear the live cart for self_id and returns the parsed reply; the
        /// cancellation token is passed straight to the request, so cancelling ends the call rather
        /// than producing a result.
        /// </summary>
        public async Task<Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs> LiveCartClearItems(System.Threading.CancellationToken t, string access_token, string self_id)
        {
            var res = await _me.ui.LiveCartClearItems(t, access_token, self_id);
            // Unlike the other methods, this parse and the list parse are called on this class,
            // not on _me.
            return ParseCartClearItemsCompleted(res);
        }

        public static async Task<Core.BL.Managers.CartManager.LiveCartRemoveItemCompletedEventArgs> LiveCartRemoveItem(CancellationToken token, string accessToken, long idPlayerEvent, string nameSelection)
        {
            var result = await DataObjectsSource.LiveCartRemoveItem(token, accessToken, idPlayerEvent, nameSelection);
            return _me.OnLiveCartRemoveItemCompleted(accessToken, result);
        }

        /// <summary>
        /// isLiveCheckout and idReq are forwarded as given; this method does not check whether
        /// idReq is empty or null.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.GetCheckoutStatusCompletedEventArgs> GetCheckoutStatus(CancellationToken token, string accessToken, bool isLiveCheckout, long[] idReq, string LangIso3)
        {
            var result = await DataObjectsSource.GetCheckoutStatus(token, accessToken, isLiveCheckout, idReq, LangIso3);
            return _me.OnGetCheckoutStatusCompleted(accessToken, result);
        }
}
}
