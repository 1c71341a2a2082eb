/*
 * Shows one page of account operations in a list with a pager below it, and keeps the current page
 * number when the activity is recreated. OnCreate wires the adapter, the list and the pager.
 * OnResume, the refresh menu item, pull-to-refresh and pager clicks all lead into FetchData.
 * FetchData registers a cancellation source in the shared ctsList, awaits the page from
 * OperationsManager and sizes the pager from the total count. It then either fills the adapter or
 * shows an error with a retry action.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using MonoDroid.Pagination;
using Widget = Android.Support.V7.Widget;

using Core;
using Core.BL;
using Core.BL.Managers;
using Core.DL;


namespace GUIAndroid.Screens
{
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
	[IntentFilter(new [] { Intent.ActionView }, Categories = new [] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataHost = "payment", DataPath = "/fail", DataScheme = "bcapp")]
	public class AccountOperations : AuthorizationRequiredActivity
	{
		OperationsAdapter operationsAdapter;
		ListView operationsList;
		PaginationView pager;
	 
		// One-based page index sent with each request; it starts at the first page unless restored
		// from saved state.
		int pageNumber = 1;

		// Rows requested per page, also used as the divisor when computing the pager's page count.
		const int PageSize = 64;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetSupportProgressBarVisibility(false);

			SetContentView (Resource.Layout.AccountOperations);
			SetSlidingMenuView (Resource.Layout.SlidingMenu);

			CreateSlidingMenu (Resource.String.account_operations_kinds_title);

			operationsAdapter = new OperationsAdapter (this, new Dictionary<long, Operation>());
			operationsList = FindViewById<ListView> (Resource.Id.lvOperations);
			operationsList.Adapter = operationsAdapter;

			pager = FindViewById<PaginationView> (Resource.Id.lvPager);
			pager.PageClicked += OnPageClicked;

			// On a fresh start the bundle is null, so pageNumber keeps its initial value of 1.
			if (bundle != null) { // restore page number
				pageNumber = bundle.GetInt (FormKeys.PageNumber);
				Logging.Log ("AccountOperations: restored");
			}
		}

		protected override void OnSaveInstanceState (Bundle outState)
		{
			Logging.Log ("AccountOperations: saving state");
			base.OnSaveInstanceState (outState);
			// Written under the same key that OnCreate reads back after recreation.
			outState.PutInt (FormKeys.PageNumber, pageNumber);
		}

		protected async override void OnResume()
		{
			Logging.Log ("AccountOperationsActivity OnResume");

			base.OnResume ();

			SetAnalyticsScreen ("/operationsDisplay");
			HighlightItem(MenuItemId.AccountOperations);

			// check if authorized
			if (!AuthorizationManager.IsAuthorized) {
				// Without authorization no request is made and the list stays as it is.
				return;
			}
			await FetchData ();
		}

		async Task FetchData(bool isReload = false)
		{
			try {
				// A load still running is cancelled and this call stops there, as on the other
				// history screens.
				if (ClearAsyncOperations()) {
					return;
				}

				var cts = new CancellationTokenSource ();
				ctsList.Add (cts);
				var token = cts.Token;

				AdjustRefreshMenuItem ();

				try {
					ShowLoading();

					if (isReload) {
						// When moving to a different page, the old rows are cleared before the
						// request so they are not shown while the new page loads.
						operationsAdapter.SetData(new Dictionary<long, Operation>());
						operationsAdapter.NotifyDataSetChanged();
					}

					OperationsManager.GetOperationsCompletedEventArgs e = await OperationsManager.GetOperationsTaskAsync (token, pageNumber, PageSize, 0, LanguageMapper.CurrentLanguage);

					HideLoading();

					if (!token.IsCancellationRequested) {
						ctsList.Remove (cts);
					}

					AdjustRefreshMenuItem ();

					if (e.Error == null) {
						// For example, 130 items give 130 / 64 = 2.03, which rounds up to 3 pages;
						// 0 items give 0 pages.
						var ps = (int)Math.Ceiling (e.TotalItemsCount / (double)PageSize);
						pager.Init (ps, pageNumber);
					}

					// show results only if visible
					if (!isVisible) {
						// Leaving here skips the refresher, error and list updates, but the pager
						// is already initialized and the finally block still unlocks the refresh
						// item.
						return;
					}

					refresher.Refreshing = false;

					if (e.Error != null) {
						if (!token.IsCancellationRequested) {
							// The retry action repeats the same load, with the same isReload flag.
							ShowErrorDetails (Resource.String.hint_something_went_wrong, e.Error, async () => await FetchData (isReload));
						}
					} else {
						HideErrorDetails ();

						operationsAdapter.SetData(e.Items);
						operationsAdapter.NotifyDataSetChanged();

						// show info
						if (e.Items.Count < 1) {
							ShowHint (Resource.String.info_no_operations_found);
						}

						// scroll list position to the beginning once
						if ((int)Build.VERSION.SdkInt >= 11) {
							operationsList.SmoothScrollToPositionFromTop (0, 0);
						} else if ((int)Build.VERSION.SdkInt >= 8) {
							operationsList.SmoothScrollToPosition (0);
						} else {
							operationsList.SetSelectionFromTop (0, 0);
						}
					}

					// show that we have actually synchronized data
					if (e.Error == null) {
						LockRefreshItem (doLock: true);
						// The refresh item stays locked for three seconds after a successful load.
						// Errors skip this delay.
						await Task.Delay(3000);
					}
				} finally {
					LockRefreshItem (doLock: false);
				}
			} catch (Exception ex) {
				// Exceptions are logged to analytics and not rethrown, since every caller is an
				// async void handler.
				LogAnalyticsException (ex);
			}
		}

		protected override void OnStop ()
		{
			base.OnStop ();
		}

		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			MenuInflater.Inflate (Resource.Menu.refresh, menu);
			refreshMenuItem = menu.FindItem (Resource.Id.refresh);
			AdjustRefreshMenuItem ();
			return base.OnCreateOptionsMenu (menu);
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {
			case (Resource.Id.refresh):
				// A manual refresh reloads the current page without clearing the list first.
				RunOnUiThread(async () => await FetchData(isReload: false));
				break;
			default:
				return base.OnOptionsItemSelected (item);
			} 
			return true;
		}

		protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerOpened (sender, e);
			// The refresh item is hidden while the sliding menu is open.
			refreshMenuItem.SetVisible (false);
		}

		protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerClosed (sender, e);
			refreshMenuItem.SetVisible (true);
		}

		async void OnPageClicked(object sender, int page) {
			// Clicking the page already shown reloads it without clearing; clicking another page,
			// for example going from 2 to 3, clears the list first.
			var isReload = pageNumber != page;
			pageNumber = page;
			await FetchData (isReload);
		}

		protected override async void HandleRefresh(object sender, EventArgs e)
		{
			// A fetch starts only when the refresher is not clickable, but Refreshing is reset in
			// either case.
			if (!refresher.Clickable) {
				await FetchData(false);
			}

			refresher.Refreshing = false;
		}
	}
}
