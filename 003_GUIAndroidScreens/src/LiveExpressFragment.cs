/*
 * Shows the live cart's express bet, taken to be the cart system whose Id is 2, and fills the base
 * fragment's hooks for receiver actions, cart items, that system and its limit text. OnAttach
 * builds the list adapter, and OnCreateView binds the views and wires the sum field and checkout
 * button. The stake is checked three times, each in its own way: as it is typed, when the button's
 * enabled state is recomputed, and again on click. Deletions and checkout go through the host
 * activity, which the casts require to be a CommonCartEditCheckout.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using GUIAndroidService;
using Core.BL.Managers;
using Core.BL;
using System.Linq;
using Core.Utils;
using System;
using System.Collections.Generic;
using Android.Text;

namespace GUIAndroid.Screens
{
    public class LiveExpressFragment : CommonExpressCartFragment
    {
        public override List<string> GetReceiverActions()
        {
			var result = new List<string>();
			result.Add(Const.LIVE_CART_CANCEL);
			result.Add(Const.LIVE_CART_CHECKOUT);

            return result;
        }

        protected override Dictionary<long, CommonCartItem> GetCartItems()
        {
            return CartManager.liveCart.Items;
        }

        protected override CommonBetSystem GetExpress()
        {
            // Returns null when no system has Id 2, which the typing handler absorbs through its
            // null-conditional access.
            return CartManager.liveCart.Systems.Values.Where(sys => sys.Id == 2).FirstOrDefault();
        }

        protected override void AdjustBetSumLimit(CommonBetSystem item, TextView tvLimit)
        {
            tvLimit.Text = string.Format(GetString(Resource.String.min_max_bet_sum_preffix), AuthorizationManager.accountInfo.MinBetLive, item.MaximumBet, CurrencySymbol);
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

			// Starts with an empty dictionary, and is created here so that it already exists when
			// OnCreateView assigns it to the list.
			adapter = new LiveCartExpressItemsAdapter(Activity, new Dictionary<long, CommonCartItem>());
			adapter.ItemDeleteRequested += async (obj, coupon) =>
			{
				await ((CommonCartEditCheckout)Activity).DeleteCartItem(coupon);
			};
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.cart_express, container, false);
			lv = view.FindViewById<ListView>(Resource.Id.lvLiveExpress);
            tvError = view.FindViewById<TextView>(Resource.Id.tvError);
            tvHint = view.FindViewById<TextView>(Resource.Id.tvHintExp);
			btnCheckout = view.FindViewById<Button>(Resource.Id.btnCheckout);
            tvExpressOveralCoefficientValue = view.FindViewById<TextView>(Resource.Id.tvExpressOveralCoefficientValue);
            etExpressSum = view.FindViewById<EditText>(Resource.Id.etExpressSum);
            tvExpressMaxBetValue = view.FindViewById<TextView>(Resource.Id.tvExpressMaxBetValue);
            tvExpressMaxBet = view.FindViewById<TextView>(Resource.Id.tvExpressMaxBet);

            etExpressSum.AfterTextChanged += (object a, AfterTextChangedEventArgs b) =>
            {
                double complexSum;

                if (Utils.CurrencyStringToDouble(etExpressSum.Text, out complexSum))
                    tvExpressMaxBetValue.Selected = complexSum > (GetExpress()?.MaximumBet) || (complexSum < AuthorizationManager.accountInfo.MinBetLive && complexSum > 0);
                else
                    tvExpressMaxBetValue.Selected = false;

                tvExpressMaxBet.Selected = tvExpressMaxBetValue.Selected;

                AdjustCheckoutButtonAvailability();
            };
			btnCheckout.Click += (object a, EventArgs b) =>
			{
				double complexSum;

				if (!Utils.CurrencyStringToDouble(etExpressSum.Text, out complexSum))
				{
				    // Text that does not parse is reported with the minimum-sum message.
				    AdjustErrorMessage(GetString(Resource.String.min_bet_sum_error));

					return;
				}

			    if (complexSum > (CartManager.liveCart.Systems.First(s => s.Value.Id == 2).Value.MaximumBet))
				{
				    AdjustErrorMessage(GetString(Resource.String.bet_limit_exceeded_warning));
					return;
				}

				((CommonCartEditCheckout)Activity).DoCartCheckout(new CheckoutLiveArgs(){ checkoutMode = CheckoutMode.Express, complexSum = complexSum });
			};

			lv.Adapter = adapter;

            // Sets the initial button state from whatever text the field already holds.
            AdjustCheckoutButtonAvailability();

            return view;
        }

        public override void AdjustCheckoutButtonAvailability()
        {
            double complexSum = 0;

            // Short-circuits left to right, so the sum is parsed only when the cart has items.
            // Bounds are inclusive: with a minimum of 10 and a maximum of 500, 500 enables the
            // button but 500.01 does not. Any item marked IsOnlyOrdinar disables it.
            btnCheckout.Enabled = CartManager.liveCart.Items.Count > 0 && Utils.CurrencyStringToDouble(etExpressSum.Text, out complexSum) && complexSum >= (AuthorizationManager.accountInfo.MinBetLive) && complexSum <= CartManager.liveCart.Systems.First(s => s.Value.Id == 2).Value.MaximumBet && CartManager.liveCart.Items.Where(item => item.Value.IsOnlyOrdinar).Count() < 1;
        }
        public LiveExpressFragment()
        {
        }
    }
}
