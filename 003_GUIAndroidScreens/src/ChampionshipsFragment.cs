/*
 * Shows the championships of the sport types given in the fragment arguments as an expandable list
 * grouped by sport, and passes either the checked championship ids or a single tapped one to the
 * hosting activity. On resume it reuses data already in memory, or loads the cache and then
 * fetches fresh data through BetsManager. Both paths end in OnChampionshipsReceived, which keeps
 * only the requested sports and calls UpdateAdapterData. That method filters by the
 * short-term/long-term toggles and the saved date-period index, rebinds the adapter and re-expands
 * every group not marked collapsed. Toggle states, collapsed groups, the selection and the sport
 * ids go into the saved-state bundle and are restored in OnViewCreated.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views.Animations;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;

namespace GUIAndroid.Screens
{
    public class ChampionshipsFragment : RefreshableFragment
    {
		private const string UserSelectedKey = "USER_SELECTED";
		private const string SportTypeIdsKey = "SPORT_IDS";
		private const string CollapsedGroupsKey = "COLLAPSED_GROUPS";
		private const string SelectedChampsKey = "SELECTED_CHAMPS";
		/// <summary>
		/// 600 seconds is ten minutes; LoadCachedChampionships passes UtcNow minus this value as
		/// the oldest cache time it will accept.
		/// </summary>
		private const long CacheMaxAgeSeconds = 600L;

		private Button buttonContinue;
		private ExpandableListView expListView;
		private ImageButton buttonFin;
		private ImageButton buttonExp;
		private bool isUserSelected;
		/// <summary>
		/// Period index read from the "Events.FilterIndex" setting; values 1 to 7 pick a time
		/// window in UpdateAdapterData, and 0 turns the date test off.
		/// </summary>
		private int filterByDatesPool;
		/// <summary>
		/// Ids of the checked championships, copied from the adapter by CheckSelections and sent to
		/// the activity when Continue is tapped.
		/// </summary>
		private long[] selectedChampsIds;
		/// <summary>
		/// Unfiltered data keyed by sport id; after OnChampionshipsReceived it holds only sports
		/// whose id is in SportTypeIds.
		/// </summary>
		private Dictionary<long, SportType> indexedSportTypes2;
		/// <summary>
		/// Reused output of UpdateAdapterData, cleared and refilled on each pass with sport clones
		/// whose championships passed the filters.
		/// </summary>
		private Dictionary<long, SportType> indexedFilteredSportTypes;
		private DateTime? lastChampionshipsLoadTime;
		private IMenuItem _3_submenu;
		private IMenuItem _1_submenu;
		private IMenuItem _2_submenu;
		private IMenuItem _5_submenu;
		private IMenuItem _6_submenu;
		private IMenuItem cart;
		private SportTypesExpandableListAdapter adapter;
		/// <summary>
		/// Ids of the groups the user has collapsed; every group not listed is expanded again when
		/// the adapter is rebuilt. It is saved under CollapsedGroupsKey.
		/// </summary>
		private List<long> selectedGroups;

        /// <summary>
        /// Stores an empty collapsed-group array next to the sport ids, so the Arguments branch of
        /// OnViewCreated can call ToList on a non-null array.
        /// </summary>
        public static ChampionshipsFragment NewInstance(long[] sportTypesId)
		{
			var result = new ChampionshipsFragment
			{ 
				Arguments = new Bundle()
			};
			result.Arguments.PutLongArray(SportTypeIdsKey, sportTypesId);
			result.Arguments.PutLongArray(CollapsedGroupsKey, new long[]{});
			return result;
		}

		/// <summary>
		/// Read from Arguments on every access; a missing array gives an empty one, so Contains,
		/// Intersect and Count never receive null.
		/// </summary>
		public long[] SportTypeIds
		{
			get
			{ 
				var sportTypesIds = Arguments.GetLongArray(SportTypeIdsKey);
				return sportTypesIds != null ? sportTypesIds : new long[]{};
			}
		}
		
		/// <summary>
		/// The dictionaries are created here so that the Count check in OnResume works before any
		/// load has run.
		/// </summary>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState); 
			HasOptionsMenu = true;
			selectedGroups = new List<long>();
			this.indexedSportTypes2 = new Dictionary<long, SportType>();
			this.indexedFilteredSportTypes = new Dictionary<long, SportType>();
		}
		
		/// <summary>
		/// Reads buttonFin and buttonExp, so it needs OnViewCreated to have run first.
		/// </summary>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			outState.PutBoolean (UserSelectedKey, isUserSelected);
			outState.PutLongArray(CollapsedGroupsKey, selectedGroups.ToArray());
			if (selectedChampsIds != null)
			{
				outState.PutLongArray(SelectedChampsKey, selectedChampsIds);
			}
			// The sport ids are saved again because OnViewCreated copies them back into Arguments
			// when restoring.
			outState.PutLongArray(SportTypeIdsKey, SportTypeIds);

			outState.PutBoolean("finIsActive", buttonFin.Selected);
			outState.PutBoolean("expIsActive", buttonExp.Selected);
		}

		/// <summary>
		/// Returns the ids of loaded sports that contain at least one of the given championships;
		/// sports 1 {10, 11} and 2 {20} with input {11} give {1}.
		/// </summary>
		public long[] GetSportIds(long[] championships_ids) {
			var result = indexedSportTypes2.Values.Where (st => st.Championships.Values.Where (c => championships_ids.Contains (c.Id)).Count () > 0).Select (st => st.Id).ToArray ();
			return result;
		}

		/// <summary>
		/// Pairs with the subscription in OnResume, so a stopped fragment no longer updates the
		/// cart badge.
		/// </summary>
		public override void OnStop ()
		{
			base.OnStop ();
			CartManager.CartChanged -= HandleCartChanged;
		}

		public override Android.Views.View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.Content_Championship, container, false);
			return view;
		}

		/// <summary>
		/// Refreshes only while the refresher is not clickable; the spinner is cleared in both
		/// cases.
		/// </summary>
		protected override async void HandleRefresh (object sender, EventArgs e) {
			if (!refresher.Clickable) {
				await refreshChampionships ();
			}
			refresher.Refreshing = false;
		}

		public override void OnViewCreated (Android.Views.View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);
			buttonContinue = view.FindViewById<Button> (Resource.Id.buttonContinue);
			// The cast to IChampionshipSelectionListener relies on the check in OnAttach.
			buttonContinue.Click += delegate {
				((IChampionshipSelectionListener)Activity).ChampionshipSelected(selectedChampsIds);
			};
			expListView = view.FindViewById<ExpandableListView> (Resource.Id.expandableList);
			expListView.ItemsCanFocus = false;
			// Collapsing records the group id and expanding removes it; UpdateAdapterData reads
			// this list to decide which groups to expand.
			expListView.GroupCollapse += delegate (object sender, ExpandableListView.GroupCollapseEventArgs e) {
				var groupId = adapter.GetGroupId(e.GroupPosition);
				if (!selectedGroups.Contains (groupId)) {
					selectedGroups.Add (groupId);
				}
			};
			expListView.GroupExpand += delegate (object sender, ExpandableListView.GroupExpandEventArgs e) {
				var groupId = adapter.GetGroupId(e.GroupPosition);
				if (selectedGroups.Contains (groupId)) {
					selectedGroups.RemoveAll (id => id == groupId);
				}
			};
            // Tapping one championship sends only its id (e.Id), whatever is checked.
            expListView.ChildClick += delegate (object sender, ExpandableListView.ChildClickEventArgs e) {
				((IChampionshipSelectionListener)Activity).ChampionshipSelected(new long[]{e.Id});
            };
			expListView.SetRecyclerListener (new SportTypesExpandableListAdapter.RecyclerListener ());
			// The adapter starts empty until UpdateAdapterData fills it, so the CheckSelections
			// call below hides Continue.
			adapter = new SportTypesExpandableListAdapter (Activity, new Dictionary<long, SportType> ());
			adapter.ItemsSelectionChanged += delegate {
				CheckSelections();
			};
			expListView.SetAdapter (adapter);
			CheckSelections ();

			buttonFin = view.FindViewById<ImageButton> (Resource.Id.imageButtonOnlyFinished);
			buttonExp = view.FindViewById<ImageButton> (Resource.Id.imageButtonOnlyExpanded);

			// Saved state takes priority over Arguments. The saved sport ids are written back into
			// Arguments so that SportTypeIds returns them.
			if (savedInstanceState != null) {
				isUserSelected = savedInstanceState.GetBoolean (UserSelectedKey, false);
				buttonFin.Selected = savedInstanceState.GetBoolean("finIsActive", false);
				buttonExp.Selected = savedInstanceState.GetBoolean("expIsActive", false);
				this.selectedGroups = savedInstanceState.GetLongArray (CollapsedGroupsKey).ToList();
				selectedChampsIds = savedInstanceState.GetLongArray (SelectedChampsKey);
				Arguments.PutLongArray(SportTypeIdsKey, savedInstanceState.GetLongArray(SportTypeIdsKey));
			} else if (Arguments != null) {
				isUserSelected = Arguments.GetBoolean (UserSelectedKey, false);
				buttonFin.Selected = Arguments.GetBoolean("finIsActive", false);
				buttonExp.Selected = Arguments.GetBoolean("expIsActive", false);
				// Arguments built by NewInstance hold an empty collapsed array, and without saved
				// toggle keys both toggles start off.
				this.selectedGroups = Arguments.GetLongArray (CollapsedGroupsKey).ToList();
			} else {
				isUserSelected = false;
				buttonFin.Selected = false;
				buttonExp.Selected = false;
			}

			if (selectedChampsIds == null)
				selectedChampsIds = new long[] {};

			var btnFin = view.FindViewById<LinearLayout> (Resource.Id.linLayOnlyFinished);
			btnFin.Selected = buttonFin.Selected;
			// Setting isUserSelected stops OnChampionshipsReceived from choosing a toggle
			// automatically; the layout's state is mirrored to the image button, which
			// UpdateAdapterData reads.
			btnFin.Click += delegate(object sender, EventArgs e) {
				isUserSelected = true;
				if (sender is LinearLayout) {
					((LinearLayout)sender).Selected = !((LinearLayout)sender).Selected;
					buttonFin.Selected = ((LinearLayout)sender).Selected;
				}
				UpdateAdapterData ();
			};
			var btnExp = view.FindViewById<LinearLayout> (Resource.Id.linLayOnlyExpanded);
			btnExp.Selected = buttonExp.Selected;
			btnExp.Click += delegate(object sender, EventArgs e) {
				isUserSelected = true;
				if (sender is LinearLayout) {
					((LinearLayout)sender).Selected = !((LinearLayout)sender).Selected;
					buttonExp.Selected = ((LinearLayout)sender).Selected;
				}
				UpdateAdapterData ();
			};
		}

		/// <summary>
		/// Data already in memory is reapplied without a fetch. Otherwise the cache is shown only
		/// if it covers every requested sport, then refreshed: with requested {1, 2} and cached {1,
		/// 3} the intersection has one entry, not two, so the cache is not shown.
		/// </summary>
		public override async void OnResume() {
			base.OnResume ();
			SetAnalyticsScreen ("Championships Screen");
			// The period index is re-read on every resume, so a filter chosen in the host's dialog
			// takes effect on return.
			filterByDatesPool = (int)SettingsManager.localSettings.GetLong ("Events.FilterIndex", 0L);
			// Removing before adding keeps a single subscription across repeated resumes.
			CartManager.CartChanged -= HandleCartChanged;
			CartManager.CartChanged += HandleCartChanged; 
			HandleCartChanged ();

			if (indexedSportTypes2.Count >= 1) {
				OnChampionshipsReceived (indexedSportTypes2, null);
				HideLoading ();
			} else {
				await LoadCachedChampionships ();
				if (indexedSportTypes2.Count > 0 && SportTypeIds.Intersect (indexedSportTypes2.Keys).Count () == SportTypeIds.Count ()) {
					OnChampionshipsReceived (indexedSportTypes2, null);
				}
				await refreshChampionships ();
			}
		}

		public async Task refreshChampionships()
		{
			try {
				// An empty adapter selection, for example before any data is bound, keeps the
				// earlier selectedChampsIds.
				var checkedIds = adapter.GetCheckedItemIds ();
				if (checkedIds.Count () > 0) {
					selectedChampsIds = checkedIds;
				}
				// The fetch runs only when ClearAsyncOperations returns false; with no sport ids
				// it just hides the loading view.
				if (!ClearAsyncOperations()) {
					if (SportTypeIds.Count() < 1) {
						HideLoading ();
					} else {
						var cts = new CancellationTokenSource ();
						// The token source is registered in the shared ctsList and removed after
						// the await, unless its token was cancelled.
						ctsList.Add (cts);
						var token = cts.Token;
						AdjustRefreshMenuItem ();
						try {
							ShowLoading ();
							var r = await BetsManager.GetOfflineChampionshipsTaskAsync (token, SportTypeIds, LanguageMapper.CurrentLanguage);
							HideLoading ();
							if (!token.IsCancellationRequested) {
								ctsList.Remove (cts);
							}
							// Only a reply without an error replaces the data and stamps the load
							// time.
							if (r.Error == null) {
								this.indexedSportTypes2 = r.Reply;
								this.lastChampionshipsLoadTime = DateTime.UtcNow;
							} 
							AdjustRefreshMenuItem ();
							// A cancelled request leaves the list untouched.
							if (!token.IsCancellationRequested) {
								OnChampionshipsReceived (r.Reply, r.Error);
							}
							refresher.Refreshing = false;
							// The refresh item stays locked for three seconds after a load; the
							// finally block unlocks it only while the fragment still has an
							// activity.
							LockRefreshItem (true);
							await Task.Delay (3000);
						} finally {
							if (Activity != null) {
								LockRefreshItem (false);
							}
						}
					}
				}
			} catch (Exception exc) {
				// Exceptions are logged, not rethrown, because the callers are async void handlers
				// with no await to catch them.
				LogAnalyticsException (exc);
			}
		}

		/// <summary>
		/// Does nothing until OnCreateOptionsMenu has set cart, or while detached; RunOnUiThread
		/// lets the event arrive from any thread.
		/// </summary>
		private void HandleCartChanged() {
			var item = this.cart;
			if (item == null) {
				return;
			}
			if (Activity == null) {
				return;
			}
			Activity.RunOnUiThread(UpdateCartBadge);
		}

		/// <summary>
		/// The badge shows the cart item count, and the cart icon is hidden when the cart is empty.
		/// </summary>
		private void UpdateCartBadge() {
			var actionView = (RelativeLayout)cart.ActionView;
			actionView.FindViewById<TextView>(Resource.Id.top_bar_badge_count).Text = CartManager.cart.Items.Count.ToString();
			cart.SetVisible(CartManager.cart.Items.Count > 0);
		}

		public void OnChampionshipsReceived(Dictionary<long, SportType> res, CallError error)
		{
			// Reset first, so on an error or with no activity the fragment is left with no data.
			indexedSportTypes2 = new Dictionary<long, SportType> ();

			var activity = this.Activity;

			if (activity == null) {
				return;
			}

			if (error != null) {
				var activity1 = this.Activity as SlidingMenuActivity;
				if (activity1 != null) {
					// On error the activity shows details with a retry action that runs
					// refreshChampionships again.
					activity1.ShowErrorDetails(Resource.String.hintEmpty, error, new Action (async () => {
						await refreshChampionships();
					}));
				}
			} else {
				var activity1 = this.Activity as SlidingMenuActivity;
				if (activity1 != null) {
					activity1.HideErrorDetails();
				}

				indexedSportTypes2 = res.Values.Where(a=> IsSelectedSport(a)).ToDictionary(s6 => s6.Id); 

				if (indexedSportTypes2.Count > 0) {
					// Counts over all kept sports, e.g. three short-term and two long-term
					// championships set the labels to 3 and 2.
					long coutLongFin = indexedSportTypes2.Values.Sum (sm1 => sm1.Championships.Values.Count (c => !c.IsLongTerm));
					long coutLongExp = indexedSportTypes2.Values.Sum (sm1 => sm1.Championships.Values.Count (c => c.IsLongTerm));
					View.FindViewById<TextView> (Resource.Id.textCountFin).Text = coutLongFin.ToString ();
					View.FindViewById<TextView> (Resource.Id.textCountExp).Text = coutLongExp.ToString ();

					// Until the user touches a toggle, the short-term one is switched on if it has
					// entries, otherwise the long-term one; neither is switched off.
					if (!isUserSelected) {
						if (coutLongFin > 0) {
							var btnFin = View.FindViewById<LinearLayout> (Resource.Id.linLayOnlyFinished);
							buttonFin.Selected = true;
							btnFin.Selected = buttonFin.Selected;
						} else if (coutLongExp > 0) {
							var btnExp = View.FindViewById<LinearLayout> (Resource.Id.linLayOnlyExpanded);
							buttonExp.Selected = true;
							btnExp.Selected = buttonExp.Selected;
						}
					}
				}
			}

			// Runs on the error path too, so the list empties and the empty hint shows.
			UpdateAdapterData();
		}

		private bool IsSelectedSport(SportType sportType)
		{
			return SportTypeIds.Contains(sportType.Id);
		}

		private void UpdateAdapterData()
		{
			// Cutoff in local time: index 3 at 14:00 gives 18:00, and only championships whose
			// ClosestEvent is before 18:00 stay.
			DateTime date = DateTime.Now;
			switch (filterByDatesPool) {
			case 1:
				date = date.AddHours(1);
				adapter.PeriodFilterKey = "filter_period_1_hour";
				break;
			case 2:
				date = date.AddHours(2);
				adapter.PeriodFilterKey = "filter_period_2_hours";
				break;
			case 3:
				date = date.AddHours(4);
				adapter.PeriodFilterKey = "filter_period_4_hours";
				break;
			case 4:
				date = date.AddHours(6);
				adapter.PeriodFilterKey = "filter_period_6_hours";
				break;
			case 5:
				date = date.AddHours(12);
				adapter.PeriodFilterKey = "filter_period_12_hours";
				break;
			case 6:
				date = date.AddDays(1);
				adapter.PeriodFilterKey = "filter_period_24_hours";
				break;
			case 7:
				date = date.AddDays(2);
				adapter.PeriodFilterKey = "filter_period_48_hours";
				break;
			default:
				// Index 0 skips the date test. An index above 7 still runs it against MaxValue,
				// which drops only championships without a ClosestEvent.
				date = DateTime.MaxValue;
				adapter.PeriodFilterKey = null;
				break;
			}
			AdjustFilterMenuItem();

			// Only short-term on keeps non-long-term entries, only long-term keeps long-term ones,
			// both keep all, and neither keeps none, which leads to the started-empty hint when
			// data exists.
			Func<Championship, bool> predicate;
			if (buttonFin.Selected && !buttonExp.Selected) {
				predicate = c => !c.IsLongTerm;
			} else if (!buttonFin.Selected && buttonExp.Selected) {
				predicate = c => c.IsLongTerm;
			} else if (buttonFin.Selected && buttonExp.Selected) {
				predicate = c => true;
			} else {
				predicate = c => false;
			}
			indexedFilteredSportTypes.Clear();
			foreach (var temp in indexedSportTypes2.Values)
			{
				// The filtered set is assigned to the clone, while each pass reads the unfiltered
				// championships from temp.
				var st = (SportType)temp.Clone();
			    var tempC = temp.Championships.Values.Where(predicate);
                if (tempC.Count() > 0)
                {
					if (filterByDatesPool > 0)
						st.Championships = 
				        	tempC.Where(c => c.ClosestEvent.HasValue && c.ClosestEvent.Value < date).ToDictionary(c => c.Id);
					else 
						st.Championships = tempC.ToDictionary(c => c.Id);
                    // A sport whose championships all fall outside the period is left out.
                    if (st.Championships.Count > 0)
					    indexedFilteredSportTypes.Add(st.Id, st);
                }
			}
			adapter.SetData(indexedFilteredSportTypes);
			adapter.NotifyDataSetChanged();
			// After rebinding, every group not in the collapsed list is expanded, so new sports
			// appear open.
			for (var i = 0; i < adapter.GroupCount; i++) {
				if (selectedGroups.Contains(adapter.GetGroupId(i))) {
					continue;
				}
				expListView.ExpandGroup(i);
			}

			// One hint when data exists but the filters hide all of it, another when there is no
			// data.
			if (indexedFilteredSportTypes.Count < 1) {
				if (indexedSportTypes2.Count > 0) {
					ShowHint(Resource.String.ChampionshipsHintStartedEmpty);
				} else {
					ShowHint(Resource.String.ChampionshipsHintEmpty);
				}
			} else {
				HideHint();
			}
			CheckSelections();
		}
		
		/// <summary>
		/// Syncs selectedChampsIds with the adapter; Continue fades on API 11 and up and is hidden
		/// when nothing is checked.
		/// </summary>
		void CheckSelections()
		{ 
			long[] ids = adapter.GetCheckedItemIds();
			selectedChampsIds = ids;
			if ((long)Build.VERSION.SdkInt >= 11) {
				buttonContinue.Animate().Alpha(ids.Count() > 0 ? 1 : 0).SetDuration(250).Start();

            }
			buttonContinue.Visibility = (ids.Count() > 0) ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// No-op before the menu exists; the icon shows whether a date filter is active.
		/// </summary>
		private void AdjustFilterMenuItem()
		{
			if (_3_submenu == null) {
				return;
			}
			if (filterByDatesPool > 0) {
				_3_submenu.SetIcon(Resource.Drawable.btn_icon_filter_active);
			} else {
				_3_submenu.SetIcon(Resource.Drawable.btn_icon_filter_normal);
			}
		}

		/// <summary>
		/// A missing cache entry or an exception leaves an empty dictionary; the load time is
		/// cleared because the data did not come from a fetch.
		/// </summary>
		private async Task LoadCachedChampionships()
		{
			try {
				var cached = await CachingManager.GetData<Dictionary<long, SportType>> ("championships_cache", DateTime.UtcNow.AddSeconds (-CacheMaxAgeSeconds));
				if (cached != null) {
					indexedSportTypes2 = cached;
				} else {
					indexedSportTypes2 = new Dictionary<long, SportType> ();
				}
			} catch (Exception exc) {
				indexedSportTypes2 = new Dictionary<long, SportType> ();
				LogAnalyticsException (exc);
			}
			lastChampionshipsLoadTime = null;
		}
		
		/// <summary>
		/// Collapse-all records every group id so later rebuilds keep the groups closed, and
		/// uncollapse-all clears the list; select and deselect refresh the views and resync
		/// Continue.
		/// </summary>
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			switch (item.ItemId) {
			case Resource.Id.championships_refresh_menu_item:
				Activity.RunOnUiThread(new Action(async () => {
					await refreshChampionships();
				}));
				return true;
			case Resource.Id.settings_timer_menu_item:
				this.showStartTimerDialog();
				return true;
			case Resource.Id.championships_select_all_menu_item:
				adapter.SelectAllItems();
				adapter.NotifyDataSetChanged();
				selectedChampsIds = adapter.GetCheckedItemIds();
				CheckSelections();
				return true;
			case Resource.Id.championships_deselect_all_menu_item:
				adapter.DeselectAllItems();
				adapter.NotifyDataSetChanged();
				selectedChampsIds = adapter.GetCheckedItemIds();
				CheckSelections();
				return true;
			case Resource.Id.championships_uncollapse_all_menu_item:
				selectedGroups.Clear();
				for (var i = 0; i < adapter.GroupCount; i++) {
					expListView.ExpandGroup (i);
				}
				return true;
			case Resource.Id.championships_collapse_all_menu_item:
				selectedGroups.Clear();
				for(int i = 0; i < adapter.GroupCount; i++){
					this.selectedGroups.Add(adapter.GetGroupId(i));
					this.expListView.CollapseGroup(i);
				}
				return true;
			default:
				return base.OnOptionsItemSelected(item);
			}
		}

		private void showStartTimerDialog()
		{
			((IFilterableByBeginDate)Activity).ShowFilterRequested(Resources.GetStringArray(Resource.Array.period_filters), filterByDatesPool);
		}
		/// <summary>
		/// Caches the menu items and builds the cart badge view, then syncs the badge, refresh and
		/// filter icons with data that may have loaded before the menu.
		/// </summary>
		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.championships, menu);
			_3_submenu = menu.FindItem (Resource.Id.settings_timer_menu_item);
			refreshMenuItem = menu.FindItem(Resource.Id.championships_refresh_menu_item);
			_1_submenu = menu.FindItem(Resource.Id.championships_select_all_menu_item);
			_2_submenu = menu.FindItem(Resource.Id.championships_deselect_all_menu_item);
			_5_submenu = menu.FindItem(Resource.Id.championships_uncollapse_all_menu_item);
			_6_submenu = menu.FindItem(Resource.Id.championships_collapse_all_menu_item);

			cart = menu.FindItem(Resource.Id.championships_cart_flat);
			cart.SetActionView(Resource.Layout.ActionView_Cart);
			var actionView = (RelativeLayout)cart.ActionView;
			actionView.FindViewById<ImageView>(Resource.Id.top_bar_badge_cart).SetImageResource(Resource.Drawable.btn_icon_cartbadge_normal);
			actionView.Click += HandleCartClick;

			HandleCartChanged ();
			AdjustRefreshMenuItem();
			AdjustFilterMenuItem ();
			
			base.OnCreateOptionsMenu(menu, inflater);
		}

		/// <summary>
		/// Throws before attaching unless the host implements both interfaces, so later casts of
		/// Activity succeed.
		/// </summary>
		public override void OnAttach(Android.Content.Context context){
			if (! (context is IFilterableByBeginDate)) {
				throw new NotImplementedException("ChampionshipFragment implements ICalendear");
			}
			if (!(context is IChampionshipSelectionListener)) {
				throw new NotImplementedException("ChampionshipFragment hosting Activity must implement IChampionshipSelectionListener");
			}
			base.OnAttach (context);
		}

		/// <summary>
		/// Android needs a public parameterless constructor to recreate the fragment; its state
		/// comes from Arguments.
		/// </summary>
		public ChampionshipsFragment ()
		{
		}

		/// <summary>
		/// Opens the cart list with a slide-in transition.
		/// </summary>
		private void HandleCartClick(object sender, EventArgs e) {
			Activity.StartActivity(typeof(CartListItems));
			Activity.OverridePendingTransition(Resource.Animation.in_from_right, Resource.Animation.out_to_left);
		}
	}
}
