/*
 * Live-cart version of the shared cart checkout screen. It supplies the layout, menu and title
 * resources, two tab fragments, and the live-cart manager calls the base class uses to list,
 * remove and clear items. Checkout runs in CheckoutService: this activity shows a progress dialog
 * and sends the serialized arguments in an intent, and the progress and completion callbacks come
 * back here. Both progress and success open LiveCartCheckoutCompleted for a result, and an OK
 * result carrying "exit" closes this screen.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;

using Core.BL;
using Core.BL.Managers;
using Core.Utils;
using GUIAndroidService;
using Core.DL;

using Fragment = Android.Support.V4.App.Fragment;

namespace GUIAndroid.Screens
{
	[Activity(
		Label = "",
		ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize,
		WindowSoftInputMode = SoftInput.AdjustResize)]
	public class LiveCartEditCheckout : CommonCartEditCheckout
	{
		/// <summary>
		/// Called when the activity is created
		/// </summary>
		/// <param name="bundle">Bundle with activity instance state</param>
		protected override void OnCreate(Bundle bundle)
		{
			// These fields are set before base.OnCreate, so the base setup sees the live-cart
			// values.
			layoutResId = Resource.Layout.LanleZalipActivity;
			slidingMenuResId = Resource.Layout.LiveCartCheckoutMenu;
			titleResId = Resource.String.LanleZalip;

			base.OnCreate(bundle);
		}

		protected override Fragment[] CreateTabs()
		{
			// The tab order must match GetTabsTitles: the first fragment is titled Systems and the
			// second Express.
			return new Fragment[] {
				new LiveOdinarsFragment(),
				new LiveExpressFragment()
			};
		}

		protected override string[] GetTabsTitles()
		{
			return new string[] {
                GetString(Resource.String.Systems),
                GetString(Resource.String.Express)
            };
		}

		public override void DoCartCheckout(CommonCheckoutArgs checkoutArgs)
		{
			var args = checkoutArgs as CheckoutLiveArgs;

			progressDialog = ProgressDialog.Show(this,
				GetString(Resource.String.Loading),
				GetString(Resource.String.CheckoutLiveInProgress),
				true);
			// Clearing the field on dismiss lets other code test progressDialog for null to see
			// whether a dialog is still showing.
			progressDialog.DismissEvent += (a, e) =>
			{
				progressDialog = null;
			};

			var serviceIntent = new Intent((Context)this.ApplicationContext, typeof(CheckoutService));
			serviceIntent.SetAction(CommonCheckoutArgs.ACTION_CHECKOUT_LIVE);

			// The checkbox state is copied into args before serialization, so the service receives
			// it inside the binary payload.
			args.clearAfterCheckout = chbxClearCartAfterCheckout.Checked;
			serviceIntent.PutExtra(CheckoutService.EXTRA_CHECKOUT_PARAMS, Serializer.BinarySerializeObject(args));

			this.StartService(serviceIntent);
		}

		public override void OnCheckoutProgressChanged(
			CommonCheckoutedItems checkoutedItems,
			CartManager.CheckoutProgress progress)
		{
			base.OnCheckoutProgressChanged(checkoutedItems, progress);

			var intent = new Intent(this, typeof(LiveCartCheckoutCompleted));
			intent.PutExtra(BundleConstants.CheckoutedItems, Serializer.BinarySerializeObject(checkoutedItems));
			// False marks a checkout still in progress, not a failure; only OnCheckoutCompleted
			// passes true.
			intent.PutExtra("success", false); //in progress
			StartActivityForResult(intent, 0);
		}

		public override void OnCheckoutCompleted(bool result, string message, CommonCheckoutedItems checkoutedItems)
		{
			base.OnCheckoutCompleted(result, message, checkoutedItems);

			if (result)
			{
				// A successful checkout with null items opens no screen.
				if (checkoutedItems != null)
				{
					var intent = new Intent(this, typeof(LiveCartCheckoutCompleted));
					intent.PutExtra(BundleConstants.CheckoutedItems, Serializer.BinarySerializeObject(checkoutedItems));
					intent.PutExtra("success", result);

					StartActivityForResult(intent, 0);
				}
			}
			else
			{
				// On failure no completed screen opens, and the message goes to the error details
				// instead.
				ShowErrorDetails(Resource.String.checkout_error, message);
			}
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (resultCode == Result.Ok)
			{
				// Only an OK result with exit set to true finishes this activity; any other result
				// keeps the cart open.
				if (data.GetBooleanExtra("exit", false) == true)
				{
					Finish();
				}
			}
		}

		protected async override Task<BaseApiCallCompletedEventArgs> RemoveItemTask(CancellationToken token, long id)
		{
			return await CartManager.LiveCartRemoveItemTaskAsync(CancellationToken.None, id, LanguageMapper.CurrentLanguage);
		}

		protected async override Task<BaseApiCallCompletedEventArgs> GetCartItemsTask(CancellationToken token)
		{
			return await CartManager.LiveCartListItemsTaskAsync(token, LanguageMapper.CurrentLanguage);
		}

		protected async override Task<BaseApiCallCompletedEventArgs> ClearCartTask(CancellationToken token)
		{
			return await CartManager.LiveCartClearItemsTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
		}

		public override int GetCartItemsCount()
		{
			// Reads the in-memory live cart rather than calling the server.
			return CartManager.liveCart.Items.Count;
		}

		protected override void OnResume()
		{
			base.OnResume();

			// This runs on every resume, including the return from the completed screen, so the
			// menu highlight and analytics name are set again each time.
			HighlightItem(MenuItemId.LiveCart);
			SetAnalyticsScreen(@"/LiveCart");
		}

		protected override void OnPause()
		{
			base.OnPause();
		}
	}
}
