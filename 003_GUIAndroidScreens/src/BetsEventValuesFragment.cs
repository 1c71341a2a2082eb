using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using XamDroid.ExpandableRecyclerView;
using Serializer = Core.Serializer;

namespace GUIAndroid.Screens
{
	/// <summary>
	/// Odds of one line (pre-match) event, hosted by BetsEventValuesScreen; the line twin of
	/// LanleZaEventValuesFragment. A tap on a coefficient adds it to the line cart; an event that
	/// has begun opens as a live event. The host's bet type selection filters the groups.
	/// </summary>
	public class BetsEventValuesFragment : RefreshableFragment
	{
		SportEvent sportEvent;

		List<IParentObject> groups;
		RecyclerView groupsListView;
		CoefficientsExpandableAdapter adapter;
		TextView emptyText;

		IMenuItem filterMenuItem;
		IMenuItem cartMenuItem;
		/// <summary>
		/// Set in OnResume and cleared in OnPause; replies that arrive while paused are dropped.
		/// </summary>
		bool isVisible;

		public static BetsEventValuesFragment NewInstance(SportEvent sportEvent)
		{
			var fragment = new BetsEventValuesFragment { Arguments = new Bundle() };
			// The event goes into Arguments in serialized form, so the system can recreate the
			// fragment without this factory.
			fragment.Arguments.PutByteArray(BundleConstants.sportEvent, Serializer.BinarySerializeObject(sportEvent));
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			HasOptionsMenu = true;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.bets_event_values_fragment, container, false);

			// A saved copy wins over Arguments, so a recreated screen keeps the odds it had.
			byte[] saved = savedInstanceState == null ? null : savedInstanceState.GetByteArray(BundleConstants.sportEvent);
			sportEvent = Serializer.BinaryDeserializeObject<SportEvent>(saved ?? Arguments.GetByteArray(BundleConstants.sportEvent));

			groups = new List<IParentObject>();
			adapter = new CoefficientsExpandableAdapter(Context, groups);
			adapter.CoefficientClicked += OnCoefficientClicked;
			groupsListView = view.FindViewById<RecyclerView>(Resource.Id.BetItemListView1);
			groupsListView.SetLayoutManager(new LinearLayoutManager(Context));
			groupsListView.SetAdapter(adapter);
			emptyText = view.FindViewById<TextView>(Resource.Id.emptyText);

			BindEventHeader(view);
			BindEventValues();
			return view;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			if (sportEvent != null)
				outState.PutByteArray(BundleConstants.sportEvent, Serializer.BinarySerializeObject(sportEvent));
		}

		public override async void OnResume()
		{
			base.OnResume();
			SetAnalyticsScreen("BetsEvent");
			isVisible = true;
			// The static event would keep a paused fragment alive, so each subscription here has
			// to be matched by the one in OnPause.
			CartManager.CartChanged += HandleCartChanged;
			UpdateCartButton();
			// The host keeps the bet type filter; it may have changed while the filter was shown.
			BindEventValues();
			await RefreshEvent();
		}

		public override void OnPause()
		{
			base.OnPause();
			isVisible = false;
			CartManager.CartChanged -= HandleCartChanged;
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.bets_event_values_menu, menu);
			refreshMenuItem = menu.FindItem(Resource.Id.action_refresh);
			filterMenuItem = menu.FindItem(Resource.Id.action_filter);
			cartMenuItem = menu.FindItem(Resource.Id.action_cart);
			// An action view does not trigger OnOptionsItemSelected, so the badge needs its own
			// click handler.
			cartMenuItem.SetActionView(Resource.Layout.Badge);
			var badge = (RelativeLayout)cartMenuItem.ActionView;
			badge.FindViewById<ImageView>(Resource.Id.view_alert_light_frame).SetImageResource(Resource.Drawable.shopping_cart_white);
			badge.Click += (sender, e) => OpenCart();
			UpdateCartButton();
			UpdateFilterMenuButton();
			AdjustRefreshMenuItem();
			base.OnCreateOptionsMenu(menu, inflater);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.action_refresh:
					Activity.RunOnUiThread(async () => await RefreshEvent());
					return true;
				case Resource.Id.action_filter:
					ShowFilter();
					return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		protected override async void HandleRefresh(object sender, EventArgs e)
		{
			if (!refresher.Clickable)
				await RefreshEvent();
			// Cleared in every case, so the spinner stops even when no load ran.
			refresher.Refreshing = false;
		}

		/// <summary>
		/// Loads the event with all its markets and draws them.
		/// </summary>
		async Task RefreshEvent()
		{
			try
			{
				if (ClearAsyncOperations())
					return;
				var cts = new CancellationTokenSource();
				ctsList.Add(cts);
				var token = cts.Token;
				AdjustRefreshMenuItem();
				try
				{
					var result = await BetsManager.GetOfflineEventsWithExtrasByEventTaskAsync(token, new long[] { sportEvent.Id }, 0, LanguageMapper.CurrentLanguage);
					if (!token.IsCancellationRequested)
						ctsList.Remove(cts);
					AdjustRefreshMenuItem();
					// A reply that arrives after pause or cancellation is dropped unseen.
					if (!isVisible || token.IsCancellationRequested)
						return;
					if (result.Error != null)
					{
						(Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.errorRetrieveEvents, result.Error, async () => await RefreshEvent());
						return;
					}
					// The reply nests sport, championship and event; if the event is missing, the
					// odds already shown stay.
					var loaded = result.NewOrModifiedItems.Values
						.SelectMany(sport => sport.Championships.Values)
						.SelectMany(championship => championship.Events.Values)
						.FirstOrDefault(candidate => candidate.Id == sportEvent.Id);
					if (loaded != null)
					{
						// The odds that moved since the last drawing are marked.
						BetsManager.DetermineChanges(sportEvent.MainCoefficients, loaded.MainCoefficients);
						BetsManager.DetermineChanges(sportEvent.ExtraCoefficients, loaded.ExtraCoefficients);
						sportEvent = loaded;
						BindEventHeader(View);
						BindEventValues();
					}
					// The refresh item stays locked for 3 seconds after each load; the finally
					// unlocks it after early returns and errors too.
					LockRefreshItem(true);
					await Task.Delay(3000);
				}
				finally
				{
					LockRefreshItem(false);
				}
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		void BindEventHeader(View view)
		{
			if (view == null)
				return;
			view.FindViewById<TextView>(Resource.Id.tvEventName).Text = sportEvent.Name;
			var parent = ((SportEntity)sportEvent).Parent;
			view.FindViewById<TextView>(Resource.Id.tvEventChampionship).Text = parent == null ? "" : parent.Name;
			// The day, month, hour and minute of the start, e.g. "07.11 19:45"; the colon follows
			// the culture's time separator.
			view.FindViewById<TextView>(Resource.Id.tvEventTime).Text = sportEvent.BeginTime.ToString("dd.MM HH:mm");
		}

		/// <summary>
		/// Main and extra markets, filtered by the bet types the host keeps.
		/// </summary>
		void BindEventValues()
		{
			if (sportEvent == null || adapter == null)
				return;
			var all = new List<IParentObject>();
			if (sportEvent.MainCoefficients != null)
				CommonBetsEventValuesWrapper.GenerateList(all, sportEvent.MainCoefficients);
			if (sportEvent.ExtraCoefficients != null)
				CommonBetsEventValuesWrapper.GenerateList(all, sportEvent.ExtraCoefficients);
			// Null when the host is not BetsEventValuesScreen; then every group is shown.
			var selected = (Activity as BetsEventValuesScreen)?.selectedVisualGroups;
			groups.Clear();
			if (selected == null || selected.Length == 0)
				groups.AddRange(all);
			else
				groups.AddRange(all.Where(g => ((CommonBetsEventValuesWrapper.GroupsContainerWrapper)g).obj.VisualGroupIdsList.Intersect(selected).Any()));
			adapter.NotifyDataSetChanged();
			emptyText.Visibility = groups.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			UpdateFilterMenuButton();
		}

		void ShowFilter()
		{
			var containers = new List<SportEvent.GroupsContainer>();
			if (sportEvent.MainCoefficients != null)
				containers.AddRange(sportEvent.MainCoefficients.Values);
			if (sportEvent.ExtraCoefficients != null)
				containers.AddRange(sportEvent.ExtraCoefficients.Values);
			// Each bet type with the number of markets that belong to it.
			var visualGroups = new Dictionary<VisualGroup, long>();
			foreach (var groupId in containers.SelectMany(c => c.VisualGroupIdsList).Distinct())
				if (Template.VisualGroupsData.ContainsKey(groupId))
					visualGroups.Add(Template.VisualGroupsData[groupId], containers.Count(c => c.VisualGroupIdsList.Contains(groupId)));
			((IFilterableByBetTypes)Activity).ShowFilterRequested(visualGroups, ((BetsEventValuesScreen)Activity).selectedVisualGroups);
		}

		void UpdateFilterMenuButton()
		{
			if (filterMenuItem == null)
				return;
			var selected = (Activity as BetsEventValuesScreen)?.selectedVisualGroups;
			filterMenuItem.SetIcon(selected == null || selected.Length == 0 ? Resource.Drawable.SF_filter : Resource.Drawable.S_filter);
		}

		void HandleCartChanged()
		{
			// Activity is null once the fragment is detached, so IsAdded is checked before
			// anything else; the button is updated on the UI thread.
			if (IsAdded)
				Activity.RunOnUiThread(UpdateCartButton);
		}

		void UpdateCartButton()
		{
			if (cartMenuItem == null)
				return;
			(cartMenuItem.ActionView as RelativeLayout).FindViewById<TextView>(Resource.Id.view_alert_count_textview).Text = CartManager.cart.Items.Count + "";
			// The badge is hidden while the cart is empty.
			cartMenuItem.SetVisible(CartManager.cart.Items.Count > 0);
		}

		void OpenCart()
		{
			Activity.StartActivity(typeof(CartListItems));
			Activity.OverridePendingTransition(Resource.Animation.SlideInRight, Resource.Animation.SlideOutLeft);
		}

		async void OnCoefficientClicked(object sender, BetCoefficient coefficient)
		{
			await AddToCart(coefficient);
		}

		async Task AddToCart(BetCoefficient coefficient)
		{
			// Only a signed-in user has a cart.
			if (!AuthorizationManager.IsAuthorized)
			{
				StartActivity(new Android.Content.Intent(Activity, typeof(AuthorizationScreen)));
				Activity.OverridePendingTransition(Resource.Animation.fadeIn, Resource.Animation.fadeOut);
				return;
			}
			var progressDialog = Android.App.ProgressDialog.Show(Activity, GetString(Resource.String.please_wait), GetString(Resource.String.add_to_coupon_progress_message), true);
			// IdBet is sent when set, otherwise the id of the coefficient's parent.
			var result = await CartManager.CartAddItemAsync(CancellationToken.None,
				coefficient.IdBet.HasValue ? coefficient.IdBet.Value : coefficient.Parent.Id,
				coefficient.Position,
				coefficient.LinkedValue,
				LanguageMapper.CurrentLanguage);
			// The dialog is dismissed before the visibility check, so it never stays open.
			progressDialog.Dismiss();
			if (Activity == null || !isVisible)
				return;
			if (result.Error != null)
			{
				(Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.error_occured, result.Error, async () => await AddToCart(coefficient));
				return;
			}
			switch (result.Status)
			{
				case CartManager.CartAddItemCompletedEventArgs.ActionStatus.OK:
					var bet = string.Join(" - ", BetsManager.GetSymbolicRepresentation(coefficient));
					Snackbar.Make(View, string.Format(GetString(Resource.String.add_coefficient_notification_sucess), bet, coefficient.Value), Snackbar.LengthLong)
						.SetAction(GetString(Resource.String.notify_button), v => OpenCart())
						.Show();
					break;
				case CartManager.CartAddItemCompletedEventArgs.ActionStatus.EventHasBegan:
					// The event is live now: its live odds are offered instead.
					((INavigateToLiveEvent)Activity).NavigateTo(sportEvent);
					break;
				// Every other status, a general error included, gets the same failure message.
				default:
					(Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.error_occured, Resource.String.add_coefficient_notification_fail, null);
					break;
			}
		}
	}
}
