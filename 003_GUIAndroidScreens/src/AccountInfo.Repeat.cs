/*
 * Shows the signed-in account's login, id and balances, and lets the user create or reset a
 * paypass. On resume it first paints the cached AuthorizationManager.accountInfo, then LoadScreen
 * fetches fresh data, repaints it on success and keeps the refresh item locked for three seconds.
 * Which paypass controls are visible depends only on IdType and Paypass.Status of
 * AuthorizationManager.accountInfo. AdjustPaypassControls must run before
 * AdjustPaypassWarningIcon, because the latter fills only the panel that the former made visible.
 * Create and reset each show a progress dialog, await the manager call, show the outcome and then
 * recompute the paypass controls.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;

using Core.BL;
using Core.BL.Managers;
using Core.BL.Exceptions;
using GUIAndroid.CommonConstants;
using Core.DL;
using Core.CoreUtils;



#endregion

namespace GUIAndroid.Screens
{
	[Activity (Label = "", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize))]
	public class AccountInfo : AuthorizationRequiredActivity
	{
		#region Local variables
        
		Button btnWithdraw;
		Button btnCreatePaypass;
		Button btnResetPaypass;
		/// <summary>
		/// Panel that holds tvPaypassStatus and tvPaypassMessage. Both are looked up inside it, so
		/// it must be found before them.
		/// </summary>
		LinearLayout llPaypassReset;
		TextView tvPaypassStatus;
		TextView tvPaypassMessage;
		#endregion
		
		#region Properties
		#endregion
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
            SetSupportProgressBarVisibility (false);
			
			SetContentView (Resource.Layout.account_info_screen);
			SetSlidingMenuView (Resource.Layout.content_sliding_menu);
			CreateSlidingMenu (Resource.String.accountInfo);
            
            btnWithdraw = FindViewById<Button>(Resource.Id.btn_withdraw);
			btnCreatePaypass = FindViewById<Button> (Resource.Id.button_create_paypass);
			btnResetPaypass = FindViewById<Button> (Resource.Id.button_reset_paypass);
			llPaypassReset = FindViewById<LinearLayout> (Resource.Id.paypass_reset_info);
			tvPaypassStatus = llPaypassReset.FindViewById<TextView> (Resource.Id.paypass_status);
			tvPaypassMessage = llPaypassReset.FindViewById<TextView> (Resource.Id.paypass_message);
			
			//FORM CREATION
			if (AuthorizationManager.accountInfo.IdType != -1)
			{
				btnWithdraw.Click += HandleWithdrawClick;
				btnCreatePaypass.Click += HandleCreatePaypassClick;
				btnResetPaypass.Click += HandleResetPaypassClick;
			}
			else
				btnWithdraw.Visibility = ViewStates.Gone;

			AdjustPaypassControls ();
		}

		/// <summary>
		/// Maps the paypass status to visibility. Accepted shows only the reset button, NotCreated
		/// only the create button, OnReset only the info panel, and Rejected both the create button
		/// and the info panel. Any other status hides all three.
		/// </summary>
		protected void AdjustPaypassControls()
		{
			// With IdType -1 everything is hidden. The early return skips
			// AdjustPaypassWarningIcon, so the panel texts keep their earlier values.
			if (AuthorizationManager.accountInfo.IdType == -1)
			{
				btnResetPaypass.Visibility = ViewStates.Gone;
				btnCreatePaypass.Visibility = ViewStates.Gone;
				llPaypassReset.Visibility = ViewStates.Gone;
				return;
			}
			btnResetPaypass.Visibility = AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.Accepted ? ViewStates.Visible : ViewStates.Gone;
			btnCreatePaypass.Visibility = (AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.Rejected || AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.NotCreated) ? ViewStates.Visible : ViewStates.Gone;
			llPaypassReset.Visibility = (AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.OnReset || AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.Rejected) ? ViewStates.Visible : ViewStates.Gone;
			AdjustPaypassWarningIcon ();
		}

		/// <summary>
		/// Fills the panel texts for OnReset or Rejected. It reads the panel's current visibility,
		/// so it only does anything after AdjustPaypassControls has run. While the panel is hidden
		/// the texts are left unchanged.
		/// </summary>
		void AdjustPaypassWarningIcon()
		{
				if (llPaypassReset.Visibility == ViewStates.Visible)
				{
					if (AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.OnReset)
					{
						tvPaypassStatus.Text = GetString (Resource.String.paypassReset);
						tvPaypassMessage.Text = AuthorizationManager.accountInfo.Paypass.Message;
					}
					if (AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.Rejected)
					{
						tvPaypassStatus.Text = GetString (Resource.String.paypassRejected);
						tvPaypassMessage.Text = AuthorizationManager.accountInfo.Paypass.Message;
					}
				}
		}
		/// <summary>
		/// Shows an indeterminate progress dialog while GetPaypassTaskAsync runs with no
		/// cancellation, and dismisses it before showing the outcome.
		/// </summary>
		protected async Task CreatePaypass()
		{
			var ad = ProgressDialog.Show (this, GetString (Resource.String.paypassCreation), GetString (Resource.String.loadingMessage), true);

			var response = await AuthorizationManager.GetPaypassTaskAsync (System.Threading.CancellationToken.None);
			ad.Dismiss ();
			// With no error, the response Message is shown in a dialog that cannot be cancelled,
			// so only OK closes it. The builder is disposed in finally, after the dialog has been
			// created and shown.
			if (response.Error == null) 
            {
                Android.Support.V7.App.AlertDialog.Builder showError = new Android.Support.V7.App.AlertDialog.Builder (this);
                try
                {
                    showError.SetIcon (Android.Resource.Drawable.IcDialogInfo);
                    showError.SetTitle (Resource.String.warning);
                    showError.SetMessage (response.Message);
                    showError.SetPositiveButton (GetString (Resource.String.DialogBtnOk), delegate {});
                    var d = showError.Create ();
                    d.SetCancelable(false);
                    d.Show ();
                }
                finally
                {
                    if (showError != null) showError.Dispose();
                }
			} 
			else 
			{
				ShowErrorDetails (Resource.String.paypassCreationSuccess, response.Error);
			}
			// Runs after both branches, so the controls follow whatever paypass state
			// AuthorizationManager.accountInfo holds at that moment.
			AdjustPaypassControls ();
		}

		/// <summary>
		/// Asks for confirmation. Only OK leads to HandleYesButtonClick, which performs the reset
		/// and then reloads; Cancel does nothing.
		/// </summary>
		protected void ShowResetPaypassDialog()
		{
			Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder (this);
			try
			{
		        builder.SetIcon (Android.Resource.Drawable.IcDialogAlert);
		        builder.SetTitle (Resource.String.warning);
		        builder.SetMessage (Resource.String.resetPaypassWarning);
		        builder.SetPositiveButton (GetString (Resource.String.DialogBtnOk), HandleYesButtonClick);
		        builder.SetNegativeButton (GetString (Resource.String.cancel), delegate { });
		        builder.Create ().Show ();
            }
            finally
            {
                if (builder != null) builder.Dispose();
            }
		}

		/// <summary>
		/// Follows the same flow as CreatePaypass, but calls ResetPaypassTaskAsync and puts the
		/// reset title on the progress dialog.
		/// </summary>
		protected async Task ResetPaypass()
		{
			var ad = ProgressDialog.Show (this, GetString (Resource.String.paypassReset), GetString (Resource.String.loadingMessage), true);
			var response = await AuthorizationManager.ResetPaypassTaskAsync (System.Threading.CancellationToken.None);
			ad.Dismiss ();
			if (response.Error == null) 
            {
				Android.Support.V7.App.AlertDialog.Builder showError = new Android.Support.V7.App.AlertDialog.Builder (this);
				try
				{
                    showError.SetIcon (Android.Resource.Drawable.IcDialogInfo);
                    showError.SetTitle (Resource.String.warning);
                    showError.SetMessage (response.Message);
                    showError.SetPositiveButton (GetString (Resource.String.DialogBtnOk), delegate {});
                    var d = showError.Create ();
                    d.SetCancelable(false);
                    d.Show ();
                }
                finally
                {
                    if (showError != null) showError.Dispose();
                }

			} 
			else 
			{
				ShowErrorDetails (Resource.String.paypassResettingSuccess, response.Error);
			} 
			AdjustPaypassControls ();
		}
		
		
		/// <summary>
		/// Paints the cached account data at once, so the screen is filled before the network call
		/// finishes. When the user is not authorized, neither the paint nor the load happens.
		/// </summary>
		protected override async void OnResume ()
		{
			base.OnResume ();
			SetAnalyticsScreen ("");
			HighlightItem (MenuItemId.AccountInfo);
			if (!AuthorizationManager.IsAuthorized)
				return;
			RepaintAccountInfo (AuthorizationManager.accountInfo);
			await LoadScreen ();
		}
		
		/// <summary>
		/// Loads only when refresher.Clickable is false. In either case the refresh spinner is
		/// switched off afterwards.
		/// </summary>
		protected override async void HandleRefresh (object sender, EventArgs e)
		{
			if (!refresher.Clickable)
			{
				await LoadScreen();
			}
			refresher.Refreshing = false;
		}

		protected override void OnStop()
		{
			base.OnStop ();
		}
		
		/// <summary>
		/// The refresh item is hidden while the drawer is open and shown again when it closes.
		/// </summary>
		protected override void OnDrawerOpened (object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerOpened (sender, e);
			refreshMenuItem.SetVisible (false);
		}
		
		protected override void OnDrawerClosed (object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerClosed (sender, e);
			refreshMenuItem.SetVisible (true);
		}
		
		/// <summary>
		/// Fetches account info and repaints the screen. Every exception, including one from the
		/// request, is caught and logged here, so callers that await this never receive one.
		/// </summary>
		private async Task LoadScreen ()
		{
			try
			{
				// When ClearAsyncOperations returns true, the load ends before any request is
				// made.
				if (ClearAsyncOperations())
					return;
				// The source stays in ctsList while the request is pending. Afterwards it is
				// removed only if its token was not cancelled.
				System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
				ctsList.Add(cts);
				System.Threading.CancellationToken ctsToken = cts.Token;
				AdjustRefreshMenuItem();
				
				try
				{
					AuthorizationManager.GetAccountInfoCompletedEventArgs response = await AuthorizationManager.GetAccountInfoTaskAsync(ctsToken, LanguageMapper.CurrentLanguage, false);
					if (!ctsToken.IsCancellationRequested)
						ctsList.Remove(cts);
					
					// If the screen is no longer visible, the result is dropped without a repaint;
					// the finally block still unlocks the refresh item.
					if (!isVisible)
						return;
					
					AdjustRefreshMenuItem();
					// The session can be unauthorized once the request returns. In that case the
					// login screen opens instead of the data.
					if (!AuthorizationManager.IsAuthorized)
					{
						StartActivity(typeof(AuthorizationScreen));
						OverridePendingTransition(Resource.Animation.fadein, Resource.Animation.fadeout);
						return;
					}
					
					if (response.Error != null)
						ShowErrorDetails(GetString(Resource.String.accountInfoStatusUpdateError), response.Error);
					else
					{
						HideErrorDetails();
						RepaintAccountInfo(response.Reply);
					}
					refresher.Refreshing = false;
					// After a successful load the refresh item stays locked for 3000 ms, and the
					// finally block unlocks it after that delay. After a failure it is unlocked at
					// once.
					if (response.Error == null)
					{
						LockRefreshItem(true);
						await System.Threading.Tasks.Task.Delay(3000);	// 3s delay
					}
				}
				finally
				{
					LockRefreshItem(false);
				}
			}		
			catch (Exception exc)
			{
				LogAnalyticsException(exc);
			}
		}
		
		/// <summary>
		/// The texts come from the argument, but the currency symbol and the paypass controls read
		/// IdType and Paypass from AuthorizationManager.accountInfo.
		/// </summary>
		public void RepaintAccountInfo (Core.BL.AccountInfo accountInfo)
		{
            string currSymb = "";
            
            FindViewById<TextView>(Resource.Id.result_account_info_id).Text = accountInfo.Login;
            FindViewById<TextView>(Resource.Id.result_account_info_id2).Text = accountInfo.Id.ToString();    

			// The lookup's boolean result is ignored. A space is put before the symbol, so each
			// amount is the formatted number followed by, for example, " $" when the symbol is
			// "$".
			Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currSymb);
			currSymb = String.Concat(" ", currSymb);
			FindViewById<TextView>(Resource.Id.result_balance_field).Text = accountInfo.Balance.Available.ToString(CurrencyFormatter.CurrFormat) + currSymb;
			FindViewById<TextView>(Resource.Id.result_total_balance_field).Text = accountInfo.Balance.Total.ToString(CurrencyFormatter.CurrFormat) + currSymb;
			FindViewById<TextView>(Resource.Id.result_current_bets_field).Text = accountInfo.Balance.CurrentBets.ToString(CurrencyFormatter.CurrFormat) + currSymb;
			FindViewById<TextView>(Resource.Id.result_requested_field).Text = accountInfo.Balance.Requested.ToString(CurrencyFormatter.CurrFormat) + currSymb;
			FindViewById<TextView>(Resource.Id.result_bonus_balance_field).Text = accountInfo.Balance.Bonus.ToString(CurrencyFormatter.CurrFormat) + currSymb;
				
			AdjustPaypassControls();
		}

		/// <summary>
		/// Keeps a reference to the refresh item, which AdjustRefreshMenuItem and the drawer
		/// handlers use.
		/// </summary>
		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			base.MenuInflater.Inflate (Resource.Menu.RefreshMenu, menu);
			refreshMenuItem = menu.FindItem(Resource.Id.refresh);
			AdjustRefreshMenuItem();
			return base.OnCreateOptionsMenu(menu);
		}
		
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			var id = item.ItemId;
			switch (id)
			{
				case Resource.Id.refresh:
					// Calls the parameterless HandleRefresh, which loads without checking
					// refresher.Clickable. Returning true marks the item as handled.
					RunOnUiThread(HandleRefresh);
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}
		
		void HandleWithdrawClick (object a, EventArgs e)
		{
			StartActivity (typeof (DepositSystemSelect));
			OverridePendingTransition (Resource.Animation.fadein, Resource.Animation.fadeout);
		}
		async void HandleCreatePaypassClick(object a, EventArgs e)
		{
			await CreatePaypass ();
			AdjustPaypassWarningIcon ();
		}

		/// <summary>
		/// Show returns at once, so AdjustPaypassWarningIcon runs before the user answers; the
		/// reset itself happens later in HandleYesButtonClick.
		/// </summary>
		void HandleResetPaypassClick(object a, EventArgs e)
		{
			ShowResetPaypassDialog ();
			AdjustPaypassWarningIcon ();
		}
		/// <summary>
		/// Once the reset finishes, LoadScreen fetches the account info again and repaints the
		/// screen.
		/// </summary>
		async void HandleYesButtonClick(object a, DialogClickEventArgs e)
		{
			await ResetPaypass ();
			await LoadScreen ();
		}
		async void HandleRefresh()
		{
			await LoadScreen();
		}
	}
}
