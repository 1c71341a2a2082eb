// Stand-in for the betting server: the events area (line: sports, championships and events before their start; live:
// events under way, pushed on the WebSocket channel "lanleza" when they change; the markets of both, whose
// coefficients are the bets of the carts area; future live events; bet templates; event statistics). Seed:
// data/events.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using MessageType = Core.DL.WebSocketMessageRawDataReceivedEventArgs.WebSocketMessageType;

namespace Server.Areas
{
	public sealed class Events : IArea
	{
		/// <summary>
		/// Error code of a changes request whose modify date this server doesn't know: the client must ask for a
		/// snapshot (ref-date 0).
		/// </summary>
		public const long SnapshotNeeded = 17;

		/// <summary>
		/// Times go out in the server's zone, UTC+3, written as the client parses them.
		/// </summary>
		const string DateFormat = "yyyy-MM-dd HH:mm:ss";

		static DateTime ServerNow { get { return DateTime.UtcNow.AddHours(3); } }

		public sealed class Event
		{
			public long Id, SportId, ChampionshipId, Number, Order, Markets, Status, LastChange;
			public string Home, Away, Comment, TvChannel, StatLink;
			public DateTime Start;
			public bool Finished, OnlyOrdinar, Live;
			/// <summary>The event's markets: the bets (of the carts area) of each, by market (its template's id).</summary>
			public Dictionary<string, object> Odds;
		}

		sealed class Championship
		{
			public long Id, SportId, Order;
			public string Name;
			public bool LongTerm;
		}

		sealed class Sport
		{
			public long Id, Order;
			public string Name;
		}

		readonly object sync = new object();
		readonly List<Sport> sports = new List<Sport>();
		readonly List<Championship> championships = new List<Championship>();
		readonly List<Event> events = new List<Event>();
		readonly Dictionary<ChannelSocket, long> messageCounters = new Dictionary<ChannelSocket, long>();
		Dictionary<string, object> templates, groups, markets;
		long modifyDate, firstModifyDate, templatesTime;
		Api api;

		public void Map(Api api)
		{
			this.api = api;
			Dictionary<string, object> seed = api.Seed.Load("events.json");
			modifyDate = firstModifyDate = (long)seed["modifyDate"];
			templatesTime = (long)seed["templatesTime"];
			templates = (Dictionary<string, object>)seed["templates"];
			groups = (Dictionary<string, object>)seed["groups"];
			markets = (Dictionary<string, object>)seed["markets"];
			DateTime now = ServerNow;
			foreach (Dictionary<string, object> sport in (List<object>)seed["sports"])
			{
				sports.Add(new Sport { Id = (long)sport["id"], Name = (string)sport["name"], Order = (long)sport["order"] });
				foreach (Dictionary<string, object> championship in (List<object>)sport["championships"])
				{
					championships.Add(new Championship { Id = (long)championship["id"], SportId = (long)sport["id"], Name = (string)championship["name"],
						Order = (long)championship["order"], LongTerm = championship.ContainsKey("longTerm") && (bool)championship["longTerm"] });
					foreach (Dictionary<string, object> e in (List<object>)championship["events"])
						events.Add(new Event
						{
							Id = (long)e["id"], SportId = (long)sport["id"], ChampionshipId = (long)championship["id"],
							Home = (string)e["home"], Away = e.ContainsKey("away") ? (string)e["away"] : null,
							Start = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0).AddMinutes((long)e["startsIn"]),
							Number = (long)e["num"], Order = (long)e["order"], Markets = e.ContainsKey("markets") ? (long)e["markets"] : 0,
							Comment = e.ContainsKey("comment") ? (string)e["comment"] : null, TvChannel = e.ContainsKey("tv") ? (string)e["tv"] : null,
							StatLink = e.ContainsKey("stat") ? (string)e["stat"] : null,
							Finished = e.ContainsKey("finished") && (bool)e["finished"], OnlyOrdinar = e.ContainsKey("onlyOrdinar") && (bool)e["onlyOrdinar"],
							Live = e.ContainsKey("live") && (bool)e["live"], LastChange = modifyDate,
							Odds = e.ContainsKey("odds") ? (Dictionary<string, object>)e["odds"] : new Dictionary<string, object>()
						});
				}
			}

			api.Get("getOfflineSportTypes", request => Line(sport => true, null, null));
			api.Get("getOfflineChampionships", request => Line(sport => IdIn(request.Query("ids"), sport.Id), championship => true, null));
			api.Get("getOfflineEventsDetailed", request => Line(sport => true, championship => true, e => LineEventRequested(request, e), request.Query("include_parts") == "1"));
			api.Get("getOfflineEvents", Extras);
			api.Get("getSportTypesWithLiveEvents", request => LiveTree(request, false));
			api.Get("getEventsLive", request => LiveTree(request, true));
			api.Get("getEventsLiveDetailed", request => LiveTree(request, true, true));
			api.Get("getFutureLiveEvents", FutureLive);
			api.Get("templates", request => Reply.Ok(new Dictionary<string, object> { { "timestamp", templatesTime }, { "templates", templates }, { "data", groups } }));
			foreach (Event e in events.Where(e => e.StatLink != null))
			{
				Event statEvent = e;
				api.Get("getEventStatistics/" + e.StatLink, request => Statistics(statEvent));
			}
		}

		static bool IdIn(string ids, long id)
		{
			return !string.IsNullOrEmpty(ids) && ids.Split(',').Contains(id.ToString(CultureInfo.InvariantCulture));
		}

		static bool IsLine(Event e, DateTime now)
		{
			return !e.Finished && !e.Live && e.Start > now;
		}

		/// <summary>
		/// The events of a getOfflineEventsDetailed request: by championships, by sports, by ids, or all (time=2005).
		/// </summary>
		static bool LineEventRequested(ApiRequest request, Event e)
		{
			if (request.Query("championship_ids") != null)
				return IdIn(request.Query("championship_ids"), e.ChampionshipId);
			if (request.Query("sport_ids") != null)
				return IdIn(request.Query("sport_ids"), e.SportId);
			if (request.Query("ids") != null)
				return IdIn(request.Query("ids"), e.Id);
			return true;
		}

		/// <summary>
		/// The line (events not started): the sports that have such events and pass sportWanted; with championships
		/// (championshipWanted not null) their championships that have such events; with events (eventWanted not
		/// null) only the events that pass it, and only the championships and sports that hold one of them, with their
		/// main markets (and the others when withExtras).
		/// </summary>
		Reply Line(Func<Sport, bool> sportWanted, Func<Championship, bool> championshipWanted, Func<Event, bool> eventWanted, bool withExtras = false)
		{
			lock (sync)
			{
				DateTime now = ServerNow;
				List<Event> line = events.Where(e => IsLine(e, now) && (eventWanted == null || eventWanted(e))).ToList();
				var tree = new Dictionary<string, object>();
				foreach (Sport sport in sports.Where(s => sportWanted(s) && line.Any(e => e.SportId == s.Id)))
				{
					var sections = new Dictionary<string, object>();
					if (championshipWanted != null)
						foreach (Championship championship in championships.Where(c => c.SportId == sport.Id && championshipWanted(c) && line.Any(e => e.ChampionshipId == c.Id)))
							sections.Add(championship.Id.ToString(CultureInfo.InvariantCulture),
								Section(championship, eventWanted == null ? new Event[0] : line.Where(e => e.ChampionshipId == championship.Id), line, true, withExtras));
					tree.Add(sport.Id.ToString(CultureInfo.InvariantCulture), SportNode(sport, sections, line));
				}
				return Reply.Ok(new Dictionary<string, object> { { "sports", tree }, { "ntime", templatesTime } });
			}
		}

		/// <summary>
		/// A sport with its sections; its counts are those of the events it holds of "held" (the line's or the live's).
		/// </summary>
		static Dictionary<string, object> SportNode(Sport sport, Dictionary<string, object> sections, IEnumerable<Event> held)
		{
			var node = new Dictionary<string, object> { { "id", sport.Id }, { "name", sport.Name }, { "order", sport.Order }, { "section", sections } };
			Counts(node, held.Where(e => e.SportId == sport.Id).ToList(), SportPeriods, ".MIT", "yyyy-MM-dd'T'HH:mm:ss.fff", ".VC");
			return node;
		}

		/// <summary>
		/// A championship with its events, its counts those of the events it holds of "held"; withMarkets: each event
		/// with its main markets ("groups"), and withExtras the others ("markets").
		/// </summary>
		Dictionary<string, object> Section(Championship championship, IEnumerable<Event> list, IEnumerable<Event> held, bool withMarkets = false, bool withExtras = false)
		{
			var node = new Dictionary<string, object>
			{
				{ "title", championship.Id }, { "name", championship.Name }, { "is_longterm", championship.LongTerm ? 1L : 0L },
				{ "event", list.ToDictionary(e => e.Id.ToString(CultureInfo.InvariantCulture), e => (object)EventNode(e, withMarkets, withExtras)) }
			};
			Counts(node, held.Where(e => e.ChampionshipId == championship.Id).ToList(), ChampionshipPeriods, "closestEventDate", "yyyy-MM-dd'T'HH:mm:ss.fffffff'+00:00'",
				"eventsCountByPeriods");
			return node;
		}

		/// <summary>
		/// The hours of the client's date filters, and the keys it reads their counts under: the sports list's, the
		/// championships list's.
		/// </summary>
		static readonly int[] PeriodHours = { 1, 2, 4, 6, 12, 24, 48 };
		static readonly string[] SportPeriods = { "Tr_FirstHour", "Tr_First2Hours", "Tr_First4Hours", "Tr_First6Hours", "Tr_First12Hours", "Tr_FirstDay", "Tr_FirstTwoDays" };
		static readonly string[] ChampionshipPeriods = { "filter_period_1_hour", "filter_period_2_hours", "filter_period_4_hours", "filter_period_6_hours",
			"filter_period_12_hours", "filter_period_24_hours", "filter_period_48_hours" };

		/// <summary>
		/// How many events a sport or championship holds, the start of the closest (in UTC, as the client reads it) and
		/// how many begin within each period of the date filters: what the client counts and filters by when a list
		/// goes out without its events.
		/// </summary>
		static void Counts(Dictionary<string, object> node, List<Event> held, string[] periods, string closestKey, string closestFormat, string periodsKey)
		{
			DateTime now = ServerNow;
			node.Add("eventsCount", (long)held.Count);
			if (held.Count > 0)
				node.Add(closestKey, held.Min(e => e.Start).AddHours(-3).ToString(closestFormat, CultureInfo.InvariantCulture));
			node.Add(periodsKey, periods.Select((key, i) => new { key, hours = PeriodHours[i] })
				.ToDictionary(p => p.key, p => (object)(long)held.Count(e => e.Start < now.AddHours(p.hours))));
		}

		/// <summary>
		/// One event as the client's sports tree parser reads it; "more" is the count of its markets.
		/// </summary>
		Dictionary<string, object> EventNode(Event e, bool withMarkets, bool withExtras)
		{
			var node = new Dictionary<string, object>
			{
				{ "ID", e.Id }, { "name", e.Home }, { "num", e.Number }, { "order", e.Order }, { "more", e.Markets },
				{ "date", e.Start.ToString(DateFormat, CultureInfo.InvariantCulture) },
				{ "sortdate", new DateTimeOffset(e.Start.AddHours(-3), TimeSpan.Zero).ToUnixTimeSeconds() },
				{ "level", e.Status }, { "onlyord", e.OnlyOrdinar ? 1L : 0L }
			};
			if (e.Away != null)
				node.Add("head", e.Away);
			if (e.Comment != null)
				node.Add("name_extra", e.Comment);
			if (e.TvChannel != null)
				node.Add("tvchannel", e.TvChannel);
			if (e.StatLink != null)
				node.Add("stat_link", e.StatLink);
			if (withMarkets)
				node.Add("groups", Markets(e, true));
			if (withExtras)
				node.Add("markets", Markets(e, false));
			return node;
		}

		/// <summary>
		/// The main markets of an event (main) or the others, as the client's parser of groups reads them (aq.ParseGroups,
		/// then GroupsRowsFiller for the rows): by the market's template id, its name, its order and its one row ("1"),
		/// whose data holds a block for each outcome (its bet's position, as the template's data paths name it) with
		/// the bet's id ("idevent", what a tap on it adds to a cart) and its coefficient ("k"). The keys the parser
		/// reads through its hidden string table are named here through the same calls.
		/// </summary>
		Dictionary<string, object> Markets(Event e, bool main)
		{
			Carts carts = api.Areas.OfType<Carts>().Single();
			var list = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> market in e.Odds)
			{
				var definition = (Dictionary<string, object>)markets[market.Key];
				if (definition.ContainsKey("main") != main)
					continue;
				var outcomes = new Dictionary<string, object>();
				foreach (long bet in (List<object>)market.Value)
				{
					long position;
					double k = carts.Coefficient(bet, out position);
					outcomes.Add(position.ToString(CultureInfo.InvariantCulture), new Dictionary<string, object> { { "idevent", bet }, { "k", k } });
				}
				var row = new Dictionary<string, object> { { global::f.a(32486), outcomes } };
				list.Add(market.Key, new Dictionary<string, object>
				{
					{ global::f.a(19122), definition["name"] }, { global::f.a(30501), definition["order"] },
					{ global::f.a(19223), new Dictionary<string, object> { { "1", row } } }
				});
			}
			return list;
		}

		/// <summary>
		/// getOfflineEvents: the extras of the events asked for, as sport → category → event: each event's "extras" are
		/// its markets other than the main ones.
		/// </summary>
		Reply Extras(ApiRequest request)
		{
			lock (sync)
			{
				var tree = new Dictionary<string, object>();
				foreach (Event e in events.Where(e => IdIn(request.Query("ids"), e.Id) && !e.Finished))
				{
					string sport = e.SportId.ToString(CultureInfo.InvariantCulture), championship = e.ChampionshipId.ToString(CultureInfo.InvariantCulture);
					if (!tree.ContainsKey(sport))
						tree.Add(sport, new Dictionary<string, object> { { "category", new Dictionary<string, object>() } });
					var categories = (Dictionary<string, object>)((Dictionary<string, object>)tree[sport])["category"];
					if (!categories.ContainsKey(championship))
						categories.Add(championship, new Dictionary<string, object> { { "event", new Dictionary<string, object>() } });
					((Dictionary<string, object>)((Dictionary<string, object>)categories[championship])["event"]).Add(e.Id.ToString(CultureInfo.InvariantCulture),
						new Dictionary<string, object> { { "id", e.Id }, { "extras", Markets(e, false) } });
				}
				return Reply.Ok(new Dictionary<string, object> { { "sport", tree } });
			}
		}

		/// <summary>
		/// The live tree: the live sports (withEvents false: sections left empty), or the live events with their main
		/// markets (and the others when withExtras), by sports (sport_ids) or ids, changed since ref-date when it is given. "topSportId" carries the modify date the reply
		/// is current to, "ids" the events that ended since ref-date. A ref-date this server never gave asks for a
		/// snapshot.
		/// </summary>
		Reply LiveTree(ApiRequest request, bool withEvents, bool withExtras = false)
		{
			lock (sync)
			{
				long since = 0;
				if (request.Query("ref-date") != null && !long.TryParse(request.Query("ref-date"), out since))
					return Reply.Error(400, "Bad ref-date");
				if (since != 0 && (since < firstModifyDate || since > modifyDate))
					return Reply.Error(SnapshotNeeded, "Snapshot needed");
				List<Event> live = events.Where(e => e.Live && !e.Finished
					&& (request.Query("sport_ids") == null || IdIn(request.Query("sport_ids"), e.SportId))
					&& (request.Query("ids") == null || IdIn(request.Query("ids"), e.Id))).ToList();
				var tree = new Dictionary<string, object>();
				foreach (Sport sport in sports.Where(s => live.Any(e => e.SportId == s.Id)))
				{
					var sections = new Dictionary<string, object>();
					if (withEvents)
						foreach (Championship championship in championships.Where(c => c.SportId == sport.Id))
						{
							List<Event> changed = live.Where(e => e.ChampionshipId == championship.Id && e.LastChange > since).ToList();
							if (changed.Count > 0)
								sections.Add(championship.Id.ToString(CultureInfo.InvariantCulture), Section(championship, changed, live, true, withExtras));
						}
					if (!withEvents || sections.Count > 0)
						tree.Add(sport.Id.ToString(CultureInfo.InvariantCulture), SportNode(sport, sections, live));
				}
				List<object> ended = since == 0 ? new List<object>()
					: events.Where(e => e.Finished && e.LastChange > since).Select(e => (object)e.Id).ToList();
				return Reply.Ok(new Dictionary<string, object> { { "sports", tree }, { "ids", ended }, { "topSportId", modifyDate }, { "ntime", templatesTime } });
			}
		}

		/// <summary>
		/// getFutureLiveEvents: events that will go live from the day min_time (yyyyMMdd); include_all=1 takes that day
		/// and the days after it, 0 that day only.
		/// </summary>
		Reply FutureLive(ApiRequest request)
		{
			DateTime day;
			if (!DateTime.TryParseExact(request.Query("min_time"), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
				return Reply.Error(400, "Bad min_time");
			bool after = request.Query("include_all") == "1";
			lock (sync)
			{
				DateTime now = ServerNow;
				List<Event> future = events.Where(e => IsLine(e, now) && (after ? e.Start.Date >= day : e.Start.Date == day)).ToList();
				var tree = new Dictionary<string, object>();
				foreach (Sport sport in sports.Where(s => future.Any(e => e.SportId == s.Id)))
					tree.Add(sport.Id.ToString(CultureInfo.InvariantCulture), SportNode(sport, championships.Where(c => future.Any(e => e.ChampionshipId == c.Id))
						.Where(c => c.SportId == sport.Id)
						.ToDictionary(c => c.Id.ToString(CultureInfo.InvariantCulture), c => (object)Section(c, future.Where(e => e.ChampionshipId == c.Id), future)), future));
				// Each of these events is on the line (not begun): marked so under the key the client's sports tree parse
				// reads, so that the calendar opens its line odds.
				foreach (Dictionary<string, object> sport in tree.Values)
					foreach (Dictionary<string, object> section in ((Dictionary<string, object>)sport["section"]).Values)
						foreach (Dictionary<string, object> node in ((Dictionary<string, object>)section["event"]).Values)
							node.Add(Core.StringTable.Get(29041), 1L);
				return Reply.Ok(new Dictionary<string, object> { { "sports", tree } });
			}
		}

		Reply Statistics(Event e)
		{
			lock (sync)
			{
				string name = e.Away == null ? e.Home : e.Home + " - " + e.Away;
				Championship championship = championships.First(c => c.Id == e.ChampionshipId);
				return Reply.Ok(new Dictionary<string, object>
				{
					{ "Statistic", name }, { "StatObjectName", championship.Name }, { "EventName", name }, { "StatObjectId", e.Id },
					{ "ToolTip", e.Comment ?? "" }, { "Html", "<html><body><h1>" + name + "</h1></body></html>" }
				});
			}
		}

		/// <summary>
		/// An event with the name of its championship (null when there is no such event): the carts area takes bets on
		/// the events kept here. Whether it is on the line (not started) or live is read as the line and the live read it.
		/// </summary>
		public Event Find(long eventId, out string championship, out bool onLine)
		{
			lock (sync)
			{
				Event e = events.FirstOrDefault(candidate => candidate.Id == eventId);
				championship = e == null ? null : championships.First(c => c.Id == e.ChampionshipId).Name;
				onLine = e != null && IsLine(e, ServerNow);
				return e;
			}
		}

		/// <summary>
		/// The live events under way, each with its sport's and championship's names (the results area's live scores
		/// follow them); date is the modify date now.
		/// </summary>
		public List<Tuple<Event, string, string>> LiveEvents(out long date)
		{
			lock (sync)
			{
				date = modifyDate;
				return events.Where(e => e.Live && !e.Finished).Select(e => Tuple.Create(e, sports.Single(s => s.Id == e.SportId).Name,
					championships.Single(c => c.Id == e.ChampionshipId).Name)).ToList();
			}
		}

		/// <summary>
		/// Changes a live event (its comment, which carries the score, and its state) and pushes it to the sockets of
		/// channel "lanleza" that watch its sport or the event. Returns the new modify date.
		/// </summary>
		public long ChangeLiveEvent(long eventId, string comment, long status)
		{
			Dictionary<string, object> data;
			long date;
			Event changed;
			lock (sync)
			{
				changed = events.Single(e => e.Id == eventId);
				changed.Comment = comment;
				changed.Status = status;
				date = ++modifyDate;
				changed.LastChange = date;
				Sport sport = sports.Single(s => s.Id == changed.SportId);
				List<Event> live = events.Where(e => e.Live && !e.Finished).ToList();
				Championship championship = championships.Single(c => c.Id == changed.ChampionshipId);
				data = new Dictionary<string, object>
				{
					{ "sports", new Dictionary<string, object> { { sport.Id.ToString(CultureInfo.InvariantCulture), SportNode(sport, new Dictionary<string, object>
						{ { championship.Id.ToString(CultureInfo.InvariantCulture), Section(championship, new[] { changed }, live) } }, live) } } }
				};
			}
			foreach (ChannelSocket socket in api.Sockets.Where(s => s.Channel == "lanleza" && Watches(s.Path, changed)))
				Push(socket, date, MessageType.Coeffs, data);
			return date;
		}

		/// <summary>
		/// A coefficient of the event moved (Carts.SetCoefficient): the next load carries it, and a live event's markets
		/// are pushed on "lanleza" to the sockets that watch it, as the client's parser of market messages reads them
		/// (GetSportsAndStuff): the events of each sport, the main markets by event and the others by event.
		/// </summary>
		public void MarketsChanged(long eventId)
		{
			Dictionary<string, object> data;
			long date;
			Event changed;
			lock (sync)
			{
				changed = events.Single(e => e.Id == eventId);
				date = ++modifyDate;
				changed.LastChange = date;
				string id = eventId.ToString(CultureInfo.InvariantCulture);
				data = new Dictionary<string, object>
				{
					{ global::f.point_id, new Dictionary<string, object> { { changed.SportId.ToString(CultureInfo.InvariantCulture), new List<object> { eventId } } } },
					{ global::f.value, new Dictionary<string, object> { { id, Markets(changed, true) } } },
					{ global::f.parent_id, new Dictionary<string, object> { { id, Markets(changed, false) } } }
				};
			}
			if (changed.Live)
				foreach (ChannelSocket socket in api.Sockets.Where(s => s.Channel == "lanleza" && Watches(s.Path, changed)))
					Push(socket, date, MessageType.Events, data);
		}

		/// <summary>
		/// A socket watches the events named after "events/" in its path, or the sports named after "sports/".
		/// </summary>
		static bool Watches(string path, Event e)
		{
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			int events = Array.IndexOf(parts, "events"), sportsAt = Array.IndexOf(parts, "sports");
			if (events >= 0)
				return parts.Skip(events + 1).Contains(e.Id.ToString(CultureInfo.InvariantCulture));
			return sportsAt >= 0 && parts.Skip(sportsAt + 1).Contains(e.SportId.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// A message (msg_type: events, 2, or markets, 1) in the envelope the client reads: the socket's own message
		/// counter (msg_id, from 1) and the modify date (websocket_instance_id).
		/// </summary>
		void Push(ChannelSocket socket, long date, MessageType type, Dictionary<string, object> data)
		{
			long counter;
			lock (messageCounters)
			{
				messageCounters.TryGetValue(socket, out counter);
				messageCounters[socket] = ++counter;
			}
			string message = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "websocket_instance_id", date }, { "msg_id", counter }, { "msg_type", (long)type }, { "data", data }
			});
			// A socket its client closes meanwhile gets no message.
			try
			{
				lock (socket)
					socket.Socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
			}
			catch (WebSocketException)
			{
			}
		}
	}
}
