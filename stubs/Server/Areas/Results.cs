// Stand-in for the betting server: the results area (scores of the events of a date, live scores: those of the events
// area's live events). Seed: data/results.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Core.BL;

namespace Server.Areas
{
	public sealed class Results : IArea
	{
		const string DateFormat = "yyyy-MM-dd HH:mm:ss";

		sealed class Scored
		{
			public long Id, SportId, ChampionshipId, State;
			public string Sport, Championship, Home, Away, Score, AdditionalScore, Comment, Intermediate, StatLink;
			public DateTime Start;
			public List<object> Extras;
		}

		readonly object sync = new object();
		readonly List<Scored> results = new List<Scored>();
		long modifyDate;
		Api api;

		public void Map(Api api)
		{
			this.api = api;
			Dictionary<string, object> seed = api.Seed.Load("results.json");
			modifyDate = (long)seed["modifyDate"];
			DateTime today = DateTime.UtcNow.AddHours(3).Date;
			foreach (Dictionary<string, object> sport in (List<object>)seed["sports"])
				foreach (Dictionary<string, object> championship in (List<object>)sport["championships"])
					foreach (Dictionary<string, object> e in (List<object>)championship["events"])
						results.Add(Read(e, (long)sport["id"], (string)sport["title"], (long)championship["id"], (string)championship["title"],
							today.AddDays(-(long)e["daysAgo"]).Add(TimeSpan.ParseExact((string)e["time"], @"hh\:mm", CultureInfo.InvariantCulture))));

			api.Get("getOfflineEventScores", Scores);
			api.Get("getLifeEventScores", LiveScores);
		}

		static Scored Read(Dictionary<string, object> e, long sportId, string sport, long championshipId, string championship, DateTime start)
		{
			Func<string, string> text = key => e.ContainsKey(key) ? (string)e[key] : null;
			return new Scored
			{
				Id = (long)e["id"], SportId = sportId, Sport = sport, ChampionshipId = championshipId, Championship = championship, Start = start,
				Home = text("p1"), Away = text("p2"), Score = text("score"), AdditionalScore = text("additionalScore"), Comment = text("comment"),
				Intermediate = text("currentText"), StatLink = text("stat"), Extras = e.ContainsKey("extraScores") ? (List<object>)e["extraScores"] : null
			};
		}

		/// <summary>
		/// The events as sport → championship → event, with their scores; the live ones with their state.
		/// </summary>
		static Dictionary<string, object> Tree(IEnumerable<Scored> events, bool withState)
		{
			var tree = new Dictionary<string, object>();
			foreach (IGrouping<long, Scored> sport in events.GroupBy(e => e.SportId))
				tree.Add(sport.Key.ToString(CultureInfo.InvariantCulture), new Dictionary<string, object>
				{
					{ "id", sport.Key }, { "title", sport.First().Sport },
					{ "championships", sport.GroupBy(e => e.ChampionshipId).ToDictionary(c => c.Key.ToString(CultureInfo.InvariantCulture), c => (object)new Dictionary<string, object>
						{
							{ "id", c.Key }, { "title", c.First().Championship },
							{ "events", c.ToDictionary(e => e.Id.ToString(CultureInfo.InvariantCulture), e => (object)Node(e, withState)) }
						}) }
				});
			return tree;
		}

		static Dictionary<string, object> Node(Scored e, bool withState)
		{
			var node = new Dictionary<string, object> { { "id", e.Id }, { "p1", e.Home }, { "timeBeginNoTZ", e.Start.ToString(DateFormat, CultureInfo.InvariantCulture) } };
			foreach (var text in new[] { ("p2", e.Away), ("score", e.Score), ("additionalScore", e.AdditionalScore), ("comment", e.Comment), ("currentText", e.Intermediate), ("stat", e.StatLink) })
				if (text.Item2 != null)
					node.Add(text.Item1, text.Item2);
			if (e.Extras != null)
				node.Add("extraScores", e.Extras);
			if (withState)
				node.Add("state", e.State);
			return node;
		}

		/// <summary>
		/// The scores of the events of the day "date" (yyyy-MM-dd, the server's zone), changed since ref-date.
		/// </summary>
		Reply Scores(ApiRequest request)
		{
			DateTime day;
			if (!DateTime.TryParseExact(request.Query("date"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
				return Reply.Error(400, "Bad date");
			long since;
			long.TryParse(request.Query("ref-date"), out since);
			lock (sync)
				return Reply.Ok(new Dictionary<string, object>
				{
					{ "sports", Tree(results.Where(e => e.Start.Date == day && modifyDate > since), false) }, { "modifyDate", modifyDate }
				});
		}

		/// <summary>
		/// The scores of the live events changed since ref-date (their comment, and their state: 0 paused, 1 under way, 2
		/// finished, from the events area's level), the events the client is subscribed to and the events area's modify date.
		/// </summary>
		Reply LiveScores(ApiRequest request)
		{
			long since, date;
			long.TryParse(request.Query("ref-date"), out since);
			List<Tuple<Events.Event, string, string>> live = api.Areas.OfType<Events>().Single().LiveEvents(out date);
			return Reply.Ok(new Dictionary<string, object>
			{
				{ "sports", Tree(live.Where(e => e.Item1.LastChange > since).Select(e => new Scored
					{
						Id = e.Item1.Id, SportId = e.Item1.SportId, Sport = e.Item2, ChampionshipId = e.Item1.ChampionshipId, Championship = e.Item3,
						Home = e.Item1.Home, Away = e.Item1.Away, Score = e.Item1.Comment, StatLink = e.Item1.StatLink, Start = e.Item1.Start,
						State = e.Item1.Status == (long)SportEvent.EventStatus.Paused ? 0 : e.Item1.Status == (long)SportEvent.EventStatus.Finished ? 2 : 1
					}), true) },
				{ "subscribes", live.Select(e => (object)e.Item1.Id).ToList() }, { "modifyDate", date }
			});
		}
	}
}
