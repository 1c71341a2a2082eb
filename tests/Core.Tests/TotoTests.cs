using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using Xunit;
using AuthorizationManager = Core.BL.Managers.AuthorizationManager;
using BetsManager = Core.BL.Managers.BetsManager;

namespace Core.Tests
{
	/// <summary>
	/// Toto through BetsManager against the server stand-in.
	/// </summary>
	[Collection("server")]
	public class TotoTests
	{
		public TotoTests(ServerFixture fixture)
		{
			// The server list is static and other classes replace it, so it is set again before
			// each test.
			BaseSource.CoreIPs = new[] { fixture.Live };
		}

		[Fact]
		public async Task TotoBetPlacedTakesItsStakeFromTheBalanceAndThenListed()
		{
			await AccountTests.LogIn("toto@test.example", "toto-pass");
			double before = AuthorizationManager.accountInfo.Balance.Available;
			BetsManager.GetTotoListCompletedEventArgs current = await BetsManager.GetTotoListTaskAsync(CancellationToken.None, false, 1, 20, "eng");
			// The seed holds one toto, 12.
			Assert.Equal(new long[] { 12 }, current.Reply.Keys);
			Assert.Equal("12", current.Reply[12].Name);

			TotoItem toto = (await BetsManager.GetTotoBetsListTaskAsync(CancellationToken.None, 12, AuthorizationManager.authToken.Value, "eng")).Reply[12];
			// Events are flattened across championships and sorted by Order, so indexes here match
			// the order the bet lines come back in.
			TotoBetItem[] events = toto.BetChampsList.Values.SelectMany(c => c.BetsList.Values).OrderBy(b => b.Order).ToArray();
			Assert.Equal(new long[] { 501, 502, 503 }, events.Select(e => e.Id));
			foreach (TotoBetItem e in events)
				e.IsFirstChecked = true;
			// The second event carries both 1 and X, which is listed as "1, X".
			events[1].IsDrawChecked = true;

			// Every event id goes first, then the ids checked for each outcome. The stake is the
			// toto's MinBet, and the Hash comes from the list fetched above.
			BetsManager.TotoCheckoutCompletedEventArgs checkout = await BetsManager.CheckoutTotoTaskAsync(CancellationToken.None, 12, toto.MinBet,
				events.Select(e => e.Id).ToArray(), events.Where(e => e.IsFirstChecked).Select(e => e.Id).ToArray(),
				events.Where(e => e.IsDrawChecked).Select(e => e.Id).ToArray(), events.Where(e => e.IsSecondChecked).Select(e => e.Id).ToArray(),
				AuthorizationManager.authToken.Value, toto.Hash, "eng");
			Assert.Null(checkout.Error);
			Assert.Equal(BetsManager.TotoCheckoutCompletedEventArgs.Status.OK, checkout.TotoStatus);

			BetsManager.GetTotoBetsCompletedEventArgs bets = await BetsManager.GetTotoBetsTaskAsync(CancellationToken.None, 12, 0, 1, 20, "eng");
			Assert.Null(bets.Error);
			BetsManager.GetTotoBetsCompletedEventArgs.TotoBet placed = Assert.Single(bets.BetsList);
			Assert.Equal(20, placed.Sum);
			Assert.Equal(new[] { "1", "1, X", "1" }, placed.Bet.Select(line => line.ToString()));
			// Refreshes accountInfo, so the balance read below is the one after the stake.
			await AuthorizationManager.GetAccountInfoTaskAsync(CancellationToken.None, "eng");
			Assert.Equal(before - placed.Sum, AuthorizationManager.accountInfo.Balance.Available);
		}
	}
}
