// Stand-in for the betting server: each user's line cart and live cart (add, list, check list, remove, clear), the
// checkout of singles, express and systems, the live quick bet, the checkout status and the bet symbols. Seed:
// data/carts.json (the bets on the events area's events: position, coefficient, maximum stake; the systems for a
// number of events; the carts some users start with). A placed bet goes to the operations area and its stake leaves
// the account area's balance, under the account lock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Core.BL;
using Core.BL.Managers;
using CartCheckout = Core.BL.Managers.CartManager.CartCheckoutCompletedEventArgs;
using LiveCheckout = Core.BL.Managers.CartManager.LiveCartCheckoutCompletedEventArgs;
using QuickBet = Core.BL.Managers.CartManager.LiveCartMakeQuickBetCompletedEventArgs;

namespace Server.Areas
{
	public sealed class Carts : IArea
	{
		const long NotFound = 404;

		/// <summary>A bet the server takes: one outcome (position) of an event, its coefficient and maximum stake.</summary>
		sealed class Bet
		{
			public long Id, EventId, Position;
			public string Name, Symbol;
			public double K, Max;
		}

		sealed class Item
		{
			public long Bet, Added;
			public double? LinkedValue;
		}

		sealed class UserCarts
		{
			public readonly List<Item> Line = new List<Item>(), Live = new List<Item>();
			public long LineStamp, LiveStamp;
		}

		/// <summary>An event as a cart shows it.</summary>
		sealed class EventInfo
		{
			public Events.Event Event;
			public string Championship;
			public bool OnLine;
			public bool IsLive { get { return Event.Live && !Event.Finished; } }
			public string Title { get { return Event.Away == null ? Event.Home : Event.Home + " - " + Event.Away; } }
		}

		readonly Dictionary<long, Bet> bets = new Dictionary<long, Bet>();
		readonly Dictionary<long, UserCarts> carts = new Dictionary<long, UserCarts>();
		Dictionary<string, object> systems;
		Api api;
		long stamp;

		public void Map(Api api)
		{
			this.api = api;
			Dictionary<string, object> seed = api.Seed.Load("carts.json");
			foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)seed["bets"])
			{
				var bet = (Dictionary<string, object>)pair.Value;
				bets.Add(long.Parse(pair.Key), new Bet
				{
					Id = long.Parse(pair.Key), EventId = (long)bet["event"], Position = (long)bet["position"], Name = (string)bet["name"],
					Symbol = (string)bet["symbol"], K = Convert.ToDouble(bet["k"]), Max = Convert.ToDouble(bet["max"])
				});
			}
			systems = (Dictionary<string, object>)seed["systems"];
			stamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			object userCarts;
			if (seed.TryGetValue("carts", out userCarts))
				foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)userCarts)
				{
					var cart = (Dictionary<string, object>)pair.Value;
					var c = new UserCarts { LineStamp = ++stamp, LiveStamp = stamp };
					foreach (object bet in (List<object>)cart["line"])
						c.Line.Add(new Item { Bet = (long)bet, Added = stamp });
					foreach (object bet in (List<object>)cart["live"])
						c.Live.Add(new Item { Bet = (long)bet, Added = stamp });
					carts.Add(long.Parse(pair.Key), c);
				}

			api.Get("addCartItem", request => WithCarts(request, (user, c) => AddLine(request, c)));
			api.Get("listCartItems", request => WithCarts(request, (user, c) => Reply.Ok(LineCartReply(c))));
			api.Get("checkListCartItems", request => WithCarts(request, (user, c) => Reply.Ok(LineCartReply(c))));
			api.Get("removeCartItem", request => WithCarts(request, (user, c) => Remove(c.Line, request, () => c.LineStamp = ++stamp, () => LineCartReply(c))));
			api.Get("clearCartItems", request => WithCarts(request, (user, c) => Clear(c.Line, () => c.LineStamp = ++stamp, () => new Dictionary<string, object>())));
			api.Post("checkoutCart", request => WithCarts(request, (user, c) => CheckoutLine(request, user, c)));
			api.Get("getCheckoutStatus", request => WithCarts(request, (user, c) => Status(request, user)));
			api.Post("getCartItemSymbols", request => WithCarts(request, (user, c) => Symbols(request)));

			api.Get("addLivecartItem", request => WithCarts(request, (user, c) => AddLive(request, c)));
			api.Get("listLivecartItems", request => WithCarts(request, (user, c) => Reply.Ok(LiveCartReply(c))));
			api.Get("removeLivecartItem", request => WithCarts(request, (user, c) => Remove(c.Live, request, () => c.LiveStamp = ++stamp, () => LiveCartReply(c))));
			api.Get("clearLivecartItems", request => WithCarts(request, (user, c) => Clear(c.Live, () => c.LiveStamp = ++stamp, () => LiveCartReply(c))));
			api.Post("checkoutLivecart", request => WithCarts(request, (user, c) => CheckoutLive(request, user, c)));
			api.Get("makeQuickBet", request => WithCarts(request, (user, c) => QuickBetOn(request, user, c)));
			api.Get("getLivecartCheckoutStatus", request => WithCarts(request, (user, c) => Status(request, user)));
			api.Post("getLivecartItemSymbols", request => WithCarts(request, (user, c) => Symbols(request)));
		}

		Account Account
		{
			get { return api.Areas.OfType<Account>().Single(); }
		}

		Operations Operations
		{
			get { return api.Areas.OfType<Operations>().Single(); }
		}

		/// <summary>
		/// A call of a signed-in user (sToken) on the user's carts, under the account lock.
		/// </summary>
		Reply WithCarts(ApiRequest request, Func<Account.User, UserCarts, Reply> call)
		{
			return Account.WithToken(request.Query("sToken"), user =>
			{
				long id = Convert.ToInt64(user.Data["ID"]);
				UserCarts c;
				if (!carts.TryGetValue(id, out c))
					carts.Add(id, c = new UserCarts { LineStamp = ++stamp, LiveStamp = stamp });
				return call(user, c);
			});
		}

		EventInfo EventOf(Bet bet)
		{
			string championship;
			bool onLine;
			Events.Event e = api.Areas.OfType<Events>().Single().Find(bet.EventId, out championship, out onLine);
			return e == null ? null : new EventInfo { Event = e, Championship = championship, OnLine = onLine };
		}

		static double? Number(string text)
		{
			double value;
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (double?)null;
		}

		static string Date(DateTime serverTime)
		{
			return serverTime.ToString(Operations.DateFormat, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A line cart item as the client reads it (ApiKeys): active (EventActive 0) while its event is on the line;
		/// once the event has begun its betting status is EventIsAlreadyLive.
		/// </summary>
		Dictionary<string, object> LineItem(Item item)
		{
			Bet bet = bets[item.Bet];
			EventInfo e = EventOf(bet);
			var json = new Dictionary<string, object>
			{
				{ "Id", bet.Id }, { "Position", bet.Position }, { "EventBL_BeginDate", e.Event.Start.ToString("yyyyMMdd", CultureInfo.InvariantCulture) },
				{ "Name", e.Title }, { "IsOnlyOrdinar", e.Event.OnlyOrdinar ? 1L : 0L }, { "ChampName", e.Championship }, { "EventCV", bet.K },
				{ "Symbol", bet.Symbol }, { "MaximumBet", bet.Max }, { "EventActive", e.OnLine ? 0L : 1L }, { "EventId", e.Event.Id },
				{ "BettingStatus", (long)(e.OnLine ? Cart.CartItem.EventBettingStatus.Ok : Cart.CartItem.EventBettingStatus.EventIsAlreadyLive) },
				{ "TimeStamp", item.Added }
			};
			if (item.LinkedValue != null)
				json.Add("ExpressValue", item.LinkedValue.Value);
			return json;
		}

		/// <summary>
		/// A live cart item: its betting status follows the event (ended, suspended while the event's state is not 0).
		/// </summary>
		Dictionary<string, object> LiveItem(Item item)
		{
			Bet bet = bets[item.Bet];
			EventInfo e = EventOf(bet);
			LiveCart.CartItem.EventBettingStatus status = !e.IsLive ? LiveCart.CartItem.EventBettingStatus.Ended
				: e.Event.Status != 0 ? LiveCart.CartItem.EventBettingStatus.Suspended : LiveCart.CartItem.EventBettingStatus.Ok;
			var json = new Dictionary<string, object>
			{
				{ "Id", bet.Id }, { "Name", e.Title }, { "Position", bet.Position }, { "EventId", e.Event.Id }, { "IsOnlyOrdinar", e.Event.OnlyOrdinar ? 1L : 0L },
				{ "ChampName", e.Championship }, { "Symbol", bet.Symbol }, { "CoefficientValue", bet.K }, { "MaximumBet", bet.Max },
				{ "BettingStatus", (long)status }, { "IsActive", 0L }, { "ModifyDate", item.Added }
			};
			if (item.LinkedValue != null)
				json.Add("LinkedValue", item.LinkedValue.Value);
			return json;
		}

		/// <summary>
		/// The items of a placed or refused checkout, as the success cart reads them.
		/// </summary>
		Dictionary<string, object> SuccessItem(Bet bet)
		{
			return new Dictionary<string, object>
			{
				{ "Id", bet.Id }, { "Name", EventOf(bet).Title }, { "EventId", bet.EventId }, { "Position", bet.Position }, { "Symbol", bet.Symbol },
				{ "CoefficientValue", bet.K }, { "MaximumBet", bet.Max }
			};
		}

		static double Product(IEnumerable<double> ks)
		{
			return ks.Aggregate(1.0, (product, k) => product * k);
		}

		/// <summary>
		/// A system "size of n": the average, over every choice of size events, of the product of their coefficients.
		/// </summary>
		static double SystemK(List<double> ks, int size, out int variants)
		{
			var products = new List<double>();
			Action<int, int, double> choose = null;
			choose = (from, left, product) =>
			{
				if (left == 0)
				{
					products.Add(product);
					return;
				}
				for (int i = from; i <= ks.Count - left; i++)
					choose(i + 1, left - 1, product * ks[i]);
			};
			choose(0, size, 1.0);
			variants = products.Count;
			return Math.Round(products.Sum() / products.Count, 4);
		}

		/// <summary>
		/// The systems a line cart of this many events offers: from 2 events the express (system 2: the product of the
		/// coefficients, the least maximum stake), and the seed's systems (ids and sizes), with their coefficients.
		/// </summary>
		List<object> Systems(List<Bet> cartBets)
		{
			var list = new List<object>();
			if (cartBets.Count >= 2)
				list.Add(new Dictionary<string, object>
				{
					{ "SumTypeId", (long)CartManager.BetSystemType.Express }, { "M2StavOneFormat", "express" }, { "MaximumBet", cartBets.Min(b => b.Max) },
					{ "EventCV", Math.Round(Product(cartBets.Select(b => b.K)), 4) }, { "VariantsCount", 1L }, { "MultCount", (long)cartBets.Count }, { "StavsCount", 1L }
				});
			object forCount;
			if (!systems.TryGetValue(cartBets.Count.ToString(CultureInfo.InvariantCulture), out forCount))
				return list;
			foreach (List<object> system in (List<object>)forCount)
			{
				int size = Convert.ToInt32(system[1]), variants;
				double k = SystemK(cartBets.Select(b => b.K).ToList(), size, out variants);
				list.Add(new Dictionary<string, object>
				{
					{ "SumTypeId", system[0] }, { "M2StavOneFormat", "system " + size + "/" + cartBets.Count }, { "MaximumBet", cartBets.Min(b => b.Max) },
					{ "EventCV", k }, { "VariantsCount", (long)variants }, { "MultCount", (long)size }, { "StavsCount", (long)variants }
				});
			}
			return list;
		}

		Dictionary<string, object> LineCartReply(UserCarts c)
		{
			var reply = new Dictionary<string, object>
			{
				{ "timestamp", c.LineStamp }, { "bonusPercent", 0.0 }, { "Common", c.Line.Select(i => (object)LineItem(i)).ToList() }
			};
			List<object> offered = Systems(c.Line.Select(i => bets[i.Bet]).ToList());
			if (offered.Count > 0)
				reply.Add("Systems", offered);
			return reply;
		}

		/// <summary>
		/// The live cart: its time stamp, the express's maximum and coefficient (cut to four places), its items.
		/// </summary>
		Dictionary<string, object> LiveCartReply(UserCarts c)
		{
			List<Bet> liveBets = c.Live.Select(i => bets[i.Bet]).ToList();
			return new Dictionary<string, object>
			{
				{ "TimeStamp", c.LiveStamp }, { "MaximumBet", liveBets.Count == 0 ? 0.0 : liveBets.Min(b => b.Max) },
				{ "OverallCoefficientValue", liveBets.Count == 0 ? 0.0 : Math.Truncate(Product(liveBets.Select(b => b.K)) * 10000) / 10000 },
				{ "BonusPercent", 0.0 }, { "items", c.Live.Select(i => (object)LiveItem(i)).ToList() }
			};
		}

		Bet BetOf(ApiRequest request)
		{
			long id;
			Bet bet;
			return long.TryParse(request.Query("id"), out id) && bets.TryGetValue(id, out bet) ? bet : null;
		}

		/// <summary>
		/// A bet of an event on the line goes into the line cart: not a bet of an event that has begun, not one twice,
		/// not a second of the same event.
		/// </summary>
		Reply AddLine(ApiRequest request, UserCarts c)
		{
			Bet bet = BetOf(request);
			CartManager.CartAddItemCompletedEventArgs.ActionStatus status = CartManager.CartAddItemCompletedEventArgs.ActionStatus.OK;
			if (bet == null || EventOf(bet) == null)
				status = CartManager.CartAddItemCompletedEventArgs.ActionStatus.NotFoundData;
			else if (!EventOf(bet).OnLine)
				status = CartManager.CartAddItemCompletedEventArgs.ActionStatus.EventHasBegan;
			else if (c.Line.Any(i => i.Bet == bet.Id))
				status = CartManager.CartAddItemCompletedEventArgs.ActionStatus.EventIsInCartAlready;
			else if (c.Line.Any(i => bets[i.Bet].EventId == bet.EventId))
				status = CartManager.CartAddItemCompletedEventArgs.ActionStatus.EventIsInCartAlready2;
			else
			{
				c.Line.Add(new Item { Bet = bet.Id, Added = ++stamp, LinkedValue = Number(request.Query("linkedValue")) });
				c.LineStamp = stamp;
			}
			Dictionary<string, object> reply = LineCartReply(c);
			reply.Add("ActionStatus", (long)status);
			return Reply.Ok(reply);
		}

		/// <summary>
		/// A bet of a live event goes into the live cart; another bet of the same event is replaced by it.
		/// </summary>
		Reply AddLive(ApiRequest request, UserCarts c)
		{
			Bet bet = BetOf(request);
			if (bet == null || EventOf(bet) == null)
				return Reply.Error(NotFound, "No such bet: " + request.Query("id"));
			CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus status = CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.OK;
			if (!EventOf(bet).IsLive)
				status = CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.BetIsCancelled;
			else if (!c.Live.Any(i => i.Bet == bet.Id))
			{
				if (c.Live.RemoveAll(i => bets[i.Bet].EventId == bet.EventId) > 0)
					status = CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.BetIsReplaced;
				c.Live.Add(new Item { Bet = bet.Id, Added = ++stamp, LinkedValue = Number(request.Query("linkedValue")) });
				c.LiveStamp = stamp;
			}
			Dictionary<string, object> reply = LiveCartReply(c);
			reply.Add("ActionStatus", (long)status);
			return Reply.Ok(reply);
		}

		Reply Remove(List<Item> items, ApiRequest request, Action changed, Func<Dictionary<string, object>> cart)
		{
			long id;
			if (long.TryParse(request.Query("id"), out id) && items.RemoveAll(i => i.Bet == id) > 0)
				changed();
			return Reply.Ok(cart());
		}

		static Reply Clear(List<Item> items, Action changed, Func<Dictionary<string, object>> cart)
		{
			items.Clear();
			changed();
			return Reply.Ok(cart());
		}

		/// <summary>
		/// A checkout request: the coupons (data: {"Coupons": {item: {EventId, Position, Coefficient}}}) and the stakes
		/// (CastBet[id, Sum]: an item's for singles, a system's — 2 the express — otherwise).
		/// </summary>
		sealed class Checkout
		{
			public List<long> Coupons = new List<long>();
			public Dictionary<long, double> ClientK = new Dictionary<long, double>();
			public Dictionary<long, double> Stakes = new Dictionary<long, double>();
			public bool ClearCart;
			public long Stamp;
		}

		static Checkout ReadCheckout(ApiRequest request)
		{
			var checkout = new Checkout { ClearCart = request.Query("clearCart") == "1" };
			long.TryParse(request.Query("ts"), out checkout.Stamp);
			var data = (Dictionary<string, object>)fastJSON.JSON.Parse(request.Form("data") ?? "{}");
			if (data.ContainsKey("Coupons"))
				foreach (KeyValuePair<string, object> coupon in (Dictionary<string, object>)data["Coupons"])
				{
					long id = long.Parse(coupon.Key);
					checkout.Coupons.Add(id);
					checkout.ClientK[id] = Convert.ToDouble(((Dictionary<string, object>)coupon.Value)["Coefficient"]);
				}
			foreach (KeyValuePair<string, string> field in request.FormFields)
			{
				Match stake = Regex.Match(field.Key, @"^CastBet\[(\d+), Sum\]$");
				if (stake.Success)
					checkout.Stakes[long.Parse(stake.Groups[1].Value)] = Number(field.Value) ?? 0;
			}
			return checkout;
		}

		/// <summary>
		/// One bet to place: its kind (1 single, 2 express, 3 system, as CommonBet.BetTypes), stake, coefficient and
		/// events.
		/// </summary>
		sealed class Placement
		{
			public long Key, Kind;
			public string Name;
			public double Stake, K, Max;
			public List<Bet> Bets;
		}

		/// <summary>
		/// The bets of a checkout: a single for each item with a stake, or the express (2) / a system of the coupons.
		/// Null when a system id is not one the cart offers.
		/// </summary>
		List<Placement> Placements(Checkout checkout, List<Bet> coupons)
		{
			var placements = new List<Placement>();
			foreach (KeyValuePair<long, double> stake in checkout.Stakes)
			{
				if (checkout.Coupons.Contains(stake.Key))
				{
					Bet bet = bets[stake.Key];
					placements.Add(new Placement { Key = stake.Key, Kind = (long)CommonBet.BetTypes.Ordinar, Name = "Single", Stake = stake.Value, K = bet.K, Max = bet.Max, Bets = new List<Bet> { bet } });
				}
				else if (stake.Key == (long)CartManager.BetSystemType.Express)
					placements.Add(new Placement
					{
						Key = stake.Key, Kind = (long)CommonBet.BetTypes.Express, Name = "Express", Stake = stake.Value,
						K = Math.Round(Product(coupons.Select(b => b.K)), 4), Max = coupons.Min(b => b.Max), Bets = coupons
					});
				else
				{
					object forCount;
					List<object> system = systems.TryGetValue(coupons.Count.ToString(CultureInfo.InvariantCulture), out forCount)
						? ((List<object>)forCount).Cast<List<object>>().FirstOrDefault(s => Convert.ToInt64(s[0]) == stake.Key) : null;
					if (system == null)
						return null;
					int size = Convert.ToInt32(system[1]), variants;
					placements.Add(new Placement
					{
						Key = stake.Key, Kind = (long)CommonBet.BetTypes.System, Name = "System " + size + "/" + coupons.Count, Stake = stake.Value,
						K = SystemK(coupons.Select(b => b.K).ToList(), size, out variants), Max = coupons.Min(b => b.Max), Bets = coupons
					});
				}
			}
			return placements;
		}

		/// <summary>
		/// Places the bets: each goes to the operations area as an open bet and its stake leaves the balance.
		/// </summary>
		void Place(Account.User user, List<Placement> placements, bool live)
		{
			foreach (Placement placement in placements)
			{
				var events = new Dictionary<string, object>();
				int order = 0;
				foreach (Bet bet in placement.Bets)
				{
					EventInfo e = EventOf(bet);
					order++;
					events.Add(order.ToString(CultureInfo.InvariantCulture), new Dictionary<string, object>
					{
						{ "BetItemId", bet.Id }, { "Symbol", bet.Symbol }, { "Coef", bet.K }, { "State", Operations.OpenBet }, { "LineSportName", e.Championship },
						{ "Description", e.Title }, { "StartDate", Date(e.Event.Start) }, { "Order", (long)order }
					});
				}
				Operations.PlaceBet(user, new Dictionary<string, object>
				{
					{ "Name", placement.Name }, { "PaymentMethodId", placement.Kind }, { "Order", 1L }, { "Amount", placement.Stake }, { "BonusAmount", 0.0 },
					{ "Coef", placement.K }, { "MaxWinAmount", Math.Round(placement.Stake * placement.K, 2) }, { "BetEvents", live ? "Live" : "None" }, { "Bets", events }
				});
			}
		}

		/// <summary>
		/// The line checkout, refused as a whole (success: the reason, errors: each item's or system's) when the cart's
		/// time stamp is not the client's, the cart is empty or has changed, the coupons break the express rules, a
		/// stake is over its maximum or under the account's least line stake, or the stakes are more than the balance.
		/// </summary>
		Reply CheckoutLine(ApiRequest request, Account.User user, UserCarts c)
		{
			Checkout checkout = ReadCheckout(request);
			var errors = new Dictionary<string, object>();
			CartCheckout.ActionStatus status = CartCheckout.ActionStatus.OK;
			List<Bet> coupons = checkout.Coupons.Where(id => c.Line.Any(i => i.Bet == id)).Select(id => bets[id]).ToList();
			List<Placement> placements = null;
			Action<long, CartCheckout.CartSystemStatus> error = (key, reason) => errors[key.ToString(CultureInfo.InvariantCulture)] = (long)reason;
			if (checkout.Stamp != c.LineStamp)
				status = CartCheckout.ActionStatus.TimestampMismatch;
			else if (coupons.Count == 0 || checkout.Stakes.Count == 0)
				status = CartCheckout.ActionStatus.EmptyCart;
			else if (coupons.Count != checkout.Coupons.Count || coupons.Any(b => !EventOf(b).OnLine || checkout.ClientK[b.Id] != b.K))
			{
				status = CartCheckout.ActionStatus.LineChanged;
				foreach (Bet bet in coupons.Where(b => !EventOf(b).OnLine || checkout.ClientK[b.Id] != b.K))
					error(bet.Id, EventOf(bet).OnLine ? CartCheckout.CartSystemStatus.CoefficientChanged : CartCheckout.CartSystemStatus.BettingIsSuspended);
			}
			else if ((placements = Placements(checkout, coupons)) == null)
				status = CartCheckout.ActionStatus.IncorrectSystem;
			else if (placements.Any(p => p.Bets.Count > 1) && coupons.Any(b => EventOf(b).Event.OnlyOrdinar))
				status = CartCheckout.ActionStatus.HasOnlyOrdinarEvent;
			else
			{
				double least = Convert.ToDouble(user.Data["MinBetLine"]);
				foreach (Placement p in placements.Where(p => p.Stake > p.Max || p.Stake < least))
				{
					status = p.Stake > p.Max ? CartCheckout.ActionStatus.MaximumStake : CartCheckout.ActionStatus.MinimumStake;
					error(p.Key, p.Stake > p.Max ? CartCheckout.CartSystemStatus.SumOverflow : CartCheckout.CartSystemStatus.SumUnderflow);
				}
				var balance = (Dictionary<string, object>)user.Data["Balance"];
				if (status == CartCheckout.ActionStatus.OK && placements.Sum(p => p.Stake) > Convert.ToDouble(balance["Available"]))
				{
					status = CartCheckout.ActionStatus.InsufficientFunds;
					foreach (Placement p in placements)
						error(p.Key, CartCheckout.CartSystemStatus.NotEnoughMoneyOnAccount);
				}
			}
			var placed = new List<object>();
			if (status == CartCheckout.ActionStatus.OK)
			{
				Place(user, placements, false);
				placed = placements.SelectMany(p => p.Bets).Distinct().Select(b => (object)SuccessItem(b)).ToList();
				if (checkout.ClearCart)
					c.Line.Clear();
				c.LineStamp = ++stamp;
			}
			Dictionary<string, object> reply = LineCartReply(c);
			reply.Remove("Systems");
			reply.Add("success", (long)status);
			reply.Add("TimeStamp", c.LineStamp);
			reply.Add("items", placed);
			reply.Add("errors", errors);
			return Reply.Ok(reply);
		}

		/// <summary>
		/// The live checkout (s: the reason, ts: each item's; items: the live items of the bets placed, else the cart's),
		/// with the live rules: every coupon's event live and its coefficient unchanged, a stake from the account's least
		/// live stake to the maximum, the stakes within the balance.
		/// </summary>
		Reply CheckoutLive(ApiRequest request, Account.User user, UserCarts c)
		{
			Checkout checkout = ReadCheckout(request);
			var itemErrors = new Dictionary<string, object>();
			LiveCheckout.ActionStatus status = LiveCheckout.ActionStatus.OK;
			List<Bet> coupons = checkout.Coupons.Where(id => c.Live.Any(i => i.Bet == id)).Select(id => bets[id]).ToList();
			List<Placement> placements = null;
			Action<long, LiveCheckout.ActionStatus> fail = (key, reason) =>
			{
				status = reason;
				itemErrors[key.ToString(CultureInfo.InvariantCulture)] = (long)reason;
			};
			if (checkout.Stamp != c.LiveStamp)
				status = LiveCheckout.ActionStatus.TimestampMismatch;
			else if (coupons.Count == 0 || checkout.Stakes.Count == 0 || checkout.Stakes.Values.Any(s => s <= 0))
				status = LiveCheckout.ActionStatus.NoSum;
			else if (coupons.Count != checkout.Coupons.Count || coupons.Any(b => !EventOf(b).IsLive))
				foreach (Bet bet in coupons.Where(b => !EventOf(b).IsLive))
					fail(bet.Id, LiveCheckout.ActionStatus.EventChange);
			else if (coupons.Any(b => checkout.ClientK[b.Id] != b.K))
				foreach (Bet bet in coupons.Where(b => checkout.ClientK[b.Id] != b.K))
					fail(bet.Id, LiveCheckout.ActionStatus.PriceChange);
			else if ((placements = Placements(checkout, coupons)) == null || (placements.Any(p => p.Bets.Count > 1) && coupons.Any(b => EventOf(b).Event.OnlyOrdinar)))
				status = LiveCheckout.ActionStatus.ValidationError;
			else
			{
				double least = Convert.ToDouble(user.Data["MinBetLive"]);
				foreach (Placement p in placements.Where(p => p.Stake > p.Max || p.Stake < least))
					fail(p.Key, p.Stake > p.Max ? LiveCheckout.ActionStatus.MaximumStake : LiveCheckout.ActionStatus.MinimumStake);
				var balance = (Dictionary<string, object>)user.Data["Balance"];
				if (status == LiveCheckout.ActionStatus.OK && placements.Sum(p => p.Stake) > Convert.ToDouble(balance["Available"]))
					foreach (Placement p in placements)
						fail(p.Key, LiveCheckout.ActionStatus.InsufficientFunds);
			}
			List<object> items;
			if (status == LiveCheckout.ActionStatus.OK)
			{
				Place(user, placements, true);
				items = c.Live.Where(i => placements.Any(p => p.Bets.Any(b => b.Id == i.Bet))).Select(i => (object)LiveItem(i)).ToList();
				if (checkout.ClearCart)
					c.Live.Clear();
				c.LiveStamp = ++stamp;
			}
			else
				items = c.Live.Select(i => (object)LiveItem(i)).ToList();
			Dictionary<string, object> reply = LiveCartReply(c);
			reply["items"] = items;
			reply.Add("s", (long)status);
			reply.Add("ts", itemErrors);
			return Reply.Ok(reply);
		}

		/// <summary>
		/// A single live bet placed at once (id, pos, k, sum): refused (s, and in ts the bet's reason) when the event is
		/// not live, the coefficient has changed, or the stake is missing, under the least live stake, over the maximum
		/// or over the balance.
		/// </summary>
		Reply QuickBetOn(ApiRequest request, Account.User user, UserCarts c)
		{
			Bet bet = BetOf(request);
			if (bet == null || EventOf(bet) == null)
				return Reply.Error(NotFound, "No such bet: " + request.Query("id"));
			double stake = Number(request.Query("sum")) ?? 0;
			var balance = (Dictionary<string, object>)user.Data["Balance"];
			QuickBet.ActionStatus status = !EventOf(bet).IsLive ? QuickBet.ActionStatus.BetClosed
				: Number(request.Query("k")) != bet.K ? QuickBet.ActionStatus.PriceChange
				: stake <= 0 ? QuickBet.ActionStatus.MinimumBet
				: stake < Convert.ToDouble(user.Data["MinBetLive"]) ? QuickBet.ActionStatus.MinimumStake
				: stake > bet.Max ? QuickBet.ActionStatus.MaximumStake
				: stake > Convert.ToDouble(balance["Available"]) ? QuickBet.ActionStatus.InsufficientFunds
				: QuickBet.ActionStatus.OK;
			var itemErrors = new Dictionary<string, object>();
			if (status == QuickBet.ActionStatus.OK)
			{
				Place(user, new List<Placement> { new Placement { Kind = (long)CommonBet.BetTypes.Ordinar, Name = "Single", Stake = stake, K = bet.K, Bets = new List<Bet> { bet } } }, true);
				c.LiveStamp = ++stamp;
			}
			else
				itemErrors.Add(bet.Id.ToString(CultureInfo.InvariantCulture), (long)status);
			return Reply.Ok(new Dictionary<string, object>
			{
				{ "s", (long)status }, { "items", new List<object> { SuccessItem(bet) } }, { "TimeStamp", c.LiveStamp }, { "ts", itemErrors }
			});
		}

		/// <summary>
		/// The state of checkout requests (ids): a bet this user placed is accepted, anything else not processed.
		/// </summary>
		Reply Status(ApiRequest request, Account.User user)
		{
			var states = new List<object>();
			foreach (string id in (request.Query("ids") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				long requestId = long.Parse(id, CultureInfo.InvariantCulture);
				states.Add(new Dictionary<string, object>
				{
					{ "RequestId", requestId }, { "OrdId", (long)(Operations.HasBet(user, requestId) ? CheckoutState.Accepted : CheckoutState.NotProcessed) }
				});
			}
			return Reply.Ok(new Dictionary<string, object> { { "Stavs", states } });
		}

		/// <summary>
		/// The user's carts as a log in or a renewal sends them (CartInit: Cart, LivecartCart). Call under the account
		/// lock.
		/// </summary>
		public Dictionary<string, object> CartInit(Account.User user)
		{
			UserCarts c;
			if (!carts.TryGetValue(Convert.ToInt64(user.Data["ID"]), out c))
				c = new UserCarts { LineStamp = stamp, LiveStamp = stamp };
			return new Dictionary<string, object> { { "Cart", LineCartReply(c) }, { "LivecartCart", LiveCartReply(c) } };
		}

		/// <summary>
		/// The line moves a bet's coefficient (tests reach this through Api.Areas, as the bookmaker would); the events
		/// area sends it with its event's markets.
		/// </summary>
		public void SetCoefficient(long betId, double k)
		{
			bets[betId].K = k;
			api.Areas.OfType<Events>().Single().MarketsChanged(bets[betId].EventId);
		}

		/// <summary>
		/// A bet's coefficient and outcome (position), as the events area sends it among its event's markets.
		/// </summary>
		public double Coefficient(long betId, out long position)
		{
			position = bets[betId].Position;
			return bets[betId].K;
		}

		/// <summary>
		/// The symbols of bets (Coupons[bet id] = {Position, ...}), by "id_position".
		/// </summary>
		Reply Symbols(ApiRequest request)
		{
			var symbols = new Dictionary<string, object>();
			foreach (KeyValuePair<string, string> field in request.FormFields)
			{
				Match coupon = Regex.Match(field.Key, @"^Coupons\[(\d+)\]$");
				Bet bet;
				if (coupon.Success && bets.TryGetValue(long.Parse(coupon.Groups[1].Value), out bet))
					symbols.Add(bet.Id + "_" + bet.Position, bet.Symbol);
			}
			return Reply.Ok(new Dictionary<string, object> { { "ks", symbols } });
		}
	}
}
