/*
 * Keeps a live event screen in step with cached, refreshed and pushed data: the cached event is
 * loaded first, then a network refresh follows, while WebSocket snapshot messages are merged as
 * they arrive. These paths share currentEvent, eventId and liveSnapshot, and snapshot updates are
 * serialized through snapshotSemaphore.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;

namespace GUIAndroid.Screens
{
	public partial class LanleZaEventValuesFragment : LiveFragment
	{
		protected override async Task LoadCachedEvent()
		{
			try
			{
				const string key = "BetsEventDetailsObject";
				// The cutoff passed with the shared cache key is 300 seconds before now.
				var expiration = DateTime.UtcNow.AddSeconds(-300);
				var sportEvent = await CachingManager.GetData<SportEvent>(key, expiration);

				// On a null result or an exception, currentEvent keeps its previous value.
				if (sportEvent != null)
					currentEvent = sportEvent;
			}
			catch (Exception exc)
			{
				Console.WriteLine(string.Format("Exception {0} with Trace Stack {1}!", exc.Message, exc.StackTrace));
			}

			// Placed after the try/catch, so the timestamp is cleared even when loading failed.
			this.dataTimestamp = null;
		}

		protected override async void OnRefreshRequested()
		{
			if (this.refresher.Clickable)
			{
				await this.refreshEvents();
			}
			// Cleared in every case, so the pull-to-refresh spinner stops even when no refresh
			// ran.
			this.refresher.Refreshing = false;
		}

		public override async void OnResume()
		{
			base.OnResume();
			this.SetAnalyticsScreen("LiveEvent");

			var checkoutIntentFilters = new IntentFilter();
			checkoutIntentFilters.AddAction("Core.BL.Managers.CartManager.CartUpdatedFromBetslip");
			checkoutIntentFilters.AddAction("Core.BL.Managers.CartManager.CartClearedFromBetslip");
			checkoutIntentFilters.AddAction("PLACEHOLDER_CART_ACTION");
			LocalBroadcastManager.GetInstance(Android.App.Application.Context).RegisterReceiver(checkoutResultReceiver, checkoutIntentFilters);
			CartManager.LiveCartChanged += CartManager_LiveCartChanged;
			UpdateNumBetsCart();

			// The setting is stored as a string with a default of "1"; int.Parse throws if it is
			// not a number.
			this.dataAutorefreshInterval = int.Parse(PreferenceManager.GetDefaultSharedPreferences(this.Context).GetString("LanleZaEventValuesFragment_SharedPreference_DataAutorefreshPeriodKey", "1"));

			if (this.Activity != null)
			{
				(this.Activity as CommonFragmentScreen).DrawerOpened = onDrawerOpened;
				(this.Activity as CommonFragmentScreen).DrawerClosed = onDrawerClosed;
			}

			this.eventValuesView.Enabled = true;
			await this.LoadCachedEvent();

			// The cache key is not tied to an event, so a cached event is shown only when its Id
			// matches the event on this screen.
			if (this.currentEvent != null && this.currentEvent.Id == this.eventId)
			{
				this.BindEventHeader(this.currentEvent);
				await this.BindEventValues(this.currentEvent);
			}

			await this.refreshEvents();
		}

		protected override async void OnWebSocketMessageReceived(BetsManager.WebSocketMessageReceivedEventArgs e)
		{
			if (e.Error != null)
				return;

			if (e.WebSocketMessageArgs.SocketType != Core.DL.WebSocketType.Snapshot)
				return;

			// Messages are dropped until a snapshot exists.
			if (this.liveSnapshot == null)
				return;

			try
			{
				// Handlers are async void and can overlap, so the wait lets only one merge run at
				// a time.
				await this.snapshotSemaphore.WaitAsync();

				bool hasChanges = false;

				List<Task> tasks = new List<Task>();

				if (e.Mains != null)
				{
					if (e.Mains.ContainsKey(this.eventId))
					{
						hasChanges = true;

						// Main and extra coefficients for this event are compared on the thread
						// pool in parallel.
						tasks.Add(Task.Run(() => BetsManager.DetermineChanges(currentEvent.MainCoefficients, e.Mains[this.eventId])));
					}
				}

				if (e.Extras != null)
				{
					if (e.Extras.ContainsKey(this.eventId))
					{
						hasChanges = true;

						tasks.Add(Task.Run(() => BetsManager.DetermineChanges(currentEvent.ExtraCoefficients, e.Extras[this.eventId])));
					}
				}

				if (hasChanges)
				{
					await Task.WhenAll(tasks);
				}

				// The snapshot takes every message, but event data is searched again only when
				// this event changed.
				await this.liveSnapshot.ApplyWebSocketChanges(e);

				if (hasChanges)
					await this.FindEventDataInSnapshot();
			}
			finally
			{
				this.snapshotSemaphore.Release();
			}
		}
	}
}
