using System;
using System.Threading;
using System.Threading.Tasks;
using Core.BL.Managers;
using Core.DL;
using Xunit;
using static Core.Tests.AccountTests;

namespace Core.Tests
{
	/// <summary>
	/// The rules authorization and the account rest on: the token's life on both sides, the server errors that end the
	/// session, the log-in refusals, the payment password's states, settings and CMS pages.
	/// </summary>
	[Collection("server")]
	public class AccountFaultTests
	{
		/// <summary>
		/// Core's server list and language are static, so each test class sets them again; the
		/// shared "server" collection keeps xUnit from running these classes in parallel over the
		/// same static session.
		/// </summary>
		public AccountFaultTests(ServerFixture fixture)
		{
			BaseSource.CoreIPs = new[] { fixture.Live };
			LanguageMapper.CurrentLanguage = "eng";
		}

		static Task<AuthorizationManager.GetAccountInfoCompletedEventArgs> AccountInfo()
		{
			return AuthorizationManager.GetAccountInfoTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
		}

		[Fact]
		public async Task TokenTheServerRejectsLogsTheUserOut()
		{
			// The renewal makes the server retire the first token, and the client still holds a
			// fresh one when the unchecked account call runs.
			await LogIn("expiry@test.example", "expiry-pass");
			string replaced = AuthorizationManager.authToken.Value;
			await AuthorizationManager.RenewTokenWithInfoTaskAsync(CancellationToken.None, replaced, LanguageMapper.CurrentLanguage);
			await AccountInfo();

			// The replaced token is put back with an hour left, so the client does not refuse it
			// itself and only the server can reject it.
			AuthorizationManager.authToken = new AuthorizationManager.AuthToken(replaced, DateTime.Now.AddHours(1));
			CallError expired = (await AccountInfo()).Error;
			// Read before the next token is set, because a new unexpired token makes IsAuthorized
			// true again.
			bool loggedOutOnExpired = !AuthorizationManager.IsAuthorized;
			AuthorizationManager.authToken = new AuthorizationManager.AuthToken("0123456789abcdef0123456789abcdef", DateTime.Now.AddHours(1));
			CallError unknown = (await AccountInfo()).Error;

			// A retired token gives code 4 and an unknown one code 1, and each ends the session.
			Assert.Equal(4L, expired.Code);
			Assert.True(loggedOutOnExpired);
			Assert.Equal(1L, unknown.Code);
			Assert.False(AuthorizationManager.IsAuthorized);
		}

		[Fact]
		public async Task ExpiredTokenIsNeitherUsedNorRenewed()
		{
			await LogIn("expiry@test.example", "expiry-pass");
			// One second in the past is enough for the client to treat the token as expired.
			AuthorizationManager.authToken.Expiration = DateTime.Now.AddSeconds(-1);

			CallError info = (await AccountInfo()).Error;
			// With an expired token the renewal is refused on the client side, as a BL error with
			// code 1, whatever session value is passed.
			CallError renewal = (await AuthorizationManager.RenewTokenWithInfoTaskAsync(CancellationToken.None, "session")).Error;

			Assert.False(AuthorizationManager.IsAuthorized);
			Assert.Equal(CallError.ErrorTypes.BL, info.ErrorType);
			Assert.Equal(CallError.ErrorTypes.BL, renewal.ErrorType);
			Assert.Equal(1L, renewal.Code);
		}

		/// <summary>
		/// Only API errors end the session, and only with codes 1, 4 or 700. The same code as a
		/// Network or BL error leaves the user signed in.
		/// </summary>
		[Theory]
		[InlineData(CallError.ErrorTypes.API, 1L, true)]
		[InlineData(CallError.ErrorTypes.API, 4L, true)]
		[InlineData(CallError.ErrorTypes.API, 700L, true)]
		[InlineData(CallError.ErrorTypes.API, 3L, false)]
		[InlineData(CallError.ErrorTypes.Network, 4L, false)]
		[InlineData(CallError.ErrorTypes.BL, 1L, false)]
		public void OnlyServerErrors1And4And700EndTheSession(CallError.ErrorTypes type, long code, bool logsOut)
		{
			AuthorizationManager.authToken = new AuthorizationManager.AuthToken("token", DateTime.Now.AddHours(1));

			AuthorizationManager.CheckAuthorizationError(new CallError(type, code));

			Assert.Equal(!logsOut, AuthorizationManager.IsAuthorized);
		}

		[Fact]
		public async Task LogInRefusesAnUnconfirmedAccountAndThenAFloodOfWrongPasswords()
		{
			CallError unconfirmed = (await LogIn("unconfirmed@test.example", "unconfirmed-pass")).Error;
			// Three wrong passwords in a row each get code 3. After that, even the right password
			// is refused with 700, which also ends the session.
			for (int i = 0; i < 3; i++)
				Assert.Equal(3L, (await LogIn("flood@test.example", "guess-" + i)).Error.Code);
			CallError flood = (await LogIn("flood@test.example", "flood-pass")).Error;

			Assert.Equal(2L, unconfirmed.Code);
			Assert.Equal(700L, flood.Code);
			Assert.False(AuthorizationManager.IsAuthorized);
		}

		[Fact]
		public async Task PaymentPasswordIsCreatedThenResetUntilItsDate()
		{
			// Logging out first makes the signed-out request fail on the client side (BL) before
			// any server call.
			AuthorizationManager.Logout();
			AuthorizationManager.GetPaypassCompletedEventArgs signedOut = await AuthorizationManager.GetPaypassTaskAsync(CancellationToken.None);
			await LogIn("paypass@test.example", "paypass-pass");
			AuthorizationManager.PaypassStatus initial = AuthorizationManager.accountInfo.Paypass.Status;

			AuthorizationManager.GetPaypassCompletedEventArgs created = await AuthorizationManager.GetPaypassTaskAsync(CancellationToken.None);
			AuthorizationManager.PaypassStatus afterCreate = AuthorizationManager.accountInfo.Paypass.Status;
			AuthorizationManager.ResetPaypassCompletedEventArgs reset = await AuthorizationManager.ResetPaypassTaskAsync(CancellationToken.None);
			AuthorizationManager.CheckPaypassStatusCompletedEventArgs state = await AuthorizationManager.CheckPaypassStatusTaskAsync(CancellationToken.None);

			Assert.Equal(CallError.ErrorTypes.BL, signedOut.Error.ErrorType);
			Assert.Equal(AuthorizationManager.PaypassStatus.NotCreated, initial);
			Assert.Null(created.Error);
			Assert.Equal(AuthorizationManager.PaypassStatus.New, afterCreate);
			Assert.Null(reset.Error);
			Assert.Equal(reset.Message, AuthorizationManager.accountInfo.Paypass.Message);
			Assert.Equal(AuthorizationManager.PaypassStatus.OnReset, AuthorizationManager.accountInfo.Paypass.Status);
			// The server sets the reset date three days after today's UTC date.
			Assert.Equal(DateTime.UtcNow.Date.AddDays(3), AuthorizationManager.accountInfo.Paypass.ResetDate);
			Assert.Equal(AuthorizationManager.PaypassStatus.OnReset, state.Status);
		}

		[Fact]
		public async Task SavedFavouriteSumsComeBackWithTheNextSettings()
		{
			await LogIn("settings@test.example", "settings-pass");
			long loaded = SettingsManager.CurrentUserSettings.ModifyDate;
			SettingsManager.CurrentUserSettings.FavoritesSum2 = 750;

			SettingsManager.UpdateUserSettingEventArgs saved = await SettingsManager.UpdateUserSettingsTaskAsync(CancellationToken.None);
			// The local value is changed after saving, so 750 on the next read can only come from
			// the server.
			SettingsManager.CurrentUserSettings.FavoritesSum2 = 1;
			// Asking with the ModifyDate loaded at log-in must return a later date, which shows
			// the save advanced it.
			SettingsManager.GeneralSettings next = await SettingsManager.GetUserSettingsTaskAsync(CancellationToken.None, loaded);

			Assert.Equal(SettingsManager.UpdateUserSettingEventArgs.UpdateStatus.Ok, saved.Status);
			Assert.Equal(750, next.FavoritesSum2);
			Assert.True(next.ModifyDate > loaded);
		}

		[Fact]
		public async Task CmsPageGetsItsBaseAndAnUnknownPageIsAnError()
		{
			HtmlContentManager.GetHtmlContentCompletedEventArgs page = await HtmlContentManager.GetHtmlContentTaskAsync(CancellationToken.None, "forgot_password");
			HtmlContentManager.GetHtmlContentCompletedEventArgs missing = await HtmlContentManager.GetHtmlContentTaskAsync(CancellationToken.None, "no-such-page");

			Assert.Null(page.Error);
			Assert.Equal("Forgot your password?", page.Title);
			// The page's HTML gains a base element for the CMS path just before </head>, so its
			// relative links resolve there.
			Assert.Contains("<base href=\"https://127.0.0.1/cms/\"/></head>", page.Html);
			Assert.Equal(404L, missing.Error.Code);
		}
	}
}
