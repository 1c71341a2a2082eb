using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;
using Core.BL;

namespace Core.DL
{
	/// <summary>
	/// Members that the other pieces of BaseSource call and none of them declares.
	/// </summary>
	public partial class BaseSource
	{
		/// <summary>
		/// URL prefixes of the sources. They are relative: the send loop (ExecuteApiCallAsync) puts a relative URL under
		/// BaseUrl of the server it tries.
		/// </summary>
		protected const string ANDROID_API_REF = "";
		protected const string BaseUrlWithoutLangIso3 = "";
		protected const string SERVER_ADDRESS = "";
		protected const string API_METHODS_DIRECTORY = "";
		protected const string API_BASE_URL = "";

		/// <summary>
		/// Account methods that AuthorizationSource names and no piece declares; {0} is the token, {1} the account's upl.
		/// (API_METHOD_RENEW_TOKEN, _GET_ACCOUNT_DETAILS and _GET_ACCOUNT_DOC_DETAILS carry their {0}/{1} for the same
		/// reason: AuthorizationSource formats the token into them.)
		/// </summary>
		protected static string API_METHOD_GET_REGISTRATION_FORM = "getRegistrationForm";
		protected static string API_METHOD_GET_CHANGE_PIN_FORM = "getChangePinForm?sToken={0}";
		protected static string API_METHOD_SET_ACCOUNT_DETAILS = "setAccountDetails?sToken={0}";
		protected static string API_METHOD_UPLOAD_ACCOUNT_DOC_DETAILS = "uploadAccountDocumentsDetails?sToken={0}&upl={1}";

		/// <summary>
		/// Query of the scores requests (ScoresSource): without the details of the events, and for the scores of a date
		/// the date ({0}, written with TEXT_DATE_FORMAT); the live scores leave {0} as it is.
		/// </summary>
		protected const string API_METHOD_PARAMS_OMIT_DETAILS = "?omit_details=1&date={0}";
		protected const string TEXT_DATE_FORMAT = "yyyy-MM-dd";

		/// <summary>
		/// Address of the server check that PingServer asks; {TRIES} is replaced by the server's host:port.
		/// </summary>
		protected static readonly string API_METHOD_PING_HOST = SERVER_CHECK_URL.Replace(SERVER_IP_TAG, "{TRIES}");

		/// <summary>
		/// Re-entry guard of BackupServerPings: false while a refresh of the server lists runs.
		/// </summary>
		static bool CanUpdateSources = true;

		/// <summary>
		/// Failed WebSocket connections since the last one that opened; each failure moves to the next WebSocket server.
		/// </summary>
		static int failuredWebsocketConnectionsCount;

		static string _isTerm;

		/// <summary>
		/// The HTTP client; made again on first use after ResetHttpClient.
		/// </summary>
		static HttpClient HttpClientInstance
		{
			get
			{
				lock (locker_instance)
				{
					if (_httpClient == null)
						CreateHttpClient();
					return _httpClient;
				}
			}
		}

		/// <summary>
		/// Drops the HTTP client, so that the next request makes one with the current proxy.
		/// </summary>
		static void ResetHttpClient()
		{
			lock (locker_instance)
			{
				_httpClient = null;
			}
		}

		/// <summary>
		/// The segment header goes with every request, so a new active segment is set on the client.
		/// </summary>
		void OnActiveSegmentChanged(Segment segment)
		{
			lock (locker_instance)
			{
				if (_httpClient != null)
					_configureSegmentHeader(_httpClient);
			}
		}

		/// <summary>
		/// Starts the check that polls the API while it answers 566 (Ping); Ping releases semaphoreSlim when it ends.
		/// </summary>
		void StartApiCheck()
		{
			Task.Run(() => Ping());
		}

		/// <summary>
		/// A socket closed without CloseWebSocket (which detaches this handler first): its listeners learn of it.
		/// </summary>
		private static void ws_Closed(object sender, EventArgs e)
		{
			WebSocketType type = getWebSocketType(sender);
			if (type != WebSocketType.Unknown)
				WebSocketConnectionLostEvent?.Invoke(sender, type);
		}

		/// <summary>
		/// Elapsed handler of timer (45 s); the timer is attached in the static constructor and started nowhere.
		/// </summary>
		static void OnTimedEvent(object sender, ElapsedEventArgs e)
		{
		}

		/// <summary>
		/// Elapsed handler of timerGetServerTime (5 s); the timer is attached in the static constructor and started nowhere.
		/// </summary>
		static void BaseSource_timerGetServerTime(object sender, ElapsedEventArgs e)
		{
		}
	}
}
