/*
 * Customises the shared checkout-completed screen for the live cart: it replaces the download text
 * with an "unknown" string when checkout fails, closes back to the live-cart edit screen, records
 * an analytics screen on resume, and reports its result section and notification ids.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.PM;


using static GUIAndroidService.CheckoutService;

namespace GUIAndroid.Screens
{
	/// <summary>
	/// Listing these changes stops Android from recreating the activity on rotation, keyboard or
	/// screen-size changes.
	/// </summary>
	[Activity (ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]			
	public class LiveCartCheckoutCompleted : CommonCartCheckoutCompleted
	{
		public override void OnCheckoutCompleted (bool result, string message, CommonCheckoutedItems checkoutedItems)
		{
			base.OnCheckoutCompleted (result, message, checkoutedItems);
			// The base call runs first, so on failure this assignment is the last write to that
			// text view here.
			if (result == false)
				FindViewById<TextView> (Resource.Id.aliveDownloadTextView).Text = GetString (Resource.String.unknown);
		}

		protected override Intent GetCloseIntent ()
		{
			return new Intent (this, typeof(LiveCartEditCheckout));
		}




		protected override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
		}

		override protected void OnResume ()
		{
			base.OnResume ();
			// This runs on every resume, so analytics logs the screen each time it returns to the
			// foreground.
			SetAnalyticsScreen ("/LiveCartPurchaseComplete");
		}

		protected override void OnPause ()
		{
			base.OnPause ();
		}

		public override ResultSection GetResultSection ()
		{
			return ResultSection.LiveCart;
		}

		public override int[] GetNotificationsIds ()
		{
			return new int[]{
				1,
				1
			};
		}
	}
}
