/*
 * Shows the cart held in CartManager.cart as a list and lets the user delete one item, clear the
 * whole cart, reload it, or open checkout editing. Every path that changes the cart (delete,
 * clear, refresh, or the CartChanged event) ends in FillListItems, which rebinds the adapter from
 * that shared cart. During each server call, LockControls disables the buttons, the list and the
 * clear item, then recomputes them from the cart size and account info once the call returns. The
 * two menu-item fields are assigned only when the options menu is created.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Android.Views;
using Core.DL;
using Android.Content.PM;
using Android.Support.V7.App;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Listing these changes keeps Android from recreating the activity on rotation, keyboard or
    /// screen-size changes, so fields and running tasks survive them.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class CartListItems : AuthorizationRequiredActivity
    {
        private ListView listView;
        private CartItemsAdapter adapter;
        private Button addSlipButton;
        private Button sendToCashierButton;
        /// <summary>
        /// Kept so OnPause can dismiss an open confirmation; its DismissEvent handler sets it back
        /// to null.
        /// </summary>
        protected AlertDialog clearCartDialog;
        /// <summary>
        /// Stays null until OnCreateOptionsMenu runs, which is why AdjustClearCartItem checks it.
        /// </summary>
        private IMenuItem clearCartMenuItem;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // A missing extra counts as true; only an explicit false makes the activity finish at
            // the end of OnCreate.
            bool launchedFromGame = this.Intent.GetBooleanExtra(IntentKey.LaunchedFromGame.ToString(), true);

            SetSupportProgressBarVisibility(false);

            SetContentView(Resource.Layout.CartListItems);

            SetSlidingMenuView(Resource.Layout.SlidingPanelFragment);

            CreateSlidingMenu(2131165335);

            addSlipButton = FindViewById<Button>(Resource.Id.buttonAddSlip);
            // Both buttons start disabled, and AdjustButtons enables them once the cart contents
            // are known.
            addSlipButton.Enabled = false;
            sendToCashierButton = FindViewById<Button>(Resource.Id.buttonSendToCashier);
            sendToCashierButton.Enabled = false;

            addSlipButton.Click += delegate (object a, EventArgs e) { StartCheckoutEditing(false); };
            sendToCashierButton.Click += delegate (object a, EventArgs e) { StartCheckoutEditing(true); };

            // The adapter starts with an empty dictionary; real items arrive through SetData in
            // FillListItems.
            adapter = new CartItemsAdapter(this, new System.Collections.Generic.Dictionary<long, CommonCartItem>());

            adapter.ItemDeleteRequested += async delegate (object a, long id)
            {
                await DeleteItem(id);
            };

            listView = FindViewById<ListView>(Resource.Id.listViewCart);
            listView.Adapter = adapter;

            // Finish is called only after setup, so OnCreate still runs to completion.
            if (!launchedFromGame)
                Finish();
        }

        /// <summary>
        /// IsVip records which button was pressed and is passed to the checkout screen; its result
        /// returns through OnActivityResult.
        /// </summary>
        protected void StartCheckoutEditing(bool IsVip)
        {
            Intent intent = new Intent(this, typeof(CartEditCheckout));
            intent.PutExtra(IntentKey.IsVip.ToString(), IsVip);

            StartActivityForResult(intent, 0);

            OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.Hold);
        }

        private async Task DeleteItem(long id)
        {
            // Controls stay locked until the server answers; if the screen is no longer visible by
            // then, nothing is unlocked or shown.
            LockControls(true);

            CartManager.CartRemoveItemCompletedEventArgs result = await CartManager.CartRemoveItemTaskAsync(CancellationToken.None, id, LanguageMapper.CurrentLanguage);

            if (isVisible)
            {
                LockControls(false);

                if (result.Error != null)
                {
                    ShowErrorDetails(GetString(Resource.String.CartListItemsFailed), result.Error);
                }
                else
                {
                    // On success, Refresh reloads the cart and rebuilds the list instead of
                    // removing the row locally.
                    await Refresh();
                }
            }
        }

        private void AdjustButtons()
        {
            // Example: with 2 items, VipRestrict 0 and IdType 5, both buttons are enabled; with
            // VipRestrict 1 or IdType -1, only the add-slip button is.
            addSlipButton.Enabled = ((CommonCart)CartManager.cart).Items.Count > 0;
            sendToCashierButton.Enabled = ((CommonCart)CartManager.cart).Items.Count > 0
                && AuthorizationManager.accountInfo.VipRestrict < 1L
                && AuthorizationManager.accountInfo.IdType != -1L;
        }

        private void LockControls(bool locked)
        {
            AdjustButtons();

            // The &= means locking can only disable a button. With an empty cart and locked false,
            // both buttons stay disabled.
            addSlipButton.Enabled &= !locked;
            sendToCashierButton.Enabled &= !locked;
            listView.Enabled = !locked;

            AdjustClearCartItem();
        }

        private void FillListItems()
        {
            adapter.SetData(((CommonCart)CartManager.cart).Items);
            adapter.NotifyDataSetChanged();

            // An empty cart shows a hint in place of the list.
            if (((CommonCart)CartManager.cart).Items.Count < 1)
                ShowHint(2131165332);
            else
                HideHint();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The screen closes when the child returns Ok, unless the returned data carries
            // LaunchedFromGame set to true.
            if (resultCode == Result.Ok && !data.GetBooleanExtra(IntentKey.LaunchedFromGame.ToString(), false))
                Finish();

            OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.Hold);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.Cart, menu);

            refreshMenuItem = menu.FindItem(Resource.Id.menuItemCartRefresh);
            clearCartMenuItem = menu.FindItem(Resource.Id.MenuItemCartClear);

            // The list is first filled from the cart already in memory, before any refresh
            // finishes.
            FillListItems();
            LockControls(false);
            AdjustClearCartItem();
            AdjustRefreshMenuItem();

            return base.OnCreateOptionsMenu(menu);
        }

        private async Task Refresh()
        {
            // When ClearAsyncOperations returns true, no new request is started.
            if (ClearAsyncOperations())
                return;

            CancellationTokenSource cts = new CancellationTokenSource();
            // The source stays in ctsList until the request completes uncancelled.
            ctsList.Add(cts);
            CancellationToken token = cts.Token;

            LockControls(true);
            AdjustRefreshMenuItem();

            try
            {
                CartManager.CartListItemsCompletedEventArgs result = await CartManager.CartListItemsTaskAsync(token, LanguageMapper.CurrentLanguage);

                if (!token.IsCancellationRequested)
                    ctsList.Remove(cts);

                AdjustRefreshMenuItem();

                if (result.Error != null)
                {
                    // Errors from a cancelled request are not shown.
                    if (!token.IsCancellationRequested)
                        ShowErrorDetails(GetString(Resource.String.CartListItemsFailed), result.Error);
                }
                else
                {
                    FillListItems();
                }

                AdjustClearCartItem();
                LockControls(false);
                refresher.Refreshing = false;

                // After a successful load, the refresh item stays locked for 3000 ms. On an error,
                // the finally block unlocks it at once.
                if (result.Error == null)
                {
                    LockRefreshItem(true);
                    await Task.Delay(3000);
                }
            }
            finally
            {
                // Runs even if the request throws, so the refresh item is never left locked by
                // this method.
                LockRefreshItem(false);
            }
        }

        private async Task ClearCart()
        {
            LockControls(true);

            // The clear result is not inspected; the Refresh that follows shows what the server
            // now holds.
            await CartManager.CartClearItemsTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);

            // Each await may outlast the screen, so visibility is checked again before any further
            // UI work.
            if (!isVisible)
                return;

            await Refresh();

            if (!isVisible)
                return;

            LockControls(false);

            // An empty cart after clearing closes the screen with a transition.
            if (((CommonCart)CartManager.cart).Items.Count < 1)
            {
                Finish();
                OverridePendingTransition(2130968598, 2130968600);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menuItemCartRefresh:
                    // RefreshAll wraps the async Refresh as a parameterless method so it can be
                    // passed to RunOnUiThread.
                    RunOnUiThread(RefreshAll);

                    return true;
                case Resource.Id.MenuItemCartClear:
                    AlertDialog.Builder builder = new AlertDialog.Builder(this).SetIcon(17301659).SetTitle(GetString(Resource.String.CartRemoveAllQuestion));

                    builder.SetPositiveButton(GetString(Resource.String.Yes), async delegate (object a, DialogClickEventArgs e)
                    {
                        await ClearCart();
                    });

                    builder.SetNegativeButton(GetString(Resource.String.No), delegate (object a, DialogClickEventArgs e) { });

                    clearCartDialog = builder.Create();
                    // Clearing the field on dismiss keeps OnPause from dismissing a dialog that is
                    // already gone.
                    clearCartDialog.DismissEvent += new EventHandler((object a, EventArgs e) => clearCartDialog = null);
                    clearCartDialog.Show();

                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        protected override async void OnResume()
        {
            base.OnResume();

            SetAnalyticsScreen("");
            HighlightItem(MenuItemId.Cart);
            // This subscription is paired with the unsubscribe in OnStop. Any handler left from
            // an earlier resume is removed first, so only one stays subscribed until the screen stops.
            CartManager.CartChanged -= FillListItems;
            CartManager.CartChanged += FillListItems;

            // Only an authorized user triggers a server reload on resume.
            if (AuthorizationManager.IsAuthorized)
                await Refresh();
        }

        protected override async void HandleRefresh(object sender, EventArgs e)
        {
            // Reloads only while refresher.Clickable is false; in every case the pull-to-refresh
            // spinner is stopped afterwards.
            if (!refresher.Clickable)
                await Refresh();

            refresher.Refreshing = false;
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (clearCartDialog != null)
                clearCartDialog.Dismiss();
        }

        protected override void OnStop()
        {
            base.OnStop();
            CartManager.CartChanged -= FillListItems;
        }

        protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerOpened(sender, e);

            // Both cart actions are hidden while the drawer is open. On close, the clear item's
            // visibility again follows the cart count.
            refreshMenuItem.SetVisible(false);
            clearCartMenuItem.SetVisible(false);

        }

        protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerClosed(sender, e);

            refreshMenuItem.SetVisible(true);
            AdjustClearCartItem();

        }

        /// <summary>
        /// Can run from LockControls before the menu exists, hence the null check.
        /// </summary>
        private void AdjustClearCartItem()
        {
            if (clearCartMenuItem != null)
                clearCartMenuItem.SetVisible(((CommonCart)CartManager.cart).Items.Count > 0);
        }

        /// <summary>
        /// Kept async void so it fits the Action that RunOnUiThread expects.
        /// </summary>
        private async void RefreshAll()
        {
            await Refresh();
        }
    }
}
