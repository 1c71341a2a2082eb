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
        /// then parse the reply into its typed result. All of them depend on the shared _me instance,
        /// so none works before _me is set.
        /// </summary>
        public static async Task<Core.BL.Managers.CartManager.CartClearItemsCompletedEventArgs> CartClearItems(CancellationToken ct, string sessionId, string id) {
            ApiCallCompletedEventArgs args = await _me.ui.CartClearItems(ct, sessionId, id);
            return _me.CartClearItemsCompleted(args);
        }
		#endregion
        #region ParseCartRemoveItemCompleted

        public static async Task<Core.BL.Managers.CartManager.CartRemoveItemCompletedEventArgs> CartRemoveItem(CancellationToken ct, string sessionId, long itemId, string itemType)
        {
            ApiCallCompletedEventArgs args = await _me.ui.CartRemoveItem(ct, sessionId, itemId, itemType);
            return _me.CartRemoveItemCompleted(args);
        }
		#endregion
    }
}
