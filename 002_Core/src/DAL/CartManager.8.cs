using System;
using Core.DL;
using System.Threading.Tasks;
using System.Net.Http;
using System.Threading;
using Core.BL;
using Core.BL.Managers;

namespace Core.DAL
{
    public partial class CartManager
    {
        #region ParseCartClearItemsCompleted

        /// <summary>
        /// Each async overload has the same two-step shape: await the remote call through _me.ui,
        /// then wrap the reply in its typed result. All of them depend on the shared _me instance,
        /// so none works before _me is set.
        /// </summary>
        static async Task<Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs> ParseCartClearItemsCompleted(CancellationToken ct, string sessionId, string id) {
            ApiCallCompletedEventArgs args = await _me.ui.CartClearItems(ct, sessionId, id);
            return _me.ParseCartClearItemsCompleted(args);
        }
        /// <summary>
        /// No parsing happens here despite the comment; the reply is handed whole to the result
        /// type's constructor, which decides how to read it.
        /// </summary>
        Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs ParseCartClearItemsCompleted(ApiCallCompletedEventArgs args) {	// parse the JSon Result into the appropriate object
			var retVal = new Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs(args);	
			return retVal;
		}
		#endregion
        #region ParseCartRemoveItemCompleted

        static async Task<Core.BL.Managers.CartManager.CartRemoveItemCompletedEventArgs> ParseCartRemoveItemCompleted(CancellationToken ct, string sessionId, long itemId, string itemType)
        {
            ApiCallCompletedEventArgs args = await _me.ui.CartRemoveItem(ct, sessionId, itemId, itemType);
            return _me.ParseCartRemoveItemCompleted(args);
        }
        Core.BL.Managers.CartManager.CartRemoveItemCompletedEventArgs ParseCartRemoveItemCompleted(ApiCallCompletedEventArgs args)
        {	// parse the JSon Result into the appropriate object
            var retVal = new Core.BL.Managers.CartManager.CartRemoveItemCompletedEventArgs(args);
            return retVal;
        }
		#endregion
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
    }
}
