/*
 * An Android screen that shows calculated bets for one day in an expandable list, split into pages
 * of 64 items. Every load goes through LoadData, which fetches one page for a day, stores the
 * server's list of days that have data, and then updates the adapter, the pagination view and the
 * day buttons. The selected day, page index, known days and last modify stamp are shared by the
 * click handlers, the date picker result and OnResume. When the picker returns, Android calls
 * OnActivityResult before OnResume, so OnActivityResult sets skipReload to tell OnResume whether
 * to load again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.CoreUtils;
using Android.Support.V4.Widget;
using System.Threading;
using MonoDroid.Pagination;

namespace GUIAndroid.Screens
{
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
	public class CalcualtedBets : AuthorizationRequiredActivity
	{
		private CalcualtedBetsAdapter eventsAdapter;
		private Android.Widget.ExpandableListView listView;
		/// <summary>
		/// Items shown by the adapter. LoadData replaces this with the server's items, and expand
		/// or collapse uses its Count as the number of groups.
		/// </summary>
		private Dictionary<long, CommonBet> dateEvents;
		private IMenuItem expandGroupsMenuItem;
		private IMenuItem collapseGroupsMenuItem;
		private Button selectDateButton;
		private Button previousDayButton;
		private Button nextDayButton;
		private int pageIndex;
		private DateTime? selectedDateTime = null;
		/// <summary>
		/// Known days, mapped to a number that is sent to the picker. Their order comes from the
		/// server's list reversed, and First and Last mark the ends for the previous and next
		/// buttons.
		/// </summary>
		private Dictionary<DateTime, long> availableDates;
		/// <summary>
		/// Stamp from the last successful response, sent with the next request. A menu refresh
		/// resets it to 0.
		/// </summary>
		private long lastModifyDate = 0;
		private PaginationView paginationView;
		const int PAGE_SIZE = 64;

		/// <summary>
		/// Set in OnActivityResult and read in OnResume. It stays true after a cancelled pick or a
		/// day that is not in the list, so the screen keeps its current data.
		/// </summary>
		bool skipReload = false;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetSupportProgressBarVisibility(false);

			SetContentView(Resource.Layout.CalcualtedBets);

			SetSlidingMenuView(2130903233);
			CreateSlidingMenu(2131165540);

			dateEvents = new Dictionary<long, CommonBet>();
			eventsAdapter = new CalcualtedBetsAdapter(this, dateEvents);
			availableDates = new Dictionary<DateTime, long>();

			listView = FindViewById<ExpandableListView>(Resource.Id.ListView);
			listView.SetAdapter(eventsAdapter);

			// Pages are counted from 1, as sent to the request and to paginationView.Init.
			pageIndex = 1;
			selectedDateTime = null;

			selectDateButton = FindViewById<Button>(Resource.Id.SelectDateButton);
			selectDateButton.Click += selectDateButton_Click;

			previousDayButton = FindViewById<Button>(Resource.Id.PreviousDayButton);
			previousDayButton.Click += DecreaseDaybutton_Click;

			nextDayButton = FindViewById<Button>(Resource.Id.NextDayButton);
			nextDayButton.Click += NextDayButton_Click;

			paginationView = FindViewById<PaginationView>(Resource.Id.PaginationView);
			paginationView.PageClicked += HandlePageClicked;

			skipReload = false;
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

			if (resultCode == Result.Ok) {
				if (requestCode == 0) {
					// Without the extra, the fallback is today's date, so a known day is still
					// needed for the next branch to load.
					DateTime dateTime = Core.CoreUtils.Utils.ConvertFromUnixTimestamp (data.GetLongExtra (AppConstants.GET_CALCUALTED_BETS_BY_DATE_UNIX_ARG, Core.CoreUtils.Utils.ConvertToUnixTimestamp (DateTime.Today)), 0);

					if (availableDates.ContainsKey (dateTime)) {
						// Picking the day already shown skips the reload. A different day clears
						// the items and goes back to page 1, so OnResume loads it fresh.
						skipReload = selectedDateTime == dateTime;
						selectedDateTime = dateTime;

						if (!skipReload) {
							dateEvents.Clear ();
							pageIndex = 1;
						}
					} else
						skipReload = true;
				}
			} else
				skipReload = true;
		}

		private async Task LoadData (DateTime? requestedDateTime, bool isLoadMoreRequest = false)
		{
			try {
				// When ClearAsyncOperations returns true, the call returns without loading.
				if (ClearAsyncOperations ())
					return;

				// Day buttons are off while loading. They are set again near the end of the load
				// from the known days.
				EnableDisableNextPreviousButtons (true);

				// Items are cleared up front only for no day, a changed day or a page change.
				// Otherwise the old items stay visible until the new ones arrive.
				if (!requestedDateTime.HasValue || selectedDateTime != requestedDateTime.Value || isLoadMoreRequest) {
					dateEvents.Clear ();
					eventsAdapter.SetData (dateEvents);
					eventsAdapter.NotifyDataSetChanged ();
				}

				// The token is kept in ctsList and removed after the await only if it was not
				// cancelled.
				var cts = new CancellationTokenSource ();
				ctsList.Add (cts);

				AdjustRefreshMenuItem ();

				try {
					ShowLoading ();

					var eventManager = OperationsManager.GetCalcualtedBetsTaskAsync (cts.Token, pageIndex, PAGE_SIZE, requestedDateTime, lastModifyDate, LanguageMapper.CurrentLanguage);

					var data = await eventManager;

					HideLoading ();

					if (!cts.Token.IsCancellationRequested)
						ctsList.Remove (cts);

					AdjustRefreshMenuItem ();

					if (data.Error == null) {
						lastModifyDate = data.HttpModifyDate;

						// Page count rounds up. For example, 130 items / 64 = 2.03 gives 3 pages.
						paginationView.Init ((int)Math.Ceiling (data.TotalItemsCount / (double)PAGE_SIZE), pageIndex);
					}

					// A hidden screen stops here, after the stamp and pagination update. The
					// finally block still unlocks the refresh item.
					if (!isVisible)
						return;

					refresher.Refreshing = false;

					if (data.Error != null) {
						if (!cts.Token.IsCancellationRequested)
							ShowErrorDetails (2131165561, data.Error, async () => {

								await LoadData (requestedDateTime, isLoadMoreRequest);
							});
					} else {
						HideErrorDetails ();
						if (data.Items.Count < 1)
							ShowHint (2131165539);
						else 
							HideHint ();

						// Known days are replaced only when the response lists some, so an empty
						// list keeps the previous days.
						if (data.AvailableDates.Count > 0) {
							availableDates.Clear();

							foreach (var date in data.AvailableDates.Reverse())
								availableDates.Add (date.Key, date.Value);
						}

						// A load without a requested day selects the first known day.
						if (requestedDateTime == null && availableDates.Keys.Count > 0)
							requestedDateTime = availableDates.Keys.First();

						dateEvents = data.Items;

						eventsAdapter.SetData (dateEvents);
						eventsAdapter.NotifyDataSetChanged ();

						selectedDateTime = requestedDateTime;

						if (selectedDateTime.HasValue)
							selectDateButton.Text = selectedDateTime.Value.ToShortDateString ();
					}

					EnableDisableNextPreviousButtons (false);

					// After a successful load, the refresh item stays locked for 3 seconds. The
					// finally block unlocks it.
					if (data.Error == null) {
						LockRefreshItem (true);
						await Task.Delay (3000);
					}
				} finally {
					LockRefreshItem (false);
				}
			} catch (Exception ex) {
				LogAnalyticsException (ex);
			}
		}

		private void EnableDisableNextPreviousButtons (bool disable)
		{
			// Passing true turns all three buttons off. Otherwise they need known days, and next
			// or previous stays off at the last or first day. With days [A, B, C] and C selected,
			// only previous and the picker are enabled.
			selectDateButton.Enabled = !disable && availableDates.Keys.Count > 0;
			nextDayButton.Enabled =  !disable && availableDates.Keys.Count > 0 && selectedDateTime != availableDates.Keys.Last ();
			previousDayButton.Enabled = !disable && availableDates.Keys.Count > 0 && selectedDateTime != availableDates.Keys.First ();
		}

		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			MenuInflater.Inflate (Resource.Layout.CalcualtedBetsMenu, menu);
			refreshMenuItem = menu.FindItem (Resource.Id.refresh);
			expandGroupsMenuItem = menu.FindItem (Resource.Id.expandGroups);
			collapseGroupsMenuItem = menu.FindItem (Resource.Id.collapseGroups);
			AdjustRefreshMenuItem ();

			return base.OnCreateOptionsMenu (menu);
		}

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {

			case Resource.Id.refresh:
				lastModifyDate = 0;

				// Leaving a page other than 1 counts as a page change, so LoadData clears the list
				// before fetching page 1.
				bool isLoadMoreRequest = pageIndex != 1;

				pageIndex = 1;

				RunOnUiThread(async () => {

					await LoadData(selectedDateTime, isLoadMoreRequest);
				});
				return true;

			case Resource.Id.expandGroups:
				if (dateEvents != null) {
					// Group index i follows the order of the items the adapter was given.
					for (int i = 0; i < dateEvents.Count; i++) {
						this.listView.ExpandGroup (i);
					}
				}
				return true;

			case Resource.Id.collapseGroups:
				if (dateEvents != null) {
					for (int i = 0; i < dateEvents.Count; i++) {
						listView.CollapseGroup (i);
					}
				}
				return true;

			default:
				return base.OnOptionsItemSelected (item);
			}
		}

		protected override async void OnResume()
		{
			base.OnResume();

			SetAnalyticsScreen("CalcualtedBets");

			HighlightItem(MenuItemId.CalculatedBets);

			//don't reload data when this screen was opened from dialog e.g.
			if (AuthorizationManager.IsAuthorized && !skipReload) {
				await LoadData (selectedDateTime);
			}
		}

		protected override async void HandleRefresh (object sender, EventArgs e)
		{
			// Loads only while the refresher is not clickable. The spinner is turned off in either
			// case.
			if (!refresher.Clickable) {
				await LoadData(selectedDateTime);
			}
			refresher.Refreshing = false;
		}
		
		protected override void OnStop ()
		{
			base.OnStop ();
		}

		async void HandlePageClicked (object sender, int e)
		{
			// Clicking the page already shown keeps the list until the new data arrives.
			bool isLoadMoreRequest = pageIndex != e;
			pageIndex = e;

			await LoadData (selectedDateTime, isLoadMoreRequest);
		}


		void selectDateButton_Click (object sender, EventArgs e)
		{
			var intent = new Intent (this, typeof(DateSelectScreen));

			// The picker gets the current day, every known day as a Unix timestamp with its value,
			// and the first known day as the minimum. Request code 0 matches the check in
			// OnActivityResult.
			intent.PutExtra (AppConstants.GET_CALCUALTED_BETS_BY_DATE_UNIX_ARG, Core.CoreUtils.Utils.ConvertToUnixTimestamp (selectedDateTime.Value));
			intent.PutExtra (AppConstants.GET_CALCUALTED_BETS_BY_DATE_DATES, availableDates.Keys.Select (x => Core.CoreUtils.Utils.ConvertToUnixTimestamp (x)).ToArray ());
			intent.PutExtra (AppConstants.GET_CALCUALTED_BETS_BY_DATE_MAX, availableDates.Values.ToArray ());
			intent.PutExtra (AppConstants.GET_CALCUALTED_BETS_BY_DATE_MIN, Core.CoreUtils.Utils.ConvertToUnixTimestamp (availableDates.Keys.First ()));

			StartActivityForResult (intent, 0);
		}

		async void DecreaseDaybutton_Click (object sender, EventArgs e)
		{
			// IndexOf returns -1 when the selected day is no longer among the known days, and the
			// click then does nothing. Like NextDayButton_Click, this method resets pageIndex
			// before loading.
			var selected = availableDates.Keys.ToList ().IndexOf(selectedDateTime.Value);

			if (selected > -1) {
				selected--;

				if (selected > -1) {
					pageIndex = 1;
					await LoadData(availableDates.Keys.ElementAt (selected), true);
				}
			}
		}

		async void NextDayButton_Click (object sender, EventArgs e)
		{
			// Mirrors DecreaseDaybutton_Click. Moving past the last known day does nothing.
			var selected = availableDates.Keys.ToList().IndexOf(selectedDateTime.Value);

			if (selected > -1) {
				selected++;

				if (selected < availableDates.Keys.Count) {
					pageIndex = 1;
					await LoadData(availableDates.Keys.ElementAt (selected), true);
				}
			}
		}

		protected override void OnDrawerClosed (object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerClosed (sender, e);

			// Menu items are hidden while the drawer is open and shown again when it closes.
			refreshMenuItem.SetVisible (true);
			expandGroupsMenuItem.SetVisible (true);
			collapseGroupsMenuItem.SetVisible (true);
		}

		protected override void OnDrawerOpened (object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerOpened (sender, e);

			refreshMenuItem.SetVisible(false);
			expandGroupsMenuItem.SetVisible(false);
			collapseGroupsMenuItem.SetVisible(false);
		}

	}
}
