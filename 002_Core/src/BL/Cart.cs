using System;
using Core.BL.Managers;
using fastJSON;

namespace Core.BL
{
	[Serializable]
	public class Cart : CommonCart
	{
		public CartManager.CartCheckoutCompletedEventArgs.ActionStatus LastCheckoutCompletedStatus { get; set; }

		[Serializable]
		public class CartItem : CommonCartItem
		{
			/// <summary>
			/// The coefficient the server confirms for an item whose coefficient changed; no reply carries it, so it
			/// stays null (DAL CartManager.SortCartItemsByChanges).
			/// </summary>
			public double? TrueCoefficientValue { get; set; }

			#region Статус начала события

			protected EventBettingStatus bettingStatus;

			public EventBettingStatus BettingStatus
			{
				get { return bettingStatus; }
				set
				{
					// Setting the same status again raises no notification.
					if (bettingStatus == value)
						return;

					bettingStatus = value;
					if (IsRaiseItemChangesEnabled)
						RaisePropertyChanged("BettingStatus");
				}
			}

			/// <summary>
			/// A pre-match item is blocked once its event has gone live or its start date has
			/// changed, so the player has to review it first.
			/// </summary>
			public override bool CanItemCheckout()
			{
				return base.CanItemCheckout() && BettingStatus == EventBettingStatus.Ok;
			}

			public enum EventBettingStatus
			{
				Ok,
				EventIsAlreadyLive,
				DateChanged,
				// The names the app uses: a bet closed once its event went live (Blocked, Closed), suspended, or an offer on a changed
				// coefficient accepted or rejected.
				Blocked = EventIsAlreadyLive,
				Suspended = 3,
				OfferAcceptingChangedCoefficient = 4,
				OfferRejectingChangedCoefficient = 5,
				Closed = EventIsAlreadyLive
			}

			#endregion
		}
	}
}
