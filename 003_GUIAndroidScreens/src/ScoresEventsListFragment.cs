/*
 * Shows one day's scores as an expandable list of championships, with day navigation, a sport-type
 * filter, and a record of which championships the user collapsed that survives recreation. The
 * date and the collapsed ids travel through fragment Arguments and saved instance state. OnResume
 * or a navigation action calls refreshScores, which fetches through ScoresManager and passes the
 * result to OnScoresReceived. OnScoresReceived rebuilds allChampionships and calls FilterEvents,
 * which narrows them by oldSportTypesFilter into the adapter and re-expands groups. The host
 * activity must implement IFilterableByDate and IFilterableBySportTypes, and is also cast to
 * SlidingMenuActivity and CommonFragmentScreen for hints and drawer callbacks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Core.BL;
using Java.Util;
using Android.Support.V4.App;
using Core.BL.Managers;
using Android.Content.PM;
using Core.DL;
using Core.Utils;

namespace GUIAndroid.Screens
{
	[Activity (Label = "", ConfigurationChanges=ConfigChanges.Orientation|ConfigChanges.KeyboardHidden|ConfigChanges.ScreenSize)]			
	public class ScoresEventsListFragment : RefreshableFragment
	{		
		public const string TAG = "ScoresEventsListFragment";
		/// <summary>
		/// Bundle keys for the selected filter ids, the ids of all loaded sport types, and the ids
		/// of championships the user collapsed.
		/// </summary>
		const string SELECTED_SPORT_TYPES = "selected_sport_types";
		const string ALL_SPORT_TYPES = "all_sport_types";
		const string NOT_EXPANDED_CHAMPS = "not_expanded_champs";

		/// <summary>
		/// Used in both Arguments and saved state; the DateTime is stored as a binary-serialized
		/// byte array.
		/// </summary>
		const string DATE_KEY = "score_date";
		
		private const long SCORES_LOADING_DELAY = 300;
		
		/// <summary>
		/// When true, OnCreateView keeps the existing dictionaries and OnResume only re-filters
		/// unless nothing is loaded; OnResume resets it to false, so it lasts for one resume.
		/// </summary>
		public bool DoNotRefetchData = false;
		
		Dictionary<long, SportType> sportTypes;
		/// <summary>
		/// Set to the shown date after a successful fetch.
		/// </summary>
		DateTime? allSportTypesLoadedDate; 
		
		Dictionary<long, Championship> allChampionships;
		/// <summary>
		/// The subset actually shown; its enumeration order is what maps list group positions back
		/// to championship ids.
		/// </summary>
		Dictionary<long, Championship> filteredChampionships = new Dictionary<long, Championship>();
		
		SportTypePayloadCompletedEventArgs allSportTypesLoadedArgs;

		/// <summary>
		/// Ids of collapsed championships; FilterEvents expands every shown group whose id is not
		/// here.
		/// </summary>
		List<long> notExpandedChampIds;

		OfflineChampionshipsExpandableListAdapter expandableListAdapter;
		ExpandableListView expandableListView;
		IMenuItem filterMenuItem, expandMenuItem, collapseMenuItem;

		/// <summary>
		/// Selected sport type ids; null means no filter, since SetFilter turns an empty selection
		/// into null.
		/// </summary>
		long [] oldSportTypesFilter;
		long[] allSportTypesIds;
		DateTime initialDate;
		
		/// <summary>
		/// The date is serialized into Arguments so it is available when the view is first created.
		/// </summary>
		public static ScoresEventsListFragment NewInstance(DateTime initialDate)
		{
			ScoresEventsListFragment instance = new ScoresEventsListFragment(){ Arguments = new Bundle() };
			instance.Arguments.PutByteArray(DATE_KEY, Serializer.BinarySerializeObject(initialDate));

			return instance;
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.ScoresEventsListLayout, container, false);
			
			this.HasOptionsMenu = true;
			
			// Saved state takes precedence over Arguments when the fragment is recreated.
			if(savedInstanceState != null)
			{
				initialDate = Serializer.BinaryDeserializeObject<DateTime>(savedInstanceState.GetByteArray(DATE_KEY));	

				// The filter is read back only when the field is null, so a filter still held by a
				// surviving instance is not overwritten.
				if(oldSportTypesFilter == null)
					oldSportTypesFilter = savedInstanceState.GetLongArray(SELECTED_SPORT_TYPES);
				allSportTypesIds = savedInstanceState.GetLongArray(ALL_SPORT_TYPES);	
				
				var tmparray = savedInstanceState.GetLongArray(NOT_EXPANDED_CHAMPS);
				if(tmparray != null)
					notExpandedChampIds = tmparray.ToList();
				else
					notExpandedChampIds = new List<long>();
			}
			else
			{
                // First creation: the date comes from NewInstance or setDate, and collapsed ids
                // come from Arguments only if a caller put them there.
                initialDate = Serializer.BinaryDeserializeObject<DateTime>(Arguments.GetByteArray(DATE_KEY));
                
				long[] tmp = Arguments.GetLongArray(NOT_EXPANDED_CHAMPS);
				if(tmp == null)
					notExpandedChampIds = new List<long>();
				else
					notExpandedChampIds = tmp.ToList();
			}

			expandableListView = view.FindViewById<ExpandableListView>(Resource.Id.lvChampionships);
			
			// Fresh dictionaries discard previous data unless the caller asked to keep it.
			if(!DoNotRefetchData)
			{
				this.sportTypes = new Dictionary<long, SportType>();
				this.allChampionships = new Dictionary<long, Championship>();
				this.filteredChampionships = new Dictionary<long, Championship>();
			}
			else
			{
				if(this.sportTypes == null)
					this.sportTypes = new Dictionary<long, SportType>();
				if(this.allChampionships == null)
					this.allChampionships = new Dictionary<long, Championship>();
				if(this.filteredChampionships == null)
					this.filteredChampionships = new Dictionary<long, Championship>();
			}
			
			// The adapter starts on the current filtered dictionary; FilterEvents later swaps in
			// new data through SetData.
			this.expandableListAdapter = new OfflineChampionshipsExpandableListAdapter (Activity, filteredChampionships);
			expandableListView.SetAdapter(this.expandableListAdapter);
			expandableListView.SetRecyclerListener(new ChampionshipsExpandableListAdapter.RecyclerListener());
			
			// These handlers keep notExpandedChampIds in step with what the user expands and
			// collapses.
			expandableListView.GroupExpand += OnGroupExpand;
			expandableListView.GroupCollapse += OnGroupCollapse;
			
			allSportTypesLoadedArgs = new SportTypePayloadCompletedEventArgs(null, 0, null);
			
			view.FindViewById<Button>(Resource.Id.btnPrevDay).Click += BtnPrevDayClick;
			view.FindViewById<Button>(Resource.Id.btnNextDay).Click += BtnNextDayClick;
			view.FindViewById<Button>(Resource.Id.btnSelectDate).Click += BtnSelectDateClick;
			
			return view;
		}
		
		/// <summary>
		/// A refresh is awaited only when refresher.Clickable is false, and the spinner is stopped
		/// in either case.
		/// </summary>
		protected override async void HandleRefresh(object sender, EventArgs e)
		{	
			if(!refresher.Clickable)
				await refreshScores();
			refresher.Refreshing = false;
		}
		
		/// <summary>
		/// Asks the host to pick a date, passing the current date and tomorrow.
		/// </summary>
		void BtnSelectDateClick (object sender, EventArgs e)
		{
			((IFilterableByDate)Activity).ShowFilterRequested(initialDate, DateTime.Today.AddDays(1));
		}
		
		async void BtnNextDayClick(object sender, EventArgs e)
		{
			await getNextDay();
		}

		async void BtnPrevDayClick(object sender, EventArgs e)
		{
			await getPrevDay();
		}

		protected void OnGroupExpand(object sender, ExpandableListView.GroupExpandEventArgs e)
		{
			// The group position is turned into an id through dictionary enumeration order, which
			// must match the order the adapter shows.
			notExpandedChampIds.Remove(filteredChampionships.ElementAt(e.GroupPosition).Key);
		}
		
		protected void OnGroupCollapse(object sender, ExpandableListView.GroupCollapseEventArgs e)
		{
			notExpandedChampIds.Add(filteredChampionships.ElementAt(e.GroupPosition).Key);
		}
		
		/// <summary>
		/// The date is also written to Arguments, so a recreation without saved state reopens on
		/// the same day.
		/// </summary>
		public void setDate(DateTime selectedDate)
		{
			this.initialDate = selectedDate;
			this.Arguments.PutByteArray(DATE_KEY, Serializer.BinarySerializeObject(initialDate));
		}
		
		protected void AdjustNextDayAvailability()
		{
			var btn = View.FindViewById<Button>(Resource.Id.btnNextDay);
			// Enabled only while the date is before tomorrow, so tomorrow is the last day
			// reachable: on today's date the button is enabled, and after stepping to tomorrow it
			// is disabled.
			if(btn != null)
				btn.Enabled = initialDate < DateTime.Today.AddDays(1);
		}
		
		async Task goToDate(DateTime date)
		{
			try
			{
				bool dateChanged = initialDate != date;
				initialDate = date;
				AdjustNextDayAvailability();
				setDate(initialDate);
				setDateButtonText();
				((SlidingMenuActivity) Activity).HideHint();
				// The list is cleared first only when the day changed or nothing has been loaded
				// yet; any exception is logged instead of propagating.
				await refreshScores(dateChanged || this.sportTypes.Count < 1);
			}
			catch(Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}
		
		protected async Task getNextDay()
		{
			await goToDate(initialDate.AddDays(1));
		}

		protected async Task getPrevDay()
		{
			await goToDate(initialDate.AddDays(-1));
		}
		
		void setDateButtonText()
		{
			// Uses the short date pattern of the culture built from the device language.
			if(View != null) View.FindViewById<Button>(Resource.Id.btnSelectDate).Text = initialDate.ToString("d", CultureInfo.CreateSpecificCulture(Resources.Configuration.Locale.Language));
		}
		
		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			
			outState.PutLongArray(SELECTED_SPORT_TYPES, oldSportTypesFilter);
			outState.PutLongArray(ALL_SPORT_TYPES, allSportTypesIds);
			outState.PutByteArray(DATE_KEY, Serializer.BinarySerializeObject(initialDate));
			// Collapsed ids are saved only when the list exists, so a restore may find the key
			// missing.
			if (notExpandedChampIds != null)
				outState.PutLongArray(NOT_EXPANDED_CHAMPS, notExpandedChampIds.ToArray());
		}
		
		public override async void OnResume()
		{
			base.OnResume();
			
			AdjustNextDayAvailability();
			SetAnalyticsScreen(AppConsts.ANALYTICS_EVENTS_PAGE);
			setDateButtonText();
			
			// Fetches unless asked not to; even then it fetches when no sport types are loaded,
			// and clears the list only in that empty case.
			if(!DoNotRefetchData || this.sportTypes.Count < 1)
			{
				ShowLoading();
				await refreshScores(this.sportTypes.Count < 1);
			}
			else
			{
				HideLoading();
				FilterEvents();
			}
			
			DoNotRefetchData = false;
		}
		
		public override void OnStop ()
		{
			base.OnStop();
		}
		
		async Task storeSportTypes()
		{
			try
			{
				if(allSportTypesLoadedDate.HasValue)
					await CachingManager.PutPersistentData<Dictionary<long, SportType>>(sportTypes, AppConsts.CACHE_PREFIX_SPORTTYPES, initialDate);
			}
			catch(Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}
		
		async Task loadSportTypes()
		{
			Dictionary<long, SportType> tmp = null;
			try
			{
                tmp = await CachingManager.GetPersistentData<Dictionary<long, SportType>>(AppConsts.CACHE_PREFIX_SPORTTYPES, initialDate);
                sportTypes = tmp ?? new Dictionary<long, SportType>();
			}
			catch(Exception ex)
			{
				sportTypes = new Dictionary<long, SportType>();
				LogAnalyticsException(ex);
			}

			allChampionships = new Dictionary<long, Championship>(); 
			allSportTypesIds = sportTypes.Keys.ToArray();
			foreach(SportType st in sportTypes.Values)
				foreach (Championship ch in st.Championships.Values)
					allChampionships.Add(ch.Id, ch);
			allSportTypesLoadedDate = null;
		}
		
		protected void LockFilterItem(bool doLock)
		{
			if (filterMenuItem != null)
			{
				// Filtering is offered only when not locked and at least one sport type is loaded.
				filterMenuItem.SetEnabled(!doLock && sportTypes.Count > 0);
			}
		}
		
		public async Task refreshScores(bool clearData = false)
		{	
			try
			{
				// When ClearAsyncOperations returns true, no new fetch is started.
				if(ClearAsyncOperations())
					return;
				CancellationTokenSource cts = new CancellationTokenSource();
				
				CancellationToken ct = cts.Token;
				AdjustRefreshMenuItem();
				
                // The source is tracked in ctsList so other code can cancel this fetch; the filter
                // stays locked while it runs.
                ctsList.Add(cts);
                LockFilterItem(true);

                try
                {
                    if (clearData)
                    {
                        ShowLoading();
                        expandableListAdapter.SetData(new Dictionary<long, Championship>());
                        expandableListAdapter.NotifyDataSetChanged();
                    }

                    var res = await ScoresManager.GetScoresTask(ct, this.initialDate, 0, LanguageMapper.CurrentLanguage);

                    // A null Activity means the fragment was detached during the await, so no UI
                    // is touched.
                    if (this.Activity == null)
                        return;

                    if (!ct.IsCancellationRequested)
                        ctsList.Remove(cts);
                    HideLoading();
                    AdjustRefreshMenuItem();
                    // A cancelled fetch leaves its source in ctsList and its result is discarded.
                    if (!ct.IsCancellationRequested)
                        OnScoresReceived(res.NewOrModifiedItems, res.Error);
                    refresher.Refreshing = false;
                    LockFilterItem(false);
                    // After each completed load the refresh item stays locked for three seconds;
                    // the finally unlocks it only if the fragment is still attached.
                    LockRefreshItem(true);
                    await Task.Delay(3000);
                }
                finally
                {
                    if (this.Activity != null)
                        LockRefreshItem(false);
                }
                cts = null;
				ct = new CancellationToken();
			}
			catch(Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}
		
		public void OnScoresReceived(Dictionary<long, SportType> res, CallError error)
		{
			if (null == this.Activity)
			{
				return;
			}

			// Cleared before the error check, so an error leaves the list empty.
			allChampionships.Clear();
			
			if (error != null)
			{
				FilterEvents();
				if (error.ErrorType == CallError.ErrorTypes.App)
				{
					allSportTypesIds = new long[]{};
					// For an App error with code 1, only the no-content hint is shown. Any other
					// error shows a server error hint and details with a retry that re-runs
					// refreshScores.
					if (error.Code == 1)
					{
						((SlidingMenuActivity) Activity).ShowHint(Resource.String.no_content);
						return;
					}
				}
				((SlidingMenuActivity)Activity).ShowHint(Resource.String.serverErrorException);
				((SlidingMenuActivity)Activity).ShowErrorDetails(Resource.String.serverErrorException, error, RetryLoadScores);
				return;
			}
			else
			{
				allSportTypesLoadedDate = initialDate;
				((SlidingMenuActivity)Activity).HideHint();
				((SlidingMenuActivity)Activity).HideErrorDetails();
				
				this.sportTypes = res;
				
				this.allSportTypesIds = res.Keys.ToArray();

			 	// Dictionary.Add throws on a championship id repeated across sport types; the
			 	// exception reaches the catch in refreshScores and FilterEvents is skipped.
			 	foreach (SportType st in res.Values)
					foreach (Championship ch in st.Championships.Values)
						allChampionships.Add(ch.Id, ch);
	   		}	
			
			FilterEvents();
		}
		
		public void FilterEvents(bool showHint = true)
		{
			if(this.oldSportTypesFilter == null)
			{
				// With no filter, every championship is copied into a new dictionary. With filter
				// {1}, a championship under sport 1 is kept and one under sport 2 is dropped.
				filteredChampionships = allChampionships.ToDictionary(x => x.Key, x => x.Value);
			}
			else
			{
				filteredChampionships = (from champ in allChampionships.Values
										where this.oldSportTypesFilter.Contains(champ.Parent.Id)
										select champ).ToDictionary(x => x.Id);
			}
			
			AdjustFilterIcon();
			
			// The hint tells apart "nothing loaded" from "everything filtered out"; passing false
			// for showHint only hides the hint.
			if(filteredChampionships.Count == 0 && showHint)
			{
				if(allChampionships.Count == 0)
					((SlidingMenuActivity)Activity).ShowHint(Resource.String.no_content);
				else
					((SlidingMenuActivity)Activity).ShowHint(Resource.String.no_filtered_content);
			}
			else
				((SlidingMenuActivity)Activity).HideHint();
			
			expandableListAdapter.SetData(filteredChampionships);

			expandableListAdapter.NotifyDataSetChanged();
			
			// Index i matches both the adapter group and the position in filteredChampionships, so
			// collapsed ids stay collapsed after every refresh.
			for (int i = 0; i < expandableListAdapter.GroupCount; ++i)
			{	
				if(notExpandedChampIds.Contains(filteredChampionships.ElementAt(i).Key))
					continue;
				
				expandableListView.ExpandGroup(i);
			}	
		}
		
		public void SetFilter(long[] selectedSportTypes)
		{		
			//sport types selected from filter		
			if(selectedSportTypes != null && selectedSportTypes.Count() < 1)
				selectedSportTypes = null;

			// The shown list is emptied until FilterEvents runs; ApplyFilter does both steps.
			oldSportTypesFilter = selectedSportTypes;
			
			if (expandableListAdapter != null)
			{
				filteredChampionships.Clear();
				expandableListAdapter.NotifyDataSetChanged();
			}
		}
		
		public void ApplyFilter(long[] selectedSportTypes)
		{
			SetFilter(selectedSportTypes);
			FilterEvents();
		}
		
		public override void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater)
		{
			// The drawer callbacks below hide the refresh and filter items while the drawer is
			// open.
			inflater.Inflate(Resource.Menu.events_menu, menu);			
			
			refreshMenuItem = menu.FindItem(Resource.Id.action_refresh);
			AdjustRefreshMenuItem();
			
			((CommonFragmentScreen)Activity).DrawerClosed = ShowFiltersEvents;
			((CommonFragmentScreen)Activity).DrawerOpened = HideFiltersEvents;

			filterMenuItem = menu.FindItem(Resource.Id.eventsScoreResultItemAll);
			// Filtering stays disabled until sport types are loaded.
			filterMenuItem.SetEnabled(sportTypes.Count > 0);
			AdjustFilterIcon();

			expandMenuItem = menu.FindItem(Resource.Id.expandCollapsedChampsButton);
			collapseMenuItem = menu.FindItem(Resource.Id.collapseExpandedChampsButton);
			
			base.OnCreateOptionsMenu(menu, inflater);
		}
		
		private void AdjustFilterIcon()
		{
			if (filterMenuItem == null)
				return;
			
			// The icon shows whether a filter is active.
			if (oldSportTypesFilter != null)
				filterMenuItem.SetIcon(Resource.Drawable.ic_filter_active);
			else
				filterMenuItem.SetIcon(Resource.Drawable.ic_filter);
		}
		
		private void HideFiltersEvents()
		{
			refreshMenuItem.SetVisible(false);
			filterMenuItem.SetVisible(false);
		}
		
		private void ShowFiltersEvents()
		{
			refreshMenuItem.SetVisible(true);
			filterMenuItem.SetVisible(true);
		}
		
		async void RetryLoadScores()
		{
			await refreshScores();
		}
		
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId)
			{
			case Resource.Id.eventsScoreResultItemAll:
				((IFilterableBySportTypes)Activity).ShowFilterRequested(sportTypes.Values.ToArray(), oldSportTypesFilter);				
				
				return true;

			case Resource.Id.collapseExpandedChampsButton:

				var i = 0;
				while (i < this.expandableListAdapter.GroupCount)
				{
					// Each collapse raises GroupCollapse, so every id is recorded and stays
					// collapsed after the next refresh.
					this.expandableListView.CollapseGroup(i);
					++i;
				}

				return true;

			case Resource.Id.expandCollapsedChampsButton:

				var j = 0;
				while (j < this.expandableListAdapter.GroupCount)
				{
					// Each expand raises GroupExpand, removing the ids from the collapsed set.
					this.expandableListView.ExpandGroup(j);
					++j;
				}

				return true;

			case Resource.Id.action_refresh:
				// The refresh is started on the UI thread, and the item is reported as handled at
				// once.
				Activity.RunOnUiThread(async() =>
				{
					await refreshScores();
				});
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		public override void OnAttach (Context context)
		{
			base.OnAttach(context);
			
			// Attaching to a host that lacks either interface throws, since the date and filter
			// buttons cast Activity to them.
			if(!(context is IFilterableByDate))
				throw new NotImplementedException("All owner activities must implement IFilterDateChanger interface");
			if(!(context is IFilterableBySportTypes))
				throw new NotImplementedException("All owner activities must implement IFilterSportTypesChanger interface");
		}
	}
}
