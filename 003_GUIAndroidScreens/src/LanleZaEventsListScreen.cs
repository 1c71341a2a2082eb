/*
 * Shows live sport events for the sport ids passed in the launching intent as an expandable list
 * of championships, each holding its events. refreshEvents fetches a snapshot from BetsManager,
 * and OnEventsReceived merges it into the single `data` object, filters it to the chosen sports
 * and rebinds the adapter. LiveTree websocket messages patch that same object, one at a time under
 * a semaphore. While the socket is closed an autorefresh countdown calls refreshEvents, and
 * opening the socket stops the countdown. A one-second timer redraws rows, and the ids of
 * collapsed groups are kept across refreshes and saved with the instance state.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Core;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Core.Utils;
using Serializer = Core.Serializer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// Because orientation, keyboard and screen-size changes are handled here, rotation does not
    /// recreate the activity, so fields such as `data` survive it; the saved bundle is used only
    /// when the activity is rebuilt for other reasons.
    /// </summary>
    [Activity(Label = "", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
	public class LanleZaEventsListScreen : AutorefreshActivity
    {
        private const long delayToRefreshInMiliseconds = 300;

        /// <summary>
        /// Sports to show; it filters the adapter's championships and is sent to both the snapshot
        /// request and the websocket subscription.
        /// </summary>
        private List<long> sportIds;
        /// <summary>
        /// Merged live state shared by snapshot refreshes and websocket updates; it stays null
        /// until the first error-free reply and is then replaced by nothing, only patched.
        /// </summary>
        private SportTypePayloadCompletedEventArgs data;
        private IMenuItem cart;
        private IMenuItem listSeparator;
        private IMenuItem expandAllMenuItem;
        private IMenuItem collapseAllMenuItem;
        /// <summary>
        /// Fires every second on a thread-pool thread to redraw list rows; enabled in OnResume and
        /// disabled in OnStop.
        /// </summary>
        private System.Timers.Timer timer;
        private LanleZaChampionshipsExpandableListAdapter adapter;
        private ExpandableListView expandableList;
        /// <summary>
        /// Despite the name, this holds the ids of groups the user collapsed: OnEventsReceived
        /// expands every group not in it. Ids are added on collapse and removed only by the Expand
        /// All and Collapse All menu items.
        /// </summary>
        private List<long> expandedGroupIds;
        /// <summary>
        /// One-slot semaphore so a websocket message's apply-and-render finishes before the next
        /// one starts, even though each runs as an async lambda that yields at its awaits.
        /// </summary>
        private SemaphoreSlim allowOneAtATimeSemaphore;

        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

            SetContentView(Resource.Layout.LanleZaEventsStreamFragment);

            if (bundle != null)
            {
                // A recreated activity takes both lists from the saved state; a fresh launch
                // requires a "sportIds" long array extra on the intent and starts with no
                // collapsed groups.
                sportIds = bundle.GetLongArray("sportIds").ToList();
                expandedGroupIds = bundle.GetLongArray("expandedGroupIds").ToList();
            }
            else
            {
                sportIds = Intent.GetLongArrayExtra("sportIds").ToList();
                expandedGroupIds = new List<long>();
            }

            // Starts with an empty dictionary; the real championships arrive through SetData once
            // the first reply is processed.
            adapter = new LanleZaChampionshipsExpandableListAdapter(this, new Dictionary<long, Championship>());

            expandableList = FindViewById<ExpandableListView>(Resource.Id.ExpandableList);
            expandableList.ChildClick += (a, b) =>
            {
                // Looks the championship up across all sports in `data`, not only the filtered
                // ones, matching the adapter's group id; the event is then matched by child id,
                // and a missing match on either step does nothing.
                Championship item = data.NewOrModifiedItems.Values.SelectMany(x => x.Championships.Values).Where(x => x.Id == adapter.GetGroupId(b.GroupPosition)).FirstOrDefault();
                if (item != null) {
                    SportEvent sportEvent = item.Events.Values.Where(x => x.Id == adapter.GetChildId(b.GroupPosition, b.ChildPosition)).FirstOrDefault();
                    if (sportEvent != null) {
                        Intent newIntent = new Intent(this, typeof(LanleZaEventValuesScreen));
                        // The event reaches the values screen as a binary-serialized extra, so it
                        // is a snapshot taken at click time.
                        newIntent.PutExtra(LanleZaEventValuesScreen.EXRTA_EVENT, Serializer.BinarySerializeObject(sportEvent));
                        this.StartActivity(newIntent);
                        this.OverridePendingTransition(Resource.Animation.activity_enter, Resource.Animation.activity_exit);
                    }
                }
            };
            // Recording the collapsed group keeps it collapsed when the next refresh re-expands
            // the others.
            expandableList.GroupCollapse += (a, b) =>
            {
                long groupId = adapter.GetGroupId(b.GroupPosition);
                if (!expandedGroupIds.Contains(groupId))
                    expandedGroupIds.Add(groupId);
            };

            SetSlidingMenuView(Resource.Layout.LanleZaEventsSlidingMenu);
            CreateSlidingMenu(Resource.String.drawer_live_title);

            SetSupportProgress(autorefreshProgress);
            AdjustGroupIndicatorPosition(expandableList);

            timer = new System.Timers.Timer();
            timer.Interval = 1000;
            timer.Elapsed += Timer_Elapsed;
            // Each tick of the inherited autorefresh timer advances the polling countdown in
            // OnAutorefreshCountDown.
            autorefreshTimer.Elapsed += Autorefresh_Elapsed;

            expandableList.SetAdapter(adapter);

            this.allowOneAtATimeSemaphore = new SemaphoreSlim(1);
		}
		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
            outState.PutLongArray("sportIds", sportIds.ToArray());
            outState.PutLongArray("expandedGroupIds", expandedGroupIds.ToArray());
		}

        private void AdjustCartItem()
        {
            if (cart != null)
            {
                // The action view may only be touched on the UI thread, so the update is posted
                // there; before the menu is created `cart` is null and the call does nothing.
                RunOnUiThread(AdjustCartItemOnUiThread);
            }
        }

        protected override async void OnResume()
        {
            base.OnResume();

            SetAnalyticsScreen("BetsLive");
            timer.Enabled = true;
            // Removing before adding keeps the handler attached once, however many times the
            // activity resumes.
            CartManager.LiveCartChanged -= AdjustCartItem;
            CartManager.LiveCartChanged += AdjustCartItem;
            AdjustCartItem();

            // The autorefresh interval comes from the shared preferences as a string, with "10"
            // when unset; int.Parse throws if the stored value is not a whole number.
            dataAutorefreshInterval = int.Parse(PreferenceManager.GetDefaultSharedPreferences(this).GetString("refresh_lanleza_rate_interval", "10"));

            await refreshEvents();
        }

        protected override async void HandleRefresh(object sender, EventArgs e)
		{
            // A pull-to-refresh only reloads while the refresher is clickable, but the spinner is
            // stopped in every case.
            if (refresher.Clickable)
            {
                await refreshEvents();
            }
            refresher.Refreshing = false;
		}

		protected override void CloseWebsocket()
		{
			BaseSource.CloseWebSocket (WebSocketType.LiveTree);
		}

		protected override void InitializeWebsocket()
		{
			// Subscribes to the LiveTree stream for the same sport ids the snapshot uses, so
			// pushed changes cover exactly the listed sports.
			BaseSource.InitializeWebSocket (WebSocketType.LiveTree, null, sportIds.ToArray());	
		}

        protected override void OnStop()
		{
			base.OnStop ();

            CartManager.LiveCartChanged -= AdjustCartItem;
            timer.Enabled = false;
		}

        /// <summary>
        /// Only the LiveTree socket matters here; closing it falls back to timed polling.
        /// </summary>
        protected override void OnWsClosed(object sender, WebSocketType args)
        {
			if (args == WebSocketType.LiveTree)
			{
				RunOnUiThread(OnClosedWebSocketInUIThread);
			}
        }

        protected override void OnWsEstabilished(object sender, WebSocketType args)
        {
            if(args == WebSocketType.LiveTree)
            {
                RunOnUiThread(OnOpenenedWebSocketInUIThread);
            }
        }

        protected override void OnWsMessage(BetsManager.WebSocketMessageReceivedEventArgs args)
        {
            // Runs on the UI thread because `data` and the adapter are changed there. Messages
            // with an error, for another socket type, or arriving before the first snapshot are
            // dropped.
            RunOnUiThread(async () =>
                          {
                              if (args.Error == null)
                              {
                                  if (String.Equals(args.WebSocketMessageArgs.SocketType, WebSocketType.LiveTree))
                                  {
                                      if (data != null)
                                      {
                                          await allowOneAtATimeSemaphore.WaitAsync();

                                          try
                                          {
                                              await data.ApplyWebSocketChanges(args);

                                              // `data` was already patched above, so passing true
                                              // keeps OnEventsReceived from merging the message a
                                              // second time.
                                              await OnEventsReceived(data, true);
                                          }
                                          finally
                                          {
                                              allowOneAtATimeSemaphore.Release();
                                          }
                                      }
                                  }
                              }
                          });
        }

		public async Task OnEventsReceived(SportTypePayloadCompletedEventArgs reply, bool IsWebsocketData = false)
        {
            // An error reply leaves `data` and the list unchanged and offers Retry, which repeats
            // refreshEvents.
            if (reply.Error != null)
			{
				ShowErrorDetails(Resource.String.msg_BetErrorTitle, reply.Error, Retry);
			}
			else
			{
                HideErrorDetails();

                // The first good reply becomes the shared state, and its change-needed event is
                // hooked once to fetch a full snapshot; the modify date it passes is not used.
                if (this.data == null)
                {
                    this.data = reply;

                    this.data.GetChangesNeededEvent += async (modifyDate) =>
                    {
                        await OnSnapshotNeeded(modifyDate);
                    };
                }
                else if (!IsWebsocketData)
                {
                    await this.data.ApplyChanges(reply);
                }

                // Keeps only sports in sportIds and flattens their championships keyed by id;
                // ToDictionary throws if two selected sports share a championship id.
                Dictionary<long, Championship> newModifiedChampionships = this.data.NewOrModifiedItems.Where(delegatePredicateSports).SelectMany(x => x.Value.Championships.Values).ToDictionary(x => x.Id);
                adapter.SetData(newModifiedChampionships);

                adapter.NotifyDataSetChanged();

                // Re-expands every group the user has not collapsed, since a rebind can otherwise
                // leave new groups closed. With groups of ids 5, 8 and 9 and collapsed ids {8},
                // groups 5 and 9 are expanded.
                for (int i = 0; i < adapter.GroupCount; i++)
                {
                    if (!expandedGroupIds.Contains(adapter.GetGroupId(i)))
                        expandableList.ExpandGroup(i);
                }

                // An empty filtered result shows the no-data hint instead of a blank list.
                if (newModifiedChampionships.Count < 1)
                    ShowHint(Resource.String.LSS_NoData);
                else
                    HideHint();
			}
        }

        protected async Task OnSnapshotNeeded(long ModifyDate)
        {
            try
            {
                // Uses the overload without a last-refresh value and no cancellation, so the full
                // state for the current language is requested.
                SportTypePayloadCompletedEventArgs snapshotData3 = await Core.BL.Managers.BetsManager.GetLiveEventsBySportTaskAsync(CancellationToken.None, sportIds.ToArray(), LanguageMapper.CurrentLanguage);

                // The reply is handled on the UI thread as a normal snapshot, so OnEventsReceived
                // merges it into `data`.
                RunOnUiThread(async () => await OnEventsReceived(snapshotData3));
            }
            catch (Exception e)
            {
                // Failures are recorded as an internal CallError with the message and stack trace,
                // and are not rethrown to the event that asked for the snapshot.
                new CallError(CallError.ErrorTypes.InternalError, context: "SportsListScreen2.OnSnapshotNeeded", description: e.Message + " - " + e.StackTrace);
            }
        }

        public async Task refreshEvents()
		{
            // The refresh runs only when ClearAsyncOperations returns false; its own token source
            // joins ctsList so it can be cancelled with the activity's other tasks.
            if (!ClearAsyncOperations())
            {
                CancellationTokenSource cts = new CancellationTokenSource();
                ctsList.Add(cts);

                CancellationToken cancelAllActivityTasks = cts.Token;

                StopAutorefreshCountdown();

                AdjustRefreshMenuItem();

                SportTypePayloadCompletedEventArgs snapshotData3 = null;

                // Zero is passed as the last refresh time, so the request carries no earlier
                // refresh time.
                int lastTimeAllEventsWereRefreshed = 0;

                try
                {
                    snapshotData3 = await Core.BL.Managers.BetsManager.GetLiveEventsBySportTaskAsync(cancelAllActivityTasks, sportIds.ToArray(), lastTimeAllEventsWereRefreshed, LanguageMapper.CurrentLanguage);

                    HideLoading();

                    // A token still in the list after this point means the request was cancelled.
                    if (!cancelAllActivityTasks.IsCancellationRequested)
                    {
                        ctsList.Remove(cts);
                    }

                    AdjustRefreshMenuItem();

                    // Once the screen is hidden the reply is dropped; the finally block still
                    // unlocks the refresh item.
                    if (!isVisible)
                        return;

                    if (!cancelAllActivityTasks.IsCancellationRequested)
                    {
                        // When state exists the snapshot is merged here and true is passed on, so
                        // OnEventsReceived only rebinds; on the first load OnEventsReceived stores
                        // the snapshot itself.
                        bool alreadyMerged = data != null;
                        if (alreadyMerged)
                        {
                            await data.ApplyChanges(snapshotData3, null);
                        }
                        await OnEventsReceived(snapshotData3, alreadyMerged);
                    }

                    ToggleWebsocketIfNecesary();
                    refresher.Refreshing = false;

                    // After an error-free refresh the refresh item stays locked for three seconds
                    // before the finally block unlocks it, which limits how often manual refreshes
                    // run.
                    if (snapshotData3.Error == null)
                    {
                        LockRefreshItem(true);
                        await Task.Delay(3000);
                    }
                }
                finally
                {
                    LockRefreshItem(false);
                }
            }
		}

        private async void Retry()
        {
            await refreshEvents();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.LanleZaEventsStreamMenu, menu);

            listSeparator = menu.FindItem(Resource.Id.ListSeparator);
            // The separator item is hidden; selecting it would only show the outrights toast.
            listSeparator.SetVisible(false);

            expandAllMenuItem = menu.FindItem(Resource.Id.ExpandAllMenuItem);
            collapseAllMenuItem = menu.FindItem(Resource.Id.CollapseAllMenuItem);
            refreshMenuItem = menu.FindItem(Resource.Id.RefreshListMenuItem);

            cart = menu.FindItem(Resource.Id.LiveCart);
            cart.SetActionView(Resource.Layout.MyCartRedIcon);
            var myCartView = (RelativeLayout)cart.ActionView;
            myCartView.FindViewById<ImageView>(Resource.Id.ItemCountImage).SetImageResource(Resource.Drawable.my_bet_count_live);
            // The cart uses a custom action view showing the live bet-count icon, and tapping it
            // opens the live cart checkout.
            myCartView.Click += cartEditClick;

            AdjustCartItem();
            AdjustRefreshMenuItem();

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.RefreshListMenuItem:
                    // Posted to the UI thread so the menu callback returns at once while the
                    // refresh runs.
                    RunOnUiThread(async () => await refreshEvents());
                    return true;
                case Resource.Id.ListSeparator:
                    Toast.MakeText(this, Resource.String.LanleZaViewModel_OutrightsLists, ToastLength.Long).Show();
                    return true;
                case Resource.Id.ExpandAllMenuItem:
                    Logging.Log("Expand All clicked");
                    for (int i = 0; i < adapter.GroupCount; i++)
                    {
                        expandableList.ExpandGroup(i);
                    }
                    // Clearing the list means later refreshes keep every group expanded.
                    expandedGroupIds.Clear();
                    return true;
                case Resource.Id.CollapseAllMenuItem:
                    Logging.Log("Collapse All clicked");
                    // Every current group id is recorded so later refreshes leave all of them
                    // collapsed.
                    expandedGroupIds.Clear();
                    for (int i = 0; i < adapter.GroupCount; i++)
                    {
                        expandedGroupIds.Add(adapter.GetGroupId(i));
                        expandableList.CollapseGroup(i);
                    }
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerOpened(sender, e);
            // The toolbar actions are hidden while the sliding menu is open.
            expandAllMenuItem.SetVisible(false);
            collapseAllMenuItem.SetVisible(false);
            refreshMenuItem.SetVisible(false);
            cart.SetVisible(false);
        }

        protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerClosed(sender, e);
            expandAllMenuItem.SetVisible(true);
            collapseAllMenuItem.SetVisible(true);
            refreshMenuItem.SetVisible(true);
            // The cart is not simply reshown; AdjustCartItem shows it only when the live cart has
            // items.
            AdjustCartItem();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers events arrive on a worker thread, so the redraw is posted to the UI
            // thread.
            RunOnUiThread(OnTimerElapsedInUIThread);
        }

        private void OnTimerElapsedInUIThread()
        {
            if (isVisible)
            {
                // Redraws the visible rows without changing the adapter's data.
                expandableList.InvalidateViews();
            }
        }

        private void OnClosedWebSocketInUIThread()
		{
            StartAutorefreshCountdown();
		}

		/// <summary>
		/// After a reconnect a full refresh catches up on changes missed while the socket was
		/// closed; then polling stops and an indeterminate progress shows that updates are pushed.
		/// </summary>
		private async void OnOpenenedWebSocketInUIThread()
		{
            await refreshEvents();

			autorefreshTimer.Stop();
			SetSupportProgressBarIndeterminate(true);
            SetSupportProgressBarIndeterminateVisibility(true);
		}

        private void AdjustCartItemOnUiThread()
        {
            var countText = ((RelativeLayout)cart.ActionView).FindViewById<TextView>(Resource.Id.ItemCountText);
            int count = CartManager.liveCart.Items.Count;
            countText.Text = count.ToString();
            // The cart icon is visible only while the live cart holds at least one item.
            if (CartManager.liveCart.Items.Count > 0)
            {
                cart.SetVisible(true);
            }
            else
            {
                cart.SetVisible(false);
            }
        }

		private void Autorefresh_Elapsed(object sender, ElapsedEventArgs e)
		{
			RunOnUiThread(OnAutorefreshCountDown);
		}

		private async void OnAutorefreshCountDown()
		{
            // The countdown counts timer ticks and keeps growing while the screen is hidden, but
            // only a visible screen updates progress or refreshes.
            autorefreshProgress += 1;
            if (isVisible)
            {
                // Progress is scaled to the 0–10000 range: with an interval of 10 and 5 ticks it
                // is 10000 * 5 / 10 = 5000.
                SetSupportProgress(10000 * autorefreshProgress / dataAutorefreshInterval);
                // The refresh fires when the count passes the interval, so with 10 it runs on the
                // 11th tick, and the count is reset only after the refresh completes.
                if (autorefreshProgress > dataAutorefreshInterval)
                {
                    await refreshEvents();
                    autorefreshProgress = 0;
                }
            }
		}

        private bool delegatePredicateSports(KeyValuePair<long, SportType> item)
        {
            // Filter for OnEventsReceived: keeps a sport only when its id was requested.
            return sportIds.Contains(item.Key);
        }

        private void cartEditClick(object sender, EventArgs e)
        {
            StartActivity(typeof(LiveCartEditCheckout));
            OverridePendingTransition(Resource.Animation.activity_enter, Resource.Animation.activity_exit);
        }
    }
}
