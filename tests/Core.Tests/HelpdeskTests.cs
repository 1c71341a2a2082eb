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
	/// The helpdesk through Core against the server stand-in (seed stubs/Server/data/helpdesk.json). Each test uses its
	/// own device and closes its dialog, as HelpdeskManager keeps one dialog at a time.
	/// </summary>
	[Collection("server")]
	public class HelpdeskTests
	{
		public HelpdeskTests(ServerFixture fixture)
		{
			BaseSource.CoreIPs = new[] { fixture.Live };
			LanguageMapper.CurrentLanguage = "eng";
		}

		static Task<HelpdeskManager.AuthorizeCompletedEventArgs> SignIn(string device, string firstMessage)
		{
			// deviceId is static; each test uses its own device so that dialogs and bans on the
			// server don't mix.
			HelpdeskManager.deviceId = device;
			return HelpdeskManager.AuthorizeTaskAsync(CancellationToken.None, "Tester", null, 2, firstMessage, LanguageMapper.CurrentLanguage);
		}

		[Fact]
		public async Task MessageSentIsInTheNextMessageList()
		{
			HelpdeskManager.CallOperatorsCompletedEventArgs operators = await HelpdeskManager.CallOperatorsTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
			await SignIn("helpdesk-chat", "Where is my bet?");

			HelpdeskManager.AddMessageCompletedEventArgs added = await HelpdeskManager.AddMessageTaskAsync(CancellationToken.None, "Thank you", LanguageMapper.CurrentLanguage);
			HelpdeskManager.ListMessagesCompletedEventArgs listed = await HelpdeskManager.ListMessagesTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
			string[] messages = HelpdeskManager.Messages.Select(m => m.Message).ToArray();
			await HelpdeskManager.CloseDialogTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);

			Assert.True(operators.IsOperatorsAvailable);
			Assert.Equal(new[] { "Bets", "Payments", "Account" }, operators.Groups.Select(g => g.Name));
			Assert.Null(added.Error);
			Assert.Equal(new[] { "Thank you" }, added.Messages.Values.Select(m => m.Message));
			Assert.Null(listed.Error);
			Assert.Equal("Tester", listed.Userinfo.Username);
			// The list keeps the order: the first message, the operator's greeting, then the one
			// added.
			Assert.Equal(new[] { "Where is my bet?", "Hello! How can I help you?", "Thank you" }, messages);
		}

		[Fact]
		public async Task ClosedDialogTakesNoMessages()
		{
			await SignIn("helpdesk-close", "Question");
			bool signedIn = HelpdeskManager.IsAuthorized();

			// Closing signs out, clears the local messages, and a later message fails with a BL
			// error.
			await HelpdeskManager.CloseDialogTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);

			Assert.True(signedIn);
			Assert.False(HelpdeskManager.IsAuthorized());
			Assert.Empty(HelpdeskManager.Messages);
			Assert.Equal(CallError.ErrorTypes.BL, (await HelpdeskManager.AddMessageTaskAsync(CancellationToken.None, "After close", LanguageMapper.CurrentLanguage)).Error.ErrorType);
		}

		[Fact]
		public async Task BannedDeviceGetsTheNoticeAndNoDialog()
		{
			bool? raised = null;
			// The handler keeps the banned flag it is raised with.
			HelpdeskManager.BannedStateChangedHandler handler = (banned, text) => raised = banned;
			HelpdeskManager.BannedStateChangedChanged += handler;
			try
			{
				await SignIn("helpdesk-ban", "Hi");
				// This message brings the ban and isn't kept in the dialog.
				await HelpdeskManager.AddMessageTaskAsync(CancellationToken.None, "This is a scam!", LanguageMapper.CurrentLanguage);
				bool bannedAfterMessage = HelpdeskManager.IsBanned();
				string[] kept = HelpdeskManager.Messages.Select(m => m.Message).ToArray();
				await HelpdeskManager.CloseDialogTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
				// A banned device signing in again gets no dialog.
				await SignIn("helpdesk-ban", "Hi again");

				Assert.True(bannedAfterMessage);
				Assert.True(raised);
				Assert.Equal("You have been banned from the chat for your language.", HelpdeskManager.BannedMessage());
				Assert.DoesNotContain("This is a scam!", kept);
				Assert.False(HelpdeskManager.IsAuthorized());
			}
			finally
			{
				HelpdeskManager.BannedStateChangedChanged -= handler;
				// The ban state is static; signing in from another device clears it, so later
				// tests aren't left banned.
				await SignIn("helpdesk-free", null);
				await HelpdeskManager.CloseDialogTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
			}
			Assert.False(HelpdeskManager.IsBanned());
		}
	}
}
