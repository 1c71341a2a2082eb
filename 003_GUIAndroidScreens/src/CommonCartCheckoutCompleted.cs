/*
 * Shows the outcome of a cart checkout. The serialized checkout model is read from the launching
 * intent or from saved state and bound to a list through one of two adapters, chosen by checkout
 * mode. AdjustCountersState then turns the item or system states into accepted and failed
 * counters, button enablement, a background colour, a status title and progress bar visibility.
 * While the activity is resumed, a CheckoutResultReceiver registered with the local broadcast
 * manager feeds progress, completion and error events back into that summary. OnResume also
 * replays and clears any result CheckoutService.LoadResult returns for the subclass's result
 * section. Either close button finishes with Result.Ok and a back-to-cart flag.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;

using Android.OS;
using Android.Net;
using Android.Views;
using Android.App;
using Android.Text;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Util;
using Android.Graphics;
using Android.Widget;

using GUIAndroidService;

using Core;
using Core.BL;
using Core.DL;
using Core.BL.Managers;
using Utils = Core.CoreUtils.Utils;
using Android.Support.V4.Content;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Rotation, screen size and keyboard changes are declared as handled, so they do not recreate
    /// the activity; the saved-state branch of OnCreate runs only for other recreations.
    /// </summary>
    [Activity(Label = "", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation)]
    public abstract class CommonCartCheckoutCompleted : AuthorizationRequiredActivity
    {
        protected ListView lvCartCheckoutedItems;
        /// <summary>
        /// Holds the adapter built in OnCreate, or the one built by the latest OnCheckoutCompleted
        /// call that had a non-null model.
        /// </summary>
        protected CommonCartItemsAdapter<CommonCartItem> itemsAdapter;
        /// <summary>
        /// The model this screen summarizes; it is replaced only by a completion whose result is
        /// true, and it is what OnSaveInstanceState persists.
        /// </summary>
        protected CommonCheckoutedItems cartCheckoutedItems;

        /// <summary>
        /// Registered in OnResume and unregistered in OnPause, so its events reach this activity
        /// only while it is in the foreground.
        /// </summary>
        protected CheckoutResultReceiver checkoutResultReceiver;

        /// <summary>
        /// Made visible by AdjustCountersState while acceptance is still unfinished, and hidden
        /// once every entry is settled.
        /// </summary>
        protected ProgressBar pbLoading;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetSupportProgressBarVisibility(false);

            SetContentView(Resource.Layout.cart_checkout_completed);
            SetSlidingMenuView(Resource.Layout.cart_checkout_completed_left);
            CreateSlidingMenu(Resource.String.checkout_completed);

            // A fresh start reads the model from the launching intent, under the extra its senders
            // (the cart screens, CheckoutService) put it; a recreated activity reads the copy
            // written by OnSaveInstanceState under PARAM_MODEL.
            if (bundle == null)
                cartCheckoutedItems = Core.Serializer.BinaryDeserializeObject<CommonCheckoutedItems>(
                    Intent.GetByteArrayExtra(CheckoutService.EXTRA_CHECKOUT_RESULT_ITEMS));
            else
                cartCheckoutedItems = Core.Serializer.BinaryDeserializeObject<CommonCheckoutedItems>(
                    bundle.GetByteArray(Resources.GetString(Resource.String.PARAM_MODEL)));

            // Default adapter over the successful cart's items; the mode branches below bind their
            // own adapter instances to the list.
            itemsAdapter = new CommonCheckoutedItemsAdapter(this, cartCheckoutedItems.SuccessCart.Items);

            lvCartCheckoutedItems = FindViewById<ListView>(Resource.Id.lv_cart_checkouted_items);
            TextView tvCheckoutedTypeSum = FindViewById<TextView>(Resource.Id.tv_checkouted_type_sum);

            FindViewById<Button>(Resource.Id.btn_details).Click += delegate
            {
                CloseActivity(false);

            };

            FindViewById<Button>(Resource.Id.btn_cart).Click += delegate
            {
                CloseActivity(true);
            };

            string currency = String.Empty;
            // The symbol depends on the current language and the account's IdType, and it is
            // appended only to the complex total sum below.
            Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currency);

            CheckoutMode checkoutMode = cartCheckoutedItems.CheckoutMode;

            // The default binding stays only for modes that match neither branch below.
            lvCartCheckoutedItems.Adapter = itemsAdapter;
            // Single-entry modes use the generic checkout title and hide the overall coefficient
            // and sum rows, since no combined totals are shown for them.
            if (checkoutMode == CheckoutMode.Odinar || checkoutMode == CheckoutMode.QuickBet)
            {
                // QuickBet also hides the details button, leaving only the cart button to close
                // the screen.
                if (cartCheckoutedItems.CheckoutMode == CheckoutMode.QuickBet)
                    FindViewById<Button>(Resource.Id.btn_details).Visibility = ViewStates.Gone;

                tvCheckoutedTypeSum.Text = Utils.UppercaseFirst(GetString(Resource.String.title_checkout));
                FindViewById<LinearLayout>(Resource.Id.ll_checkouted_coefficient_value).Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.ll_checkouted_sum_value).Visibility = ViewStates.Gone;
                lvCartCheckoutedItems.Adapter = new CommonCheckoutedItemsAdapter(this, cartCheckoutedItems.SuccessCart.Items);
            }

            else if (checkoutMode == CheckoutMode.System || checkoutMode == CheckoutMode.Express)
            {
                tvCheckoutedTypeSum.Text = Utils.UppercaseFirst(cartCheckoutedItems.BetTypeName);
                lvCartCheckoutedItems.Adapter = new CheckoutedComplexItemsAdapter(this, cartCheckoutedItems.SuccessCart.Items);

                // The same local variable is reused for the two total fields; the heading text set
                // above is not touched again.
                tvCheckoutedTypeSum = FindViewById<TextView>(Resource.Id.tv_checkouted_total_coefficient);
                tvCheckoutedTypeSum.Text = cartCheckoutedItems.ComplexOveralCoefficient.ToString();

                tvCheckoutedTypeSum = FindViewById<TextView>(Resource.Id.tv_checkouted_total_sum);
                tvCheckoutedTypeSum.Text = cartCheckoutedItems.ComplexSum.ToString() + " " + currency;
            }

            // pbLoading must be looked up before AdjustCountersState runs, because that method
            // sets its visibility.
            pbLoading = FindViewById<ProgressBar>(Resource.Id.pb_loading);
            pbLoading.Visibility = ViewStates.Invisible;

            AdjustCountersState(cartCheckoutedItems);

            // A new receiver is created on each OnCreate; the handlers attached here are invoked
            // for broadcasts that arrive between OnResume and OnPause.
            checkoutResultReceiver = new CheckoutResultReceiver();
            checkoutResultReceiver.CheckoutCompleted += OnCheckoutCompleted;
            checkoutResultReceiver.CheckoutProgressChanged += OnCheckoutProgressChanged;
            checkoutResultReceiver.Error += delegate (string message, string details, CallError error)
            {
                pbLoading.Visibility = ViewStates.Invisible;

                // A message sent without a call error (the rules-violated reply) shows its own details.
                if (error == null)
                    ShowErrorDetails(message, details);
                else if (error.ErrorType == CallError.ErrorTypes.GeneralServerError && error.Code == 7)
                    ShowErrorDetails(Resource.String.ERROR_BETTYPE_NOT_AVAILABLE_TITLE, Resource.String.ERROR_BETTYPE_NOT_AVAILABLE, (Action)null);
                else
                    ShowErrorDetails(message, error, (Action)null);
            };
        }

        /// <summary>
        /// Counts failed and accepted entries and decides whether checking has finished. For
        /// example, three entries that are Accepted, Failured and Modified give accepted 1, failed
        /// 1 and acceptingComplete false: both buttons are disabled, the event-count line replaces
        /// the counters, the Modified colour is applied and the progress bar shows. Two Accepted
        /// entries give the verified counter alone, with no separator and the Accepted colour.
        /// </summary>
        protected void AdjustCountersState(CommonCheckoutedItems checkoutedItems)
        {
            ViewGroup countersGroup = FindViewById<LinearLayout>(Resource.Id.ll_checkouted_counter_group);

            bool acceptingComplete = true;

            Int32 acceptedCount = 0;
            Int32 failedCount = 0;

            switch (checkoutedItems.CheckoutMode)
            {
                case CheckoutMode.QuickBet:
                case CheckoutMode.Odinar:

                    // Single-entry modes count per item in SuccessCart.Items.
                    failedCount = checkoutedItems.SuccessCart.Items.Values.Count(x => x.CheckoutInfo == CheckoutState.Failured);
                    acceptedCount = checkoutedItems.SuccessCart.Items.Values.Count(x => x.CheckoutInfo == CheckoutState.Accepted);

                    // An entry in state Modified, or with the raw state value -1, counts as not
                    // yet settled; any such entry keeps acceptingComplete false.
                    acceptingComplete = checkoutedItems.SuccessCart.Items.Values.Count(x => x.CheckoutInfo == CheckoutState.Modified || ((Int32)x.CheckoutInfo == -1)) == 0;

                    break;


                default:

                    // System mode counts every system except the one with Id 2; every other mode
                    // that reaches this branch counts only the system with Id 2.
                    CommonBetSystem[] systemTypes = checkoutedItems.CheckoutMode == CheckoutMode.System
                        ? checkoutedItems.SuccessCart.Systems.Values.Where(x => x.Id != 2).ToArray()
                        : checkoutedItems.SuccessCart.Systems.Values.Where(x => x.Id == 2).ToArray();

                    failedCount = systemTypes.Count(x => x.CheckoutInfo == CheckoutState.Failured);
                    acceptedCount = systemTypes.Count(x => x.CheckoutInfo == CheckoutState.Accepted);

                    acceptingComplete = systemTypes.Count(x => x.CheckoutInfo == CheckoutState.Modified || ((Int32)x.CheckoutInfo == -1)) == 0;

                    break;

            }

            // Both close buttons stay disabled until no entry is unsettled, so the user cannot
            // leave through them mid-check.
            FindViewById<Button>(Resource.Id.btn_cart).Enabled = acceptingComplete;
            FindViewById<Button>(Resource.Id.btn_details).Enabled = acceptingComplete;

            TextView ctvItemState = FindViewById<TextView>(Resource.Id.tv_item_checkout_state);

            if (acceptingComplete)
            {
                ctvItemState.Visibility = ViewStates.Gone;
                countersGroup.Visibility = ViewStates.Visible;

                TextView counterValue = countersGroup.FindViewById<TextView>(Resource.Id.tv_item_counter_unverified);
                counterValue.Text = failedCount.ToString();
                TextView counterTitle = countersGroup.FindViewById<TextView>(Resource.Id.tv_item_counter_unverified_item);
                // Each counter's value and title are hidden when the count is zero, and the
                // separator appears only when both counts are positive.
                counterTitle.Visibility = failedCount > 0 ? ViewStates.Visible : ViewStates.Gone;
                counterValue.Visibility = counterTitle.Visibility;

                counterValue = countersGroup.FindViewById<TextView>(Resource.Id.tv_item_counter_verified);
                counterValue.Text = acceptedCount.ToString();
                counterTitle = countersGroup.FindViewById<TextView>(Resource.Id.tv_item_counter_verified_item);
                counterTitle.Visibility = acceptedCount > 0 ? ViewStates.Visible : ViewStates.Gone;
                counterTitle.Text = GetCheckoutCompletedCounter();
                counterValue.Visibility = counterTitle.Visibility;

                countersGroup.FindViewById<View>(Resource.Id.v_item_counter_separator).Visibility = failedCount > 0 && acceptedCount > 0 ? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                ctvItemState.Visibility = ViewStates.Visible;
                // While checking is still running, the event count shows the number of SingleItems
                // for single-entry modes and a fixed 1 for the others.
                ctvItemState.TextFormatted = Html.FromHtml(String.Format("<strong>{0}:</strong>&#160;&#160;&#160;<strong>{1}</strong>",
                    GetString(Resource.String.title_event_counter),
                        checkoutedItems.CheckoutMode == CheckoutMode.Odinar || checkoutedItems.CheckoutMode == CheckoutMode.QuickBet ? checkoutedItems.SingleItems.Count : 1));

                countersGroup.Visibility = ViewStates.Gone;
            }

            if (acceptingComplete)
            {
                // The Failured colour is used whenever nothing was accepted, and this includes the
                // case of zero failed entries as well.
                FindViewById(Resource.Id.vg_checkouted_item_info).SetBackgroundColor(CommonCheckoutedItemsAdapter.GetBackgroundColor(acceptedCount > 0 ?
                        CheckoutState.Accepted : CheckoutState.Failured));
            }
            else
                FindViewById(Resource.Id.vg_checkouted_item_info).SetBackgroundColor(CommonCheckoutedItemsAdapter.GetBackgroundColor(CheckoutState.Modified));

            FindViewById<TextView>(Resource.Id.tv_checkout_completed_status).Text = GetCheckoutCompletedStatusTitle(acceptingComplete);

            if (acceptingComplete)
                pbLoading.Visibility = ViewStates.Invisible;
            else
                pbLoading.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Overridable status title: the base returns the active title once checking has finished
        /// and the in-progress title before that.
        /// </summary>
        protected virtual string GetCheckoutCompletedStatusTitle(bool isCheckoutCompleted)
        {
            if (isCheckoutCompleted)
                return GetString(Resource.String.checkout_info_title_active);
            else
                return GetString(Resource.String.checkout_info_title);
        }

        /// <summary>
        /// Overridable label for the accepted counter.
        /// </summary>
        protected virtual string GetCheckoutCompletedCounter()
        {
            return GetString(Resource.String.title_event);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Stored under PARAM_MODEL so that a recreated activity restores this model rather
            // than the one in the original intent.
            outState.PutByteArray(Resources.GetString(Resource.String.PARAM_MODEL), Core.Utils.Serializer.BinarySerializeObject(cartCheckoutedItems));
        }

        /// <summary>
        /// Called by the receiver and by OnResume. A non-null model always rebinds the list using
        /// the adapter for its mode, but the counters and the stored model are updated only when
        /// result is true. A null model with a non-blank message shows that message as an error.
        /// </summary>
        public virtual void OnCheckoutCompleted(bool result, String message, CommonCheckoutedItems items)
        {
            pbLoading.Visibility = ViewStates.Gone;

            if (items != null)
            {
                switch (items.CheckoutMode)
                {
                    case CheckoutMode.Odinar:
                    case CheckoutMode.QuickBet:
                        itemsAdapter = new CommonCheckoutedItemsAdapter(this, items.SuccessCart.Items);
                        break;

                    default:
                        itemsAdapter = new CheckoutedComplexItemsAdapter(this, items.SuccessCart.Items);
                        break;
                }

                lvCartCheckoutedItems = FindViewById<ListView>(Resource.Id.lv_cart_checkouted_items);
                lvCartCheckoutedItems.Adapter = itemsAdapter;

                if (result)
                {
                    AdjustCountersState(items);
                    cartCheckoutedItems = items;
                }
            }
            else if (!String.IsNullOrWhiteSpace(message))
                ShowErrorDetails(message, "", (String)null, (Action)null);
        }

        /// <summary>
        /// Re-summarizes the interim model without storing it, so a recreated screen restores the
        /// last completed model, not a progress snapshot.
        /// </summary>
        public virtual void OnCheckoutProgressChanged(CommonCheckoutedItems checkoutedItems, CartManager.CheckoutProgress progress)
        {
            FindViewById<TextView>(Resource.Id.tv_checkout_completed_status).Text = GetString(Resource.String.checkout_info_title);

            AdjustCountersState(checkoutedItems);
        }

        protected void CloseActivity(bool backToCart)
        {
            // PARAM_GO_TO_CART carries the flag exactly as passed: the cart button passes true
            // and the details button passes false.
            Intent intent = new Intent(this, typeof(CartEditCheckout)).PutExtra(Resources.GetString(Resource.String.PARAM_GO_TO_CART), backToCart);
            // The Ok result carries an intent aimed at CartEditCheckout with the back-to-cart
            // flag; the slide animation is applied right after Finish.
            SetResult(Result.Ok, intent);

            Finish();
            OverridePendingTransition(Resource.Animation.activity_push_rigth_in, Resource.Animation.activity_push_right_out);
        }


        protected override void OnResume()
        {
            base.OnResume();

            IntentFilter filter = new IntentFilter();
            filter.AddAction(Resources.GetString(Resource.String.ACTION_GAME_LEG_CHANGED));
            filter.AddAction(Resources.GetString(Resource.String.ACTION_BRANDING_CHANGED));
            filter.AddAction(Resources.GetString(Resource.String.ACTION_ACCOUNT_INFO_CHANGED));
            filter.AddAction(Resources.GetString(Resource.String.ACTION_BALANCE_CHANGED));
            filter.AddAction(Resources.GetString(Resource.String.ACTION_CHECKOUT_PROGRESS));
            filter.AddAction(Resources.GetString(Resource.String.ACTION_CHECKUOTED_COMPLETED));
            filter.AddAction(Resources.GetString(Resource.String.ACTION_CHECK_ERROR));

            // The receiver is registered before the stored result is loaded, so a result broadcast
            // after this point still reaches the handlers.
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(checkoutResultReceiver, filter);

            GUIAndroidService.CheckoutService.ResultSection resultSection = GetResultSection();

            try
            {
                // Each subclass reads only its own result section.
                CheckoutService.CommonCheckoutResult result = CheckoutService.LoadResult(resultSection);

                if (result != null)
                {
                    // An error is shown first, and the result is still passed on, so any returned
                    // items are bound as well.
                    if (result.error != null)
                        ShowErrorDetails(result.message, result.error, (Action)null);

                    OnCheckoutCompleted(result.result, result.message, result.items);
                    // Clearing the result after it has been handled keeps the next resume from
                    // replaying it. If loading or handling throws, the catch swallows the
                    // exception and ClearResult is skipped.
                    CheckoutService.ClearResult(resultSection);
                }
            }
            catch (System.Exception) { }

            // Cancels the subclass's notifications on each resume; a null array cancels nothing.
            int[] ids = GetNotificationsIds();
            if (ids != null)
            {
                NotificationManager mNotificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
                for (int i = 0; i < ids.Length; i++)
                    mNotificationManager.Cancel(ids[i]);
            }

            // Refreshes the account info without awaiting the task or being able to cancel it; the
            // resume does not wait for it to finish.
            AuthorizationManager.GetAccountInfoTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, false);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Pairs with the registration in OnResume.
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(checkoutResultReceiver);
        }

        protected abstract Intent GetCloseIntent();
        /// <summary>
        /// Selects which stored CheckoutService result this screen replays and clears.
        /// </summary>
        public abstract CheckoutService.ResultSection GetResultSection();
        /// <summary>
        /// Notification ids to cancel on resume, or null for none.
        /// </summary>
        public abstract int[] GetNotificationsIds();
    }
}
