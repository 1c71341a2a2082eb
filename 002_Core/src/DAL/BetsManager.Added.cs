using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using BLBetsManager = Core.BL.Managers.BetsManager;

namespace Core.DAL
{
	/// <summary>
	/// Members that the other pieces of BetsManager (and the BL's BetsManager) call and none declares. Each joins a call
	/// to its DL source call and to the parser that the pieces already hold.
	/// </summary>
	public partial class BetsManager
	{
		/// <summary>
		/// Keys of the sports list a socket message of coefficients carries (ProcessWebSocketMessageRawDataCoeffs): the
		/// sports tree that GetSports reads, and the id of a sport.
		/// </summary>
		const string ReplyDataTokenName = "sports";
		const string ReplyDataParamName = "id";

		/// <summary>
		/// Language of the templates held in Templates.
		/// </summary>
		string _curGetBetTemplates;

		/// <summary>
		/// The one instance (_me) makes its source and takes the socket messages, which ProcessWebSocketMessageRawData
		/// turns into WebSocketMessageReceivedEvent.
		/// </summary>
		BetsManager()
		{
			src = new BetsSource();
			Templates = new Dictionary<long, Template>();
			BaseSource.WebSocketMessageReceivedEvent += (sender, args) => ProcessWebSocketMessageRawData(args);
		}

		/// <summary>
		/// Before a reply with events is parsed: the bet templates the markets are read by are loaded when none are held,
		/// when they are of another language, or when the reply's "ntime" is newer than theirs (check_lang); one load
		/// runs at a time (TemplatesAddedWaiter).
		/// </summary>
		static async Task z(string LangIso3, ApiCallCompletedEventArgs reply)
		{
			if (reply.Error != null || !check_lang(LangIso3, reply))
				return;
			if (is_task_free)
				TemplatesAddedWaiter = GetBetTemplatesInternal(LangIso3);
			await TemplatesAddedWaiter;
		}

		/// <summary>
		/// The rows of one market of a group (ParseExtra); aq.ParseGroups calls it for each market. It runs the state
		/// machine "ap", which fills the container on a worker task (GroupsRowsFiller).
		/// </summary>
		[AsyncStateMachine(typeof(ap))]
		Task v(SportEvent.GroupsContainer container, long groupTypeId, string parentKey, string name, long? orderPriority, Dictionary<string, object> rows, string path)
		{
			ap stateMachine = default(ap);
			stateMachine.c = rows;
			stateMachine.d = path;
			stateMachine.e = name;
			stateMachine.f = orderPriority;
			stateMachine.g = parentKey;
			stateMachine.h = groupTypeId;
			stateMachine.i = container;
			stateMachine.b = AsyncTaskMethodBuilder.Create();
			stateMachine.a = -1;
			stateMachine.b.Start(ref stateMachine);
			return stateMachine.b.Task;
		}

		#region Lists the BL loaders read (BetsParseResult)

		/// <summary>
		/// One list call: the DL request, the templates for events when asked, then the parse; the exception is the
		/// call's error when there is one.
		/// </summary>
		static async Task<BetsParseResult<T>> ParseListTask<T>(Func<Task<ApiCallCompletedEventArgs>> request, string LangIso3, bool withTemplates,
			Func<ApiCallCompletedEventArgs, Task<Dictionary<long, T>>> parse)
		{
			Stopwatch watch = Stopwatch.StartNew();
			ApiCallCompletedEventArgs reply = await request();
			TimeSpan webCall = watch.Elapsed;
			watch.Restart();
			if (withTemplates)
				await z(LangIso3, reply);
			Dictionary<long, T> data = await parse(reply);
			return new BetsParseResult<T>(data, webCall, watch.Elapsed, reply.Error == null ? null : new BetsParseException(reply.Error));
		}

		static async Task<Dictionary<long, SportType>> ParseSports(ApiCallCompletedEventArgs reply)
		{
			return (await _me.GetSports(reply)).Reply;
		}

		public static Task<BetsParseResult<SportType>> GetOfflineSportsListTask(CancellationToken token, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineSportsTask(token, LangIso3), LangIso3, false, ParseSports);
		}

		public static Task<BetsParseResult<SportType>> GetLiveSportsListTask(CancellationToken token, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetLiveSportsTask(token, LangIso3), LangIso3, false, ParseSports);
		}

		public static Task<BetsParseResult<SportType>> GetOfflineChampionshipsListTask(CancellationToken token, long[] sportIds, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineChampionshipsTask(token, sportIds, LangIso3), LangIso3, false, ParseSports);
		}

		public static Task<BetsParseResult<SportType>> GetOfflineEventsByChampListTask(CancellationToken token, long[] championshipsIds, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineEventsByChampTask(token, championshipsIds, false, LangIso3), LangIso3, true, ParseSports);
		}

		public static Task<BetsParseResult<SportType>> GetOfflineEventsWithExtrasByChampListTask(CancellationToken token, long[] championshipsIds, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineEventsByChampTask(token, championshipsIds, true, LangIso3), LangIso3, true, ParseSports);
		}

		public static Task<BetsParseResult<SportType>> GetOfflineEventsBySportListTask(CancellationToken token, long[] sportIds, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineEventsBySportTask(token, sportIds, false, LangIso3), LangIso3, true, ParseSports);
		}

		public static Task<BetsParseResult<SportType>> GetOfflineEventsWithExtrasBySportListTask(CancellationToken token, long[] sportIds, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineEventsBySportTask(token, sportIds, true, LangIso3), LangIso3, true, ParseSports);
		}

		public static Task<BetsParseResult<SportType>> GetOfflineEventsTask(CancellationToken token, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineEventsTask(token, LangIso3), LangIso3, true, ParseSports);
		}

		public static Task<BetsParseResult<SportType>> GetOfflineEventsWithExtrasTask(CancellationToken token, long[] eventsIds, long timeStamp, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineEventsWithExtrasTask(token, eventsIds, timeStamp, LangIso3), LangIso3, true, ParseSports);
		}

		public static Task<BetsParseResult<SportType>> GetOfflineEventsWithExtrasByEventTask(CancellationToken token, long[] eventsIds, long timeStamp, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineEventsWithExtrasByEventTask(token, eventsIds, timeStamp, LangIso3), LangIso3, true, ParseSports);
		}

		public static Task<BetsParseResult<Dictionary<long, SportEvent.GroupsContainer>>> GetOfflineExtrasListTask(CancellationToken token, long[] eventsIds, string LangIso3)
		{
			return ParseListTask(() => _me.src.GetOfflineExtrasTask(token, eventsIds, LangIso3), LangIso3, true, async reply => (await _me.GetExtras(reply)).Reply);
		}

		#endregion

		#region Live events (the BL's BetsManager.LiveEventsCalls and .LiveAndTotoListCalls)

		static async Task<BLBetsManager.GetSportsCompletedEventArgs> ParseLiveEvents(ApiCallCompletedEventArgs reply, string LangIso3)
		{
			await z(LangIso3, reply);
			return await _me.GetSports(reply);
		}

		public static async Task<BLBetsManager.GetSportsCompletedEventArgs> GetLiveEventsTaskAsync(CancellationToken token, string LangIso3)
		{
			return await ParseLiveEvents(await _me.src.GetLiveEventsTask(token, LangIso3), LangIso3);
		}

		public static async Task<BLBetsManager.GetSportsCompletedEventArgs> GetLiveEventsTaskAsync(CancellationToken token, long[] eventIds, string LangIso3)
		{
			return await ParseLiveEvents(await _me.src.GetLiveEventsTask(token, eventIds, LangIso3), LangIso3);
		}

		public static async Task<BLBetsManager.GetSportsCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken token, string LangIso3)
		{
			return await ParseLiveEvents(await _me.src.GetLiveEventsDetailedTask(token, LangIso3), LangIso3);
		}

		public static async Task<BLBetsManager.GetSportsCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken token, long[] ids, string LangIso3)
		{
			return await ParseLiveEvents(await _me.src.GetLiveEventsDetailedTask(token, ids, LangIso3), LangIso3);
		}

		/// <summary>
		/// Changes since the modify date md (0: all), as GetLiveEventsBySport reads them: a demand for a snapshot (API
		/// error 17) is answered by asking again with md 0.
		/// </summary>
		public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken token, long md, string LangIso3, bool forced = false)
		{
			ApiCallCompletedEventArgs reply = await _me.src.GetLiveEventsDetailedTask(token, md, LangIso3, forced);
			if (BaseParser.IsSnapshotRequestNedded(reply))
			{
				md = 0;
				reply = await _me.src.GetLiveEventsDetailedTask(token, md, LangIso3, forced);
			}
			await z(LangIso3, reply);
			return await _me.SportTypePayloadAsync(reply, md == 0);
		}

		public static async Task<SportTypePayloadCompletedEventArgs> GetLiveEventsDetailedTaskAsync(CancellationToken token, long md, long[] ids, string LangIso3)
		{
			ApiCallCompletedEventArgs reply = await _me.src.GetLiveEventsDetailedTask(token, md, ids, LangIso3);
			if (BaseParser.IsSnapshotRequestNedded(reply))
			{
				md = 0;
				reply = await _me.src.GetLiveEventsDetailedTask(token, md, ids, LangIso3);
			}
			await z(LangIso3, reply);
			return await _me.SportTypePayloadAsync(reply, md == 0);
		}

		#endregion

		#region Callback calls of BetsManager.CallbackTasks

		// BetsManager.CallbackTasks wraps each of these in a task; they make the call through the wrapper of the other pieces (or,
		// for toto checkout, bets and winning bets, which have none, through the DL source call and the parser) and
		// give the result to the callback.

		static async void BeginGetExtras(bool offline, CancellationToken token, EventHandler<BLBetsManager.GetExtrasCompletedEventArgs> completed, long[] eventsIds, string LangIso3)
		{
			completed(null, await GetOfflineExtrasAsync(token, eventsIds, LangIso3));
		}

		static async void BeginGetExtras(int typeId, bool offline, CancellationToken token, EventHandler<BLBetsManager.GetSportsCompletedEventArgs> completed, long[] eventsIds, string LangIso3)
		{
			completed(null, await GetSportsTask(token, eventsIds[0], LangIso3));
		}

		static async void BeginGetEventsWithExtras(bool offline, CancellationToken token, EventHandler<BasePayloadCompletedEventArgs<SportType>> completed, long[] eventsIds, long timeStamp, string LangIso3)
		{
			completed(null, await GetOfflineEventsWithExtrasAsync(token, eventsIds, timeStamp, LangIso3));
		}

		static async void BeginGetEventsWithExtrasByEventsId(bool offline, CancellationToken token, EventHandler<BasePayloadCompletedEventArgs<SportType>> completed, long[] eventsIds, long timeStamp, string LangIso3)
		{
			completed(null, await GetOfflineEventsWithExtrasByEventAsync(token, eventsIds, timeStamp, LangIso3));
		}

		static async void BeginGetFutureLiveEvents(int typeId, bool showEventsAfterDate, DateTime date, string LangIso3, CancellationToken token, EventHandler<BLBetsManager.GetFutureLiveEventsCompletedEventArgs> completed)
		{
			completed(null, await GetFutureLiveEventsTask(token, showEventsAfterDate, date, LangIso3));
		}

		static async void BeginGetTotoList(bool archive, long page, long perPage, string LangIso3, CancellationToken token, EventHandler<BLBetsManager.GetTotoListCompletedEventArgs> completed)
		{
			completed(null, await GetTotoListTask(token, archive, page, perPage, LangIso3));
		}

		static async void BeginGetTotoList(long totoId, string authToken, string LangIso3, CancellationToken token, EventHandler<BLBetsManager.GetTotoListCompletedEventArgs> completed)
		{
			completed(null, await GetTotoBetsListTask(token, totoId, authToken, LangIso3));
		}

		static async void BeginTotoCheckout(long totoId, double sum, long[] eventsIds, long[] winFirst, long[] draw, long[] winSecond, string authToken, string hash, string LangIso3,
			CancellationToken token, EventHandler<BLBetsManager.TotoCheckoutCompletedEventArgs> completed)
		{
			ApiCallCompletedEventArgs reply = await _me.src.TotoCheckoutTask(token, totoId, sum, eventsIds, winFirst, draw, winSecond, authToken, hash, LangIso3);
			completed(null, await _me.TotoClientBetCheckoutAsync(reply));
		}

		static async void BeginGetTotoBets(long totoId, long winCount, long page, long perPage, string LangIso3, CancellationToken token, EventHandler<BLBetsManager.GetTotoBetsCompletedEventArgs> completed)
		{
			ApiCallCompletedEventArgs reply = await _me.src.GetTotoBets(token, totoId, winCount, page, perPage, LangIso3);
			completed(null, await _me.GetTotoBets(reply));
		}

		static async void BeginGetTotoWinBets(long totoId, long page, long perPage, string LangIso3, CancellationToken token, EventHandler<BLBetsManager.GetTotoWinBetsCompletedEventArgs> completed)
		{
			ApiCallCompletedEventArgs reply = await _me.src.GetTotoWinBets(token, totoId, page, perPage, LangIso3);
			completed(null, await _me.GetTotoWinBetsAsync(reply));
		}

		#endregion
	}
}
