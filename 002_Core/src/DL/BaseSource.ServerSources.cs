/*
 * Keeps the lists of core servers, websocket servers and API URLs that this class uses, and picks
 * servers from them in rotation. ParseSources turns a JSON reply into the three lists, returning
 * null on any structural failure. UpdateSources swaps in each non-empty list that differs from the
 * stored one and reports whether anything changed. TakeServer hands out servers round-robin
 * through a shared index guarded by _serverIndexLock. CreateHttpClient rebuilds the handler and
 * client, and CallApi converts request failures into error results instead of exceptions.
 */
using Core.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using fastJSON;
using Core.BL;
using ModernHttpClient;

namespace Core.DL
{
    public partial class BaseSource
    {
        #region Private functions

        /// <summary>
        /// Returns the server at serverIndex, first advancing the index when needIp is positive.
        /// With 3 servers and index 2, needIp 1 gives 3 % 3 = 0, so the first server is returned.
        /// If the index is out of range and was not advanced, for example because the list shrank,
        /// the index is reset to 0 and null is returned; the next call then starts from the first
        /// server.
        /// </summary>
        private static CommonCoreServer TakeServer(int needIp, IEnumerable<CommonCoreServer> servers, ref int serverIndex)
        {
            lock (servers)
            {
                lock (_serverIndexLock)
                {
                    if (needIp > 0)
                    {
                        Interlocked.Increment(ref serverIndex);
                        serverIndex = serverIndex % servers.Count();
                    }

                    if (serverIndex < servers.Count())
                    {
                        return servers.ElementAt(serverIndex);
                    }

                    serverIndex = 0;
                }
            }
            return null;
        }
        #endregion

        #region Public functions

        /// <summary>
        /// A null args gives null. An error already on args is passed through with a null payload.
        /// </summary>
        public GetSourcesCompletedEventArgs ParseGetSourcesCompleted(ApiCallCompletedEventArgs args)
        {
            if (args == null)
            {
                return null;
            }

            string json = null;

            if (args.Error == null)
            {
                try
                {
                    string message = "response";
                    BaseParser.CheckAttribute(args.Reply, "response", typeof(string), message);
                    json = Convert.ToString(args.Reply["response"]);
                }
                catch (Exception tr)
                {
                    Logging.Error(tr.Message);
                    // The parse failure replaces the missing error, so callers see code 2 and a
                    // null payload instead of an exception.
                    args.Error = new CallError(CallError.ErrorTypes.Parse, 2L, args.Url, tr.Message, null, null);
                    json = null;
                }
            }
            return new GetSourcesCompletedEventArgs(json, args.Error);
        }

        public bool UpdateSources(Tuple<List<CoreServer>, List<CoreWebsocketServer>, List<string>> Sources)
        {
            var needUpdIp = false;
            var needUpdWsIp = false;
            var needUpdSource = false;

            if (Sources != null)
            {
                // A list is replaced only when the incoming one is non-empty and differs by Ip and
                // Port. Current [A:80, B:80] against new [A:80, B:81] gives 1 missing on each
                // side, so it is replaced. The count check also catches duplicates: [A] against
                // [A, A] has no missing items but different lengths. An empty incoming list never
                // clears the stored one.
                if (Sources.Item1.Count > 0 && ((CoreIPs.Count(x => Sources.Item1.Count(z => z.Ip.Equals(x.Ip) && z.Port == x.Port) == 0) + Sources.Item1.Count(x => CoreIPs.Count(z => z.Ip.Equals(x.Ip) && z.Port == x.Port) == 0)) > 0 ||
                    Sources.Item1.Count != CoreIPs.Count()))
                {
                    needUpdIp = true;
                    CoreIPs = Sources.Item1.ToArray();
                }
                if (Sources.Item2.Count > 0 && ((CoreWebsocketIPs.Count(x => Sources.Item2.Count(z => z.Ip.Equals(x.Ip) && z.Port == x.Port) == 0) + Sources.Item2.Count(x => CoreWebsocketIPs.Count(z => z.Ip.Equals(x.Ip) && z.Port == x.Port) == 0)) > 0 ||
                    Sources.Item2.Count != CoreWebsocketIPs.Count()))
                {
                    needUpdWsIp = true;
                    CoreWebsocketIPs = Sources.Item2.ToArray();
                }
                // Same rule for the API URL strings, compared by value.
                if (Sources.Item3.Count > 0 && ((CoreSources.Count(x => Sources.Item3.Count(z => z.Equals(x)) == 0) + Sources.Item3.Count(x => CoreSources.Count(z => z.Equals(x)) == 0)) > 0 ||
                    Sources.Item3.Count != CoreSources.Count()))
                {
                    needUpdSource = true;
                    CoreSources = Sources.Item3.ToArray();
                }
                return needUpdIp || needUpdWsIp || needUpdSource;
            }
            // A null tuple, such as the one ParseSources returns on failure, counts as no change.
            return false;
        }

        public async Task GetSources(CancellationToken token)
        {
            await BackupServerPings(token);
        }

        private static Tuple<List<CoreServer>, List<CoreWebsocketServer>, List<string>> ParseSources(string response)
        {
            List<string> plan = new List<string>();
            List<CoreServer> servers = new List<CoreServer>();
            List<CoreWebsocketServer> websocketServers = new List<CoreWebsocketServer>();
            try
            {
                // The "servers" and "apis" lists are required: if either is missing or malformed,
                // or the JSON cannot be parsed, the catch below returns null for the whole reply.
                var json = fastJSON.JSON.Parse(response) as Dictionary<string, object>;
                Core.DAL.BaseParser.CheckAttribute(json, "servers", typeof (List<object>), "response");
                foreach (var server in json["servers"] as List<object>)
                {
                    var ss = CoreServer.FromJSON(server);
                    // Entries that FromJSON returns as null are dropped without failing the reply.
                    if (ss != null)
                    {
                        servers.Add(ss);
                    }
                }
                if (Core.DAL.BaseParser.HasOptionalAttribute(json, "websocket_servers", typeof (List<object>), "response"))
                {
                    foreach (var server in json["websocket_servers"] as List<object>)
                    {
                        // Each websocket entry is guarded on its own, so one bad entry is logged
                        // to the console and skipped while the rest are kept.
                        try
                        {
                            var ss = CoreWebsocketServer.FromJSON(server);
                            if (ss != null)
                            {
                                websocketServers.Add(ss);
                            }
                        }
                        catch (Exception tr)
                        {
                            Console.WriteLine(tr.Message);
                        }
                    }
                }
                Core.DAL.BaseParser.CheckAttribute(json, "apis", typeof (List<object>), "response");
                foreach (var api in json["apis"] as List<object>)
                {
                    Core.DAL.BaseParser.CheckAttribute(api, "api_url", typeof (string), "api_url");
                    var url = Convert.ToString((api as Dictionary<string, object>)["api_url"]);
                    Uri uri;
                    // Only absolute http or https URLs are kept. Other URLs are skipped silently,
                    // but an entry without a string api_url fails the whole reply.
                    if (Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                        (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    {
                        plan.Add(url);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return new Tuple<List<CoreServer>, List<CoreWebsocketServer>, List<string>>(servers, websocketServers, plan);
        }

        /// <summary>
        /// Handler and client are built under the locker_instance lock, so a concurrent call cannot see a new
        /// handler paired with an old client.
        /// </summary>
        private static void CreateHttpClient()
        {
            lock (locker_instance)
            {
                // _flag selects the native handler; both branches disable cookies and enable the
                // proxy only when WebProxy is set.
                if (_flag)
                {
                    _httpClientHandler = new NativeMessageHandler(false, true)
                    {
                        Proxy = WebProxy,
                        UseProxy = WebProxy != null,
                        UseCookies = false
                    };
                }
                else
                {
                    _httpClientHandler = new HttpClientHandler();
                    _httpClientHandler.Proxy = WebProxy;
                    _httpClientHandler.UseProxy = WebProxy != null;
                    _httpClientHandler.UseCookies = false;
                }
                // Compression is only requested from handlers that report support for it.
                if (_httpClientHandler.SupportsAutomaticDecompression)
                {
                    _httpClientHandler.AutomaticDecompression = System.Net.DecompressionMethods.GZip |
                                                System.Net.DecompressionMethods.Deflate;
                }
                _httpClient = new HttpClient(_httpClientHandler);
                // The initialise delegate runs before the configure delegate, and both run inside
                // the lock on the fresh client.
                _initializeHttpClient(_httpClient);
                _configureHttpClient(_httpClient);
            }
        }

        private async Task<ApiCallCompletedEventArgs> CallApi(string url, string Key, string Message = null, string Parameter = null)
        {
            ApiCallCompletedEventArgs result;
            try
            {
                // The request runs with CancellationToken.None, so it cannot be cancelled from
                // here.
                var task = await GetApiRequestTask(url, CancellationToken.None);
                result = task;
            }
            catch (Exception tr)
            {
                // Any exception becomes an Unknown error with code 3, carrying the optional
                // Message and Parameter, so callers always get a result object.
                result = new ApiCallCompletedEventArgs(new CallError(CallError.ErrorTypes.Unknown, 3L, url, tr.Message, Message, Parameter), 0);
            }
            return result;
        }

        #endregion
    }
}
