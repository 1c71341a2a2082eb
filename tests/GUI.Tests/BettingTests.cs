using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Device;
using GUIAndroidService;
using Xunit;

namespace GUI.Tests
{
	/// <summary>
	/// Jobs 5 (line), 7 (live) and 11 (live events calendar) on the device, as a user does them, and the screens they pass.
	/// </summary>
	[Collection("phone")]
	public class BettingTests
	{
		readonly PhoneFixture fixture;

		public BettingTests(PhoneFixture fixture)
		{
			this.fixture = fixture;
		}

		Phone Phone => fixture.Phone;

		/// <summary>
		/// Single throws unless the server has exactly one Events area.
		/// </summary>
		Server.Areas.Events Events => fixture.Server.Api.Areas.OfType<Server.Areas.Events>().Single();

		Server.Areas.Carts Carts => fixture.Server.Api.Areas.OfType<Server.Areas.Carts>().Single();

		[Fact]
		public void TheLineGoesFromTheSportsToAnEventsOddsThroughItsSportDateAndBetTypeFiltersAndTwoOddsGoToTheCart()
		{
			// Logging in inside try means finally logs out even when an assertion fails, so the
			// next test starts logged out.
			try
			{
				fixture.LogIn("inplay@test.example", "inplay-pass");
				fixture.Home();
				string sports = fixture.Opens("tap \"Pre-match\"", "BetsSportTypesScreen", "textSportName \"Football\"", "textSportName \"Tennis\"");
				// The lists come without their events: counts and date filters follow the server's. Rune - Fritz begins within the hour.
				Assert.Matches("textSportName \"Football\"\\s+TextView textEventsCount \"5\"", sports);
				Phone.Run("menu selectType");
				// Date filter entry 1 leaves only the tennis event; entry 0, chosen again below,
				// restores the full list for the steps that follow.
				sports = Phone.Run("item beginDateFilterList 1");
				Assert.Matches("textSportName \"Tennis\"\\s+TextView textEventsCount \"1\"", sports);
				Assert.DoesNotContain("Football", sports);
				Phone.Run("menu selectType");
				Phone.Run("item beginDateFilterList 0");
				// With all types selected, goWindowButton opens the championships of every sport,
				// hockey included.
				Phone.Run("menu selectAllTypes");
				string championships = fixture.Opens("tap goWindowButton", "BetsChampionshipsScreen", "ChampionshipName \"Premier League\"", "ChampionshipName \"ATP Vienna\"");
				Assert.Contains("SportTypeName \"Ice Hockey\"", championships);
				Assert.Matches("ChampionshipName \"Premier League\"\\s+TextView ChampionshipEventCount \"2\"", championships);
				Phone.Run("menu settings_timer_menu_item");
				championships = Phone.Run("item beginDateFilterList 1");
				Assert.Contains("ChampionshipName \"ATP Vienna\"", championships);
				Assert.DoesNotContain("Premier League", championships);
				Phone.Run("menu settings_timer_menu_item");
				Phone.Run("item beginDateFilterList 0");
				// Going back and deselecting the types makes the next tap open a single sport,
				// which is why ATP Vienna is then absent.
				Phone.Run("back");
				Phone.Run("menu deselectType");

				Phone.Run("item awayTeamsListView 0");
				Assert.DoesNotContain("ATP Vienna", Phone.Screen());
				string events = fixture.Opens("item expandableList 0.1", "BetsEventsListScreen", "lblListHeader \"Premier League\"", "textViewName \"Arsenal\"", "textViewName \"Everton\"");
				Assert.Contains("textViewAway \"Chelsea\"", events);

				// Arsenal - Chelsea begins in two hours, Everton - Fulham in two days.
				Phone.Run("menu mnuFilterByDate");
				// Date filter entry 7 lets the event two hours away through and drops the one two
				// days away.
				events = Phone.Run("item beginDateFilterList 7");
				Assert.Contains("textViewName \"Arsenal\"", events);
				Assert.DoesNotContain("Everton", events);

				string odds = fixture.Opens("item betsChampionshipsList 0.0", "BetsEventValuesScreen", "tvEventChampionship \"Premier League\"", "tvEventName \"Arsenal - Chelsea\"",
					"containerName \"Match result\"", "containerName \"Total goals\"", "containerName \"Double chance\"");
				Assert.DoesNotContain("No odds", odds);
				odds = Phone.Run("item BetItemListView1 0");
				// The expected text contains the exact newlines and indentation of the screen
				// text, so it stops matching if the nesting of these views changes.
				Assert.Contains("coefficientHeaderCell \"1\"\n              TextView coefficientCell \"1.85\"\n              TextView coefficientHeaderCell \"X\"\n              TextView coefficientCell \"3.4\"", odds);

				// The bet type filter lists the markets' groups and keeps the one chosen.
				string filter = Phone.Run("menu action_filter");
				Assert.Contains("betTypeTitleTextView \"Main\"", filter);
				Assert.Contains("betTypeTitleTextView \"Double chance\"", filter);
				// Bet type entry 2 keeps only the Total goals market, so the first expandable item
				// is now that market and "1.9" is its Over 2.5 price.
				odds = Phone.Run("item betTypesList 2");
				Assert.Contains("containerName \"Total goals\"", odds);
				Assert.DoesNotContain("Match result", odds);
				Phone.Run("item BetItemListView1 0");
				Assert.Contains("Total goals - Over 2.5 at 1.9 added to the cart", Phone.Run("tap \"1.9\""));

				Phone.Run("back");
				// Resetting the date filter to entry 0 brings Everton - Fulham back for the second
				// selection.
				Phone.Run("menu mnuFilterByDate");
				Assert.Contains("textViewName \"Everton\"", Phone.Run("item beginDateFilterList 0"));
				fixture.Opens("item betsChampionshipsList 0.1", "BetsEventValuesScreen", "tvEventName \"Everton - Fulham\"", "containerName \"Match result\"");
				Phone.Run("item BetItemListView1 0");
				odds = Phone.Run("tap \"3.6\"");
				Assert.Contains("Match result - 2 at 3.6 added to the cart", odds);
				// The cart badge counts both selections, one from each event.
				Assert.Contains("action_cart \"Cart\" {\"2\"}", odds);

				string cart = fixture.Opens("menu action_cart", "CartListItems", "listViewCart [2 items]");
				Assert.Contains("SelectionName_TextView \"Arsenal - Chelsea\"\n            TextView Coefficient_TextView \"1.9\"\n            TextView Symbol_TextView \"Over 2.5\"", cart);
				Assert.Contains("SelectionName_TextView \"Everton - Fulham\"\n            TextView Coefficient_TextView \"3.6\"\n            TextView Symbol_TextView \"Fulham\"", cart);
				Assert.Contains("cart_line_counter \"2\"", fixture.Home());
			}
			finally
			{
				fixture.LogOut();
			}
		}

		[Fact]
		public void ALiveEventOpensWithItsScoreAndOddsFollowsTheServerAddsToTheLiveCartPlacesAQuickBetAndOpensItsStatistics()
		{
			try
			{
				fixture.LogIn("inplay@test.example", "inplay-pass");
				fixture.Home();
				fixture.Opens("tap \"Live\"", "LanleZaSportTypesScreen", "textSportName \"Football\"");
				string live = fixture.Opens("item lvSportTypes 0", "LanleZaEventsListScreen", "lblListHeader \"Premier League\"", "txtEventTitle \"Leeds - Wolves\"");
				Assert.Contains("txtEventComment \"0:0\"", live);
				Assert.DoesNotContain("Arsenal", live);

				string leeds = fixture.Opens("item ExpandableList 1.0", "LanleZaEventValuesScreen", "titleNameSportGames \"Premier League\"", "eventWidgetTitleHomeTextValue \"Leeds\"");
				Assert.Contains("eventWidgetTitleAwayTextValue \"Wolves\"", leeds);
				Assert.Contains("eventWidgetTitleGameSubValue \"0:0\"", leeds);
				Assert.Contains("containerName \"Match result\"", leeds);
				Assert.Contains("containerName \"Total goals\"", leeds);
				Assert.DoesNotContain("No odds", leeds);
				// Both commands' output is joined so that the expand step and the tap step can be
				// checked together.
				string added = Phone.Run("item BetItemListView1 0") + Phone.Run("tap \"2.6\"");
				Assert.Contains("Match result - 1 at 2.6 added to the cart", added);
				Assert.Contains("action_cart \"Cart\" {\"1\"}", added);

				// A goal and a moved coefficient on the server reach the open event when it loads again.
				Events.ChangeLiveEvent(1013, "2:1", 0);
				// The new coefficient must show at the "2" outcome once the event's odds load
				// again.
				Carts.SetCoefficient(51303, 3.1);
				Assert.Contains("eventWidgetTitleGameSubValue \"2:1\"", Phone.Run("tap swipe_container"));
				Assert.Contains("coefficientHeaderCell \"2\"\n              TextView coefficientCell \"3.1\"", Phone.Run("item BetItemListView1 0"));

				// The drawer's balance is read before the quick bet so that the stake of 5 can be
				// checked against it afterwards.
				double before = Balance(Phone.Run("menu home"));
				Phone.Run("back");
				// The same menu item turns quick bet on here and, at the second tap below, off
				// again.
				Assert.Contains("quick_bet_min_bet \"Minimum stake: 2 €\"", Phone.Run("menu action_autoupdate"));
				Phone.Run("type quick_bet_bid 5");
				Phone.Run("tap \"OK\"");
				Assert.Contains("Quick bet is on", string.Join("|", Phone.ToastsShown));
				// With quick bet on, tapping a coefficient asks for confirmation of the stake
				// entered before.
				Assert.Contains("Stake 5 € at odds 2.9?", Phone.Run("tap \"2.9\""));
				string placed = fixture.Opens("tap \"Place bet\"", "LiveCartCheckoutCompleted", "tv_checkout_completed_status \"Your bets have been processed\"", "lv_cart_checkouted_items [1 items]");
				Assert.Contains("SelectionName_TextView \"Leeds - Wolves\"\n          TextView SelectionAmountLabel_TextView \"5 €\"\n          TextView Coefficient_TextView \"2.9\"\n          TextView Symbol_TextView \"Draw\"", placed);
				Phone.Run("back");
				string drawer = Phone.Run("menu home");
				// The balance must drop by exactly the quick-bet stake, for example from 100 to
				// 95.
				Assert.Equal(before - 5, Balance(drawer));
				Phone.Run("item listViewMenu 0");
				fixture.Opens("item listViewMenu 0.0", "CurrentBets", "CoefficientShowing \"2.9\"", "BetSumShowing \"5, €\"");
				Phone.Run("back");
				Phone.Run("menu action_autoupdate");
				Assert.Contains("Quick bet is off", string.Join("|", Phone.ToastsShown));

				// The statistics the server holds for the event's link.
				fixture.Opens("tap ButtonStat", "StatisticsScreen", "statisticsWebView \"Leeds - Wolves\\n\\nLeeds - Wolves\\n\\nPremier League\"");
				Phone.Run("back");
				// Two steps back return to the live event list that was loaded before the goal.
				Phone.Run("back");
				// The list loaded before the goal shows it at its next load.
				Assert.Contains("txtEventComment \"2:1\"", Phone.Run("tap Refresher"));

				// A quick bet that ends while no event screen is open is told by a notification that opens its result.
				fixture.Home();
				var activity = Phone.CurrentActivity;
				// The checkout service is started directly with binary-serialized quick-bet
				// arguments while only the dashboard is open, so the result can reach the user
				// only as a notification.
				activity.RunOnUiThread(() => activity.StartService(new Intent(activity, typeof(CheckoutService)).SetAction(CheckoutService.ACTION_CHECKOUT_QUICK_BET)
					.PutExtra(CheckoutService.EXTRA_CHECKOUT_PARAMS, Core.Serializer.BinarySerializeObject(new CheckoutQuickArgs { idBet = 51302, position = 2, value = 2.9, sum = 5, champName = "Premier League" }))));
				Phone.Run("wait 100");
				// If no "Bets placed" notification is listed, the group is empty and the open
				// command below gets no id.
				string note = Regex.Match(Phone.Run("notes"), @"\[(\d+)\] ""Bets placed""").Groups[1].Value;
				fixture.Opens("open " + note, "LiveCartCheckoutCompleted", "lv_cart_checkouted_items [1 items]", "SelectionAmountLabel_TextView \"5 €\"");
			}
			finally
			{
				// The score and the coefficient are put back to the values the other tests expect,
				// whether or not the test passed.
				Events.ChangeLiveEvent(1013, "0:0", 0);
				Carts.SetCoefficient(51303, 2.8);
				fixture.LogOut();
			}
		}

		/// <summary>
		/// Gets the drawer's balance as a number, read with the invariant culture so a dot is
		/// always the decimal separator: "Balance: 95.5" gives 95.5. A drawer without the label
		/// leaves an empty string, and double.Parse then throws.
		/// </summary>
		static double Balance(string drawer)
		{
			return double.Parse(Regex.Match(drawer, "Balance: ([0-9.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void TheLiveCalendarListsTheComingEventsByDayAndFiltersThemBySport()
		{
			fixture.Home();
			try
			{
				string calendar = fixture.Opens("tap \"Live calendar\"", "LiveEventsCalendarScreen", "eventTitle \"Arsenal - Chelsea\"", "eventTitle \"Rune - Fritz\"");
				Assert.Contains("champOrSportMarker \"ATP Vienna\"", calendar);
				// The line holds the calendar's events: the first, Rune - Fritz, opens its line odds.
				fixture.Opens("tap addEvent", "BetsEventValuesScreen", "tvEventName \"Rune - Fritz\"");
				Phone.Run("back");
				Assert.Contains("lblListSportTypeHeader \"Tennis\"", Phone.Run("menu FilterItem"));
				calendar = Phone.Run("item filterSportTypesList 0");
				// Run does not check the screen the way Opens does, so the screen is asserted to
				// still be the calendar.
				Assert.StartsWith("== LiveEventsCalendarScreen", calendar);
				Assert.Contains("eventTitle \"Arsenal - Chelsea\"", calendar);
				Assert.DoesNotContain("Rune - Fritz", calendar);
			}
			finally
			{
				fixture.Home();
			}
		}

		[Fact]
		public void TheLineAndLiveScreensOpenFromTheDrawerAndTheDashboardResumedWithTheirViews()
		{
			fixture.Home();
			try
			{
				Phone.Run("menu home");
				fixture.Opens("tap \"Pre-match betting\"", "BetsSportTypesScreen", "toolbar_title \"Pre-match\"", "awayTeamsListView");
				fixture.Opens("item awayTeamsListView 0", "BetsChampionshipsScreen", "toolbar_title \"Championships\"", "expandableList");
				// Each step checks the toolbar title together with the list view that screen
				// needs.
				fixture.Opens("item expandableList 0.1", "BetsEventsListScreen", "toolbar_title \"Events\"", "betsChampionshipsList");
				fixture.Opens("item betsChampionshipsList 0.0", "BetsEventValuesScreen", "toolbar_title \"Odds\"", "BetItemListView1");

				Phone.Run("menu home");
				fixture.Opens("tap \"Live betting\"", "LanleZaSportTypesScreen", "toolbar_title \"Live\"", "lvSportTypes");
				fixture.Opens("item lvSportTypes 0", "LanleZaEventsListScreen", "toolbar_title \"Live events\"", "ExpandableList");
				fixture.Opens("item ExpandableList 1.0", "LanleZaEventValuesScreen", "toolbar_title \"Live event\"", "scorebordBG", "BetItemListView1");
				fixture.Opens("tap ButtonStat", "StatisticsScreen", "toolbar_title \"Statistics\"", "statisticsWebView");

				Phone.Run("menu home");
				fixture.Opens("tap \"Live calendar\"", "LiveEventsCalendarScreen", "toolbar_title \"Live calendar\"", "EventsList");

				fixture.Home();
				fixture.Opens("tap llLanleZa", "LanleZaScreen", "SportTypeList", "textSportName \"Football\"");
				// Picking a sport on the dashboard's live screen shows its events in the same
				// activity.
				string chooser = fixture.Opens("item SportTypeList 0", "LanleZaScreen", "lvLiveChooser", "txtEventTitle \"Leeds - Wolves\"");
				Assert.DoesNotContain("Rune", chooser);
				fixture.Opens("item lvLiveChooser 1.0", "LanleZaEventValuesScreen", "titleNameSportGames \"Premier League\"", "eventWidgetTitleHomeTextValue \"Leeds\"");
				Phone.Run("back");
			}
			finally
			{
				fixture.Home();
			}
		}

		[Fact]
		public void TheLiveSportsOkButtonHidesWhenTheCheckedSportIsNoLongerLive()
		{
			fixture.Home();
			// The two events are looked up before any change so that finally can restore the same
			// objects.
			var football = new[] { 1023L, 1013L }.Select(id => Events.Find(id, out _, out _)).ToList();
			try
			{
				fixture.Opens("tap llLanleZa", "LanleZaScreen", "textSportName \"Football\"");
				// Checking the sport's checkbox is what makes the OK button appear.
				Assert.Contains("ButtonOk", Phone.Run("tap imageCheckbox"));

				// Football's live events end; the list comes again when the screen resumes.
				football.ForEach(e => e.Finished = true);
				Phone.Run("menu home");
				Phone.Run("tap \"Live calendar\"");
				// Leaving for the calendar and coming back makes the live screen resume and load
				// its list again.
				string sports = Phone.Run("back");
				Assert.StartsWith("== LanleZaScreen", sports);
				Assert.DoesNotContain("Football", sports);
				Assert.DoesNotContain("ButtonOk", sports);
			}
			finally
			{
				// Marking the events live again restores the data that the other live tests
				// expect.
				football.ForEach(e => e.Finished = false);
				fixture.Home();
			}
		}
	}
}
