using System;
using Core.BL;
using System.Threading;
using Core.BL.Managers;
using Core.BL.LiveCart;
using System.Threading.Tasks;
using Core.BL.Live;

namespace Core.DAL
{
    public partial class CartManager
    {
        /// <summary>
        /// Each method here is a thin async wrapper: it awaits the server call through
        /// DataObjectsSource, then passes the raw result with the same accessToken to the matching
        /// handler on _me, and returns the event args that handler builds.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.CartCheckListCompletedEventArgs> CartCheckList(CancellationToken token, string accessToken, string LangIso3)
        {
            var result = await DataObjectsSource.CartCheckList(token, accessToken, LangIso3);
            // The handler runs only after the await finishes, so if the token is cancelled or the
            // call throws, it is never reached and the exception goes to the caller.
            return _me.OnCartCheckListCompleted(accessToken, result);
        }

        /// <summary>
        /// CheckoutType is optional and is passed through unchanged when null, so callers that
        /// leave it out send a checkout with no type.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.CartCheckoutCompletedEventArgs> CartCheckout(CancellationToken token, string accessToken, CommonCartItem[] bets, CommonBetSystem[] systems, int vip, int clearCart, long ts, string LangIso3, long? CheckoutType = null)
        {
            var result = await DataObjectsSource.CartCheckout(token, accessToken, bets, systems, vip, clearCart, ts, LangIso3, CheckoutType);
            return _me.OnCartCheckoutCompleted(accessToken, result);
        }

        public static async Task<Core.BL.Managers.CartManager.CartListItemsCompletedEventArgs> CartListItems(CancellationToken token, string accessToken, string LangIso3)
        {
            var result = await DataObjectsSource.CartListItems(token, accessToken, LangIso3);
            return _me.OnCartListItemsCompleted(accessToken, result);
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


        /// <summary>
        /// param2 may be null and is passed through as is, just as in LiveCartMakeQuickBet.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs> LiveCartAddItem(CancellationToken token, string accessToken, long idPlayerEvent, long playerSubCategory, double param, double? param2, string nameSelection)
        {
            var result = await DataObjectsSource.LiveCartAddItem(token, accessToken, idPlayerEvent, playerSubCategory, param, param2, nameSelection);
            return _me.OnLiveCartAddItemCompleted(accessToken, result);
        }

        public static async Task<Core.BL.Managers.CartManager.LiveCartRemoveItemCompletedEventArgs> LiveCartRemoveItem(CancellationToken token, string accessToken, long idPlayerEvent, string nameSelection)
        {
            var result = await DataObjectsSource.LiveCartRemoveItem(token, accessToken, idPlayerEvent, nameSelection);
            return _me.OnLiveCartRemoveItemCompleted(accessToken, result);
        }

        public static async Task<Core.BL.Managers.CartManager.LiveCartClearItemsCompletedEventArgs> LiveCartClearItems(CancellationToken token, string accessToken, string nameSelection)
        {
            var result = await DataObjectsSource.LiveCartClearItems(token, accessToken, nameSelection);
            return _me.OnLiveCartClearItemsCompleted(accessToken, result);
        }

        /// <summary>
        /// betSum and negativeType reach the server unchecked; this layer does not validate them.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.LiveCartMakeQuickBetCompletedEventArgs> LiveCartMakeQuickBet(CancellationToken token, string accessToken, long idPlayerEvent, long playerSubCategory, double param, double? param2, double betSum, string LangIso3, string nameSelection, long? negativeType)
        {
            var result = await DataObjectsSource.LiveCartMakeQuickBet(token, accessToken, idPlayerEvent, playerSubCategory, param, param2, betSum, LangIso3, nameSelection, negativeType);
            return _me.OnLiveCartMakeQuickBetCompleted(accessToken, result);
        }

    }

	
}
