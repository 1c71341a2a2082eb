/*
 * Displays the signed-in account's login, id and balances, and offers paypass creation and reset.
 * OnResume paints the cached AuthorizationManager.accountInfo first, then LoadScreen requests
 * fresh data, repaints on success and holds the refresh item locked for three seconds. Paypass
 * button and panel visibility is derived only from IdType and Paypass.Status of
 * AuthorizationManager.accountInfo. AdjustPaypassControls has to precede AdjustPaypassWarningIcon,
 * since the latter writes texts only into a panel the former has made visible. Create and reset
 * each show a progress dialog, await the manager call, report the result and recompute the paypass
 * controls.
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
		/// Container for tvPaypassStatus and tvPaypassMessage. Both text views are found inside it,
		/// so it has to be looked up first.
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
		/// Visibility by status: Accepted shows only the reset button, NotCreated only the create
		/// button, and OnReset only the info panel. Rejected shows the create button and the info
		/// panel together. Any other status hides all three.
		/// </summary>
		protected void AdjustPaypassControls()
		{
			// For IdType -1 all three are hidden. Returning early skips AdjustPaypassWarningIcon,
			// so the panel texts stay as they were.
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
		/// Writes the status and message texts for OnReset or Rejected, based on the panel's
		/// current visibility, so it depends on AdjustPaypassControls having run. A hidden panel
		/// keeps its old texts.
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
		/// An indeterminate progress dialog covers the GetPaypassTaskAsync call, which runs without
		/// cancellation, and it is dismissed before the result is shown.
		/// </summary>
		protected async Task CreatePaypass()
		{
			var ad = ProgressDialog.Show (this, GetString (Resource.String.paypassCreation), GetString (Resource.String.loadingMessage), true);
			var response = await AuthorizationManager.GetPaypassTaskAsync (System.Threading.CancellationToken.None);
			ad.Dismiss ();
			// With no error, the response Message appears in a non-cancelable dialog that only OK
			// closes. The builder is disposed in finally, after Create and Show.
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
			// Called after either branch, so the controls match the paypass state currently held
			// in AuthorizationManager.accountInfo.
			AdjustPaypassControls ();
		}

		/// <summary>
		/// Confirmation dialog. OK leads to HandleYesButtonClick, which resets and reloads, while
		/// Cancel does nothing.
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
		/// Same sequence as CreatePaypass, but it calls ResetPaypassTaskAsync and shows the reset
		/// title in the progress dialog.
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
		/// Paints the cached data before the network request, so the screen is not empty while it
		/// loads. An unauthorized user gets neither the paint nor the load.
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
		/// LoadScreen runs only when refresher.Clickable is false. The spinner is stopped either
		/// way.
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
		/// Requests account info and repaints the screen. Any exception, including one from the
		/// request, is caught and logged, so awaiting callers never see it.
		/// </summary>
		private async Task LoadScreen ()
		{
			try
			{
				// A true result from ClearAsyncOperations stops the load before a request is sent.
				if (ClearAsyncOperations())
					return;
				// The source is kept in ctsList during the request. Afterwards it is removed only
				// when its token was not cancelled.
				System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
				ctsList.Add(cts);
				System.Threading.CancellationToken ctsToken = cts.Token;
				AdjustRefreshMenuItem();

				try
				{
					AuthorizationManager.GetAccountInfoCompletedEventArgs response = await AuthorizationManager.GetAccountInfoTaskAsync(ctsToken, LanguageMapper.CurrentLanguage, false);
					if (!ctsToken.IsCancellationRequested)
						ctsList.Remove(cts);
					
					// A screen that is no longer visible discards the result. The finally block
					// still unlocks the refresh item.
					if (!isVisible)
						return;
					
					AdjustRefreshMenuItem();
					// If the session is unauthorized after the request, the login screen is opened
					// instead of showing data.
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
					// A successful load keeps the refresh item locked for 3000 ms before finally
					// unlocks it. After an error it is unlocked immediately.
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
		/// Login, id and amounts come from the argument, while the currency symbol and the paypass
		/// controls use IdType and Paypass from AuthorizationManager.accountInfo.
		/// </summary>
		public void RepaintAccountInfo (Core.BL.AccountInfo accountInfo)
		{
            string currSymb = "";
            
            FindViewById<TextView>(Resource.Id.result_account_info_id).Text = accountInfo.Login;
            FindViewById<TextView>(Resource.Id.result_account_info_id2).Text = accountInfo.Id.ToString();    

			// The lookup's return value is not checked. The symbol gets a leading space, so an
			// amount ends with, for example, " $" when the symbol is "$".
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
		/// Stores the refresh item for later use by AdjustRefreshMenuItem and the drawer handlers.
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
					// Uses the parameterless HandleRefresh, which loads without looking at
					// refresher.Clickable. Returning true consumes the selection.
					RunOnUiThread(HandleRefresh);
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}
		/// <summary>
		/// Hides the refresh item while the drawer is open; OnDrawerClosed shows it again.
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
		
		void HandleWithdrawClick (object a, EventArgs e)
		{
			StartActivity (typeof (WithdrawSystemSelect));
			OverridePendingTransition (Resource.Animation.fadein, Resource.Animation.fadeout);
		}
		
		async void HandleCreatePaypassClick(object a, EventArgs e)
		{
			await CreatePaypass ();
			AdjustPaypassWarningIcon ();
		}

		/// <summary>
		/// The dialog's Show does not wait for an answer, so AdjustPaypassWarningIcon runs right
		/// away; the actual reset happens in HandleYesButtonClick.
		/// </summary>
		void HandleResetPaypassClick(object a, EventArgs e)
		{
			ShowResetPaypassDialog ();
			AdjustPaypassWarningIcon ();
		}
		/// <summary>
		/// After the reset completes, LoadScreen requests account info again and repaints the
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
