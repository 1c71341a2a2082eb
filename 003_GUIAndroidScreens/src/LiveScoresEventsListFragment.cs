using System;
using Android.App;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core;
using Core.DL;
using GUIAndroid.Screens;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace GUIAndroid.Screens {

    [Activity(Label = "", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LiveScoresEventsListFragment : AutoRefreshableFragment {
		public const string TAG = "LiveScoresEventsListFragment";


        // dictionary containing bet types as SportType entities at their root 
        // levels (ie without their championships) in the order in which they are received 
        // from the scores API
        Dictionary<long, SportType> payloadData = new Dictionary<long, SportType>();
        // dictionary containing the championships in the order they are to be displayed
        Dictionary<long, Championship> existingData = new Dictionary<long, Championship>();
        // UTC time at which data was last retrieved from the service;
        // null once data has been read from the cache
        DateTime? lastRefreshed = null;
        // the payload accumulating the live scores received from the service
        SportTypePayloadCompletedEventArgs payload;

        // the ids of the sports selected in the filter;
        // all sport types are shown if this is null
        long[] ids = null;
        // the ids of the sports present in the last received data
        long[] sportsToShowIds = null;
        // the list of championships that will be collapsed 
        // because this is their initial state on the first screen visit; 
        // the user can change this initial stat for example by expanding 
        // championships by default
        List<long> championshipsToCollapseByDefault = new List<long>();
        // the expandable list adapter instance
        LiveScoresExpandableListAdapter listAdapter;
        // the UI element that will show the list of live events
        ExpandableListView listView;
        // filter option item in the action bar
        IMenuItem filterMenuItem;
        // expand all option item in the action bar
        IMenuItem expandMenuItem;
        // collapse all option item in the action bar
        IMenuItem selectFilterMenuItem;
        // period for which cached data is valid, in seconds
        const long EVENTS_SAMPLING_PERIOD = 300; // 5 minutes

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            return inflater.Inflate(Resource.Layout.livescores_eventslist_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // call base
            base.OnViewCreated(view, savedInstanceState);

            // set let the activity know about saved state
            if (savedInstanceState != null)
            {
                // restore the filter unless it has already been set
                if (ids == null)
                    ids = savedInstanceState.GetLongArray("ids");

                // restore other states
                this.sportsToShowIds = savedInstanceState.GetLongArray("this.sportsToShowIds");
                // The saved array is copied into a new list so that later Add and Remove calls can
                // change it.
                long[] intermediateChampionshipsToCollapseByDefault = savedInstanceState.GetLongArray("championshipsToCollapseByDefault");
                if (intermediateChampionshipsToCollapseByDefault == null)
                    championshipsToCollapseByDefault = new List<long>();
                else
                    championshipsToCollapseByDefault = intermediateChampionshipsToCollapseByDefault.ToList(); //create a copy
            }
            else
            {
                championshipsToCollapseByDefault = new List<long>();
            }

            // get the expandable list view's control
            listView = view.FindViewById<ExpandableListView>(Resource.Id.livescoresSportsEventsList);

            // create the expandable list view's adapter
            listAdapter = new LiveScoresExpandableListAdapter(this.Activity, existingData);

            // attack the adapter
            listView.SetAdapter(listAdapter);

            // show the autorefresh progress
            (Activity as SlidingMenuActivity).SetSupportProgress(autorefreshProgress);

            // create the payload that accumulates the live scores
            payload = new SportTypePayloadCompletedEventArgs(null, 0, null);

            // listen for hide/show events
            listView.GroupExpand += OnGroupExpand;
            listView.GroupCollapse += OnGroupCollapse;

            // apply the recycler listener for optimization by view reuse
            listView.SetRecyclerListener(new ChampionshipsExpandableListAdapter.RecyclerListener());

            // start autorefresh
            StartAutorefreshCountdown();

            // The preference is stored as a string, so parsing it throws if the stored value is
            // not an integer; "60" is used when nothing is stored.
            dataAutorefreshInterval = Int32.Parse(PreferenceManager.GetDefaultSharedPreferences(this.Context).GetString("live_data_refresh_value", "60"));
        }

        protected async override void HandleRefresh(object sender, EventArgs e)
        {
            // refresh only while the refresher is not clickable
            if (refresher.Clickable == false)
            {
                // async refresh
                await refreshScores();
            }

            // set refreshing to false
            refresher.Refreshing = false;
        }

        protected void OnGroupExpand(object sender, ExpandableListView.GroupExpandEventArgs e)
        {
            // remove from list of groups to auto-collapse
            // once the user has chosen to expand them
            championshipsToCollapseByDefault.Remove(existingData.ElementAt(e.GroupPosition).Key);
        }

        protected void OnGroupCollapse(object sender, ExpandableListView.GroupCollapseEventArgs e)
        {
            // add to list of groups to auto-collapse
            // to ensure that they are collapsed upon return to this screen
            championshipsToCollapseByDefault.Add(existingData.ElementAt(e.GroupPosition).Key);
        }

        // add an event handler for when automated data refresh periods elapse
        protected override void OnAutorefresh(object sender, System.Timers.ElapsedEventArgs args)
        {
            var activity = Activity;
            if (activity == null)
                return;

            activity.RunOnUiThread(async () =>
            {
                // advance the autorefresh progress
                autorefreshProgress++;

                // The timer fires independently of the fragment lifecycle, so the activity can
                // already be detached when this runs on the UI thread.
                if (Activity != null)
                {
                    // show the autorefresh progress
                    (Activity as SlidingMenuActivity).SetSupportProgress(10000 * autorefreshProgress / dataAutorefreshInterval);

                    // once the refresh interval has elapsed, refresh the scores
                    if (autorefreshProgress > dataAutorefreshInterval)
                    {
                        // Progress is reset before awaiting the refresh so that ticks arriving
                        // during the request start a new countdown instead of triggering another
                        // refresh.
                        autorefreshProgress = 0;
                        await refreshScores();
                    }
                }
            });
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            // call the base method
            base.OnSaveInstanceState(outState);

            // saving expansion state
            if (championshipsToCollapseByDefault != null)
                outState.PutLongArray("championshipsToCollapseByDefault", championshipsToCollapseByDefault.ToArray());

            // saving display settings
            outState.PutLongArray("ids", ids);
            // The key string has to match the one used when restoring in OnViewCreated.
            outState.PutLongArray("this.sportsToShowIds", this.sportsToShowIds);
        }

        public override async void OnResume()
        {
            // call base
            base.OnResume();

            // set app analytics screen name
            SetAnalyticsScreen("/live_events_list");

            // read the cached data
            await fetchCachedData();

            // if there is cached data, reattach it to the adapter
            if (payloadData.Count > 0)
                FilterEvents();

            // show loading indicator
            ShowLoading();

            // now fetch the data
            await refreshScores();
        }

        // save the data in the cache when the screen stops
        public override async void OnStop()
        {
            // call base
            base.OnStop();

            // save data in cache
            await storeCachedData();
        }

        private async Task storeCachedData()
        {
            // lastRefreshed is null after a cache read, so data that only came from the cache is
            // never written back with a new timestamp, which would otherwise keep stale data
            // looking fresh.
            try
            {
                // if the data was retrieved from the service
                if (lastRefreshed.HasValue)
                {
                    // save data in cache
                    await CachingManager.PutData(payloadData, "LiveScoresPayload", lastRefreshed.Value);
                }
            }
            catch (Exception ex)
            {
                // log exception to analytics
                LogAnalyticsException(ex);
            }
        }

        private async Task fetchCachedData()
        {
            try
            {
                // read the cached data that is not older than the sampling period
                Dictionary<long, SportType> cachedData = await CachingManager.GetData<Dictionary<long, SportType>>("LiveScoresPayload", DateTime.UtcNow.AddSeconds(-EVENTS_SAMPLING_PERIOD));
                // A null result (nothing cached, or the cache older than the sampling period)
                // becomes an empty dictionary, so later code can always read Count without a null
                // check.
                payloadData = cachedData ?? new Dictionary<long, SportType>();
            }
            catch (Exception ex)
            {
                // On a cache read failure the screen starts empty, and the filter button stays
                // disabled until fresh data arrives.
                payloadData = new Dictionary<long, SportType>();

                // log exception to analytics
                LogAnalyticsException(ex);
            }

            // cached data has no retrieval time of its own
            lastRefreshed = null;
        }

        private bool FilterSportTypesById(Championship a)
        {
            // ids is never empty here: SetFilter and ApplyFilter turn an empty selection into
            // null, and FilterEvents only calls this when ids is not null.
            return ids.Contains(a.Parent.Id);
        }

        protected void LockFilterItem(bool doLock)
        {
            if (filterMenuItem != null)
            {
                // The filter stays disabled while there is no data, because the filter dialog is
                // built from the sports in payloadData.
                filterMenuItem.SetEnabled(!doLock && payloadData.Count > 0);
            }
        }

        public async Task refreshScores()
        {
            // The outer catch logs any failure so that an exception never escapes the async void
            // callers that await this method.
            try
            {
                // do not refresh if pending operations were cleared
                if (ClearAsyncOperations())
                    return;

                // cancellation source
                CancellationTokenSource cts = new CancellationTokenSource();

                // add this cancellation token to list of 
                // cancelled requests taken into account
                // when autorefreshing
                ctsList.Add(cts);

                // keep a reference to this cancellation token
                CancellationToken ct = cts.Token;

                // stop countdown until data
                // is loaded; it will be restarted 
                // when data has been refreshed
                StopAutorefreshCountdown();

                // hide refresh option during loading
                AdjustRefreshMenuItem();

                // lock the filter button
                LockFilterItem(true);

                // The finally block unlocks the refresh button even when the request throws, as
                // long as the activity is still attached.
                try
                {
                    // get events as of the last refresh dates and await the results
                    ScoresManager.GetScoresCompletedEventArgs result = await ScoresManager.GetLiveScoresTaskAsync(
                        ct, 
                        payload.HttpModifyDate,
                        LanguageMapper.CurrentLanguage);

                    // The request may finish after the fragment has been detached; returning here
                    // skips every UI update, and the finally block below then skips unlocking the
                    // refresh item.
                    if (Activity == null)
                        return;

                    // hide loading indicator
                    HideLoading();

                    // remove this token from the list of cancelled requests
                    // because it resulted in a response
                    if (!ct.IsCancellationRequested)
                    {
                        // The token is removed only for responses that were not cancelled;
                        // cancelled tokens stay in ctsList for ClearAsyncOperations to handle.
                        ctsList.Remove(cts);
                    }

                    // reset refresh to idle mode
                    AdjustRefreshMenuItem();

                    // if the operation was not cancelled
                    if (!ct.IsCancellationRequested)
                    {
                        // if request was successful
                        if (result.Error == null)
                        {
                            // retrieve the new modify date
                            payload.HttpModifyDate = result.HttpModifyDate;

                            // combine payload result with existing data
                            if (result.NewOrModifiedItems.Count + result.DeletedEventsIds.Count > 0)
                            {
                                // ApplyChanges merges new, modified and deleted items into the
                                // accumulating payload, and the whole merged set is then passed on
                                // as the current data.
                                await payload.ApplyChanges(result, null, false);

                                // update the UI
                                OnScoresReceived(payload.NewOrModifiedItems, result.Error);
                            }

                            // start autorefresh
                            StartAutorefreshCountdown();
                        }
                        // otherwise
                        else
                        {
                            // update UI with error
                            OnScoresReceived(null, result.Error);
                        }
                    }
                    // otherwise
                    else
                    {
                        // start autorefresh
                        StartAutorefreshCountdown();
                    }

                    // set refreshing to false
                    refresher.Refreshing = false;

                    // keep the refresh button locked for a short while
                    LockRefreshItem(true);

                    // unlock the filter button
                    LockFilterItem(false);

                    // This delay keeps the refresh item locked for 3 seconds after each completed
                    // request, until the finally block unlocks it.
                    await Task.Delay(3000);
                }
                finally
                {
                    // unlock the refresh button
                    if (Activity != null)
                        LockRefreshItem(false);
                }
            }
            catch (Exception ex)
            {
                // log exception to analytics
                LogAnalyticsException(ex);
            }
        }

        // method is called on UI thread by TG when events retrieval response is returned
        public void OnScoresReceived(Dictionary<long, SportType> res, CallError error)
        {
            // disable if the fragment is no longer attached
            if (Activity == null)
                return;

            // if no error retrieving data
            if (error == null)
            {
                // hide retry screen if showing
                (Activity as SlidingMenuActivity).HideErrorDetails();

                // keep the ids of the received sports
                sportsToShowIds = res.Keys.ToArray();

                // keep list of events
                payloadData = res;

                // remember when the data was retrieved
                lastRefreshed = DateTime.UtcNow;

                // launch the data filtering routine
                FilterEvents();
            }
                // show screen for error
            else
            {
                // discard the existing data
                payloadData.Clear();

                // show dialog that allows the user to retry the operation
                (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.hint_something_went_wrong, error, async () =>
                {
                    // Retrying goes through the same path as the first request, including
                    // ClearAsyncOperations and locking the menu items.
                    await refreshScores();
                });

                // hide existing adapter data
                listAdapter.SetData(new Dictionary<long, Championship>());

                // notify the adapter of changes
                listAdapter.NotifyDataSetChanged();

                // show no data hint
                (Activity as SlidingMenuActivity).ShowHint(Resource.String.msg_no_games_livescores);
            }
        }
    	
        public void FilterEvents()
        {
            // filter by sports
            if (ids == null)
            {
                // select all
                existingData = payloadData
                    .Values
                    .SelectMany(a => a.Championships.Values)
                    .ToDictionary(b => b.Id);
            }
            else
            {
                // select only those corresponding to the selected sports
                existingData = payloadData
                    .Values
                    .SelectMany(a => a.Championships.Values)
                    .Where(FilterSportTypesById)
                    .ToDictionary(b => b.Id);
            }

            // set the filter menu icon
            AdjustFilterMenuItem();

            // The two hints tell apart no live games at all from games that the current sport
            // filter hides.
            if (existingData.Count <= 0)
            {
                if (payloadData.Count <= 0)
                {
                    (Activity as SlidingMenuActivity).ShowHint(Resource.String.msg_no_games_livescores);
                } else
                {
                    (Activity as SlidingMenuActivity).ShowHint(Resource.String.msg_no_games_livescores_filter);
                }
            }
            else
            {
                (Activity as SlidingMenuActivity).HideHint();
            }
            // SetData must run before NotifyDataSetChanged and before the expand loop, or
            // GroupCount and the positions would still describe the old dictionary.
            listAdapter.SetData(existingData);

            // refresh the list with its new contents
            listAdapter.NotifyDataSetChanged();

            // expand the groups that were displaying by default
            for (int i = 0; i < listAdapter.GroupCount; ++i)
            {
                // The group index i is turned back into a championship id by position in
                // existingData; this holds only while the adapter was just given existingData, as
                // it was above.
                if (!championshipsToCollapseByDefault.Contains(existingData.ElementAt(i).Key))
                    listView.ExpandGroup(i);
            }
        }
        
        public void SetFilter(long[] selectedIds)
        {
            // if there are no items selected, show all
            if (selectedIds != null && selectedIds.Count() == 0)
                selectedIds = null;

            // set ids for valuation
            this.ids = selectedIds;

            // clear data from the local existing data
            existingData.Clear();

            // refresh the list if the adapter has already been created
            if (listAdapter != null)
            {
                // This only clears the list; FilterEvents has to run before it is filled again
                // with the new selection.
                listAdapter.NotifyDataSetChanged();
            }
        }
        
        public void ApplyFilter(long[] selectedIds)
        {
            // if there are no items selected, show all
            if (selectedIds != null && selectedIds.Count() == 0)
                selectedIds = null;

            // set ids for valuation
            this.ids = selectedIds;

            // augment the champioships up
            FilterEvents();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // process the request
            switch (item.ItemId)
            {
                case Resource.Id.action_filter_scores:
                    var checkableItems = Activity as IFilterableBySportTypes;
                    checkableItems.ShowFilterRequested(payloadData.Values.ToArray(), this.ids);
                    return true;

                case Resource.Id.action_refresh_scores:
                    Activity.RunOnUiThread(async () =>
                    {
                        // refresh the scores
                        await refreshScores();
                    });
                    return true;

                case Resource.Id.action_select_sports_scores:
                    // Collapsing each group raises GroupCollapse, which marks every championship
                    // to stay collapsed the next time the list is filled.
                    for (int i = 0; i < listAdapter.GroupCount; ++i)
                    {
                        listView.CollapseGroup(i);
                    }
                    return true;

                case Resource.Id.action_expand_scores:
                    // Expanding each group raises GroupExpand, which removes the championships
                    // from the collapse-by-default list.
                    for (int i = 0; i < listAdapter.GroupCount; ++i)
                    {
                        listView.ExpandGroup(i);
                    }
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // inflate the menu for this search screen
            inflater.Inflate(Resource.Menu.refreshevents_menu, menu);

            // create the action bar filter menu
            filterMenuItem = menu.FindItem(Resource.Id.action_filter_scores);

            // disable filtering until data is available
            filterMenuItem.SetEnabled(false);

            // create the action bar refresh menu
            refreshMenuItem = menu.FindItem(Resource.Id.action_refresh_scores);

            // create the expand all menu
            expandMenuItem = menu.FindItem(Resource.Id.action_expand_scores);

            // create the select via collapse all
            selectFilterMenuItem = menu.FindItem(Resource.Id.action_select_sports_scores);

            // set filter menu icon
            AdjustFilterMenuItem();

            // set refresh menu status
            AdjustRefreshMenuItem();

            // hide the menu options while the drawer is open
            (Activity as CommonFragmentScreen).DrawerOpened = () =>
            {
                // These handlers use the menu items captured when the menu was created; they are
                // replaced whenever the menu is inflated again.
                refreshMenuItem.SetVisible(false);
                filterMenuItem.SetVisible(false);
            };
            (Activity as CommonFragmentScreen).DrawerClosed = () =>
            {
                refreshMenuItem.SetVisible(true);
                filterMenuItem.SetVisible(true);
            };

            // call the base method
            base.OnCreateOptionsMenu(menu, inflater);
        }

        private void AdjustFilterMenuItem()
        {
            // if no sport is selected, all the results are shown
            if (filterMenuItem != null)
            {
                // The icon shows whether a sport filter is active; a null ids means all sports are
                // shown.
                if (ids == null)
                {
                    filterMenuItem.SetIcon(Resource.Drawable.nav_bar_desactivate_filter);
                }
                else
                {
                    filterMenuItem.SetIcon(Resource.Drawable.nav_bar_activate_filter);
                }
            }
        }
    }
}
