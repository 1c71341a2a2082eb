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

		/// <summary>The screen after the command, checked to be the activity, resumed, with the views, and no exception.</summary>
		string Opens(string command, string activity, params string[] views)
		{
			string screen = Phone.Run(command);
			Assert.StartsWith("== " + activity + " ", screen);
			Assert.True(Phone.Resumed, activity + " did not reach OnResume");
			Assert.DoesNotContain("!!", screen);
			foreach (string view in views)
				Assert.Contains(" " + view, screen);
			return screen;
		}

		[Fact]
		public void Job5_TheLineGoesFromTheSportsToAnEventsOddsThroughItsSportDateAndBetTypeFilters()
		{
			fixture.Home();
			try
			{
				Opens("tap \"Pre-match\"", "BetsSportTypesScreen", "textSportName \"Football\"", "textSportName \"Tennis\"");
				Phone.Run("menu selectAllTypes");
				string championships = Opens("tap goWindowButton", "BetsChampionshipsScreen", "ChampionshipName \"Premier League\"", "ChampionshipName \"ATP Vienna\"");
				Assert.Contains("SportTypeName \"Ice Hockey\"", championships);
				Phone.Run("back");
				Phone.Run("menu deselectType");

				Phone.Run("item awayTeamsListView 0");
				Assert.DoesNotContain("ATP Vienna", Phone.Screen());
				string events = Opens("item expandableList 0.1", "BetsEventsListScreen", "lblListHeader \"Premier League\"", "textViewName \"Arsenal\"", "textViewName \"Everton\"");
				Assert.Contains("textViewAway \"Chelsea\"", events);

				// Arsenal - Chelsea begins in two hours, Everton - Fulham in two days.
				Phone.Run("menu mnuFilterByDate");
				events = Phone.Run("item beginDateFilterList 7");
				Assert.Contains("textViewName \"Arsenal\"", events);
				Assert.DoesNotContain("Everton", events);

				string odds = Opens("item betsChampionshipsList 0.0", "BetsEventValuesScreen", "tvEventChampionship \"Premier League\"", "tvEventName \"Arsenal - Chelsea\"");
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
				Opens("tap \"Live\"", "LanleZaSportTypesScreen", "textSportName \"Football\"");
				string live = Opens("item lvSportTypes 0", "LanleZaEventsListScreen", "lblListHeader \"Premier League\"", "txtEventTitle \"Leeds - Wolves\"");
				Assert.Contains("txtEventComment \"0:0\"", live);
				Assert.DoesNotContain("Arsenal", live);

				string leeds = Opens("item ExpandableList 1.0", "LanleZaEventValuesScreen", "titleNameSportGames \"Premier League\"", "eventWidgetTitleHomeTextValue \"Leeds\"");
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

				// The statistics screen opens; the link it reads is a hidden string, so the server knows no such page.
				Opens("tap ButtonStat", "StatisticsScreen", "statisticsWebView");
				Phone.Run("tap \"OK\"");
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
				string calendar = Opens("tap \"Live calendar\"", "LiveEventsCalendarScreen", "eventTitle \"Arsenal - Chelsea\"", "eventTitle \"Rune - Fritz\"");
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
				Opens("tap \"Pre-match betting\"", "BetsSportTypesScreen", "toolbar_title \"Pre-match\"", "awayTeamsListView");
				Opens("item awayTeamsListView 0", "BetsChampionshipsScreen", "toolbar_title \"Championships\"", "expandableList");
				Opens("item expandableList 0.1", "BetsEventsListScreen", "toolbar_title \"Events\"", "betsChampionshipsList");
				Opens("item betsChampionshipsList 0.0", "BetsEventValuesScreen", "toolbar_title \"Odds\"", "BetItemListView1");

				Phone.Run("menu home");
				Opens("tap \"Live betting\"", "LanleZaSportTypesScreen", "toolbar_title \"Live\"", "lvSportTypes");
				Opens("item lvSportTypes 0", "LanleZaEventsListScreen", "toolbar_title \"Live events\"", "ExpandableList");
				Opens("item ExpandableList 1.0", "LanleZaEventValuesScreen", "toolbar_title \"Live event\"", "scorebordBG", "BetItemListView1");
				Opens("tap ButtonStat", "StatisticsScreen", "toolbar_title \"Statistics\"", "statisticsWebView");
				Phone.Run("tap \"OK\"");

				Phone.Run("menu home");
				Opens("tap \"Live calendar\"", "LiveEventsCalendarScreen", "toolbar_title \"Live calendar\"", "EventsList");

				fixture.Home();
				Opens("tap llLanleZa", "LanleZaScreen", "SportTypeList", "textSportName \"Football\"");
				string chooser = Opens("item SportTypeList 0", "LanleZaScreen", "lvLiveChooser", "txtEventTitle \"Leeds - Wolves\"");
				Assert.DoesNotContain("Rune", chooser);
			}
			finally
			{
				fixture.Home();
			}
		}
	}
}
