/*
 * Runs the cart and checkout-status calls of the business layer, all in the same way. Each method
 * first checks that the section is allowed and that the user is authorized. If either check fails,
 * it returns a BL CallError without calling the server. Otherwise it calls the DAL CartManager
 * with the current authorization token. On success, the cart methods merge the reply into the
 * shared cart and raise CartChanged. On failure, the error goes to
 * AuthorizationManager.CheckAuthorizationError. The DAL result is returned as it is in both cases.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Core.DL;
using Core.DAL;
using static Core.DL.CallError;

namespace Core.BL.Managers
{
	public static partial class CartManager
	{
		/// <summary>
		/// The values are distinct bits, so they combine: 5 means AgreeCoeffChanges plus
		/// AgreeSymbolChanges.
		/// </summary>
		[Flags]
		public enum CartCheckoutTypeEnum
		{
			AgreeCoeffChanges = 1,
			AgreeCoeffIncrease = 2,
			AgreeSymbolChanges = 4
		};
		public delegate void CartChangedHandler();
		public delegate void LiveCartChangedHandler();
		public delegate void CheckoutCompletedHandler(CommonCheckoutCompletedEventArgs a, GetCheckoutStatusCompletedEventArgs s);
		/// <summary>
		/// campId and campNotifiedPrice are not sent to the server. They are used only when the
		/// reply is merged into the local cart, through MergeAddCartItem.
		/// </summary>
		public static async Task<CartAddItemCompletedEventArgs> CartAddItemAsync(CancellationToken cancellationToken, long skuId, long mainSkuId = 0, double? quantity = null, string cartCookie = null, long campId = 0, double campNotifiedPrice = 0)
		{
			// The segment check comes before the authorization check, so a restricted section
			// reports BLRestrictedByERPSegment even for a user who is not authorized.
			if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Cart))
				return new CartAddItemCompletedEventArgs(null, CartAddItemCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, (long)ErrorCodes.BLRestrictedByERPSegment, null, null, null, null));
			if (!AuthorizationManager.IsAuthorized)
				return new CartAddItemCompletedEventArgs(null, CartAddItemCompletedEventArgs.ActionStatus.GeneralError, new CallError(CallError.ErrorTypes.BL, (long)ErrorCodes.BLNotAutorized, null, null, null, null));

			var result = await Core.DAL.CartManager.CartAddItem(cancellationToken, AuthorizationManager.AuthorizationToken, skuId, mainSkuId, quantity, cartCookie);

			if (result.Error == null)
			{
				// OnCartUpdating and OnCartUpdated wrap both merges, and CartChanged is raised
				// only after both have finished.
				OnCartUpdating();

				MergeAddCartItem(cart, result.Reply, campId, mainSkuId, campNotifiedPrice, quantity);
				MergeCartElements(cart, result.Reply, false);
				OnCartUpdated();
				if (CartChanged != null)
					CartChanged();
			}
			else
			{
				// On failure the local cart is not changed, and the caller still gets the failed
				// result.
				AuthorizationManager.CheckAuthorizationError(result.Error);
			}

			return result;
		}

		public static async Task<CartListItemsCompletedEventArgs> CartListItemsTaskAsync(CancellationToken cancellationToken, string cookie = null)
		{
			if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Cart))
				return new CartListItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, (long)ErrorCodes.BLRestrictedByERPSegment, null, null, null, null));
			if (!AuthorizationManager.IsAuthorized)
				return new CartListItemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, (long)ErrorCodes.BLNotAutorized, null, null, null, null));

			var result = await Core.DAL.CartManager.CartListItems(cancellationToken, AuthorizationManager.AuthorizationToken, cookie);

			if (result.Error == null)
			{
				// Unlike add and check-list, this merge has no OnCartUpdating and OnCartUpdated
				// around it, so only CartChanged is raised.
				MergeCartElements(cart, result.Reply, false);

				if (CartChanged != null)
					CartChanged();
			}
			else
			{
				AuthorizationManager.CheckAuthorizationError(result.Error);
			}

			return result;
		}

		public static async Task<CartCheckListCompletedEventArgs> CartCheckListTaskAsync(CancellationToken cancellationToken, string cookie = null)
		{
			if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Cart))
				return new CartCheckListCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, (long)ErrorCodes.BLRestrictedByERPSegment, null, null, null, null));
			if (!AuthorizationManager.IsAuthorized)
				return new CartCheckListCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, (long)ErrorCodes.BLNotAutorized, null, null, null, null));

			var result = await Core.DAL.CartManager.CartCheckList(cancellationToken, AuthorizationManager.AuthorizationToken, cookie);

			if (result.Error == null)
			{
				OnCartUpdating();
				MergeCartElements(cart, result.Reply, false);
				OnCartUpdated();
				if (CartChanged != null)
					CartChanged();
			}
			else
			{
				AuthorizationManager.CheckAuthorizationError(result.Error);
			}

			return result;
		}

		public static async Task<GetCheckoutStatusCompletedEventArgs> GetCheckoutStatusAsync(CancellationToken cancellationToken, bool online = true, params long[] transactions)
		{
			// The online flag chooses which pay-system section must be allowed, and it is also
			// passed to the server.
			if (!SegmentsManager.IsSectionAllowed(online ? SegmentsManager.AllowedSections.PaySystemsOnline : SegmentsManager.AllowedSections.PaySystemsOffline))
				return new GetCheckoutStatusCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, (long)ErrorCodes.BLRestrictedByERPSegment, null, null, null, null));
			if (!AuthorizationManager.IsAuthorized)
				return new GetCheckoutStatusCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL, (long)ErrorCodes.BLNotAutorized, null, null, null, null));

			var result = await Core.DAL.CartManager.GetCheckoutStatus(cancellationToken, AuthorizationManager.AuthorizationToken, online, transactions, LanguageMapper.CurrentLanguage);

			// Checkout status leaves the cart unchanged and raises no events, so only an error
			// leads to any action here.
			if (result.Error != null)
			{
				AuthorizationManager.CheckAuthorizationError(result.Error);
			}

			return result;
		}
	}
}
