/*
 * Runs a screen's periodic data refresh and shows its countdown in the support progress bar,
 * unless a websocket takes over refreshing. OnCreate builds the one-second timer, which must exist
 * before any start or stop call. ToggleWebsocketIfNecesary chooses between websocket mode and the
 * timed countdown, and a general settings change re-runs that choice. OnResume subscribes to the
 * static settings and websocket events, and OnPause removes them, closes the websocket and stops
 * the countdown.
 */
using System.Timers;

using Android.OS;

using Core.BL.Managers;
using Core.DL;


namespace GUIAndroid.Screens
{
    public class AutorefreshActivity : SlidingMenuActivity
    {
        /// <summary>
        /// Ticks every second once enabled; only StartAutorefreshCountdown and
        /// StopAutorefreshCountdown switch it on and off.
        /// </summary>
        protected Timer autorefreshTimer;
        protected int autorefreshProgress;
        /// <summary>
        /// Value autorefreshProgress is reset to when the countdown stops; 10 unless a subclass
        /// changes it.
        /// </summary>
        protected int dataAutorefreshInterval = 10;


        public AutorefreshActivity()
            : base()
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Start and stop both dereference this timer, so they must not run before OnCreate.
            autorefreshTimer = new Timer();
            autorefreshTimer.Interval = 1000;
        }

        protected virtual void InitializeWebsocket() { }
        protected virtual void CloseWebsocket() { }

        protected void StopAutorefreshCountdown()
        {
            //init completed, stop autorefreh countdown
            autorefreshTimer.Enabled = false;
            // With an active websocket the bar shows the indeterminate spinner instead, so it is
            // left untouched here.
            if (BaseSource.IsLanleZaWsActive == false)
            {
                SetSupportProgressBarVisibility(false);
                autorefreshProgress = dataAutorefreshInterval;
                // 10000 is the top of the Android window progress scale, so the hidden bar is left
                // full.
                SetSupportProgress(10000);
            }
        }

        protected void StartAutorefreshCountdown()
        {
            autorefreshTimer.Enabled = true;
            if (!BaseSource.IsLanleZaWsActive)
            {
                SetSupportProgressBarVisibility(true);
                // Restarts the countdown from an empty bar.
                autorefreshProgress = 0;
                SetSupportProgressBarIndeterminate(false);
                SetSupportProgress(autorefreshProgress);
            }
        }

        protected void ToggleWebsocketIfNecesary()
        {
            //if broadcast is to be poling, initialize websocket
            if (SettingsManager.IsSettingEnabled(global::d.a(9910)))
            {
                // A live websocket delivers data itself, so only the indeterminate indicator is
                // shown and the timer is not started.
                if (BaseSource.IsLanleZaWsActive)
                {
                    SetSupportProgressBarIndeterminateVisibility(true);
                    SetSupportProgressBarIndeterminate(true);
                }
                else
                {
                    // Skips a second connection attempt while one is being restored; the countdown
                    // still runs as a fallback either way.
                    if (!BaseSource.IsLanleZaWsRestoring)
                    {
                        InitializeWebsocket();
                    }
                    StartAutorefreshCountdown();
                }
            }
            else
            { // broadcast websocket disabled, start autorefresh
                StartAutorefreshCountdown();
            }
        }

        protected virtual void OnWsClosed(object sender, WebSocketType args) { }
        protected virtual void OnWsEstabilished(object sender, WebSocketType args) { }
        protected virtual void OnWsMessage(BetsManager.WebSocketMessageReceivedEventArgs args) { }

        /// <summary>
        /// Removals mirror OnResume; these are static events, so leaving them would keep firing
        /// handlers on a paused activity and hold it in memory.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            SettingsManager.GeneralSettingsChangedEvent -= OnSettingsChanged;
            BetsManager.WebSocketMessageReceivedEvent -= OnWsMessage;
            BaseSource.WebSocketConnectionSetEvent -= OnWsEstabilished;
            BaseSource.WebSocketConnectionLostEvent -= OnWsClosed;
            //close websocket
            CloseWebsocket();
            //stop autorefresh
            StopAutorefreshCountdown();
        }

        protected override void OnResume()
        {
            base.OnResume();
            SettingsManager.GeneralSettingsChangedEvent += OnSettingsChanged;
            BetsManager.WebSocketMessageReceivedEvent += OnWsMessage;
            BaseSource.WebSocketConnectionSetEvent += OnWsEstabilished;
            BaseSource.WebSocketConnectionLostEvent += OnWsClosed;
        }

        /// <summary>
        /// The settings argument is ignored; any general settings change re-evaluates the websocket
        /// and countdown choice.
        /// </summary>
        protected void OnSettingsChanged(SettingsManager.GeneralSettings UserSettings)
        {
            ToggleWebsocketIfNecesary();
        }
    }
}
