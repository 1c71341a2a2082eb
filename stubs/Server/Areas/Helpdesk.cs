// Stand-in for the betting server: the helpdesk (operators and their groups, chat sign-in, dialogs and their messages,
// history by e-mail, closing a dialog, offline mail, bans of a device). Seed: data/helpdesk.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using Core.BL;

namespace Server.Areas
{
	public sealed class Helpdesk : IArea
	{
		/// <summary>
		/// Error codes: 1 no such dialog (or it was closed), 2 a field missing or wrong, 404 no such group.
		/// </summary>
		const long NoDialog = 1, BadField = 2, NotFound = 404;

		const string TimestampFormat = "yyyy-MM-dd HH:mm:ss";

		sealed class Message
		{
			public long Id;
			public HelpdeskMessage.StatusEnum Type;
			public string Text;
			public DateTime Created;
			public long OperatorId;
			public string Username;
		}

		sealed class Dialog
		{
			public long Uid;
			public long Token;
			public string Login;
			public string DeviceId;
			public long Group;
			public long Point;
			public bool Closed;
			public readonly List<Message> Messages = new List<Message>();
			public readonly List<string> HistorySentTo = new List<string>();
		}

		readonly object sync = new object();
		readonly Dictionary<long, Dialog> dialogs = new Dictionary<long, Dialog>();
		/// <summary>Devices banned from the chat: device id -> the notice they get.</summary>
		readonly Dictionary<string, string> bans = new Dictionary<string, string>();
		/// <summary>Offline mails received: group, name, e-mail, message, account id.</summary>
		readonly List<Dictionary<string, string>> Mails = new List<Dictionary<string, string>>();
		Dictionary<string, object> seed;
		long lastUid, lastMessageId;

		public void Map(Api api)
		{
			seed = api.Seed.Load("helpdesk.json");
			foreach (KeyValuePair<string, object> ban in (Dictionary<string, object>)seed["bans"])
				bans.Add(ban.Key, (string)ban.Value);
			lastUid = Convert.ToInt64(seed["firstUid"]) - 1;

			api.Get("helpdeskCallOperators", request => Locked(() => CallOperators(request.Query("deviceId"))));
			api.Post("helpdeskAuthorize", request => Locked(() => Authorize(request)));
			api.Get("helpdesk", request => WithDialog(request, dialog => List(dialog, request)));
			api.Post("helpdesk", request => WithDialog(request, dialog => Add(dialog, request)));
			api.Post("helpdeskHistoryRequest", request => WithDialog(request, dialog => History(dialog, request.Form("email"))));
			api.Get("helpdeskCloseDialog", request => WithDialog(request, dialog => Close(dialog)));
			api.Post("helpdeskSendMail", request => Locked(() => SendMail(request)));
		}

		bool OperatorsOnline
		{
			get { return (bool)seed["operatorsOnline"]; }
		}

		/// <summary>
		/// The operators go offline or come back (tests reach it through Api.Areas).
		/// </summary>
		public void SetOperatorsOnline(bool online)
		{
			lock (sync)
				seed["operatorsOnline"] = online;
		}

		/// <summary>
		/// The operator writes in an open dialog (tests reach it through Api.Areas).
		/// </summary>
		public void OperatorWrites(long uid, string text)
		{
			lock (sync)
				Post(dialogs[uid], HelpdeskMessage.StatusEnum.OperatorMessage, text, Convert.ToInt64(seed["operatorId"]), (string)seed["operatorName"]);
		}

		/// <summary>
		/// A device's ban lifted, as the helpdesk does (tests reach it through Api.Areas).
		/// </summary>
		public void Unban(string deviceId)
		{
			lock (sync)
				bans.Remove(deviceId ?? "");
		}

		List<Dictionary<string, object>> Groups
		{
			get { return ((List<object>)seed["groups"]).Cast<Dictionary<string, object>>().ToList(); }
		}

		Reply Locked(Func<Reply> call)
		{
			lock (sync)
				return call();
		}

		/// <summary>
		/// A reply with the ban state of the device: flag_moved_to_user is set for a banned device and conference is
		/// its notice.
		/// </summary>
		Dictionary<string, object> Base(string deviceId)
		{
			string notice;
			bool banned = bans.TryGetValue(deviceId ?? "", out notice);
			return new Dictionary<string, object> { { "flag_moved_to_user", banned }, { "conference", banned ? notice : "" } };
		}

		Reply CallOperators(string deviceId)
		{
			Dictionary<string, object> reply = Base(deviceId);
			reply.Add("status", OperatorsOnline);
			reply.Add("groups", Groups.Select(g => new Dictionary<string, object> { { "id", g["id"] }, { "order", g["order"] }, { "title", g["title"] } }).ToList());
			return Reply.Ok(reply);
		}

		/// <summary>
		/// Opens a dialog in a group: uid is the dialog's user, id its session token, point 1 when an operator has taken
		/// it and 0 while it waits. The first message, if given, goes into the dialog. A banned device gets no dialog
		/// (uid, id, point -1) and its notice.
		/// </summary>
		Reply Authorize(ApiRequest request)
		{
			string login = request.Query("login"), deviceId = request.Query("deviceId");
			long group;
			if (string.IsNullOrWhiteSpace(login))
				return Reply.Error(BadField, "Enter your name");
			if (!long.TryParse(request.Query("group"), out group) || !Groups.Any(g => Convert.ToInt64(g["id"]) == group))
				return Reply.Error(NotFound, "No such group: " + request.Query("group"));
			Dictionary<string, object> reply = Base(deviceId);
			if (bans.ContainsKey(deviceId ?? ""))
			{
				reply.Add("uid", -1L);
				reply.Add("id", -1L);
				reply.Add("point", -1L);
				reply.Add("messages", new Dictionary<string, object>());
				return Reply.Ok(reply);
			}
			var dialog = new Dialog
			{
				Uid = ++lastUid, Token = RandomNumberGenerator.GetInt32(1, int.MaxValue), Login = login, DeviceId = deviceId, Group = group,
				Point = OperatorsOnline ? 1 : 0
			};
			dialogs.Add(dialog.Uid, dialog);
			if (!string.IsNullOrWhiteSpace(request.Form("message")))
				Post(dialog, HelpdeskMessage.StatusEnum.UserMessage, request.Form("message"), 0, login);
			if (OperatorsOnline)
				Post(dialog, HelpdeskMessage.StatusEnum.OperatorMessage, (string)seed["greeting"], Convert.ToInt64(seed["operatorId"]), (string)seed["operatorName"]);
			else
				Post(dialog, HelpdeskMessage.StatusEnum.WriteMessageAndWaitForOperator, (string)seed["waitNotice"], 0, null);
			reply.Add("uid", dialog.Uid);
			reply.Add("id", dialog.Token);
			reply.Add("point", dialog.Point);
			reply.Add("messages", Messages(dialog, 0));
			return Reply.Ok(reply);
		}

		/// <summary>
		/// Runs a call of an open dialog: id and token must name one this server opened and has not closed.
		/// </summary>
		Reply WithDialog(ApiRequest request, Func<Dialog, Reply> call)
		{
			lock (sync)
			{
				long uid, token;
				Dialog dialog;
				if (!long.TryParse(request.Query("id"), out uid) || !long.TryParse(request.Query("token"), out token)
					|| !dialogs.TryGetValue(uid, out dialog) || dialog.Token != token || dialog.Closed)
					return Reply.Error(NoDialog, "No such dialog");
				return call(dialog);
			}
		}

		/// <summary>
		/// A message gets the next id and a time after the dialog's last one (a second at least), so that the client's
		/// "messages after this time" (ref-date) never skips one.
		/// </summary>
		void Post(Dialog dialog, HelpdeskMessage.StatusEnum type, string text, long operatorId, string username)
		{
			DateTime now = DateTime.UtcNow;
			now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, DateTimeKind.Utc);
			if (dialog.Messages.Count > 0 && now <= dialog.Messages[dialog.Messages.Count - 1].Created)
				now = dialog.Messages[dialog.Messages.Count - 1].Created.AddSeconds(1);
			dialog.Messages.Add(new Message { Id = ++lastMessageId, Type = type, Text = text, Created = now, OperatorId = operatorId, Username = username });
		}

		/// <summary>
		/// The dialog's messages created after refDate (Unix seconds), by id.
		/// </summary>
		static Dictionary<string, object> Messages(Dialog dialog, long refDate)
		{
			var messages = new Dictionary<string, object>();
			foreach (Message message in dialog.Messages.Where(m => new DateTimeOffset(m.Created).ToUnixTimeSeconds() > refDate))
			{
				var item = new Dictionary<string, object>
				{
					{ "id", message.Id }, { "type", (long)message.Type }, { "text", message.Text },
					{ "creationTimestamp", message.Created.ToString(TimestampFormat, CultureInfo.InvariantCulture) }, { "operatorId", message.OperatorId }
				};
				if (message.Username != null)
					item.Add("username", message.Username);
				messages.Add(message.Id.ToString(CultureInfo.InvariantCulture), item);
			}
			return messages;
		}

		static long RefDate(ApiRequest request)
		{
			long refDate;
			long.TryParse(request.Query("ref-date"), out refDate);
			return refDate;
		}

		Reply List(Dialog dialog, ApiRequest request)
		{
			Dictionary<string, object> reply = Base(dialog.DeviceId);
			reply.Add("uid", dialog.Uid);
			reply.Add("username", dialog.Login);
			reply.Add("messages", Messages(dialog, RefDate(request)));
			return Reply.Ok(reply);
		}

		/// <summary>
		/// Adds the user's message and answers with the messages after ref-date. A message with a word the helpdesk
		/// does not allow bans the device: the message is not kept and the reply carries the notice. A banned device
		/// adds nothing.
		/// </summary>
		Reply Add(Dialog dialog, ApiRequest request)
		{
			string text = request.Form("message");
			if (string.IsNullOrWhiteSpace(text))
				return Reply.Error(BadField, "The message is empty");
			if (!bans.ContainsKey(dialog.DeviceId ?? ""))
			{
				string[] words = text.ToLowerInvariant().Split(new[] { ' ', ',', '.', '!', '?' }, StringSplitOptions.RemoveEmptyEntries);
				if (((List<object>)seed["bannedWords"]).Cast<string>().Any(words.Contains))
					bans[dialog.DeviceId ?? ""] = (string)seed["banNotice"];
				else
					Post(dialog, HelpdeskMessage.StatusEnum.UserMessage, text, 0, dialog.Login);
			}
			Dictionary<string, object> reply = Base(dialog.DeviceId);
			reply.Add("messages", Messages(dialog, RefDate(request)));
			return Reply.Ok(reply);
		}

		Reply History(Dialog dialog, string email)
		{
			if (!Core.CoreUtils.Utils.IsEmailValid(email))
				return Reply.Error(BadField, "Wrong e-mail");
			dialog.HistorySentTo.Add(email);
			return Reply.Ok(Base(dialog.DeviceId));
		}

		Reply Close(Dialog dialog)
		{
			dialog.Closed = true;
			return Reply.Ok(new Dictionary<string, object>());
		}

		/// <summary>
		/// An offline message to the helpdesk: ok when it has an e-mail and a text and the device is not banned;
		/// otherwise login is what is wrong. status tells whether operators are online.
		/// </summary>
		Reply SendMail(ApiRequest request)
		{
			string email = request.Form("email"), message = request.Form("message"), notice;
			string problem = bans.TryGetValue(request.Query("deviceId") ?? "", out notice) ? notice
				: !Core.CoreUtils.Utils.IsEmailValid(email) ? "Wrong e-mail" : string.IsNullOrWhiteSpace(message) ? "The message is empty" : "";
			Dictionary<string, object> reply = Base(request.Query("deviceId"));
			if (problem == "")
				Mails.Add(new Dictionary<string, string>
				{
					{ "group", request.Query("group") }, { "name", request.Form("name") }, { "email", email }, { "message", message }, { "username", request.Form("username") }
				});
			reply.Add("ok", problem == "");
			reply.Add("status", OperatorsOnline);
			reply.Add("login", problem);
			return Reply.Ok(reply);
		}
	}
}
