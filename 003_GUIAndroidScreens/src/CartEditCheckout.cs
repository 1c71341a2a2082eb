/*
 * Provides the Android screen for editing and checking out the bet cart by filling in
 * CommonCartEditCheckout with layout ids, three bet-type tabs and cart calls to CartManager. A VIP
 * flag is read from saved state or the launching intent, given to every tab, saved again on state
 * save, and passed on to the checkout service and the result screen. Checkout runs in
 * CheckoutService, which gets a binary-serialized args object while a progress dialog is shown.
 * Progress and completion callbacks open CartCheckoutCompleted for a result. If that screen
 * returns Ok, its boolean is handed back to this screen's caller and the screen closes.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Content;
using System.Threading.Tasks;
using System.Threading;
using Core.BL;
using Core.DL;
using Core.BL.Managers;
using Core.Utils;
using GUIAndroidService;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Listing orientation, screen size and keyboard changes makes the activity handle them itself
    /// rather than being recreated for them.
    /// </summary>
    [Activity(Label = "", WindowSoftInputMode = Android.Views.SoftInput.AdjustResize, ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class CartEditCheckout : CommonCartEditCheckout
    {
        /// <summary>
        /// Used both as the intent extra name and as the key in the saved-state bundle.
        /// </summary>
        public const string IS_VIP_EXTRA = "IS_VIP";
        bool isVip;


        protected override void OnCreate(Bundle bundle)
        {
            // Saved state takes priority over the intent; when the intent lacks the extra, the
            // flag defaults to false.
            if (bundle != null)
                isVip = bundle.GetBoolean(IS_VIP_EXTRA);
            else
                isVip = Intent.GetBooleanExtra(IS_VIP_EXTRA, false);

            // These ids are assigned before base.OnCreate runs, so any use of them in the base
            // class sees these values.
            layoutResId = Resource.Layout.xxxlayout_cart_edit_checkout_1_2;
            slidingMenuResId = Resource.Layout.xxxlayout_sliding_menu_shared;
            titleResId = Resource.String.edit_checkout_title;

            base.OnCreate(bundle);
        }


        /// <summary>
        /// The order here must match GetTabsTitles (ordinary, express, systems), and every tab gets
        /// the same VIP flag.
        /// </summary>
        protected override Android.Support.V4.App.Fragment[] CreateTabs()
        {
            return new Android.Support.V4.App.Fragment[] { new OdinarsFragment() { IsVip = isVip }, new ExpressFragment() { IsVip = isVip }, new SystemsFragment() { IsVip = isVip } };
        }


        protected override string[] GetTabsTitles()
        {
            return new[] { GetString(Resource.String.bettype_orinary), GetString(Resource.String.bettype_express), GetString(Resource.String.bettype_systems) };
        }


        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutBoolean(IS_VIP_EXTRA, isVip);
        }


        public override void DoCartCheckout(CommonCheckoutArgs checkoutArgs)
        {
            // The clear-cart checkbox, the selected bet system and the VIP flag are copied into
            // the args before they are serialized into the service intent.
            CheckoutOfflineArgs y = checkoutArgs as CheckoutOfflineArgs;
            y.clearAfterCheckout = chbxClearCartAfterCheckout.Checked;
            y.selectedBetSystem = SelectedBetSystem;
            y.isVip = isVip;

            Intent s = new Intent(ApplicationContext, typeof(CheckoutService));
            s.SetAction(d.a(15114));
            s.PutExtra(d.a(13463), Serializer.BinarySerializeObject(y));

            // The indeterminate dialog is kept in the inherited field and shown before the service
            // starts.
            progressDialog = ProgressDialog.Show(this, GetString(Resource.String.checkout_progress_title), GetString(Resource.String.checkout_progress_message), true);

            StartService(s);
        }


        public override void OnCheckoutProgressChanged(CommonCheckoutedItems checkoutedItems, CartManager.CheckoutProgress progress)
        {
            // After the base handling, each progress report opens CartCheckoutCompleted with the
            // serialized items and the VIP flag, using request code 0.
            base.OnCheckoutProgressChanged(checkoutedItems, progress);

            Intent s = new Intent(this, typeof(CartCheckoutCompleted));
            s.PutExtra(d.a(14899), Core.Utils.Serializer.BinarySerializeObject(checkoutedItems));

            s.PutExtra(IS_VIP_EXTRA, isVip);

            StartActivityForResult(s, 0);
        }


        public override void OnCheckoutCompleted(bool result, string message, CommonCheckoutedItems checkoutedItems)
        {
            base.OnCheckoutCompleted(result, message, checkoutedItems);

            // A success with null items opens nothing here. A failure shows the returned message
            // under the checkout error title.
            if (result)
            {
                if (checkoutedItems != null)
                {
                    #region UI
                    Intent s = new Intent(this, typeof(CartCheckoutCompleted));
                    s.PutExtra(d.a(14899), Serializer.BinarySerializeObject(checkoutedItems));

                    s.PutExtra(IS_VIP_EXTRA, isVip);

                    StartActivityForResult(s, 0);
                    #endregion
                }
            }
            else
                ShowErrorDetails(Resource.String.checkout_error, message);

        }


        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Results other than Ok, such as backing out, leave this screen open.
            if (resultCode == Result.Ok)
            {
                bool s = data.GetBooleanExtra(d.a(11409), false);
                // The boolean from the result screen is passed back unchanged under the same key,
                // then the screen closes with the custom close animation.
                SetResult(Result.Ok, new Intent().PutExtra(d.a(11409), s));
                Finish();
                OverridePendingTransition(Resource.Animation.yyyypa_close_enter, Resource.Animation.yyyypa_close_exit);
            }
        }


        protected async override Task<BaseApiCallCompletedEventArgs> RemoveItemTask(CancellationToken token, long id)
        {
            CartManager.CartRemoveItemCompletedEventArgs r = await CartManager.CartRemoveItemTaskAsync(token, id, LanguageMapper.CurrentLanguage);
            // Each cart call passes the current language, and its typed result is cast to the
            // shared base type the base class works with.
            return (BaseApiCallCompletedEventArgs)r;
        }


        protected async override Task<BaseApiCallCompletedEventArgs> GetCartItemsTask(CancellationToken token)
        {
            CartManager.CartCheckListCompletedEventArgs r = await CartManager.CartCheckListTaskAsync(token, LanguageMapper.CurrentLanguage);
            return (BaseApiCallCompletedEventArgs)r;
        }


        protected async override Task<BaseApiCallCompletedEventArgs> ClearCartTask(CancellationToken token)
        {
            CartManager.CartClearItemsCompletedEventArgs r = await CartManager.CartClearItemsTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
            return (BaseApiCallCompletedEventArgs)r;
        }


        public override int GetCartItemsCount()
        {
            // This reads the count from the in-memory CartManager.cart without an API call.
            return CartManager.cart.Items.Count;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Every resume registers the analytics screen and re-highlights Cart in the sliding
            // menu.
            SetAnalyticsScreen(d.a(11498));

            HighlightItem(MenuItemId.Cart);
        }


        protected override void OnPause()
        {
            base.OnPause();
        }
    }
}
