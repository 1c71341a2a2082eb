/*
 * Shows live championships for the sports picked by the caller as an expandable list, and reports
 * a tapped event id through LiveEventSelected. On resume it first fills the list from the cached
 * sports map, then requests fresh live events; each reply replaces the inherited cache, stamps
 * dataTimestamp and rebuilds the list from the selected sports only. The inherited autorefresh
 * timer repeats that request on a countdown, and a separate per-view timer keeps redrawing the
 * list. On stop the cache is written back, but only when a network reply arrived since the last
 * cache load.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core;
using Core.BL.Managers;
using fastJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics;
using Core.DL;
using Android.Runtime;

namespace GUIAndroid.Screens
{
    public partial class LiveEventSelectFragment : LiveFragment
    {
        private const string SELECTED_SPORTS_BUNDLE_KEY = "SELECTED_SPORTS";

        /// <summary>
        /// Starts as an empty lambda, so a child click with no host subscribed still invokes
        /// safely.
        /// </summary>
        public Action<long> LiveEventSelected = (id) => { };

        private ExpandableListView ExpandableListView;
        private LanleZaChampionshipsExpandableListAdapter ExpandableListViewAdapter;
        private long[] selectedSports;
        private System.Timers.Timer listRedrawTimer;

        public static LiveEventSelectFragment NewInstance(long[] selectedSports)
        {
            var f = new LiveEventSelectFragment();
            f.Arguments = new Bundle();
            // A null selection becomes an empty array, so the Contains checks below never see null
            // from arguments and simply match no sport.
            f.Arguments.PutLongArray(SELECTED_SPORTS_BUNDLE_KEY, selectedSports ?? new long[] { });

            return f;
        }

        public LiveEventSelectFragment()
            : base()
        {
            autorefreshTimer.Elapsed += autorefreshTimer_Elapsed;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            return inflater.Inflate(Resource.Layout.live_chooser_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // A saved state bundle, when present, takes priority over the creation arguments.
            if (savedInstanceState != null)
                selectedSports = savedInstanceState.GetLongArray(SELECTED_SPORTS_BUNDLE_KEY);
            else
                selectedSports = this.Arguments.GetLongArray(SELECTED_SPORTS_BUNDLE_KEY);

            ExpandableListView = view.FindViewById<ExpandableListView>(Resource.Id.lvLiveChooser);
            ExpandableListViewAdapter = new LanleZaChampionshipsExpandableListAdapter(this.Context,
                    new Dictionary<long, Championship>());

            ExpandableListView.ChildClick += ExpandableListView_ChildClick;

            // This view-scoped timer ticks every second only to redraw the list while visible; it is
            // separate from the inherited autorefreshTimer field that drives the countdown.
            listRedrawTimer = new System.Timers.Timer()
            {
                Interval = 1000,
                Enabled = true
            };
            // Elapsed runs on a pool thread and may fire after the fragment is detached, so a null
            // Activity skips the tick before marshalling to the UI thread.
            listRedrawTimer.Elapsed += delegate
            {
                var activity = Activity;
                if (activity == null)
                    return;
                activity.RunOnUiThread(delegate
                {
                    if (isVisible)
                        ExpandableListViewAdapter.NotifyDataSetChanged();
                });
            };


            ExpandableListView.SetAdapter(ExpandableListViewAdapter);
        }

        /// <summary>
        /// Persists the cache under the upcoming-bets key with its own timestamp; with no timestamp
        /// nothing is written.
        /// </summary>
        private async Task saveData()
        {
            try
            {
                if (dataTimestamp.HasValue)
                    await CachingManager.PutData<Dictionary<long, SportType>>(cache, General.GetString(Resource.String.key_upcomingbets), dataTimestamp.Value);
            }
            catch (Exception e)
            {
                LogAnalyticsException(e);
            }
        }

        private async Task prepareData()
        {
            var upcoming = new Dictionary<long, Championship>();

            try
            {
                // Asks only for cached data newer than a cutoff five minutes before now; a null
                // result starts an empty cache and leaves the list untouched.
                var data = await CachingManager.GetData<Dictionary<long, SportType>>(General.GetString(Resource.String.key_upcomingbets), DateTime.UtcNow.AddSeconds(-300));
                if (data != null)
                {
                    cache = data;
                    // Championships of unselected sports stay in cache but are not shown; any
                    // exception here, including a repeated championship id, empties the cache and
                    // is only logged.
                    foreach (var sport in cache.Values)
                        if (selectedSports.Contains(sport.Id))
                            foreach (var instance in sport.Championships.Values)
                                upcoming.Add(instance.Id, instance);
                    ExpandableListViewAdapter.SetData(upcoming);

                    ExpandableListViewAdapter.NotifyDataSetChanged();
                }
                else
                {
                    cache = new Dictionary<long, SportType>();
                }
            }
            catch (Exception e)
            {
                cache = new Dictionary<long, SportType>();
                LogAnalyticsException(e);
            }
            // Clearing the timestamp means data just loaded from cache is not written back on
            // stop; only OnEventsReceived sets it again.
            dataTimestamp = null;
        }

        private void autorefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {


            // The progress counter rises on every tick, hidden or not, but is only compared while
            // visible. With dataAutorefreshInterval at 30, the tick that lifts it to 31 resets it
            // to 0 and refreshes; a counter already past the interval refreshes on the first
            // visible tick.
            if (Activity != null)
                Activity.RunOnUiThread(async delegate
                {
                    autorefreshProgress++;
                    if (isVisible)
                    {
                        AdjustAutorefreshProgress();
                        if (autorefreshProgress > dataAutorefreshInterval)
                        {
                            autorefreshProgress = 0;
                            Core.Logging.Log("AUTOREFRESH");
                            await refreshEvents();
                        }
                    }
                });
        }

        public override async void OnResume()
        {
            base.OnResume();

            await prepareData();
            // Groups are expanded only when the cache load produced sports; the network refresh
            // follows in either case.
            if (cache.Count > 0)
            {
                for (int i = 0; i < ExpandableListViewAdapter.GroupCount; i++)
                {
                    ExpandableListView.ExpandGroup(i);
                }
            }
            await refreshEvents();
        }

        public override async void OnStop()
        {
            base.OnStop();
            await saveData();
        }

        public override void OnDestroyView()
        {
            if (listRedrawTimer != null)
            {
                listRedrawTimer.Stop();
                listRedrawTimer.Dispose();
                listRedrawTimer = null;
            }
            base.OnDestroyView();
        }

        /// <summary>
        /// The listed event of this id, null when the list holds none; the host opens it.
        /// </summary>
        public SportEvent GetEvent(long eventId)
        {
            // Searches every cached sport, not only the selected ones, so an event from an
            // unselected sport is still found.
            return cache.Values.SelectMany(s => s.Championships.Values).SelectMany(c => c.Events.Values).FirstOrDefault(e => e.Id == eventId);
        }

        public void OnEventsReceived(BetsManager.GetSportsCompletedEventArgs res)
        {
            var activity = Activity as SlidingMenuActivity;

            if (res.Error != null)
            {
                // On error the current list and cache are left as they were.
                activity.ShowErrorDetails(Resource.String.error_nointernet, res.Error, null);
                return;
            }

            activity.HideErrorDetails();

            {
                cache = res.Reply;
                // Stamping here is what lets saveData persist this reply on the next stop.
                dataTimestamp = DateTime.UtcNow;

                var champs = new Dictionary<long, Championship>();
                foreach (var sport in res.Reply.Values)
                {
                    if (selectedSports.Contains(sport.Id))
                        foreach (var instance in sport.Championships.Values)
                        {
                            champs.Add(instance.Id, instance);
                        }
                }

                ExpandableListViewAdapter.SetData(champs);

                ExpandableListViewAdapter.NotifyDataSetChanged();

                // Expansion is redone after each reply because SetData can replace the groups.
                for (int i = 0; i < ExpandableListViewAdapter.GroupCount; i++)
                {
                    ExpandableListView.ExpandGroup(i);
                }

                // An empty result for the selected sports shows a not-updated hint rather than an
                // empty list alone.
                if (champs.Count < 1)
                    activity.ShowHint(Resource.String.conn_outcomesnotupdated);
                else
                    activity.HideHint();
            }
        }

        public async Task refreshEvents()
        {
            try
            {
                var activity = Activity as SlidingMenuActivity;
                // When this returns true, no new request is started by this call.
                if (activity.ClearAsyncOperations())
                    return;

                var cts = new CancellationTokenSource();
                CancellationToken token;
                // Registering the token source with the activity lets the activity cancel this
                // request; the countdown stops so the timer cannot trigger a second refresh while
                // this one is pending.
                activity.AddCts(cts);
                token = cts.Token;
                stopAutorefreshCountdown();
                activity.AdjustRefreshMenuItem();

                try
                {

                    var res = await BetsManager.GetLiveEventsTaskAsync(token, LanguageMapper.CurrentLanguage);
                    // The fragment may have been detached during the await; the finally block
                    // still unlocks the refresh item.
                    if (Activity == null)
                        return;

                    // A cancelled source is left to the activity; only a completed request
                    // deregisters its own.
                    if (!token.IsCancellationRequested)
                        activity.RemoveCts(cts);
                    activity.AdjustRefreshMenuItem();
                    // When hidden, the reply is dropped and the countdown is not restarted.
                    if (!isVisible)
                        return;

                    if (!token.IsCancellationRequested)
                        OnEventsReceived(res);
                    startAutorefreshCountdown();
                    if (res.Error == null)
                    {
                        // After a successful load the refresh item stays locked for three seconds;
                        // finally unlocks it even if the delay or anything before it throws.
                        LockRefreshItem(true);
                        await Task.Delay(3000);
                    }
                }
                finally
                {
                    LockRefreshItem(false);
                }
            }
            catch (Exception e)
            {
                LogAnalyticsException(e);
            }
        }


        private void ExpandableListView_ChildClick(object sender, Android.Widget.ExpandableListView.ChildClickEventArgs e)
        {


            // e.Id is the child row id supplied by the adapter and is forwarded unchanged as the
            // event id.
            Core.Logging.Log("EXPANDABLE", e.Id);

            LiveEventSelected(e.Id);
        }

    }
}
