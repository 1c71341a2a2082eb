/*
 * Shows upcoming live sport events in an expandable list grouped by calendar day, with an optional
 * filter by sport id. On first resume it reads a cached sport dictionary from CachingManager,
 * builds the day groups, and then always asks BetsManager for fresh data. OnEventsReceived
 * rebuilds the unfiltered gamesList from each reply, and RefreshList copies it, filtered or whole,
 * into the adapter. The filter ids and known sport ids are kept in the saved-state bundle. Data
 * fetched from the network is marked with prevSaveTime and written back to the cache on stop, once
 * per fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;
using System.Threading;
using Android.Content.Res;
using System.Collections.Concurrent;

namespace GUIAndroid.Screens
{
	[Activity (Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
	public class EventsListCalendarFragment : RefreshableFragment
	{
		/// <summary>
		/// Unfiltered master data keyed by the date part of each event's BeginTime. Each list is
		/// sorted by begin time, then by the sport's LocalOrder, then by championship name;
		/// RefreshList only ever derives a copy from it.
		/// </summary>
		Dictionary<DateTime, List<SportEvent>> gamesList;

		/// <summary>
		/// Sport ids to show; null means no filter. SetFilter turns an empty array into null.
		/// </summary>
		long[] selectedIds;
		long[] allSportIds;

		/// <summary>
		/// Passed to the cache read as a cutoff 300 seconds before the current UTC time.
		/// </summary>
		const long MIN_TIME_TO_SAVE_IN_CACHE_IN_SECONDS = 300;

		/// <summary>
		/// Raw reply keyed by sport id; it is the source for the filter dialog and for the cache
		/// write.
		/// </summary>
		Dictionary<long, SportType> myListItems;
		/// <summary>
		/// Non-null only while fetched data has not yet been written to the cache; it holds the
		/// time the reply arrived.
		/// </summary>
		DateTime? prevSaveTime;

		IMenuItem filterMenuItem;

		CalendarEventsListAdapter adapter;

		ExpandableListView listView;

		public override Android.Views.View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{	
			View v =  inflater.Inflate(Resource.Layout.EventsListCalendar, container, false);
			HasOptionsMenu = true;
			// Restores the filter after the fragment is recreated.
			if (savedInstanceState != null)
			{
				this.selectedIds = savedInstanceState.GetLongArray("SelectedIds");
				this.allSportIds = savedInstanceState.GetLongArray("AllSportIds");
			}

			// Keeps existing data when only the view is rebuilt, so the new adapter starts with
			// what was already loaded.
			if(gamesList == null)
				gamesList = new Dictionary<DateTime, List<SportEvent>>();

			adapter = new CalendarEventsListAdapter(this.Activity, gamesList);

			adapter.EventClicked = OnEventClicked;

			listView = v.FindViewById<ExpandableListView>(Resource.Id.EventsList);
			listView.SetAdapter(adapter);

			return v;
		}

		protected void OnEventClicked(SportEvent Event)
		{
			Intent intent = new Intent(this.Activity, typeof(BetsEventValuesScreen));
			// The event travels to the details screen as a binary-serialized extra.
			intent.PutExtra(BetsEventValuesScreen.EXTRA_EVENT, Serializer.BinarySerializeObject(Event));
			this.Activity.StartActivity(intent);
			this.Activity.OverridePendingTransition(Resource.Animation.page_in, Resource.Animation.page_out);
		}

		public void SetFilter(long[] selectedIds)
		{
			// An empty selection is treated as no filter, so the list shows everything instead of
			// nothing.
			if (selectedIds != null && selectedIds.Count() < 1)
			{
				selectedIds = null;
			}

			this.selectedIds = selectedIds;
		}

		public void ApplyFilter(long[] selectedIds)
		{
			SetFilter(selectedIds);

			RefreshList();

			if (filterMenuItem != null)
			{
				// Filtering is offered only when there are sports to choose from.
				filterMenuItem.SetEnabled(myListItems.Count > 0);
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutLongArray("SelectedIds", this.selectedIds);
			outState.PutLongArray("AllSportIds", this.allSportIds);
		}

		async Task SaveInCache()
		{
			try
			{
				// Writes only after a network fetch, stamping the cache with the reply's arrival
				// time rather than the save time, then clears the mark so a second stop does not
				// write again.
				if (prevSaveTime != null)
				{
					await CachingManager.PutData(myListItems, Core.BL.CachingManagerBase.FUTURE_LIVE_SERIALIZATION_FILE, prevSaveTime.Value);
					prevSaveTime = null;
				}
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		protected void LockFilterItem(bool doLock)
		{
			if (filterMenuItem != null)
			{
				// Disabled while a fetch runs and whenever no sports are loaded.
				filterMenuItem.SetEnabled(!doLock && myListItems.Count > 0);
			}
		}

		async Task ReadCacheList()
		{
			// The cache is read only when nothing is shown yet, so it never replaces data already
			// on screen.
			if (gamesList.Count < 1)
			{
				ShowLoading();

				try
				{
					myListItems = await CachingManager.GetData<Dictionary<long, SportType>> (CachingManagerBase.FUTURE_LIVE_SERIALIZATION_FILE, DateTime.UtcNow.AddSeconds(-MIN_TIME_TO_SAVE_IN_CACHE_IN_SECONDS));
	                if (myListItems != null)
	                {
	                    List<SportEvent> futureLiveEvents = new List<SportEvent>();

	                    foreach (SportType sport in myListItems.Values)
	                    {
	                        foreach (Championship chomp in sport.Championships.Values)
	                        {
	                            foreach (SportEvent futureLiveEvent in chomp.Events.Values)
	                            {
	                                futureLiveEvents.Add(futureLiveEvent);
	                            }
	                        }
	                    }

	                    // Example: events at 18:00 and 09:00 on the same date form one group with
	                    // 09:00 first; equal times fall back to the sport's LocalOrder
	                    // (Parent.Parent), then to the championship name (Parent).
	                    gamesList =
	                            (from evnt in futureLiveEvents
	                             group evnt by evnt.BeginTime.Date into g
	                             orderby g.Key
	                             select g).ToDictionary(a => a.Key, a => a.OrderBy(b => b.BeginTime).ThenBy(c => (c.Parent.Parent as SportType).LocalOrder).ThenBy(d => d.Parent.Name).ToList());
	                    this.allSportIds = myListItems.Keys.ToArray();

	                }
					else
					{
	                    // Empty collections on a cache miss keep the later Count checks in
	                    // OnResume and ApplyFilter working.
	                    this.allSportIds = null;
						gamesList = new Dictionary<DateTime, List<SportEvent>>();
						myListItems = new Dictionary<long, SportType>();
					}
				}
				catch (Exception ex)
				{
					gamesList = new Dictionary<DateTime, List<SportEvent>>();
					myListItems = new Dictionary<long, SportType>();
					LogAnalyticsException(ex);
				}

				// Cached data is already stored, so it is not marked for saving.
				prevSaveTime = null;
			}
		}

		protected void RefreshList()
		{
			Dictionary<DateTime, List<SportEvent>> tmpGamesList = new Dictionary<DateTime, List<SportEvent>>();
			if (selectedIds != null)
			{
				if (filterMenuItem != null) filterMenuItem.SetIcon(Resource.Drawable.filter_enabled);
				// Keeps only events whose sport id is selected and drops days left empty. Example:
				// with selectedIds {1}, a day holding sports 1 and 2 keeps only sport 1's events,
				// and a day holding only sport 2 disappears.
				tmpGamesList =
						(from g in gamesList
						 select new { key = g.Key, values = g.Value.Where(IsSportTypeOk).ToList() }).
						 Where(d => d.values.Count > 0).ToDictionary(a => a.key, a => a.values);
			}
			else
			{
				if (filterMenuItem != null) filterMenuItem.SetIcon(Resource.Drawable.filter);
				// A new dictionary that shares the same event lists.
				tmpGamesList = gamesList.ToDictionary(a => a.Key, a => a.Value);
			}

            adapter.SetData(tmpGamesList);

            adapter.NotifyDataSetChanged();
			// The first day is expanded only when the new data has groups and none of its indices
			// is already expanded, so an expansion the user made survives a refresh.
			bool atLeastOne = tmpGamesList.Count > 0;

            for (int i = 0; i < tmpGamesList.Count; i++)
            {
                if(listView.IsGroupExpanded(i))
                {
                    atLeastOne = false;
                    break;
                }
            }

            if (atLeastOne)
            {
                listView.ExpandGroup(0);
            }
		}

		private bool IsSportTypeOk(SportEvent a)
		{
			// Parent.Parent is the sport type, whose Id matches the keys of myListItems and the
			// filter ids.
			return selectedIds.Contains(a.Parent.Parent.Id);
		}

		public override async void OnResume()
		{
			base.OnResume();
			this.SetAnalyticsScreen(GetString(Resource.String.GAEventsListScreen));

            // On first display, cached data is shown at once when there is any, and a network
            // refresh follows in either case.
            if (gamesList.Count < 1)
            {
                await ReadCacheList();

                if (myListItems.Count > 0)
                    RefreshList();

                await RefreshEvents ();
            }
            else
            {
                RefreshList();
				HideLoading();
            }
            LockFilterItem(false);
		}

		public override async void OnStop()
		{
			base.OnStop();
			await SaveInCache();
		}

		protected override async void HandleRefresh (object sender, EventArgs e)
		{
			// A fetch runs only while the refresher is not clickable; the spinner is cleared
			// either way.
			if(!refresher.Clickable)
            {
                await RefreshEvents ();
            }
			refresher.Refreshing = false;
		}

		public async Task RefreshEvents ()
		{
			try
			{
                // A new request starts only when ClearAsyncOperations returns false; its token
                // source is added to ctsList.
                if (!this.ClearAsyncOperations())
                {
                    var cts = new CancellationTokenSource();
                    ctsList.Add(cts);
                    CancellationToken cancellationToken = cts.Token;
                    AdjustRefreshMenuItem();
                    LockFilterItem(true);
                    try
                    {
                        this.ShowLoading();
                        BetsManager.GetFutureLiveEventsCompletedEventArgs e = await BetsManager.GetFutureLiveEventsTaskAsync(cancellationToken, true, DateTime.Now, LanguageMapper.CurrentLanguage);
                        // The fragment may have been detached during the await, so no UI is
                        // touched.
                        if (this.Activity == null)
                        {
                            return;
                        }

                        this.HideLoading();

                        // The token source is removed only when not cancelled, and a cancelled
                        // reply is discarded below.
                        if (!cancellationToken.IsCancellationRequested)
                        {
                            ctsList.Remove(cts);
                        }

                        AdjustRefreshMenuItem();
                        if(!cancellationToken.IsCancellationRequested)
                            this.OnEventsReceived(e.Reply, e.Error);
						this.refresher.Refreshing = false;

                        // Refresh stays locked for three seconds after each fetch; the finally
                        // block unlocks it only while still attached.
                        LockRefreshItem(true);
                        LockFilterItem(false);

                        await Task.Delay(3000);
                    }
                    finally
                    {
                        if (this.Activity != null)
                        {
                            LockRefreshItem(false);
                        }
                    }
                    cts = null;
                    cancellationToken = default(CancellationToken);
                }
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		public void OnEventsReceived(Dictionary<long, Core.BL.SportType> res, CallError error)
		{
			if (this.Activity == null)
			{
				return;
			}
			CallError e = error;
			// On error the current list is left as it is and the error panel gets a retry callback
			// that runs RefreshEvents again.
			if (e != null)
			{
                (this.Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.ErrorLoadingEvents, e, async () => await this.RefreshEvents());
                return;
			}

            (this.Activity as SlidingMenuActivity).HideErrorDetails();

            gamesList = new Dictionary<DateTime, List<SportEvent>>();
            myListItems = res;
            // Marks this reply as unsaved so OnStop writes it to the cache.
            prevSaveTime = DateTime.UtcNow;

            List<SportEvent> futureLiveEvents = new List<SportEvent>();

            foreach (SportType sport in myListItems.Values)
            {
                foreach (Championship chomp in sport.Championships.Values)
                {
                    foreach (SportEvent futureLiveEvent in chomp.Events.Values)
                    {
                        futureLiveEvents.Add(futureLiveEvent);
                    }
                }
            }

            gamesList = (from evnt in futureLiveEvents
                                 group evnt by evnt.BeginTime.Date into g
                                 orderby g.Key
                                 select g).ToDictionary(a => a.Key, a => a.OrderBy(b => b.BeginTime).ThenBy(c => (c.Parent.Parent as SportType).LocalOrder).ThenBy(d => d.Parent.Name).ToList());

            // The known sport ids come from the reply's keys and are kept in the saved state.
            this.allSportIds = res.Keys.ToArray();

            RefreshList();
		}

        public override void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.FilterAndRefreshItems, menu);
			this.refreshMenuItem = menu.FindItem(Resource.Id.RefreshItem);
			filterMenuItem = menu.FindItem(Resource.Id.FilterItem);

			// The icon shows whether a filter is active.
			if (this.selectedIds == null)
			{
				filterMenuItem.SetIcon(Resource.Drawable.filter);
			}
			else
			{
				filterMenuItem.SetIcon(Resource.Drawable.filter_enabled);
			}

			AdjustRefreshMenuItem();

			// While the navigation drawer is open, the refresh and filter items are hidden by
			// these callbacks.
			if (this.Activity != null)
			{
				(this.Activity as CommonFragmentScreen).DrawerOpened = this.DrawerOpened;
				(this.Activity as CommonFragmentScreen).DrawerClosed = this.DrawerClosed;
			}
				base.OnCreateOptionsMenu(menu, inflater);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.RefreshItem:
					// The fetch is started through RunOnUiThread.
					this.Activity.RunOnUiThread(async () => await this.RefreshEvents());
					return true;

				case Resource.Id.FilterItem:
                    // The filter dialog opens only once sports are loaded and receives the current
                    // selection.
                    if (myListItems != null && myListItems.Count > 0)
                     (this.Activity as IFilterableBySportTypes).ShowFilterRequested(myListItems.Values.ToArray(),this.selectedIds);
                    return true;
            }

			return base.OnOptionsItemSelected (item);
		}
        private void DrawerOpened()
        {
            this.refreshMenuItem.SetVisible(false);
            this.filterMenuItem.SetVisible(false);
        }

        private void DrawerClosed()
        {
            this.refreshMenuItem.SetVisible(true);
            this.filterMenuItem.SetVisible(true);
        }
    }
}
