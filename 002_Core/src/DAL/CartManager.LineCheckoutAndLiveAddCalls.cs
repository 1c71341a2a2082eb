/*
 * Sends cart checks, checkout, cart listing and live-cart add, clear and quick-bet requests from
 * static entry points through the shared instance _me. Each method awaits the matching call on
 * _me.ui, then passes the raw result to a parser that builds typed completion event args. Every
 * method reads _me.ui, so _me must be assigned before any call. The cancellation token reaches
 * only the server call, not the parsing step.
 */
using System;
using Core.BL;
using System.Threading;
using Core.BL.Managers;
using static Core.BL.LiveCart;
using System.Threading.Tasks;

namespace Core.DAL
{
    public partial class CartManager
    {
        /// <summary>
        /// Each method here is a thin async wrapper: it awaits the server call through
        /// the source (_me.ui), then passes the raw result to the matching parser on _me, and
        /// returns the event args that parser builds.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.CartCheckListCompletedEventArgs> CartCheckList(CancellationToken token, string accessToken, string LangIso3)
        {
            var result = await _me.ui.CartCheckList(token, accessToken, LangIso3);
            return _me.CartCheckListCompleted(result);
        }

        public static async Task<Core.BL.Managers.CartManager.CartCheckoutCompletedEventArgs> CartCheckout(CancellationToken token, string accessToken, CommonCartItem[] bets, CommonBetSystem[] systems, int vip, int clearCart, long ts, string LangIso3, long? CheckoutType = null)
        {
            // CheckoutType is forwarded unchanged, so a caller that omits it sends null to the
            // server call. The result goes to CartCalculateCompleted, which builds the
            // CartCheckoutCompletedEventArgs returned here.
            var result = await _me.ui.CartCheckout(token, accessToken, bets, systems, vip, clearCart, ts, LangIso3, CheckoutType);
            return _me.CartCalculateCompleted(result);
        }

        public static async Task<Core.BL.Managers.CartManager.CartListItemsCompletedEventArgs> CartListItems(CancellationToken token, string accessToken, string LangIso3)
        {
            var result = await _me.ui.CartListItems(token, accessToken, LangIso3);
            // Unlike the other methods, parsing here goes through the static
            // ParseCartListItemsCompleted rather than an instance method on _me.
            return ParseCartListItemsCompleted(result);
        }



        public static async Task<Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs> LiveCartAddItem(CancellationToken token, string accessToken, long idPlayerEvent, long playerSubCategory, double param, double? param2, string nameSelection)
        {
            // param2 may be null and is passed through as is; the result is handed to
            // CreateLiveCartAddItemCompletedEventArgs.
            var result = await _me.ui.LiveCartAddItem(token, accessToken, idPlayerEvent, playerSubCategory, param, param2, nameSelection);
            return _me.CreateLiveCartAddItemCompletedEventArgs(result);
        }


        public static async Task<Core.BL.Managers.CartManager.LiveCartClearItemsCompletedEventArgs> LiveCartClearItems(CancellationToken token, string accessToken, string nameSelection)
        {
            var result = await _me.ui.LiveCartClearItems(token, accessToken, nameSelection);
            return _me.ParseLiveCartClearItemsCompleted(result);
        }

        public static async Task<Core.BL.Managers.CartManager.LiveCartMakeQuickBetCompletedEventArgs> LiveCartMakeQuickBet(CancellationToken token, string accessToken, long idPlayerEvent, long playerSubCategory, double param, double? param2, double betSum, string LangIso3, string nameSelection, long? negativeType)
        {
            // betSum and negativeType go straight to the server call; negativeType may be null.
            var result = await _me.ui.LiveCartMakeQuickBet(token, accessToken, idPlayerEvent, playerSubCategory, param, param2, betSum, LangIso3, nameSelection, negativeType);
            return _me.ParseLiveCartMakeQuickBetCompleted(result);
        }

    }

	
}
