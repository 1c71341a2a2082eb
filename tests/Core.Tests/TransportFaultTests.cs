/*
 * Tests of the transport against the in-process server from the shared "server" fixture, run one
 * after another in that collection. Each test first sets the static BaseSource lists it needs
 * (CoreIPs, CoreSources, CoreWebsocketIPs), because those lists outlive the test and another test
 * may have replaced them. Envelope tests skip the network and pass raw reply strings to
 * BaseSource.CheckResponse. Handlers added to BaseSource's static events are removed in finally,
 * and WebSocket channels are closed there, so no later test receives an earlier test's events or
 * finds a channel already open.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.DL;
using Xunit;

namespace Core.Tests
{
	/// <summary>
	/// The rules the transport rests on: failover over the server list, the server lists from getSources and the backup
	/// sources, the reply envelope, the WebSocket channels.
	/// </summary>
	[Collection("server")]
	public class TransportFaultTests
	{
		readonly ServerFixture fixture;

		public TransportFaultTests(ServerFixture fixture)
		{
			this.fixture = fixture;
		}

		[Fact]
		public async Task RequestMovesOnToTheNextServerWhenOneIsDown()
		{
			// The live server sits between two dead ones, so a call succeeds only if the request
			// passes a dead entry; three calls in a row check that later requests still get
			// through, not just the first.
			BaseSource.CoreIPs = new[] { ServerFixture.Dead(), fixture.Live, ServerFixture.Dead() };

			for (int i = 0; i < 3; i++)
				Assert.Null((await new TimeZoneSource().GetCurrentServerTimeTask(CancellationToken.None, "eng")).Error);
		}

		[Fact]
		public async Task RequestFailsAsServerUnavailableWhenEveryServerIsDown()
		{
			// With every entry dead, the call is expected to end with a Network error whose code
			// is 3.
			BaseSource.CoreIPs = new[] { ServerFixture.Dead(), ServerFixture.Dead() };

			CallError error = (await new TimeZoneSource().GetCurrentServerTimeTask(CancellationToken.None, "eng")).Error;

			Assert.Equal(CallError.ErrorTypes.Network, error.ErrorType);
			Assert.Equal(3L, error.Code);
		}

		[Fact]
		public async Task GetSourcesReplacesAListOfTheSameSizeWithOtherServers()
		{
			var localhost = new CoreServer("localhost", null, fixture.Server.Port);
			BaseSource.CoreIPs = new[] { localhost, ServerFixture.Dead() };

			await BaseSource.GetInstance().GetSources(CancellationToken.None);

			// Sorting the strings makes the check independent of the order in which the new list
			// is stored.
			Assert.Equal(new[] { "127.0.0.1:" + fixture.Server.Port, "127.0.0.2:5443" }, BaseSource.CoreIPs.Select(s => s.ToString()).OrderBy(s => s));
		}

		[Fact]
		public async Task GetSourcesAsksTheBackupSourcesWhenNoServerAnswers()
		{
			// The only server is dead, so GetSources can fill the list only from the backup source
			// URL, which points at the live server's sources endpoint; the result must match the
			// one the previous test expects.
			BaseSource.CoreIPs = new[] { ServerFixture.Dead() };
			BaseSource.CoreSources = new[] { "https://127.0.0.1:" + fixture.Server.Port + "/api/v1/sources" };

			await BaseSource.GetInstance().GetSources(CancellationToken.None);

			Assert.Equal(new[] { "127.0.0.1:" + fixture.Server.Port, "127.0.0.2:5443" }, BaseSource.CoreIPs.Select(s => s.ToString()).OrderBy(s => s));
		}

		/// <summary>
		/// Each row gives a raw reply, then the expected error type, code and action. Text that is
		/// not JSON is a JsonError. A true result with no state is an EnvelopeError. A false result
		/// whose state has no code is also an EnvelopeError, yet its action 2 is still read as
		/// ReSelectSegment. A false result with code 17 becomes an API error carrying that 17, with
		/// NoAction when the reply has no action.
		/// </summary>
		[Theory]
		[InlineData("not json", CallError.ErrorTypes.Parse, (long)ParseErrorCodes.JsonError, APIActionCodes.NoAction)]
		[InlineData("{\"result\":true}", CallError.ErrorTypes.Parse, (long)ParseErrorCodes.EnvelopeError, APIActionCodes.NoAction)]
		[InlineData("{\"result\":false,\"state\":{\"text\":\"no code\"},\"action\":2}", CallError.ErrorTypes.Parse, (long)ParseErrorCodes.EnvelopeError, APIActionCodes.ReSelectSegment)]
		[InlineData("{\"result\":false,\"state\":{\"code\":17,\"text\":\"snapshot\"}}", CallError.ErrorTypes.API, 17L, APIActionCodes.NoAction)]
		public async Task EnvelopeErrorsBecomeCallErrors(string answer, CallError.ErrorTypes type, long code, APIActionCodes action)
		{
			ApiCallCompletedEventArgs reply = await BaseSource.CheckResponse(answer, "method", null, null);

			Assert.Equal(type, reply.Error.ErrorType);
			Assert.Equal(code, reply.Error.Code);
			Assert.Equal(action, reply.ApiAction);
		}

		[Fact]
		public async Task EnvelopeActionAndCode600AreHandedOn()
		{
			bool updateNeeded = false;
			// The handler is kept in a variable so that finally can remove it from the static
			// event.
			EventHandler handler = (sender, e) => updateNeeded = true;
			BaseSource.UpdateNeeded += handler;
			try
			{
				ApiCallCompletedEventArgs ok = await BaseSource.CheckResponse("{\"result\":true,\"state\":{\"a\":1},\"action\":1}", "method", null, null);
				Assert.Null(ok.Error);
				Assert.Equal(APIActionCodes.SwitchToNextIp, ok.ApiAction);
				// The JSON integer is expected as a boxed long, so a boxed int holding 1 would not
				// be equal here.
				Assert.Equal(1L, ok.Reply["a"]);
				// A successful reply must not raise UpdateNeeded; only the code 600 reply below
				// should raise it.
				Assert.False(updateNeeded);

				ApiCallCompletedEventArgs blocked = await BaseSource.CheckResponse("{\"result\":false,\"state\":{\"code\":600,\"text\":\"update\"}}", "method", null, null);
				Assert.Equal(600L, blocked.Error.Code);
				Assert.True(updateNeeded);
			}
			finally
			{
				BaseSource.UpdateNeeded -= handler;
			}
		}

		[Theory]
		[InlineData(WebSocketType.LanleZa)]
		[InlineData(WebSocketType.LineBets)]
		[InlineData(WebSocketType.LiveScores)]
		public async Task WebSocketChannelOpensOnTheServer(WebSocketType type)
		{
			BaseSource.CoreWebsocketIPs = new[] { new CoreWebsocketServer("127.0.0.1", "wss", fixture.Server.Port) };
			// TrySetResult is used because the event may fire more than once, and SetResult would
			// throw on a second call.
			var opened = new TaskCompletionSource<WebSocketType>();
			BaseSource.WebSocketEventHandler handler = (sender, args) => opened.TrySetResult(args);
			BaseSource.WebSocketConnectionSetEvent += handler;
			try
			{
				Assert.True(BaseSource.InitializeWebSocket(type, null, new long[] { 1, 2 }));

				// The 10 s delay bounds the wait; Assert.Same proves that the event task finished
				// first, not the timeout.
				Assert.Same(opened.Task, await Task.WhenAny(opened.Task, Task.Delay(10000)));
				Assert.Equal(type, opened.Task.Result);
				Assert.True(BaseSource.IsWsActive(type));
			}
			finally
			{
				BaseSource.WebSocketConnectionSetEvent -= handler;
				BaseSource.CloseWebSocket(type);
			}
		}

		[Fact]
		public async Task WebSocketSetUpAgainWhileConnectingLeavesOnlyTheNewOne()
		{
			BaseSource.CoreWebsocketIPs = new[] { new CoreWebsocketServer("127.0.0.1", "wss", fixture.Server.Port) };
			// The queue records every connection event, which may arrive on other threads.
			var opened = new System.Collections.Concurrent.ConcurrentQueue<WebSocketType>();
			BaseSource.WebSocketEventHandler handler = (sender, args) => opened.Enqueue(args);
			BaseSource.WebSocketConnectionSetEvent += handler;
			try
			{
				Assert.True(BaseSource.InitializeWebSocket(WebSocketType.LiveScores, null, new long[] { 3 }));
				// The second set-up for the same type starts before the first can have connected.
				Assert.True(BaseSource.InitializeWebSocket(WebSocketType.LiveScores, null, new long[] { 4 }));
				// The fixed wait gives a leftover first connection time to report, so the
				// assertion below would see it.
				await Task.Delay(3000);

				Assert.Equal(new[] { WebSocketType.LiveScores }, opened);
			}
			finally
			{
				BaseSource.WebSocketConnectionSetEvent -= handler;
				BaseSource.CloseWebSocket(WebSocketType.LiveScores);
			}
		}
	}
}
