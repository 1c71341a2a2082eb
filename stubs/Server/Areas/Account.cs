// Stand-in for the betting server: the account area (log in and tokens, account info and details, payment password,
// user settings, notifications). Seed: data/account.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using Core.BL.Managers;

namespace Server.Areas
{
	public sealed class Account : IArea
	{
		/// <summary>
		/// Error codes of the account calls: 1 the token was never issued, 2 the account is not confirmed, 3 wrong login
		/// or password, 4 the token expired or was replaced by a renewal, 5 the account is blocked (BlockStatus not 0),
		/// 700 too many failed log ins in a row.
		/// </summary>
		const long UnknownToken = 1, NotConfirmed = 2, LoginFailed = 3, TokenExpired = 4, Blocked = 5, Flood = 700, NotFound = 404;

		/// <summary>
		/// A user of the seed (or registered since): Data holds the seed's fields (Login, password, ID, Balance...).
		/// </summary>
		public sealed class User
		{
			public Dictionary<string, object> Data;
			public readonly List<DateTime> Failures = new List<DateTime>();
		}

		sealed class Token
		{
			public User User;
			public DateTime Expires;
			public bool Used;
			/// <summary>The token a renewal replaced this one with.</summary>
			public Token Successor;
		}

		readonly object sync = new object();
		readonly Dictionary<string, User> users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Token> tokens = new Dictionary<string, Token>();
		Dictionary<string, object> seed;
		Api api;

		public void Map(Api api)
		{
			this.api = api;
			seed = api.Seed.Load("account.json");
			foreach (Dictionary<string, object> user in (List<object>)seed["users"])
				users.Add((string)user["Login"], new User { Data = user });

			api.Post("getTokenEx", request => LogIn(request.Form("Username"), request.Form("Password")));
			api.Get("renewToken", request => WithToken(request.Query("sToken"), user => Renew(user, request.Query("sToken"))));
			api.Get("getAccountInfoEx", request => WithToken(request.Query("sToken"), user => Reply.Ok(Info(user))));
			api.Get("getAccountDetails", request => WithToken(request.Query("sToken"), Details));
			api.Post("setAccountDetails", request => WithToken(request.Query("sToken"), user => SetDetails(user, request)));
			api.Get("getPaypass", request => WithToken(request.Query("sToken"), CreatePaypass));
			api.Get("resetPaypass", request => WithToken(request.Query("sToken"), ResetPaypass));
			api.Get("isPaypassEligible", request => WithToken(request.Query("sToken"), PaypassState));
			api.Get("INTAPI/apigetUserSettings", GetSettings);
			api.Post("INTAPI/apiupdateUserSettings", request => WithToken(request.Query("userCode"), user => UpdateSettings(user, request.Form("ContentId"))));
			api.Get("getNotifications", request => WithToken(request.Query("auth"), Notifications));
			api.Get("markNotificationsRead", request => WithToken(request.Query("auth"), user => MarkRead(user, request.Query("nid"))));
		}

		long Setting(string name)
		{
			return Convert.ToInt64(seed[name]);
		}

		static Dictionary<string, object> Section(Dictionary<string, object> data, string name)
		{
			return (Dictionary<string, object>)data[name];
		}

		/// <summary>
		/// Runs a call of a signed-in user: the token must be one this server issued, not expired, and not replaced by
		/// a renewal whose new token is in use (calls already under way when the renewal was made still go through).
		/// The call runs under the account lock, so the areas that change a user's balance call through here.
		/// </summary>
		public Reply WithToken(string value, Func<User, Reply> call)
		{
			lock (sync)
			{
				Token token;
				if (string.IsNullOrEmpty(value) || !tokens.TryGetValue(value, out token))
					return Reply.Error(UnknownToken, "Unknown token");
				if ((token.Successor != null && token.Successor.Used) || token.Expires <= DateTime.UtcNow)
					return Reply.Error(TokenExpired, "The token has expired");
				token.Used = true;
				return call(token.User);
			}
		}

		/// <summary>
		/// Adds a user (a registration); false when the login is taken.
		/// </summary>
		public bool AddUser(Dictionary<string, object> data)
		{
			lock (sync)
			{
				if (users.ContainsKey((string)data["Login"]))
					return false;
				users.Add((string)data["Login"], new User { Data = data });
				return true;
			}
		}

		Reply LogIn(string login, string password)
		{
			lock (sync)
			{
				User user;
				users.TryGetValue(login ?? "", out user);
				if (user != null)
				{
					user.Failures.RemoveAll(failure => failure < DateTime.UtcNow.AddSeconds(-Setting("floodSeconds")));
					if (user.Failures.Count >= Setting("floodLimit"))
						return Reply.Error(Flood, "Too many failed attempts, try again later");
				}
				if (user == null || (string)user.Data["password"] != password)
				{
					user?.Failures.Add(DateTime.UtcNow);
					return Reply.Error(LoginFailed, "Wrong login or password");
				}
				if (!(bool)user.Data["confirmed"])
					return Reply.Error(NotConfirmed, "The account is not confirmed");
				if (Convert.ToInt64(user.Data["BlockStatus"]) != 0)
					return Reply.Error(Blocked, "The account is blocked");
				user.Failures.Clear();
				Dictionary<string, object> reply = Issue(user);
				Dictionary<string, object> details = Info(user);
				details.Add("CartInit", api.Areas.OfType<Carts>().Single().CartInit(user));
				reply.Add("Details", details);
				foreach (KeyValuePair<string, object> setting in Section(user.Data, "settings"))
					reply.Add(setting.Key, setting.Value);
				return Reply.Ok(reply);
			}
		}

		/// <summary>
		/// A new token for the user; the reply fields that carry it.
		/// </summary>
		Dictionary<string, object> Issue(User user)
		{
			string value = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
			long lifetime = Setting("tokenLifetime");
			tokens.Add(value, new Token { User = user, Expires = DateTime.UtcNow.AddSeconds(lifetime) });
			return new Dictionary<string, object> { { "used_token_string", value }, { "expires_unpacked_in_second", (double)lifetime } };
		}

		/// <summary>
		/// The renewal replaces the token it was asked with: that one can't be renewed again, and no longer works once
		/// the new one is used. Like a log in, it sends the user's carts (CartInit, from the carts area).
		/// </summary>
		Reply Renew(User user, string old)
		{
			if (tokens[old].Successor != null)
				return Reply.Error(TokenExpired, "The token has been renewed already");
			Dictionary<string, object> reply = Issue(user);
			tokens[old].Successor = tokens[(string)reply["used_token_string"]];
			foreach (KeyValuePair<string, object> field in Info(user))
				reply.Add(field.Key, field.Value);
			reply.Add("CartInit", api.Areas.OfType<Carts>().Single().CartInit(user));
			return Reply.Ok(reply);
		}

		/// <summary>
		/// The account info (Login, ID, Balance, Paypass...). A reset of the payment password whose date has come is
		/// completed first.
		/// </summary>
		Dictionary<string, object> Info(User user)
		{
			Dictionary<string, object> paypass = Section(user.Data, "Paypass");
			if (Status(user) == AuthorizationManager.PaypassStatus.OnReset && DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= Convert.ToInt64(paypass["ResetDate"]))
				paypass["Status"] = AuthorizationManager.PaypassStatus.ResetCompleted.ToString();

			var info = new Dictionary<string, object>();
			foreach (string key in new[] { "Login", "upl", "ID", "IdType", "MinBetLine", "MinBetLive", "BlockStatus", "VipRestrict", "OnePos" })
				info.Add(key, user.Data[key]);
			var balance = new Dictionary<string, object>(Section(user.Data, "Balance"));
			balance["Total"] = Convert.ToDouble(balance["Available"]) + Convert.ToDouble(balance["CurrentBets"]);
			info.Add("Balance", balance);
			info.Add("Paypass", new Dictionary<string, object>
			{
				{ "Status", paypass["Status"] }, { "Message", paypass["Message"] }, { "ResetDate", Convert.ToString(paypass["ResetDate"]) }
			});
			return info;
		}

		Reply Details(User user)
		{
			return Reply.Ok(new Dictionary<string, object>
			{
				{ "currencies", seed["currencies"] }, { "doc_types", seed["doc_types"] }, { "details", user.Data["details"] }
			});
		}

		/// <summary>
		/// Changes the details when confirm_Password is the user's password and the e-mail is valid; the errors are
		/// per field. result_code 1 is done, 0 not.
		/// </summary>
		Reply SetDetails(User user, ApiRequest request)
		{
			var errors = new Dictionary<string, object>();
			if (request.Form("confirm_Password") != (string)user.Data["password"])
				errors.Add("confirm_Password", "Wrong password");
			if (!Core.CoreUtils.Utils.IsEmailValid(request.Form("Email")))
				errors.Add("Email", "Wrong e-mail");
			if (errors.Count == 0)
			{
				Dictionary<string, object> details = Section(user.Data, "details");
				details["email"] = request.Form("Email");
				details["city"] = request.Form("City");
				details["adress"] = request.Form("Address");
				details["phone"] = request.Form("Phone");
				details["phone_pass"] = request.Form("phonePass");
				details["id_country"] = long.Parse(request.Form("IdCountry"));
				details["id_doc_type"] = long.Parse(request.Form("idDocType"));
				details["subscribed_to_news"] = request.Form("newsSubscribe") == "True" ? 1L : 0L;
				if (!string.IsNullOrEmpty(request.Form("passwordNew")))
					user.Data["password"] = request.Form("passwordNew");
			}
			return Reply.Ok(new Dictionary<string, object> { { "result_code", errors.Count == 0 ? 1L : 0L }, { "data", errors } });
		}

		static AuthorizationManager.PaypassStatus Status(User user)
		{
			return Enum.Parse<AuthorizationManager.PaypassStatus>((string)Section(user.Data, "Paypass")["Status"]);
		}

		static Reply PaypassReply(User user, string key, object value)
		{
			return Reply.Ok(new Dictionary<string, object> { { "redirectStatus", (long)Status(user) }, { key, value } });
		}

		/// <summary>
		/// A payment password is made when there is none (not created, rejected, required); it is then New.
		/// </summary>
		Reply CreatePaypass(User user)
		{
			Dictionary<string, object> paypass = Section(user.Data, "Paypass");
			AuthorizationManager.PaypassStatus status = Status(user);
			if (status == AuthorizationManager.PaypassStatus.NotCreated || status == AuthorizationManager.PaypassStatus.Rejected || status == AuthorizationManager.PaypassStatus.Required)
			{
				paypass["Status"] = AuthorizationManager.PaypassStatus.New.ToString();
				paypass["Message"] = "The payment password was sent to " + Section(user.Data, "details")["phone"];
			}
			else
				paypass["Message"] = "The payment password is already there (" + status + ")";
			return PaypassReply(user, "debug", paypass["Message"]);
		}

		/// <summary>
		/// A payment password in use (New, Accepted, Active) goes to reset, which completes after paypassResetDays.
		/// </summary>
		Reply ResetPaypass(User user)
		{
			Dictionary<string, object> paypass = Section(user.Data, "Paypass");
			AuthorizationManager.PaypassStatus status = Status(user);
			if (status == AuthorizationManager.PaypassStatus.New || status == AuthorizationManager.PaypassStatus.Accepted || status == AuthorizationManager.PaypassStatus.Active)
			{
				DateTime resetDate = DateTime.UtcNow.Date.AddDays(Setting("paypassResetDays"));
				paypass["Status"] = AuthorizationManager.PaypassStatus.OnReset.ToString();
				paypass["ResetDate"] = new DateTimeOffset(resetDate).ToUnixTimeSeconds();
				paypass["Message"] = "The payment password will be reset on " + resetDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			}
			else
				paypass["Message"] = "There is no payment password to reset (" + status + ")";
			return PaypassReply(user, "debug", paypass["Message"]);
		}

		Reply PaypassState(User user)
		{
			Info(user);
			DateTime resetDate = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(Section(user.Data, "Paypass")["ResetDate"])).UtcDateTime;
			return PaypassReply(user, "expdate", resetDate.ToString("yyyyMMddHH:mm:00", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The user's settings (Mile is the token; without one, the defaults); userCode is the modify date the client
		/// has, and settings not newer than that come back as the date alone.
		/// </summary>
		Reply GetSettings(ApiRequest request)
		{
			Func<Dictionary<string, object>, Reply> answer = settings =>
			{
				long known;
				long.TryParse(request.Query("userCode"), out known);
				if (Convert.ToInt64(settings["modify_date"]) <= known)
					return Reply.Ok(new Dictionary<string, object> { { "modify_date", settings["modify_date"] } });
				return Reply.Ok(settings);
			};
			if (string.IsNullOrEmpty(request.Query("Mile")))
				lock (sync)
					return answer(Section(seed, "defaultSettings"));
			return WithToken(request.Query("Mile"), user => answer(Section(user.Data, "settings")));
		}

		/// <summary>
		/// ContentId is the client's settings as JSON ({"FavoritesSum1": ...}); status 0 saved, 1 not.
		/// </summary>
		Reply UpdateSettings(User user, string content)
		{
			Dictionary<string, object> sent;
			try
			{
				sent = (Dictionary<string, object>)fastJSON.JSON.Parse(content ?? "");
			}
			catch (Exception e)
			{
				return Reply.Ok(new Dictionary<string, object> { { "status", 1L }, { "message", "Settings not read: " + e.Message } });
			}
			Dictionary<string, object> settings = Section(user.Data, "settings");
			Dictionary<string, object> sums = Section(settings, "favorites_sums");
			for (int i = 1; i <= 3; i++)
				if (sent.TryGetValue("FavoritesSum" + i, out object sum) && sum != null)
					sums[i.ToString()] = Convert.ToDouble(sum);
			settings["modify_date"] = Math.Max(Convert.ToInt64(settings["modify_date"]) + 1, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			return Reply.Ok(new Dictionary<string, object> { { "status", 0L }, { "message", "Settings saved" } });
		}

		/// <summary>
		/// The user's notifications not read yet.
		/// </summary>
		Reply Notifications(User user)
		{
			var unread = ((List<object>)user.Data["notifications"]).Cast<Dictionary<string, object>>().Where(n => !(bool)n["read"])
				.Select(n => new Dictionary<string, object> { { "id", n["id"] }, { "title", n["title"] }, { "message", n["message"] }, { "date", n["date"] } })
				.ToList();
			return Reply.Ok(new Dictionary<string, object> { { "notifications", unread } });
		}

		Reply MarkRead(User user, string id)
		{
			Dictionary<string, object> notification = ((List<object>)user.Data["notifications"]).Cast<Dictionary<string, object>>()
				.FirstOrDefault(n => Convert.ToString(n["id"]) == id);
			if (notification == null)
				return Reply.Error(NotFound, "No such notification: " + id);
			notification["read"] = true;
			return Reply.Ok(new Dictionary<string, object>());
		}
	}
}
