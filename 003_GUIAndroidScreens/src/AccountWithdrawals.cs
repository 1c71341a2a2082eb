/*
 * Shows one page of withdrawals in a list, with a pagination bar and a way to cancel a withdrawal
 * request. Resume, pull-to-refresh, the refresh menu item, page clicks and successful
 * cancellations all go through RefreshData. RefreshData fetches one page of pageSize items, fills
 * the adapter, updates the pagination bar and scrolls the list to the top. Each request adds a
 * CancellationTokenSource to the inherited ctsList and removes it afterwards unless cancellation
 * was requested. The current page survives recreation through the saved-state bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.Widget;
using System.Threading;
using System.Threading.Tasks;
using Android.Content.Res;
using Core;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using MonoDroid.Pagination;

namespace GUIAndroid.Screens
{
	[Android.App.Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]			
	public class AccountWithdrawals : AuthorizationRequiredActivity
	{
		WithdrawalsAdapter adapter;
		ListView listView;

		PaginationView pagination;
		/// <summary>
		/// Items per page; it is sent with each request and divides the total count into pages.
		/// </summary>
		private const int pageSize = 64;
		/// <summary>
		/// Set to 1 on a fresh start, otherwise restored from the bundle in OnCreate.
		/// </summary>
		private int currentPage = 0;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			this.SetSupportProgressBarVisibility(false);
			this.SetContentView(Resource.Layout.ListPage);
			this.SetSlidingMenuView(Resource.Layout.LeftMenu);
			this.CreateSlidingMenu(Resource.String.acc_withdraw);

			this.adapter = new WithdrawalsAdapter(this, new Dictionary<long, Core.BL.Withdrawal>());

			this.listView = this.FindViewById<ListView>(Resource.Id.listView);
			this.listView.Adapter = adapter;
			this.pagination = this.FindViewById<PaginationView>(Resource.Id.pagination);
			this.pagination.PageClicked += pagination_PageClicked;

			if (bundle != null)
			{
				// This key must match the one written in OnSaveInstanceState.
				currentPage = bundle.GetInt("currentPage");
				Logging.Log("RESTORE");
			} else {
				currentPage = 1;
			}

			this.adapter.ItemCancelRequested += ConfirmRequestCancel;
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			Logging.Log("SAVE");
			base.OnSaveInstanceState(outState);
			outState.PutInt("currentPage", this.currentPage);
		}

		private async Task RefreshData(bool clearData)
		{
			CancellationToken cancellationToken;

			try
			{
				// When ClearAsyncOperations returns true, the refresh ends before any request is
				// made.
				if (this.ClearAsyncOperations())
					return;

				var cts = new CancellationTokenSource();

				this.ctsList.Add(cts);

				cancellationToken = cts.Token;

				this.AdjustRefreshMenuItem();

				try
				{
					this.ShowLoading();
					if (clearData)
					{
						// Clearing happens only on a page change, so the old page's rows vanish
						// while the new page loads.
						this.adapter.SetData(new Dictionary<long, Withdrawal>());
						this.adapter.NotifyDataSetChanged();
					}
					var data = await OperationsManager.GetWithdrawalsTaskAsync(cancellationToken, this.currentPage,
						pageSize, 0, LanguageMapper.CurrentLanguage);

					this.HideLoading();
					if (!cancellationToken.IsCancellationRequested)
						this.ctsList.Remove(cts);
					
					this.AdjustRefreshMenuItem();

					if (data.Error == null)
					{
						// Page count is rounded up: 130 items at 64 per page gives 2.03, so 3
						// pages. This runs even when the screen is hidden.
						this.pagination.Init((int)Math.Ceiling(data.TotalItemsCount / (double)pageSize), this.currentPage);
					}

					// Everything after this point touches views, so a hidden screen keeps only the
					// pagination update.
					if (!this.isVisible)
						return;

					this.refresher.Refreshing = false;

					if (data.Error == null)
					{
						this.HideErrorDetails();

						this.adapter.SetData(data.Items);
						this.adapter.NotifyDataSetChanged();

						if (data.Items.Count < 1)
							this.ShowHint(Resource.String.toastNoData);

						// API 11 and later scroll smoothly with an offset, API 8 to 10 scroll
						// smoothly to the item, and older versions jump straight to the top.
						if ((int)global::Android.OS.Build.VERSION.SdkInt >= 11)
						{
							this.listView.SmoothScrollToPositionFromTop(0, 0);
						}
						else if ((int)global::Android.OS.Build.VERSION.SdkInt >= 8)
						{
							this.listView.SmoothScrollToPosition(0); 
						}
						else
						{
							this.listView.SetSelectionFromTop(0, 0);
						}
					}
					else
					{
						// The retry action reruns RefreshData with the same clearData value. No
						// error is shown for a cancelled request.
						if (!cancellationToken.IsCancellationRequested)
							this.ShowErrorDetails(Resource.String.hint_something_went_wrong, data.Error, new Action(async () => 
							{
								await this.RefreshData(clearData);
							}));
					}

					if (data.Error == null)
					{
						// After a success the refresh item stays locked for 3 seconds. The finally
						// block unlocks it on every exit path.
						this.LockRefreshItem(true);

						await Task.Delay(3000);
					}
				}
				finally
				{
					this.LockRefreshItem(false);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged, not rethrown, so async void callers such as OnResume do
				// not crash.
				this.LogAnalyticsException(ex);
			}
		}

		protected override async void HandleRefresh(object sender, EventArgs e)
		{
			// A non-clickable refresher skips the load, but its spinner is still stopped below.
			if (this.refresher.Clickable)
			{
				await this.RefreshData(false);
			}

			this.refresher.Refreshing = false;
		}

		protected override async void OnResume()
		{
			base.OnResume();

			this.SetAnalyticsScreen("Deposit Page");

			this.HighlightItem(MenuItemId.AccountWithdrawals);

			if (AuthorizationManager.IsAuthorized)
			{
				await this.RefreshData(false);
			}
		}

		protected override void OnStop()
		{
			Logging.Log("STOP");
			base.OnStop();
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Resource.Id.action_refresh)
			{
				this.RunOnUiThread(this.RefreshFromMenu);
				return true;
			}

			return base.OnOptionsItemSelected(item);
		}

		private async void RefreshFromMenu()
		{
			await this.RefreshData(false);
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			
			this.MenuInflater.Inflate(Resource.Menu.refreshmenu, menu);
			refreshMenuItem = menu.FindItem(Resource.Id.action_refresh);

			this.AdjustRefreshMenuItem();

			return base.OnCreateOptionsMenu(menu);
		}

		private async void pagination_PageClicked(object a, int e)
		{
			// Clicking the page already shown reloads it without clearing the list first.
			bool pageChanged = this.currentPage != e;
			this.currentPage = e;
			await this.RefreshData(pageChanged);
		}

		private async void ConfirmRequestCancel(object a, long e)
		{
			CancellationToken cancellationToken;

			var cts = new CancellationTokenSource();
			cancellationToken = cts.Token;

			this.ctsList.Add(cts);

			var data = await OperationsManager.CancelWithdrawRequestTaskAsync(cancellationToken, e, LanguageMapper.CurrentLanguage);

			if (!cancellationToken.IsCancellationRequested)
				this.ctsList.Remove(cts);

			// A null or false Success leaves the list unchanged and shows nothing.
			if (data.Success.HasValue && data.Success.Value)
			{
				await this.RefreshData(false);
			}
		}

		protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerOpened(sender, e);

			// refreshMenuItem is set in OnCreateOptionsMenu, which must have run before the drawer
			// opens.
			this.refreshMenuItem.SetVisible(false);
		}

		protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerClosed(sender, e);

			this.refreshMenuItem.SetVisible(true);
		}
	}
}
