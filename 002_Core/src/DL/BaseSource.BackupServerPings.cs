using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using fastJSON;
using ModernHttpClient;
using WebSocket4Net;
using Android.OS;
using Core.BL.Managers;

namespace Core.DL
{
	public partial class BaseSource
	{
		/// <summary>
		/// Refreshes the server lists: tries the main API first, and only if that fails asks every
		/// backup source in parallel. All failures are swallowed, so callers never see an exception
		/// from here.
		/// </summary>
		async Task BackupServerPings (CancellationToken cancellationToken)
		{
			// Re-entry guard: a refresh already in progress makes later calls return at once; the
			// finally block always reopens it.
			if (!CanUpdateSources)
				return;

			CanUpdateSources = false;
			bool success = false;
			bool sourcesUpdated = false;

			try
			{
				ApiCallCompletedEventArgs e = await GetApiRequestTask(ANDROID_API_REF + API_METHOD_GET_SOURCES, cancellationToken);
				if (e != null && e.Error == null)
				{
					var r = ParseGetSourcesCompleted(e);
					if (r != null && r.Error == null)
					{
						sourcesUpdated = UpdateSources(r.Sources);
						success = true;
					}
				}

				// The fallback runs only when the main API gave no usable result, including when
				// it returned a parsed error.
				if (!success)
				{
					HttpClientHandler handler = null;
					if (_flag)
						handler = new NativeMessageHandler(false, true, null) { Proxy = WebProxy, UseProxy = WebProxy != null, UseCookies = false };
					else
						handler = new HttpClientHandler { Proxy = WebProxy, UseProxy = WebProxy != null, UseCookies = false };

					using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
					{
						var ts = new CancellationTokenSource();
						CancellationToken token = ts.Token;

						client.DefaultRequestHeaders.UserAgent.Add(new ProductInfoHeaderValue(new ProductHeaderValue(UserAgent)));

						// Linking lets the caller's token cancel every backup request at once.
						var cts = CancellationTokenSource.CreateLinkedTokenSource(token, cancellationToken);

						List<Task<Tuple<List<CoreServer>, List<CoreWebsocketServer>, List<string>>>> runningPings =
							CoreSources.Select(server => GetSourcesCoreServersFromSingle(server, client, cts.Token)).ToList();

						// WhenAny over the shrinking list visits each source once in completion
						// order. Each finished result is merged as it arrives, and any merge that
						// reports a change sets sourcesUpdated.
						while (runningPings.Count > 0)
						{
							Task<Tuple<List<CoreServer>, List<CoreWebsocketServer>, List<string>>> active = 
								await Task.WhenAny(runningPings);

							if (active != null)
							{
								sourcesUpdated |= UpdateSources(active.Result);
								runningPings.Remove(active);
							}
						}
					}
				}

				// Listeners are notified once, after all merging, and only if an update reported a
				// change.
				if (sourcesUpdated)
					SourcesSyncronized?.Invoke(null, null);
			}
			catch (Exception)
			{
			}
			finally
			{
				CanUpdateSources = true;
			}
		}

		/// <summary>
		/// Returns true only when the body is exactly "test". Returns null when cancelled and false
		/// on any other failure.
		/// </summary>
		async Task<bool?> PingServer(CoreServer coreServer, string protocolVersion, string contentLocation, CancellationToken cancellationToken)
		{
			HttpResponseMessage response = null;

			if (_httpClient == null)
				CreateHttpClient();
			if (string.IsNullOrWhiteSpace(UserAgent))
				throw new InvalidOperationException("Can't call any API methods without User-Agent being set.");
			string url = ANDROID_API_REF + API_METHOD_PING_HOST.Replace("{TRIES}", coreServer.ToString());
			try
			{
				var nativeRequest = new HttpRequestMessage(HttpMethod.Get, url);
				_addHeadersToHttpRequest(nativeRequest, UserAgent, protocolVersion, contentLocation);
				response = await _httpClient.SendAsync(nativeRequest, cancellationToken);
				response.EnsureSuccessStatusCode();

				_updateUpdateIdInHttpResponse(response);

				string result = await response.Content.ReadAsStringAsync();
				return result == "test";
			}
			catch (OperationCanceledException)
			{
				return null;
			}
			catch (Exception)
			{
				// ignored
			}
			finally
			{
				response?.Dispose();
			}

			return false;
		}

		/// <summary>
		/// Returns null on cancellation, a non-success status, or any decrypt or parse error, so
		/// one bad source never fails the whole refresh.
		/// </summary>
		static async Task<Tuple<List<CoreServer>, List<CoreWebsocketServer>, List<string>>> GetSourcesCoreServersFromSingle (string server, HttpClient client, CancellationToken cancellationToken)
		{
			HttpContent content = null;
			HttpResponseMessage response = null;

			try
			{
				response = await client.GetAsync(server, cancellationToken);
				if (cancellationToken.IsCancellationRequested || response == null)
					return null;

				response.EnsureSuccessStatusCode();
				content = response.Content;

				string result = await content.ReadAsStringAsync();
				return ParseSources(configCihper.Decrypt(result));
			}
			catch (Exception)
			{
				// ignored
			}
			finally
			{
				response?.Dispose();
				content?.Dispose();
			}

			return null;
		}
	}
}
