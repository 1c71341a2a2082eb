using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using XamDroid.ExpandableRecyclerView;

namespace GUIAndroid.Screens
{
	/// <summary>
	/// What the pieces of this fragment call and none of them declares. Some pieces name the
	/// fragment's state with short names; those forward to the fields LanleZaEventValuesFragment.cs
	/// declares for the same thing.
	/// </summary>
	public partial class LanleZaEventValuesFragment
	{
		const string CACHE_KEY_EVENT_DETAILED = "BetsEventDetailsObject";

		// The event as drawn last, against which the next one is compared.
		SportEvent xf;
		// Options menu items: cart, quick bet mode, bet type filter.
		IMenuItem xt, xu, xv;
		// Cancels the game clock (see StartClockAsync).
		CancellationTokenSource xg;
		// The add-to-cart request in flight.
		CancellationTokenSource cancellationTokenSource;
		// Quick bet mode: a tap on a coefficient places the bet at once, after a confirmation.
		bool isFastbet;
		bool Refreshing;

		SportEvent SportEvent { get { return sportEvent; } set { sportEvent = value; } }
		SportEvent eventDetailed { get { return sportEvent; } }
		TextView xy { get { return TimeTV; } }
		System.Timers.Timer xw { get { return timer; } }
		long xr { get { return tempGameID; } }
		SportTypePayloadCompletedEventArgs yc { get { return sportEventPayload; } set { sportEventPayload = value; } }
		bool ya { get { return isFastbet; } set { isFastbet = value; } }
		// The quick bet stake.
		double yb { get { return lastKNumber; } set { lastKNumber = value; } }
		double quickBetAmount { get { return lastKNumber; } }
		CoefficientsExpandableAdapter ExpandableAdapter { get { return adapterEvents; } }

		/// <summary>
		/// The event is loaded as the screen shows (the pieces' OnResume only starts the clock).
		/// </summary>
		public override async void OnStart()
		{
			base.OnStart();
			await LoadEvent(xr);
		}

		/// <summary>
		/// The autorefresh timer's tick: the event is loaded again once the interval has passed.
		/// </summary>
		async void RefreshData()
		{
			autorefreshProgress += 1;
			if (!isVisible)
				return;
			AdjustAutorefreshProgress();
			if (autorefreshProgress > dataAutorefreshInterval)
			{
				autorefreshProgress = 0;
				await LoadEvent(xr);
			}
		}

		async void updateDateTime()
		{
			await StartClockAsync();
		}

		void OnCoefficientClicked(object sender, BetCoefficient coefficient)
		{
			PerformCartLiveAdd(coefficient);
		}

		void PerformQuickBet(CancellationToken token, BetCoefficient coefficient)
		{
			quickBet(token, coefficient);
		}

		void GoToCouponCaller(View view)
		{
			OnCartClicked(view, EventArgs.Empty);
		}

		void GoToBetSlipConstructor(View view)
		{
			OnCartClicked(view, EventArgs.Empty);
		}

		void UpdateCart()
		{
			HideHeader();
		}

		void HandleCartChangedRun()
		{
			UpdateCart();
		}

		/// <summary>
		/// The connection of the live channel went up or down: the autorefresh countdown stands in
		/// for the channel while it is down.
		/// </summary>
		void HandleHockeyAppUpdates()
		{
			ToggleWebsocketIfNecesary();
		}

		void EnsureSelectedVisualGroups()
		{
			var screen = Activity as LanleZaEventValuesScreen;
			if (screen != null && screen.selectedVisualGroups == null)
				screen.selectedVisualGroups = new long[0];
		}

		string GetEventDetailsText(SportEvent se)
		{
			return GetCurrentMintues(se);
		}

		/// <summary>Groups are shown in the order the server gives them.</summary>
		int Compare(IParentObject v1, IParentObject v2)
		{
			return ((CommonBetsEventValuesWrapper.GroupsContainerWrapper)v1).obj.Order.CompareTo(((CommonBetsEventValuesWrapper.GroupsContainerWrapper)v2).obj.Order);
		}

		void HideProgressBar()
		{
			HideLoading();
		}

		/// <summary>
		/// The text behind an empty list tells why the event has no odds.
		/// </summary>
		void UpdateBackgroundText()
		{
			var emptyText = View == null ? null : View.FindViewById<TextView>(Resource.Id.emptyText);
			if (emptyText == null)
				return;
			if (xf == null)
			{
				emptyText.Text = "";
				return;
			}
			switch (xf.BettingStatus)
			{
				case SportEvent.EventBettingStatus.Finished:
					emptyText.Text = GetString(Resource.String.eventIsFinishedText);
					break;
				case SportEvent.EventBettingStatus.Suspended:
				case SportEvent.EventBettingStatus.WaitingForEventPause:
					emptyText.Text = GetString(Resource.String.eventIsPaused);
					break;
				default:
					emptyText.Text = GetString(Resource.String.event_no_odds);
					break;
			}
		}

		void ShowView()
		{
			var emptyText = View == null ? null : View.FindViewById<TextView>(Resource.Id.emptyText);
			if (emptyText != null)
				emptyText.Visibility = ViewStates.Visible;
		}

		void HideView()
		{
			var emptyText = View == null ? null : View.FindViewById<TextView>(Resource.Id.emptyText);
			if (emptyText != null)
				emptyText.Visibility = ViewStates.Gone;
		}

		async void OnWsMessageRun(BetsManager.WebSocketMessageReceivedEventArgs args)
		{
			try
			{
				if (yc == null)
					return;
				await yc.ApplyWebSocketChanges(args);
				await ShowEventOf(yc);
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		/// <summary>
		/// Loads the event's odds and draws them.
		/// </summary>
		async Task LoadEvent(long eventId)
		{
			if (ClearAsyncOperations())
				return;
			var cts = new CancellationTokenSource();
			ctsList.Add(cts);
			var token = cts.Token;
			AdjustRefreshMenuItem();
			try
			{
				var result = await BetsManager.GetLiveEventsDetailedTaskAsync(token, 0, new long[] { eventId }, LanguageMapper.CurrentLanguage);
				if (!token.IsCancellationRequested)
					ctsList.Remove(cts);
				AdjustRefreshMenuItem();
				if (!isVisible || token.IsCancellationRequested)
					return;
				if (result.Error != null)
				{
					(Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.errorRetrieveEvents, result.Error, async () => await LoadEvent(eventId));
					return;
				}
				yc = result;
				await ShowEventOf(result);
				await ReloadSportEvent();
				// As after the other live loads: the live channel, or else the autorefresh countdown.
				ToggleWebsocketIfNecesary();
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		async Task ShowEventOf(SportTypePayloadCompletedEventArgs payload)
		{
			var se = payload.NewOrModifiedItems.Values
				.SelectMany(sport => sport.Championships.Values)
				.SelectMany(championship => championship.Events.Values)
				.FirstOrDefault(candidate => candidate.Id == xr);
			if (se == null)
				return;
			// The odds that moved since the last drawing are marked.
			if (xf != null && xf != se)
			{
				BetsManager.DetermineChanges(xf.MainCoefficients, se.MainCoefficients);
				BetsManager.DetermineChanges(xf.ExtraCoefficients, se.ExtraCoefficients);
			}
			sportEvent = se;
			await UpdateEventValuesAsync(se);
			var containers = new List<IParentObject>();
			CommonBetsEventValuesWrapper.GenerateList(containers, se.MainCoefficients);
			CommonBetsEventValuesWrapper.GenerateList(containers, se.ExtraCoefficients);
			expandableEventsList.Clear();
			expandableEventsList.AddRange(FilterVisualGroups(containers));
			xf = se;
			dataTimestamp = DateTime.UtcNow;
			await refreshEvents();
		}
	}
}
