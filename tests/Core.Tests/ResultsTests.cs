using System;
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
	/// Results (scores of a date) through ScoresManager against the server stand-in.
	/// </summary>
	[Collection("server")]
	public class ResultsTests
	{
		/// <summary>The server's day (its zone is UTC+3) before today.</summary>
		static DateTime Yesterday { get { return DateTime.UtcNow.AddHours(3).Date.AddDays(-1); } }

		readonly ServerFixture fixture;

		public ResultsTests(ServerFixture fixture)
		{
			this.fixture = fixture;
			BaseSource.CoreIPs = new[] { fixture.Live };
		}

		[Fact]
		public async Task ResultsOfADate()
		{
			ScoresManager.GetScoresCompletedEventArgs scores = await ScoresManager.GetScoresTask(CancellationToken.None, Yesterday, 0, "eng");

			Assert.Null(scores.Error);
			Assert.Equal(new long[] { 1, 2 }, scores.NewOrModifiedItems.Keys.OrderBy(k => k));
			Championship premier = scores.NewOrModifiedItems[1].Championships[101];
			Assert.Equal(new long[] { 901, 902 }, premier.Events.Keys.OrderBy(k => k));
			SportEvent derby = premier.Events[901];
			Assert.Equal("Arsenal - Spurs", derby.Name);
			Assert.Equal("2:1", derby.Score);
			Assert.Equal(Yesterday.AddHours(15), derby.BeginTime);
			Assert.Equal(2, derby.ExtrasCount);
			ExtraScoreGroup corners = Assert.IsType<ExtraScoreGroup>(derby.ExtraScores[0]);
			Assert.Equal("Corners", corners.Name);
			Assert.Equal(new[] { "Arsenal:7", "Spurs:3" }, corners.Values.Select(v => v.Name + ":" + v.Value));
			Assert.Equal("Red cards", Assert.IsType<ExtraScoreSingle>(derby.ExtraScores[1]).Name);
			Assert.Equal(2000, scores.ScoresModifyDate1);
		}

		/// <summary>
		/// The live scores are the live events' scores and states: a change of a live event comes in the next request,
		/// made from the modify date of the one before, alone.
		/// </summary>
		[Fact]
		public async Task LiveScoresFollowTheLiveEvents()
		{
			Server.Areas.Events events = fixture.Server.Api.Areas.OfType<Server.Areas.Events>().Single();
			ScoresManager.GetScoresCompletedEventArgs scores = await ScoresManager.GetLiveScoresTaskAsync(CancellationToken.None, 0, "eng");
			try
			{
				events.ChangeLiveEvent(3012, "2:2", 12);
				ScoresManager.GetScoresCompletedEventArgs changes = await ScoresManager.GetLiveScoresTaskAsync(CancellationToken.None, scores.ScoresModifyDate1, "eng");

				Assert.Null(scores.Error);
				Assert.True(scores.IsSnapshot);
				SportEvent leeds = scores.NewOrModifiedItems[1].Championships[101].Events[1013];
				Assert.Equal(SportEvent.EventStatus.Running, leeds.Status);
				Assert.Equal("fb-1013", leeds.StatLink);
				Assert.Equal(new long[] { 3 }, changes.NewOrModifiedItems.Keys);
				SportEvent akBars = changes.NewOrModifiedItems[3].Championships[301].Events[3012];
				Assert.Equal(SportEvent.EventStatus.Paused, akBars.Status);
				Assert.Equal("2:2", akBars.Score);
			}
			finally
			{
				events.ChangeLiveEvent(3012, "1:1", 0);
			}
		}

		/// <summary>
		/// What the live scores screen rests on: a source that has taken no request yet answers one (it refused the first
		/// with BL 4), and the scores received are merged into the screen's payload (its ApplyChanges merged nothing).
		/// </summary>
		[Fact]
		public async Task LiveScoresOfAFreshSourceAreAnsweredAndMergedIntoAPayload()
		{
			ApiCallCompletedEventArgs first = await new ScoresSource().GetLiveScoresTask(CancellationToken.None, 0, "eng");
			ScoresManager.GetScoresCompletedEventArgs scores = await ScoresManager.GetLiveScoresTaskAsync(CancellationToken.None, 0, "eng");
			var payload = new SportTypePayloadCompletedEventArgs(null, 0, null);
			await payload.ApplyChanges(scores);

			Assert.Null(first.Error);
			Assert.Equal(new long[] { 1, 2, 3 }, payload.NewOrModifiedItems.Keys.OrderBy(k => k));
			Assert.Equal("Leeds - Wolves", payload.NewOrModifiedItems[1].Championships[101].Events[1013].Name);
		}

		/// <summary>
		/// The sport types the results screen keeps for a date are there as soon as storing them is done.
		/// </summary>
		[Fact]
		public async Task StoredSportTypesAreReadBackOnceStored()
		{
			string section = "sporttypes-" + Guid.NewGuid();
			await CachingManager.PutPersistentData(new System.Collections.Generic.Dictionary<long, string> { { 1, "Football" } }, section, Yesterday);

			Assert.Equal("Football", (await CachingManager.GetPersistentData<System.Collections.Generic.Dictionary<long, string>>(section, Yesterday))[1]);

			await CachingManager.PutPersistentData(new System.Collections.Generic.Dictionary<long, string> { { 1, "Hockey" } }, section, Yesterday);
			Assert.Equal("Hockey", (await CachingManager.GetPersistentData<System.Collections.Generic.Dictionary<long, string>>(section, Yesterday))[1]);
		}
	}
}
