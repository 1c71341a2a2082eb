/*
 * Binds live-cart ordinar items to cart_live_odinar_list_item rows, each with an EditText where
 * the user types a stake. GetView fills each row and tags both the delete button and the sum field
 * with the item id. OnItemSumChanged later reads that tag to find the item in items, stores the
 * parsed sum and flags the max-bet labels when the sum exceeds MaximumBet. It then raises
 * ItemSumChanged with the id and sum. OnEditorAction closes the soft keyboard on Done, and rows
 * also show a checkout error text chosen from the item's CheckoutError code.
 */
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.Utils;
using static Core.BL.LiveCart;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using System.Collections.Generic;
using Android.Views.InputMethods;
using Core.BL.Managers;

namespace GUIAndroid.Screens
{
    public class LiveCartOdinarItemsAdapter : CommonCartItemsAdapter<CartItem>
    {
      
        #region Events

        /// <summary>
        /// Объявление события изменения суммы.
        /// </summary>
        public delegate void SumChangedEventHandler(object sender, long id, double? sum);

        /// <summary>
        /// Событие изменения суммы.
        /// </summary>
        public event SumChangedEventHandler ItemSumChanged;

        #endregion

        public LiveCartOdinarItemsAdapter(Activity context, Dictionary<long, CartItem> items)
            : base(context, items)
        {
        }

        #region Event Handlers

        /// <summary>
        /// Only the Done action is handled. The field loses focus, the keyboard is hidden using the
        /// field's window token, and Handled becomes true. Other actions stay unhandled so their
        /// default processing still runs.
        /// </summary>
        protected void OnEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            e.Handled = false;
            var action = e.ActionId;

            if (action == ImeAction.Done)
            {
                var text_view = (EditText)sender;
                text_view.ClearFocus();
                InputMethodManager imm = (InputMethodManager)context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(text_view.WindowToken, HideSoftInputFlags.None);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Событие изменения поля суммы заказа.
        /// </summary>
        protected void OnItemSumChanged(object sender, AfterTextChangedEventArgs e)
        {
            var text_view = (EditText) sender;
            // The tag was set to the item id in GetView, so it unboxes to long. The id must still
            // be a key in items, or the indexer throws KeyNotFoundException.
            var itemid = (long) text_view.Tag;
            var item = items[itemid];
            
            double sum = 0;
            // Both max-bet labels are searched among the EditText's parent's descendants, so the
            // layout must place them under that same parent.
            var textViewSelectedBehavior = text_view.Parent as View;
            
            var textViewSelectedBehaviorSumBigger = textViewSelectedBehavior.FindViewById<TextView>(Resource.Id.tvMaxbet);
            var textViewSelectedBehaviorSumSmaller = textViewSelectedBehavior.FindViewById<TextView>(Resource.Id.tvCartPerItemMaxBet);
           
            // The helper's return value is ignored, and whatever it writes to sum is stored as the
            // item's stake.
            Utils.CurrencyStringToDouble(text_view.Text, out sum);
            item.Sum = sum;

            // For example, with MaximumBet 500, typing 600 selects both labels, while 500 clears
            // them.
            textViewSelectedBehaviorSumSmaller.Selected = item.Sum > item.MaximumBet;
            textViewSelectedBehaviorSumBigger.Selected = item.Sum > item.MaximumBet;

			// Raised after item.Sum is updated, so subscribers can read the new value from the
			// item as well as from the argument.
			if (ItemSumChanged != null)
				ItemSumChanged(this, item.Id, item.Sum);
        }

		//GetView

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items.ElementAt(position);
            var cartItem = item.Value;
            View view = convertView;

            // Handlers are attached only on inflation, so a recycled row never gets a second
            // subscription to click, text or editor events.
            if (          //<GetView>
                view == null) // no view to re-use, create new
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.cart_live_odinar_list_item, null);
                var button = view.FindViewById<ImageButton>(Resource.Id.btnDelete);
                button.Click += OnDeleteButtonClicked;

                var textSum = view.FindViewById<EditText>(Resource.Id.textSum);
                textSum.AfterTextChanged += OnItemSumChanged;
                textSum.EditorAction += OnEditorAction;
            } //</GetView>

            var button_delete = view.FindViewById<ImageButton>(Resource.Id.btnDelete);
            var textSum0 = view.FindViewById<EditText>(Resource.Id.textSum);

            // The tag is set before the text because assigning Text fires AfterTextChanged.
            // OnItemSumChanged then reads this tag and must find the item now shown, not the row's
            // previous one.
            textSum0.Tag = cartItem.Id;
            // A sum of zero or less shows as an empty field instead of "0".
            textSum0.Text = cartItem.Sum > 0 ? cartItem.Sum.ToString() : "";

            button_delete.Tag = cartItem.Id;

            // A positive CheckoutError is cast to CartItemStatus to choose a localized message.
            // For an unlisted code error_message stays null, and string.Format renders null as
            // empty, so only the prefix text is shown.
            if (cartItem.CheckoutError > 0)
            {
                var textErrorText = view.FindViewById<TextView>(Resource.Id.error_message);

                var error_status = (Core.BL.Managers.CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus)
                                       cartItem.CheckoutError;
                string error_message = null;
                switch (error_status)
                {
                    case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.CoeffIncreased:
                        error_message = context.GetString(Resource.String.live_checkout_coef_increased);
                        break;
                    case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.CoeffReduced:
                        error_message = context.GetString(Resource.String.live_checkout_coef_lowered);
                        break;
                    case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.EventFinished:
                        error_message = context.GetString(Resource.String.live_checkout_event_finished);
                        break;
                    case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.OutcomeStopped:
                        error_message = context.GetString(Resource.String.live_checkout_outcome_stopped);
                        break;
                    case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.OutcomeSuspended:
                        error_message = context.GetString(Resource.String.live_checkout_outcome_susp);
                        break;
                    case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.OutcomeBlocked:
                        error_message = context.GetString(Resource.String.live_checkout_outcome_blocked);
                        break;
                    case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.EventBlocked:
                        error_message = context.GetString(Resource.String.live_checkout_event_blocked);
                        break;
                    case CartManager.LiveCartCheckoutCompletedEventArgs.CartItemStatus.OSomethingWentWrong:
                        error_message = context.GetString(Resource.String.live_checkout_all_fucked_up);
                        break;
                    default:
                        break;
                }
                
                
                textErrorText.Text =
                    string.Format("{0}{1}", context.GetString(Resource.String.code_is_incorrect), error_message);
                textErrorText.Visibility = ViewStates.Visible;
            }
            else
            {
                // Hiding is needed because a recycled row may still show the error of the item it
                // displayed before.
                var textErrorText = view.FindViewById<TextView>(Resource.Id.error_message);
                textErrorText.Visibility = ViewStates.Gone;
            }

            var textView = view.FindViewById<TextView>(Resource.Id.labelCoupon);
            textView.Text = cartItem.CoefficientValue.ToString();
            // Each text view's Enabled follows IsActive, so every text of an inactive item renders
            // disabled.
            textView.Enabled = cartItem.IsActive;

            HighlightItemChanges(textView, cartItem); //Подсветить изменение

            textView = view.FindViewById<TextView>(Resource.Id.Title);
            textView.Text = cartItem.ChampName;
            textView.Enabled = cartItem.IsActive;

            textView = view.FindViewById<TextView>(Resource.Id.tvSum);
            textView.Text = cartItem.Name;
            textView.Enabled = cartItem.IsActive;

            textView = view.FindViewById<TextView>(Resource.Id.tvTime);
            textView.Text = cartItem.Symbol;
            textView.Enabled = cartItem.IsActive;

            var symbolChange = cartItem.SymbolChange;
            // Same rule as in the express adapter: -1 or 1 selects the symbol view, 0 clears it.
            switch ((int) symbolChange)
            {
                case -1:
                    textView.Selected = true;
                    break;

                case 1:
                    textView.Selected = true;
                    break;

                case 0:
                    textView.Selected = false;
                    break;
            }

            textView = view.FindViewById<TextView>(Resource.Id.tv_to_win);

            var cart_item = cartItem as CartItem;

              
            // Any status other than accept or reject hides the notice, so recycled rows do not
            // keep an old message.
            switch (cart_item.BettingStatus)
            {
                case CartItem.EventBettingStatus.OfferAcceptingChangedCoefficient:
                    textView.Text = context.GetString(Resource.String.accept_change);
                    textView.SetTextColor(Color.Orange);
                    textView.Visibility = ViewStates.Visible;
                    break;

                case CartItem.EventBettingStatus.OfferRejectingChangedCoefficient:
                    textView.Visibility = ViewStates.Visible;
                    textView.Text = context.GetString(Resource.String.denied);
                    textView.SetTextColor(Color.Red);
                    break;

                default:
                    textView.Visibility = ViewStates.Gone;
                    break;
            }

            textView = view.FindViewById<TextView>(Resource.Id.tvMaxbet);
            textView.Text = cartItem.MaximumBet.ToString();

            // Uses the same comparison as OnItemSumChanged, so a freshly bound row matches the
            // state the user's typing would produce.
            textView.Selected = cartItem.Sum > cartItem.MaximumBet;

            textView = view.FindViewById<TextView>(Resource.Id.tvCartPerItemMaxBet);

            textView.Selected = cartItem.Sum > cartItem.MaximumBet;


            // Here even positions get the live selector and odd positions get evenlive.
            if (position%2 == 0)
                view.SetBackgroundResource(Resource.Drawable.cart_listselector_live);
            else
                view.SetBackgroundResource(Resource.Drawable.cart_listselector_evenlive);

            return view;
        }

        #endregion
    }
}
