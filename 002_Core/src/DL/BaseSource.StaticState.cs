/*
 * Holds the static state shared by every BaseSource instance: remote method names, transport
 * limits, locks and semaphores, timers, per-socket tables, client identity fields and public
 * events. Field initializers run before the static constructor, so the timers, dictionaries and
 * semaphores already exist when it runs. The constructor creates the shared _me instance, builds
 * configCihper, calls LoadServerLists, wires the timer handlers, reorders both server lists with
 * ShuffleIps and subscribes _me to segment changes. SetUserAgent must be called with a non-blank
 * family and version; it then records the identity and calls CreateHttpClient under
 * locker_instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Core;
using System.IO;
using fastJSON;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Net.NetworkInformation;
using Core.BL;
using Core.CoreUtils;
using WebSocket4Net;
using System.Timers;
using System.Net.Security;
using System.Net.Http;
using System.Net.Http.Headers;
using Core.BL.Managers;
using ModernHttpClient;

namespace Core.DL
{
    public partial class BaseSource
    {
		
		
		public static bool TEST = false;
		public static string TestString = "";
		
		/// <summary>
		/// Remote method names, mostly bare; a few carry composite-format placeholders and need
		/// filling before use.
		/// </summary>
		protected static string API_METHOD_GET_NOTIFICATIONS 	= "getNotifications";
		protected static string API_METHOD_GET_SERVER_TIME 		= "getServerTimestamp";
		protected static string API_METHOD_GET_TOKEN 			= "getTokenEx";
		protected static string API_METHOD_CLEAR_CART 			= "clearCartItems";
		protected static string API_METHOD_ADD_CART_ITEM 		= "addCartItem";
		protected static string API_METHOD_LIST_CART_ITEMS 		= "listCartItems";
		protected static string API_METHOD_CHECKLIST_CART 		= "checkListCartItems";
		protected static string API_METHOD_CLEAR_LIVECART 		= "clearLivecartItems";
		protected static string API_METHOD_MAKE_QUICK_BET 		= "makeQuickBet";
		protected static string API_METHOD_CHECKOUT_CART 		= "checkoutCart";
		protected static string API_METHOD_CHECKOUT_LIVECART 	= "checkoutLivecart";
		protected static string API_METHOD_LIST_LIVECART 		= "listLivecartItems";
		protected static string API_METHOD_REMOVE_CART_ITEM 	= "removeCartItem";
		protected static string API_METHOD_MAKE_WITHDRAW = "makeWithdraw";
		protected static string API_METHOD_GET_CART_ITEM_SYMBOLS = "getCartItemSymbols";
		protected static string API_METHOD_OFFLINE_EXTRAS = "getOfflineEvents";
		protected static string API_METHOD_GET_AVAILABLE_WITHDRAW_SYSTEMS 		= "getAvailableWithdrawSystems";
		protected static string API_METHOD_GET_AVAILABLE_DEPOSIT_SYSTEMS 		= "getAvailableDepositSystems";
		protected static string API_METHOD_GET_WITHDRAW_PAYMENT_FORM 			= "getWithdrawPaymentForm";
		protected static string API_METHOD_GET_DEPOSIT_PAYMENT_FORM 			= "getDepositPaymentForm";
		protected static string API_METHOD_MAKE_DEPOSIT 						= "makeDeposit";
		protected static string API_METHOD_UPDATE_USER_SETTINGS = "updateUserSettings";
		protected static string API_METHOD_GET_SEGMENTS = "getAccountSegmentList";
		protected static string API_METHOD_TOTO_WIN_BETS = "getTotoWinBets";
		protected static string API_METHOD_TOTO_BETS = "getTotoBets";
		protected static string API_METHOD_TOTOS_ARCHIVE_LIST = "getTotoArchiveList";
		protected static string API_METHOD_TOTOS_CURRENT_LIST = "getTotoCurrentList";
		protected static string API_METHOD_ADD_LIVECART_ITEM = "addLivecartItem";
		protected static string API_METHOD_REMOVE_LIVECART_ITEM = "removeLivecartItem";
		protected static string API_METHOD_CHECK_PAYPASS_STATUS = "isPaypassEligible";
		protected static string API_METHOD_GET_ADDITIONAL_MENU_PAGE = "getAdditionalMenuPage";
		protected static string API_METHOD_GET_ADDITIONAL_MENU_CONTENT = "getAdditionalMenuPageContent";
		
		
		protected static string API_METHOD_MARK_NOTIFICATION_READED = "markNotificationsRead";
		protected static string API_METHOD_GET_SCORES = "getOfflineEventScores";
		protected static string API_METHOD_GET_LIVESCORES = "getLifeEventScores";
		protected static string API_METHOD_GET_EVENT_STATS = "getEventStatistics";
		protected static string API_METHOD_GET_EVENT_STATS_PAGE = "getEventStatisticsPage";
		protected static string API_METHOD_GET_TOURNAMENT_GRID = "getTournamentGrid";
		
		protected static string API_METHOD_GET_LIVE_CHECKOUT_STATUS = "getLivecartCheckoutStatus";
		protected static string API_METHOD_GET_ACCOUNT_INFO = "getAccountInfoEx";
		/// <summary>
		/// {0} takes the session token; the string must pass through a formatting call with one
		/// argument first.
		/// </summary>
		protected static string API_METHOD_GET_ACCOUNT_DETAILS = "getAccountDetails?sToken={0}";
		/// <summary>
		/// Needs two format arguments: {0} for the token and {1} for upl.
		/// </summary>
		protected static string API_METHOD_GET_ACCOUNT_DOC_DETAILS = "getAccountDocumentsDetails?sToken={0}&upl={1}";
		protected static string API_METHOD_CHECK_VIDEO_TRANSLATION_AVAILABILITY = "isVideoTranslationAvailable";
		protected static string API_METHOD_CHECK_VIDEO_TRANSLATION_STATE = "checkVideoTranslationState";
		protected static string API_METHOD_LIVE_SPORT_TYPES = "getSportTypesWithLiveEvents";
		protected static string API_METHOD_LIVE_EVENTS = "getEventsLive";
		protected static string API_METHOD_LIVE_EVENTS_DETAILED = "getEventsLiveDetailed";
		protected static string API_METHOD_LIVE_EXTRAS = "";
		protected static string API_METHOD_LIVE_FUTURE_EVENTS_LIST = "getFutureLiveEvents";
		protected static string API_METHOD_TOTO_BETS_LIST = "getCalculatedTotoBetViews";
		protected static string API_METHOD_TOTO_CHECKOUT = "addToStackTotoBetCreate";
		
		
		
		protected static string API_METHOD_GET_OPERATIONS = "getOperations";
		
		protected static string API_METHOD_GET_WITHDRAWALS = "getAccountWithdrawals";
		protected static string API_METHOD_GET_CURRENT_BETS = "getBetCurrentList";
		protected static string API_METHOD_GET_CALCULATED_BETS = "ggetCalculatedBetViews";
		protected static string API_METHOD_CANCEL_WITHDRAWAL = "cancelWithdrawal";
		
		/// <summary>
		/// Like the account-details name, {0} is filled with the token before the call.
		/// </summary>
		protected static string API_METHOD_RENEW_TOKEN = "renewToken?sToken={0}";

		protected static string API_METHOD_GET_USER_SETTINGS = "getUserSettings";
		protected static string API_METHOD_GET_UPDATE_INFO = "getUpdateInfo";
		
		protected static string API_METHOD_OFFLINE_SPORT_TYPES = "getOfflineSportTypes";
		protected static string API_METHOD_OFFLINE_CHAMPIONSHIPS = "getOfflineChampionships";
		
		protected static string API_METHOD_OFFLINE_EVENTS_DETAILED = "getOfflineEventsDetailed";
		
		protected static string API_METHOD_GET_OFFLINE_CHECKOUT_STATUS = "getCheckoutStatus";

		protected static string API_METHOD_GET_LIVECART_ITEM_SYMBOLS = "getLivecartItemSymbols";
		
		protected static string API_METHOD_RESET_PAYPASS = "resetPaypass";
		protected static string API_METHOD_GET_PAYPASS = "getPaypass";
		
		protected static string API_METHOD_GET_SOURCES = "getSources";
		protected static string API_METHOD_REFRESH_CAPTURE = "refreshCapture";
        
        /// <summary>
        /// Transport limits: size and depth caps are int.MaxValue, and receiving has no practical
        /// timeout, while send and operation waits are capped at 60 seconds.
        /// </summary>
        protected static int MaxReceivedMessageSize = int.MaxValue;
		protected static int MaxBufferSize = int.MaxValue;
		protected static TimeSpan ReceiveTimeout = TimeSpan.MaxValue;
		protected static TimeSpan SendTimeout = TimeSpan.FromSeconds(60);
		protected static int MaxBufferPoolSize = int.MaxValue;
		protected static int MaxDepth = int.MaxValue;
		
		protected static int MaxStringContentLength = int.MaxValue;
		protected static int MaxArrayLength = int.MaxValue;
		protected static int MaxBytesPerRead = int.MaxValue;
		protected static int MaxNameTableCharCount = int.MaxValue;
		protected static TimeSpan OperationTimeout = TimeSpan.FromSeconds(60);
		protected static bool RecreateChannel = true;
		
		//runtime
		protected static object locker_instance = new object();
		
		/// <summary>
		/// Admits up to three concurrent holders; a fourth caller waits until one releases.
		/// </summary>
		static readonly SemaphoreSlim limitter = new SemaphoreSlim(3);
		protected static object oblock = new object();
		
		protected static object queue = new object();
		protected static int nextIpsToUpdate = 0;
		protected static bool isHoneycombOrLater = false;
		protected static List<string> assemblys;
		
		/// <summary>
		/// Has no empty-delegate initializer, so it is null until something subscribes and must be
		/// null-checked before raising; the other events start with a no-op handler and can be
		/// raised directly.
		/// </summary>
		public static event EventHandler UpdateNeeded;
		public static event EventHandler NetworkTroubles = delegate { };
		public static event EventHandler TransactionCompleted = delegate { };

		protected static string userAgent;
		public static string UserAgent {
			get 
			{
				return userAgent;
			}
		}

		protected static string family; 
		public static string ClientFamily {
			get 
			{
				return family;		
			}
		}

		protected static string clientVersion;
		public static string ClientVersion {
			get 
			{
				return clientVersion;		
			}
		}
		
		/// <summary>
		/// Evaluated once at type initialization: the directory of the executing assembly plus
		/// "/IPS.ini".
		/// </summary>
		protected static string ipsFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/IPS.ini";
		
		
		
		protected static string cipherKey;
		protected static string cipherSalt;
		protected static string cipherIV;
		
		public static event EventHandler TransactionFlowStarted = delegate { };
		public static event EventHandler<CudEventArgs> DatesCollectionChanged = delegate { };
		
		protected static bool isFirstRun = true;
		
		/// <summary>
		/// Both one-slot semaphores act as async-capable mutual exclusion.
		/// </summary>
		protected static System.Threading.SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);
		/// <summary>
		/// Interval 5000 ms for the server-time timer and 45000 ms for the other; constructing a
		/// System.Timers.Timer does not start it, so handlers fire only once it is enabled.
		/// </summary>
		protected static System.Timers.Timer timerGetServerTime = new System.Timers.Timer(5000);
		
		protected static System.Timers.Timer timer = new System.Timers.Timer(45000);
		
		/// <summary>
		/// Keyed by socket type; the host table maps each of the three types to its path suffix,
		/// e.g. LiveScores to "/lscores".
		/// </summary>
		protected static Dictionary<WebSocketType, long> arrayLastMessageReceived = new Dictionary<WebSocketType, long> { {WebSocketType.LanleZa, 5}, {WebSocketType.LineBets, 5}, {WebSocketType.LiveScores, 5}};
		
		protected static Dictionary<WebSocketType, string> arrayHost = new Dictionary<WebSocketType, string> { {WebSocketType.LanleZa, "/lanleza"}, {WebSocketType.LineBets, "/linebets"}, {WebSocketType.LiveScores, "/lscores"}};
		
		protected static SemaphoreSlim websocketSemaphore = new SemaphoreSlim(1);
		protected static CancellationTokenSource globalCancellationTokenSource = new CancellationTokenSource();
		
		protected static long changeId = 0;
		
		protected static object locker_websocket = new object();
		
		
		public static event EventHandler TransactionFlowCompleted = delegate { };
        
		
        /// <summary>
        /// Wait in milliseconds between checks that a channel is free.
        /// </summary>
        protected static int ChannelIsFreeCheckTimeout 		= 250; //ms
		
		static BaseSource()
		{
			// Created first so that the segment-change subscription at the end has an instance to
			// call into.
			_me = new BaseSource();
			cipherKey = Encoding.UTF8.GetString(Convert.FromBase64String("S0VZ"));
			cipherSalt = Encoding.UTF8.GetString(Convert.FromBase64String("U0FMVA=="));
			cipherIV = Encoding.UTF8.GetString(Convert.FromBase64String("SVYtUExBQ0VIT0xERVIxNg=="));
			// The three cipher strings are decoded from Base64 as UTF-8 and passed as key, salt
			// and IV, in that order.
			configCihper = new DataCipher(cipherKey, cipherSalt, cipherIV);
			// Runs before the shuffles below, so they reorder the lists as they stand after this
			// call.
			LoadServerLists();
			
			CanUseWebSocket = true;
			DOUBLE_FORMAT.NumberDecimalSeparator =".";
			
			// CanUseWebSocket is set to true just above, so both timer handlers are always
			// attached here.
			if (CanUseWebSocket) {
				timerGetServerTime.Elapsed += (sender, e) => BaseSource_timerGetServerTime(sender, e);
				timer.Elapsed += (sender, e) => OnTimedEvent(sender, e);
			}
			
			// The shuffled result is cast back element by element; an element of another type
			// would throw InvalidCastException during type initialization.
			_coreServers = ShuffleIps(_coreServers).Cast<CoreServer>().ToList();
			
			_coreWebsocketServers = ShuffleIps(_coreWebsocketServers).Cast<CoreWebsocketServer>().ToList();
			
			// True on SDK levels above GingerbreadMr1, i.e. Honeycomb (API 11) and later.
			if(Android.OS.Build.VERSION.SdkInt > Android.OS.BuildVersionCodes.GingerbreadMr1) {
				isHoneycombOrLater = true;
			}
			
			// The lambda reads _me each time the event fires, rather than capturing the instance
			// once.
			Core.BL.Managers.SegmentsManager.ActiveSegmentChangedEvent += segment => _me.OnActiveSegmentChanged(segment);
		}
		
		/// <summary>
		/// Returns a new list sorted by Priority from highest to lowest, with a random order among
		/// servers of equal priority; e.g. priorities 2, 2, 1 give the two priority-2 servers first
		/// in either order, then the priority-1 one.
		/// </summary>
		protected static IEnumerable<CommonCoreServer> ShuffleIps(IEnumerable<CommonCoreServer> ips)
		{
			// The lock is taken on the passed sequence object itself, so it serializes only
			// against other code locking that same object.
			lock(ips)
			{
				// The cast applies before the mask, so the seed is the low 16 bits of the tick
				// count, 0 to 65535; ticks ending in 0x1234ABCD give seed 0xABCD (43981).
				var random = new Random((int)DateTime.Now.Ticks & 0xFFFF);
				return ips
					.OrderByDescending(server => server.Priority)
					.ThenByDescending(server => (long)random.Next())
					.ToList();
			}
		}
		
        /// <summary>
        /// Rejects null, empty or whitespace-only arguments with InvalidDataException before taking
        /// the lock, so no field changes on bad input.
        /// </summary>
        public static void SetUserAgent(string family, string version)
        {
			if(string.IsNullOrWhiteSpace(family))
				throw new System.IO.InvalidDataException("Family cannot be emtpy");
			
			if(string.IsNullOrWhiteSpace(version))
				throw new System.IO.InvalidDataException("Version cannot be emtpy");
			
        	// Holding locker_instance keeps the three identity fields and the client creation
        	// consistent for concurrent callers.
        	lock(locker_instance)
        	{
        		// Plain concatenation with no separator: family "Android" and version "1.2" give
        		// "Android1.2".
        		userAgent = family + version;
        		
        		
				BaseSource.family = family;
				BaseSource.clientVersion = version;
				
				// Called only after all three fields are set, and still inside the lock.
				CreateHttpClient();
        	}
		}
    }
}
