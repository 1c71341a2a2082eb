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
	/// The line and live carts, checkout, open bets, withdrawal requests through Core against the server stand-in (seed
	/// stubs/Server/data/carts.json and operations.json; users of account.json). Each test empties the carts it uses.
	/// </summary>
	[Collection("server")]
	public class CartTests
	{
		readonly ServerFixture fixture;

		public CartTests(ServerFixture fixture)
		{
			this.fixture = fixture;
			// Core's server address and language are static, so each class sets them again.
			BaseSource.CoreIPs = new[] { fixture.Live };
			LanguageMapper.CurrentLanguage = "eng";
		}

		static string Lang { get { return LanguageMapper.CurrentLanguage; } }

		/// <summary>
		/// Carts live on the shared server, so an earlier test may have left items for the same
		/// user; both are cleared on sign-in.
		/// </summary>
		internal static async Task SignInWithEmptyCarts(string login, string password)
		{
			await LogIn(login, password);
			await CartManager.CartClearItemsTaskAsync(CancellationToken.None, Lang);
			await CartManager.LiveCartClearItemsTaskAsync(CancellationToken.None, Lang);
		}

		/// <summary>Adds a bet of the seed (its id, position, event and coefficient) to the line cart.</summary>
		internal static Task<CartManager.CartAddItemCompletedEventArgs> AddLine(long bet, long position, long eventId, double k)
		{
			return CartManager.CartAddItemAsync(CancellationToken.None, bet, position, null, Lang, eventId, k);
		}

		/// <summary>
		/// accountInfo is static and only changes with a fresh request, so the balance is fetched
		/// anew each time.
		/// </summary>
		static async Task<double> Available()
		{
			await AuthorizationManager.GetAccountInfoTaskAsync(CancellationToken.None, Lang);
			return AuthorizationManager.accountInfo.Balance.Available;
		}

		/// <summary>
		/// Sets the same stake on every item and passes no systems, so each item is placed as a
		/// single.
		/// </summary>
		internal static Task<CartManager.CartCheckoutCompletedEventArgs> CheckoutSingles(double stake)
		{
			foreach (CommonCartItem item in CartManager.cart.Items.Values)
				item.Sum = stake;
			return CartManager.CartCheckoutTaskAsync(CancellationToken.None, CartManager.cart.Items.Values.ToArray(), null, 0, 1, Lang, null, null);
		}

		[Fact]
		public async Task ItemAddedToTheLineCartIsListed()
		{
			await SignInWithEmptyCarts("cart@test.example", "cart-pass");

			CartManager.CartAddItemCompletedEventArgs added = await AddLine(50101, 1, 1011, 1.85);
			CartManager.CartListItemsCompletedEventArgs listed = await CartManager.CartListItemsTaskAsync(CancellationToken.None, Lang);

			Assert.Equal(CartManager.CartAddItemCompletedEventArgs.ActionStatus.OK, added.Status);
			CommonCartItem item = Assert.Single(listed.Reply.Items.Values);
			Assert.Equal(50101, item.Id);
			Assert.Equal(1011, item.EventId);
			Assert.Equal("Arsenal - Chelsea", item.Name);
			Assert.Equal("Premier League", item.ChampName);
			Assert.Equal(1.85, item.CoefficientValue);
			Assert.True(item.IsActive);
			// The listing replaces CartManager.cart with its reply.
			Assert.Same(listed.Reply, CartManager.cart);
		}

		[Fact]
		public async Task CheckoutPlacesTheBetLowersTheBalanceAndTheBetIsOpen()
		{
			await SignInWithEmptyCarts("cart@test.example", "cart-pass");
			await AddLine(50201, 1, 1022, 2.1);
			double before = await Available();

			CartManager.CartCheckoutCompletedEventArgs checkout = await CheckoutSingles(50);
			double after = await Available();
			OperationsManager.GetCurrentBetsCompletedEventArgs open = await OperationsManager.GetCurrentBetsTaskAsync(CancellationToken.None, 1, 20, 0, Lang);

			Assert.Null(checkout.Error);
			Assert.Equal(CartManager.CartCheckoutCompletedEventArgs.ActionStatus.Success, checkout.Status);
			Assert.Equal(CheckoutState.Accepted, Assert.Single(checkout.SuccessCart.Items.Values).CheckoutInfo);
			// A successful checkout empties the local cart.
			Assert.Empty(CartManager.cart.Items);
			Assert.Equal(before - 50, after);
			CommonBet bet = open.Items.Values.First();
			Assert.Equal(CommonBet.BetTypes.Ordinar, bet.BetType);
			Assert.Equal(CommonBet.BetStatus.Current, bet.Status);
			Assert.Equal(50, bet.Sum);
			// 50 × 2.1 = 105.
			Assert.Equal(105, bet.PotentialWin);
			Assert.Equal("Barcelona - Real Madrid", Assert.Single(bet.Events).Name);
		}

		[Fact]
		public async Task StakeAboveTheBalanceIsDeclinedWithItsReason()
		{
			await SignInWithEmptyCarts("stake@test.example", "stake-pass");
			await AddLine(50101, 1, 1011, 1.85);
			double before = await Available();

			// 100 is more than this user holds, so the whole checkout is declined and the balance
			// and open bets stay as they were.
			CartManager.CartCheckoutCompletedEventArgs checkout = await CheckoutSingles(100);

			Assert.Null(checkout.Error);
			Assert.Equal(CartManager.CartCheckoutCompletedEventArgs.ActionStatus.InsufficientFunds, checkout.Status);
			Assert.Equal((int)CartManager.CartCheckoutCompletedEventArgs.CartSystemStatus.NotEnoughMoneyOnAccount, Assert.Single(CartManager.cart.Items.Values).CheckoutError);
			Assert.Equal(before, await Available());
			Assert.Empty((await OperationsManager.GetCurrentBetsTaskAsync(CancellationToken.None, 1, 20, 0, Lang)).Items);
		}

		[Fact]
		public async Task WithdrawalRequestIsListedAndCanBeCancelled()
		{
			await LogIn("withdraw@test.example", "withdraw-pass");
			// The systems are listed for Withdraw, but the form is fetched and submitted as
			// Output.
			PaymentSystemsManager.GetAvailablePaymentSystemsCompletedEventArgs systems = await PaymentSystemsManager.GetAvailablePaymentSystemsTaskAsync(CancellationToken.None, PaymentSystemsManager.OperationTypeEnum.Withdraw, Lang);
			CommonForm form = (await PaymentSystemsManager.GetPaymentFormTaskAsync(CancellationToken.None, Lang, systems.Reply["card"], PaymentSystemsManager.OperationTypeEnum.Output)).PaymentForm;
			form.SetParamValue("amount", 100m);
			form.SetParamValue("text", "4111111111111111");
			PaymentSystemsManager.CommonMakeOperationEventArgs made = await PaymentSystemsManager.SubmitFormTaskAsync(CancellationToken.None, Lang, form, true, PaymentSystemsManager.OperationTypeEnum.Output);
			double requested = await Available();

			OperationsManager.GetWithdrawalsCompletedEventArgs listed = await OperationsManager.GetWithdrawalsTaskAsync(CancellationToken.None, 1, 20, 0, Lang);
			Withdrawal withdrawal = Assert.Single(listed.Items.Values);
			OperationsManager.CancelWithdrawRequestCompletedEventArgs cancelled = await OperationsManager.CancelWithdrawRequestTaskAsync(CancellationToken.None, withdrawal.Id, Lang);
			OperationsManager.GetWithdrawalsCompletedEventArgs after = await OperationsManager.GetWithdrawalsTaskAsync(CancellationToken.None, 1, 20, 0, Lang);

			Assert.True(made.Succeeded);
			Assert.True(systems.Reply["card"].IsPaypassRequired);
			// The request holds 100 back from 250, leaving 150; cancelling it brings the balance
			// back to 250.
			Assert.Equal(150, requested);
			Assert.Equal(100, withdrawal.Amount);
			Assert.Equal(Withdrawal.WithdrawalStatus.Pending, withdrawal.Status);
			Assert.True(withdrawal.IsCancellable);
			Assert.True(cancelled.Success);
			Assert.Equal(Withdrawal.WithdrawalStatus.Canceled, Assert.Single(after.Items.Values).Status);
			Assert.False(after.Items.Values.Single().IsCancellable);
			Assert.Equal(250, await Available());
		}
	}
}
