using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using Xunit;
using BetsManager = Core.BL.Managers.BetsManager;
using GroupsContainer = Core.BL.SportEvent.GroupsContainer;

namespace Core.Tests
{
	/// <summary>
	/// The rules the line, live and toto rest on: the direction of a changed coefficient, the snapshot asked for when
	/// the server doesn't know the modify date, socket messages applied in counter order, the least toto stake, the
	/// toto picks checked against the results, the date filter of future live events.
	/// </summary>
	[Collection("server")]
	public class BetsFaultTests
	{
		public BetsFaultTests(ServerFixture fixture)
		{
			BaseSource.CoreIPs = new[] { fixture.Live };
		}

		/// <summary>
		/// Builds one container (id 1) holding row "r" with one group keyed "win"; the test reads
		/// the marks back along these same keys, after[1].Rows["r"].Groups["win"].
		/// </summary>
		static Dictionary<long, GroupsContainer> Odds(long eventId, params (string key, double value)[] coefficients)
		{
			var container = new GroupsContainer(1, "Main", 0, null);
			var row = new SportEvent.GroupsRow("r", "Result", 0, 7, null, container);
			var group = new BetsGroup(1, "Match result", "win", row);
			row.Groups.Add(group.Key, group);
			foreach (var (key, value) in coefficients)
				group.Coefficients.Add(key, new BetCoefficient(key, key, 0, value, 0));
			return new Dictionary<long, GroupsContainer> { { container.Id, container } };
		}

		[Fact]
		public void ChangedCoefficientsAreMarkedUpOrDown()
		{
			// 2.10 to 1.95 is Down, 1.95 to 2.10 is Up, 3.00 stays None, and "1X", absent before,
			// counts as Up.
			Dictionary<long, GroupsContainer> before = Odds(1, ("1", 2.10), ("X", 1.95), ("2", 3.00));
			Dictionary<long, GroupsContainer> after = Odds(1, ("1", 1.95), ("X", 2.10), ("2", 3.00), ("1X", 1.30));

			// The marks are written into the coefficients of the second tree; the first is only
			// the reference.
			BetsManager.DetermineChanges(before, after);

			Dictionary<string, BetCoefficient> marked = after[1].Rows["r"].Groups["win"].Coefficients;
			Assert.Equal(BetCoefficient.ChangeDirection.Down, marked["1"].IsChanged);
			Assert.Equal(BetCoefficient.ChangeDirection.Up, marked["X"].IsChanged);
			Assert.Equal(BetCoefficient.ChangeDirection.None, marked["2"].IsChanged);
			Assert.Equal(BetCoefficient.ChangeDirection.Up, marked["1X"].IsChanged);
			// Only a changed coefficient gets a highlight time; an unchanged one keeps
			// default(DateTime).
			Assert.Equal(default(DateTime), marked["2"].HighlightTimestamp);
			Assert.NotEqual(default(DateTime), marked["1"].HighlightTimestamp);
		}

		[Fact]
		public async Task UnknownModifyDateBringsASnapshotAndAKnownOneOnlyTheChanges()
		{
			// long.MaxValue is a modify date the server can't know, so the whole tree of sport 2
			// comes back as a snapshot.
			SportTypePayloadCompletedEventArgs snapshot = await BetsManager.GetLiveEventsBySportTaskAsync(CancellationToken.None, new long[] { 2 }, long.MaxValue, "eng");
			Assert.Null(snapshot.Error);
			Assert.True(snapshot.IsSnapshot);
			Assert.Equal(new long[] { 2012 }, snapshot.NewOrModifiedItems[2].Championships[201].Events.Keys);

			// With the modify date of that snapshot the server sends only what changed since, and
			// nothing has, so the reply is empty and not a snapshot.
			SportTypePayloadCompletedEventArgs changes = await BetsManager.GetLiveEventsBySportTaskAsync(CancellationToken.None, new long[] { 2 }, snapshot.HttpModifyDate, "eng");
			Assert.Null(changes.Error);
			Assert.False(changes.IsSnapshot);
			Assert.Empty(changes.NewOrModifiedItems);
		}

		/// <summary>
		/// The event built here is never stored in a variable; the tests find it through the
		/// championship, at Events[3012], so constructing it with khl is what links it in.
		/// </summary>
		static BetsManager.WebSocketMessageReceivedEventArgs Message(long counter, long modifyDate, string comment)
		{
			var sport = new SportType(3, "Ice Hockey");
			var khl = new Championship(301, "KHL", sport);
			new SportEvent(3012, "Ak Bars", "Avangard", khl) { Comment = comment };
			var raw = new WebSocketMessageRawDataReceivedEventArgs(counter, WebSocketType.LanleZa, WebSocketMessageRawDataReceivedEventArgs.WebSocketMessageType.Coeffs, modifyDate, null);
			return new BetsManager.WebSocketMessageReceivedEventArgs(new Dictionary<long, SportType> { { sport.Id, sport } }, raw, null);
		}

		[Fact]
		public async Task SocketMessagesApplyInCounterOrderAndAGapIsNotApplied()
		{
			BetsManager.WebSocketMessageReceivedEventArgs loaded = Message(0, 0, "0:0");
			// The tree starts at modify date 100; the messages below count on from 0.
			var live = new SportTypePayloadCompletedEventArgs(loaded.Sports, new List<long>(), 100, null);
			Func<string> comment = () => live.NewOrModifiedItems[3].Championships[301].Events[3012].Comment;

			// Counter 1 follows the loaded state, so it is applied.
			await live.ApplyWebSocketChanges(Message(1, 101, "1:0"));
			Assert.Equal("1:0", comment());

			// Counter 3 skips 2; the gap leaves the comment at "1:0".
			await live.ApplyWebSocketChanges(Message(3, 103, "3:0"));
			Assert.Equal("1:0", comment());

			// After the refused gap, a message with counter 1 and a later modify date is applied.
			await live.ApplyWebSocketChanges(Message(1, 104, "1:1"));
			Assert.Equal("1:1", comment());
		}

		[Fact]
		public async Task LeastTotoStakeIsTheBaseStakeTimesTheLinesRoundedUp()
		{
			TotoItem toto = (await BetsManager.GetTotoBetsListTaskAsync(CancellationToken.None, 12, "token-1", "eng")).Reply[12];
			TotoBetItem[] events = toto.BetChampsList.Values.SelectMany(c => c.BetsList.Values).OrderBy(b => b.Order).ToArray();
			// With nothing picked the least stake is the base stake, 10.
			Assert.Equal(10, toto.MinBet);

			// The picks give 2 × 3 × 1 = 6 lines, so the least stake is 10 × 6 = 60.
			events[0].IsFirstChecked = events[0].IsDrawChecked = true;
			events[1].IsFirstChecked = events[1].IsDrawChecked = events[1].IsSecondChecked = true;
			events[2].IsSecondChecked = true;
			Assert.Equal(60, toto.MinBet);
			Assert.Equal(6, toto.SelectedVariantsCount);

			// 0.333 × 6 = 1.998, which is rounded up to 2.0.
			toto.BaseMinBet = 0.333;
			Assert.Equal(2.0, toto.MinBet);
		}

		[Fact]
		public async Task TotoPicksAreCheckedAgainstTheResultsByPosition()
		{
			BetsManager.GetTotoBetsCompletedEventArgs bets = await BetsManager.GetTotoBetsTaskAsync(CancellationToken.None, 11, 0, 1, 20, "eng");

			Assert.Equal(3, bets.BetsCount);
			BetsManager.GetTotoBetsCompletedEventArgs.TotoBet second = bets.BetsList[1];
			// Each pick is checked against the result at the same position; IsRight is a nullable
			// bool.
			Assert.Equal(new bool?[] { true, false, true, false }, second.Bet.SelectMany(line => line.BetData.Select(e => e.IsRight)));
			Assert.Equal(new[] { "1", "1", "X", "1" }, second.Bet.SelectMany(line => line.BetData.Select(e => e.Symbol)));
		}

		[Fact]
		public async Task FutureLiveEventsFromADay()
		{
			// The day is taken at UTC+3, then ten days are added.
			DateTime inTenDays = DateTime.UtcNow.AddHours(3).Date.AddDays(10);

			// With true the seed yields event 1031 for this day; with false, the same day, it
			// yields nothing.
			BetsManager.GetFutureLiveEventsCompletedEventArgs after = await BetsManager.GetFutureLiveEventsTaskAsync(CancellationToken.None, true, inTenDays, "eng");
			BetsManager.GetFutureLiveEventsCompletedEventArgs sameDay = await BetsManager.GetFutureLiveEventsTaskAsync(CancellationToken.None, false, inTenDays, "eng");

			Assert.Equal(new long[] { 1031 }, after.Reply.Values.SelectMany(s => s.Championships.Values).SelectMany(c => c.Events.Keys));
			Assert.Empty(sameDay.Reply);
		}

		[Fact]
		public void AnEventOpenedFromTheListKeepsItsKickOffTimeOutsideTheServersZone()
		{
			// CurrentTimeZone is static; the finally block resets it so later tests don't run in a
			// zero-offset zone.
			Core.BL.Managers.TimeZoneManager.CurrentTimeZone = Core.BL.Managers.TimeZoneManager.TimeZonesList.First(zone => zone.ZoneTotalMinutes == 0);
			try
			{
				var listed = new SportEvent(1, "Home", "Away") { BeginTime = new DateTime(2024, 5, 1, 18, 0, 0) };

				// The clone must keep the listed kick-off time as it is, without shifting it by
				// the zone.
				Assert.Equal(listed.BeginTime, ((SportEvent)listed.Clone()).BeginTime);
			}
			finally
			{
				Core.BL.Managers.TimeZoneManager.ResetTimeZone();
			}
		}
	}
}
