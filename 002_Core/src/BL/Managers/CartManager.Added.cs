using System.Collections.Generic;

namespace Core.BL.Managers
{
	/// <summary>
	/// Members that the other pieces of CartManager call and none of them declares.
	/// </summary>
	public static partial class CartManager
	{
		/// <summary>
		/// Intent actions the app names through CartManager: the quick bet it asks CheckoutService for (the service
		/// compares it with its ACTION_CHECKOUT_QUICK_BET), and the broadcasts a live event screen listens for when the
		/// bet slip changes or clears the live cart.
		/// </summary>
		public const string ActionCheckOut = "com.beltetra.full.checkout.QUICK";
		public const string CartUpdatedFromBetslip = "Core.BL.Managers.CartManager.CartUpdatedFromBetslip";
		public const string CartClearedFromBetslip = "Core.BL.Managers.CartManager.CartClearedFromBetslip";

		/// <summary>
		/// The system ids of a single and of an express among a cart's systems (CoeffCalculator's systems 1 and 2);
		/// the other ids are systems "M of N".
		/// </summary>
		public enum BetSystemType : long
		{
			Ordinar = 1,
			Express = 2
		}

		/// <summary>
		/// Groups of bet names that stand for one another when the line renames a bet (GetActualBet); the static
		/// constructor fills them.
		/// </summary>
		static List<string> aed, aee, aef;

		/// <summary>
		/// The items chosen for a checkout of the live and of the line cart; a successful checkout clears them.
		/// </summary>
		static readonly List<long> liveCartSelectedItems = new List<long>(), LightGE = new List<long>();

		/// <summary>
		/// The message of the error a checkout gets when its bets' states are not known after the last status poll.
		/// </summary>
		const string QueryTimeOutError = "The state of the placed bets is not known yet";

		// Points where the pieces let the app's screens follow a cart update; no piece implements them.
		static partial void OnCartUpdating();
		static partial void OnCartUpdated();
		static partial void BeginCartUpdate();
		static partial void RaiseCartUpdateEvent();
		static partial void OnCartStakeChanged();
		static partial void OnLiveCartStakeChanged();
		static partial void DatesCollectionChanged();
		static partial void CalculateCartAndCheckIfEmpty();
		static partial void CalculateLiveCart();
		static partial void RefreshCart();
		static partial void RefreshLiveCart();
	}
}
