using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using WebSocket4Net;
using Core.BL.Managers;


namespace Core.DL
{
	public partial class BaseSource
	{
		#region WebSockets

		/// <summary>
		/// Получение тестового заголовка.
		/// </summary>
		public static string IsTerm
		{
			set
			{
				_isTerm = value;
			}
			get
			{
				return _isTerm;
			}
		}

		#region Websocket restore logic

		/// <summary>
		/// Возвращает true, если идет восстановление сокета live-ставок.
		/// </summary>
		public static bool IsLanleZaWsRestoring
		{
			get { return _webSocketFlag1; }
		}

		/// <summary>
		/// Возвращает true, если идет восстановление сокета лайв-счетов.
		/// </summary>
		public static bool IsLiveScoresWsRestoring
		{
			get { return _webSocketFlag3; }
		}

		/// <summary>
		/// Возвращает true, если идет восстановление сокета офлайн-ставок.
		/// </summary>
		public static bool IsOfflineBetsWsRestoring
		{
			get { return _webSocketFlag2; }
		}

		/// <summary>
		/// Есть ли попытка восстановления сокета.
		/// </summary>
		public static bool IsWsRestoring(WebSocketType WsType)
		{
			switch (WsType)
			{
				case WebSocketType.LanleZa:
					return IsLanleZaWsRestoring;
				case WebSocketType.LineBets:
					return IsOfflineBetsWsRestoring;
				case WebSocketType.LiveScores:
					return IsLiveScoresWsRestoring;
				default:
					return false;
			}
		}

		/// <summary>
		/// Перезапускает таймер соответствующего сокета и передает тип сокета обработчику сообщений.
		/// </summary>
		private static void _restartWebSocketTimer(object sender, EventArgs e)
		{
			failuredWebsocketConnectionsCount = 0;
			WebSocketType SocketType = WebSocketType.Unknown;

			// Reference comparison against each stored instance decides which timer to restart. A
			// sender that matches none stays Unknown, restarts no timer and is still passed on to
			// the handler.
			if (sender == (object)LanleZaWebSocketInstance)
			{
				SocketType = WebSocketType.LanleZa;
				_timer1.Stop();
				_timer1.Start();
			}
			else if (sender == (object)LiveScoresWebSocketInstance)
			{
				SocketType = WebSocketType.LiveScores;
				_timer2.Stop();
				_timer2.Start();
			}
			else if (sender == (object)LineBetsWebSocketInstance)
				SocketType = WebSocketType.LineBets;

			// The counter is reset to 5 only for types that already have an entry. A missing key
			// is not added.
			if (SocketType != WebSocketType.Unknown)
			{
				if (arrayLastMessageReceived.ContainsKey(SocketType))
					arrayLastMessageReceived[SocketType] = 5;
			}

			WebSocketConnectionSetEvent?.Invoke(sender, SocketType);
		}
		#endregion Websocket restore logic

		/// <summary>
		/// Возвращает true, если сокет live-ставок открыт или подключается.
		/// </summary>
		public static bool IsLanleZaWsActive
		{
			get
			{
				WebSocketState state = GetWebSocketState(WebSocketType.LanleZa);
				// Connecting counts as active so callers don't start a second connection while one
				// is pending.
				return state == WebSocketState.Open || state == WebSocketState.Connecting;
			}
		}

		/// <summary>
		/// Возвращает true, если сокет лайв-счетов открыт или подключается.
		/// </summary>
		public static bool IsLiveScoresWsActive
		{
			get
			{
				WebSocketState state = GetWebSocketState(WebSocketType.LiveScores);
				return state == WebSocketState.Open || state == WebSocketState.Connecting;
			}
		}

		/// <summary>
		/// Возвращает true, если сокет указанного типа открыт или подключается.
		/// </summary>
		public static bool IsWsActive(WebSocketType WsType)
		{
			WebSocketState state = GetWebSocketState(WsType);
			return state == WebSocketState.Open || state == WebSocketState.Connecting;
		}

		/// <summary>
		/// Состояние сокета указанного типа.
		/// </summary>
		public static WebSocketState GetWebSocketState(WebSocketType SocketType)
		{
			// While websockets are disabled every type reports None, whatever instances exist.
			if (!CanUseWebSocket)
				return WebSocketState.None;

			switch (SocketType)
			{
				case WebSocketType.LanleZa:
					return LanleZaWebSocketInstance != null ? LanleZaWebSocketInstance.State : WebSocketState.None;
				case WebSocketType.LiveScores:
					return LiveScoresWebSocketInstance != null ? LiveScoresWebSocketInstance.State : WebSocketState.None;
				case WebSocketType.LineBets:
					return LineBetsWebSocketInstance != null ? LineBetsWebSocketInstance.State : WebSocketState.None;
				case WebSocketType.Unknown:
				default:
					return WebSocketState.None;
			}
		}

		/// <summary>
		/// Экземпляр сокета указанного типа.
		/// </summary>
		public static WebSocket GetWebSocketByType(WebSocketType SocketType)
		{
			if (!CanUseWebSocket)
				return null;

			switch (SocketType)
			{
				case WebSocketType.LanleZa:
					return LanleZaWebSocketInstance;
				case WebSocketType.LineBets:
					return LineBetsWebSocketInstance;
				case WebSocketType.LiveScores:
					return LiveScoresWebSocketInstance;
				case WebSocketType.Unknown:
				default:
					return null;
			}
		}

		/// <summary>
		/// Формирует адрес сокета указанного типа.
		/// </summary>
		private static string _getWebSocketUrl(WebSocketType SocketType, long[] EventIds, long[] SportIds)
		{
			// A type with no registered path yields an address with no path, only host and the
			// optional segments.
			string path = arrayHost.ContainsKey(SocketType) ? arrayHost[SocketType] : "";

			// The server is chosen once under the lock so concurrent callers don't each pick one.
			// Once set it is reused until cleared elsewhere, and the index is reset to 0 before
			// the pick.
			lock (_websocketLock)
			{
				if (_currentWebsocketServer == null)
				{
					failuredWebsocketConnectionsCount = 0;
					_currentWebsocketServer = (CoreWebsocketServer)TakeServer(failuredWebsocketConnectionsCount, CoreWebsocketIPs, ref _coreWebsocketServerIndex);
				}
			}

			string url = string.Format("{0}://{1}{2}",
				!string.IsNullOrEmpty(_currentWebsocketServer.Scheme) ? _currentWebsocketServer.Scheme : _currentWebsocketServer.DefaultScheme,
				_currentWebsocketServer.ToString(),
				path);

			// A language id of 0 means no language segment is added to the address.
			int languageId = LanguageMapper.GetLanguageId(LanguageMapper.CurrentLanguage);
			if (languageId != 0)
				url = url + "/" + languageId.ToString();

			// Event ids take precedence, and sport ids are ignored when both are given. With
			// EventIds {7, 9} the suffix is "/events/7/9". An empty array still adds "/events/".
			if (EventIds != null)
				url = url + "/events/" + string.Join<long>("/", EventIds);
			else if (SportIds != null)
				url = url + "/sports/" + string.Join<long>("/", SportIds);

			return url;
		}

		/// <summary>
		/// Инициализация сокета указанного типа.
		/// </summary>
		public static bool InitializeWebSocket(WebSocketType SocketType, long[] EventIds = null, long[] SportIds = null)
		{
			if (!CanUseWebSocket)
				return false;

			return _initializeWebSocket(SocketType, EventIds, SportIds);
		}

		#endregion WebSockets

		#region HTTP

		private static void _initializeHttpClient(HttpClient HttpClient)
		{
			lock (locker_instance)
			{
			}
		}

		/// <summary>
		/// Настройка экземпляра клиента для http-запросов.
		/// </summary>
		private static void _configureHttpClient(HttpClient httpClient)
		{
			lock (locker_instance)
			{
				// Requests that run longer than 25 seconds are cancelled by HttpClient with a
				// TaskCanceledException.
				httpClient.Timeout = new TimeSpan(0, 0, 25);

				// удаляем заголовки, которые будут менять от запроса к запросу
				httpClient.DefaultRequestHeaders.UserAgent.Clear();

				// user agent

				httpClient.DefaultRequestHeaders.UserAgent.Add(
					new System.Net.Http.Headers.ProductInfoHeaderValue(
						new System.Net.Http.Headers.ProductHeaderValue(UserAgent)
					)
				);

				// Client family
				httpClient.DefaultRequestHeaders.Remove("fami-client");
				// Remove before Add is needed because Add appends another value to an existing
				// header rather than replacing it.
				httpClient.DefaultRequestHeaders.Add("fami-client", ClientFamily);

				// Client version
				httpClient.DefaultRequestHeaders.Remove("fami-client-version");
				httpClient.DefaultRequestHeaders.Add("fami-client-version", ClientVersion);

				// Segment
				_configureSegmentHeader(_httpClient);
			}
		}

		/// <summary>
		/// Устанавливает заголовок активного сегмента.
		/// </summary>
		private static void _configureSegmentHeader(HttpClient httpClient)
		{
			lock (locker_instance)
			{
				httpClient.DefaultRequestHeaders.Remove("fami-segment");
				// Throws if there is no active segment. The header is read again on every call, so
				// calling this after a segment change updates later requests.
				httpClient.DefaultRequestHeaders.Add("fami-segment", SegmentsManager.ActiveSegment.Id.ToString());
			}
		}

		/// <summary>
		/// Вызывается по каждому ответу от сервера котировок. Если id-обновления еще нет и в ответе есть информация о нем, запоминает его.
		/// </summary>
		private void _updateUpdateIdInHttpResponse(HttpResponseMessage httpResponse)
		{
			// The token is captured only while none is stored. Once it is set, later responses
			// never replace it until it is cleared elsewhere.
			if (string.IsNullOrWhiteSpace(_textValue5))
			{
				IEnumerable<string> newCudId;
				if (httpResponse.Headers.TryGetValues("x-f-cud", out newCudId))
				{
					foreach (var newCudIdValue in newCudId)
					{
						if (newCudIdValue.StartsWith("new_id="))
						{
							// Keeps only the part before the first ';', so the stored value still
							// begins with "new_id=". A later header entry that also starts with
							// "new_id=" overwrites it and raises the event again.
							_textValue5 = newCudIdValue.Split(';').First();
							CudValueReceived?.Invoke(this, new CudEventArgs(_textValue5));
						}
					}
				}
			}
		}

		/// <summary>
		/// Получение языка для запроса.
		/// </summary>
		public string GetLangUrlParam(string sLangIso3, bool IsFirst = false)
		{
			int Id = LanguageMapper.GetLanguageId(sLangIso3);
			// Only positive ids produce a parameter. IsFirst chooses '?' for the first query
			// parameter and '&' otherwise, e.g. "?lng-id=2".
			if (Id > 0)
				return string.Format(IsFirst ? "?lng-id={0}" : "&lng-id={0}", Id);
			else
				return "";
		}

		/// <summary>
		/// Получение даты для запроса.
		/// </summary>
		public string GetModifyDateParam(long ModifyDate, bool IsFirst = false)
		{
			// Zero means no date, so an empty string is returned. Negative values are still
			// emitted.
			if (ModifyDate != 0)
				return string.Format(IsFirst ? "?ref-date={0}" : "&ref-date={0}", ModifyDate);
			else
				return "";
		}

		/// <summary>
		/// Добавляет обязательные заголовки запроса.
		/// </summary>
		private static void _addHeadersToHttpRequest(HttpRequestMessage request, string UserHash, string CudToken = null, string CounterToken = null)
		{
			// UserHash is always added. Headers.Add throws if the value fails header validation.
			request.Headers.Add("x-f-uh", UserHash);
			if (CudToken != null)
				request.Headers.Add("x-f-cud", CudToken);
			if (CounterToken != null)
				request.Headers.Add("x-cnt-id", CounterToken);
		}

		#endregion HTTP
	}
}
