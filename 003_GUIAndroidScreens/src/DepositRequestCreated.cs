/*
 * Shows a confirmation screen with an amount and a caption, and can be opened from a browsable
 * link as well as from ordinary intents. OnCreate reads amount, heading and caption from saved
 * state, from link query parameters or from intent extras, and OnSaveInstanceState writes the same
 * three values under the keys the restore branch reads. The OK button returns Result.Ok and closes
 * the screen.
 */
namespace GUIAndroid.Screens
{
	using System;

	using Android.App;
	using Android.Content.PM;
	using Android.OS;
	using Android.Views;
	using Android.Widget;

	using Core;
	using Core.BL.Managers;
	using Core.CoreUtils;
	using Core.DL;


	using i = global::d;


    /// <summary>
    /// Keyboard, orientation and screen-size changes are handled by the activity itself, so
    /// rotating does not recreate it.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	[IntentFilter(new[] { "android.intent.action.VIEW" }, Categories = new[] { "android.intent.category.DEFAULT", "android.intent.category.BROWSABLE" }, DataHost = "payment", DataPath = "/success", DataScheme = "bcapp")]
	public class DepositRequestCreated : AuthorizationRequiredActivity
	{
		private Button okButton; 
		private TextView amountText; 
		private string amount;
		private string caption; 
		private string heading; 

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.view_deposit_request_created);
			this.SetSlidingMenuView(Resource.Layout.menu_deposit_request_created);
			this.CreateSlidingMenu(Resource.String.DepositRequestCreated_Heading);

			okButton = this.FindViewById<Button>(Resource.Id.buttonOk);
			okButton.Click += (sender, args) =>
				{
					SetResult(Result.Ok);
					this.Finish();
				};

			// A non-null bundle means the activity is being recreated, so it restores the values
			// saved in OnSaveInstanceState under the same keys.
			if (bundle != null)
			{
				Logging.Log(i.a(10923));
				this.amount = (string)bundle.GetString(i.a(10290));
				this.heading = (string)bundle.GetString(i.a(10904));
				this.caption = (string)bundle.GetString(i.a(10899));
			}
			else
			{
				if (this.Intent.Action == i.a(13044))
				{
					var data = this.Intent.Data;
					this.amount = data.GetQueryParameter(i.a(10976));
					this.heading = data.GetQueryParameter(i.a(11004));
					this.caption = data.GetQueryParameter(i.a(10999));
				}
				else
				{
					// A missing amount extra defaults to 0 and is formatted as text, so amount is
					// never null on this path.
					this.amount = this.Intent.GetDoubleExtra(i.a(10290), 0).ToString(i.a(12416));
					this.caption = this.Intent.GetStringExtra(i.a(10899));
					this.heading = base.GetString(Resource.String.WidthdrawRequestCreated_Heading);
				}
			}

			string currencySymbol;
			// The currency symbol is chosen from the current language and the account's IdType.
			Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currencySymbol);
			this.amountText = (TextView)FindViewById(Resource.Id.TextAmount);
			((TextView)FindViewById(Resource.Id.textСaption)).Text = this.caption;
			this.amountText.Text = string.Format(i.a(12456), base.GetString(Core.GUI.StringResource.Amount), this.amount, currencySymbol);
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			Logging.Log(i.a(10955));
			outState.PutString(i.a(10290), this.amount);
			outState.PutString(i.a(10904), this.heading);
			outState.PutString(i.a(10899), this.caption);
			base.OnSaveInstanceState(outState);
		}

		protected override void OnResume()
		{
			base.OnResume();
			// Reports the screen name every time the screen comes back to the foreground.
			this.SetAnalyticsScreen(i.a(10815));
		}
	}
}
