/*
 * Shows the current bets as an expandable list, loaded one page of 64 at a time. OnCreate restores
 * the page number and wires up the adapter and the pagination control. OnResume (only when
 * authorized), the refresh menu item, the refresher and page clicks all call ReloadContent.
 * ReloadContent fetches the page through OperationsManager, resizes the pager and refills the
 * adapter. Each load registers a cancellation source in the shared ctsList. The refresh, expand
 * and collapse menu items are hidden while the drawer is open.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

using Core;
using Core.BL;
using Core.DL;
using MonoDroid.Pagination;

using Android.Support.Design.Widget;
using MonoDroid.TimesSquare;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Math = System.Math;
using fastJSON;
using Core.BL.Managers;


namespace GUIAndroid.Screens
{
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class CurrentBets : AuthorizationRequiredActivity
	{
		CommonBetsAdapter adapter;
		ExpandableListView list;
		IMenuItem expandMenuItem, collapseMenuItem;

		/// <summary>
		/// Это текущий список по данному запросу
		/// </summary>
		Dictionary<long, CommonBet> currentBets;

		int currentPage;
		const int pageSize = 64;

		PaginationView pagination;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// A null bundle means a fresh start, so paging begins at page 1. Otherwise the page
			// saved in OnSaveInstanceState is restored.
			if (bundle != null)
				currentPage = bundle.GetInt(BundleKey.Page);
			else
				currentPage = 1;

			SetSupportProgressBarVisibility(false);

			SetContentView(Resource.Layout.layout_current_bets);

			SetSlidingMenuView(Resource.Layout.slide_menu);
			CreateSlidingMenu(Resource.String.current_bets);

			list = FindViewById<ExpandableListView>(Resource.Id.current_bets_list);

			// The adapter starts with an empty dictionary so the list is usable before the first
			// load finishes.
			adapter = new CommonBetsAdapter(this, new Dictionary<long, CommonBet>());
			list.SetAdapter(adapter);

			pagination = FindViewById<PaginationView>(Resource.Id.betsHistory_pagination);
			pagination.PageClicked += async (sender1, page) =>
			{
				// Rows are cleared only when moving to another page. Clicking the page already
				// shown reloads it while keeping the old rows visible.
				var clearOld = currentPage != page;
				currentPage = page;
				await ReloadContent(clearOld);
			};
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutInt(BundleKey.Page, currentPage);
		}

		async Task ReloadContent(bool clearOld = false)
		{
			try
			{
				if (ClearAsyncOperations())
					return;

				// The source stays in ctsList and is removed only if its token was not cancelled
				// during the fetch.
				var cts = new CancellationTokenSource();
				ctsList.Add(cts);
				var cancellationToken = cts.Token;

				AdjustRefreshMenuItem();

				try
				{
					ShowLoading();
					if (clearOld)
					{
						adapter.SetData(new Dictionary<long, CommonBet>());
						adapter.NotifyDataSetChanged();
					}

					var res = await OperationsManager.GetCurrentBetsTaskAsync(cancellationToken, currentPage, pageSize, 0, LanguageMapper.CurrentLanguage);

					HideLoading();
					if (!cancellationToken.IsCancellationRequested)
						ctsList.Remove(cts);
					AdjustRefreshMenuItem();

					if (res.Error == null)
						pagination.Init((int)Math.Ceiling((float)res.TotalItemsCount / pageSize), currentPage);

					if (!isVisible)
						return;

					if (res.Error == null)
					{
						HideErrorDetails();
						if (res.Items.Count < 1)
							ShowHint(Resource.String.err_bets_currentEmpty);
						else
							HideHint();
						currentBets = res.Items;
						// The scroll call is chosen by API level: 11 and up scrolls smoothly to
						// the top edge, 8 to 10 scrolls smoothly, and older versions jump.
						if ((int)global::Android.OS.Build.VERSION.SdkInt >= 11)
							list.SmoothScrollToPositionFromTop(0, 0);
						else if ((int)global::Android.OS.Build.VERSION.SdkInt >= 8)
							list.SmoothScrollToPosition(0);
						else
							list.SetSelectionFromTop(0, 0);
						adapter.SetData(res.Items);
						adapter.NotifyDataSetChanged();
					}
					else if (!cancellationToken.IsCancellationRequested)
						ShowErrorDetails(Resource.String.err_bets_load, res.Error, async () => await ReloadContent(clearOld));

					refresher.Refreshing = false;
					if (res.Error == null)
					{
						// After a successful load the refresh item stays locked for 3 seconds. The
						// finally block unlocks it on every path, including errors and exceptions.
						LockRefreshItem(true);
						await Task.Delay(3000);
					}
				}
				finally
				{
					LockRefreshItem(false);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged, not rethrown, because the callers are async void handlers
				// where a rethrown exception would go unobserved.
				LogAnalyticsException(ex);
			}
		}

		protected override async void OnResume()
		{
			base.OnResume();

			SetAnalyticsScreen(GoogleAnalyticsScreen.CurrentBets);
			HighlightItem(MenuItemId.CurrentBets);

			if (AuthorizationManager.IsAuthorized)
				await ReloadContent();
		}

		protected override async void HandleRefresh(object sender, EventArgs e)
		{
			if (!refresher.Clickable)
				await ReloadContent();
			// Refreshing is reset whether or not a reload ran.
			refresher.Refreshing = false;
		}

		protected override void OnPause()
		{
			base.OnPause();
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.current_bets, menu);

			refreshMenuItem = menu.FindItem(Resource.Id.menu_refresh);
			expandMenuItem = menu.FindItem(Resource.Id.action_expand);
			collapseMenuItem = menu.FindItem(Resource.Id.action_collapse);
			AdjustRefreshMenuItem();

			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.action_expand:
					// currentBets is null until the first successful load. Group indexes 0 to
					// Count-1 assume one group per dictionary entry.
					if (currentBets != null)
						for (int i = 0; i < currentBets.Count; i++)
							list.ExpandGroup(i);
					return true;
				case Resource.Id.menu_refresh:
					RunOnUiThread(async () => await ReloadContent());
					return true;
				case Resource.Id.action_collapse:
					if (currentBets != null)
						for (int i = 0; i < currentBets.Count; i++)
							list.CollapseGroup(i);
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		#region метод, чтобы если меню открыто, кнопки рефреша не было, и наоборот

		protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerOpened(sender, e);
			refreshMenuItem.SetVisible(false);
			if (expandMenuItem != null)
				expandMenuItem.SetVisible(false);
			if (collapseMenuItem != null)
				collapseMenuItem.SetVisible(false);
		}

		protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerClosed(sender, e);
			refreshMenuItem.SetVisible(true);
			if (expandMenuItem != null)
				expandMenuItem.SetVisible(true);
			if (collapseMenuItem != null)
				collapseMenuItem.SetVisible(true);
		}

		#endregion
	}
}
