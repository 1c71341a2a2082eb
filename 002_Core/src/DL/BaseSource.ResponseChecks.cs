/*
 * Turns raw JSON text from API calls and websocket messages into event-args objects that carry
 * either the parsed data or a CallError, and never lets parse exceptions escape. It also holds a
 * server-check loop and the websocket open and failure handlers. CheckResponse and
 * CheckWebsocketEnvelope parse on a worker task, check the envelope fields, and use a stage code
 * so a failure reports where it stopped. Ping repeats ApiCheckTask and, on every exit, raises the
 * modal-message event and releases semaphoreSlim.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using ModernHttpClient;
using fastJSON;
using Core.BL;
using System.Net.Http.Headers;
using System.IO;
using WebSocket4Net;
using Core.DAL;
using System.Threading;

namespace Core.DL
{
	public partial class BaseSource
	{
		public async static Task<ApiCallCompletedEventArgs> CheckResponse(string answer, string apiCommandName, string request, string cookies)
		{
			// The stage code is moved forward before each step, so the catch block reports the
			// step that failed: JsonError for bad JSON, EnvelopeError for missing or mistyped
			// fields.
			var parseErrorCode = ParseErrorCodes.GeneralError;
			var apiAction = APIActionCodes.NoAction;
			try
			{
				parseErrorCode = ParseErrorCodes.JsonError;
				var data = await Task.Factory.StartNew(() => JSON.Parse(answer) as Dictionary<string, object>);
				parseErrorCode = ParseErrorCodes.EnvelopeError;
				DAL.BaseParser.CheckAttribute(data, "state", typeof(Dictionary<string, object>), Strings.Get(20058));
				DAL.BaseParser.CheckAttribute(data, "result", typeof(bool), Strings.Get(20058));
				// The action field is optional. Any failure while casting it to the enum falls
				// back to NoAction rather than failing the whole response.
				if (DAL.BaseParser.HasOptionalAttribute(data, "action", typeof(long), Strings.Get(20058)))
				{
					try
					{
						apiAction = (APIActionCodes)(int)(long)data["action"];
					}
					catch (Exception)
					{
						apiAction = APIActionCodes.NoAction;
					}
				}
				var state = data["state"] as Dictionary<string, object>;
				// A false result needs state.code and state.text. For example, result false with
				// code 600 gives an API-type CallError with code 600 and also raises UpdateNeeded,
				// if it has handlers.
				if (!((bool)data["result"]))
				{
					DAL.BaseParser.CheckAttribute(state, "code", typeof(long), Strings.Get(20003));
					DAL.BaseParser.CheckAttribute(state, "text", typeof(string), Strings.Get(20003));
					var code = (long)state["code"];
					var message = Convert.ToString(state["text"]);
					var callError = new CallError(CallError.ErrorTypes.API, code, apiCommandName, message, request, cookies);
					if ((BaseSource.UpdateNeeded != null) && (code == 600))
					{
						BaseSource.UpdateNeeded(null, null);
					}
					return new ApiCallCompletedEventArgs(callError, apiAction);
				}
				else
				{
					return new ApiCallCompletedEventArgs(state, apiCommandName, apiAction);
				}
			}
			catch (Exception e)
			{
				// apiAction keeps whatever was read before the exception. The message joins the
				// exception text and stack trace with a localized string.
				return new ApiCallCompletedEventArgs(new CallError(CallError.ErrorTypes.Parse, (int)parseErrorCode, apiCommandName, e.Message + Strings.Get(20549) + e.StackTrace, request, cookies), apiAction);
			}
		}
		public async Task Ping()
		{
			try
			{
				// The loop ends on success or on any error code other than 566. Code 566 triggers
				// another check after a 45-second wait.
				while (true)
				{
					try
					{
						var result = await ApiCheckTask(System.Threading.CancellationToken.None);
						if (result.Error == null || result.Error.Code != 566)
						{
							break;
						}
					}
					catch (Exception e)
					{
						// An exception here does not end the loop; the next check starts after
						// the same wait.
						Logging.Error(e.Message);
					}
					// The sleep runs on a worker task, so the awaiting caller is not blocked for
					// the 45 seconds.
					await System.Threading.Tasks.Task.Factory.StartNew(() => { System.Threading.Thread.Sleep(TimeSpan.FromSeconds(45)); });
				}
			}
			catch (Exception e)
			{
				Logging.Error(e.Message);
			}
			finally
			{
				if (BaseSource._modalUserMessageEvent != null)
				{
					BaseSource._modalUserMessageEvent(this, new ModalUserMessageEventArgs(null, null, true));
				}
				// This runs in finally, so the semaphore is released however the loop ends.
				semaphoreSlim.Release();
			}
		}
		public async static Task<WebSocketMessageRawDataReceivedEventArgs> CheckWebsocketEnvelope(string str, WebSocketType wsType)
		{
			ParseErrorCodes parseErrorCode = ParseErrorCodes.GeneralError;
			// A failure during JSON parsing keeps GeneralError. Only the field checks after it
			// report EnvelopeError.
			try
			{
				Dictionary<string, object> root = await Task.Factory.StartNew(() => JSON.Parse(str) as Dictionary<string, object>);
				parseErrorCode = ParseErrorCodes.EnvelopeError;
				BaseParser.CheckAttribute(root, "websocket_instance_id", typeof(long), Strings.Get(20058));
				BaseParser.CheckAttribute(root, "msg_id", typeof(long), Strings.Get(20058));
				BaseParser.CheckAttribute(root, "msg_type", typeof(long), Strings.Get(20058));
				BaseParser.CheckAttribute(root, "data", typeof(Dictionary<string, object>), Strings.Get(20058));
				long websocket_instance_id = (long)root["websocket_instance_id"];
				long msg_id = (long)root["msg_id"];
				// msg_type arrives as a long and is narrowed to int before the enum cast.
				var msg_type = (WebSocketMessageRawDataReceivedEventArgs.WebSocketMessageType)(int)(long)root["msg_type"];
				var data = root["data"] as Dictionary<string, object>;
				return new WebSocketMessageRawDataReceivedEventArgs(msg_id, wsType, msg_type, websocket_instance_id, data);
			}
			catch (Exception exc)
			{
				return new WebSocketMessageRawDataReceivedEventArgs(new CallError(CallError.ErrorTypes.Parse, (int)parseErrorCode, null, exc.Message, null, null));
			}
		}
		/// <summary>Async void is performed because DELEGATES are NOT supporting Task</summary>
		async void OnConnectionOpened(object sender, EventArgs e)
		{
			if (CanUseWebSocket)
			{
				WebSocketConnectionSetEvent?.Invoke(sender, getWebSocketType(sender));
			}
		}

		/// <summary>Async void is performed because DELEGATES are NOT supporting Task</summary>
		async void OnConnectionFailure(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
		{
			if (CanUseWebSocket)
			{
				// The growing failure count is passed to TakeServer along with the websocket IP
				// list and the index, which it updates by ref to choose the next server.
				++failuredWebsocketConnectionsCount;
				_currentWebsocketServer = (CoreWebsocketServer)TakeServer(failuredWebsocketConnectionsCount, CoreWebsocketIPs, ref _coreWebsocketServerIndex);
			}
		}
	}
}
