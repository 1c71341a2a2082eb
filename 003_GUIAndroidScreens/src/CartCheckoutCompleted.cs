/*
 * Shows the checkout-completed screen for an offline cart and switches its title and counter text
 * to VIP strings when the IS_VIP flag is set. The flag is read in OnCreate, from saved state or
 * else from the launching intent, and is written back in OnSaveInstanceState; the close intent
 * leads to CartEditCheckout.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Content;

namespace GUIAndroid.Screens {

	/// <summary>
	/// Keyboard, orientation and screen-size changes are handled without recreating the activity.
	/// </summary>
	[Activity(Label="",WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize )]
	public class CartCheckoutCompleted : CommonCartCheckoutCompleted{


		bool isVip;
		public const string IS_VIP_EXTRA = "IS_VIP";

		protected override void OnCreate (Bundle bundle) {
			// isVip is set before base.OnCreate, so the overrides below already see it if they are
			// called during base setup.
			if (bundle != null) {
				isVip = bundle.GetBoolean ("IS_VIP");
			} 
			else {
				// On a first launch the flag comes from the intent extras, under the same key as
				// IS_VIP_EXTRA.
				isVip = this.Intent.Extras.GetBoolean ("IS_VIP");
			}
			base.OnCreate (bundle);
		}

		protected override string GetCheckoutCompletedStatusTitle (bool isCheckoutCompleted)
		{
			// The VIP title is used only when checkout is both VIP and completed; anything else
			// falls back to the base title.
			if (isVip && isCheckoutCompleted) {
				return GetString (Resource.String.Vip_Id);
			}
			return base.GetCheckoutCompletedStatusTitle (isCheckoutCompleted);
		}

		protected override string GetCheckoutCompletedCounter ()
		{
			if (isVip) {
				return GetString (Resource.String.Vip_Customer_Number);
			}
			return GetString (Resource.String.Customer_Number);
		}	

		protected override Intent GetCloseIntent ()		{
			return new Intent (this, typeof(CartEditCheckout));
		}

		protected override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			// Stores the flag so that OnCreate can restore it after the activity is recreated.
			outState.PutBoolean ("IS_VIP", isVip);
		}

		protected override void OnResume() {
			base.OnResume ();
			SetAnalyticsScreen ("CartCompleted");
		}

		protected override void OnPause() {
			base.OnPause ();
		}

		public override GUIAndroidService.CheckoutService.ResultSection GetResultSection ()
		{
			return GUIAndroidService.CheckoutService.ResultSection.OfflineCart;
		}

		public override int[] GetNotificationsIds ()
		{
			return new int[]{2, 2};
		}


	}


}
