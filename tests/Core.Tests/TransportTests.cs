using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.DL;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// Core's transport (BaseSource and its sources) against the server stand-in.
	/// </summary>
	[Collection("server")]
	public class TransportTests
	{
		readonly ServerFixture fixture;

		public TransportTests(ServerFixture fixture)
		{
			this.fixture = fixture;
			// The server list is static, so it is set again before each test.
			BaseSource.CoreIPs = new[] { fixture.Live };
		}

		static List<KeyValuePair<string, string>> Reports(params string[] reports)
		{
			// Gives form fields report[0], report[1] and so on. With no reports there are no
			// fields, and the server answers 400.
			return reports.Select((report, i) => new KeyValuePair<string, string>("report[" + i + "]", report)).ToList();
		}

		[Fact]
		public async Task GetReturnsTheReplyState()
		{
			ApiCallCompletedEventArgs reply = await new TimeZoneSource().GetCurrentServerTimeTask(CancellationToken.None, "eng");

			Assert.Null(reply.Error);
			// The server's time must be within 60 seconds of the local clock.
			Assert.InRange((long)reply.Reply["unixTime"], DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
		}

		[Fact]
		public async Task PostReturnsTheReplyState()
		{
			ApiCallCompletedEventArgs reply = await BaseSource.GetInstance().PostApiRequestTask(BaseSource.BaseUrl + "/live/report", Reports("first", "second"), CancellationToken.None);

			Assert.Null(reply.Error);
			Assert.Equal(2L, reply.Reply["received"]);
		}

		[Fact]
		public async Task ErrorReplyReachesTheCallerAsCallError()
		{
			ApiCallCompletedEventArgs reply = await BaseSource.GetInstance().PostApiRequestTask(BaseSource.BaseUrl + "/live/report", Reports(), CancellationToken.None);

			Assert.Equal(CallError.ErrorTypes.API, reply.Error.ErrorType);
			Assert.Equal(400L, reply.Error.Code);
			Assert.Equal("No report in the request", reply.Error.Message);
		}

		[Fact]
		public async Task GetSourcesReplacesTheServerLists()
		{
			bool synchronized = false;
			EventHandler handler = (sender, e) => synchronized = true;
			// The event is static, so the handler is removed in finally, even when GetSources
			// throws.
			BaseSource.SourcesSyncronized += handler;
			try
			{
				await BaseSource.GetInstance().GetSources(CancellationToken.None);
			}
			finally
			{
				BaseSource.SourcesSyncronized -= handler;
			}

			Assert.True(synchronized);
			// Sorted, since the order of the returned servers is not fixed.
			Assert.Equal(new[] { "127.0.0.1:" + fixture.Server.Port, "127.0.0.2:5443" }, BaseSource.CoreIPs.Select(s => s.ToString()).OrderBy(s => s));
			Assert.Equal(new[] { "127.0.0.1:" + fixture.Server.Port }, BaseSource.CoreWebsocketIPs.Select(s => s.ToString()));
			Assert.Equal(new[] { "https://127.0.0.1:" + fixture.Server.Port + "/api/v1/sources" }, BaseSource.CoreSources);
		}
	}
}
