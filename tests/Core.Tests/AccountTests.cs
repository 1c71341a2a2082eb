using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// Authorization, account, settings, update and notifications through Core against the server stand-in. Each test
	/// signs in as its own user of the seed (stubs/Server/data/account.json), so what one changes no other sees.
	/// </summary>
	[Collection("server")]
	public class AccountTests
	{
		/// <summary>
		/// Core's server list and language are static, so they are set here for every test against
		/// the fixture's live server.
		/// </summary>
		public AccountTests(ServerFixture fixture)
		{
			BaseSource.CoreIPs = new[] { fixture.Live };
			LanguageMapper.CurrentLanguage = "eng";
		}

		/// <summary>
		/// Every log-in uses the same device id; tests tell sessions apart only by their seed user.
		/// </summary>
		internal static Task<AuthorizationManager.GetTokenCompletedEventArgs> LogIn(string login, string password)
		{
			return AuthorizationManager.GetTokenTaskAsync(CancellationToken.None, login, password, "device-1", 0);
		}

		[Fact]
		public async Task LogInFillsTheTokenAndTheAccountInfo()
		{
			AuthorizationManager.GetTokenCompletedEventArgs result = await LogIn("login@test.example", "login-pass");

			Assert.Null(result.Error);
			Assert.True(AuthorizationManager.IsAuthorized);
			// A token is 32 characters and lasts about an hour. The 59 to 61 minute range allows
			// for the time the call takes.
			Assert.Equal(32, AuthorizationManager.authToken.Value.Length);
			Assert.InRange(AuthorizationManager.authToken.Expiration, DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));
			Assert.Equal("login@test.example", AuthorizationManager.accountInfo.Login);
			Assert.Equal(2001, AuthorizationManager.accountInfo.Id);
			Assert.Equal(1700.5, AuthorizationManager.accountInfo.Balance.Total);
			Assert.Equal(AuthorizationManager.PaypassStatus.Accepted, AuthorizationManager.accountInfo.Paypass.Status);
		}

		[Fact]
		public async Task WrongPasswordIsAnErrorAndLeavesTheUserLoggedOut()
		{
			// A first log-in with the right password shows the account itself works, so the
			// refusal that follows comes from the password alone.
			Assert.Null((await LogIn("wrong@test.example", "wrong-pass")).Error);

			AuthorizationManager.GetTokenCompletedEventArgs result = await LogIn("wrong@test.example", "not-the-password");

			Assert.Equal(CallError.ErrorTypes.Server, result.Error.ErrorType);
			Assert.Equal(3L, result.Error.Code);
			Assert.False(AuthorizationManager.IsAuthorized);
			Assert.Equal("", AuthorizationManager.accountInfo.Login);
		}

		[Fact]
		public async Task RenewedTokenReplacesTheOldOne()
		{
			await LogIn("renew@test.example", "renew-pass");
			string old = AuthorizationManager.authToken.Value;

			AuthorizationManager.RenewTokenWithInfoCompletedEventArgs result = await AuthorizationManager.RenewTokenWithInfoTaskAsync(CancellationToken.None, old, LanguageMapper.CurrentLanguage);

			Assert.Null(result.Error);
			Assert.NotEqual(old, AuthorizationManager.authToken.Value);
			Assert.True(AuthorizationManager.IsAuthorized);
			Assert.Equal("renew@test.example", AuthorizationManager.accountInfo.Login);
			Assert.Null((await AuthorizationManager.GetAccountInfoTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage)).Error);
		}

		[Fact]
		public void LocalSettingsKeepAValueAcrossANewInstanceOnTheSameFile()
		{
			// A fresh folder under the temp path gives each run its own file; it is deleted at the
			// end.
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "settings.json");
			var first = new LocalSettings();
			first.Initialize(path, true);
			// An int stored with PutValue reads back through GetLong as 3L.
			first.PutValue("TIME_INTERVAL_FILTER", 3).PutStringList("coresCam", new[] { "a", "b" }).Commit();

			var second = new LocalSettings();
			second.Initialize(path, true);

			// The second instance only loads the file, so these values show that Commit wrote
			// them.
			Assert.Equal(3L, second.GetLong("TIME_INTERVAL_FILTER", 0));
			Assert.Equal(new[] { "a", "b" }, second.GetStringList("coresCam", null));
			Directory.Delete(Path.GetDirectoryName(path), true);
		}

		[Fact]
		public async Task NotificationMarkedReadIsReadOnTheNextList()
		{
			await LogIn("notes@test.example", "notes-pass");
			NotificationsManager.GetNotificationsCompletedEventArgs before = await NotificationsManager.GetNotificationsTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);

			// Marking notification 11 read removes it from the next list and from the manager's
			// cached Notifications.
			NotificationsManager.NotificationReadedCompletedEventArgs read = await NotificationsManager.NotificationReadedTaskAsync(CancellationToken.None, 11);
			NotificationsManager.GetNotificationsCompletedEventArgs after = await NotificationsManager.GetNotificationsTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);

			Assert.Equal(new long[] { 11, 12 }, before.Notifications.Select(n => n.Id));
			Assert.Equal(new DateTime(2026, 12, 2, 21, 15, 0), before.Notifications[0].Timestamp);
			Assert.Null(read.Error);
			Assert.Equal(new long[] { 12 }, after.Notifications.Select(n => n.Id));
			Assert.Equal(new long[] { 12 }, NotificationsManager.Notifications.Select(n => n.Id));
		}

		[Fact]
		public async Task UpdateManagerReportsAForcedUpdateBelowTheMinimalVersion()
		{
			// An installed version below the server's minimal version makes the update Required
			// rather than merely available.
			UpdateManager.InstalledVersion = "119";

			UpdateManager.GetUpdateInfoCompletedEventArgs result = await UpdateManager.GetUpdateInfoTaskAsync(CancellationToken.None, UpdateSource.AppType.Gui, LanguageMapper.CurrentLanguage);

			Assert.Null(result.Error);
			Assert.Equal(UpdateManager.UpdateAvailabilityEnum.Required, result.UpdateAvailability);
			Assert.Equal("130", result.Actual);
		}
	}
}
