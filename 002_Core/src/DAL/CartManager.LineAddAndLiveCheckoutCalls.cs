/*
 * Static cart calls that each pass their arguments, cancellation token included, to the matching
 * call on _me.ui, await the raw result and hand it to a parse method that builds the
 * completed-event arguments returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.BL.Managers;

namespace Core.DAL
{
    /// <summary>
    /// Менеджер работы с корзиной.
    /// </summary>
    public partial class CartManager
    {

        /// <summary>
        /// Event id, position, optional stake and bet group go unchanged to _me.ui; the result is
        /// turned into event arguments by _me.CartAddItemCompleted rather than a Parse-named
        /// method.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.CartAddItemCompletedEventArgs> CartAddItem(System.Threading.CancellationToken t, string access_token, long event_id, long position, double? stake, string bet_group)
        {
            var res = await _me.ui.CartAddItem(t, access_token, event_id, position, stake, bet_group);
            return _me.CartAddItemCompleted(res);
        }

        public static async Task<Core.BL.Managers.CartManager.CartItemSymbolsEventArgs> CartItemSymbols(System.Threading.CancellationToken t, string access_token, List<BL.BetCoefficient> evs, bool is_single, string lang)
        {
            var res = await _me.ui.CartItemSymbols(t, access_token, evs, is_single, lang);
            return _me.ParseCartItemSymbolsCompleted(res);
        }

        /// <summary>
        /// The item and bet system arrays are passed as given, along with an optional promo code
        /// id; the token reaches only the _me.ui call, not the parse step.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.LiveCartCheckoutCompletedEventArgs> LiveCartCheckout(System.Threading.CancellationToken t, string access_token, BL.CommonCartItem[] items, BL.CommonBetSystem[] bet_type, int currency_id, long user_type, string lang, long? promo_code_id)
        {
            var res = await _me.ui.LiveCartCheckout(t, access_token, items, bet_type, currency_id, user_type, lang, promo_code_id);
            return _me.ParseLiveCartCheckoutCompleted(res);
        }

        public static async Task<Core.BL.Managers.CartManager.LiveCartRemoveItemCompletedEventArgs> LiveCartRemoveItem(System.Threading.CancellationToken t, string access_token, long event_id, string self_id)
        {
            var res = await _me.ui.LiveCartRemoveItem(t, access_token, event_id, self_id);
            return _me.ParseLiveCartRemoveItemCompleted(res);
        }

        /// <summary>
        /// Unlike the other calls, the result is parsed by ParseLiveCartListItemsCompleted called
        /// without _me.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.LiveCartListItemsCompletedEventArgs> LiveCartListItems(System.Threading.CancellationToken t, string access_token, string self_id)
        {
            var res = await _me.ui.LiveCartListItems(t, access_token, self_id);
            return ParseLiveCartListItemsCompleted(res);
        }
    }
}
