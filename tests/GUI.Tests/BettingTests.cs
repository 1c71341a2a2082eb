using System.Linq;
using Device;
using Xunit;

namespace GUI.Tests
{
	/// <summary>
	/// Jobs 5 (line), 7 (live) and 11 (live events calendar) on the device, as a user does them, and the screens they pass.
	/// The odds of an event stay empty: their keys are read through the hidden string table (README, "Blocked").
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

		Server.Areas.Events Events => fixture.Server.Api.Areas.OfType<Server.Areas.Events>().Single();

		[Fact]
		public void Job5_TheLineGoesFromTheSportsToAnEventsOddsThroughItsSportDateAndBetTypeFilters()
		{
			fixture.Home();
			try
			{
				fixture.Opens("tap \"Pre-match\"", "BetsSportTypesScreen", "textSportName \"Football\"", "textSportName \"Tennis\"");
				Phone.Run("menu selectAllTypes");
				string championships = fixture.Opens("tap goWindowButton", "BetsChampionshipsScreen", "ChampionshipName \"Premier League\"", "ChampionshipName \"ATP Vienna\"");
				Assert.Contains("SportTypeName \"Ice Hockey\"", championships);
				Phone.Run("back");
				Phone.Run("menu deselectType");

				Phone.Run("item awayTeamsListView 0");
				Assert.DoesNotContain("ATP Vienna", Phone.Screen());
				string events = fixture.Opens("item expandableList 0.1", "BetsEventsListScreen", "lblListHeader \"Premier League\"", "textViewName \"Arsenal\"", "textViewName \"Everton\"");
				Assert.Contains("textViewAway \"Chelsea\"", events);

				// Arsenal - Chelsea begins in two hours, Everton - Fulham in two days.
				Phone.Run("menu mnuFilterByDate");
				events = Phone.Run("item beginDateFilterList 7");
				Assert.Contains("textViewName \"Arsenal\"", events);
				Assert.DoesNotContain("Everton", events);

				string odds = fixture.Opens("item betsChampionshipsList 0.0", "BetsEventValuesScreen", "tvEventChampionship \"Premier League\"", "tvEventName \"Arsenal - Chelsea\"");
				Assert.Contains("emptyText \"No odds for this event\"", odds);
				Assert.Contains("betTypeTitleTextView \"All markets\"", Phone.Run("menu action_filter"));
				Assert.Contains("tvEventName \"Arsenal - Chelsea\"", Phone.Run("tap filterBetTypesOKButton"));

				Phone.Run("back");
				Phone.Run("menu mnuFilterByDate");
				Assert.Contains("textViewName \"Everton\"", Phone.Run("item beginDateFilterList 0"));
			}
			finally
			{
				fixture.Home();
			}
		}

		[Fact]
		public void Job7_ALiveEventOpensWithItsScoreFollowsTheServerTakesQuickBetModeAndOpensItsStatistics()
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
				Assert.Contains("emptyText \"No odds for this event\"", leeds);

				// A goal on the server reaches the open event when it loads again.
				Events.ChangeLiveEvent(1013, "1:0", 0);
				Assert.Contains("eventWidgetTitleGameSubValue \"1:0\"", Phone.Run("tap swipe_container"));

				Assert.Contains("quick_bet_min_bet \"Minimum stake: 2 €\"", Phone.Run("menu action_autoupdate"));
				Phone.Run("type quick_bet_bid 5");
				Phone.Run("tap \"OK\"");
				Assert.Contains("Quick bet is on", string.Join("|", Phone.ToastsShown));
				Phone.Run("menu action_autoupdate");
				Assert.Contains("Quick bet is off", string.Join("|", Phone.ToastsShown));

				// The statistics the server holds for the event's link.
				fixture.Opens("tap ButtonStat", "StatisticsScreen", "statisticsWebView \"Leeds - Wolves\\n\\nLeeds - Wolves\\n\\nPremier League\"");
				Phone.Run("back");
				Assert.Contains("txtEventComment \"1:0\"", Phone.Run("back"));
			}
			finally
			{
				Events.ChangeLiveEvent(1013, "0:0", 0);
				fixture.LogOut();
			}
		}

		[Fact]
		public void Job11_TheLiveCalendarListsTheComingEventsByDayAndFiltersThemBySport()
		{
			fixture.Home();
			try
			{
				string calendar = fixture.Opens("tap \"Live calendar\"", "LiveEventsCalendarScreen", "eventTitle \"Arsenal - Chelsea\"", "eventTitle \"Rune - Fritz\"");
				Assert.Contains("champOrSportMarker \"ATP Vienna\"", calendar);
				Assert.Contains("lblListSportTypeHeader \"Tennis\"", Phone.Run("menu FilterItem"));
				calendar = Phone.Run("item filterSportTypesList 0");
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
	}
}
