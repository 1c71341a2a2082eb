using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Server.Areas;
using Xunit;

namespace GUI.Tests
{
	/// <summary>
	/// Account and app upkeep: log in and out, registration, password recovery, account info and payment password,
	/// notifications, preferences, app update, the periodic service's upkeep, error details and report.
	/// </summary>
	[Collection("phone")]
	public class AccountTests
	{
		readonly PhoneFixture fixture;

		public AccountTests(PhoneFixture fixture)
		{
			this.fixture = fixture;
		}

		/// <summary>
		/// Gives what the device shows after the command.
		/// </summary>
		string Run(string command) => fixture.Phone.Run(command);

		/// <summary>
		/// Throws unless the server has exactly one area of the type.
		/// </summary>
		T Area<T>() => fixture.Server.Api.Areas.OfType<T>().Single();

		/// <summary>The number `notes` gives the alarm that sends the periodic service this action.</summary>
		string AlarmOf(string action) =>
			Regex.Match(Run("notes"), @"alarm \[(\d+)\][^\n]*action=com\.beltetra\.full\.periodic\.action\." + action + " ").Groups[1].Value;

		[Fact]
		public void LogInWithStayLoggedInThenLogOutFromTheDrawer()
		{
			fixture.Home();
			Run("menu home");
			Run("tap sliding_btn_authorize");
			Run("type edtEmailOrPhone gui-login@test.example");
			Run("type edtPassword gui-login-pass");
			// Ticks "Stay logged in".
			Run("tap cbMemorySettings");
			Run("tap btnGo");
			// The drawer's text is kept, then back closes the drawer.
			string drawer = Run("menu home");
			Run("back");

			string after = fixture.LogOut();
			string loggedOut = Run("menu home");
			Run("back");

			Assert.Contains("tvAccountLogin \"gui-login@test.example\"", drawer);
			Assert.Contains("sliding_btn_exit", drawer);
			Assert.StartsWith("== MainScreen", after);
			Assert.Contains("sliding_btn_authorize \"Log in\"", loggedOut);
		}

		[Fact]
		public void RegistrationWithTheCaptchaCodeMakesAUserWhoCanLogIn()
		{
			fixture.Home();
			Run("menu home");
			Run("tap sliding_btn_register");
			Run("type \"E-mail\" gui-new@test.example");
			Run("type \"Password\" gui-new-pass");
			Run("type \"Phone\" +375291112233");
			Run("item \"Country\" 1");
			var payments = Area<Payments>();
			// LastCaptcha is the one the registration form just received.
			Run("type \"Code from the picture\" " + payments.CaptchaCode(payments.LastCaptcha));
			string registered = Run("tap btnLogin");
			Run("tap \"Close\"");

			string loggedIn = fixture.LogIn("gui-new@test.example", "gui-new-pass");
			string drawer = Run("menu home");
			Run("back");
			long country = 0;
			// Reads the stored user behind the current token before logging out. Picking item 1 in
			// "Country" is expected to store id_country 2.
			Area<Account>().WithToken(Core.BL.Managers.AuthorizationManager.AuthorizationToken, user =>
			{
				country = Convert.ToInt64(((Dictionary<string, object>)user.Data["details"])["id_country"]);
				return null;
			});
			fixture.LogOut();

			Assert.Contains("-- AlertDialog \"Registration accepted\"", registered);
			Assert.StartsWith("== MainScreen", loggedIn);
			Assert.Contains("tvAccountLogin \"gui-new@test.example\"", drawer);
			Assert.Equal(2, country);
		}

		[Fact]
		public void ForgotPasswordShowsTheRecoveryPage()
		{
			fixture.Home();
			Run("menu home");
			Run("tap sliding_btn_authorize");
			string page = Run("tap tvAuth_ForgotPassword");
			string signIn = Run("back");
			Run("back");

			Assert.Contains("WebView webView \"Forgot your password?", page);
			Assert.Contains("Call support", page);
			Assert.Contains("Button btnGo", signIn);
		}

		[Fact]
		public void AccountInfoShowsTheAccountAndCreatesThePaymentPassword()
		{
			fixture.LogIn("gui-paypass@test.example", "gui-paypass-pass");
			Run("menu home");
			string info = Run("tap ivAccount");
			string created = Run("tap button_create_paypass");
			Run("tap \"OK\"");
			fixture.LogOut();

			Assert.StartsWith("== AccountInfo", info);
			Assert.Contains("result_account_info_id2 \"4002\"", info);
			Assert.Contains("result_balance_field \"1,500.50 €\"", info);
			Assert.Contains("TextView \"The payment password was sent to +375290004002\"", created);
			Assert.DoesNotContain("button_create_paypass", created);
		}

		[Fact]
		public void NotificationsAreListedMarkedReadAndPushedToTheDevice()
		{
			string dashboard = fixture.LogIn("gui-notes@test.example", "gui-notes-pass");
			string list = Run("menu menu_counter");
			string afterRead = Run("tap notificationItemReadButton");
			string bell = Run("back");
			Run("push message=\"Goal! 1:0\"");
			string notes = Run("notes");
			string opened = Run("open 0");
			fixture.LogOut();

			Assert.Contains("menu_counter \"Notifications\" {\"2\"}", dashboard);
			Assert.Contains("ListView notificationsListView [2 items]", list);
			Assert.Contains("notificationItemTitleText \"Payout\"", list);
			Assert.Contains("ListView notificationsListView [1 items]", afterRead);
			Assert.DoesNotContain("\"Payout\"", afterRead);
			Assert.Contains("menu_counter \"Notifications\" {\"1\"}", bell);
			Assert.Contains("Goal! 1:0", notes);
			Assert.StartsWith("== MainScreen", opened);
		}

		/// <summary>Types the live events' refresh interval in Settings, from the dashboard; gives the Settings screen.</summary>
		string SetLiveEventsRefreshInterval(string seconds)
		{
			fixture.Home();
			Run("menu home");
			Run("menu settingsMenuItem");
			Run("tap \"Live events refresh interval, seconds\"");
			Run("type edit " + seconds);
			string preferences = Run("tap \"OK\"");
			Run("back");
			return preferences;
		}

		[Fact]
		public void PreferencesKeepTheScreenOnAndSetTheLiveRefreshInterval()
		{
			fixture.Home();
			Run("menu home");
			string preferences = Run("menu settingsMenuItem");
			// Tapped twice across two visits, on then off, so the preference ends as it began.
			Run("tap \"Keep the screen on\"");
			string back = Run("back");
			Run("menu settingsMenuItem");
			Run("tap \"Keep the screen on\"");
			string off = Run("back");
			bool everyThreeSeconds;
			string interval;
			// finally puts the interval back to 10, the value the Settings assertions expect on
			// the next run.
			try
			{
				interval = SetLiveEventsRefreshInterval("3");
				Run("tap \"Live\"");
				Run("item lvSportTypes 0");
				// A tick a second: a third of the countdown after the first.
				everyThreeSeconds = fixture.Phone.WaitForText("toolbar_progress [progress 3333/10000]", 3000);
			}
			finally
			{
				SetLiveEventsRefreshInterval("10");
			}

			Assert.StartsWith("== PreferencesScreen \"Settings\"", preferences);
			Assert.DoesNotContain("Segments", preferences);
			Assert.Contains("TextView \"Live events refresh interval, seconds\"\n      TextView \"10\"", preferences);
			Assert.StartsWith("== MainScreen  [1 in back stack] [screen kept on]", back);
			Assert.DoesNotContain("[screen kept on]", off);
			Assert.Contains("TextView \"Live events refresh interval, seconds\"\n      TextView \"3\"", interval);
			Assert.True(everyThreeSeconds, "the live events list counts down from 3 seconds");
		}

		[Fact]
		public void ARequiredUpdateIsDownloadedAndHandedToTheInstaller()
		{
			var content = Area<Content>();
			string dialog, installer;
			try
			{
				// finally publishes the other values again, so later tests see "You have the
				// latest version".
				content.PublishUpdate("1", "1700", "1690");
				fixture.Home();
				Run("menu menu_update");
				fixture.Phone.WaitForText("Update required", 5000);
				dialog = fixture.Phone.Screen();
				// The download's progress and its end reach the dashboard, which asks the installer at once.
				installer = Run("tap \"Update\"");
			}
			finally
			{
				content.PublishUpdate("1", "130", "120");
				fixture.Home();
				Run("menu menu_update");
				fixture.Phone.WaitForText("You have the latest version", 5000);
			}

			Assert.Contains("-- AlertDialog \"Update required\"", dialog);
			Assert.Contains("Button \"Exit\"", dialog);
			Assert.Contains(">> intent for another app: Intent { action=android.intent.action.VIEW data=file://", installer);
			Assert.Contains("== MainScreen ", installer);
			Assert.DoesNotContain("ProgressDialog", installer);
			Assert.Contains("update.apk type=application/vnd.android.package-archive", installer);
			Assert.Equal("client build 1700", File.ReadAllText(Path.Combine(fixture.Phone.Home, "sdcard", "update.apk")));
		}

		[Fact]
		public void ThePeriodicServiceRenewsTheTokenAndWarnsOfThePaymentPassword()
		{
			fixture.LogIn("gui-upkeep@test.example", "gui-upkeep-pass");
			// Log in warns an account with no payment password; the warning is dismissed first.
			fixture.Phone.WaitForText("Create a payment password to withdraw", 5000);
			Run("tap \"Continue\"");

			// Alarms are fired by the number notes gives them, rather than waiting for their
			// schedule.
			Run("alarm " + AlarmOf("RENEW_TOKEN"));
			string warning = Run("alarm " + AlarmOf("UPDATE_ACCOUNT_INFO"));
			Run("tap \"Payment password\"");
			Run("menu home");
			string info = Run("tap ivAccount");
			fixture.LogOut();

			Assert.Contains("TextView \"Create a payment password to withdraw\"", warning);
			Assert.StartsWith("== AccountInfo", info);
			Assert.Contains("result_account_info_id \"gui-upkeep@test.example\"", info);
		}

		[Fact]
		public void AnErrorShowsItsDetailsAndSendsTheErrorReport()
		{
			// Log in of a blocked account gives an error screen rather than the dashboard.
			string error = fixture.LogIn("gui-blocked@test.example", "gui-blocked-pass");
			Run("tap \"Send error report\"");
			Run("back");

			Assert.Contains("The service is unavailable (code 5).", error);
			Assert.DoesNotContain("<html>", error);
			// The report sent reaches the Transport area with the call name and the server's text.
			Assert.Contains(Area<Transport>().Reports, report => report.Contains("getTokenEx") && report.Contains("The account is blocked"));
		}

		[Fact]
		public void EachScreenOfTheAccountOpensAndResumesWithItsViews()
		{
			fixture.Home();
			Run("menu home");
			string authorization = Run("tap sliding_btn_authorize");
			// Read right after the screen opens, before the next command leaves it.
			bool authorizationResumed = fixture.Phone.Resumed;
			string registration = Run("tap tvAuth_Registration");
			Run("back");
			string recovery = Run("tap tvAuth_ForgotPassword");
			Run("back");
			Run("back");
			Run("menu home");
			string preferences = Run("menu settingsMenuItem");
			bool preferencesResumed = fixture.Phone.Resumed;
			Run("back");

			fixture.LogIn("gui-notes@test.example", "gui-notes-pass");
			string notifications = Run("menu menu_counter");
			bool notificationsResumed = fixture.Phone.Resumed;
			Run("back");
			Run("menu home");
			string account = Run("tap ivAccount");
			bool accountResumed = fixture.Phone.Resumed;
			fixture.Home();
			Run("tap \"Toto\"");
			string web = Run("tap take_with_coupon_button");
			bool webResumed = fixture.Phone.Resumed;
			fixture.LogOut();

			Assert.All(new[] { authorizationResumed, preferencesResumed, notificationsResumed, accountResumed, webResumed }, Assert.True);
			Assert.StartsWith("== AuthorizationScreen", authorization);
			Assert.Contains("EditText edtEmailOrPhone", authorization);
			Assert.Contains("Button btnLogin \"Register\"", registration);
			Assert.Contains("ImageView form_item_captcha_image [image=" + Path.Combine(fixture.Phone.Home, "images"), registration);
			Assert.Contains("WebView webView \"Forgot your password?", recovery);
			Assert.StartsWith("== PreferencesScreen", preferences);
			Assert.StartsWith("== Notifications", notifications);
			Assert.Contains("ListView notificationsListView", notifications);
			Assert.StartsWith("== AccountInfo", account);
			Assert.Contains("Button btn_withdraw", account);
			Assert.StartsWith("== CommonWebScreen", web);
			Assert.Contains("WebView webView", web);
			// No screen printed a "!!" mark.
			Assert.DoesNotContain("!!", authorization + registration + recovery + preferences + notifications + account + web);
		}

		/// <summary>
		/// A log in with "Stay logged in" signs in again when the app starts next: the periodic service renews the session
		/// the app kept, as a new run of the app on the same device shows.
		/// </summary>
		[Fact]
		public void AutoLoginSignsInAgainWhenTheAppStartsNext()
		{
			// A fresh home for each run, apart from the fixture's phone, so the app starts with
			// nothing kept from other tests.
			string home = Path.Combine(Path.GetTempPath(), "gui-tests-auto-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "sdcard"));
			// Points the new app at the fixture server.
			File.WriteAllText(Path.Combine(home, "sdcard", "core_servers.json"), "[{\"Ip\": \"127.0.0.1\", \"Port\": " + fixture.Server.Port + "}]");

			RunApp(home, "menu home", "tap sliding_btn_authorize", "type edtEmailOrPhone gui-auto@test.example",
				"type edtPassword gui-auto-pass", "tap cbMemorySettings", "tap btnGo");
			// A second start on the same home; the wait gives the periodic service time to renew
			// the kept session.
			string nextStart = RunApp(home, "wait 1000", "menu home");

			Assert.Contains("tvAccountLogin \"gui-auto@test.example\"", nextStart);
		}

		/// <summary>The app started anew on the device in home, driven by the commands; gives what the device showed.</summary>
		static string RunApp(string home, params string[] commands)
		{
			var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Device.dll"));
			start.ArgumentList.Add("--home");
			start.ArgumentList.Add(home);
			using var device = Process.Start(start);
			foreach (string command in commands)
				device.StandardInput.WriteLine(command);
			// Closing input ends the commands, so the device exits.
			device.StandardInput.Close();
			// Output is read to the end before waiting, so a full output pipe cannot stall the
			// exit.
			string output = device.StandardOutput.ReadToEnd();
			device.WaitForExit();
			return output;
		}
	}
}
