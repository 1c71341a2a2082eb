using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Xunit;
using static Core.Tests.AccountTests;

namespace Core.Tests
{
	/// <summary>
	/// Payment forms and the registration form through Core against the server stand-in (seed
	/// stubs/Server/data/payments.json; users of account.json).
	/// </summary>
	[Collection("server")]
	public class PaymentTests
	{
		readonly ServerFixture fixture;

		public PaymentTests(ServerFixture fixture)
		{
			this.fixture = fixture;
			// Xunit builds a new instance for every test, so this runs before each one. The server
			// list is static, and other classes in the "server" collection set dead servers in it.
			BaseSource.CoreIPs = new[] { fixture.Live };
			LanguageMapper.CurrentLanguage = "eng";
		}

		/// <summary>
		/// Single throws when the form has none or more than one item of the type, so a form that
		/// gains a second item of that type fails the test here.
		/// </summary>
		static T Item<T>(CommonForm form) where T : CommonForm.CommonItem
		{
			return form.Rows.SelectMany(r => r.Items).OfType<T>().Single();
		}

		/// <summary>
		/// The systems are listed for Deposit, but the form is asked with the Payment operation
		/// type. The indexer throws KeyNotFoundException for a system the list lacks.
		/// </summary>
		static async Task<CommonForm> DepositForm(string system)
		{
			PaymentSystemsManager.GetAvailablePaymentSystemsCompletedEventArgs systems = await PaymentSystemsManager.GetAvailablePaymentSystemsTaskAsync(CancellationToken.None, PaymentSystemsManager.OperationTypeEnum.Deposit, LanguageMapper.CurrentLanguage);
			return (await PaymentSystemsManager.GetPaymentFormTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, systems.Reply[system], PaymentSystemsManager.OperationTypeEnum.Payment)).PaymentForm;
		}

		[Fact]
		public async Task PaymentFormComesWithItsItemsAndRulesAndASubmittedFormIsAnswered()
		{
			await LogIn("pay@test.example", "pay-pass");
			// The list is kept for the name assertion; DepositForm fetches it again on its own.
			PaymentSystemsManager.GetAvailablePaymentSystemsCompletedEventArgs systems = await PaymentSystemsManager.GetAvailablePaymentSystemsTaskAsync(CancellationToken.None, PaymentSystemsManager.OperationTypeEnum.Deposit, LanguageMapper.CurrentLanguage);
			CommonForm form = await DepositForm("card");

			form.SetParamValue("amount", 100m);
			form.SetParamValue("text", "4111111111111111");
			PaymentSystemsManager.CommonMakeOperationEventArgs made = await PaymentSystemsManager.SubmitFormTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, form, true, PaymentSystemsManager.OperationTypeEnum.Payment);
			// Refreshes accountInfo, so the balance assertion reads the balance after the payment
			// rather than the one from log in.
			await AuthorizationManager.GetAccountInfoTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);

			Assert.Equal(new[] { "Bank card", "E-wallet" }, systems.Reply.Values.Select(s => s.Name));
			Assert.Equal("Deposit: Bank card", form.Title);
			Assert.Equal(new[] { "Amount", "Card number" }, form.Rows.Select(r => r.Label.Text));
			Assert.Equal(5m, Item<CommonForm.AmountInputItem>(form).Minimum);
			Assert.Equal(5000m, Item<CommonForm.AmountInputItem>(form).Maximum);
			Assert.Equal("EUR", Item<CommonForm.AmountInputItem>(form).Currency);
			Assert.Equal(@"^\d{16}$", Item<CommonForm.TextInputItem>(form).RegularExpression.ToString());
			Assert.Equal(2m, form.Commission.RatePercent);
			Assert.Null(made.Error);
			Assert.True(made.Succeeded);
			Assert.Equal(400.0, AuthorizationManager.accountInfo.Balance.Available);
		}

		[Fact]
		public async Task RegistrationWithTheCaptchaCodeMakesAnAccountThatLogsIn()
		{
			CommonForm form = (await AuthorizationManager.GetRegistrationFormTaskAsync(CancellationToken.None)).PaymentForm;
			CommonForm.CaptchaInputItem captcha = Item<CommonForm.CaptchaInputItem>(form);
			string code = fixture.Server.Api.Areas.OfType<Server.Areas.Payments>().Single().CaptchaCode(captcha.HiddenParams[BaseConstants.REQUEST_CRYPT_PARAM]);

			form.SetParamValue("text", "newcomer@test.example");
			form.SetParamValue("password", "secret-1");
			form.SetParamValue("phone", "+375291112233");
			form.SetParamValue("dropdown", "2");
			form.SetParamValue("captcha", code);
			PaymentSystemsManager.CommonMakeOperationEventArgs made = await PaymentSystemsManager.SubmitFormTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, form);
			AuthorizationManager.GetTokenCompletedEventArgs login = await LogIn("newcomer@test.example", "secret-1");

			Assert.False(string.IsNullOrEmpty(captcha.ImageBase64));
			Assert.True(made.Succeeded);
			Assert.Null(login.Error);
			// A new account starts with nothing available.
			Assert.Equal(0.0, AuthorizationManager.accountInfo.Balance.Available);
		}
	
		[Fact]
		public async Task FormRulesHoldOnBothSides()
		{
			await LogIn("pay@test.example", "pay-pass");
			CommonForm form = await DepositForm("card");
			// Read before any value is set: unset parameters make the form invalid.
			bool emptyIsValid = form.IsValid;
			// 2 is under the minimum of 5, and "4111" fails ^\d{16}$.
			form.SetParamValue("amount", 2m);
			form.SetParamValue("text", "4111");
			bool wrongIsValid = form.IsValid;

			// Submitted while invalid, so the server's own checks are tested. It answers one key
			// per bad field plus "General".
			PaymentSystemsManager.CommonMakeOperationEventArgs refused = await PaymentSystemsManager.SubmitFormTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, form, true, PaymentSystemsManager.OperationTypeEnum.Payment);
			// Set after the submission, so the IsValid assertion below sees valid values.
			form.SetParamValue("amount", 50m);
			form.SetParamValue("text", "4111111111111111");

			Assert.False(emptyIsValid);
			Assert.False(wrongIsValid);
			Assert.True(form.IsValid);
			Assert.False(refused.Succeeded);
			Assert.Equal(new[] { "amount", "text", "General" }, refused.ErrorMessages.Keys);
			// The amount parameter takes a decimal, so a string is refused. A parameter the form
			// lacks throws KeyNotFoundException.
			Assert.Throws<System.ArgumentException>(() => form.SetParamValue("amount", "50"));
			Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => form.SetParamValue("password", "x"));
			// At 2%: the total for 100 is 100 / 0.98 = 102.0408, which rounds to 102.04. The
			// amount left from 100 is 100 − 2 = 98. The commission on 10 is expected to be 0.5,
			// not 2% of 10 = 0.2.
			Assert.Equal(102.04m, System.Math.Round(form.Commission.GetTotal(100m), 2));
			Assert.Equal(0.5m, form.Commission.GetComissionByAmount(10m));
			Assert.Equal(98m, form.Commission.GetAmount(100m));
		}

		[Fact]
		public async Task WrongCaptchaCodeIsRefusedAndTheCaptchaIsUsedUp()
		{
			CommonForm form = (await AuthorizationManager.GetRegistrationFormTaskAsync(CancellationToken.None)).PaymentForm;
			CommonForm.CaptchaInputItem captcha = Item<CommonForm.CaptchaInputItem>(form);
			string crypt = captcha.HiddenParams[BaseConstants.REQUEST_CRYPT_PARAM];
			string code = fixture.Server.Api.Areas.OfType<Server.Areas.Payments>().Single().CaptchaCode(crypt);
			form.SetParamValue("text", "captcha@test.example");
			form.SetParamValue("password", "secret-2");
			form.SetParamValue("phone", "+375291112244");
			form.SetParamValue("dropdown", "1");
			// Picks a code that always differs from the real one.
			form.SetParamValue("captcha", code == "00000" ? "11111" : "00000");

			PaymentSystemsManager.CommonMakeOperationEventArgs wrong = await PaymentSystemsManager.SubmitFormTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, form);
			// The right code is refused now, because the wrong attempt used up this captcha.
			form.SetParamValue("captcha", code);
			PaymentSystemsManager.CommonMakeOperationEventArgs reused = await PaymentSystemsManager.SubmitFormTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, form);
			// The refresh updates the item in place (see the last asserts), so the form carries
			// the new crypt when it is submitted again.
			PaymentSystemsManager.RefreshCaptchaEventArgs refreshed = await PaymentSystemsManager.RefreshCaptchaTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, captcha);
			form.SetParamValue("captcha", fixture.Server.Api.Areas.OfType<Server.Areas.Payments>().Single().CaptchaCode(refreshed.Crypt));
			PaymentSystemsManager.CommonMakeOperationEventArgs fresh = await PaymentSystemsManager.SubmitFormTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, form);

			Assert.Equal(new[] { "captcha" }, wrong.ErrorMessages.Keys);
			Assert.Equal(new[] { "captcha" }, reused.ErrorMessages.Keys);
			Assert.NotEqual(crypt, refreshed.Crypt);
			Assert.Equal(refreshed.Crypt, captcha.HiddenParams[BaseConstants.REQUEST_CRYPT_PARAM]);
			Assert.Equal(refreshed.ImageBase64, captcha.ImageBase64);
			Assert.True(fresh.Succeeded);
		}

		[Fact]
		public async Task PaymentCallsNeedASession()
		{
			// Without a session, the form call gives a BL error and no form.
			AuthorizationManager.Logout();

			PaymentSystemsManager.CommonGetFormCompletedEventArgs form = await PaymentSystemsManager.GetPaymentFormTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, new CommonPaymentSystem("card"), PaymentSystemsManager.OperationTypeEnum.Payment);

			Assert.Equal(CallError.ErrorTypes.BL, form.Error.ErrorType);
			Assert.Null(form.PaymentForm);
		}
}
}
