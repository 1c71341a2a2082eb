/*
 * Wraps each helpdesk API call in a static method that awaits the shared HelpdeskSource, then
 * turns the raw reply dictionary into the matching Core.BL.Managers.HelpdeskManager event-args
 * object. Parsers read the reply only when the transport left args.Error null. Any exception
 * during parsing is logged and replaces args.Error with a Parse CallError, and most parsers also
 * reset their outputs. ParseBaseCallback pulls the optional moved-to-user flag and conference
 * string that several replies share. Message maps are keyed by message id and rebuilt in
 * creation-time order.
 */
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Core.DAL
{
	public partial class HelpdeskManager
	{
		/// <summary>
		/// Created once by the static constructor before any static member runs; every public task
		/// method goes through it, so all calls share one source.
		/// </summary>
		static private HelpdeskManager instance;
		private Core.DL.HelpdeskSource source;

		static HelpdeskManager() {
			instance = new HelpdeskManager();
		}

		/// <summary>
		/// Protected, so outside code cannot create instances; the parser methods rely on the
		/// single instance and its source.
		/// </summary>
		protected HelpdeskManager() {
			source = new Core.DL.HelpdeskSource();
		}

		/// <summary>
		/// Used with the invariant culture in ParseExact, so creationTimestamp must match this
		/// pattern exactly, including the 24-hour clock and zero padding.
		/// </summary>
		private const string TimestampFormat = "yyyy-MM-dd HH:mm:ss";

		/// <summary>
		/// Node name of the helpdesk replies in parse errors.
		/// </summary>
		private const string Context = "helpdesk";

		/// <summary>
		/// Starts messages as an empty dictionary, so a reply without "messages" gives an empty
		/// map, not null. A parse failure gives null plus a Parse error instead.
		/// </summary>
		private Core.BL.Managers.HelpdeskManager.AddMessageCompletedEventArgs ParseAddMessageCallback(ApiCallCompletedEventArgs args) {
			Dictionary<long, HelpdeskMessage> messages = null;
			bool moveToUser = false;
			string user = "";
			if(args.Error == null) {
				try {
					messages = new Dictionary<long, HelpdeskMessage>();
					this.ParseBaseCallback (args, out moveToUser, out user);

					if(BaseParser.HasOptionalAttribute (args.Reply, "messages", typeof(Dictionary<string, object>), Context)) {
						foreach(KeyValuePair<string, object> item in (args.Reply["messages"] as Dictionary<string,object>)) {
							string paramsContext = string.Format("messages.{0}", item.Key);
							long key;
							// Every key of the "messages" object must be a numeric id; a key such
							// as "abc" fails the whole reply.
							if(!long.TryParse(item.Key, out key)) {
								throw new Exception ("Не валидный JSON: expected id of message, got " + item.Key);
							}
							if(!(item.Value is Dictionary<string, object>)) {
								throw new Exception (string.Format("Не валидный JSON: {0} expected to be Dictionary<object>, got {1}", item.Key, item.Value.GetType ()));
							}
							messages.Add(key, this.ParseHelpdeskMessage(item.Value as Dictionary<string, object>, paramsContext));
						}
                        // Rebuilds the map by inserting messages in ascending CreationTimestamp
                        // order and keys it by each message's own Id rather than the JSON key.
                        // ToDictionary throws if two entries carry the same "id", and the catch
                        // below reports that as a parse error.
                        messages = (from t in messages.Values orderby t.CreationTimestamp select t).ToDictionary (t => t.Id);
					}
				}
				catch(Exception ex) {
					Logging.Error(ex.Message);
					messages = null;
					// Overwrites the caller's args.Error, so the returned event args carry the
					// parse failure even though the transport succeeded.
					args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, ex.Message);
				}
			}
			return new Core.BL.Managers.HelpdeskManager.AddMessageCompletedEventArgs(messages, moveToUser, user, args.Error);
		}

		/// <summary>
		/// All five attributes are required and checked before any cast, so a missing or wrongly
		/// typed field fails here and is labelled with paramsContext, e.g. "messages.12".
		/// "username" is optional and is set only when present.
		/// </summary>
		private HelpdeskMessage ParseHelpdeskMessage(Dictionary<string, object> dictionary, string paramsContext) {
			BaseParser.CheckAttribute (dictionary, "id", typeof(long), paramsContext);
			BaseParser.CheckAttribute (dictionary, "type", typeof(long), paramsContext);
			BaseParser.CheckAttribute (dictionary, "text", typeof(string), paramsContext);
			BaseParser.CheckAttribute (dictionary, "creationTimestamp", typeof(string), paramsContext);
			BaseParser.CheckAttribute (dictionary, "operatorId", typeof(long), paramsContext);

			// JSON numbers arrive as boxed long, and a boxed long cannot be unboxed directly to
			// int, so it is unboxed to long first and then narrowed for the enum.
			HelpdeskMessage.StatusEnum status = (HelpdeskMessage.StatusEnum)(int)(long)dictionary ["type"];
			DateTime timestamp = DateTime.ParseExact (Convert.ToString (dictionary ["creationTimestamp"]), HelpdeskManager.TimestampFormat, System.Globalization.CultureInfo.InvariantCulture);

			// The Unix timestamp is derived from the parsed DateTime, so the two time values on
			// the message always describe the same moment.
			HelpdeskMessage message = new HelpdeskMessage ((long)dictionary["id"], status, Convert.ToString (dictionary["text"]) ,timestamp, Core.CoreUtils.Utils.ConvertToUnixTimestamp (timestamp));
			if (BaseParser.HasOptionalAttribute (dictionary, "username", typeof(string), paramsContext)) {
				message.Username = Convert.ToString (dictionary["username"]);
			}
			return message;
		}

		/// <summary>
		/// Same message handling as ParseAddMessageCallback, but it also needs a required "uid". On
		/// failure both messages and user are cleared.
		/// </summary>
		private Core.BL.Managers.HelpdeskManager.ListMessagesCompletedEventArgs ParseListMessagesCallback(ApiCallCompletedEventArgs args) {
			Dictionary<long, HelpdeskMessage> messages = null;
			UserInfo user = null;
			bool moveToUser = false;
			string username = "";
			if(args.Error == null) {
				try {
					this.ParseBaseCallback (args, out moveToUser, out username);
					messages = new Dictionary<long, HelpdeskMessage>();
					BaseParser.CheckAttribute (args.Reply, "uid", typeof(long), Context);
					// "username" is read without a type check. If the key is absent the indexer
					// throws and the reply becomes a parse error. The third UserInfo argument is
					// fixed at -1.
					user = new UserInfo ((long)args.Reply["uid"], Convert.ToString (args.Reply["username"]),-1);

					if(BaseParser.HasOptionalAttribute (args.Reply, "messages", typeof(Dictionary<string, object>), Context)) {
						foreach (KeyValuePair<string, object> item in (args.Reply["messages"] as Dictionary<string,object>)) {
							string paramsContext = string.Format("messages.{0}", item.Key);
							long key;
							if(!long.TryParse(item.Key, out key)) {
								throw new Exception ("Не валидный JSON: expected id of message, got " + item.Key);
							}
							if(!(item.Value is Dictionary<string, object>)) {
								throw new Exception (string.Format("Не валидный JSON: {0} expected to be Dictionary<object>, got {1}", item.Key, item.Value.GetType ()));
							}
							messages.Add(key, this.ParseHelpdeskMessage(item.Value as Dictionary<string, object>, paramsContext));
						}
                        messages = (from t in messages.Values orderby t.CreationTimestamp select t).ToDictionary (t => t.Id);
					}
				}
				catch(Exception ex) {
					Logging.Error(ex.Message);
					messages = null;
					args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, ex.Message);
					user = null;
				}
			}
			return new Core.BL.Managers.HelpdeskManager.ListMessagesCompletedEventArgs(messages, user, moveToUser, username, args.Error);
		}

		/// <summary>
		/// Initialises uid, point and id to -1 so a failed call or parse returns -1 for each.
		/// Unlike the other message parsers, messages stays null when the reply has no "messages"
		/// and keeps reply order without re-sorting.
		/// </summary>
		private Core.BL.Managers.HelpdeskManager.AuthorizeCompletedEventArgs ParseAuthorizeCallback(ApiCallCompletedEventArgs args) {
			long uid = -1;
			long point = -1;
			long id = -1;
			Dictionary<long, HelpdeskMessage> messages = null;
			bool moved = false;
			string username = "";
			if (args.Error == null) {
				try {
					this.ParseBaseCallback (args, out moved, out username);
					BaseParser.CheckAttribute (args.Reply, "uid", typeof(long), Context);
					uid = (long)args.Reply ["uid"];
					BaseParser.CheckAttribute (args.Reply, "point", typeof(long), Context);
					point = (long)args.Reply ["point"];
					BaseParser.CheckAttribute (args.Reply, "id", typeof(long), Context);
					id = (long)args.Reply ["id"];
					if (BaseParser.HasOptionalAttribute (args.Reply, "messages",typeof(Dictionary<string, object>), Context)) {
						messages = new Dictionary<long, HelpdeskMessage> ();
						foreach(KeyValuePair<string, object> item in (args.Reply["messages"] as Dictionary<string,object>)) {
							string paramsContext = string.Format("messages.{0}", item.Key);
							long key;
							if(!long.TryParse(item.Key, out key)) {
								throw new Exception ("Не валидный JSON: expected id of message, got " + item.Key);
							}
							if(!(item.Value is Dictionary<string, object>)) {
								throw new Exception (string.Format("Не валидный JSON: {0} expected to be Dictionary<object>, got {1}", item.Key, item.Value.GetType ()));
							}
							messages.Add(key, this.ParseHelpdeskMessage(item.Value as Dictionary<string, object>, paramsContext));
						}
					}
				} catch(Exception ex) {
					Logging.Error(ex.Message);
					uid = -1;
					point = -1;
					id = -1;
					moved = false;
					args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, ex.Message);
					username = "";
					messages = null;
				}
			}
			// isAuthorized is true only when neither transport nor parsing set an error. The reply
			// id becomes token, uid becomes id, point becomes state, the moved flag becomes banned
			// and the conference string becomes message.
			return new Core.BL.Managers.HelpdeskManager.AuthorizeCompletedEventArgs(isAuthorized: args.Error == null, banned: moved, message: username, messages: messages, token:id, id:uid, state:point, error:args.Error);
		}

		/// <summary>
		/// Both values are optional in every reply and default to false and "". They are assigned
		/// only after both lookups, so a throw here leaves the caller's own defaults in place.
		/// </summary>
		private void ParseBaseCallback(ApiCallCompletedEventArgs args, out bool moveToUser, out string username) {
			bool result = false;
			if(BaseParser.HasOptionalAttribute(args.Reply, "flag_moved_to_user", typeof(bool), Context)) {
				result = (bool)args.Reply ["flag_moved_to_user"];
			}
			moveToUser = result;
			string user = "";
			if(BaseParser.HasOptionalAttribute(args.Reply, "conference", typeof(string), Context)) {
				user = Convert.ToString(args.Reply ["conference"]);
			}
			username = user;

		}

		/// <summary>
		/// "status" is required and becomes isOperatorsAvailable. The groups list is optional, so
		/// Groups is null when absent.
		/// </summary>
		private Core.BL.Managers.HelpdeskManager.CallOperatorsCompletedEventArgs ParseCallOperatorsCallback(ApiCallCompletedEventArgs args) {
			bool moveToUser = false;
			string username = "";
			bool isOnline = false;
			List<HelpdeskMessageGroup> groups = null;
			if (args.Error == null) {
				try {
					this.ParseBaseCallback (args, out moveToUser, out username);
					BaseParser.CheckAttribute (args.Reply, "status", typeof(bool), Context);
					isOnline = (bool)args.Reply ["status"];
					if (BaseParser.HasOptionalAttribute (args.Reply, "groups", typeof(List<object>), Context)) {
						// ParseGroups swallows its own errors and returns null, so a malformed
						// groups list does not turn the call into an error.
						groups = this.ParseGroups (args.Reply ["groups"] as List<object>);
					}
				} catch(Exception ex) {
                    Logging.Error(ex.Message);
					args.Error = new CallError (CallError.ErrorTypes.Parse, 2, args.Url, ex.Message);
                    username = "";
                    isOnline = false;
				}
			}
			return new Core.BL.Managers.HelpdeskManager.CallOperatorsCompletedEventArgs (banned: moveToUser, message: username, isOperatorsAvailable: isOnline, error: args.Error) {
				Groups = groups
			};
		}

		/// <summary>
		/// Each item must be a dictionary holding boxed long "id" and "order" plus "title". A null
		/// or wrong-shaped item throws inside the try and the whole list becomes null. OrderBy is
		/// stable: orders 3, 1, 1 come out as 1, 1, 3, with the two 1s in reply order.
		/// </summary>
		private List<HelpdeskMessageGroup> ParseGroups(List<object> list) {
			try {
				List<HelpdeskMessageGroup> groups = new List<HelpdeskMessageGroup>();
				foreach(object item in list) {
					groups.Add(new HelpdeskMessageGroup((long)(item as Dictionary<string, object>)["id"],(long)(item as Dictionary<string, object>)["order"],Convert.ToString((item as Dictionary<string, object>)["title"])));
				}
				return groups.OrderBy(i => i.Order).ToList();
			}
			catch(Exception ex) {
				Logging.Error(ex.Message);
				return null;
			}
		}

		/// <summary>
		/// "ok" is required and decides isSent. "status" and "login" are optional and default to
		/// false and "". The shared flags are read last, after the reply-specific fields.
		/// </summary>
		private Core.BL.Managers.HelpdeskManager.SendMailCompletedEventArgs ParseSendMailCallback(ApiCallCompletedEventArgs args) {
			string username = "";
			bool moveToUser = false;
			string conference = "";
			bool ok = false;
			bool status = false;
			if(args.Error == null) {
				try {
                    BaseParser.CheckAttribute(args.Reply, "ok", typeof(bool),Context);
					if(BaseParser.HasOptionalAttribute(args.Reply, "status", typeof(bool), Context)) {
						status = (bool)args.Reply["status"];
					}
					if(BaseParser.HasOptionalAttribute(args.Reply, "login", typeof(string), Context)) {
						username = Convert.ToString(args.Reply["login"]);
					}
					ok = (bool)args.Reply["ok"];
					this.ParseBaseCallback(args, out moveToUser, out conference);
				}
				catch(Exception ex) {
					Logging.Error(ex.Message);
					ok = false;
					conference = "";
					args.Error = new CallError(CallError.ErrorTypes.Parse, 2, args.Url, ex.Message);
					status = false;
				}
			}
			// The login string is passed as sendError and the conference string as message.
			return new Core.BL.Managers.HelpdeskManager.SendMailCompletedEventArgs(isSent: ok, isOperatorsAvailable: status, sendError: username, banned:moveToUser, message: conference, error: args.Error);
		}

		private Core.BL.Managers.HelpdeskManager.CloseDialogCompletedEventArgs ParseCloseDialogCallback(ApiCallCompletedEventArgs args) {
			// Reads nothing from the reply; success or failure depends only on the transport
			// error.
			return new Core.BL.Managers.HelpdeskManager.CloseDialogCompletedEventArgs (args.Error);
		}

		/// <summary>
		/// Only the shared moved-to-user flag and conference string are taken from the reply.
		/// </summary>
		private Core.BL.Managers.HelpdeskManager.HistoryRequestCompletedEventArgs ParseHistoryRequestCallback(ApiCallCompletedEventArgs args) {
			bool moveToUser = false;
			string username = "";
			if(args.Error == null) {
				try {
					this.ParseBaseCallback (args, out moveToUser, out username);
				} catch(Exception ex) {
					Logging.Error(ex.Message);
					args.Error = new CallError (CallError.ErrorTypes.Parse, 2, args.Url, ex.Message);
				}
			}
			return new Core.BL.Managers.HelpdeskManager.HistoryRequestCompletedEventArgs(banned: moveToUser, message: username, error: args.Error);
		}

		/// <summary>
		/// Each public task method follows the same two steps: await the source call with the same
		/// arguments, then parse the result on the shared instance. Errors therefore come back
		/// inside the returned event args rather than as thrown exceptions from parsing.
		/// </summary>
		public static async Task<Core.BL.Managers.HelpdeskManager.AddMessageCompletedEventArgs> AddMessageTaskAsync(CancellationToken token, long id,long accessToken, string message, long timestamp, string deviceId, string LangIso3) {
			ApiCallCompletedEventArgs result = await HelpdeskManager.instance.source.AddMessageTask(token: token, id: id, accessToken: accessToken, message: message, timestamp: timestamp, deviceId: deviceId, langIso3: LangIso3);
			return HelpdeskManager.instance.ParseAddMessageCallback (result);
		}

		public static async Task<Core.BL.Managers.HelpdeskManager.ListMessagesCompletedEventArgs> ListMessagesTaskAsync(CancellationToken token, long id, long accessToken, long md, string deviceId, string langIso3) {
			ApiCallCompletedEventArgs result = await HelpdeskManager.instance.source.ListMessagesTask(token: token, id: id, accessToken: accessToken, md: md, deviceId: deviceId, langIso3: langIso3);
			return HelpdeskManager.instance.ParseListMessagesCallback (result);
		}

		/// <summary>
		/// uid is nullable and forwarded unchanged to the source, while group and message are sent
		/// along with the login.
		/// </summary>
		public static async Task<Core.BL.Managers.HelpdeskManager.AuthorizeCompletedEventArgs> AuthorizeTask(CancellationToken token, string login, long? uid, long group, string message, string deviceId, string langIso3) {
			ApiCallCompletedEventArgs result = await HelpdeskManager.instance.source.AuthorizeTask(token: token, login: login, uid: uid, group: group, message: message, deviceId: deviceId, langIso3: langIso3);
			return HelpdeskManager.instance.ParseAuthorizeCallback (result);
		}

		public static async Task<Core.BL.Managers.HelpdeskManager.CallOperatorsCompletedEventArgs> CallOperatorsTask(CancellationToken token, string deviceId, string langIso3) {
					ApiCallCompletedEventArgs result = await HelpdeskManager.instance.source.CallOperatorsTask (token: token, deviceId: deviceId, langIso3: langIso3);
					return HelpdeskManager.instance.ParseCallOperatorsCallback (result);
		}

		/// <summary>
		/// The email, username, group and optional uid are passed straight to the source; only the
		/// reply shape is checked here.
		/// </summary>
		public static async Task<Core.BL.Managers.HelpdeskManager.SendMailCompletedEventArgs> SendMailTask(CancellationToken token, string message, string email, string username, long group, long? uid, string deviceId, string langIso3) {
					ApiCallCompletedEventArgs result = await HelpdeskManager.instance.source.SendMailTask(token: token, message: message, email: email, username: username, group: group, uid: uid, deviceId: deviceId, langIso3: langIso3);
					return HelpdeskManager.instance.ParseSendMailCallback (result);
		}

		public static async Task<Core.BL.Managers.HelpdeskManager.CloseDialogCompletedEventArgs> CloseDialogTaskAsync(CancellationToken token, long id, long accessToken, string deviceId, string LangIso3) {
			ApiCallCompletedEventArgs result = await HelpdeskManager.instance.source.CloseDialogTask(token: token, id: id, accessToken: accessToken, deviceId: deviceId, langIso3: LangIso3);
			return HelpdeskManager.instance.ParseCloseDialogCallback (result);
		}

		public static async Task<Core.BL.Managers.HelpdeskManager.HistoryRequestCompletedEventArgs> HistoryRequestTaskAsync(CancellationToken token, long id, long accessToken, string email, string deviceId, string LangIso3) {
			ApiCallCompletedEventArgs result = await HelpdeskManager.instance.source.HistoryRequestTask(token: token, id: id, accessToken: accessToken, email: email, deviceId: deviceId, langIso3: LangIso3);
			return HelpdeskManager.instance.ParseHistoryRequestCallback (result);
		}
    }
}
