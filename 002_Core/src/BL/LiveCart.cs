/*
 * Provides the live-betting cart, which starts in the same state as CommonCart and has its own
 * item type. Each item's betting status decides whether it can check out, and changes to that
 * status are announced through PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Core.BL.Managers;

namespace Core.BL
{
	[Serializable]
	public class LiveCart : CommonCart
	{
		public CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus LastCheckoutCompletedStatus { get; set; }

		public LiveCart()
		{
			TimeStamp = 0;
			Items = new Dictionary<long, CommonCartItem>();
			Systems = new Dictionary<long, CommonBetSystem>
			{
				{2, new CommonBetSystem { Id = 2, Name = "Ординар", VariantsCount = 1 }}
			};
		}

		[Serializable]
		public class CartItem : CommonCartItem, INotifyPropertyChanged
		{
			#region Статус начала события
			protected EventBettingStatus bettingStatus;

			public EventBettingStatus BettingStatus
			{
				get { return bettingStatus; }
				set
				{
					if (bettingStatus == value)
						return;

					bettingStatus = value;
					if (IsRaiseItemChangesEnabled)
						RaisePropertyChanged("BettingStatus");
				}
			}

			/// <summary>
			/// An item checks out only while its status is 0; NO_LIMITS has that same value, so it
			/// passes too.
			/// </summary>
			public override bool CanItemCheckout()
			{
				return base.CanItemCheckout() && BettingStatus == EventBettingStatus.Ok;
			}

			/// <summary>
			/// Several names are aliases: NO_SIGNAL equals Suspended (1), and both
			/// NO_SIGNAL_OR_NO_LIMITS and Closed equal Ended (2).
			/// </summary>
			public enum EventBettingStatus
			{
				Ok,
				Suspended,
				Ended,
				// The names the app uses: betting open, no signal (suspended), closed (NO_SIGNAL_OR_NO_LIMITS, Closed); an offer on a changed
				// coefficient accepted or rejected.
				NO_LIMITS = Ok,
				NO_SIGNAL = Suspended,
				NO_SIGNAL_OR_NO_LIMITS = Ended,
				OfferAcceptingChangedCoefficient = 3,
				OfferRejectingChangedCoefficient = 4,
				Closed = Ended
			}

			#endregion
		}
	}
}
