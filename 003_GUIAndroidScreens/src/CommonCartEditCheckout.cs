/*
 * Provides the shared base for cart screens: a tabbed pager of fragments, refresh, delete and
 * clear actions, and handlers for checkout broadcasts, while subclasses supply the actual cart
 * calls, the tab pages and the item count. OnCreate builds the views and wires the
 * CheckoutResultReceiver events to the virtual checkout handlers. OnResume registers that receiver
 * with the local broadcast manager and OnPause unregisters it, so checkout events reach the screen
 * only while it is resumed. Refresh, delete and clear share progressDialog, the inherited ctsList
 * and the isVisible flag, and each stops updating the UI once the screen is no longer visible.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Core.DL;
using Core.BL;
using Core.BL.Managers;
using Core.Utils;
using GUIAndroidService;
using Android.Runtime;
using Android.Support.Design.Widget;

namespace GUIAndroid.Screens {
    [Activity(Label = "", WindowSoftInputMode = global::Android.Views.SoftInput.AdjustResize, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public abstract class CommonCartEditCheckout: AuthorizationRequiredActivity {
        #region Checkout
        public virtual void OnCheckoutError(string title, string details, CallError error) {
            HideProgress();
            // A message sent without a call error (the rules-violated reply) shows its own details.
            if (error == null) {
                ShowErrorDetails(title, details);
                return;
            }
            // A KeyExpired error with code 7 gets the fixed checkout-expired title and message.
            // Any other code of that type, and every other error type, shows the caller's title
            // with the error itself.
            switch (error.ErrorType) {
                case CallError.ErrorTypes.KeyExpired:
                    switch (error.Code) {
                        case 7:
                            ShowErrorDetails(Resource.String.checkout_error_expired, Resource.String.checkout_error_expired_msg);
                            break;
                        default:
                            ShowErrorDetails(title, error);
                            break;
                    }
                    break;
                default:
                    ShowErrorDetails(title, error);
                    break;
            }
        }

        /// <summary>
        /// Matches items by Position and EventId rather than by dictionary key, and copies the
        /// pre-checkout Sum onto the matching post-checkout item. If several earlier items match,
        /// the first one found wins. Items with no match keep their own Sum. Each lookup scans the
        /// whole earlier collection.
        /// </summary>
        protected void FillCartSums(Dictionary<long, CommonCartItem> preCheckoutCartItems, Dictionary<long, CommonCartItem> afterCheckoutCartItems) {
            foreach (var afterItem in afterCheckoutCartItems.Values) {
                var beforeItem = preCheckoutCartItems.Values.Where(a => a.Position == afterItem.Position && a.EventId == afterItem.EventId).FirstOrDefault();
                if (beforeItem == null)
                    continue;
                afterItem.Sum = beforeItem.Sum;
            }
        }

        public CommonBetSystem SelectedBetSystem;
        protected CheckoutResultReceiver checkoutResultReceiver;
        /// <summary>
        /// Dismisses the dialog but leaves the field set, so a later call dismisses the same dialog
        /// again.
        /// </summary>
        public void HideProgress() {
            if (progressDialog != null)
                progressDialog.Dismiss();
        }
        /// <summary>
        /// In the base class, completion and progress only close the progress dialog. Subclasses
        /// override these to react to the checkout result.
        /// </summary>
        public virtual void OnCheckoutCompleted(bool result, string message, CommonCheckoutedItems items) {
            HideProgress();
        }
        public virtual void OnCheckoutProgressChanged(CommonCheckoutedItems checkoutedItems, CartManager.CheckoutProgress progress) {
            HideProgress();
        }
        public abstract void DoCartCheckout(CommonCheckoutArgs checkoutArgs);
        protected ProgressDialog progressDialog;
        protected CheckBox chbxClearCartAfterCheckout;
        #endregion

        #region Clear/Refresh/Delete cart
        /// <summary>
        /// Asks other cart views to redraw through a local broadcast, then shows the empty-cart
        /// hint when the count is zero and hides it otherwise.
        /// </summary>
        protected void RepaintCart() {
            LocalBroadcastManager.GetInstance(Application.Context).SendBroadcast(new Intent(AppConst.INTENT_ACTION_CART_REPAINT));
            if (GetCartItemsCount() == 0)
                ShowHint(Resource.String.emptycart);
            else
                HideHint();
        }

        protected IMenuItem clearCartMenuItem;
        /// <summary>
        /// The menu item is null until OnCreateOptionsMenu has run, so this is a no-op before then.
        /// </summary>
        protected void AdjustClearCartMenuItem() {
            if (clearCartMenuItem != null)
                clearCartMenuItem.SetVisible(GetCartItemsCount() > 0);
        }
        protected abstract Task<BaseApiCallCompletedEventArgs> RemoveItemTask(CancellationToken token, long id);
        protected abstract Task<BaseApiCallCompletedEventArgs> ClearCartTask(CancellationToken token);
        protected abstract Task<BaseApiCallCompletedEventArgs> GetCartItemsTask(CancellationToken token);
        /// <summary>
        /// Runs only when ClearAsyncOperations returns false. The token source goes into ctsList
        /// while the call runs, so AdjustRefreshMenuItem sees a pending operation.
        /// </summary>
        protected async Task RefreshCartTask() {
            if (!ClearAsyncOperations()) {
                var cts = new CancellationTokenSource();
                var token = cts.Token;
                ctsList.Add(cts);
                AdjustRefreshMenuItem();
                try {
                    // The load itself gets CancellationToken.None, so the token is only checked
                    // after it finishes. The source leaves the list here only if nobody cancelled
                    // it.
                    var result = await GetCartItemsTask(CancellationToken.None);
                    if (!token.IsCancellationRequested)
                        ctsList.Remove(cts);
                    AdjustRefreshMenuItem();
                    // After the await the screen may have been paused. An early return still
                    // passes through the finally block, which unlocks the refresh item.
                    if (!isVisible)
                        return;
                    // The checkbox is hidden in OnResume and shown only after a refresh has
                    // finished.
                    chbxClearCartAfterCheckout.Visibility = ViewStates.Visible;
                    if (refresher != null)
                        refresher.Refreshing = false;
                    if (result.Error != null)
                        ShowErrorDetails(Resource.String.refreshing_data_fail, result.Error, async () => { await RefreshCartTask(); });
                    else
                        RepaintCart();
                    AdjustClearCartMenuItem();
                    // After a successful load the refresh item stays locked for 3 seconds. The
                    // finally block then unlocks it.
                    if (result.Error == null) {
                        LockRefreshItem(true);
                        await Task.Delay(3000);
                    }
                } finally {
                    LockRefreshItem(false);
                }
            }
        }
        /// <summary>
        /// Shows a modal progress dialog while the item is removed. On failure the retry deletes
        /// the same id again. On success the cart is reloaded.
        /// </summary>
        public async Task DeleteCartItem(long id) {
            progressDialog = ProgressDialog.Show(this, GetString(Resource.String.deleting_cart_item_in_progress), GetString(Resource.String.wait_please), true);
            var result = await RemoveItemTask(CancellationToken.None, id);
            progressDialog.Dismiss();
            if (!isVisible)
                return;
            if (result.Error != null) {
                ShowErrorDetails(Resource.String.refreshing_data_fail, result.Error, async () => { await DeleteCartItem(id); });
            } else {
                await RefreshCartTask();
            }
        }
        public async Task OnClearCart() {
            progressDialog = ProgressDialog.Show(this, GetString(Resource.String.clearing_cart_in_progress), GetString(Resource.String.wait_please), true);
            // The result of clearing is not checked. The refresh that follows shows whatever the
            // cart now holds.
            await ClearCartTask(CancellationToken.None);
            progressDialog.Dismiss();
            if (!isVisible)
                return;
            await RefreshCartTask();
            // Visibility is checked again because the refresh await can span a pause.
            if (!isVisible)
                return;
            // When the cart is empty after reloading, the screen closes with the slide-out
            // animation.
            if (GetCartItemsCount() < 1) {
                Finish();
                OverridePendingTransition(Resource.Animation.common_a_to_left, Resource.Animation.common_b_to_right);
            }
        }
        #endregion


        public abstract int GetCartItemsCount();
        /// <summary>
        /// Runs as async void, so the refresh continues after OnResume returns. The receiver is
        /// registered on every resume and unregistered in OnPause.
        /// </summary>
        protected override async void OnResume() {
            base.OnResume();
            chbxClearCartAfterCheckout.Visibility = ViewStates.Invisible;
            ShowHint(string.Empty);
            var filter = new IntentFilter();
            filter.AddAction(AppConst.INTENT_ACTION_CART_REFRESH);
            filter.AddAction(AppConst.INTENT_ACTION_CART_CLEAR);
            filter.AddAction(AppConst.INTENT_ACTION_CART_DELETED_ITEM);
            filter.AddAction(AppConst.INTENT_ACTION_CART_CHECKOUT);
            // The line cart's checkout result (CheckoutService sends it under its own action).
            filter.AddAction(ActionBroadcast.CHECKOUT_CANCELLED);
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(this.checkoutResultReceiver, filter);
            // The cart is loaded on resume only for an authorized user.
            if (AuthorizationManager.IsAuthorized) {
                await RefreshCartTask();
            }
        }
        protected override async void HandleRefresh(object sender, EventArgs e) {
            // A refresh starts only when the refresher is not clickable. Either way its spinner is
            // stopped once any refresh has finished.
            if (!refresher.Clickable)
                await RefreshCartTask();
            refresher.Refreshing = false;
        }
        protected override void OnPause() {
            base.OnPause();
            // This must pair with the registration in OnResume, which registers the receiver again
            // on every resume.
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(this.checkoutResultReceiver);
            HideProgress();
            // The dialog's dismiss handler nulls this field, so only a dialog that is still open
            // is dismissed here.
            if (clearCartDialog != null)
                clearCartDialog.Dismiss();
        }
        public override bool OnCreateOptionsMenu(IMenu menu) {
            MenuInflater.Inflate(Resource.Menu.cart_menu, menu);
            refreshMenuItem = menu.FindItem(Resource.Id.refresh);
            clearCartMenuItem = menu.FindItem(Resource.Id.clear_cart);
            // The checkbox is also hidden here. Only a finished refresh makes it visible.
            chbxClearCartAfterCheckout.Visibility = ViewStates.Gone;
            AdjustClearCartMenuItem();
            AdjustRefreshMenuItem();
            return base.OnCreateOptionsMenu(menu);
        }
        protected Android.Support.V7.App.AlertDialog clearCartDialog;
        public override bool OnOptionsItemSelected(IMenuItem item) {
            switch (item.ItemId) {
                case Resource.Id.refresh:
                    Core.Logging.Log("refreshing");
                    // The refresh is started on the UI thread and not awaited, so the menu
                    // callback returns true at once.
                    RunOnUiThread(async () => {
                        await RefreshCartTask();
                    });
                    return true;
                case Resource.Id.clear_cart:
                    Core.Logging.Log("clearing cart");
                    // Clearing needs confirmation. Only the positive button runs OnClearCart, and
                    // the negative button just closes the dialog.
                    var dlgBuilder = new Android.Support.V7.App.AlertDialog.Builder(this);
                    dlgBuilder
                        .SetIcon(Android.Resource.Drawable.IcDialogInfo)
                        .SetTitle(GetString(Resource.String.ask_clear_cart))
                        .SetPositiveButton(GetString(Android.Resource.String.Yes), async (a, e) => {
                            await OnClearCart();
                        })
                        .SetNegativeButton(GetString(Android.Resource.String.Cancel), (a, e) => { });
                    clearCartDialog = dlgBuilder.Create();
                    // Clearing the field on dismiss lets OnPause tell whether a confirmation is
                    // still showing.
                    clearCartDialog.DismissEvent += (a, e) => {
                        clearCartDialog = null;
                    };
                    clearCartDialog.Show();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// This dereferences both menu items, so it assumes the options menu has already been
        /// created.
        /// </summary>
        protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e) {
            base.OnDrawerOpened(sender, e);
            refreshMenuItem.SetVisible(false);
            clearCartMenuItem.SetVisible(false);
        }

        protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e) {
            base.OnDrawerClosed(sender, e);
            // Refresh becomes visible again on close, but Clear comes back only when the cart has
            // items.
            refreshMenuItem.SetVisible(true);
            AdjustClearCartMenuItem();
        }

        /// <summary>
        /// Subclasses must set these resource ids before calling base.OnCreate, because
        /// SetContentView and the sliding menu read them there.
        /// </summary>
        protected int layoutResId, slidingMenuResId, titleResId;
        protected TabLayout _tabs;
        protected ViewPager _pager;
        protected Android.Support.V4.App.Fragment[] _pages;
        protected CartPagerAdapter _adapter;
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            SetSupportProgressBarVisibility(false);
            SetContentView(this.layoutResId);
            SetSlidingMenuView(slidingMenuResId);
            CreateSlidingMenu(titleResId);
            // Инициализируем виджеты
            _tabs = FindViewById<TabLayout>(Resource.Id.sliding_tabs);
            _pager = FindViewById<ViewPager>(Resource.Id.pager);
            // The pages and titles from the subclass are passed together to CartPagerAdapter,
            // which the pager and tab strip then share.
            _pages = CreateTabs();
            _adapter = new CartPagerAdapter(GetTabsTitles(), _pages, this.SupportFragmentManager);
            _pager.Adapter = _adapter;

            _tabs.SetupWithViewPager(_pager);
            _tabs.SetSelectedTabIndicatorColor(Resources.GetColor(Resource.Color.main_yellow));
            // Hides the soft keyboard whenever the user switches tabs, if some view has focus.
            _pager.PageSelected += new EventHandler<ViewPager.PageSelectedEventArgs>((a,e)=> {
                if (this.CurrentFocus != null)
                    ((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(this.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            });
            this.chbxClearCartAfterCheckout = FindViewById<CheckBox>(Resource.Id.chbxClearCartAfterCheckout);
            this.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            // Инициализируем listeners
            this.checkoutResultReceiver = new CheckoutResultReceiver();
            this.checkoutResultReceiver.CheckoutProgressChanged += OnCheckoutProgressChanged;
            this.checkoutResultReceiver.CheckoutCompleted += OnCheckoutCompleted;
            this.checkoutResultReceiver.Error += OnCheckoutError;
        }

        /// <summary>
        /// The subclass supplies the fragments shown in the pager. CreateTabs is called once, in
        /// OnCreate.
        /// </summary>
        protected abstract Android.Support.V4.App.Fragment[] CreateTabs();
        /// <summary>
        /// The subclass supplies the tab titles, which are passed alongside the pages to the pager
        /// adapter.
        /// </summary>
        protected abstract string[] GetTabsTitles();
    }
}
