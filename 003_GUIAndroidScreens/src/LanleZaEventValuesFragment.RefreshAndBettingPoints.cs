/*
 * Keeps one live event's detail screen current. Each OnFragmentResponse tick advances a shared
 * autorefresh counter, and once the counter passes dataAutorefreshInterval while the screen is
 * visible, refreshEvents runs. OnRefresh fetches changes for eventId only, passes them to
 * OnEventsReceived, and locks the refresh item for three seconds after a successful fetch. Its
 * cancellation sources go into ctsList so pending requests can be cancelled. RefreshEvent finds
 * the event in the received changes and redraws it, or finishes the activity.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;

using Google.Analytics.Tracking;

using XamDroid.ExpandableRecyclerView;

using Core.BL;
using Core.BL.Enums;
using Core.BL.Interfaces.ListItems;
using Core.BL.Interfaces.ListWrappers;
using Core.BL.Managers;
using Core.DL;
using Core.Logging;
using Core.UI.Controls;
using Core.UI.UIEventArgs;
using Core.Utils;

using Android.Support.V4.App;
using Android.Support.V7.Widget;

using DataHolders.Comparers;
using GUIAndroid.DataHolders;
using GUIAndroid.RecyclerViewAdapters;
using GUIAndroid.Utils;


namespace GUIAndroid.Screens
{
    public partial class LanleZaEventValuesFragment
        : LiveFragment
    {
        #region RefreshableFragment methods

        public async override void OnFragmentResponse()
        {
            // The counter grows on every tick, even while hidden, so a screen that comes back
            // after a long gap can refresh on its first visible tick. With an interval of 30, the
            // refresh fires on the 31st tick after a reset, because the check uses >, not >=.
            autorefreshProgress += 1;
            if(isVisible)
            {
                AdjustAutorefreshProgress();
                if(autorefreshProgress > dataAutorefreshInterval)
                {
                    autorefreshProgress = 0;

                    Log.d("Autorefresh (LanleZaEventValuesFragment)");

                    await refreshEvents();
                }
            }
        }

        protected override async Task OnRefresh()
        {
            // refresh event
            if(ClearAsyncOperations())
                return;
            CancellationTokenSource cts = new CancellationTokenSource();
            // The source is registered in ctsList so other code can cancel this fetch, and it is
            // removed below only when it was not cancelled.
            ctsList.Add(cts);
            CancellationToken ct = cts.Token;

            StopAutorefreshCountdown();
            AdjustRefreshMenuItem();

            try
            {
                // A modify date of 0 is sent when no payload has arrived yet; otherwise the
                // previous payload's date is sent.
                SportTypePayloadCompletedEventArgs newEventDetailsValuesCompleted =
                    await BetsManager.GetLiveEventsDetailedTaskAsync(
                        ct, eventDetailsCompleted == null ? 0 : eventDetailsCompleted.HttpModifyDate, new long[] { eventId }, LanguageMapper.CurrentLanguage);

                HideLoading();
                if(!ct.IsCancellationRequested)
                    ctsList.Remove(cts);
                AdjustRefreshMenuItem();

                // Returning here still runs the finally block, so the refresh item is unlocked.
                if(!isVisible)
                    return;

                if(!ct.IsCancellationRequested)
                    await OnEventsReceived(newEventDetailsValuesCompleted);

                ToggleWebsocketIfNecesary();

                // Stops the pull-to-refresh spinner.
                refresher.Refreshing = false;

                // lock the refresh item only if success
                if(newEventDetailsValuesCompleted.Error == null)
                {
                    LockRefreshItem(true);

                    // wait for three seconds before unlocking refresh item
                    try
                    {
                        // A cancelled token ends the three-second lock at once; the empty catch
                        // swallows the cancellation so the finally block unlocks normally.
                        if(!ct.IsCancellationRequested)
                            await Task.Delay(3000, ct);
                    }
                    catch(OperationCanceledException)
                    { }
                }
            }
            finally
            {
                // unlock the refresh item
                LockRefreshItem(false);
            }
        }

        #endregion

        #region event handling

        protected async override void bettingPointsButton_Click(object sender, EventArgs e)
        {
            // The autorefresh timer is stopped and the progress shown before the reload, so the
            // countdown or progress the finished reload leaves stays on screen.
            autorefreshTimer.Stop();
            (Activity as SlidingMenuActivity).SetSupportProgressBarIndeterminate(true);
            (Activity as SlidingMenuActivity).SetSupportProgressBarIndeterminateVisibility(true);
            await refreshEvents();
        }

        /// <summary>
        /// An async void wrapper, so refreshEvents can be started from code that cannot await it.
        /// </summary>
        private async void ReloadEvents()
        {
            await refreshEvents();
        }

        #endregion

        #region Child/parent methods

        /// <summary>
        /// Looks up the opened sport event in the received changes and redraws it, or closes the screen if it is gone.
        /// </summary>
        private async Task RefreshEvent()
        {
            if(eventDetailsCompleted == null)
                return;

            // Only new or modified items are searched, so an event that is missing from this
            // change set also closes the screen.
            SportEvent sportEvent = eventDetailsCompleted.NewOrModifiedItems.Values
                .SelectMany(sportType => sportType.ChampionshipList.Values)
                .SelectMany(championship => championship.SportEventList.Values)
                .FirstOrDefault(candidate => candidate.ID == eventId);

            // The view update is posted to the UI thread.
            if(sportEvent != null)
                Activity.RunOnUiThread(() => { UpdateView(sportEvent); });
            else
                Activity.Finish();
        }

        #endregion
    }
}
