/*
 * Shows the live sport types as a list. The user can tick several rows and open the events screen
 * for all of them, or tap one row to open it alone. On resume it first shows a cached dictionary,
 * then fetches fresh data through BetsManager. The reply replaces the adapter data and is
 * time-stamped so that OnStop can write it back to the cache. The inherited autorefresh timer
 * advances a progress bar and starts another fetch once the interval has passed. The ticked ids
 * live in one field, copied from the adapter and kept in the instance bundle. The cart badge
 * follows CartManager's live-cart event, which is subscribed on resume and dropped on stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using Core;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using XamDroid.ExpandableRecyclerView;
using Timer = System.Timers.Timer;

namespace GUIAndroid.Screens
{
	[Activity(Label = "", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class LanleZaSportTypesScreen : AutorefreshActivity
	{
		/// <summary>
		/// The dictionary is replaced as a whole on each load or reply and is never merged.
		/// </summary>
		Dictionary<long, SportType> sportTypes;
		/// <summary>
		/// Holds the time of the last server reply, and null after a cache load, so SaveData only
		/// writes data that came from the server.
		/// </summary>
		DateTime? sportTypesTimestamp;

		/// <summary>
		/// Given in seconds, this serves as the default refresh interval, the preference fallback
		/// and the cache cutoff.
		/// </summary>
		const int AUTOREFRESH_INTERVAL = 300;

		Button openDetails;
		ListView lvSportTypes;

		SportTypesAdapter adapter;

		/// <summary>
		/// Starts empty so that Count and ToArray work before anything is ticked.
		/// </summary>
		long[] selectedSportTypesIds = new long[0];

		IMenuItem miSelectAll;
		IMenuItem miDeselectAll;
		IMenuItem miCart;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.LanleZaSportTypesScreen);

			dataAutorefreshInterval = AUTOREFRESH_INTERVAL;

			CreateSlidingMenu(Resource.String.LanleZaSportTypesTitle);
			SetSlidingMenuView(Resource.Layout.MenuItems);
			SetSupportProgress(autorefreshProgress);

			openDetails = FindViewById<Button>(Resource.Id.openDetails);
			openDetails.Visibility = ViewStates.Gone;
			openDetails.Click += OpenDetails;

			lvSportTypes = FindViewById<ListView>(Resource.Id.lvSportTypes);
			lvSportTypes.ItemClick += lvSportTypes_ItemClick;

			// Keeps focusable row children from taking focus, so row clicks reach ItemClick.
			lvSportTypes.ItemsCanFocus = false;

			// Starts empty; OnResume or a server reply fills it.
			adapter = new SportTypesAdapter(this, new Dictionary<long, SportType>());
			adapter.ItemsSelectionChanged += Adapter_ItemsSelectionChanged;
			lvSportTypes.Adapter = adapter;

			autorefreshTimer.Elapsed += AutorefreshTimer_Elapsed;

			if (bundle != null)
			{
				// Restores the saved selection; later reads of adapter.GetCheckedItemIds overwrite
				// this field.
				selectedSportTypesIds = bundle.GetLongArray("selectedSportTypes");
			}
		}


		protected override void OnSaveInstanceState(Bundle outState)
		{
			Logging.Log("On save instance state");
			base.OnSaveInstanceState(outState);
			outState.PutLongArray("selectedSportTypes", selectedSportTypesIds.ToArray());
		}

		async Task LoadFromCache()
		{
			try
			{
				// Passes a cutoff of now minus AUTOREFRESH_INTERVAL, for example 300 s before now,
				// with the runtime type name as the key.
				sportTypes = await CachingManager.GetData<Dictionary<long, SportType>>(GetType().Name, DateTime.UtcNow.AddSeconds(-AUTOREFRESH_INTERVAL));
				if (sportTypes == null)
				{
					sportTypes = new Dictionary<long, SportType>();
				}
			}
			catch(Exception ex)
			{
				sportTypes = new Dictionary<long, SportType>();
				LogAnalyticsException(ex);
			}

			// Marks the data as not fresh, so OnStop will not cache it again under a new stamp.
			sportTypesTimestamp = null;
		}

		protected override async void OnResume()
		{
			Logging.Log("On resume");

			base.OnResume();

			HighlightItem(MenuItemId.LanleZa);
			SetAnalyticsScreen(AnalyticsConstants.LiveSportTypesScreen);

			// Removing the handler before adding it keeps repeated resumes from subscribing twice.
			CartManager.LiveCartChanged -= OnCartChanged;
			CartManager.LiveCartChanged += OnCartChanged;
			OnCartChanged();

			// The preference is stored as a string; values below 30 are raised, so "10" becomes
			// 30.
			dataAutorefreshInterval = int.Parse(PreferenceManager.GetDefaultSharedPreferences(this).GetString("autorefresh", AUTOREFRESH_INTERVAL.ToString()));
			if (dataAutorefreshInterval < 30)
				dataAutorefreshInterval = 30;

			await LoadFromCache();
			// Cached data is shown at once only when it is non-empty, and the fetch below runs in
			// every case.
			if (sportTypes.Count > 0)
			{
				UpdateOpenDetailsButton();
				adapter.SetData(sportTypes);
				adapter.NotifyDataSetChanged();
			}

			await refreshSportTypes();
		}

		protected override async void HandleRefresh(object sender, EventArgs e)
		{
			// Fetches only when the refresher is not clickable, but always stops its spinner.
			if (!refresher.Clickable)
				await refreshSportTypes();

			refresher.Refreshing = false;
		}

		protected override async void OnStop()
		{
			base.OnStop();

			CartManager.LiveCartChanged -= OnCartChanged;

			await SaveData();
		}

		async Task SaveData()
		{
			try
			{
				// The fields are copied before the await so the write uses the values from the
				// moment of the call.
				var sportTypes = this.sportTypes;
				var sportTypesTimestamp = this.sportTypesTimestamp;
				if (sportTypesTimestamp != null)
				{
					await CachingManager.PutData(sportTypes, GetType().Name, sportTypesTimestamp.Value);
				}
			}
			catch(Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		public async Task refreshSportTypes()
		{
			CancellationToken ct;
			CancellationTokenSource cts;
			BetsManager.GetSportsCompletedEventArgs eventArgs;

			try
			{
				// The selection is captured before the adapter data can be replaced.
				selectedSportTypesIds = adapter.GetCheckedItemIds();

				if (ClearAsyncOperations())
					return;

				// Each fetch registers its token source in the inherited ctsList.
				cts = new CancellationTokenSource();
				ctsList.Add(cts);
				ct = cts.Token;
				StopAutorefreshCountdown();
				AdjustRefreshMenuItem();

				try
				{
					eventArgs = await BetsManager.GetLiveSportsTaskAsync(ct, LanguageMapper.CurrentLanguage);
					HideLoading();
					// Removes the source only when it was not cancelled.
					if (!ct.IsCancellationRequested)
						ctsList.Remove(cts);
					AdjustRefreshMenuItem();

					// Leaves without touching views once the screen is hidden; the finally block
					// still unlocks the refresh item.
					if (!isVisible)
						return;

					if (!ct.IsCancellationRequested)
					{
						// Replies from cancelled fetches are dropped.
						OnSportTypesReceived(eventArgs.Reply, eventArgs.Error);
					}

					if (isVisible)
						StartAutorefreshCountdown();

					refresher.Refreshing = false;

					// After a success the refresh item stays locked for 3000 ms before finally
					// unlocks it; after an error it unlocks at once.
					if(eventArgs.Error == null)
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
			catch(Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		public void OnSportTypesReceived(Dictionary<long,SportType> res, CallError error)
		{
			// The reply is stamped even on error, so SaveData will then cache the empty
			// dictionary.
			sportTypesTimestamp = DateTime.UtcNow;

			if (error != null)
			{
				ShowErrorDetails(Resource.String.VwCouldNotGetSportTypes, error, RetrySportTypes);
				// On error the list is emptied rather than keeping the old rows.
				sportTypes = new Dictionary<long, SportType>();
			}
			else
			{
				HideErrorDetails();
				sportTypes = res;

				if (res.Count < 1)
				{
					ShowHint(Resource.String.VwNoSportTypesFound);
				}
				else
				{
					HideHint();
				}
			}

			UpdateOpenDetailsButton();
			adapter.SetData(sportTypes);
			adapter.NotifyDataSetChanged();
		}

		async void RetrySportTypes()
		{
			await refreshSportTypes();
		}

		void Adapter_ItemsSelectionChanged(object obj)
		{
			UpdateOpenDetailsButton();
		}

		void UpdateOpenDetailsButton()
		{
			// This also keeps selectedSportTypesIds in step with the adapter's checked rows.
			var ids = adapter.GetCheckedItemIds();
			selectedSportTypesIds = ids;
			// Animate needs Honeycomb or later, so older versions only get the visibility switch
			// below.
			if ((int)Android.OS.Build.VERSION.SdkInt >= (int)BuildVersionCodes.Honeycomb)
			{
				openDetails.Animate()
					.Alpha(selectedSportTypesIds.Count() > 0 ? 1 : 0)
					.SetDuration(250)
					.Start();
			}

			openDetails.Visibility = selectedSportTypesIds.Count() > 0 ? ViewStates.Visible : ViewStates.Gone;
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.LiveTopMenu, menu);
			refreshMenuItem = menu.FindItem(Resource.Id.miRefresh);
			miSelectAll = menu.FindItem(Resource.Id.miSelectAll);
			miDeselectAll = menu.FindItem(Resource.Id.miDeselectAll);
			miCart = menu.FindItem(Resource.Id.miCart);
			// A custom action view lets the item show a count, and its own Click opens the cart.
			miCart.SetActionView(Resource.Layout.CommonCartMenuItem);
			var actionView = (RelativeLayout)miCart.ActionView;
			actionView.FindViewById<ImageView>(Resource.Id.ivCartIcon).SetImageResource(Resource.Drawable.web_shoppingcart_blacktransparent);
			actionView.Click += MiCartClick;
			// OnResume may run before the menu exists, when miCart is still null, so the count is
			// synced again here.
			OnCartChanged();
			AdjustRefreshMenuItem();
			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch(item.ItemId)
			{
				case Resource.Id.miRefresh:
					Logging.Log(AnalyticsConstants.ButtonRefresh);
					RunOnUiThread(async () => await refreshSportTypes());
					return true;
				case Resource.Id.miSelectAllItems:
					Toast.MakeText(this, "TODO: Select all", ToastLength.Long).Show();
					return true;
				case Resource.Id.miDeselectAll:
					Logging.Log(AnalyticsConstants.ButtonDeselectAll);
					// Notifying the adapter redraws the checkboxes, then the button follows the
					// new selection.
					adapter.DeselectAllItems();
					adapter.NotifyDataSetChanged();
					UpdateOpenDetailsButton();
					return true;
				case Resource.Id.miSelectAll:
					Logging.Log(AnalyticsConstants.ButtonSelectAll);
					adapter.SelectAllItems();
					adapter.NotifyDataSetChanged();
					UpdateOpenDetailsButton();
					return true;
			}

			return base.OnOptionsItemSelected(item);

		}

		void OpenDetails(object send, EventArgs e)
		{
			var intent = new Intent(this, typeof(LanleZaEventsListScreen));
			// Passes every ticked id, whereas a row tap passes only one.
			intent.PutExtra(GlobalConstants.SportTypeIdsExtraName, selectedSportTypesIds);
			StartActivity(intent);
			OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_out_left);
		}

		void lvSportTypes_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			long[] clicked = new long[1];
			var intent = new Intent(this, typeof(LanleZaEventsListScreen));
			// The adapter's row id serves as the sport type id.
			clicked[0] = e.Id;
			intent.PutExtra(GlobalConstants.SportTypeIdsExtraName, clicked);
			StartActivity(intent);
			OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_out_left);
		}


		void AutorefreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Timer events arrive off the UI thread, so each tick is forwarded to the
			// parameterless overload on the UI thread.
			RunOnUiThread(AutorefreshTimer_Elapsed);
		}

		async void AutorefreshTimer_Elapsed()
		{
			// Counts even while hidden; the bar shows ProgressEnd times the progress divided by
			// the interval, so 150 of 300 gives half.
			autorefreshProgress++;
			if (!isVisible)
				return;

			SetSupportProgress(Window.ProgressEnd * autorefreshProgress / dataAutorefreshInterval);

			// The refresh starts only once the count exceeds the interval, for example at 301 of
			// 300, and the count then resets.
			if (autorefreshProgress <= dataAutorefreshInterval)
				return;

			autorefreshProgress = 0;

			Logging.Log(AnalyticsConstants.Autorefresh);
			await refreshSportTypes();
		}

		void UpdateCartItemCount()
		{
			var actionView = (RelativeLayout)miCart.ActionView;
			var cartItems = actionView.FindViewById<TextView>(Resource.Id.tvCountCommonCartItems);
			// The cart item is visible only while the live cart holds items.
			var count = CartManager.liveCart.Items.Count;
			cartItems.Text = count.ToString();
			if (CartManager.liveCart.Items.Count > 0)
			{
				miCart.SetVisible(true);
			}
			else
			{
				miCart.SetVisible(false);
			}
		}

		void MiCartClick(object sender, EventArgs e)
		{
			Logging.Log("Click cart from LIVE Menu");
			StartActivity(typeof(LiveCartEditCheckout));
			OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_out_left);
		}

		void OnCartChanged()
		{
			// Does nothing before the menu exists; the event may arrive off the UI thread, so the
			// update is marshalled.
			if (miCart != null)
				RunOnUiThread(UpdateCartItemCount);
		}

		protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerOpened(sender, e);
			// Action items are hidden while the drawer is open.
			refreshMenuItem.SetVisible(false);
			miSelectAll.SetVisible(false);
			miDeselectAll.SetVisible(false);
			miCart.SetVisible(false);
		}

		protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
		{
			base.OnDrawerClosed(sender, e);
			refreshMenuItem.SetVisible(true);
			miSelectAll.SetVisible(true);
			miDeselectAll.SetVisible(true);
			// Cart visibility is recomputed rather than forced on, so an empty cart stays hidden.
			OnCartChanged();
		}
	}
}
