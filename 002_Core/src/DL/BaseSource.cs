/*
 * Holds the shared static state of one source object: server, websocket and source address lists,
 * a proxy, HTTP and websocket handles, timers and event fields, plus availability hooks that
 * derived sources can override. The address setters check every entry before storing anything, and
 * the two server-list setters shuffle through ShuffleIps and set their index back to 0 under
 * _serverIndexLock, so a new list and its index start over together. The proxy setter resets the
 * HTTP client before storing the new proxy, both under _proxyLock. GetInstance returns whatever
 * has been stored through the protected _me property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Net.Http;
using System.Linq;
using System.Net;
using System.Timers;
using Core.CoreUtils;
using WebSocket4Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.ExceptionServices;

namespace Core.DL
{
	public partial class BaseSource
	{
		/// <summary>
		/// instance of class
		/// </summary>
		private static BaseSource _instance;

		/// <summary>
		/// The same path that SERVER_CHECK_URL ends with; the full URL keeps the SERVER_IP_TAG
		/// placeholder where a host would be.
		/// </summary>
		private const string SERVER_CHECK_PATH = "/_server_check";

		/// <summary>
		/// default number format
		/// </summary>
		public static readonly System.Globalization.NumberFormatInfo DOUBLE_FORMAT= new System.Globalization.NumberFormatInfo(){ NumberDecimalSeparator=".", NumberGroupSeparator=" "};

		private static readonly string _configValue1;
		private static readonly string _configValue2;
		private static readonly string _configValue3;

		public const int SourcesCheckInterval = 900000;

		private static ModalUserMessageEventHandler _modalUserMessageEvent;

		/// <summary>A source takes requests until LockAvailable locks it; each request ended opens it again.</summary>
		protected bool IsAvailable = true;



		private const int MAX_ATTEMPTS = 3;

		/// <summary>
		/// Used only by the WebProxy setter, so the client reset and the new proxy value happen
		/// together with no other setter in between.
		/// </summary>
		private static readonly object _proxyLock = new object();
		private static System.Threading.SemaphoreSlim _sourcesSemaphore;
		private static int _coreServerIndex;
		private static int _coreWebsocketServerIndex;
		/// <summary>
		/// Guards both _coreServerIndex and _coreWebsocketServerIndex when the list setters reset
		/// them.
		/// </summary>
		private static object _serverIndexLock = new object();
		private static CoreWebsocketServer _currentWebsocketServer;
		private static object _websocketLock = new object();
		private static int _websocketIndex;
		private static bool _sourcesChecked;

		/// <summary>
		/// BASE_URL and SERVER_CHECK_URL below contain this exact tag text in their host position.
		/// </summary>
		public const string SERVER_IP_TAG = "<SERVER_IP>";
		public const string BASE_URL = "https://<SERVER_IP>/api/v1";
		internal const string SERVER_CHECK_URL = "https://<SERVER_IP>/api/v1/_server_check";

		private static System.Net.WebProxy _webProxy;
		private static string _textValue1;
		private static string _textValue2;
		private static string _textValue3;

		public static Core.CoreUtils.DataCipher configCihper;

		public static bool CanUseWebSocket;

		private static string _textValue4;
		private static System.EventHandler _eventHandler1;
		private static System.EventHandler _eventHandler2;
		private static System.EventHandler _eventHandler3;
		private static System.EventHandler _eventHandler4;
		private static BaseSource.WebSocketMessageReceivedEventHandler _webSocketMessageReceived;
		private static BaseSource.WebSocketEventHandler _webSocketEvent1;
		private static BaseSource.WebSocketEventHandler _webSocketEvent2;
		private static System.Net.Http.HttpClient _httpClient;
		private static System.Net.Http.HttpClientHandler _httpClientHandler;
		private static string _textValue5;
		private static System.EventHandler<BaseSource.CudEventArgs> _cudEvent;
		private static bool _flag;
		private static System.Threading.SemaphoreSlim _httpSemaphore;
		private static string _textValue6;
		/// <summary>
		/// Both intervals are in seconds and are multiplied by 1000 for System.Timers.Timer, which
		/// takes milliseconds: 40 s gives 40000 ms for _timer1 and 5 s gives 5000 ms for _timer2.
		/// Creating a System.Timers.Timer does not start it.
		/// </summary>
		private const long SHORT_INTERVAL = 5L;
		private const long LONG_INTERVAL = 40L;
		private static System.Timers.Timer _timer1 = new System.Timers.Timer(LONG_INTERVAL * 1000);
		private static System.Timers.Timer _timer2 = new System.Timers.Timer(SHORT_INTERVAL * 1000);

		public static WebSocket4Net.WebSocket LanleZaWebSocketInstance;
		public static WebSocket4Net.WebSocket LineBetsWebSocketInstance;
		public static WebSocket4Net.WebSocket LiveScoresWebSocketInstance;

		private static Dictionary<WebSocketType, long> _webSocketTimes;
		private static bool _webSocketFlag1;
		private static bool _webSocketFlag2;
		private static bool _webSocketFlag3;
		private static Dictionary<WebSocketType, string> _webSocketTexts;
		private static System.Threading.SemaphoreSlim _webSocketSemaphore;
		private static System.Threading.CancellationTokenSource _webSocketCancellation;
		private static long _webSocketCounter;
		private static object _webSocketStateLock = new object();

		public static bool LanleZaWsMessageReceived;
		public static bool LiveScoresWsMessageReceived;
		public static bool LineBetsWsMessageReceived;

		private static System.EventHandler _eventHandler5;

		public static bool TransactionFlow;

		private static List<string> _coreSources;
		private static List<CoreServer> _coreServers;
		private static List<CoreWebsocketServer> _coreWebsocketServers;

		private const string EMPTY_TEXT_1 = null;
		private const string EMPTY_TEXT_2 = null;


		/// <summary>
		///  Returns the only instance of the class
		/// </summary>
		/// <returns>Instance of class</returns>
		public static BaseSource GetInstance()
		{
			// Returns null until code with access to the protected _me setter stores an instance,
			// because no instance is created here.
			BaseSource result = _me;
			return result;
		}

		/// <summary>
		/// Create instance.
		/// </summary>
		protected static BaseSource _me
		{
			get => _instance;
			set {
				_instance = value;
			}
		}

		/// <summary>
		/// Validates the server certificate.
		/// </summary>
		/// <returns><c>true</c>, if server certificate was validated, <c>false</c> otherwise.</returns>
		/// <param name="message">Message.</param>
		/// <param name="cert">Cert.</param>
		/// <param name="chain">Chain.</param>
		/// <param name="sslPolicyErrors">Ssl policy errors.</param>
		private static bool ValidateServerCertificate(object message,System.Security.Cryptography.X509Certificates.X509Certificate cert,System.Security.Cryptography.X509Certificates.X509Chain chain,System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			// Accepts a certificate only when SslPolicyErrors is None; a name mismatch, a chain
			// error or a missing certificate each makes it return false.
			return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
		}

		/// <summary>
		/// Occurs when modal user message event.
		/// </summary>
		public static event ModalUserMessageEventHandler ModalUserMessageEvent
		{
			// Adds without a lock: reads the current delegate, combines it with the new handler,
			// and CompareExchange stores the result only if the field still holds what was read.
			// If another thread changed it meanwhile, the loop retries with the newer value, so no
			// subscription is lost.
			add{ModalUserMessageEventHandler tmp;
				ModalUserMessageEventHandler original = _modalUserMessageEvent;
				ModalUserMessageEventHandler expected;
				do{
					expected = original;
					tmp = (ModalUserMessageEventHandler)System.Delegate.Combine(expected,value);
					original = System.Threading.Interlocked.CompareExchange(ref _modalUserMessageEvent,tmp,expected);
					} while(original != expected);
			}
			// Same retry scheme as add; removing a handler that was never added leaves the
			// delegate as it was.
			remove{ModalUserMessageEventHandler tmp;
				ModalUserMessageEventHandler original = _modalUserMessageEvent;
				ModalUserMessageEventHandler expected;
				do{
					expected = original;
					tmp = (ModalUserMessageEventHandler)System.Delegate.Remove(expected,value);
					original = System.Threading.Interlocked.CompareExchange(ref _modalUserMessageEvent,tmp,expected);
					} while(original != expected);
			}
		}

		/// <summary>
		/// Checks availability of unblocked source
		/// </summary>
		/// <param name="RequsetType">Type of the requset.</param>
		/// <param name="ExternalToken">Cancellation Token</param>
		/// <returns>True if unblocked avaliable source was founded</returns>
		public virtual bool CheckIsAvailable(int RequsetType, System.Threading.CancellationToken ExternalToken,out System.Threading.CancellationToken InternalToken)
		{
			// The base version ignores RequsetType and passes the caller's token back unchanged as
			// InternalToken.
			InternalToken = ExternalToken;
			return IsAvailable;
		}
		/// <summary>
		/// Locks the availabled source for type of request
		/// </summary>
		/// <param name="RequsetType">>Type of the requset</param>
		public virtual void LockAvailable(int RequsetType)
		{
		}

		/// <summary>
		/// Releases is available.
		/// </summary>
		public virtual void ReleaseIsAvailable(int RequsetType)
		{
			// RequsetType is ignored here; any request type reopens the source.
			IsAvailable = true;
		}
		/// <summary>
		/// Gets or sets the core IPs.
		/// </summary>
		/// <value>The core IPs.</value>
		public static CoreServer[] CoreIPs{
			get{
				// Returns a new array, so changing it does not change the stored list.
				return _coreServers.ToArray();
			}
			set {
				lock(BaseSource._coreServers){
					// Rejects an empty array. Count() on a null value throws ArgumentNullException
					// before this check is reached.
					if (value.Count() < 1)throw new InvalidDataException(string.Concat("The list IPs shoud contain great 1 value"));
					foreach(CoreServer ip in value){
						if (Uri.CheckHostName(ip.Ip)==UriHostNameType.IPv4 || Uri.CheckHostName(ip.Ip)==UriHostNameType.Dns) continue;
						throw new InvalidDataException(string.Concat("Uri in the list representated as ip4"));
					}
					// Runs only once every entry has passed, so one bad host leaves the old list
					// in place. The list is shuffled as CommonCoreServer and cast back to
					// CoreServer.
					_coreServers = ShuffleIps(new List<CommonCoreServer>(value)).Cast<CoreServer>().ToList();
					lock(BaseSource._serverIndexLock){
						// Index 0 is the first entry of the new shuffled order; without the reset,
						// an index left from a longer list could point past the end of a shorter
						// one.
						BaseSource._coreServerIndex=0;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the core websocket IPs.
		/// </summary>
		/// <value>The core websocket I ps.</value>
		public static CoreWebsocketServer[] CoreWebsocketIPs{
			get{
				return _coreWebsocketServers.ToArray();
			}
			set {
				// Same rules as CoreIPs: at least one entry, and each host must be IPv4 or DNS,
				// all checked before anything is stored.
				if (value.Count() < 1)throw new InvalidDataException(string.Concat("The list IPs shoud contain great 1 value"));
				foreach(CoreWebsocketServer ip in value){
					if (Uri.CheckHostName(ip.Ip)==UriHostNameType.IPv4 || Uri.CheckHostName(ip.Ip)==UriHostNameType.Dns) continue;
					throw new InvalidDataException(string.Concat("Uri in the list representated as ip4"));
				}
				// Unlike CoreIPs, the array goes to ShuffleIps as it is, and the result is cast to
				// CoreWebsocketServer.
				_coreWebsocketServers = ShuffleIps(value).Cast<CoreWebsocketServer>().ToList();
				lock(BaseSource._serverIndexLock){
					BaseSource._coreWebsocketServerIndex=0;
				}
			}
		}
		/// <summary>
		/// Gets or sets the core sources.
		/// </summary>
		/// <value>The core sources.</value>
		public static string[] CoreSources{
			get{
				return _coreSources.ToArray();
			}
			set {
				if (value.Count() < 1)throw new InvalidDataException(string.Concat("The list IPs shoud contain great 1"));
				for (int i=0; i<value.Length; i++){
					Uri uriResult;
					if (!Uri.TryCreate(value[i], UriKind.Absolute, out uriResult) || !((uriResult.Scheme == Uri.UriSchemeHttp)||(uriResult.Scheme == Uri.UriSchemeHttps))){
						throw new InvalidDataException(string.Concat("Uri shoud represent not the schema http|https"));
					}
				}
				// Stores a copy in the given order without shuffling, so later changes to the
				// caller's array do not reach it.
				_coreSources = new List<string>(value);
			}
		}

		/// <summary>
		/// Gets the base URL.
		/// </summary>
		/// <value>The base URL.</value>
public static string BaseUrl
{
	// Returns the template with the SERVER_IP_TAG placeholder still in it, the same text as
	// BASE_URL.
	get => 
"https://<SERVER_IP>/api/v1";
}

		/// <summary>
		/// Gets or sets the web proxy.
		/// </summary>
		/// <value>The web proxy.</value>
		public static WebProxy WebProxy
		{
			get
			{
				return _webProxy;
			}
			set
			{
                // The client is reset before the new proxy is stored, and the lock keeps two
                // setters from interleaving these steps.
                lock (_proxyLock)
				{
                    ResetHttpClient();
                    _webProxy = value;
                }
			}
		}
    }
}
