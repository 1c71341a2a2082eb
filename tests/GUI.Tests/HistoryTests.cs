using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace GUI.Tests
{
	/// <summary>
	/// Results, live scores and the account's history (open and settled bets, operations, withdrawal requests), as a
	/// user reaches them from the dashboard and the drawer. The history belongs to records@test.example.
	/// </summary>
	[Collection("phone")]
	public class HistoryTests
	{
		const string Login = "records@test.example", Password = "records-pass";
		static readonly CultureInfo English = CultureInfo.GetCultureInfo("en-US");
		readonly PhoneFixture fixture;

		public HistoryTests(PhoneFixture fixture)
		{
			this.fixture = fixture;
		}

		/// <summary>
		/// Opens an item of the drawer (the account's items come once the account info has arrived); gives the screen
		/// after the tap, or once it shows the text given.
		/// </summary>
		string OpenFromDrawer(string item, string shows = null)
		{
			var phone = fixture.Phone;
			phone.Run("menu home");
			Assert.True(phone.WaitForText("titleTextView \"" + item + "\"", 5000), "the drawer has no " + item);
			string screen = phone.Run("tap \"" + item + "\"");
			if (shows == null)
				return screen;
			Assert.True(phone.WaitForText(shows, 5000), item + " shows no " + shows);
			return phone.Screen();
		}

		[Fact]
		public void ResultsOfTheDayBeforeBySportAndOfADayFromTheCalendar()
		{
			var phone = fixture.Phone;
			fixture.Home();
			phone.Run("tap \"Results\"");
			// The results move to the previous day before the calendar opens, so the calendar
			// starts on yesterday's month.
			phone.Run("tap btnPrevDay");
			Assert.True(phone.WaitForText("Premier League", 5000));
			phone.Run("menu eventsScoreResultItemAll");
			string tennis = phone.Run("tap \"Tennis\"");
			phone.Run("tap btnSelectDate");
			DateTime today = DateTime.Today;
			// On the first of a month, yesterday lies in another month, and today's cell is then
			// picked by day and short month name, e.g. "1 Mar". Otherwise the day number alone
			// picks it.
			string day = today.Month == today.AddDays(-1).Month ? today.Day.ToString() : today.ToString("d MMM", English);
			string chosen = phone.Run("tap \"" + day + "\"");
			phone.Run("back");

			Assert.Contains("lblListHeader \"ATP Vienna\"", tennis);
			Assert.DoesNotContain("Premier League", tennis);
			Assert.Contains("btnSelectDate \"" + today.ToString("d", English) + "\"", chosen);
			Assert.DoesNotContain("!!", tennis + chosen);
		}

		/// <summary>
		/// The live scores show a change of a live event on the server at their next load: through the Refresh item, and
		/// when the screen opens again.
		/// </summary>
		[Fact]
		public void LiveScoresOpenWithTheLiveEventsFilterBySportAndShowTheirChanges()
		{
			var phone = fixture.Phone;
			Server.Areas.Events events = fixture.Server.Api.Areas.OfType<Server.Areas.Events>().Single();
			fixture.Home();
			try
			{
				phone.Run("tap \"Live scores\"");
				// The Refresh item shows that the list has loaded. The screen is taken only then.
				Assert.True(phone.WaitForText("action_refresh_scores \"Refresh\" |", 5000));
				string all = phone.Screen();
				events.ChangeLiveEvent(1013, "2:1", 0);
				string goal = phone.Run("menu action_refresh_scores");
				phone.Run("menu action_filter_scores");
				string hockey = phone.Run("tap \"Ice Hockey\"");
				phone.Run("back");
				// This change lands while the screen is closed and must show when the screen opens
				// again.
				events.ChangeLiveEvent(3012, "3:1", 0);
				phone.Run("tap \"Live scores\"");
				Assert.True(phone.WaitForText("Ak Bars - Avangard", 5000));
				string reopened = phone.Screen();
				phone.Run("back");

				Assert.DoesNotContain("-- AlertDialog", all);
				Assert.Contains("txtEventName \"Ak Bars - Avangard\"", all);
				Assert.Matches("\"Leeds - Wolves\"\\s+TextView txtEventScore \"2:1\"", goal);
				Assert.Contains("lblListHeader \"KHL\"", hockey);
				Assert.DoesNotContain("Leeds - Wolves", hockey);
				Assert.Matches("\"Ak Bars - Avangard\"\\s+TextView txtEventScore \"3:1\"", reopened);
			}
			finally
			{
				// These are the seeded scores the other tests read.
				events.ChangeLiveEvent(1013, "0:0", 0);
				events.ChangeLiveEvent(3012, "1:1", 0);
			}
		}

		[Fact]
		public void OpenBetsAndSettledBetsByDay()
		{
			var phone = fixture.Phone;
			fixture.LogIn(Login, Password);
			string open = OpenFromDrawer("Open bets", "BetTypeShowing");
			string latest = OpenFromDrawer("Settled bets", "tvBetNumber");
			string before = phone.Run("tap NextDayButton");
			phone.Run("tap SelectDateButton");
			string chosen = phone.Run("tap \"5 (1)\"");
			fixture.LogOut();

			Assert.Contains("Header \"10/12\"", open);
			Assert.Contains("CoefficientShowing \"2.1\"", open);
			Assert.Contains("tvDate \"05.12\"", latest);
			Assert.Contains("tvBetNumber \"Bet No. 65002\"", latest);
			Assert.Contains("tvDate \"02.12\"", before);
			Assert.Contains("tvBetNumber \"Bet No. 65003\"", before);
			Assert.Contains("tvBetNumber \"Bet No. 65002\"", chosen);
			Assert.DoesNotContain("!!", open + latest + before + chosen);
		}

		[Fact]
		public void AccountOperationsByPageAndFromTheFailedPaymentLink()
		{
			var phone = fixture.Phone;
			fixture.LogIn(Login, Password);
			// The account has 66 operations. The first page lists 64 of them, newest first, and
			// page 2 lists the remaining 2.
			string first = OpenFromDrawer("Account operations", "lvOperations [64 items]");
			string second = phone.Run("tap btn2");
			// The failed-payment link lands on the account operations, back at the first page.
			string link = phone.Run("link bcapp://payment/fail");
			fixture.LogOut();

			Assert.Contains("Name \"Deposit 66\"", first);
			Assert.Contains("ListView lvOperations [2 items]", second);
			Assert.Contains("Name \"Deposit 1\"", second);
			Assert.Contains("btn2 \"2\" [selected]", second);
			Assert.StartsWith("== AccountOperations", link);
			Assert.Contains("Name \"Deposit 66\"", link);
		}

		[Fact]
		public void AWithdrawalRequestIsCancelled()
		{
			var phone = fixture.Phone;
			fixture.LogIn(Login, Password);
			string before = OpenFromDrawer("Withdrawal requests", "statusText");
			string after = phone.Run("tap cancelButton");
			string drawer = phone.Run("menu home");
			fixture.LogOut();

			Assert.Contains("Date \"09.12\"", before);
			Assert.Contains("statusText \"Being checked\"", before);
			Assert.Contains("cancelButton", before);
			Assert.Contains("statusText \"Cancelled\"", after);
			Assert.DoesNotContain("cancelButton", after);
			Assert.DoesNotContain("!!", after + drawer);
		}

		/// <summary>Each activity of the results and the history, opened where the app opens it, reaches OnResume with its views.</summary>
		[Fact]
		public void EachActivityOpensWithItsViews()
		{
			var phone = fixture.Phone;
			void Opened(string screen, string views)
			{
				// Resumed holds only if the activity got through OnResume without failing.
				Assert.True(phone.Resumed, "not resumed:\n" + screen);
				foreach (string view in views.Split(','))
					Assert.Contains(view, screen);
				Assert.DoesNotContain("!!", screen);
			}

			fixture.Home();
			Opened(phone.Run("tap \"Results\""), "ScoresScreen,btnPrevDay,btnSelectDate,btnNextDay,lvChampionships");
			phone.Run("back");
			Opened(phone.Run("tap \"Live scores\""), "LiveScoresScreen,livescoresSportsEventsList");
			phone.Run("back");
			fixture.LogIn(Login, Password);
			Opened(OpenFromDrawer("Open bets"), "CurrentBets,current_bets_list");
			Opened(OpenFromDrawer("Settled bets", "tvBetNumber"), "CalcualtedBets,PreviousDayButton,SelectDateButton,NextDayButton,ListView");
			Opened(phone.Run("tap SelectDateButton"), "DateSelectScreen,calendar_view");
			phone.Run("back");
			Opened(OpenFromDrawer("Account operations"), "AccountOperations,lvOperations,lvPager");
			Opened(OpenFromDrawer("Withdrawal requests"), "AccountWithdrawals,listView");
			fixture.LogOut();
		}
	}
}
