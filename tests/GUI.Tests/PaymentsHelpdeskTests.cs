using System.Linq;
using Core.BL.Managers;
using Device;
using Xunit;

namespace GUI.Tests
{
	/// <summary>
	/// Jobs 17 (deposit), 18 (withdraw) and 19 (helpdesk) on the device, as a user does them, and the screens they pass.
	/// </summary>
	[Collection("phone")]
	public class PaymentsHelpdeskTests
	{
		readonly PhoneFixture fixture;

		public PaymentsHelpdeskTests(PhoneFixture fixture)
		{
			this.fixture = fixture;
		}

		Phone Phone => fixture.Phone;

		Server.Areas.Helpdesk Helpdesk => fixture.Server.Api.Areas.OfType<Server.Areas.Helpdesk>().Single();

		[Fact]
		public void ADepositThroughAPaymentSystemsFormIsCreditedAndItsLinkNeedsALogIn()
		{
			fixture.Home();
			// Logged out, the payment success link gets no further than the dashboard; the same
			// link opens DepositRequestCreated once logged in, further down.
			Assert.StartsWith("== MainScreen", Phone.Run("link bcapp://payment/success"));
			// The log-out sits in finally because the phone is shared by the "phone" collection,
			// so a failed step must not leave the next test logged in.
			try
			{
				fixture.LogIn("gui-deposit@test.example", "gui-deposit-pass");
				Phone.Run("menu home");
				Phone.Run("tap \"Deposit\"");
				Phone.Run("item recycler 0");
				Phone.Run("type \"Amount\" 50");
				Phone.Run("type \"Card number\" 1234567812345678");
				fixture.Opens("tap uiProceedButton", "DepositRequestCreated", "textСaption \"Bank card\"", "buttonOk \"OK\"");
				Assert.StartsWith("== DepositSystemSelect", Phone.Run("tap buttonOk"));

				Phone.Run("menu home");
				// Refreshing the drawer fetches the balance; 150.00 € is the account's opening
				// balance plus the 50 € just deposited, so it holds only for an account that
				// starts at 100.00 €.
				Assert.Contains("textViewSlidingMenuAccBalance \"Balance: 150.00 €\"", Phone.Run("tap sliding_btn_refresh"));
				Phone.Run("back");
				fixture.Opens("link bcapp://payment/success", "DepositRequestCreated");
				Phone.Run("back");
			}
			finally
			{
				fixture.LogOut();
			}
		}

		[Fact]
		public void AWithdrawalThroughAPaymentSystemsFormBecomesARequestAndTheRulesOpenBesideTheSystems()
		{
			try
			{
				fixture.LogIn("gui-withdraw@test.example", "gui-withdraw-pass");
				Phone.Run("menu home");
				Phone.Run("tap \"Withdraw\"");
				Assert.Contains("Withdrawals are paid to the account the deposit came from", Phone.Run("tap tvTransactionRules"));
				Phone.Run("back");
				Phone.Run("item recycler 0");
				Phone.Run("type \"Amount\" 40");
				Phone.Run("type \"Card number\" 1234567812345678");
				string created = fixture.Opens("tap CommonAddAccAndContinue", "WithdrawRequestCreated", "toolbar_title \"Withdrawal request created\"");
				Assert.Contains("txtMessage \"Withdrawal requested: 40 €\"", created);
				Assert.Contains("txt_act_transaction_information_result \"Bank card\"", created);
				Assert.StartsWith("== WithdrawSystemSelect", Phone.Run("tap btn_end"));

				// A second request at once is refused with the server's wait.
				Phone.Run("item recycler 0");
				Phone.Run("type \"Amount\" 40");
				Phone.Run("type \"Card number\" 1234567812345678");
				// The second request must follow the first at once to fall inside the server's
				// wait.
				string refused = Phone.Run("tap CommonAddAccAndContinue");
				// A refused request stays on the form instead of opening WithdrawRequestCreated.
				Assert.StartsWith("== CommonWithdrawForm", refused);
				Assert.Contains("CommonErrorLabel \"The next withdrawal can be requested in", refused);
				Phone.Run("back");
			}
			finally
			{
				fixture.LogOut();
			}
		}

		/// <summary>Opens the helpdesk from the drawer: its first screen asks whether operators are online.</summary>
		string OpenHelpdesk()
		{
			fixture.Home();
			Phone.Run("menu home");
			return fixture.Opens("tap \"Helpdesk\"", "HelpdeskScreen");
		}

		string SignInToChat(string name, string message)
		{
			Phone.Run("type EdName " + name);
			Phone.Run("type EdMessage " + message);
			return Phone.Run("tap BtnSend");
		}

		string CloseChat()
		{
			Phone.Run("menu action_cancel");
			return Phone.Run("tap \"Yes\"");
		}

		[Fact]
		public void TheHelpdeskFindsOperatorsSignsInToTheChatAndSendsMessages()
		{
			string signIn = OpenHelpdesk();
			Assert.Contains("Spinner spinner [selected item 0]", signIn);
			Assert.Contains("[0] Bets | [1] Payments | [2] Account", signIn);

			string chat = SignInToChat("Tester", "Hello");
			Assert.Contains("txtUsername \"Tester\"", chat);
			Assert.Contains("\"Tester: Hello\"", chat);
			Assert.Contains("\"Operator Anna: Hello! How can I help you?\"", chat);

			Phone.Run("type txtMessage Where is my deposit?");
			Assert.Contains("\"Tester: Where is my deposit?\"", Phone.Run("tap btnSend"));
			Phone.Run("menu action_newmessage");
			Phone.Run("type \"Your e-mail\" tester@example.com");
			Assert.Contains("toast \"The chat history has been sent to your e-mail\"", Phone.Run("tap \"Continue\""));

			// Away from the chat, the helpdesk service tells of the operator's answer; its notification opens the chat.
			fixture.Home();
			// The id is the helpdesk user signed in earlier in this test; leaving the chat first
			// makes the answer arrive as a notification.
			Helpdesk.OperatorWrites(HelpdeskManager.UserInfo.Id, "It is on its way");
			string note = null;
			// Polls up to 40 times at 250 ms, about 10 seconds, because the notification arrives
			// asynchronously.
			for (int i = 0; i < 40 && note == null; i++, System.Threading.Thread.Sleep(250))
				note = Phone.Run("notes").Split('\n').FirstOrDefault(line => line.Contains("\"Helpdesk\""));
			Assert.NotNull(note);
			// The notification's key is the text between the leading '[' and the first ']', e.g.
			// "[3] ..." gives "3".
			string reopened = Phone.Run("open " + note.Substring(1, note.IndexOf(']') - 1));
			Assert.StartsWith("== HelpdeskScreen", reopened);
			Assert.Contains("\"Operator Anna: It is on its way\"", reopened);

			// Closing the chat signs out of the helpdesk, so later tests meet its sign-in screen
			// again.
			Assert.StartsWith("== MainScreen", CloseChat());
			Assert.False(HelpdeskManager.IsAuthorized());
		}

		[Fact]
		public void WithNoOperatorOnlineTheHelpdeskTakesAnOfflineMessage()
		{
			// The server is shared, so operators go back online in finally whatever happens here.
			Helpdesk.SetOperatorsOnline(false);
			try
			{
				Assert.Contains("btnSend \"Send\" [disabled]", OpenHelpdesk());
				Phone.Run("type txtName Tester");
				Phone.Run("type txtEmail tester@example.com");
				Phone.Run("type txtMessage My deposit is late");
				Assert.Contains("btnOk", Phone.Run("tap btnSend"));
				Assert.StartsWith("== MainScreen", Phone.Run("tap btnOk"));
			}
			finally
			{
				Helpdesk.SetOperatorsOnline(true);
			}
		}

		[Fact]
		public void ABannedWordBringsTheBanNoticeWhichStaysUntilTheBanIsLifted()
		{
			try
			{
				OpenHelpdesk();
				SignInToChat("Tester", "Hello");
				Phone.Run("type txtMessage This is a scam");
				string banned = Phone.Run("tap btnSend");
				Assert.Contains("bannedInfoWebView \"You have been banned from the chat for your language.\"", banned);
				Assert.StartsWith("== MainScreen", Phone.Run("tap GeneralWarningOKButton"));

				// The ban is kept between visits: reopening shows the notice again.
				Assert.Contains("bannedInfoWebView \"You have been banned", OpenHelpdesk());
				Phone.Run("tap GeneralWarningOKButton");
			}
			finally
			{
				// After the ban is lifted, the helpdesk reopens on the chat still signed in as
				// Tester, so the chat is closed to sign out.
				Helpdesk.Unban(HelpdeskManager.deviceId);
				Assert.Contains("txtUsername \"Tester\"", OpenHelpdesk());
				CloseChat();
			}
		}

		[Fact]
		public void EveryActivityOfPaymentsAndHelpdeskReachesOnResumeWithItsViews()
		{
			try
			{
				fixture.LogIn("pay@test.example", "pay-pass");
				Phone.Run("menu home");
				fixture.Opens("tap \"Deposit\"", "DepositSystemSelect", "recycler [2 items]", "tvTransactionRules");
				fixture.Opens("item recycler 0", "CommonDepositForm", "toolbar_title \"Deposit\"", "uiPaymentSystemName \"Bank card\"", "uiLastBalance",
					"uiClientID", "uiFormTable", "uiProceedButton");
				fixture.Opens("link bcapp://payment/success", "DepositRequestCreated", "textСaption", "TextAmount", "buttonOk");
				Phone.Run("back");

				fixture.Home();
				Phone.Run("menu home");
				fixture.Opens("tap tvAccountLogin", "AccountInfo");
				fixture.Opens("tap btn_withdraw", "WithdrawSystemSelect", "recycler [2 items]");
				fixture.Opens("tap tvTransactionRules", "TransactionRules", "mWebView \"Transaction rules");
				Phone.Run("back");
				fixture.Opens("item recycler 1", "CommonWithdrawForm", "CommonWithdrawFormTextView \"Bank transfer\"", "SlidingMenuBalanceSum",
					"CommonWithdrawFormContainer", "CommonAddAccAndContinue");
			}
			finally
			{
				fixture.LogOut();
			}
			// The helpdesk is checked after log-out, so it must open without an account.
			fixture.Opens("menu home", "MainScreen");
			fixture.Opens("tap \"Helpdesk\"", "HelpdeskScreen", "EdName", "EdMessage", "BtnSend");
			fixture.Home();
		}
	}
}
