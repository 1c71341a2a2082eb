using System;
using Core.BL;

namespace GUIAndroidService
{
	/// <summary>
	/// What a cart screen asks CheckoutService to place; serialized into the request intent.
	/// </summary>
	[Serializable]
	public class CommonCheckoutArgs
	{
		/// <summary>Action of the live cart checkout request.</summary>
		public const string ACTION_CHECKOUT_LIVE = CheckoutService.ACTION_CHECKOUT_LIVE_CART;

		public CheckoutMode checkoutMode;
		public bool clearAfterCheckout;
		/// <summary>Stake of an express or system bet.</summary>
		public double complexSum;
	}

	[Serializable]
	public class CheckoutLiveArgs : CommonCheckoutArgs
	{
	}

	[Serializable]
	public class CheckoutOfflineArgs : CommonCheckoutArgs
	{
		public bool isVip;
		public CommonBetSystem selectedBetSystem;
	}

	/// <summary>One quick bet on a live coefficient.</summary>
	[Serializable]
	public class CheckoutQuickArgs
	{
		public string champName;
		public long idBet;
		public long position;
		public double value;
		public double? linkedValue;
		public double sum;
	}
}
