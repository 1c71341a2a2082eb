/*
 * Shows a list of live sport types that the user can check, and reports the chosen IDs through
 * SportTypeSelected, either one tapped row or all checked rows via the OK button. On resume it
 * first fills the adapter from a cached dictionary and reapplies the remembered checks, then
 * fetches fresh data from the server. On stop it writes the cache back. A server fetch pauses the
 * autorefresh countdown, applies the reply only if the fragment is visible and the request was not
 * cancelled, and then restarts the countdown. Timer ticks move to the UI thread and start a new
 * fetch once autorefreshProgress passes dataAutorefreshInterval.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using System.Linq;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core;
using XamDroid.ExpandableRecyclerView;
using System.Timers;

namespace GUIAndroid.Screens
{
    public class LiveSportTypeSelectFragment : LiveFragment
    {
        /// <summary>
        /// Starts as a no-op lambda so it can be invoked with no subscriber attached.
        /// </summary>
        public Action<long[]> SportTypeSelected = types => { };


        Button okButton;
        ListView sportTypeList;
        SportTypesAdapter sportTypesAdapter;

        /// <summary>
        /// Checks to reapply after the cache reload in OnResume; set from saved state and on every
        /// selection change, and may be null.
        /// </summary>
        long[] lastSelectedIds;

        public LiveSportTypeSelectFragment()
        {
            // Subscribed in the constructor, so the handler is attached once per instance rather
            // than on every view creation.
            autorefreshTimer.Elapsed += handleAutorefreshTimerElapsed;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            view = inflater.Inflate(Resource.Layout.limitedliveviews_sportfilter, container, false);
            sportTypeList = view.FindViewById<ListView>(Resource.Id.SportTypeList);
            sportTypeList.ItemsCanFocus = false;
            sportTypeList.ItemClick += HandleItemClick;
            // The adapter starts empty; rows arrive from the cache or the server in OnResume.
            sportTypeList.Adapter = sportTypesAdapter = new SportTypesAdapter(Activity, new Dictionary<long, SportType>());
            sportTypesAdapter.ItemsSelectionChanged += handleItemsSelectionChanged;

            okButton = view.FindViewById<Button>(Resource.Id.ButtonOk);
            okButton.Click += (sender, e) =>
            {
                Logging.Log("SportFilter adapter selected IDs");

                SportTypeSelected(sportTypesAdapter.GetCheckedItemIds());
            };

            // With an empty adapter nothing is checked, so the OK button starts hidden.
            adjustOkButtonVisibility();

            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            Logging.Log("Saving SportIDs");
            base.OnSaveInstanceState(outState);

            // The same key is read back in OnActivityCreated.
            outState.PutLongArray("SelectedSportIds", sportTypesAdapter.GetCheckedItemIds());
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (savedInstanceState != null)
            {
                lastSelectedIds = savedInstanceState.GetLongArray("SelectedSportIds");
            }
        }

        public override async void OnResume()
        {
            base.OnResume();

            // Awaited first so cached rows appear before the network call starts.
            await restoreDataAsync();

            // An empty cache (missing, too old or failed to load) leaves the adapter untouched.
            if (cache.Count > 0)
            {
                sportTypesAdapter.SetData(cache);
                ((BaseAdapter)sportTypesAdapter).NotifyDataSetChanged();
                sportTypesAdapter.SetCheckedItemIds(lastSelectedIds);
                adjustOkButtonVisibility();
            }
            await fetchFromServerAsync();
        }

        protected async override void HandleRefresh(object sender, EventArgs e)
        {
            // While the refresh item is locked after a successful fetch, a pull only stops the
            // spinner.
            if (refresher.Clickable)
                await fetchFromServerAsync();
            refresher.Refreshing = false;
        }
        
        public override async void OnStop()
        {
            base.OnStop();

            await backupDataAsync();
        }
       
        async Task restoreDataAsync()
        {
            Dictionary<long, SportType> cache;
            try
            {
                // Passes a cutoff 300 seconds before now along with the key.
                cache = await CachingManager.GetData<Dictionary<long, SportType>>("SportFilterCache",
                    DateTime.UtcNow.AddSeconds(-300));
                this.cache =
                    (cache != null) ? cache : new Dictionary<long, SportType>();
            }
            catch (Exception e)
            {
                this.cache = new Dictionary<long, SportType>();
                LogAnalyticsException(e);
            }
            // Clearing the timestamp makes backupDataAsync write nothing until dataTimestamp is
            // set again.
            dataTimestamp = null;
        }

        async Task backupDataAsync()
        {
            try
            {
                if (dataTimestamp.HasValue)
                {
                    await CachingManager.PutData(cache, "SportFilterCache", dataTimestamp.Value);
                }
            }
            catch (Exception e)
            {
                LogAnalyticsException(e);
            }
        }

        async Task fetchFromServerAsync()
        {
            try
            {
                SlidingMenuActivity activity = Activity as SlidingMenuActivity;

                // A fetch runs only when ClearAsyncOperations returns false; otherwise the method
                // does nothing.
                if (!activity.ClearAsyncOperations())
                {
                    CancellationTokenSource cts = new CancellationTokenSource();

                    activity.AddCts(cts);
                    stopAutorefreshCountdown();
                    activity.AdjustRefreshMenuItem();

                    try
                    {
                        BetsManager.GetSportsCompletedEventArgs newData =
                            await BetsManager.GetLiveSportsTaskAsync(cts.Token, LanguageMapper.CurrentLanguage);

                        // A cancelled token is not removed here.
                        if (!cts.Token.IsCancellationRequested)
                        {
                            activity.RemoveCts(cts);
                        }
                        activity.AdjustRefreshMenuItem();

                        // If the fragment is hidden, the reply is dropped and the countdown stays
                        // stopped.
                        if (isVisible)
                        {
                            if (!cts.Token.IsCancellationRequested)
                            {
                                OnSportTypesReceived(newData);
                            }
                            startAutorefreshCountdown();

                            refresher.Refreshing = false;

                            // After a successful reply the refresh item stays locked for 3000 ms
                            // before finally unlocks it; after an error it unlocks at once.
                            if (newData.Error == null)
                            {
                                LockRefreshItem(true);
                                await Task.Delay(3000);
                            }
                        }
                    }
                    finally
                    {
                        // Also runs when the fetch throws, so the lock is released before the
                        // outer catch logs the exception.
                        LockRefreshItem(false);
                    }

                    activity = null;
                    cts = null; 
                }
            }
            catch (Exception e)
            {
                // Any exception, including one caused by Activity not being a SlidingMenuActivity,
                // is only logged.
                LogAnalyticsException(e);
            }
        }

        public void OnSportTypesReceived(BetsManager.GetSportsCompletedEventArgs res)
        {
            SlidingMenuActivity activity = Activity as SlidingMenuActivity;
            Dictionary<long, SportType> data;
            long[] selected;

            if (res.Error == null)
            {
                activity.HideErrorDetails();
                data = res.Reply;
                // An empty reply still clears earlier errors and then shows the no-sports message.
                if (res.Reply.Count < 1)
                    activity.ShowErrorDetails(Resource.String.no_sports_for_live, "", null);
            }
            else
            {
                activity.ShowErrorDetails(Resource.String.oops_something_went_wrong, res.Error, null);
                data = new Dictionary<long, SportType>();
            }

            // The checks are captured before SetData and reapplied after it, so a refresh does not
            // drop what the user had checked.
            selected = sportTypesAdapter.GetCheckedItemIds();
            sportTypesAdapter.SetData(data);
            sportTypesAdapter.SetCheckedItemIds(selected);
            ((BaseAdapter)sportTypesAdapter).NotifyDataSetChanged();

            // Runs after the new data is set, so it reflects the checks that are left.
            adjustOkButtonVisibility();
        }
        
        private void handleAutorefreshTimerElapsed(object sender, ElapsedEventArgs e)
        {
            var activity = Activity;
            if (activity == null)
                return;

            // Timer Elapsed is raised off the UI thread, so the tick is posted to the UI thread;
            // the null check covers a detached fragment.
            activity.RunOnUiThread(handleAutorefreshTick);
        }

        async void handleAutorefreshTick()
        {
            // The counter grows even while hidden, so with an interval of 30, a fragment that
            // becomes visible at progress 31 fetches on its next tick.
            autorefreshProgress = autorefreshProgress + 1;
            if (isVisible)
            {
                AdjustAutorefreshProgress();
                if (autorefreshProgress > dataAutorefreshInterval)
                {
                    autorefreshProgress = 0;
                    Logging.Log("Autorefreshing sport types");

                    await fetchFromServerAsync();
                }
            }
        }

        void HandleItemClick(object s, AdapterView.ItemClickEventArgs e)
        {
            Logging.Log("SportFilter item clicked {0}", e.Id);
            // A row tap skips the checkbox selection and reports just that row's ID.
            SportTypeSelected(new long[] { e.Id });
        }

        void handleItemsSelectionChanged(object o)
        {
            // Remembered here so the checks survive the next OnResume reload.
            lastSelectedIds = sportTypesAdapter.GetCheckedItemIds();
            adjustOkButtonVisibility();
        }

        void adjustOkButtonVisibility()
        {
            // Hidden (Gone) when nothing is checked, so an empty selection can't be confirmed.
            okButton.Visibility = sportTypesAdapter.GetCheckedItemIds().Count() > 0 ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
