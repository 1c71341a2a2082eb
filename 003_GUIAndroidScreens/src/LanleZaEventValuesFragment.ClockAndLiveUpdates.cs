/*
 * Keeps the live event header of the fragment current: the match clock, scores, team names, begin
 * time and comment line. OnResume subscribes to cart changes, registers the local broadcast
 * receiver and starts the clock, and OnPause undoes the subscription and registration, so the two
 * must stay paired. OnStop then cancels xg and closes any open quick bet confirmation. Web socket
 * messages, cart changes and event updates that arrive on other threads are posted through
 * Activity.RunOnUiThread before views are touched. Most values come from the hosting
 * LanleZaEventValuesScreen's SportEvent, and the clock text is derived from its minute, start time
 * stamp and the server time shift.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using XamDroid.ExpandableRecyclerView;

namespace GUIAndroid.Screens
{
    //////////////////////////////////////////////////////////////////
    public partial class LanleZaEventValuesFragment : LiveFragment
    {
        async Task StartClockAsync()
        {
            // Runs the check on a thread pool thread and posts the text update to the UI thread,
            // so the task completes once posting is done, not when the text has been set.
            await System.Threading.Tasks.Task.Run(() =>
            {
                // Returns without doing anything when the fragment is detached or hosted by
                // another activity type, since every following step casts Activity to
                // LanleZaEventValuesScreen.
                if ((Activity == null) || (!(Activity is LanleZaEventValuesScreen))) return;
                try
                {
                    ((LanleZaEventValuesScreen)Activity).RunOnUiThread(() => {
                        // Checked again because the activity can change between posting and the
                        // lambda running on the UI thread.
                        if (!(Activity is LanleZaEventValuesScreen)) return;

                        // Counting shows the minute, a line break and the localized minute label;
                        // other time types show TimeName, which the Clock branch below then
                        // replaces.
                        xy.Text = (((LanleZaEventValuesScreen)Activity).SportEvent.TimeType == Core.BL.SportEvent.TimeTypesEnum.Counting) ?
                        ((LanleZaEventValuesScreen)Activity).SportEvent.CurrentMinute.ToString() + Java.Lang.JavaSystem.GetProperty("line.separator") + this.GetString(GUIAndroid.Resource.String._min) : ((LanleZaEventValuesScreen)Activity).SportEvent.TimeName;

                        if (((LanleZaEventValuesScreen)Activity).SportEvent.TimeType == Core.BL.SportEvent.TimeTypesEnum.Clock)
                        {
                            DateTime Now = DateTime.Now;
                            // Once the local day differs from the start stamp's day, the clock
                            // stops: xg is cancelled and set to null so it is not cancelled twice,
                            // and the text is emptied.
                            if (Now.Day != ((LanleZaEventValuesScreen)Activity).SportEvent.StartTimeStamp.Day)
                            {
                                if (xg != null)
                                {
                                    xg.Cancel();
                                    xg = null;
                                }

                                xy.Text = "";
                                return;
                            }
                            Now = Now.AddMinutes(((LanleZaEventValuesScreen)Activity).SportEvent.CurrentMinute);
                            // Example: CurrentMinute 5, TimeShift 30, now 20:10:30 and start
                            // 20:00:00 give 20:15:30, minus 30 seconds is 20:15:00, minus start is
                            // 15 minutes 0 seconds, passed on as 15 and "00".
                            TimeSpan difference = (Now.AddSeconds(-Core.DAL.BetsManager.TimeShift) - ((LanleZaEventValuesScreen)Activity).SportEvent.StartTimeStamp);
                            // The minutes are truncated toward zero by the int cast, and Seconds
                            // is only the seconds component of the span, padded to two digits.
                            xy.Text = string.Format(this.GetString(GUIAndroid.Resource.String._time_minutes_seconds), (int)difference.TotalMinutes, difference.Seconds.ToString("00"));
                        }
                        });
                }
                catch { }
            });
        }

        public override async void OnResume()
        {
            base.OnResume();
            // Taken again on every resume so the fragment works with the activity's current event
            // object.
            SportEvent = (Activity as LanleZaEventValuesScreen).SportEvent;
            // Must stay matched by the removal in OnPause; without it the handler would keep
            // firing while the fragment is paused.
            Core.BL.Managers.CartManager.LiveCartChanged += HandleCartChanged;
            // Registered here and unregistered in OnPause, so the receiver is only active between
            // resume and pause; it takes the quick bet's result, progress and errors, which
            // CheckoutService sends.
            var checkoutFilter = new IntentFilter(Android.Net.ConnectivityManager.ConnectivityAction);
            // ConnectivityAction is in the filter too, so connectivity changes reach the same
            // receiver as the checkout actions.
            checkoutFilter.AddAction(ActionBroadcast.CONFIRMATION_REQUEST);
            checkoutFilter.AddAction(ActionBroadcast.CHECKOUT_MODULE_COMPLETED);
            checkoutFilter.AddAction(ActionBroadcast.ERROR_WHILE_CHECKOUT);
            Android.Support.V4.Content.LocalBroadcastManager.GetInstance(Android.App.Application.Context).RegisterReceiver(checkoutResultReceiver, checkoutFilter);
            // Started last, after the receiver is registered; OnResume is async void, so the
            // lifecycle does not wait for this clock update.
            await StartClockAsync();
        }

        private void HandleCartChanged()
        {
            // Cart changes can arrive on other threads; IsAdded skips them while the fragment is
            // detached and Activity may be null.
            if (IsAdded) Activity.RunOnUiThread(HandleCartChangedRun);
        }

        public override void OnPause()
        {
            base.OnPause();
            Core.BL.Managers.CartManager.LiveCartChanged -= HandleCartChanged;
            Android.Support.V4.Content.LocalBroadcastManager.GetInstance(Android.App.Application.Context).UnregisterReceiver(checkoutResultReceiver);
            xw.Enabled = false;
        }

        public override void OnStop()
        {
            // Cancels and clears xg and dismisses the confirmation before base.OnStop, so neither
            // outlives the visible fragment.
            if (xg != null)
            {
                xg.Cancel();
                xg = null;
            }

            if (quickBetConfirmation != null)
            {
                quickBetConfirmation.Dismiss();
                quickBetConfirmation = null;
            }
            base.OnStop();
        }

        protected override void OnWsMessage(Core.BL.Managers.BetsManager.WebSocketMessageReceivedEventArgs args)
        {
            // Every socket message is marshalled to the UI thread, where OnWsMessageRun handles
            // it.
            Activity.RunOnUiThread(() => OnWsMessageRun(args));
        }

        private void UpdateEventValues(Core.BL.SportEvent se)
        {
            // Returns when the view is not created yet or already destroyed, since every step
            // below looks views up in it.
            if (View == null) return;

            TextView LiveText = View.FindViewById<TextView>(Resource.Id.eventWidgetTitleLiveTextValue);
            LiveText.Visibility = se.IsOnline ? ViewStates.Visible : ViewStates.Gone;

            TextView BetsGameTimeName = View.FindViewById<TextView>(Resource.Id.eventWidgetTitleGameTimeTextValue);
            BetsGameTimeName.Text = se.TimeName;
            // Reads the shared preference with a default of true; the time name shows only if this
            // is set and TimeName is not blank.
            bool showTimeName = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(Context).GetBoolean("default_differentiate_activity_with_background", true);
            BetsGameTimeName.Visibility = ((!string.IsNullOrWhiteSpace(se.TimeName)) && showTimeName) ? ViewStates.Visible : ViewStates.Gone;

            TextView HomeText = View.FindViewById<TextView>(Resource.Id.eventWidgetTitleHomeTextValue);
            // Only the side named by CurrentGivesStatus gets the gives prefix; the other side
            // shows its plain name.
            if (se.CurrentGivesStatus == Core.BL.SportEvent.CurrentGivesStatusEnum.Home)
                HomeText.Text = GetString(GUIAndroid.Resource.String._liveEvent_bet_widget_gives) + se.Home;
            else HomeText.Text = se.Home;

            TextView AwayText = View.FindViewById<TextView>(Resource.Id.eventWidgetTitleAwayTextValue);
            if (se.CurrentGivesStatus == Core.BL.SportEvent.CurrentGivesStatusEnum.Away)
                AwayText.Text = GetString(GUIAndroid.Resource.String._liveEvent_bet_widget_gives) + se.Away;
            else AwayText.Text = se.Away;
            // Overrides the away text with the event name when both team names are blank, so
            // events without teams still show a title.
            if (string.IsNullOrWhiteSpace(se.Home) && string.IsNullOrWhiteSpace(se.Away))
                AwayText.Text = se.Name;

            TextView ScoreText = View.FindViewById<TextView>(Resource.Id.eventWidgetTitleScoreText);
            if (string.IsNullOrWhiteSpace(se.Score)) ScoreText.Visibility = ViewStates.Gone;
            else
            {
                ScoreText.Visibility = ViewStates.Visible;
                ScoreText.Text = se.Score;
                // Animates only on a real change: xf must be set and hold a different Score, and
                // the API level must be Honeycomb or later.
                if ((xf != null) && (xf.Score != se.Score) && (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Honeycomb))
                    betsEventScoreAnimator.Start();
            }

            TextView ScoreIntermediateText = View.FindViewById<TextView>(Resource.Id.eventWidgetTitleScoreIntermediateText);
            if (string.IsNullOrWhiteSpace(se.IntermediateScores)) ScoreIntermediateText.Visibility = ViewStates.Gone;
            else
            {
                ScoreIntermediateText.Visibility = ViewStates.Visible;
                ScoreIntermediateText.Text = string.Format(GetString(GUIAndroid.Resource.String._liveEvent_bet_widget_IntermediateScore), se.IntermediateScores);
                if ((xf != null) && (xf.IntermediateScores != se.IntermediateScores) && (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Honeycomb))
                    betsEventIntermediateScoreAnimator.Start();
            }

            TextView ScoreAdditText = View.FindViewById<TextView>(Resource.Id.eventWidgetTitleScoreOtherText);
            if (string.IsNullOrWhiteSpace(se.AdditionalScore)) ScoreAdditText.Visibility = ViewStates.Gone;
            else
            {
                ScoreAdditText.Visibility = ViewStates.Visible;
                ScoreAdditText.Text = se.AdditionalScore;
                if ((xf != null) && (xf.AdditionalScore != se.AdditionalScore) && (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Honeycomb))
                    eventAdditionalScoreAnimator.Start();
            }

            TextView ScoreZeroText = View.FindViewById<TextView>(Resource.Id.eventWidgetTitleScoreZeroGameText);
            // Visible when either the main or the intermediate score has text, hidden only when
            // both are blank.
            if (string.IsNullOrWhiteSpace(se.Score) && string.IsNullOrWhiteSpace(se.IntermediateScores))
                ScoreZeroText.Visibility = ViewStates.Gone;
            else ScoreZeroText.Visibility = ViewStates.Visible;

            TextView TimeText = View.FindViewById<TextView>(Resource.Id.eventWidgetTimeTextValue);
            // Passes the begin hour and minute, each padded to two digits, so a begin time of
            // 19:05 gives "19" and "05".
            TimeText.Text = string.Format(GetString(GUIAndroid.Resource.String._time_minutes_seconds), se.BeginTime.Hour.ToString("00"), se.BeginTime.Minute.ToString("00"));

            // Uses GetCurrentMintues so the text follows the time type; an empty result hides the
            // view.
            xy.Text = this.GetCurrentMintues(se);
            xy.Visibility = string.IsNullOrWhiteSpace(xy.Text) ? ViewStates.Gone : ViewStates.Visible;

            string parsedDateCommentandCahnnel = "";
            List<string> DateCommentandCahnnel = new List<string>();
            DateCommentandCahnnel.Add(se.Comment);
            DateCommentandCahnnel.Add(se.TvChannel);

            // Blank parts are dropped before joining, so a blank comment with channel "X" gives
            // just "X" with no leading bullet, and two blanks give an empty string that hides the
            // line.
            parsedDateCommentandCahnnel = string.Join(GetString(Resource.String._liveEvent_bet_widget_bullet), DateCommentandCahnnel.Where
                (s => !string.IsNullOrWhiteSpace(s)));

            if ((!string.IsNullOrWhiteSpace(parsedDateCommentandCahnnel)))
            {
                View.FindViewById<Android.Widget.TextView>(Resource.Id.eventWidgetTitleGameSubValue).Visibility = ViewStates.Visible;
                View.FindViewById<Android.Widget.TextView>(Resource.Id.eventWidgetTitleGameSubValue).Text = parsedDateCommentandCahnnel;
            }
            else View.FindViewById<Android.Widget.TextView>(Resource.Id.eventWidgetTitleGameSubValue).Visibility = ViewStates.Gone;

            // The additional time layout shows only for positive minutes; zero or negative hides
            // it.
            if (se.AdditionalTime > 0)
            {
                View.FindViewById(Resource.Id.eventWidgetTitleGameAdditionalLayout).Visibility = ViewStates.Visible;
                (View.FindViewById(Resource.Id.eventWidgetTitleGameAdditionalLayout).FindViewById(
                    Resource.Id.eventWidgetTitleGameAdditionalText) as Android.Widget.TextView).Text = string.Format(GetString(GUIAndroid.Resource.String._liveEvent_bet_widget_AdditionalTime),
                    se.AdditionalTime, GetString(GUIAndroid.Resource.String._min));
            }
            else
                View.FindViewById(Resource.Id.eventWidgetTitleGameAdditionalLayout).Visibility = ViewStates.Gone;
        }

        async Task UpdateEventValuesAsync(Core.BL.SportEvent se)
        {
            await Task.Run(() =>
            {
                // IsAdded is read on the background thread; the posted UpdateEventValues repeats
                // its own View null check on the UI thread.
                if (!IsAdded) return;
                try
                {

                    Activity.RunOnUiThread(() => UpdateEventValues(se));
                }
                catch { }
            });
        }

        protected override void OnWsClosed(object sender, Core.DL.WebSocketType args)
        {
            // Only the LiveBetBadges socket is handled; other socket types are ignored. Closing
            // and establishing run the same handler on the UI thread, guarded by IsAdded.
            if (args != Core.DL.WebSocketType.LiveBetBadges)
                return;

            Activity.RunOnUiThread(() =>
            {
                if (this.IsAdded) this.HandleHockeyAppUpdates();
            });
        }

        protected override void OnWsEstabilished(object sender, Core.DL.WebSocketType args)
        {
            if (args != Core.DL.WebSocketType.LiveBetBadges)
                return;

            Activity.RunOnUiThread(() =>
            {
                if (this.IsAdded)
                {
                    this.HandleHockeyAppUpdates();
                }
            });
        }

        protected override async void HandleRefresh(object sender, EventArgs e)
        {

            // base.HandleRefresh runs only after the reload by PrimaryId has completed.
            await LoadEvent(((LanleZaEventValuesScreen)Activity).SportEvent.PrimaryId);

            base.HandleRefresh(sender, e);
        }

        protected async void OnSnapshotNeeded(long ModifyDate)
        {
        }

        private string GetCurrentMintues(Core.BL.SportEvent se)
        {
            // NoCounting gives an empty string, Counting gives the minute directly followed by the
            // minute label, and any other type computes the elapsed time.
            switch (se.TimeType)
            {
                case Core.BL.SportEvent.TimeTypesEnum.NoCounting:
                    return "";
                case Core.BL.SportEvent.TimeTypesEnum.Counting:
                    return se.CurrentMinute + this.GetString(GUIAndroid.Resource.String._min);
                default:
                    DateTime now = se.StartTimeStamp;
                    // Year 1 means StartTimeStamp is still the default DateTime, so no clock is
                    // shown.
                    if (now.Year == 1) return "";
                    now = DateTime.Now;
                    now = now.AddMinutes(se.CurrentMinute);
                    // Same arithmetic as the running clock: local now plus CurrentMinute, minus
                    // TimeShift seconds, minus the start stamp.
                    TimeSpan difference = (now.AddSeconds(-Core.DAL.BetsManager.TimeShift) - se.StartTimeStamp);
                    return string.Format(this.GetString(GUIAndroid.Resource.String._time_minutes_seconds), (int)difference.TotalMinutes,
                        difference.Seconds.ToString("00"));
            }
        }

        protected List<XamDroid.ExpandableRecyclerView.IParentObject> FilterVisualGroups(List<XamDroid.ExpandableRecyclerView.IParentObject> containers)
        {
            if (Activity != null) {
                // Selected groups are ensured first so the check below reads a filled selection.
                EnsureSelectedVisualGroups();
                // With no selection every container is kept and the same list instance is returned
                // rather than a copy; a null Activity gives a new empty list.
                if ((((LanleZaEventValuesScreen)Activity).selectedVisualGroups != null) &&
                    (((LanleZaEventValuesScreen)Activity).selectedVisualGroups.Count() > 0))
                {
                    return containers.Where(compareGroups).ToList();
                }
                else return containers;
            }
            return new List<IParentObject>();
        }

        public async Task OnEventsReceived(Core.BL.SportTypePayloadCompletedEventArgs reply)
        {
            await System.Threading.Tasks.Task.Delay(0);
        }

        protected async Task FindEventDataInSnapshot()
        {
            await System.Threading.Tasks.Task.Delay(0);
        }
    }
}
