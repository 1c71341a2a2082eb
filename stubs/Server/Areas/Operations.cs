// Stand-in for the betting server: the account's history (operations, withdrawal requests and cancelling one, open and
// settled bets). Seed: data/operations.json (by user ID). The payments and carts areas add to it; the balance they
// change is the account area's (Account.User.Data["Balance"]), under its lock (Account.WithToken).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Server.Areas
{
	public sealed class Operations : IArea
	{
		/// <summary>
		/// Error codes: 404 no such withdrawal request, 409 one that can't be cancelled (done, or not by this method).
		/// </summary>
		const long NotFound = 404, NotCancellable = 409;

		/// <summary>Times go out in the server's zone, UTC+3, as the client parses them.</summary>
		public const string DateFormat = "dd.MM.yyyy HH:mm:ss";

		/// <summary>The payment method whose withdrawal requests can be cancelled while pending.</summary>
		public const long CancellableMethod = 2;

		/// <summary>
		/// Values the client reads: a withdrawal request's State (Withdrawal.WithdrawalStatus), a bet's State
		/// (CommonBet.BetStatus), an operation's OperationType (Operation.OperationTypeEnum).
		/// </summary>
		public const long Pending = 0, Canceled = 1, OpenBet = 1, Deposit = 1, DepositCommission = 2;

		sealed class History
		{
			public List<Dictionary<string, object>> Operations = new List<Dictionary<string, object>>();
			public List<Dictionary<string, object>> Withdrawals = new List<Dictionary<string, object>>();
			public List<Dictionary<string, object>> Bets = new List<Dictionary<string, object>>();
			public DateTime LastWithdrawal = DateTime.MinValue;
		}

		readonly Dictionary<long, History> histories = new Dictionary<long, History>();
		Api api;
		Dictionary<string, object> seed;
		long lastId;

		public void Map(Api api)
		{
			this.api = api;
			seed = api.Seed.Load("operations.json");
			lastId = Convert.ToInt64(seed["firstId"]) - 1;
			foreach (KeyValuePair<string, object> user in (Dictionary<string, object>)seed["users"])
			{
				var data = (Dictionary<string, object>)user.Value;
				histories.Add(long.Parse(user.Key), new History
				{
					Operations = List(data, "operations"), Withdrawals = List(data, "withdrawals"), Bets = List(data, "bets")
				});
			}

			api.Get("getOperations", request => WithUser(request, (user, history) => Page(request, history.Operations.OrderByDescending(Date).ThenByDescending(Id).ToList(), "items")));
			api.Get("getAccountWithdrawals", request => WithUser(request, (user, history) => Page(request, history.Withdrawals.OrderByDescending(Date).ThenByDescending(Id).ToList(), "items", OutgoingWithdrawal)));
			api.Get("getBetCurrentList", request => WithUser(request, (user, history) => CurrentBets(request, history)));
			api.Get("ggetCalculatedBetViews", request => WithUser(request, (user, history) => SettledBets(request, history)));
			api.Get("cancelWithdrawal", request => WithUser(request, (user, history) => Cancel(user, history, request.Query("iId"))));
		}

		static List<Dictionary<string, object>> List(Dictionary<string, object> data, string name)
		{
			return data.ContainsKey(name) ? ((List<object>)data[name]).Cast<Dictionary<string, object>>().ToList() : new List<Dictionary<string, object>>();
		}

		Account Account
		{
			get { return api.Areas.OfType<Account>().Single(); }
		}

		/// <summary>The server's time, as its dates are written.</summary>
		public static string Now()
		{
			return DateTime.UtcNow.AddHours(3).ToString(DateFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// An item's id (an operation's or request's Id, a bet's BetId): the newer of two items of one time has the
		/// greater.
		/// </summary>
		static long Id(Dictionary<string, object> item)
		{
			return Convert.ToInt64(item.ContainsKey("Id") ? item["Id"] : item["BetId"]);
		}

		static DateTime Date(Dictionary<string, object> item)
		{
			string text = (string)(item.ContainsKey("Date") ? item["Date"] : item["DateCreated"]);
			return DateTime.ParseExact(text, DateFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The history of a user, kept by the user's ID.
		/// </summary>
		History Of(Account.User user)
		{
			long id = Convert.ToInt64(user.Data["ID"]);
			History history;
			if (!histories.TryGetValue(id, out history))
				histories.Add(id, history = new History());
			return history;
		}

		/// <summary>
		/// These calls carry the token in dcModifyDate.
		/// </summary>
		Reply WithUser(ApiRequest request, Func<Account.User, History, Reply> call)
		{
			return Account.WithToken(request.Query("dcModifyDate"), user => call(user, Of(user)));
		}

		/// <summary>
		/// Page iPage (from 1) of iPerPage items. The client reads the count of all items from requestedPageNumber and
		/// the count of pages from amountPerPage; itemId is the newest item's id.
		/// </summary>
		static Reply Page(ApiRequest request, List<Dictionary<string, object>> items, string name, Func<Dictionary<string, object>, Dictionary<string, object>> outgoing = null)
		{
			Dictionary<string, object> reply = Paged(request, items, name);
			reply[name] = ((List<Dictionary<string, object>>)reply[name]).Select(outgoing ?? Outgoing).ToList();
			return Reply.Ok(reply);
		}

		static Dictionary<string, object> Paged(ApiRequest request, List<Dictionary<string, object>> items, string name)
		{
			long page, perPage;
			if (!long.TryParse(request.Query("iPage"), out page) || page < 1)
				page = 1;
			if (!long.TryParse(request.Query("iPerPage"), out perPage) || perPage < 1)
				perPage = 20;
			return new Dictionary<string, object>
			{
				{ name, items.Skip((int)((page - 1) * perPage)).Take((int)perPage).ToList() },
				{ "requestedPageNumber", (long)items.Count }, { "amountPerPage", (items.Count + perPage - 1) / perPage },
				{ "itemId", items.Select(Id).DefaultIfEmpty(0).Max() }
			};
		}

		/// <summary>
		/// An item as it goes out: the fields the client reads, without the server's own (those starting with '_').
		/// </summary>
		static Dictionary<string, object> Outgoing(Dictionary<string, object> item)
		{
			return item.Where(field => !field.Key.StartsWith("_")).ToDictionary(field => field.Key, field => field.Value);
		}

		/// <summary>
		/// A withdrawal request as it goes out: its date in the sortable form, as the client parses this date in the
		/// device's culture, not in the server's format.
		/// </summary>
		static Dictionary<string, object> OutgoingWithdrawal(Dictionary<string, object> item)
		{
			Dictionary<string, object> outgoing = Outgoing(item);
			outgoing["Date"] = Date(item).ToString("s", CultureInfo.InvariantCulture);
			return outgoing;
		}

		static Dictionary<string, object> ById(IEnumerable<Dictionary<string, object>> bets)
		{
			return bets.ToDictionary(bet => Convert.ToString(bet["BetId"], CultureInfo.InvariantCulture), bet => (object)Outgoing(bet));
		}

		/// <summary>
		/// The bets not settled (State 1), newest first.
		/// </summary>
		static Reply CurrentBets(ApiRequest request, History history)
		{
			List<Dictionary<string, object>> open = history.Bets.Where(b => OpenBet == Convert.ToInt64(b["State"])).OrderByDescending(Date).ThenByDescending(Id).ToList();
			Dictionary<string, object> reply = Paged(request, open, "CommonBets");
			reply["CommonBets"] = ById((List<Dictionary<string, object>>)reply["CommonBets"]);
			return Reply.Ok(reply);
		}

		/// <summary>
		/// The settled bets of the day sTicketDate (yyyy-MM-dd; none: the latest day with one), and the days that have
		/// settled bets, oldest first (DateTimePaging: the day, and in BetId the count of its bets); the client turns them
		/// round and shows the first, the latest, when it asks for no day.
		/// </summary>
		static Reply SettledBets(ApiRequest request, History history)
		{
			List<Dictionary<string, object>> settled = history.Bets.Where(b => OpenBet != Convert.ToInt64(b["State"])).ToList();
			var days = settled.GroupBy(b => Date(b).Date).OrderByDescending(g => g.Key).ToList();
			DateTime day;
			if (!DateTime.TryParseExact(request.Query("sTicketDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
				day = days.Select(g => g.Key).FirstOrDefault();
			Dictionary<string, object> reply = Paged(request, settled.Where(b => Date(b).Date == day).OrderByDescending(Date).ThenByDescending(Id).ToList(), "CommonBets");
			reply["CommonBets"] = ById((List<Dictionary<string, object>>)reply["CommonBets"]);
			reply["DateTimePaging"] = days.AsEnumerable().Reverse().Select(g => new Dictionary<string, object>
			{
				{ "BetTime", g.Key.ToString(DateFormat, CultureInfo.InvariantCulture) }, { "BetId", g.Count().ToString(CultureInfo.InvariantCulture) }
			}).ToList();
			return Reply.Ok(reply);
		}

		/// <summary>
		/// A pending request of the cancellable method is cancelled and its amount goes back to the balance.
		/// </summary>
		static Reply Cancel(Account.User user, History history, string id)
		{
			Dictionary<string, object> withdrawal = history.Withdrawals.FirstOrDefault(w => Convert.ToString(w["Id"], CultureInfo.InvariantCulture) == id);
			if (withdrawal == null)
				return Reply.Error(NotFound, "No such withdrawal request: " + id);
			if (Convert.ToInt64(withdrawal["State"]) != Pending || Convert.ToInt64(withdrawal["PaymentMethodId"]) != CancellableMethod)
				return Reply.Error(NotCancellable, "This withdrawal request can't be cancelled");
			withdrawal["State"] = Canceled;
			double amount = Convert.ToDouble(withdrawal["Amount"]);
			var balance = (Dictionary<string, object>)user.Data["Balance"];
			balance["Requested"] = Convert.ToDouble(balance["Requested"]) - amount;
			balance["Available"] = Convert.ToDouble(balance["Available"]) + amount;
			return Reply.Ok(new Dictionary<string, object>());
		}

		/// <summary>
		/// Records an operation of the user (a signed amount) with the available balance after it. Call under the
		/// account lock.
		/// </summary>
		public void AddOperation(Account.User user, long type, double amount, string comment)
		{
			var balance = (Dictionary<string, object>)user.Data["Balance"];
			Of(user).Operations.Add(new Dictionary<string, object>
			{
				{ "Id", ++lastId }, { "OperationType", type }, { "Amount", amount }, { "Comment", comment },
				{ "CurrencyIsoCode", balance["Currency"] }, { "Balance", (long)Math.Round(Convert.ToDouble(balance["Available"])) }, { "Date", Now() }
			});
		}

		/// <summary>
		/// A withdrawal request: the amount moves from the available balance to the requested. Call under the account
		/// lock.
		/// </summary>
		public long AddWithdrawal(Account.User user, double amount, string account, long paymentMethodId, string comment)
		{
			var balance = (Dictionary<string, object>)user.Data["Balance"];
			balance["Available"] = Convert.ToDouble(balance["Available"]) - amount;
			balance["Requested"] = Convert.ToDouble(balance["Requested"]) + amount;
			History history = Of(user);
			history.Withdrawals.Add(new Dictionary<string, object>
			{
				{ "Id", ++lastId }, { "Account", account }, { "Comment", comment }, { "Amount", amount }, { "CurrencyIsoCode", balance["Currency"] },
				{ "State", Pending }, { "Date", Now() }, { "PaymentMethodId", paymentMethodId }
			});
			history.LastWithdrawal = DateTime.UtcNow;
			return lastId;
		}

		/// <summary>
		/// Seconds until the user may ask for the next withdrawal (the seed's withdrawDelaySeconds after the last).
		/// </summary>
		public long SecondsToNextWithdrawal(Account.User user)
		{
			double left = (Of(user).LastWithdrawal.AddSeconds(Convert.ToInt64(seed["withdrawDelaySeconds"])) - DateTime.UtcNow).TotalSeconds;
			return Math.Max(0, (long)Math.Ceiling(left));
		}

		/// <summary>
		/// Whether the user placed a bet of this id.
		/// </summary>
		public bool HasBet(Account.User user, long betId)
		{
			return Of(user).Bets.Any(b => Convert.ToInt64(b["BetId"]) == betId);
		}

		/// <summary>
		/// A bet placed: the stake leaves the available balance for the current bets, and the bet is open (State 1).
		/// bet holds the fields of a bet as the client reads them, without BetId, State, DateCreated. Call under the
		/// account lock.
		/// </summary>
		public long PlaceBet(Account.User user, Dictionary<string, object> bet)
		{
			Stake(user, Convert.ToDouble(bet["Amount"]));
			bet["BetId"] = ++lastId;
			bet["Number"] = lastId;
			bet["State"] = OpenBet;
			bet["DateCreated"] = Now();
			Of(user).Bets.Add(bet);
			return lastId;
		}

		/// <summary>
		/// A stake placed: it leaves the available balance for the current bets. Call under the account lock.
		/// </summary>
		public static void Stake(Account.User user, double stake)
		{
			var balance = (Dictionary<string, object>)user.Data["Balance"];
			balance["Available"] = Convert.ToDouble(balance["Available"]) - stake;
			balance["CurrentBets"] = Convert.ToDouble(balance["CurrentBets"]) + stake;
		}
	}
}
