// Stand-in for the betting server: payments (deposit and withdrawal systems, their forms, a submitted form checked and
// carried out, captchas) and the registration form. Seed: data/payments.json. Balances are the account area's and
// the operations and withdrawal requests the operations area's; both are changed under the account lock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace Server.Areas
{
	public sealed class Payments : IArea
	{
		const long NotFound = 404;

		/// <summary>
		/// The client sends each form field as Prefix[Param], and an item's Param is its Type, lower case (CommonForm);
		/// so a form has one item of each type.
		/// </summary>
		const string PaymentPrefix = "pay", RegistrationPrefix = "reg";

		readonly object sync = new object();
		/// <summary>Captchas shown and not used yet: crypt -> the code in the picture.</summary>
		readonly Dictionary<string, string> captchas = new Dictionary<string, string>();
		Api api;
		Dictionary<string, object> seed;
		long lastUserId;

		public void Map(Api api)
		{
			this.api = api;
			seed = api.Seed.Load("payments.json");
			lastUserId = Convert.ToInt64(seed["firstUserId"]) - 1;

			api.Get("getAvailableDepositSystems", request => Account.WithToken(request.Query("auth"), user => Reply.Ok(Systems("deposit", user))));
			api.Get("getAvailableWithdrawSystems", request => Account.WithToken(request.Query("auth"), user => Reply.Ok(Systems("withdraw", user))));
			api.Get("getDepositPaymentForm", request => Account.WithToken(request.Query("auth"), user => PaymentForm("deposit", request.Query("psp"), user)));
			api.Get("getWithdrawPaymentForm", request => Account.WithToken(request.Query("auth"), user => PaymentForm("withdraw", request.Query("psp"), user)));
			api.Post("submitPaymentForm", request => Account.WithToken(request.Query("auth"), user => SubmitPayment(request, user)));
			api.Get("refreshCapture", request => Reply.Ok(NewCaptcha()));
			api.Get("getRegistrationForm", request => Reply.Ok(RegistrationForm()));
			api.Post("submitRegistrationForm", Register);
		}

		Account Account
		{
			get { return api.Areas.OfType<Account>().Single(); }
		}

		Operations Operations
		{
			get { return api.Areas.OfType<Operations>().Single(); }
		}

		Dictionary<string, object> Section(string name)
		{
			return (Dictionary<string, object>)seed[name];
		}

		/// <summary>
		/// A payment system of the seed: deposit or withdraw, by its id.
		/// </summary>
		Dictionary<string, object> System(string operation, string id)
		{
			object system;
			return id != null && Section(operation).TryGetValue(id, out system) ? (Dictionary<string, object>)system : null;
		}

		static double Available(Account.User user)
		{
			return Convert.ToDouble(((Dictionary<string, object>)user.Data["Balance"])["Available"]);
		}

		/// <summary>
		/// The systems by id: h the minimum, n the name, o the order, pc the commission (percent). For withdrawals v is
		/// 1 when a payment password is needed and r the seconds until the next request may be made.
		/// </summary>
		Dictionary<string, object> Systems(string operation, Account.User user)
		{
			var systems = Section(operation).ToDictionary(system => system.Key, system =>
			{
				var data = (Dictionary<string, object>)system.Value;
				return (object)new Dictionary<string, object> { { "h", data["min"] }, { "n", data["name"] }, { "o", data["order"] }, { "pc", data["percent"] } };
			});
			var reply = new Dictionary<string, object> { { "e", systems } };
			if (operation == "withdraw")
			{
				reply.Add("v", (bool)seed["withdrawPaypassRequired"] ? 1L : 0L);
				reply.Add("r", Operations.SecondsToNextWithdrawal(user));
			}
			return reply;
		}

		static Dictionary<string, object> Row(string label, Dictionary<string, object> item)
		{
			return new Dictionary<string, object>
			{
				{ "Label", new Dictionary<string, object> { { "Text", label } } }, { "Items", new List<object> { item } }
			};
		}

		static Dictionary<string, object> Form(string title, string prefix, string submitUrl, List<object> rows)
		{
			return new Dictionary<string, object> { { "Title", title }, { "Prefix", prefix }, { "SubmitUrl", submitUrl }, { "Rows", rows } };
		}

		/// <summary>
		/// The form of a payment system: the amount (from the system's minimum up to its maximum, for a withdrawal no
		/// more than the available balance), the account (its rule as a regular expression), the commission.
		/// </summary>
		Reply PaymentForm(string operation, string id, Account.User user)
		{
			Dictionary<string, object> system = System(operation, id);
			if (system == null)
				return Reply.Error(NotFound, "No such payment system: " + id);
			var balance = (Dictionary<string, object>)user.Data["Balance"];
			double max = Convert.ToDouble(system["max"]);
			if (operation == "withdraw")
				max = Math.Min(max, Available(user));
			var amount = new Dictionary<string, object>
			{
				{ "Type", "amount" }, { "Minimum", system["min"] }, { "Maximum", max }, { "Currency", balance["Currency"] }, { "Placeholder", "Amount" }
			};
			var account = new Dictionary<string, object>
			{
				{ "Type", "text" }, { "RegularExpression", system["accountRule"] }, { "Placeholder", system["accountLabel"] }, { "Keyboard", "number" }
			};
			string title = (operation == "deposit" ? "Deposit: " : "Withdrawal: ") + system["name"];
			Dictionary<string, object> form = Form(title, PaymentPrefix, "submitPaymentForm?op=" + operation + "&psp=" + id,
				new List<object> { Row("Amount", amount), Row((string)system["accountLabel"], account) });
			form.Add("commission", new Dictionary<string, object> { { "percent", system["percent"] }, { "fixed", system["fixed"] }, { "min", system["minCommission"] } });
			return Reply.Ok(form);
		}

		/// <summary>
		/// A payment form sent: each field is checked by the form's rules (v 0 and the errors by field, "General" and
		/// "InputBus" for the form as a whole); a deposit is credited, a withdrawal becomes a request. v 1 is done.
		/// </summary>
		Reply SubmitPayment(ApiRequest request, Account.User user)
		{
			string operation = request.Query("op");
			Dictionary<string, object> system = System(operation ?? "", request.Query("psp"));
			if (system == null)
				return Reply.Error(NotFound, "No such payment system: " + request.Query("psp"));
			var errors = new Dictionary<string, object>();
			double amount;
			string account = request.Form(PaymentPrefix + "[text]");
			if (!double.TryParse(request.Form(PaymentPrefix + "[amount]"), NumberStyles.Float, CultureInfo.InvariantCulture, out amount)
				|| amount < Convert.ToDouble(system["min"]) || amount > Convert.ToDouble(system["max"]))
				errors.Add("amount", string.Format(CultureInfo.InvariantCulture, "The amount must be from {0} to {1}", system["min"], system["max"]));
			else if (operation == "withdraw" && amount > Available(user))
				errors.Add("amount", "The amount is more than the balance");
			if (account == null || !Regex.IsMatch(account, (string)system["accountRule"]))
				errors.Add("text", "Wrong " + ((string)system["accountLabel"]).ToLowerInvariant());
			long wait = operation == "withdraw" ? Operations.SecondsToNextWithdrawal(user) : 0;
			if (wait > 0)
				errors.Add("InputBus", "The next withdrawal can be requested in " + wait + " s");
			if (errors.Count > 0)
			{
				errors.Add("General", "The request was not made");
				return Reply.Ok(new Dictionary<string, object> { { "v", 0L }, { "r", errors } });
			}
			if (operation == "deposit")
			{
				var balance = (Dictionary<string, object>)user.Data["Balance"];
				balance["Available"] = Available(user) + amount;
				Operations.AddOperation(user, Operations.Deposit, amount, "Deposit: " + system["name"]);
			}
			else
				Operations.AddWithdrawal(user, amount, account, Convert.ToInt64(system["method"]), "Withdrawal: " + system["name"]);
			return Reply.Ok(new Dictionary<string, object> { { "v", 1L } });
		}

		/// <summary>
		/// A new captcha: c the picture of its code (PNG), i its crypt, which the form sends back with the code.
		/// </summary>
		Dictionary<string, object> NewCaptcha()
		{
			string code = string.Concat(Enumerable.Range(0, Convert.ToInt32(seed["captchaLength"])).Select(i => (char)('0' + RandomNumberGenerator.GetInt32(10))));
			string crypt = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
			lock (sync)
			{
				captchas.Add(crypt, code);
				LastCaptcha = crypt;
			}
			return new Dictionary<string, object> { { "c", "data:image/png;base64," + Convert.ToBase64String(Png(code)) }, { "i", crypt } };
		}

		/// <summary>
		/// The crypt of the captcha made last: the picture a screen shows now.
		/// </summary>
		public string LastCaptcha { get; private set; }

		/// <summary>
		/// The code of a captcha shown, as a person reads it from the picture (tests read it here).
		/// </summary>
		public string CaptchaCode(string crypt)
		{
			lock (sync)
				return captchas.TryGetValue(crypt, out string code) ? code : null;
		}

		/// <summary>
		/// A captcha answered: right when the code is the one of its crypt. Either way the captcha is used up.
		/// </summary>
		bool CaptchaSolved(string crypt, string code)
		{
			lock (sync)
			{
				string expected;
				if (crypt == null || !captchas.TryGetValue(crypt, out expected))
					return false;
				captchas.Remove(crypt);
				return expected == code;
			}
		}

		/// <summary>
		/// The registration form: e-mail (the login), password, phone, country, captcha.
		/// </summary>
		Dictionary<string, object> RegistrationForm()
		{
			Dictionary<string, object> captcha = NewCaptcha();
			var countries = Section("countries").Select(c => (object)new Dictionary<string, object> { { "Value", c.Key }, { "Text", c.Value } }).ToList();
			var rows = new List<object>
			{
				Row("E-mail", new Dictionary<string, object> { { "Type", "text" }, { "RegularExpression", @"^[^@\s]+@[^@\s]+\.[^@\s]+$" }, { "Placeholder", "name@example.com" } }),
				Row("Password", new Dictionary<string, object> { { "Type", "password" }, { "RegularExpression", "^.{6,}$" }, { "Placeholder", "6 characters or more" } }),
				Row("Phone", new Dictionary<string, object> { { "Type", "phone" }, { "RegularExpression", @"^\+\d{11,12}$" }, { "Placeholder", "+375291234567" } }),
				Row("Country", new Dictionary<string, object> { { "Type", "dropdown" }, { "Options", countries } }),
				Row("Code from the picture", new Dictionary<string, object>
				{
					{ "Type", "captcha" }, { "ImageBase64", captcha["c"] }, { "ReloadUrl", "refreshCapture" },
					{ "FormParameters", new Dictionary<string, object> { { Core.BL.BaseConstants.REQUEST_CRYPT_PARAM, new Dictionary<string, object> { { "Text", captcha["i"] } } } } }
				})
			};
			return Form("Registration", RegistrationPrefix, "submitRegistrationForm", rows);
		}

		/// <summary>
		/// A registration sent: checked field by field (v 0 and the errors, "generalErrors" for the form); a new
		/// user with an empty balance, who can log in at once. v 1 is done.
		/// </summary>
		Reply Register(ApiRequest request)
		{
			Func<string, string> field = name => request.Form(RegistrationPrefix + "[" + name + "]");
			var errors = new Dictionary<string, object>();
			string login = field("text"), password = field("password"), phone = field("phone"), country = field("dropdown");
			if (!Core.CoreUtils.Utils.IsEmailValid(login))
				errors.Add("text", "Wrong e-mail");
			if (password == null || password.Length < 6)
				errors.Add("password", "The password is too short");
			if (phone == null || !Regex.IsMatch(phone, @"^\+\d{11,12}$"))
				errors.Add("phone", "Wrong phone number");
			if (country == null || !Section("countries").ContainsKey(country))
				errors.Add("dropdown", "Choose a country");
			if (!CaptchaSolved(field(Core.BL.BaseConstants.REQUEST_CRYPT_PARAM), field("captcha")))
				errors.Add("captcha", "Wrong code from the picture");
			if (errors.Count == 0)
			{
				long id;
				lock (sync)
					id = ++lastUserId;
				var user = new Dictionary<string, object>
				{
					{ "Login", login }, { "password", password }, { "confirmed", true }, { "ID", id }, { "IdType", 1L }, { "upl", "U" + id },
					{ "MinBetLine", 1.0 }, { "MinBetLive", 2.0 }, { "BlockStatus", 0L }, { "VipRestrict", 0L }, { "OnePos", 0L },
					{ "Balance", new Dictionary<string, object> { { "Credit", 0.0 }, { "Available", 0.0 }, { "CurrentBets", 0.0 }, { "Currency", seed["currency"] }, { "Requested", 0.0 }, { "Bonus", 0.0 } } },
					{ "Paypass", new Dictionary<string, object> { { "Status", "NotCreated" }, { "Message", "" }, { "ResetDate", 0L } } },
					{ "details", new Dictionary<string, object> { { "login", login }, { "email", login }, { "phone", phone }, { "id_country", long.Parse(country) } } },
					{ "settings", new Dictionary<string, object> { { "modify_date", 0L }, { "favorites_sums", new Dictionary<string, object>() }, { "settings", new Dictionary<string, object>() } } },
					{ "notifications", new List<object>() }
				};
				if (!Account.AddUser(user))
					errors.Add("generalErrors", "This e-mail is registered already");
			}
			if (errors.Count > 0)
				return Reply.Ok(new Dictionary<string, object> { { "v", 0L }, { "r", errors } });
			return Reply.Ok(new Dictionary<string, object> { { "v", 1L } });
		}

		/// <summary>
		/// A grey PNG of the code's digits, drawn in a 3x5 dot font, 4 pixels a dot.
		/// </summary>
		static byte[] Png(string code)
		{
			string[] font = { "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
				"111100111001111", "111100111101111", "111001010010010", "111101111101111", "111101111001111" };
			const int dot = 4, cell = 4;
			int width = (code.Length * cell + 1) * dot, height = 7 * dot;
			var raw = new MemoryStream();
			for (int y = 0; y < height; y++)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					int column = x / dot - 1, row = y / dot - 1, digit = column / cell, dx = column % cell;
					bool on = column >= 0 && row >= 0 && row < 5 && digit < code.Length && dx < 3 && font[code[digit] - '0'][row * 3 + dx] == '1';
					raw.WriteByte(on ? (byte)40 : (byte)230);
				}
			}
			var compressed = new MemoryStream();
			using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
				raw.WriteTo(zlib);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", compressed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++)
				head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Skip(4).Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			png.Write(head);
			png.Write(data);
			png.Write(tail);
		}
	}
}
