/*
 * Declares BaseSource's static events, a guarded CUD value, a random picker and the server request
 * that fetches a resource and passes the parsed reply on. Request sends a GET to the server URL
 * joined with the resource. On a 200 reply with valid JSON, it looks up a handler in DLL.Methods
 * by the value TryGetPropValue extracts from the body, then calls that handler's Update. Every
 * exception and every non-200 or cancelled reply becomes null, so callers tell true from null
 * instead of catching errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http;
using Core.BL;
using ModernHttpClient;
using fastJSON;
using System.Net;
using System.Collections;

namespace Core.DL
{
	public partial class BaseSource
	{
		#region Events
		public static event EventHandler SourcesSyncronized;
		public static event EventHandler ReSelectSegmentNeedeEvent;
		public static event WebSocketMessageReceivedEventHandler WebSocketMessageReceivedEvent;
		public static event WebSocketEventHandler WebSocketConnectionLostEvent;
		public static event WebSocketEventHandler WebSocketConnectionSetEvent;
		public static event EventHandler<CudEventArgs> CudValueReceived;
		#endregion

		#region CUD
		public static string CUD
		{
			get
			{
				return _textValue5;
			}
			set
			{
				// Null, empty or whitespace values are refused with InvalidDataException, so a set
				// never stores a blank value.
				if (string.IsNullOrWhiteSpace(value))
				{
					throw new System.IO.InvalidDataException(Assets.AssetsManager.Instance.rootMsg);
				}
				else
				{
					// Only the write takes locker_instance; the getter reads the field without the
					// lock.
					lock (locker_instance)
					{
						_textValue5 = value;
					}
				}
			}
		}
		#endregion
		/// <summary>
		/// Вернет случайный элемент из коллекции
		/// </summary>
		/// <returns>Объект</returns>
		/// <param name="Source">Source</param>
		static object SomeRandom(IEnumerable<object> Source)
		{
			// An empty source yields null; for three items Next(3) returns 0, 1 or 2, so the index
			// always stays in range.
			if (Source.Count() >= 1)
            return Source.ElementAt(new Random().Next(Source.Count()));
			return null;
		}
        /// <summary>
        /// Сделать запрос к серверу
        /// </summary>
        /// <returns>результат запроса</returns>
        /// <param name="server">server</param>
        /// <param name="cancellation">cancellation</param>
        /// <param name="resource">ресурс запроса</param>
        /// <param name="AccessToken">токен авторизации на сервере (не юзера)</param>
        async Task<bool?> Request(CoreServer server, CancellationToken cancellation, string resource = null, string AccessToken = null)
        {
            HttpResponseMessage response = null;
            try
            {
                var client = new HttpClient(new NativeMessageHandler());
                HttpRequestMessage request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(server.Url + "/" + resource + "?async=ios"),
                };
                if (AccessToken != null)
                    request.Headers.Add("X-PLXAPI-AUTH-TOKEN", AccessToken);
                response = await client.SendAsync(request, cancellation);
                // A status other than 200, or a cancel noticed after the send, returns null before
                // the body is read.
                if (response.StatusCode != HttpStatusCode.OK || cancellation.IsCancellationRequested)
                    return null;
                else
                {
                    string body = await response.Content.ReadAsStringAsync();
                    var bll = new BLL();
                    if (bll.isJsonValid(ref body))
                    {
                        if (JSON.Parameters == null)
                            JSON.Parameters = new JSONParameters();
                        // The extracted value serves both as the key into DLL.Methods and as the
                        // first argument to Update, with the server second.
                        Object[] args = { bll.TryGetPropValue(body), server };
                        DLL.Methods[args[0].ToString()].Update(args);
                    }
                    // True is returned even when the body is not valid JSON and no handler runs.
                    return true;
                }
            }
            catch (AggregateException)
            {
                return null;
            }
            catch (OperationCanceledException)
            {
                // The response is disposed only on this path and the general-exception path.
                if (response != null)
                    response.Dispose();
                return null;
            }
            catch (Exception e2)
            {
                if (response != null)
                    response.Dispose();
                // Only the exception message is logged, under the tag "Core.DL.Core".
                Log.Debug("Core.DL.Core", e2.Message);
                return null;
            }
        }
	}
}
