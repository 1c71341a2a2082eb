/*
 * Opens, closes and tracks the static WebSocket4Net connections for three socket types (LanleZa,
 * LineBets, LiveScores) and wraps GET and POST calls. _initializeWebSocket closes any socket of
 * the requested type, picks a server from CoreWebsocketIPs under _websocketLock, then builds,
 * subscribes and opens the new socket. Incoming messages are matched to their type by comparing
 * the sender with the instance fields, checked by CheckWebsocketEnvelope and raised through
 * WebSocketMessageReceivedEvent. Each LanleZa or LiveScores message restarts _timer1 or _timer2.
 * websocketReconnectAsync moves the shared server fields through the server list.
 */
using Android.OS;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using Core.BL;
using Core.BL.Managers;
using WebSocket4Net;
using Timer = System.Timers.Timer;
using System.Security.Principal;
using ModernHttpClient;
using System.Timers;
using fastJSON;

namespace Core.DL
{
    public partial class BaseSource
    {
	    #region Build URL.
        /// <summary>
        /// Sends a GET through GetApiRequestTask with only the caller's cancellation token and
        /// default header and type arguments.
        /// </summary>
        public Task<ApiCallCompletedEventArgs> ApiCheckTask(CancellationToken token)
	    {
	        string adress = "";

            return GetApiRequestTask(adress, token);
	    }
	    #endregion

        #region WebSoket.

        #region Create on open and init websocket.

        /// <summary>
        /// Returns true when the socket was set up or when the type maps to no socket, and false
        /// only when an exception was caught and logged. CoreWebsocketIPs must hold at least one
        /// entry for the first server pick. EventIds and SportIds only reach _getWebSocketUrl.
        /// </summary>
        public static bool _initializeWebSocket(WebSocketType SocketType, long[] EventIds = null, long[] SportIds = null)
        {
            WebSocket CurrentWebSocketType;

            try
            {
                // Any socket of this type is closed first, so each type holds at most one live
                // instance. That socket's handlers are detached only if it is still open or connecting.
                CloseWebSocket(SocketType);

                lock (_websocketLock)
                {
                    // The first server is picked only once, under _websocketLock, because
                    // websocketReconnectAsync changes the same server fields.
                    if (_currentWebsocketServer == null)
                    {
                        _coreWebsocketServerIndex = 0;
                        _currentWebsocketServer = CoreWebsocketIPs[_coreWebsocketServerIndex];
                        // _websocketIndex counts how many forward moves remain before a wrap. With
                        // three servers it starts at 2, so server 0 is followed by server 1, then
                        // server 2, then a return to 0.
                        _websocketIndex = CoreWebsocketIPs.Length - 1;
                    }
                }
                switch (SocketType)
                {
                    case WebSocketType.Unknown:
                        CurrentWebSocketType = null;
                        break;
                    case WebSocketType.LanleZa:                                                   
                        LanleZaWebSocketInstance = CurrentWebSocketType = new WebSocket(
                            _getWebSocketUrl(SocketType, EventIds, SportIds),
                            "",
                            null,
                            null,
                            UserAgent);
                        break;
                    case WebSocketType.LineBets:
                        LineBetsWebSocketInstance = CurrentWebSocketType = new WebSocket(
                            _getWebSocketUrl(SocketType, EventIds, SportIds),
                            "",
                            null,
                            null,
                            UserAgent);
                        break;
                    case WebSocketType.LiveScores:
                        LiveScoresWebSocketInstance = CurrentWebSocketType = new WebSocket(
                            _getWebSocketUrl(SocketType, EventIds, SportIds),
                            "",
                            null,
                            null,
                            UserAgent);
                        break;
                    default:
                        CurrentWebSocketType = null;
                        break;
                }
                // Unknown and unmatched types get no socket, and callers see the same true as a
                // successful open.
                if (CurrentWebSocketType == null)
                    return true;
                
                // These four subscriptions must match the removals in ClearWebSocketHandlers one
                // for one, because delegate removal only works when target and method compare
                // equal.
                CurrentWebSocketType.Opened += new EventHandler(_restartWebSocketTimer);
                CurrentWebSocketType.Error += new EventHandler<SuperSocket.ClientEngine.ErrorEventArgs>(_me.OnConnectionFailure);
                CurrentWebSocketType.Closed += new EventHandler(ws_Closed);        
                CurrentWebSocketType.MessageReceived += ws_MessageReceived;    
                // Keeps the connection busy with automatic pings at the library's interval setting
                // of 10.
                CurrentWebSocketType.EnableAutoSendPing = true;
                CurrentWebSocketType.AutoSendPingInterval = 10;
                CurrentWebSocketType.Open();
                // Stop followed by Start resets the timer's countdown from the moment Open was
                // called. LineBets has no timer to reset.
                if (SocketType == WebSocketType.LanleZa)
                {
                    _timer1.Stop();
                    _timer1.Start();
                }
                else if (SocketType == WebSocketType.LiveScores)
                {
                    _timer2.Stop();
                    _timer2.Start();
                }
                return true;
            }
            catch (System.Exception e)
            {
                Logging.Error(e.Message);
                return false;
            }
        }
        #endregion

        #region Close websocket and remove handlers.
        /// <summary>
        /// When CanUseWebSocket is false nothing happens, not even the timer stop in
        /// ClearWebSocketHandlers.
        /// </summary>
        public static void CloseWebSocket(WebSocketType SocketType)
        {
            if (!CanUseWebSocket)
                return;
            ClearWebSocketHandlers(SocketType);
        }
        private static void ClearWebSocketHandlers(WebSocketType _socketType)
        {
            try
            {
                WebSocket CurrentWebSocketType = GetWebSocketByType(_socketType);
                // The timer is stopped before the null and state checks, so it stops even when
                // there is no socket or the socket is already closed.
                if (_socketType == WebSocketType.LanleZa)
                    _timer1.Stop();
                else if (_socketType == WebSocketType.LiveScores)
                    _timer2.Stop();

                if (CurrentWebSocketType == null)
                    return;
                // A socket in any other state keeps its handlers and is not closed again.
                if (CurrentWebSocketType.State != WebSocketState.Open && CurrentWebSocketType.State != WebSocketState.Connecting)
                    return;
                // Handlers are removed before Close, so ws_Closed and the other handlers do not
                // run for this deliberate close.
                CurrentWebSocketType.Opened -= new EventHandler(_restartWebSocketTimer);
                CurrentWebSocketType.Error -= new EventHandler<SuperSocket.ClientEngine.ErrorEventArgs>(_me.OnConnectionFailure);
                CurrentWebSocketType.Closed -= new EventHandler(ws_Closed);
                CurrentWebSocketType.MessageReceived -= ws_MessageReceived;
                CurrentWebSocketType.Close();
            }
            catch (System.Exception e)
            {
                // The exception is swallowed, so _initializeWebSocket still goes on to create the
                // replacement socket.
                Logging.Error(e.Message);
            }
        }
        #endregion

        #region Events.
        private async static void ws_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
        }
        public static event EventHandler ProcessLogEvent;
        /// <summary>
        /// Runs for every socket it is attached to, but only processes senders that are still the
        /// current instance of their type. A message from a socket that has already been replaced
        /// is dropped.
        /// </summary>
        private async static void ws_MessageReceived(object sender, System.EventArgs e)
        {
            WebSocketType WType = WebSocketType.Unknown;
            
            if (!CanUseWebSocket)
                return;

            if (sender == LanleZaWebSocketInstance)
                WType = WebSocketType.LanleZa;
            else if (sender == LineBetsWebSocketInstance)
                WType = WebSocketType.LineBets;
            else if (sender == LiveScoresWebSocketInstance)
                WType = WebSocketType.LiveScores;
            else
                return;

            // The envelope check is awaited first, and the event is raised with the original
            // sender. The timer reset below runs only after every subscriber returns.
            WebSocketMessageReceivedEvent?.Invoke(sender, await CheckWebsocketEnvelope(((MessageReceivedEventArgs)e).Message, WType));

            switch (WType)
            {
                // Only LanleZa restarts _timer1; LineBets has no timer of its own, so its
                // traffic leaves the lanleza watchdog alone.
                case WebSocketType.LanleZa:
                    _timer1.Stop();
                    _timer1.Start();
                    return;
                case WebSocketType.LiveScores:
                    _timer2.Stop();
                    _timer2.Start();
                    return;
            }
 
        }
        #endregion

        #region Additional.
        /// <summary>
        /// Moves to the next server under _websocketLock, so it cannot interleave with the first
        /// pick in _initializeWebSocket. It returns a 15000 ms delay for the caller to await before
        /// opening again.
        /// </summary>
        private static Task websocketReconnectAsync(WebSocket ws)
        {
            lock (_websocketLock)
            {
                if (_websocketIndex > 0)
                {
                    // The index is advanced and then used. Right after the first setup at index 0,
                    // this moves the index to 1 and picks server 1.
                    _currentWebsocketServer = CoreWebsocketIPs[++_coreWebsocketServerIndex];
                    _websocketIndex--;
                }
                else
                {
                    // This wrap runs once the forward moves are used up. With three servers, the
                    // third call after setup lands back on index 0 and sets the counter to 2
                    // again.
                    _coreWebsocketServerIndex = 0;
                    _currentWebsocketServer = CoreWebsocketIPs[_coreWebsocketServerIndex];
                    _websocketIndex = CoreWebsocketIPs.Length - 1;
                }
            }

            return Task.Delay(15000);
        }
        /// <summary>
        /// Uses the same reference match as ws_MessageReceived, checked in the same order. It
        /// returns Unknown when websockets are disabled or the sender matches no current instance.
        /// </summary>
        private static WebSocketType getWebSocketType(object sender)
        {
            if (!CanUseWebSocket)
                return WebSocketType.Unknown;

            WebSocketType WType = WebSocketType.Unknown;

            if (sender == LanleZaWebSocketInstance)
            { WType = WebSocketType.LanleZa;  return WType; }

            if (sender == LineBetsWebSocketInstance)
            {  WType = WebSocketType.LineBets; return WType; }

            if (sender == LiveScoresWebSocketInstance)
            { WType = WebSocketType.LiveScores; return WType; }

            return WType;
        }
        #endregion

        #endregion

        #region Basic Source.
        /// <summary>
        /// Forwards to ExecuteApiCallAsync as a GET with no post data or files. tcua, tch and type
        /// are passed through unchanged.
        /// </summary>
        public async Task<ApiCallCompletedEventArgs> GetApiRequestTask(string sUrl, CancellationToken ExternalToken, 
                                                string tcua = null, string tch = null, int type = 0, bool forced = false)
        {
            return await ExecuteApiCallAsync(sUrl, ExternalToken, HttpMethod.Get, tcua, tch, type, null, null);
        }

        /// <summary>
        /// Forwards to ExecuteApiCallAsync as a POST, sending postData and the optional files list.
        /// RequestType fills the same argument slot as type in the GET path.
        /// </summary>
        public async Task<ApiCallCompletedEventArgs> PostApiRequestTask(string sUrl, List<KeyValuePair<string, string>> postData,  CancellationToken ExternalToken, List<string> files = null,
                                                string tcua = null, string tch = null, int RequestType = 0)
        {           
            return await ExecuteApiCallAsync(sUrl, ExternalToken, HttpMethod.Post, tcua, tch, RequestType, postData, files);
        }
        #endregion
    }
}
