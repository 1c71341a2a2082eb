/*
 * Keeps one helpdesk chat session's client-side state in static fields and wraps the calls of
 * Core.DAL.HelpdeskManager around it. AuthorizeTaskAsync has to succeed first: it stores the user
 * id and session token that the add, list, history and close calls send, and that IsAuthorized
 * checks before any of them reach the network. Every successful reply that carries messages goes
 * through AddReplyMessages, which merges new ones into Messages, advances the newest timestamp and
 * raises MessagesChanged. Most replies then pass through UpdateBannedState, which raises
 * BannedStateChangedChanged only when the ban flag flips. CloseDialogTaskAsync clears the local
 * session before it contacts the server, and the nested classes carry each call's result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using Core.DAL;
using Core.DL;

namespace Core.BL.Managers
{
    public static class HelpdeskManager
    {
        private const bool DebugMode = false;
        /// <summary>
        /// Token from the last successful authorization, sent with every user-scoped call;
        /// ResetState leaves it in place, so only the next successful AuthorizeTaskAsync replaces
        /// it.
        /// </summary>
        private static long sessionToken;
        /// <summary>
        /// Holds the authorized user; an Id above 1 is what IsAuthorized accepts, and ResetState
        /// puts -1 here.
        /// </summary>
        private static UserInfo userInfo;
        /// <summary>
        /// Last ban flag taken from a successful reply; it starts false and ResetState does not
        /// clear it.
        /// </summary>
        private static bool isBanned;
        private static string bannedMessage;
        /// <summary>
        /// Newest CreationTimestamp merged so far, sent as a lower bound on add and list calls;
        /// ResetState sets it back to 0.
        /// </summary>
        private static long lastMessageTimestamp;
        /// <summary>
        /// Public and set from outside; passed unchanged to every DAL call, including the ones that
        /// need no authorization.
        /// </summary>
        public static string deviceId;
        /// <summary>
        /// ResetState swaps in a new collection rather than clearing this one, so handlers attached
        /// to the old collection's CollectionChanged see no later additions.
        /// </summary>
        private static ObservableCollection<HelpdeskMessage> messages;
        /// <summary>
        /// Assigned only by CallOperatorsTaskAsync and null until that call has run once.
        /// </summary>
        private static List<HelpdeskMessageGroup> groups;
        /// <summary>
        /// The static constructor starts this as a no-op delegate; outside code cannot remove that
        /// no-op, so the field never becomes null and can be invoked without a check.
        /// </summary>
        private static MessagesChangedHandler messagesChanged;

        public static ObservableCollection<HelpdeskMessage> Messages
        {
            get
            {
                return messages;
            }
            set
            {
                messages = value;
            }
        }

        public static List<HelpdeskMessageGroup> Groups
        {
            get
            {
                return groups;
            }
            set
            {
                groups = value;
            }
        }

        public static event MessagesChangedHandler MessagesChanged
        {
            // Lock-free subscribe: take a snapshot, build the combined delegate, and store it only
            // if the field still equals the snapshot, otherwise retry with the value another
            // thread wrote.
            add
            {
                MessagesChangedHandler messagesChangedHandler;
                MessagesChangedHandler actualMessagesChangedHandler = messagesChanged;
                do
                {
                    messagesChangedHandler = actualMessagesChangedHandler;
                    // CompareExchange returns the field's value before the call; when that equals
                    // the snapshot, the swap took effect and the loop ends.
                    actualMessagesChangedHandler = Interlocked.CompareExchange<MessagesChangedHandler>(ref messagesChanged, (MessagesChangedHandler)Delegate.Combine(messagesChangedHandler, value), messagesChangedHandler);
                }
                while (actualMessagesChangedHandler != messagesChangedHandler);
            }
            remove
            {
                MessagesChangedHandler messagesChangedHandler;
                MessagesChangedHandler actualMessagesChangedHandler = messagesChanged;
                do
                {
                    messagesChangedHandler = actualMessagesChangedHandler;
                    actualMessagesChangedHandler = Interlocked.CompareExchange<MessagesChangedHandler>(ref messagesChanged, (MessagesChangedHandler)Delegate.Remove(messagesChangedHandler, value), messagesChangedHandler);
                }
                while (actualMessagesChangedHandler != messagesChangedHandler);
            }
        }

        /// <summary>
        /// Also starts as a no-op delegate, so UpdateBannedState can invoke it without a null
        /// check.
        /// </summary>
        private static BannedStateChangedHandler bannedStateChanged;
        /// <summary>
        /// Uses the same compare-exchange loop as MessagesChanged; handlers receive the new flag
        /// and the stored message.
        /// </summary>
        public static event BannedStateChangedHandler BannedStateChangedChanged
        {
            add
            {
                BannedStateChangedHandler bannedStateChangedHandler;
                BannedStateChangedHandler actualBannedStateChangedHandler = bannedStateChanged;
                do
                {
                    bannedStateChangedHandler = actualBannedStateChangedHandler;
                    actualBannedStateChangedHandler = Interlocked.CompareExchange<BannedStateChangedHandler>(ref bannedStateChanged, (BannedStateChangedHandler)Delegate.Combine(bannedStateChangedHandler, value), bannedStateChangedHandler);
                }
                while (actualBannedStateChangedHandler != bannedStateChangedHandler);
            }
            remove
            {
                BannedStateChangedHandler bannedStateChangedHandler;
                BannedStateChangedHandler actualBannedStateChangedHandler = bannedStateChanged;
                do
                {
                    bannedStateChangedHandler = actualBannedStateChangedHandler;
                    actualBannedStateChangedHandler = Interlocked.CompareExchange<BannedStateChangedHandler>(ref bannedStateChanged, (BannedStateChangedHandler)Delegate.Remove(bannedStateChangedHandler, value), bannedStateChangedHandler);
                }
                while (actualBannedStateChangedHandler != bannedStateChangedHandler);
            }
        }

        public static UserInfo UserInfo
        {
            get
            {
                return userInfo;
            }
        }
        /// <summary>
        /// Signs out locally: the -1 id makes IsAuthorized false, the message list starts empty and
        /// the timestamp drops to 0, while the session token, ban state and Groups stay as they
        /// were.
        /// </summary>
        private static void ResetState()
        {
            userInfo = new UserInfo(-1L, "", -1L);
            Messages = new ObservableCollection<HelpdeskMessage>();
            lastMessageTimestamp = 0L;
        }
        /// <summary>
        /// Installs the no-op handlers and sets up an unauthorized, unbanned state.
        /// </summary>
        static HelpdeskManager()
        {
            messagesChanged = new MessagesChangedHandler(() => { });
            ResetState();
            isBanned = false;
            bannedMessage = "";
            bannedStateChanged = new BannedStateChangedHandler((banned, text) => { });
        }
        /// <summary>
        /// Only ids of 2 and above count, so the reset value -1 and ids 0 and 1 all read as signed
        /// out.
        /// </summary>
        public static bool IsAuthorized()
        {
            return userInfo.Id > 1;
        }
        public static bool IsBanned()
        {
            return isBanned;
        }
        public static string BannedMessage()
        {
            return bannedMessage;
        }
        /// <summary>
        /// Failed replies change nothing. A successful reply always overwrites the stored message,
        /// but the event fires only on a transition, for example false to true, and not when a
        /// banned user is reported banned again.
        /// </summary>
        private static void UpdateBannedState(CommonHelpdeskOperationCompletedEventArgs a)
        {
            if (a.Error != null)
            {
                return;
            }
            bannedMessage = a.BannedMessage;
            if (isBanned != a.IsUserBanned)
            {
                isBanned = a.IsUserBanned;
                bannedStateChanged(isBanned, bannedMessage);
            }
        }
        /// <summary>
        /// When not authorized, returns a BL CallError at once without a network call. It sends
        /// lastMessageTimestamp so the reply can bring other new messages too, and merges before
        /// updating ban state, so MessagesChanged fires before BannedStateChangedChanged.
        /// </summary>
        public static async Task<AddMessageCompletedEventArgs> AddMessageTaskAsync(CancellationToken token, string message, string LangIso3)
        {

            if (!HelpdeskManager.IsAuthorized())
            {
                return new AddMessageCompletedEventArgs(null, false, "", new CallError(CallError.ErrorTypes.BL, 0L, null, null, null, null));
            }
            AddMessageCompletedEventArgs addMessageCompletedEventArg = await Core.DAL.HelpdeskManager.AddMessageTaskAsync(token, HelpdeskManager.userInfo.Id, HelpdeskManager.sessionToken, message, HelpdeskManager.lastMessageTimestamp, HelpdeskManager.deviceId, LangIso3);
            if (addMessageCompletedEventArg.Error == null)
            {
                HelpdeskManager.AddReplyMessages(addMessageCompletedEventArg.Messages);
            }
            HelpdeskManager.UpdateBannedState(addMessageCompletedEventArg);
            return addMessageCompletedEventArg;
        }

        /// <summary>
        /// Adds a reply's messages to Messages and announces them. Keeps the newest creation time
        /// seen so far (with a stored 100 and replies at 90 and 120, it becomes 120), which is sent
        /// back on the next request as the lower bound. Skips any message whose id is already in
        /// the list, so replies that overlap earlier ones add no duplicates; each check scans the
        /// whole list. MessagesChanged fires when the reply held any messages, even if all of them
        /// were duplicates that were skipped.
        /// </summary>
        static void AddReplyMessages(Dictionary<long, HelpdeskMessage> replyMessages)
        {
            // The reply dictionary has to be non-null, since reading Values on null throws;
            // callers invoke this only when Error is null.
            foreach (HelpdeskMessage current in replyMessages.Values)
            {
                if (current.CreationTimestamp > HelpdeskManager.lastMessageTimestamp)
                {
                    HelpdeskManager.lastMessageTimestamp = current.CreationTimestamp;
                }
                if (HelpdeskManager.Messages.Where((HelpdeskMessage a) => a.Id == current.Id).FirstOrDefault<HelpdeskMessage>() == null)
                {
                    HelpdeskManager.Messages.Add(current);
                }
            }
            if (replyMessages.Count > 0)
            {
                HelpdeskManager.messagesChanged();
            }
        }

        /// <summary>
        /// Polling call with the same guard and merge as AddMessageTaskAsync; the Userinfo in the
        /// reply is not copied into the stored userInfo.
        /// </summary>
        public static async Task<ListMessagesCompletedEventArgs> ListMessagesTaskAsync(CancellationToken token, string LangIso3)
        {

            if (!HelpdeskManager.IsAuthorized())
            {
                return new ListMessagesCompletedEventArgs(null, null, false, "", new CallError(CallError.ErrorTypes.BL, 0L, null, null, null, null));
            }
            ListMessagesCompletedEventArgs listMessagesCompletedEventArg = await Core.DAL.HelpdeskManager.ListMessagesTaskAsync(token, HelpdeskManager.userInfo.Id, HelpdeskManager.sessionToken, HelpdeskManager.lastMessageTimestamp, HelpdeskManager.deviceId, LangIso3);
            if (listMessagesCompletedEventArg.Error == null)
            {
                HelpdeskManager.AddReplyMessages(listMessagesCompletedEventArg.Messages);
            }
            HelpdeskManager.UpdateBannedState(listMessagesCompletedEventArg);
            return listMessagesCompletedEventArg;
        }

        /// <summary>
        /// Needs no prior authorization. On success it replaces the user and token with the
        /// server's values and merges the reply into the existing Messages without clearing them,
        /// so a second authorization without closing keeps earlier messages. Success is judged only
        /// by Error; the result's IsAuthorized flag is not read here.
        /// </summary>
        public static async Task<AuthorizeCompletedEventArgs> AuthorizeTaskAsync(CancellationToken token, string login, long? uid, long group, string message, string LangIso3)
        {
            AuthorizeCompletedEventArgs authorizeCompletedEventArg = await Core.DAL.HelpdeskManager.AuthorizeTask(token, login, uid, group, message, HelpdeskManager.deviceId, LangIso3);
            if (authorizeCompletedEventArg.Error == null)
            {
                HelpdeskManager.userInfo = new UserInfo(authorizeCompletedEventArg.Id, login, authorizeCompletedEventArg.State);
                HelpdeskManager.sessionToken = authorizeCompletedEventArg.Token;
                HelpdeskManager.AddReplyMessages(authorizeCompletedEventArg.Messages);
            }
            HelpdeskManager.UpdateBannedState(authorizeCompletedEventArg);
            return authorizeCompletedEventArg;
        }

        public static async Task<CloseDialogCompletedEventArgs> CloseDialogTaskAsync(CancellationToken token, string LangIso3)
        {
            long id;
            long sessionToken;
            if (!HelpdeskManager.IsAuthorized())
            {
                return new CloseDialogCompletedEventArgs(new CallError(CallError.ErrorTypes.BL, 0L, null, null, null, null));
            }
            // The id and token are copied before ResetState overwrites userInfo; the request still
            // needs them.
            id = HelpdeskManager.userInfo.Id;
            sessionToken = HelpdeskManager.sessionToken;
            // Local state is cleared before awaiting the server, so the client is signed out even
            // if the close call fails or is cancelled.
            HelpdeskManager.ResetState();
            CloseDialogCompletedEventArgs closeDialogCompletedEventArg = await Core.DAL.HelpdeskManager.CloseDialogTaskAsync(token, id, sessionToken, HelpdeskManager.deviceId, LangIso3);
            // Ban state is not updated, because this result type carries no ban fields.
            return closeDialogCompletedEventArg;
        }

        /// <summary>
        /// Same guard as the other session calls; the reply carries no messages, so only the ban
        /// state is refreshed.
        /// </summary>
        public static async Task<HistoryRequestCompletedEventArgs> HistoryRequestTaskAsync(CancellationToken token, string email, string LangIso3)
        {

            if (!HelpdeskManager.IsAuthorized())
            {
                return new HistoryRequestCompletedEventArgs(false, "", new CallError(CallError.ErrorTypes.BL, 0L, null, null, null, null));
            }
            HistoryRequestCompletedEventArgs historyRequestCompletedEventArg = await Core.DAL.HelpdeskManager.HistoryRequestTaskAsync(token, HelpdeskManager.userInfo.Id, HelpdeskManager.sessionToken, email, HelpdeskManager.deviceId, LangIso3);
            HelpdeskManager.UpdateBannedState(historyRequestCompletedEventArg);
            return historyRequestCompletedEventArg;
        }

        /// <summary>
        /// Needs no authorization. Groups is overwritten with the reply's list even when the call
        /// failed.
        /// </summary>
        public static async Task<CallOperatorsCompletedEventArgs> CallOperatorsTaskAsync(CancellationToken token, string LangIso3)
        {

            CallOperatorsCompletedEventArgs callOperatorsCompletedEventArg = await Core.DAL.HelpdeskManager.CallOperatorsTask(token, HelpdeskManager.deviceId, LangIso3);
            HelpdeskManager.Groups = callOperatorsCompletedEventArg.Groups;
            HelpdeskManager.UpdateBannedState(callOperatorsCompletedEventArg);
            return callOperatorsCompletedEventArg;
        }

        /// <summary>
        /// Needs no authorization and changes no session state beyond the ban flag and message.
        /// </summary>
        public static async Task<SendMailCompletedEventArgs> SendMailTaskAsync(CancellationToken token, string message, string email, string username, long group, long? uid, string LangIso3)
        {

            SendMailCompletedEventArgs sendMailCompletedEventArg = await Core.DAL.HelpdeskManager.SendMailTask(token, message, email, username, group, uid, HelpdeskManager.deviceId, LangIso3);
            HelpdeskManager.UpdateBannedState(sendMailCompletedEventArg);
            return sendMailCompletedEventArg;
        }

        /// <summary>
        /// Base for every result that reports ban status, which UpdateBannedState reads on success.
        /// </summary>
        public class CommonHelpdeskOperationCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public string BannedMessage;

            public bool IsUserBanned;

            public CommonHelpdeskOperationCompletedEventArgs(bool banned, string message, CallError error) : base(error)
            {
                this.BannedMessage = message;
                this.IsUserBanned = banned;
            }
        }

        /// <summary>
        /// Only Values is read by AddReplyMessages; this class does not use the dictionary keys.
        /// </summary>
        public class MessagesContainingCompletedEventArgs : HelpdeskManager.CommonHelpdeskOperationCompletedEventArgs
        {
            public Dictionary<long, HelpdeskMessage> Messages;

            public MessagesContainingCompletedEventArgs(Dictionary<long, HelpdeskMessage> messages, bool banned, string message, CallError error) : base(banned, message, error)
            {
                this.Messages = messages;
            }
        }

        public class AddMessageCompletedEventArgs : HelpdeskManager.MessagesContainingCompletedEventArgs
        {
            public AddMessageCompletedEventArgs(Dictionary<long, HelpdeskMessage> messages, bool banned, string message, CallError error) : base(messages, banned, message, error)
            {
            }
        }

        /// <summary>
        /// Userinfo is returned to the caller but never applied to the manager's state.
        /// </summary>
        public class ListMessagesCompletedEventArgs : HelpdeskManager.MessagesContainingCompletedEventArgs
        {
            public UserInfo Userinfo;

            public ListMessagesCompletedEventArgs(Dictionary<long, HelpdeskMessage> messages, UserInfo userinfo, bool banned, string message, CallError error) : base(messages, banned, message, error)
            {
                this.Userinfo = userinfo;
            }
        }

        /// <summary>
        /// On success Id and State build the new UserInfo, and Id has to be above 1 for later calls
        /// to pass IsAuthorized; Token becomes the session token.
        /// </summary>
        public class AuthorizeCompletedEventArgs : HelpdeskManager.MessagesContainingCompletedEventArgs
        {
            public bool IsAuthorized;

            public long Id;

            public long Token;

            public long State;

            public AuthorizeCompletedEventArgs(bool isAuthorized, long id, long token, long state, Dictionary<long, HelpdeskMessage> messages, bool banned, string message, CallError error) : base(messages, banned, message, error)
            {
                this.IsAuthorized = isAuthorized;
                this.Token = token;
                this.State = state;
                this.Id = id;
            }
        }

        /// <summary>
        /// Carries only an error and no ban fields, so UpdateBannedState cannot accept it.
        /// </summary>
        public class CloseDialogCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public CloseDialogCompletedEventArgs(CallError error) : base(error)
            {
            }
        }

        public class HistoryRequestCompletedEventArgs : HelpdeskManager.CommonHelpdeskOperationCompletedEventArgs
        {
            public HistoryRequestCompletedEventArgs(bool banned, string message, CallError error) : base(banned, message, error)
            {
            }
        }

        /// <summary>
        /// The constructor does not set Groups, so it stays null unless it is assigned after
        /// construction; CallOperatorsTaskAsync copies it into the manager's Groups.
        /// </summary>
        public class CallOperatorsCompletedEventArgs : HelpdeskManager.CommonHelpdeskOperationCompletedEventArgs
        {
            public bool IsOperatorsAvailable;

            public List<HelpdeskMessageGroup> Groups;

            public CallOperatorsCompletedEventArgs(bool isOperatorsAvailable, bool banned, string message, CallError error) : base(banned, message, error)
            {
                this.IsOperatorsAvailable = isOperatorsAvailable;
            }
        }

        /// <summary>
        /// IsSent and SendError report the mail outcome separately from the transport-level
        /// CallError.
        /// </summary>
        public class SendMailCompletedEventArgs : HelpdeskManager.CommonHelpdeskOperationCompletedEventArgs
        {
            public bool IsSent;

            public string SendError;

            public bool IsOperatorsAvailable;

            public SendMailCompletedEventArgs(bool isSent, bool isOperatorsAvailable, string sendError, bool banned, string message, CallError error) : base(banned, message, error)
            {
                this.IsSent = isSent;
                this.SendError = sendError;
                this.IsOperatorsAvailable = isOperatorsAvailable;
            }
        }

        /// <summary>
        /// Signature of BannedStateChangedChanged handlers, called with the new flag and the stored
        /// message.
        /// </summary>
        public delegate void BannedStateChangedHandler(bool isBanned, string bannedMessage);

        /// <summary>
        /// Signature of MessagesChanged handlers; no arguments, so handlers read Messages
        /// themselves.
        /// </summary>
        public delegate void MessagesChangedHandler();
    }
}
