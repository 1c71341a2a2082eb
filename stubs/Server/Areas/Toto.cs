// Stand-in for the betting server: the toto area (current and finished draws, the program of a draw, bets placed on a
// draw, its winning bets). Seed: data/toto.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Server.Areas
{
	public sealed class Toto : IArea
	{
		/// <summary>
		/// Answers of a checkout ("response"), as the client's TotoCheckoutCompletedEventArgs.Status numbers them.
		/// </summary>
		public const long Ok = 0, TechnicalError = 1, BalanceExceeded = 2, BettingStopped = 3, BetsCountLessThanEvents = 4, SumUnderflow = 5, GuestAccount = 6;

		const string ListDateFormat = "yyyy-MM-dd'T'HH:mm:ss", ProgramDateFormat = "yyyy-MM-dd HH:mm:ss";
		static readonly string[] Symbols = { "1", "X", "2" };

		static DateTime ServerNow { get { return DateTime.UtcNow.AddHours(3); } }

		sealed class TotoEvent
		{
			public long Id, ChampionshipId, SportId, HomeId, AwayId, Result;
			public string Home, Away, Championship, Score;
			public DateTime Start;
			public double P1, PX, P2;
		}

		sealed class Bet
		{
			public string Mark, Bettor;
			public double Sum;
			public DateTime Date;
			/// <summary>Per event, the outcomes picked: 1 home, 2 draw, 3 away.</summary>
			public List<List<long>> Picks;

			public long Lines { get { return Picks.Aggregate(1L, (lines, picks) => lines * picks.Count); } }
		}

		sealed class Draw
		{
			public long Id, Type, JackpotType;
			public string Name;
			public DateTime Start;
			public double MinBet, Pool, Jackpot;
			public List<TotoEvent> Events = new List<TotoEvent>();
			public List<Bet> Bets = new List<Bet>();

			public bool Finished { get { return Events.All(e => e.Result != 0); } }

			/// <summary>The draw's hash: it names the program (the events and their order) a bet is placed on.</summary>
			public string Hash { get { return Id + "-" + string.Join(".", Events.Select(e => e.Id)); } }
		}

		readonly object sync = new object();
		readonly List<Draw> draws = new List<Draw>();

		public void Map(Api api)
		{
			DateTime now = ServerNow;
			DateTime minute = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);
			foreach (Dictionary<string, object> d in (List<object>)api.Seed.Load("toto.json")["draws"])
			{
				var draw = new Draw
				{
					Id = (long)d["id"], Name = (string)d["name"], Type = (long)d["type"], Start = minute.AddMinutes((long)d["startsIn"]),
					MinBet = Convert.ToDouble(d["mbet"]), Pool = Convert.ToDouble(d["pool"]), Jackpot = Convert.ToDouble(d["jackpot"]), JackpotType = (long)d["jackpotType"]
				};
				foreach (Dictionary<string, object> e in (List<object>)d["events"])
					draw.Events.Add(new TotoEvent
					{
						Id = (long)e["id"], Home = (string)e["home"], Away = (string)e["away"], ChampionshipId = (long)e["championshipId"], Championship = (string)e["championship"],
						SportId = (long)e["sportId"], HomeId = (long)e["homeId"], AwayId = (long)e["awayId"], Start = minute.AddMinutes((long)e["startsIn"]),
						P1 = Convert.ToDouble(e["p1"]), PX = Convert.ToDouble(e["px"]), P2 = Convert.ToDouble(e["p2"]),
						Result = e.ContainsKey("result") ? (long)e["result"] : 0, Score = e.ContainsKey("score") ? (string)e["score"] : null
					});
				if (d.ContainsKey("bets"))
					foreach (Dictionary<string, object> b in (List<object>)d["bets"])
						draw.Bets.Add(new Bet
						{
							Mark = draw.Id + "/" + (draw.Bets.Count + 1), Bettor = (string)b["bettor"], Sum = Convert.ToDouble(b["sum"]), Date = draw.Start.AddDays(-1),
							Picks = ((List<object>)b["picks"]).Select(p => ((List<object>)p).Cast<long>().ToList()).ToList()
						});
				draws.Add(draw);
			}

			api.Get("getTotoCurrentList", request => List(request, false));
			api.Get("getTotoArchiveList", request => List(request, true));
			api.Get("getCalculatedTotoBetViews", Program);
			// A bettor's token goes through the account area (an unknown or expired one is refused there), which keeps the
			// balance the stake is taken from.
			api.Post("addToStackTotoBetCreate", request => string.IsNullOrEmpty(request.Form("authorization")) ? Checkout(request, null)
				: api.Areas.OfType<Account>().Single().WithToken(request.Form("authorization"), user => Checkout(request, user)));
			api.Get("getTotoBets", Bets);
			api.Get("getTotoWinBets", WinBets);
		}

		static long Number(ApiRequest request, string name, long otherwise)
		{
			long value;
			return long.TryParse(request.Query(name), out value) ? value : otherwise;
		}

		Draw Find(ApiRequest request, string name)
		{
			long id = Number(request, name, 0);
			return draws.FirstOrDefault(d => d.Id == id);
		}

		/// <summary>
		/// A page of the current draws (not finished) or of the archive (finished), latest first; "sum" is the number
		/// of draws in the list.
		/// </summary>
		Reply List(ApiRequest request, bool archive)
		{
			long page = Math.Max(1, Number(request, "page", 1)), perPage = Math.Max(1, Number(request, "per_page", 20));
			lock (sync)
			{
				List<Draw> list = draws.Where(d => d.Finished == archive).OrderByDescending(d => d.Start).ToList();
				return Reply.Ok(new Dictionary<string, object>
				{
					{ "sum", (long)list.Count },
					{ "totos", list.Skip((int)((page - 1) * perPage)).Take((int)perPage).Select(d => (object)new Dictionary<string, object>
						{
							{ "idMark", d.Id }, { "date", d.Start.ToString(ListDateFormat, CultureInfo.InvariantCulture) }, { "title", d.Name }, { "type", d.Type },
							{ "variantsCount", (long)d.Events.Count }, { "jackpot", d.Jackpot }, { "jackpotType", d.JackpotType }, { "betsCount", (long)d.Bets.Count },
							{ "pool", d.Pool + d.Bets.Sum(b => b.Sum) }, { "status", d.Finished ? 2L : 1L }
						}).ToList() }
				});
			}
		}

		/// <summary>
		/// The program of a draw: its events with the share of bets on each outcome (pe*), the odds (p*), the result
		/// when known ("win", 0 before), the hash to bet with and the least stake of one line (mbet).
		/// </summary>
		Reply Program(ApiRequest request)
		{
			lock (sync)
			{
				Draw draw = Find(request, "toto_id");
				if (draw == null)
					return Reply.Error(404, "No such draw");
				var events = new List<object>();
				for (int i = 0; i < draw.Events.Count; i++)
				{
					TotoEvent e = draw.Events[i];
					List<List<long>> picks = draw.Bets.Select(b => b.Picks[i]).ToList();
					Func<long, double> share = outcome => picks.Count == 0 ? 0 : Math.Round(100.0 * picks.Count(p => p.Contains(outcome)) / picks.Count, 2);
					var node = new Dictionary<string, object>
					{
						{ "id", e.Id }, { "date", e.Start.ToString(ProgramDateFormat, CultureInfo.InvariantCulture) }, { "evName", e.Home + " - " + e.Away },
						{ "champName", e.Championship }, { "pefirst", share(1) }, { "pedraw", share(2) }, { "pesecond", share(3) },
						{ "pfirst", e.P1 }, { "pdraw", e.PX }, { "psecond", e.P2 }, { "win", e.Result }, { "sportIdS", e.SportId }, { "cIdS", e.ChampionshipId },
						{ "winPrice", (long)(i + 1) }, { "pe1IdS", e.HomeId }, { "pe2IdS", e.AwayId }
					};
					if (e.Score != null)
						node.Add("score", e.Score);
					events.Add(node);
				}
				var toto = new Dictionary<string, object>
				{
					{ "id", draw.Id }, { "date", draw.Start.ToString(ProgramDateFormat, CultureInfo.InvariantCulture) }, { "name", draw.Name },
					{ "pool", draw.Pool + draw.Bets.Sum(b => b.Sum) }, { "jackpot", draw.Jackpot }, { "betsCount", (long)draw.Bets.Count },
					{ "variantsCount", (long)draw.Events.Count }, { "JackpotType", draw.JackpotType }, { "bets", events }
				};
				if (draw.Finished)
					toto.Add("winList", Enumerable.Range(0, draw.Events.Count + 1).Reverse().Select(correct =>
					{
						List<Bet> winners = draw.Bets.Where(b => Correct(draw, b) == correct).ToList();
						return (object)new Dictionary<string, object>
						{
							{ "eventsCount", (long)correct }, { "sum", correct == draw.Events.Count ? draw.Jackpot : 0.0 }, { "betsCount", (long)winners.Count },
							{ "betSum", winners.Sum(b => b.Sum) }, { "payPerRub", correct == draw.Events.Count && winners.Count > 0 ? Math.Round(draw.Jackpot / winners.Sum(b => b.Sum), 2) : 0.0 }
						};
					}).ToList());
				return Reply.Ok(new Dictionary<string, object> { { "totoes", toto }, { "hash", draw.Hash }, { "mbet", draw.MinBet } });
			}
		}

		/// <summary>
		/// How many events of the draw a bet picked right (an event counts when one of its picks is the result).
		/// </summary>
		static long Correct(Draw draw, Bet bet)
		{
			return draw.Events.Where((e, i) => e.Result != 0 && bet.Picks[i].Contains(e.Result)).Count();
		}

		/// <summary>
		/// Places a bet: sum and hash in the form, the bettor's token in "authorization", the picks as
		/// bets[event][slot]=1 (slot 0 home, 1 draw, 2 away; 3 names the event). Every event needs a pick, the stake
		/// must cover the least stake of each line and be no more than the bettor's balance, the draw must not have
		/// started and the hash must be the draw's. A placed bet's stake is taken from the balance.
		/// </summary>
		Reply Checkout(ApiRequest request, Account.User user)
		{
			lock (sync)
			{
				Draw draw = draws.FirstOrDefault(d => d.Id == Number(request, "ids", 0));
				if (draw == null)
					return Reply.Error(404, "No such draw");
				double sum;
				if (!double.TryParse(request.Form("sum"), NumberStyles.Float, CultureInfo.InvariantCulture, out sum))
					return Reply.Error(400, "Bad sum");
				long status = Ok;
				var picks = draw.Events.Select(e => new List<long>()).ToList();
				foreach (KeyValuePair<string, string> field in request.FormFields)
				{
					Match pick = Regex.Match(field.Key, @"^bets\[(\d+)\]\[([0-2])\]$");
					int index = pick.Success ? draw.Events.FindIndex(e => e.Id.ToString(CultureInfo.InvariantCulture) == pick.Groups[1].Value) : -1;
					if (index >= 0 && field.Value == "1")
						picks[index].Add(long.Parse(pick.Groups[2].Value) + 1);
				}
				if (user == null)
					status = GuestAccount;
				else if (draw.Finished || draw.Start <= ServerNow)
					status = BettingStopped;
				else if (request.Form("hash") != draw.Hash)
					status = TechnicalError;
				else if (picks.Any(p => p.Count == 0))
					status = BetsCountLessThanEvents;
				else if (sum < draw.MinBet * picks.Aggregate(1L, (lines, p) => lines * p.Count))
					status = SumUnderflow;
				else if (sum > Convert.ToDouble(((Dictionary<string, object>)user.Data["Balance"])["Available"]))
					status = BalanceExceeded;
				if (status == Ok)
				{
					Operations.Stake(user, sum);
					draw.Bets.Add(new Bet { Mark = draw.Id + "/" + (draw.Bets.Count + 1), Bettor = request.Form("authorization"), Sum = sum, Date = ServerNow, Picks = picks });
				}
				return Reply.Ok(new Dictionary<string, object> { { "response", status }, { "hash", draw.Hash } });
			}
		}

		/// <summary>
		/// A page of the bets on a draw that picked at least win_count events right; "count" is the number of such
		/// bets, "sum" the number of pages, "batch.marks" the results known so far (by the event's position).
		/// </summary>
		Reply Bets(ApiRequest request)
		{
			long page = Math.Max(1, Number(request, "page", 1)), perPage = Math.Max(1, Number(request, "per_page", 20)), winCount = Number(request, "win_count", 0);
			lock (sync)
			{
				Draw draw = Find(request, "toto_id");
				if (draw == null)
					return Reply.Error(404, "No such draw");
				List<Bet> bets = draw.Bets.Where(b => Correct(draw, b) >= winCount).ToList();
				return Reply.Ok(new Dictionary<string, object>
				{
					{ "count", (long)bets.Count }, { "sum", (bets.Count + perPage - 1) / perPage },
					{ "batch", new Dictionary<string, object> { { "marks", draw.Events.Select((e, i) => new { e, i }).Where(x => x.e.Result != 0)
						.Select(x => (object)new Dictionary<string, object> { { "id", (long)x.i }, { "mark", Symbols[x.e.Result - 1] } }).ToList() } } },
					{ "bets", bets.Skip((int)((page - 1) * perPage)).Take((int)perPage).Select(b => (object)new Dictionary<string, object>
						{
							{ "mark", b.Mark }, { "idCurrency", 1L }, { "sum", b.Sum }, { "date", b.Date.ToString(ListDateFormat, CultureInfo.InvariantCulture) },
							{ "events", b.Picks.Select(p => (object)p.Select(outcome => (object)Symbols[outcome - 1]).ToList()).ToList() }
						}).ToList() }
				});
			}
		}

		/// <summary>
		/// The winning bets of a finished draw, a page of them: for each, how many of its lines picked every event
		/// (WinJ; the draws have fewer than 9 events, so Win9..Win14 stay 0), its share of the jackpot and the payout.
		/// </summary>
		Reply WinBets(ApiRequest request)
		{
			long page = Math.Max(1, Number(request, "page", 1)), perPage = Math.Max(1, Number(request, "per_page", 20));
			lock (sync)
			{
				Draw draw = Find(request, "toto_id");
				if (draw == null)
					return Reply.Error(404, "No such draw");
				List<Bet> winners = draw.Finished ? draw.Bets.Where(b => Correct(draw, b) == draw.Events.Count).ToList() : new List<Bet>();
				double stakes = winners.Sum(b => b.Sum);
				var details = new Dictionary<string, object>();
				foreach (Bet bet in winners.Skip((int)((page - 1) * perPage)).Take((int)perPage))
				{
					double share = Math.Round(100 * bet.Sum / stakes, 2);
					var detail = new Dictionary<string, object> { { "Mark", bet.Mark }, { "Sum", bet.Sum }, { "BetsCount", bet.Lines }, { "WinJ", 1L }, { "PercentJ", share },
						{ "ToPay", Math.Round(draw.Jackpot * share / 100, 2) } };
					for (int n = 9; n <= 14; n++)
					{
						detail.Add("Win" + n, 0L);
						detail.Add("Percent" + n, 0.0);
					}
					details.Add(bet.Mark, detail);
				}
				return Reply.Ok(new Dictionary<string, object> { { "RequestID", draw.Id }, { "BetDetails", details } });
			}
		}
	}
}
