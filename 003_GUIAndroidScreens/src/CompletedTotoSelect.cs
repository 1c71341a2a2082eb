/*
 * Shows completed toto items one page at a time, with up to 128 items per page, fetched from
 * BetsManager. OnCreate wires the recycler, adapter, pagination bar and item clicks, and restores
 * the page number saved by OnSaveInstanceState. Resume (when authorized), the refresh menu item,
 * pull-to-refresh and page clicks all call RefreshCompletedTotoList. That method fetches the
 * current page, sizes the pagination bar and passes the reply to ShowResults. Tapping an item
 * serializes it and opens CompletedTotoDistribution.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Support.V7.Widget;
using Android.OS;
using System.Collections.Generic;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;
using MonoDroid.Pagination;

namespace GUIAndroid.Screens
{
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
	public class CompletedTotoSelect : AuthorizationRequiredActivity
	{
		public const string EXTRA_CURRENT_PAGE = "CURRENT_PAGE";
		/// <summary>
		/// Items requested per page; also the divisor for the page count given to the pagination
		/// bar.
		/// </summary>
		private const int PAGE_SIZE = 128;
		TotoListAdapter mlAdapter;
		Dictionary<long, TotoItem> data;
		private RecyclerView recycler;
		private RecyclerView.LayoutManager recyclerLayoutManager;
		PaginationView paginationView;
		int currentPage;
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.completed_toto_list_screen);
			SetSlidingMenuView(Resource.Layout.sliding_menu);
			CreateSlidingMenu(Resource.String.CompletedTotoSelection);
			data = new Dictionary<long, TotoItem>();
			mlAdapter = new TotoListAdapter(data);
			recycler = FindViewById<RecyclerView>(Resource.Id.recycler);
			recycler.SetAdapter(mlAdapter);
			recyclerLayoutManager = new LinearLayoutManager(this);
			recycler.SetLayoutManager(recyclerLayoutManager);
			mlAdapter.ItemClick += MlAdapter_ItemClick;
			// A fresh launch starts on page 1; a recreated activity resumes the page stored under
			// EXTRA_CURRENT_PAGE.
			if (bundle == null)
			{
				currentPage = 1;
			}
			else
			{
				currentPage = bundle.GetInt(EXTRA_CURRENT_PAGE);
			}
			paginationView = (PaginationView)FindViewById(Resource.Id.bottom_pagination);
			paginationView.PageClicked += PaginationView_PageClicked;
			
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutInt(EXTRA_CURRENT_PAGE, currentPage);
		}

		protected override async void HandleRefresh(object sender, EventArgs e)
		{
			// The fetch runs only while the refresher is not clickable, but the spinner is cleared
			// in every case.
			if (!refresher.Clickable)
				await RefreshCompletedTotoList();
			refresher.Refreshing = false;
		}

		private async Task RefreshCompletedTotoList()
		{
			try
			{
				// When ClearAsyncOperations returns true, no request is started.
				if (ClearAsyncOperations())
					return;

				var cts = new CancellationTokenSource();
				ctsList.Add(cts);
				var ctsToken = cts.Token;
				AdjustRefreshMenuItem();
				ShowLoading();
				try
				{
					var args = await Core.BL.Managers.BetsManager
						.GetTotoListTaskAsync(ctsToken, true, currentPage, PAGE_SIZE, LanguageMapper.CurrentLanguage);
					HideLoading();
					// The token is removed from ctsList only if it was not cancelled during the
					// await.
					if (!ctsToken.IsCancellationRequested)
						ctsList.Remove(cts);
					AdjustRefreshMenuItem();
					if (args.Error == null)
					{
						// The page count rounds up: 300 total items / 128 = 2.34, giving 3 pages.
						// It is set only when the call returned no error.
						paginationView.Init((int)Math.Ceiling(args.TotalItemsCount / (double)PAGE_SIZE), currentPage);

					}
					//only a visible screen shows the results
					if (!isVisible)
						return;
					// A reply whose token was cancelled while loading is dropped instead of shown.
					if (!ctsToken.IsCancellationRequested)
						ShowResults(args.Reply, args.Error);
					refresher.Refreshing = false;
					LockRefreshItem(true);
					// The refresh item stays locked for three seconds after a load; the finally
					// block unlocks it even if the fetch or display throws.
					await Task.Delay(3000);
				}
				finally
				{
					LockRefreshItem(false);
				}
				cts = null;
				ctsToken = default(CancellationToken);
			}
			catch (Exception exception)
			{
				LogAnalyticsException(exception);
			}
		}

		private void ShowResults(Dictionary<long, TotoItem> totoList, CallError callError)
		{
			if (callError != null)
				ShowErrorDetails(Resource.String.strErrorGettingTotos, callError);
			else
			{
				// The reply dictionary replaces data, and the item click handler looks items up by
				// Id in it.
				data = totoList;
				HideHint();
				// An empty reply still reaches the adapter, so the list is cleared, and a hint is
				// shown.
				if (data.Count < 1)
				{
					ShowHint(Resource.String.strNoSportMessageShort);
				}
				mlAdapter.SetData(data);
				mlAdapter.NotifyDataSetChanged();
			}
		}
		protected override void OnPause()
		{
			Core.Logging.Log("CompletedTotoSelect::OnPause");
			base.OnPause();
		}
		protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerOpened(sender, e);
			// The refresh item is hidden while the drawer is open and shown again when it closes.
			refreshMenuItem.SetVisible(false);
		}

		protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerClosed(sender, e);
			refreshMenuItem.SetVisible(true);
		}


		public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.refresh_menu, menu);
			refreshMenuItem = menu.FindItem(Resource.Id.refresh_menu_item);
			AdjustRefreshMenuItem();
			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.refresh_menu_item:
					RunOnUiThread(new Action(RefreshTotoList));
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		private void MlAdapter_ItemClick(object sender, TotoItem item)
		{
			var newscreen = new Android.Content.Intent(this, typeof(CompletedTotoDistribution));
			// data[item.Id] requires the clicked item's Id to be a key in the current data
			// dictionary.
			newscreen.PutExtra(Constants.EXTRA_SERIALIZED_TOTO, Serializer.BinarySerializeObject(data[item.Id]));
			newscreen.PutExtra(Constants.EXTRA_TOTO_ID, item.Id);
			this.StartActivity(newscreen);
			this.OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);
		}
		async void PaginationView_PageClicked(object sender, int page)
		{
			// The page is stored before the refresh so that both the request and the pagination
			// bar use the clicked page.
			currentPage = page;
			await RefreshCompletedTotoList();
		}

		private async void RefreshTotoList()
		{
			await RefreshCompletedTotoList();
		}
		protected async override void OnResume()
		{
			base.OnResume();
			SetAnalyticsScreen(Core.Managers.AnalyticsManager.SCREEN_COMPLETED_TOTO_SELECT);
			// No fetch is made until the user is authorized.
			if (Core.BL.Managers.AuthorizationManager.IsAuthorized)
				await RefreshCompletedTotoList();
		}
	}
}
