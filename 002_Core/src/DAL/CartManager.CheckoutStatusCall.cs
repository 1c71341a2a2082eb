using System;
using System.Threading;
using System.Threading.Tasks;
using Core.DL;
namespace Core.DAL
{
	public partial class CartManager
	{
		/// <summary>
		/// Awaits the checkout status call on the shared instance, then hands its result to GetCheckoutStatusParser on
		/// that same instance to build the completed-event arguments.
		/// </summary>
		public static async Task<Core.BL.Managers.CartManager.GetCheckoutStatusCompletedEventArgs> GetCheckoutStatus(CancellationToken cancellationToken, string checkoutKey, bool option, long[] itemIds, string context)
		{
			CartManager manager = CartManager._me;
			ApiCallCompletedEventArgs callResult = await CartManager._me.ui.GetCheckoutStatus(cancellationToken, checkoutKey, option, itemIds, context);
			return manager.GetCheckoutStatusParser(callResult);
		}
	}
}
