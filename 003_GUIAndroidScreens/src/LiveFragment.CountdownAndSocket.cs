/*
 * Drives the live screen's refresh state across the fragment lifecycle. On resume it subscribes to
 * websocket and settings events, reads the autorefresh interval from shared preferences and starts
 * a progress-bar countdown. On pause it closes the websocket, unsubscribes and stops the
 * countdown. Subclasses supply the websocket work through the empty virtual hooks.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Preferences;
using Android.Util;
using Android.Views;
using System.Text;

using Android.Support.V4.App;
using Android.Support.V7.App;

using Core.DL;
using Core.BL;
using Core.BL.Managers;

namespace GUIAndroid.Screens
{
	public class LiveFragment : AutoRefreshableFragment
	{
		protected const long CACHE_TIMEOUT = 300;
		protected DateTime? dataTimestamp = null;
		protected Dictionary<long, SportType> cache = new Dictionary<long, SportType>();
		protected bool isVisible = false;
		
		public LiveFragment()
		{
			
		}

		/// <summary>
		/// Scales the progress to the bar's 0–10000 range; progress 15 of interval 60 gives 150000
		/// / 60 = 2500. Multiplying first keeps integer division from truncating to 0.
		/// </summary>
		protected void AdjustAutorefreshProgress()
		{
			if (Activity != null) {
				(Activity as SlidingMenuActivity).SetSupportProgress (10000 * autorefreshProgress / dataAutorefreshInterval);
			}
		}

		protected void stopAutorefreshCountdown()
		{
			if (Activity != null) {
				(Activity as SlidingMenuActivity).SetSupportProgressBarVisibility (false);
			}
			autorefreshTimer.Enabled = false;
			// Leaves the counter at the full interval, so the bar reads complete (10000) rather
			// than resetting.
			autorefreshProgress = dataAutorefreshInterval;
			if (Activity != null) {
				(Activity as SlidingMenuActivity).SetSupportProgress (10000);
			}
		}

		protected void startAutorefreshCountdown()
		{
			if (Activity != null) {
				(Activity as SlidingMenuActivity).SetSupportProgressBarVisibility (true);
			}
			autorefreshTimer.Enabled = true;
			autorefreshProgress = 0;
			if (Activity != null) {
				(Activity as SlidingMenuActivity).SetSupportProgress (autorefreshProgress);
			}
		}

		public override void OnResume ()
		{					   
			base.OnResume ();

			// Each subscription here is removed in OnPause, so handlers don't stack up over
			// repeated resume cycles.
			BetsManager.WebSocketMessageReceivedEvent += OnWsMessage;
			BaseSource.WebSocketConnectionLostEvent += OnWsClosed;
			BaseSource.WebSocketConnectionSetEvent += OnWsEstabilished;
			SettingsManager.GeneralSettingsChangedEvent += OnSettingsChanged; 
			isVisible = true;
			// The preference is stored as a string and falls back to the resource default when
			// unset; int.Parse throws on non-numeric text.
			dataAutorefreshInterval = int.Parse (PreferenceManager.GetDefaultSharedPreferences (this.Context).GetString (GetString (Resource.String.settingsLanleZaAutorefreshingTimeout), GetString (Resource.String.settingsDefaultLanleZaAutorefreshingTimeout)));				 
			startAutorefreshCountdown ();
		}

		public override void OnPause ()
		{
			base.OnPause ();

			CloseWebsocket ();
			BetsManager.WebSocketMessageReceivedEvent -= OnWsMessage;
			BaseSource.WebSocketConnectionLostEvent -= OnWsClosed;
			BaseSource.WebSocketConnectionSetEvent -= OnWsEstabilished;
			isVisible = false;
			stopAutorefreshCountdown ();
			SettingsManager.GeneralSettingsChangedEvent -= OnSettingsChanged; 
		}

		protected void OnSettingsChanged (SettingsManager.GeneralSettings UserSettings)
		{
			ToggleWebsocketIfNecesary ();
		}

		protected virtual void InitializeWebsocket ()
		{

		}

		protected virtual void CloseWebsocket ()
		{

		}

		protected virtual void OnWsClosed (object sender, WebSocketType args)
		{			
		}

		protected virtual void OnWsEstabilished (object sender, WebSocketType args)
		{	
		}


		protected virtual void OnWsMessage (BetsManager.WebSocketMessageReceivedEventArgs args)
		{
		}		

		protected void ToggleWebsocketIfNecesary ()
		{
			// With real-time updating off, the socket is left alone and only the countdown path
			// runs.
			if (Core.BL.Managers.SettingsManager.IsSettingEnabled (SettingsManager.RT_UPDATING_ENABLED)) {
				if (BaseSource.IsLanleZaWsActive) {
					if (Activity != null && (Activity as SlidingMenuActivity) != null) {
						(Activity as SlidingMenuActivity).SetSupportProgressBarIndeterminate (true);	
						(Activity as SlidingMenuActivity).SetSupportProgressBarIndeterminateVisibility (true);
					}
					// An active socket replaces the timed refresh, so the countdown call below is
					// skipped.
					return;
				}
				// Skips opening a second socket while one is being restored.
				if (!BaseSource.IsLanleZaWsRestoring) {
					InitializeWebsocket ();
				}
			}
			StartAutorefreshCountdown ();
		}
	}
}
