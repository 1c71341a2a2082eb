using System;
using System.Collections.Generic;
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
	/// The line and live as the app loads them, through BetsManager against the server stand-in.
	/// </summary>
	[Collection("server")]
	public class LineTests
	{
		readonly ServerFixture fixture;

		public LineTests(ServerFixture fixture)
		{
			this.fixture = fixture;
			BaseSource.CoreIPs = new[] { fixture.Live };
		}

		[Fact]
		public async Task LineTreeOfSportsChampionshipsAndEvents()
		{
			BetsManager.GetSportsCompletedEventArgs sports = await BetsManager.GetOfflineSportsTaskAsync(CancellationToken.None, "eng");
			Assert.Null(sports.Error);
			Assert.Equal(new[] { "Football", "Ice Hockey", "Tennis" }, sports.Reply.Values.Select(s => s.Name));

			BetsManager.GetSportsCompletedEventArgs championships = await BetsManager.GetOfflineChampionshipsTaskAsync(CancellationToken.None, new long[] { 1 }, "eng");
			Assert.Null(championships.Error);
			Assert.Equal(new[] { "La Liga", "Premier League", "World Cup, winner" }, championships.Reply[1].Championships.Values.Select(c => c.Name));
			// Championship 103 is long-term.
			Assert.True(championships.Reply[1].Championships[103].IsLongTerm);

			BetsManager.GetSportsCompletedEventArgs events = await BetsManager.GetOfflineEventsByChampTaskAsync(CancellationToken.None, new long[] { 101, 102 }, false, "eng");
			Assert.Null(events.Error);
			Championship liga = events.Reply[1].Championships[102];
			// The events keep the server's order, 1022 before 1021, not their id order.
			Assert.Equal(new long[] { 1022, 1021 }, liga.Events.Keys);
			SportEvent clasico = liga.Events[1022];
			Assert.Equal("Barcelona - Real Madrid", clasico.Name);
			Assert.Equal("Sport 1", clasico.TvChannel);
			Assert.Equal(64, clasico.ExtrasCount);
			Assert.Same(liga, clasico.Parent);
			Assert.Equal(new long[] { 1011, 1012 }, events.Reply[1].Championships[101].Events.Keys);
		}

		[Fact]
		public async Task LiveEventsOfASport()
		{
			// Modify date 0 gives a snapshot of the whole sport.
			SportTypePayloadCompletedEventArgs live = await BetsManager.GetLiveEventsBySportTaskAsync(CancellationToken.None, new long[] { 1 }, 0, "eng");

			Assert.Null(live.Error);
			Assert.True(live.IsSnapshot);
			Assert.Equal(new long[] { 1 }, live.NewOrModifiedItems.Keys);
			Assert.Equal(new long[] { 1023, 1013 }, live.NewOrModifiedItems[1].Championships.Values.SelectMany(c => c.Events.Keys));
			Assert.Equal("Betis - Girona", live.NewOrModifiedItems[1].Championships[102].Events[1023].Name);
			Assert.Equal("0:0", live.NewOrModifiedItems[1].Championships[101].Events[1013].Comment);
		}

		/// <summary>
		/// Opens the live channel of sport 3 and waits for the server to hold it (the socket of an earlier test may still
		/// be closing: this one is the socket that was not there before).
		/// </summary>
		async Task OpenLiveSocketOfSport3()
		{
			// The sockets held before are noted, so that a closing socket from an earlier test
			// isn't taken for this one.
			List<Server.ChannelSocket> before = fixture.Server.Api.Sockets;
			Assert.True(BaseSource.InitializeWebSocket(WebSocketType.LiveTree, null, new long[] { 3 }));
			// Waits at most 100 × 100 ms = 10 s and doesn't fail on its own; a socket that never
			// opens shows up in the later timeout.
			for (int i = 0; i < 100 && !fixture.Server.Api.Sockets.Any(s => s.Channel == "lanleza" && s.Path.EndsWith("sports/3") && !before.Contains(s)); i++)
				await Task.Delay(100);
		}

		[Fact]
		public async Task ChangePushedOverTheWebSocketReachesTheLiveEventLoaded()
		{
			BaseSource.CoreWebsocketIPs = new[] { new CoreWebsocketServer("127.0.0.1", "wss", fixture.Server.Port) };
			SportTypePayloadCompletedEventArgs live = await BetsManager.GetLiveEventsBySportTaskAsync(CancellationToken.None, new long[] { 3 }, 0, "eng");
			Assert.Equal("1:1", live.NewOrModifiedItems[3].Championships[301].Events[3012].Comment);

			var applied = new TaskCompletionSource<bool>();
			// Other pushes reach this handler too; only one carrying sport 3 is applied, and
			// TrySetResult tolerates further calls.
			BetsManager.WebSocketMessageReceivedEventHandler handler = async args =>
			{
				if (args != null && args.Sports != null && args.Sports.ContainsKey(3))
				{
					await live.ApplyWebSocketChanges(args);
					applied.TrySetResult(true);
				}
			};
			BetsManager.WebSocketMessageReceivedEvent += handler;
			try
			{
				await OpenLiveSocketOfSport3();

				fixture.Server.Api.Areas.OfType<Server.Areas.Events>().Single().ChangeLiveEvent(3012, "2:1", 0);

				// A push that hasn't arrived within 10 s fails here rather than hanging the test.
				Assert.Same(applied.Task, await Task.WhenAny(applied.Task, Task.Delay(10000)));
				Assert.Equal("2:1", live.NewOrModifiedItems[3].Championships[301].Events[3012].Comment);
			}
			finally
			{
				BetsManager.WebSocketMessageReceivedEvent -= handler;
				// The socket is closed even on failure, so the next test opens a socket of its
				// own.
				BaseSource.CloseWebSocket(WebSocketType.LiveTree);
			}
		}

		[Fact]
		public async Task CoefficientChangePushedOverTheWebSocketReachesTheLiveEventLoaded()
		{
			BaseSource.CoreWebsocketIPs = new[] { new CoreWebsocketServer("127.0.0.1", "wss", fixture.Server.Port) };
			SportTypePayloadCompletedEventArgs live = await BetsManager.GetLiveEventsBySportTaskAsync(CancellationToken.None, new long[] { 3 }, 0, "eng");
			Func<BetCoefficient> home = () => live.NewOrModifiedItems[3].Championships[301].Events[3012].MainCoefficients[7].Rows["1"].Groups["1"].Coefficients["1.k"];
			Assert.Equal(2.2, home().Value);
			Assert.Equal(53012, home().IdBet);

			var applied = new TaskCompletionSource<bool>();
			BetsManager.WebSocketMessageReceivedEventHandler handler = async args =>
			{
				if (args != null && args.Mains != null && args.Mains.ContainsKey(3012))
				{
					await live.ApplyWebSocketChanges(args);
					applied.TrySetResult(true);
				}
			};
			Server.Areas.Carts carts = fixture.Server.Api.Areas.OfType<Server.Areas.Carts>().Single();
			BetsManager.WebSocketMessageReceivedEvent += handler;
			try
			{
				await OpenLiveSocketOfSport3();

				// Moving the coefficient on the server is what pushes the change of event 3012's
				// mains.
				carts.SetCoefficient(53012, 2.45);

				Assert.Same(applied.Task, await Task.WhenAny(applied.Task, Task.Delay(10000)));
				Assert.Equal(2.45, home().Value);
				// The other coefficient of the event stays at 3.9.
				Assert.Equal(3.9, live.NewOrModifiedItems[3].Championships[301].Events[3012].MainCoefficients[7].Rows["1"].Groups["2"].Coefficients["2.k"].Value);
			}
			finally
			{
				BetsManager.WebSocketMessageReceivedEvent -= handler;
				BaseSource.CloseWebSocket(WebSocketType.LiveTree);
				// Restores 2.2 for later tests that read this coefficient.
				carts.SetCoefficient(53012, 2.2);
			}
		}

		[Fact]
		public async Task EventStatistics()
		{
			StatisticsManager.GetStatisticCompletedEventArgs statistics = await StatisticsManager.GetEventStatisticTaskAsync(CancellationToken.None, "fb-1022", "eng");

			Assert.Null(statistics.Error);
			Assert.Equal("Barcelona - Real Madrid", statistics.EventName);
			Assert.Contains("<h1>Barcelona - Real Madrid</h1><p class='eventName'>Barcelona - Real Madrid</p><p class='tournamentName'>La Liga</p>", statistics.Html);
		}
	}
}
