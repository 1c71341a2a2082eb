/*
 * Adapts the shared odinar cart screen to the single-bet cart. It reads items from the cart
 * manager's shared cart, shows each item's betting status, bet limits and checkout error text, and
 * checks each item's sum. The base class calls these overridden hooks for each item. OnCreateView
 * must run first so that btnCheckout and the other views exist before
 * AdjustCheckoutButtonAvailability uses them. IsVip switches label texts and the validation rules.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Core.BL;
using static Core.BL.Cart;
using Core.BL.Managers;
using GUIAndroidService;
using Object = Java.Lang.Object;

namespace GUIAndroid.Screens
{
	public class OdinarsFragment : CommonOdinarsCartFragment
	{
		/// <summary>
		/// Chooses the VIP branches for the limit display, sum validation and checkout button text;
		/// OnCreateView reads it, so it must be set before the view is created.
		/// </summary>
		public bool IsVip;

		protected override Dictionary<long, CommonCartItem> GetCartItems()
		{
			// The cast throws InvalidCastException if CartManager.cart is not a CommonCart.
			return ((CommonCart)CartManager.cart).Items;
		}

		public override List<string> GetReceiverActions()
		{
			// The broadcast actions this fragment subscribes to: cart content changes and cart
			// status changes.
			var diffs = new List<string> {CommonCart.CartEventChanged, CommonCart.CartEventStatusChanged};
			
			return diffs;
		}

		protected override void AdjustCartItemStatus(CommonCartItem item, TextView tvStatus)
		{
			// Any status other than Suspended or Closed leaves tvStatus unchanged.
			switch (((CartItem) item).BettingStatus)
			{
					case CartItem.EventBettingStatus.Suspended:
					tvStatus.Text = Activity.GetString(Resource.String.suspended);
					tvStatus.SetTextColor(Android.Graphics.Color.Red);
					tvStatus.Visibility = ViewStates.Visible;
					break;
					case CartItem.EventBettingStatus.Closed:
					tvStatus.Text = Activity.GetString(Resource.String.closed);
					tvStatus.SetTextColor(Android.Graphics.Color.Orange);
					tvStatus.Visibility = ViewStates.Visible;
					break;
			}
		}

		protected override void AdjustBetSumLimit(CommonCartItem item, TextView tvLimitlabel, TextView tvLimitValue)
		{
			if (IsVip)
			{
				tvLimitlabel.Text = Activity.GetString(Resource.String.maximum_bet);
				tvLimitValue.Text = item.MaximumBet + " " + CurrencySymbol;
			}
			else
			{
				tvLimitValue.Text = string.Format("{0} - {1} {2}", AuthorizationManager.accountInfo.MinBetLine, item.MaximumBet, CurrencySymbol);
			}
		}

		protected override void AdjustItemCheckoutError(CommonCartItem item, TextView tvError)
		{
			// A code of zero or below hides the error view; an unlisted code such as 9 shows the
			// generic text followed by ", code: 9".
			if (item.CheckoutError > 0)
			{
				string errorText;
				switch (item.CheckoutError)
				{
					case 1:
						errorText = Activity.GetString(Resource.String.invalid_odd);
					break;
					case 2:
						errorText = Activity.GetString(Resource.String.min_bet_line_exceeded);
					break;
					case 6:
						errorText = Activity.GetString(Resource.String.not_enough_money);
					break;
					case 17:
						errorText = Activity.GetString(Resource.String.sum_too_big);
					break;
					default:
						errorText = Activity.GetString(Resource.String.checkout_error) + ", code: " + item.CheckoutError;
					break;
				}
				tvError.Text = string.Format("{0} - {1}", Activity.GetString(Resource.String.error),
				                             errorText);
				tvError.Visibility = ViewStates.Visible;
			}
			else
			{
				tvError.Visibility = ViewStates.Gone;
			}
		}

		protected override bool IsValidItemSum(CommonCartItem item)
		{
            if (IsVip)
			{
				if (item.Sum == 0) return true;

				return item.Sum > item.MaximumBet;
			}

			// A zero sum counts as valid, so untouched items do not block checkout.
			if (item.Sum == 0) return true;

			// The bounds are inclusive; with MinBetLine 10 and MaximumBet 500, sums of 10 and 500
			// pass and 9 fails.
			if (!(AuthorizationManager.accountInfo.MinBetLine <= item.Sum) || !(item.Sum <= item.MaximumBet))
				return false;
			else
				return true;			
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = base.OnCreateView(inflater, container, savedInstanceState);

			v = inflater.Inflate(Resource.Layout.cart_layout_none_empty, container, false);

			btnCheckout =  v.FindViewById<Button>(Resource.Id.btnCheckout);

            tvError = v.FindViewById<TextView>(Resource.Id.tvError);

            llOdinars = v.FindViewById<LinearLayout>(Resource.Id.llOdinars);

		    if(IsVip)
                ((TextView)btnCheckout).Text = Activity.GetString(Resource.String.go_to_checkout);

            // The handler needs the host activity to be a CommonCartEditCheckout.
            btnCheckout.Click += delegate { (Activity as CommonCartEditCheckout).DoCartCheckout(new CheckoutOfflineArgs { checkoutMode = CheckoutMode.Odinar }); };

			return v;
		}

        public override void AdjustCheckoutButtonAvailability()
        {
            // Enabled only when at least one item has a positive sum and no item fails
            // IsValidItemSum, so an empty cart disables checkout.
            btnCheckout.Enabled = (((CommonCart)CartManager.cart).Items.Values.Where(a => a.Sum > 0).Count() > 0) && ((((CommonCart)CartManager.cart).Items.Values.Where(a => !IsValidItemSum(a))).Count() < 1);
        }
	}
}
