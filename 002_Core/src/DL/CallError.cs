namespace Core.DL
{
    using System;

    using Core.BL;

    [Serializable]
    public class CallError
    {
        public enum ErrorTypes : int
        {
            Unknown = 0,
            Network = 1,
            Parse = 2,
            API = 3,
            BL = 4,
            Cardreader = 5,
            TerminalServer = 6,
            Translation = 7,
            /// <summary>
            /// Errors the server reports in its reply (CheckResponse makes them API errors); the BL and the app
            /// name this kind FromService, Server or User.
            /// </summary>
            FromService = API,
            Server = API,
            User = API,
            /// <summary>
            /// The names the app gives the kinds: the server's errors (ApiError, GeneralServerError, Service,
            /// KeyExpired), the app's own (App, Critical), the transport's (Internal; Http, which the send loop
            /// reports as Network with code 4), unreadable replies (Message) and the rest (Private, InternalError).
            /// </summary>
            ApiError = API,
            GeneralServerError = API,
            Service = API,
            KeyExpired = API,
            App = BL,
            Critical = BL,
            Internal = Network,
            Http = Network,
            Message = Parse,
            Private = Unknown,
            InternalError = Unknown
        }

        /// <summary>
        /// Codes that parsers give their own errors.
        /// </summary>
        public static class ServerErrorCodes
        {
            public const long StatusOk = 0;
        }

        /// <summary>
        /// Codes of the errors that BL and the parsers give: a reply not read (2), a section the active segment
        /// doesn't allow (6), no session (0), a wait that ended before the result was known (7). The pieces name
        /// some of them twice.
        /// </summary>
        public static class ErrorCodes
        {
            public const long Parsing = 2, ParseFailed = Parsing;
            public const long UserNotAuthorized = 0, BLNotAutorized = UserNotAuthorized;
            public const long SectionIsNotAllowed = 6, BLRestrictedByERPSegment = SectionIsNotAllowed;
            public const long TimeOut = 7;
        }

        public long Code { get; set; }

        public string Message { get; set; }

        public ErrorTypes ErrorType { get; set; }

        public string ErrorReport { get; set; }

        /// <summary>
        /// The exception behind the error, where one is kept; none of the constructors sets it.
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// ErrorReport is filled only when a URL is given; the exceptions below skip logging and
        /// user notification.
        /// </summary>
        public CallError(ErrorTypes etType, long iCode = 0, string Url = null, string sMessage = null, string tcua = null, string tch = null)
        {
            Code = iCode;

            Message = sMessage;

            ErrorType = etType;

            if (!string.IsNullOrEmpty(Url))
                ErrorReport = string.Format("{0}-{1}", Url, this);

            // Явные исключения
            if (ErrorType == ErrorTypes.API && Code == 566) // Неактуальный датасорс
                return;
            if (ErrorType == ErrorTypes.BL && Code == 5) // отмена операции
                return;
            if (ErrorType == ErrorTypes.API && Code == 2) // нет сети
                return;

            ProcessNotification(Url, Message);
        }

        /// <summary>
        /// An error the app raises where it happened (context, in place of a URL) with its description.
        /// </summary>
        public CallError(ErrorTypes etType, string context, string description)
            : this(etType, 0, context, description)
        {
        }

        /// <summary>
        /// An empty or null message is dropped, so nothing is logged or queued for the user.
        /// </summary>
        public static void ProcessNotification(string Url, string Message)
        {
            if (string.IsNullOrEmpty(Message))
                return;

            Logging.Error(Message);
            BaseApiCallCompletedEventArgs.AddNotifications(new[] { new PayloadErrorReport(Url, Message) });
        }

        public static event EventHandler ProcessNotificationEvent = delegate { };

        /// <summary>
        /// Messageless errors render as type and code only, for example "API-566".
        /// </summary>
        public override string ToString()
        {
            if (Message != null)
                return string.Format("{0}-{1}. {2}", ErrorType, Code, Message);
            else
                return string.Format("{0}-{1}", ErrorType, Code);
        }
    }
}
