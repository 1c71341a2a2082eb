using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using Xunit;
using static Core.Tests.AccountTests;
using static Core.Tests.CartTests;

namespace Core.Tests
{
	/// <summary>
	/// The rules the carts and the account's history rest on: the coefficients of express and systems, the
	/// directions of changes, express and system checkout, the live cart and quick bet, checkout states, the carts a
	/// log in brings, the history's parse.
	/// </summary>
	[Collection("server")]
	public class CartFaultTests
	{
		readonly ServerFixture fixture;

		public CartFaultTests(ServerFixture fixture)
		{
			this.fixture = fixture;
			// Core's server address and language are static, so each class sets them again.
			BaseSource.CoreIPs = new[] { fixture.Live };
			LanguageMapper.CurrentLanguage = "eng";
		}

		static string Lang { get { return LanguageMapper.CurrentLanguage; } }

		Server.Areas.Carts Carts
		{
			get { return fixture.Server.Api.Areas.OfType<Server.Areas.Carts>().Single(); }
		}

		[Fact]
		public void CoefficientsOfExpressAndSystems()
		{
			decimal[] ks = { 2m, 3m, 4m };
			decimal[] odd = { 1.5m, 1.00005m };

			// 2 × 3 × 4 = 24.
			Assert.Equal(24m, CoeffCalculator.CalculateExpressCoeff(ks, false));
			// 1.5 × 1.00005 = 1.500075, which becomes 1.5001 with false and 1.5 with true.
			Assert.Equal(1.5001m, CoeffCalculator.CalculateExpressCoeff(odd, false));
			Assert.Equal(1.5m, CoeffCalculator.CalculateExpressCoeff(odd, true));
			// System 2/3 of 2, 3, 4: the doubles give 6 + 8 + 12 = 26, and 26 / 3 = 8.6667.
			Assert.Equal(8.6667m, CoeffCalculator.CalculateSystemCoeff(2, 3, ks));
			// No coefficients give zero, not 1.
			Assert.Equal(decimal.Zero, CoeffCalculator.CalculateExpressCoeff(new decimal[0], false));
			// Three events offer only one system, id 3, with 3 variants.
			CommonBetSystem system = Assert.Single(CoeffCalculator.GetBetSystems(ks));
			Assert.Equal(3, system.Id);
			Assert.Equal(3, system.VariantsCount);
			Assert.Equal(8.6667, system.OverallCoefficientValue);
			// Four events offer two systems, ids 4 and 17.
			Assert.Equal(new long[] { 4, 17 }, CoeffCalculator.GetBetSystems(new[] { 2m, 3m, 4m, 5m }).Select(s => s.Id));
			Assert.Equal(2, CoeffCalculator.GetExpressSystem(ks, 10, false).Id);
		}

		[Fact]
		public void DirectionsOfChanges()
		{
			var item = new CommonCartItem { CoefficientValue = 2.0, Symbol = "Arsenal" };
			ChangeDirection unchanged = item.CoefficientChange;
			item.CoefficientValue = 1.8;
			ChangeDirection fell = item.CoefficientChange;
			item.CoefficientValue = 2.2;
			ChangeDirection rose = item.CoefficientChange;
			// A changed symbol is marked Conversely, not Up or Down.
			item.Symbol = "Chelsea";
			ChangeDirection symbol = item.SymbolChange;
			// ResetChanges clears the direction and makes the current 2.2 the new first value.
			item.ResetChanges();

			Assert.Equal(ChangeDirection.None, unchanged);
			Assert.Equal(ChangeDirection.Down, fell);
			Assert.Equal(ChangeDirection.Up, rose);
			Assert.Equal(ChangeDirection.Conversely, symbol);
			Assert.Equal(ChangeDirection.None, item.CoefficientChange);
			Assert.Equal(2.2, item.FirstCoefficientValue);
			// These enum names share a value, so both spellings compare equal.
			Assert.Equal(ChangeDirection.Unchanged, ChangeDirection.Zero);
			Assert.Equal(ChangeDirection.Lower, ChangeDirection.Decrease);
			Assert.Equal(CheckoutState.Declined, CheckoutState.Failured);
			Assert.Equal(-1, (int)CheckoutState.NA);
		}

		[Fact]
		public async Task CoefficientMovedOnTheLineIsShownAndRefusesTheCheckout()
		{
			await SignInWithEmptyCarts("cart@test.example", "cart-pass");
			await AddLine(50401, 1, 1012, 2.0);
			// Server state is shared by the whole collection, so the finally block puts the
			// coefficient back to 2.0.
			Carts.SetCoefficient(50401, 2.3);
			try
			{
				// The check brings in 2.3, marks it Up and keeps 2.0 as the first value.
				await CartManager.CartCheckListTaskAsync(CancellationToken.None, Lang);
				CommonCartItem listed = CartManager.cart.Items[50401];
				ChangeDirection shown = listed.CoefficientChange;
				double first = listed.FirstCoefficientValue;
				// The stake is sent at the old 2.0, so checkout is refused as PriceChange and the
				// item is refreshed to 2.3.
				listed.CoefficientValue = 2.0;
				listed.Sum = 10;

				CartManager.CartCheckoutCompletedEventArgs checkout = await CartManager.CartCheckoutTaskAsync(CancellationToken.None, new[] { listed }, null, 0, 1, Lang, null, null);

				Assert.Equal(ChangeDirection.Up, shown);
				Assert.Equal(2.0, first);
				Assert.Equal(CartManager.CartCheckoutCompletedEventArgs.ActionStatus.PriceChange, checkout.Status);
				Assert.Equal((int)CartManager.CartCheckoutCompletedEventArgs.CartSystemStatus.CoefficientChanged, CartManager.cart.Items[50401].CheckoutError);
				Assert.Equal(2.3, CartManager.cart.Items[50401].CoefficientValue);
			}
			finally
			{
				Carts.SetCoefficient(50401, 2.0);
			}
		}

		[Fact]
		public async Task ExpressAndSystemsOfTheLineCart()
		{
			await SignInWithEmptyCarts("cart@test.example", "cart-pass");
			await AddLine(50101, 1, 1011, 1.85);
			// A second bet on event 1011 is refused, and so is a bet on event 1014, which has
			// begun.
			CartManager.CartAddItemCompletedEventArgs sameEvent = await AddLine(50102, 2, 1011, 3.4);
			await AddLine(50201, 1, 1022, 2.1);
			CartManager.CartAddItemCompletedEventArgs begun = await AddLine(51401, 1, 1014, 1.9);
			await AddLine(50301, 1, 3011, 2.4);
			await CartManager.CartListItemsTaskAsync(CancellationToken.None, Lang);
			// The cart offers the express (id 2) and one other system.
			CommonBetSystem offered = Assert.Single(CartManager.cart.Systems.Values, s => s.Id != 2);
			// For 1.85, 2.1 and 2.4 the express is 9.324, and system 2/3 is (3.885 + 4.44 + 5.04)
			// / 3 = 4.455.
			decimal[] ks = CartManager.cart.Items.Values.Select(i => (decimal)i.CoefficientValue).ToArray();
			long[] listed = CartManager.cart.Items.Keys.OrderBy(k => k).ToArray();
			CommonBetSystem express = CartManager.cart.Systems[2];
			express.Sum = 10;
			offered.Sum = 6;

			CartManager.CartCheckoutCompletedEventArgs checkout = await CartManager.CartCheckoutTaskAsync(CancellationToken.None, CartManager.cart.Items.Values.ToArray(), new[] { express, offered }, 0, 1, Lang, null, null);
			// Only the two newest open bets come from this checkout.
			var open = (await OperationsManager.GetCurrentBetsTaskAsync(CancellationToken.None, 1, 20, 0, Lang)).Items.Values.Take(2).ToList();

			Assert.Equal(CartManager.CartAddItemCompletedEventArgs.ActionStatus.EventIsInCartAlready2, sameEvent.Status);
			Assert.Equal(CartManager.CartAddItemCompletedEventArgs.ActionStatus.EventHasBegan, begun.Status);
			Assert.Equal(new long[] { 50101, 50201, 50301 }, listed);
			Assert.Equal(3, offered.Id);
			Assert.Equal(2, offered.ExpressSize);
			Assert.Equal((double)CoeffCalculator.CalculateSystemCoeff(2, 3, ks), offered.OverallCoefficientValue);
			Assert.Equal("System 2/3", offered.Name);
			Assert.Equal((double)CoeffCalculator.CalculateExpressCoeff(ks, false), express.OverallCoefficientValue);
			Assert.Equal(250, express.MaximumBet);
			Assert.Equal(CartManager.CartCheckoutCompletedEventArgs.ActionStatus.Success, checkout.Status);
			Assert.Equal(new[] { CommonBet.BetTypes.Express, CommonBet.BetTypes.System }.OrderBy(t => t), open.Select(b => b.BetType).OrderBy(t => t));
			Assert.Equal((double)CoeffCalculator.CalculateExpressCoeff(ks, false), open.Single(b => b.BetType == CommonBet.BetTypes.Express).Coefficient);
			Assert.Equal((double)CoeffCalculator.CalculateSystemCoeff(2, 3, ks), open.Single(b => b.BetType == CommonBet.BetTypes.System).Coefficient);
			Assert.Equal(3, open.Single(b => b.BetType == CommonBet.BetTypes.Express).Events.Count);
		}

		[Fact]
		public async Task LiveCartQuickBetAndCheckout()
		{
			await SignInWithEmptyCarts("live@test.example", "live-pass");
			// Bet 51401 is on event 1014, which has begun, so the live cart refuses it as expired.
			CartManager.LiveCartAddItemCompletedEventArgs ended = await CartManager.LiveCartAddItemTaskAsync(CancellationToken.None, 51401, 1, 1014, 1.9, null, Lang);
			await CartManager.LiveCartAddItemTaskAsync(CancellationToken.None, 51301, 1, 1013, 2.6, null, Lang);
			// A second bet on event 1013 replaces the first rather than joining it.
			CartManager.LiveCartAddItemCompletedEventArgs replaced = await CartManager.LiveCartAddItemTaskAsync(CancellationToken.None, 51302, 2, 1013, 2.9, null, Lang);
			await CartManager.LiveCartAddItemTaskAsync(CancellationToken.None, 53012, 1, 3012, 2.2, null, Lang);
			CartManager.LiveCartListItemsCompletedEventArgs listed = await CartManager.LiveCartListItemsTaskAsync(CancellationToken.None, Lang);
			foreach (CommonCartItem item in CartManager.liveCart.Items.Values)
				item.Sum = 1;
			// A stake of 1 per item is under the least live stake, so nothing is placed.
			CartManager.LiveCartCheckoutCompletedEventArgs underLeast = await CartManager.LiveCartCheckoutTaskAsync(CancellationToken.None, CartManager.liveCart.Items.Values.ToArray(), null, 1, Lang);
			foreach (CommonCartItem item in CartManager.liveCart.Items.Values)
				item.Sum = 20;
			CartManager.LiveCartCheckoutCompletedEventArgs placed = await CartManager.LiveCartCheckoutTaskAsync(CancellationToken.None, CartManager.liveCart.Items.Values.ToArray(), null, 1, Lang);

			// The quick bet at 1.5 doesn't match the server's coefficient and is refused; at 1.7
			// it goes through.
			CartManager.LiveCartMakeQuickBetCompletedEventArgs stale = await CartManager.LiveCartMakeQuickBetTaskAsync(CancellationToken.None, 52012, 1, 1.5, null, 10, Lang, null, null);
			CartManager.LiveCartMakeQuickBetCompletedEventArgs quick = await CartManager.LiveCartMakeQuickBetTaskAsync(CancellationToken.None, 52012, 1, 1.7, null, 10, Lang, null, null);
			await AuthorizationManager.GetAccountInfoTaskAsync(CancellationToken.None, Lang);

			Assert.Equal(CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.BetExpired, ended.Status);
			Assert.Equal(CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.BetIsReplaced, replaced.Status);
			Assert.Equal(new long[] { 51302, 53012 }, listed.Reply.Items.Keys.OrderBy(k => k));
			// The live express coefficient is truncated to four places: 2.9 × 2.2 = 6.38.
			Assert.Equal(Math.Truncate(2.9 * 2.2 * 10000) / 10000, listed.Reply.Systems[2].OverallCoefficientValue);
			Assert.Equal(CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.MinimumStake, underLeast.Status);
			Assert.Equal(CartManager.LiveCartCheckoutCompletedEventArgs.ActionStatus.Success, placed.Status);
			Assert.Equal(CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.PriceChange, stale.Status);
			Assert.Equal((int)CartManager.LiveCartMakeQuickBetCompletedEventArgs.CartItemStatus.PriceChange, stale.SuccessCart.Items[52012].CheckoutError);
			Assert.Equal(CartManager.LiveCartMakeQuickBetCompletedEventArgs.ActionStatus.Success, quick.Status);
			// Starting from 400: two live stakes of 20 and the quick bet of 10 leave 350.
			Assert.Equal(400 - 20 - 20 - 10, AuthorizationManager.accountInfo.Balance.Available);
			Assert.Empty((await CartManager.LiveCartListItemsTaskAsync(CancellationToken.None, Lang)).Reply.Items);
		}

		[Fact]
		public async Task CheckoutStatesAndTheCartsALogInBrings()
		{
			await SignInWithEmptyCarts("cart@test.example", "cart-pass");
			await AddLine(50203, 3, 1022, 3.1);
			// This bet is placed; bet 50103, added after it, stays in the cart.
			await CheckoutSingles(5);
			long placed = (await OperationsManager.GetCurrentBetsTaskAsync(CancellationToken.None, 1, 20, 0, Lang)).Items.Values.First().Id;
			await AddLine(50103, 3, 1011, 4.2);
			AuthorizationManager.Logout();
			// Logout and a fresh local cart leave only the server copy, so the log in must bring
			// 50103 back.
			CartManager.cart = new Cart();

			await LogIn("cart@test.example", "cart-pass");
			CartManager.GetCheckoutStatusCompletedEventArgs states = await CartManager.GetCheckoutStatusAsync(CancellationToken.None, false, placed, 1);

			Assert.Equal(new long[] { 50103 }, CartManager.cart.Items.Keys);
			Assert.Null(states.Error);
			Assert.Equal(CheckoutState.Accepted, states.Status[placed]);
			// An id the server never took comes back as NotProcessed.
			Assert.Equal(CheckoutState.NotProcessed, states.Status[1]);
		}

		[Fact]
		public async Task HistoryOfOperationsAndBets()
		{
			await LogIn("history@test.example", "history-pass");

			// A page of 2 out of 3 operations gives 2 pages.
			OperationsManager.GetOperationsCompletedEventArgs operations = await OperationsManager.GetOperationsTaskAsync(CancellationToken.None, 1, 2, 0, Lang);
			OperationsManager.GetCurrentBetsCompletedEventArgs open = await OperationsManager.GetCurrentBetsTaskAsync(CancellationToken.None, 1, 20, 0, Lang);
			OperationsManager.GetCalcualtedBetsCompletedEventArgs settled = await OperationsManager.GetCalcualtedBetsTaskAsync(CancellationToken.None, 1, 20, null, 0, Lang);
			// Filtered to the first of the available dates, only the live bet is left.
			OperationsManager.GetCalcualtedBetsCompletedEventArgs firstDay = await OperationsManager.GetCalcualtedBetsTaskAsync(CancellationToken.None, 1, 20, new DateTime(2026, 12, 1), 0, Lang);
			OperationsManager.CancelWithdrawRequestCompletedEventArgs done = await OperationsManager.CancelWithdrawRequestTaskAsync(CancellationToken.None, 61001, Lang);

			Assert.Equal(new[] { Operation.OperationTypeEnum.Withdraw, Operation.OperationTypeEnum.DepositCommission }, operations.Items.Values.Select(o => o.OperationType));
			Assert.Equal(3, operations.TotalItemsCount);
			Assert.Equal(2, operations.PagesCount);
			CommonBet express = Assert.Single(open.Items.Values);
			Assert.Equal(CommonBet.BetTypes.Express, express.BetType);
			Assert.Equal(new[] { "Arsenal - Chelsea", "Sevilla - Valencia" }, express.Events.Select(e => e.Name));
			Assert.Equal(CommonBet.BetStatus.Win, Assert.Single(settled.Items.Values).Status);
			Assert.Equal(new[] { new DateTime(2026, 12, 1), new DateTime(2026, 12, 3) }, settled.AvailableDates.Keys);
			Assert.True(Assert.Single(firstDay.Items.Values).IsLive);
			Assert.Equal(409, done.Error.Code);
		}
	}
}
