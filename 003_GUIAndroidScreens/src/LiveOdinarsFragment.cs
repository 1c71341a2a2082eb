/*
 * Fragment for single bets (odinars) in the live cart. It reads items from CartManager.liveCart
 * and renders each item's betting status, its allowed sum range and its checkout error. It checks
 * sums against the account's live minimum and the item's maximum, and that same check decides
 * whether the checkout button is enabled. The checkout button hands an odinar-mode request to the
 * hosting activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using GUIAndroidService;

using Core.BL.Managers;
using Core.BL;
using static Core.BL.LiveCart;

using Android.Graphics;

namespace GUIAndroid.Screens
{
    public class LiveOdinarsFragment : CommonOdinarsCartFragment
    {
        public override List<String> GetReceiverActions()
        {
            List<String> res = new List<string>();
            res.Add(IntentConstants.ACTION_EVENT_CHANGED);
            res.Add(IntentConstants.ACTION_CHECKOUT_LIVE);
            return res;
        }

        protected override Dictionary<long, CommonCartItem> GetCartItems()
        {
            // The cast to CommonCart exposes the Items dictionary, keyed by long, that the other
            // overrides and the checkout check read.
            return ((CommonCart)CartManager.liveCart).Items;
        }

        protected override void AdjustCartItemStatus(CommonCartItem item, TextView tvStatus)
        {
            // NO_LIMITS and any unlisted status return before the visibility line, so tvStatus is
            // left exactly as it was.
            switch ((item as CartItem).BettingStatus)
            {
                case CartItem.EventBettingStatus.NO_LIMITS:
                    return;
                case CartItem.EventBettingStatus.NO_SIGNAL:
                    tvStatus.SetTextColor(Color.Orange);
                    tvStatus.Text = Activity.GetString(Resource.String.cart__no_signal);
                    break;
                case CartItem.EventBettingStatus.NO_SIGNAL_OR_NO_LIMITS:
                    tvStatus.SetTextColor(Color.Red);
                    tvStatus.Text = Activity.GetString(Resource.String.cart__closed_betting);
                    break;
                default:
                    return;
            }
            tvStatus.Visibility = ViewStates.Visible;
        }

        protected override void AdjustBetSumLimit(CommonCartItem item, TextView tvLimitLabel, TextView tvLimit)
        {
            // Only the minimum is forced to two decimals. For example, a live minimum of 1 renders
            // as "1.00" before the dash, followed by the item's maximum and the currency symbol.
            tvLimit.Text = string.Format("{0:F2}-{1}{2}", AuthorizationManager.accountInfo.MinBetLive, item.MaximumBet, CurrencySymbol);
        }


        protected override void AdjustItemCheckoutError(CommonCartItem item, TextView tvError)
        {
            // The numeric CheckoutError is read as a live-checkout status code, and the known
            // codes map to specific messages.
            CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus status = (CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus)item.CheckoutError;
            string errorString;
            switch (status)
            {
                case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.WAITING_STATUS:
                    errorString = Activity.GetString(Resource.String.cart__waitingMessage);
                    break;
                case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.BLOCKED_STATUS:
                    errorString = Activity.GetString(Resource.String.cart__status_blocked);
                    break;
                case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.CLOSED_STATUS:
                case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.CLOSED_STATUS_MODIFIED:
                    errorString = Activity.GetString(Resource.String.cart__status_closed);
                    break;
                case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.NOT_AVAILABLE_STATUS:
                case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.HIDDEN_STATUS:
                    errorString = Activity.GetString(Resource.String.cart__status_unavailable);
                    break;
                case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.DIFFERENT_COEFFICIENT:
                    errorString = Activity.GetString(Resource.String.cart__status_diferent_coefficient);
                    break;
                case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.DIFFERENT_BET_STATUS:
                    errorString = Activity.GetString(Resource.String.cart__status_diferent_bet_status);
                    break;
                default:
                    // A positive code with no dedicated case gets a generic confirmation error,
                    // while zero or a negative code means no error and hides the view.
                    if (item.CheckoutError > 0)
                        errorString = Activity.GetString(Resource.String.cart__status_confirmation_error);
                    else
                    {
                        tvError.Visibility = ViewStates.Gone;
                        return;
                    }
                    break;
            }
            // Every shown error is the common checkout-error prefix followed by the specific text.
            tvError.Text = string.Format("{0}{1}", Activity.GetString(Resource.String.cart__checkoutError), errorString);
            tvError.Visibility = ViewStates.Visible;
        }
        
        protected override bool IsValidItemSum(CommonCartItem item)
        {
            // A zero sum counts as valid, so an unfilled item doesn't block checkout, while a null
            // sum is invalid. Otherwise the bounds are inclusive: with a minimum of 1 and a
            // maximum of 500, sums of 1 and 500 pass, but 0.5 and 501 fail.
            if (item.Sum == 0)
                return true;
            if (!item.Sum.HasValue)
                return false;
            if (item.Sum.Value < AuthorizationManager.accountInfo.MinBetLive)
                return false;
            if (item.Sum.Value > item.MaximumBet)
                return false;
            return true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded because this fragment inflates and returns its own
            // layout.
            base.OnCreateView(inflater, container, savedInstanceState);
            View vw = inflater.Inflate(Resource.Layout.LiveOdinars_Fragment, container, false);

            //Body
            llOdinars = vw.FindViewById<LinearLayout>(Resource.Id.llOdinars);
            tvError = vw.FindViewById<TextView>(Resource.Id.tvError);
            //Footer           
            btnCheckout = vw.FindViewById<Button>(Resource.Id.btnCheckout);
            btnCheckout.Click += (_, __) => (Activity as CommonCartEditCheckout).DoCartCheckout(new CheckoutLiveArgs { checkoutMode = CheckoutMode.Odinar } );

            return vw;
        }

        public override void AdjustCheckoutButtonAvailability()
        {  
            // The button is enabled only when at least one item has a positive sum and no item
            // fails IsValidItemSum. For example, sums of 0 and 10 with a minimum of 1 enable it,
            // but any item with a null sum disables it.
            btnCheckout.Enabled =
                CartManager.liveCart.Items.Values.Where(itm => itm.Sum > 0).Count() > 0 &&
                CartManager.liveCart.Items.Values.Where(itm => !IsValidItemSum(itm)).Count() < 1;
        }
    }
}
