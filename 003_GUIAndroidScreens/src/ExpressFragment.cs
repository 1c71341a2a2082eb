/*
 * Fragment for the express part of the betting cart, with a stake field, limit labels and a
 * checkout button. It reads the express bet system (Id 2) and the cart items from the shared cart
 * held by CartManager. The IsVip flag switches every check between two rules: a normal stake must
 * lie between the account's MinBetLine and the system's MaximumBet, while a VIP stake must be at
 * least MaximumBet. Each edit of the stake updates the system's Sum, highlights the limit labels
 * and re-evaluates the button. Deleting an item and checking out are both handed to the hosting
 * activity.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.Utils;
using GUIAndroid.Screens;
using GUIAndroidService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GUIAndroid.Screens
{
    public class ExpressFragment : CommonExpressCartFragment
    {
        /// <summary>
        /// Selects the VIP rules described above; it should be set before OnCreateView, which
        /// changes the title and button labels only when it is true.
        /// </summary>
        public bool IsVip;

        /// <summary>
        /// Broadcast actions this fragment listens for: the shared update action and
        /// "calculations_changed".
        /// </summary>
        public override List<string> GetReceiverActions()
        {
            List<string> list = new List<string>();
            list.Add(Constants.UPDATE_ACTION);
            list.Add("calculations_changed");
            return list;
        }

        /// <summary>
        /// Returns the cart system whose Id is 2, or null when the cart has none.
        /// </summary>
        protected override CommonBetSystem GetExpress()
        {
            return ((CommonCart)CartManager.cart).Systems.Values.Where(x => x.Id == 2).FirstOrDefault();
        }

        protected override Dictionary<long, CommonCartItem> GetCartItems()
        {
            return ((CommonCart)CartManager.cart).Items;
        }

        /// <summary>
        /// Normal accounts see a formatted range from MinBetLine to MaximumBet; VIP accounts see
        /// only MaximumBet followed by the currency symbol.
        /// </summary>
        protected override void AdjustBetSumLimit(CommonBetSystem item, TextView tvLimit)
        {
            if (!IsVip)
            {
                tvLimit.Text = string.Format(Activity.GetString(Resource.String.bet_sum_limit_vip), 
                    AuthorizationManager.accountInfo.MinBetLine, 
                    GetExpress().MaximumBet,
                    CurrencySymbol);
                return;
            }
            tvLimit.Text = GetExpress().MaximumBet.ToString() + ' ' + CurrencySymbol;
            return;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The adapter starts with an empty dictionary and is attached to the list in
            // OnCreateView.
            adapter = new CartExpressItemsAdapter(Activity, new Dictionary<long, CommonCartItem>());
            // Deletion is delegated to the host activity, which must be a CommonCartEditCheckout
            // because of the cast.
            adapter.ItemDeleteRequested += OnDeleteItemRequest;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base view is discarded; this fragment inflates and binds its own layout.
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.cart_single_edit, container, false);

            lv = view.FindViewById<ListView>(Resource.Id.lv);
            tvOdinarsDescription = view.FindViewById<TextView>(Resource.Id.tv_single_description);
            tvExpressMaxBet = view.FindViewById<TextView>(Resource.Id.tv_single_amount_title);
            tvExpressOveralCoefficientValue = view.FindViewById<TextView>(Resource.Id.tv_single_coefficient_value);
            llExpressSumContainer = view.FindViewById<LinearLayout>(Resource.Id.ll_single_sum_container);
            tvError = view.FindViewById<TextView>(Resource.Id.tv_single_error);
            btnCheckout = view.FindViewById<Button>(Resource.Id.btn_checkout);
            lv.Adapter = adapter;
            tvExpressMaxBetValue = view.FindViewById<TextView>(Resource.Id.tv_single_amount_value);
            etExpressSum = view.FindViewById<EditText>(Resource.Id.et_single_sum);
            tvHint = view.FindViewById<TextView>(Resource.Id.tv_hint);
            if (IsVip)
            {
                tvExpressMaxBet.Text = Activity.GetString(Resource.String.bet_sum_limit_title);
                btnCheckout.Text = Activity.GetString(Resource.String.button_minibet);
            }
            btnCheckout.Click += OnBtnCheckoutClick;
            etExpressSum.AfterTextChanged += etExpressSum_AfterTextChanged;
            // Sets the initial button state from whatever text the stake field already holds.
            AdjustCheckoutButtonAvailability();
            return view;
        }

        public override void AdjustCheckoutButtonAvailability()
        {
            CommonBetSystem expressSystem = GetExpress();
            
            // Any item marked IsOnlyOrdinar blocks express checkout. This case also hides the
            // stake container and shows the singles description.
            bool containsOrdinar = ((CommonCart)CartManager.cart).Items.Where(x=>x.Value.IsOnlyOrdinar ).Count() > 0;
            double expressSum;
            if (IsVip)
            {
                // A VIP stake must be at least MaximumBet, so a stake equal to it enables the
                // button.
                btnCheckout.Enabled = expressSystem != null
                    && Utils.CurrencyStringToDouble(etExpressSum.Text, out expressSum)
                    && expressSum > 0
                    && expressSum >= expressSystem.MaximumBet
                    && containsOrdinar == false;
            }
            else
            {
                // Both limits are inclusive. With MinBetLine 10 and MaximumBet 500, stakes of 10
                // and 500 enable the button, while 9.99 and 501 do not.
                btnCheckout.Enabled = expressSystem != null
                    && Utils.CurrencyStringToDouble(etExpressSum.Text, out expressSum)
                    && expressSum >= AuthorizationManager.accountInfo.MinBetLine
                    && expressSum <= expressSystem.MaximumBet
                    && containsOrdinar == false;
            }
            if (tvOdinarsDescription != null)
                tvOdinarsDescription.Visibility = containsOrdinar ? ViewStates.Visible : ViewStates.Gone;
            if (llExpressSumContainer != null)
                llExpressSumContainer.Visibility = containsOrdinar ? ViewStates.Gone : ViewStates.Visible;
        }

        private async void OnDeleteItemRequest(object sender, long id)
        {
            // The async void handler lets the activity's deletion run without blocking the UI
            // event.
            await ((CommonCartEditCheckout)Activity).DeleteCartItem(id);
        }

        void OnBtnCheckoutClick(object sender, EventArgs e)
        {
            double expressSum;
            // The stake is parsed again here instead of relying only on the button state.
            if (!Utils.CurrencyStringToDouble(etExpressSum.Text, out expressSum))
            {
                AdjustErrorMessage(GetString(Resource.String.err_invalid_val));
                return;
            }
            if(IsVip == false)
            {
                // On this path only the upper limit is checked; the lower bound is enforced by the
                // button's enabled state.
                if (expressSum > ((CommonCart)CartManager.cart).Systems.First(x=>x.Value.Id == 2 ).Value.MaximumBet)
                {
                    AdjustErrorMessage(GetString(Resource.String.label_coupon_max_sum));
                    return;
                }
            }
            else
            {
                if (expressSum < ((CommonCart)CartManager.cart).Systems.First(x => x.Value.Id == 2).Value.MaximumBet)
                {
                    AdjustErrorMessage(GetString(Resource.String.label_coupon_min_sum));
                    return;
                }
            }

            ((CommonCartEditCheckout)Activity).DoCartCheckout(
                new CheckoutOfflineArgs
                {
                    checkoutMode = CheckoutMode.Express,
                    complexSum = expressSum
                }
            );
        }

        void etExpressSum_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            double expressSum;
            if (Utils.CurrencyStringToDouble(etExpressSum.Text, out expressSum))
            {
                CommonBetSystem express = GetExpress();
                if (express != null)
                {
                    // Every parsed value, including out-of-range ones, is written into the
                    // system's Sum.
                    express.Sum = expressSum;
                    if (IsVip == false)
                    {
                        // && binds tighter than ||, so the label is highlighted above the maximum,
                        // or below the minimum but positive. With limits 10–500: 600 and 5
                        // highlight, while 0 does not.
                        tvExpressMaxBetValue.Selected = expressSum > express.MaximumBet || expressSum < AuthorizationManager.accountInfo.MinBetLine && expressSum > 0;
                    }
                    else
                    {
                        // With MaximumBet 500, a stake of 300 highlights the label, while 500 or 0
                        // does not.
                        tvExpressMaxBetValue.Selected = expressSum < express.MaximumBet && expressSum > 0;
                    }
                    tvExpressMaxBet.Selected = tvExpressMaxBetValue.Selected;
                }
            }
            else
            {
                // Unparseable text clears both highlights.
                tvExpressMaxBetValue.Selected = false;
                tvExpressMaxBet.Selected = false;
            }
            // Runs on every edit, so the button follows the text whether it parsed or not.
            AdjustCheckoutButtonAvailability();
        }
    }
}
