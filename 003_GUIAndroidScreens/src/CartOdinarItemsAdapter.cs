/*
 * Binds a dictionary of cart items, keyed by id, to recycled list rows that show the event
 * details, coefficient, status markers, maximum bet and any checkout error, and lets the user type
 * a stake per row. Row views are inflated once and wired at inflation. Each GetView call then tags
 * the delete button and the sum field with the current item's id, so OnItemSumChanged can find its
 * item by tag. Typing a sum parses it into the item, toggles the row's over-limit markers and
 * raises ItemSumChanged. A delayed focus handler shares previousFocused across all rows to keep
 * focus on one sum field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Core.BL;
using static Core.BL.Cart;
using Core.BL.Managers;
using Core.Utils;

namespace GUIAndroid.Screens
{
    public class CartOdinarItemsAdapter : CommonCartItemsAdapter<CartItem>
    {
        public delegate void SumChangedEventHandler(object sender, long id, double? sum);

        /// <summary>
        /// Raised after every text change in a sum field, with the item's id and the parsed sum,
        /// which is 0 when parsing fails.
        /// </summary>
        public event SumChangedEventHandler ItemSumChanged;

        public CartOdinarItemsAdapter(Activity context, 
            Dictionary<long, CartItem> items) : base(context, items) { }
        /// <summary>
        /// Row position whose sum field last claimed focus through the delayed handler, or -1 when
        /// no row holds it.
        /// </summary>
        private int previousFocused = -1;

        public override global::Android.Views.View GetView(int position,
            global::Android.Views.View convertView, ViewGroup parent)
        {
            CartItem item;
            View view = convertView;
            KeyValuePair<long, CartItem> kvp;
            TextView tv;

            // Position maps to an item through the dictionary's enumeration order, so each lookup
            // walks up to position entries.
            kvp = items.ElementAt(position);
            item = kvp.Value;

            // Handlers are attached only when a view is first inflated, so a recycled view keeps
            // exactly one subscription of each.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.CartItem, null);

                var ib = view.FindViewById<ImageButton>(Resource.Id.buttonDelete);
                var et = view.FindViewById<EditText>(Resource.Id.edit_Sum);

                ib.Click += OnDeleteButtonClicked;
                et.AfterTextChanged += OnItemSumChanged;
                // On gaining focus it waits 200 ms. If no row has claimed focus, or this same row
                // has, it records the row and requests focus again. Losing focus resets the
                // marker. For example, row 3 gaining focus with the marker at -1 sets it to 3 and
                // re-requests focus.
                et.FocusChange += async (a, l) =>
                {
                    if (l.HasFocus)
                    {
                        await System.Threading.Tasks.Task.Delay(200);
                        if (previousFocused == -1 || previousFocused == position)
                        {
                            previousFocused = position;
                            (a as EditText).RequestFocus();
                        }
                    }
                    else
                        previousFocused = -1;
                };
            }
            
            var ibDel = view.FindViewById<ImageButton>(Resource.Id.buttonDelete);
            var etSum = view.FindViewById<EditText>(Resource.Id.edit_Sum);
            etSum.ClearFocus();
            // The tag must be set before Text. Assigning Text fires AfterTextChanged, whose
            // handler looks the item up by this tag, so every bind also raises ItemSumChanged.
            ibDel.Tag = etSum.Tag = item.Id;
            // A sum of zero or less is shown as an empty field.
            etSum.Text = (item.Sum <= 0 ? "" : item.Sum.ToString());

            tv = view.FindViewById<TextView>(Resource.Id.text_SystemMessages);
            // Known status codes map to fixed messages. Any other positive code falls to the
            // default branch. For example, 99 yields the unknown message followed by "
            // (status=99".
            if (item.CheckoutError > 0)
            {
                string status;
                switch (item.CheckoutError)
                {
                    case (int) CartManager.CartCheckoutCompletedEventArgs.CartSystemStatus.Unregistered:
                        status = context.GetString(Resource.String.cart_checkout_completed_notloggedin);
                        break;
                    case (int) CartManager.CartCheckoutCompletedEventArgs.CartSystemStatus.NotEnoughMoneyOnAccount:
                        status = context.GetString(Resource.String.cart_checkout_completed_notenoughmoney);
                        break;
                    case (int) CartManager.CartCheckoutCompletedEventArgs.CartSystemStatus.NotCompleted:
                        status = context.GetString(Resource.String.cart_checkout_completed_notcompleted);
                        break;
                    case (int) CartManager.CartCheckoutCompletedEventArgs.CartSystemStatus.CoefficientChanged:
                        status = context.GetString(Resource.String.cart_checkout_completed_coefficientchanged);
                        break;
                    default:
                        status = context.GetString(Resource.String.cart_checkout_completed_unknown) + @" (status=" + item.CheckoutError.ToString(); 
                    break;
                }
                tv.Text = string.Format(" {0} {1}", context.GetString(Resource.String.edit_betting_error), status);
                tv.Visibility = ViewStates.Visible;
            }
            else
                tv.Visibility = ViewStates.Gone;

            tv = view.FindViewById<TextView>(Resource.Id.text_ChampName);
            tv.Text = item.ChampName;

            tv = view.FindViewById<TextView>(Resource.Id.text_Name);
            tv.Text = item.Name;

            tv = view.FindViewById<TextView>(Resource.Id.text_CoefficientValue);
            tv.Text = item.CoefficientValue.ToString();
            HighlightItemChanges(tv, item);

            tv = view.FindViewById<TextView>(Resource.Id.text_selectionStatus);
            tv.Text = item.Symbol;

            // Both directions set Selected the same way, so the label marks only that the symbol
            // changed, not which way.
            switch (item.SymbolChange)
            {
                case ChangeDirection.Increase:
                    tv.Selected = true;
                    break;
                case ChangeDirection.Decrease:
                    tv.Selected = true;
                    break;
                default:
                    tv.Selected = false;
                    break;
            }
            
            tv = view.FindViewById<TextView>(Resource.Id.text_bettingStatus);

            // Blocked shows in orange and Suspended in red. Every other status hides the label.
            switch (item.BettingStatus)
            {
                case CartItem.EventBettingStatus.Blocked:
                    tv.Text = context.GetString(Resource.String.edit_betting_blocked);
                    tv.SetTextColor(Color.Orange);
                    tv.Visibility = ViewStates.Visible;
                    break;
                case CartItem.EventBettingStatus.Suspended:
                    tv.Text = context.GetString(Resource.String.edit_betting_suspended);
                    tv.SetTextColor(Color.Red);
                    tv.Visibility = ViewStates.Visible;
                    break;
                default:
                    tv.Visibility = ViewStates.Gone;
                    break;
            }
            tv = view.FindViewById<TextView>(Resource.Id.text_MaximumBet);
            tv.Text = item.MaximumBet.ToString();
            // Only a sum strictly above the maximum is flagged. With a maximum of 100, a sum of
            // 100 is not flagged, but 100.5 is.
            tv.Selected = item.Sum > item.MaximumBet;

            tv = view.FindViewById<TextView>(Resource.Id.text_validationError);
            tv.Selected = item.Sum > item.MaximumBet;

            // The background alternates by position parity and is reapplied on every bind because
            // views are reused.
            if (position % 2 == 0)
                view.SetBackgroundResource(Resource.Drawable.state_blue_gradient_light);
            else
                view.SetBackgroundResource(Resource.Drawable.state_blue_gradient_dark);
                
            view.FindViewById<ImageView>(Resource.Id.imageOnlyOrdinar).Visibility = 
                item.IsOnlyOrdinar ? ViewStates.Visible : ViewStates.Gone;
            return view;
        }

        protected void OnEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Done hides the keyboard and drops focus, consuming the action. Any other action is
            // left for default handling.
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
            {
                var et = (EditText)sender;
                var imm = (Android.Views.InputMethods.InputMethodManager)context.GetSystemService(Android.Content.Context.InputMethodService);
                imm.HideSoftInputFromWindow(et.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                et.ClearFocus();
                e.Handled = true;
            }
            else
                e.Handled = false;
        }

        protected void OnItemSumChanged(object sender, AfterTextChangedEventArgs e)
        {
            var et = (EditText) sender;
            // The tag written in GetView supplies the dictionary key for the row currently bound
            // to this field.
            var item = items[(long)et.Tag];

            double value;
            // Text that doesn't parse, such as a half-typed value, stores 0.
            item.Sum = Utils.CurrencyStringToDouble(et.Text, out value) ? value : 0;

            // The sibling lookups below rely on the field's direct parent containing both labels.
            var parent = (View) et.Parent;

            var tv = parent.FindViewById<TextView>(Resource.Id.text_MaximumBet);
            tv.Selected = item.Sum > item.MaximumBet;
            tv = parent.FindViewById<TextView>(Resource.Id.text_validationError);
            tv.Selected = item.Sum > item.MaximumBet;

            // Raised even when the parsed value equals the previous sum.
            ItemSumChanged?.Invoke(this, item.Id, item.Sum);
        }
    }
}
