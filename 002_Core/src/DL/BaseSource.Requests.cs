/*
 * Sends GET and POST calls to an API through a shared HttpClient, trying the addresses in CoreIPs
 * in turn and reporting most outcomes as an ApiCallCompletedEventArgs instead of throwing.
 * ApiGetAsync and ApiPostAsync both pass into ExecuteApiCallAsync. It first takes an availability
 * slot when availabilityId is positive, then waits on the limitter semaphore, builds the request
 * body once and loops over servers picked by TakeServer. Each response goes through CheckResponse;
 * parse errors and send failures move on to the next server, and near the attempt limit the failed
 * server is pinged before an error is reported. The shared _coreServerIndex, limitter and
 * semaphoreSlim are what concurrent calls have in common.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Core.BL;
using Exception = System.Exception;

namespace Core.DL
{
    /// <summary>
    /// Представляет прародитель всех DL-классов.
    /// </summary>
    public partial class BaseSource
    {
        #region Внутренние типы

        public delegate void WebSocketEventHandler(object sender, WebSocketType args);
        public delegate void WebSocketMessageReceivedEventHandler(object sender, WebSocketMessageRawDataReceivedEventArgs args);

        #endregion

        /// <summary>
        /// Выполняет GET-запрос к API.
        /// </summary>
        protected async Task<ApiCallCompletedEventArgs> ApiGetAsync(string url, CancellationToken token, string authToken, string sessionId, int availabilityId)
        {
            // Null parameters and files mean no body is built, so request.Content stays unset for
            // GET.
            return await ExecuteApiCallAsync(url, token, HttpMethod.Get, authToken, sessionId, availabilityId, null, null);
        }

        /// <summary>
        /// Выполняет POST-запрос к API.
        /// </summary>
        protected async Task<ApiCallCompletedEventArgs> ApiPostAsync(string url, CancellationToken token, string authToken, string sessionId, int availabilityId, List<KeyValuePair<string, string>> parameters, List<string> files)
        {
            // A non-null files list makes the body multipart, even when it is empty; parameters
            // alone give a form-url-encoded body.
            return await ExecuteApiCallAsync(url, token, HttpMethod.Post, authToken, sessionId, availabilityId, parameters, files);
        }

        /// <summary>
        /// Cancellation and send failures come back as CallError results, but a blank UserAgent or
        /// a file that can't be read escapes as an exception.
        /// </summary>
        private async Task<ApiCallCompletedEventArgs> ExecuteApiCallAsync(string url, CancellationToken token, HttpMethod method, string authToken, string sessionId, int availabilityId, List<KeyValuePair<string, string>> parameters, List<string> files)
        {
            // requestToken stays None when availabilityId is 0 or less, so in that case the
            // caller's token cannot cancel the limitter wait or the sends.
            CancellationToken requestToken = CancellationToken.None;
            // A refused slot returns BL code 4 before the try, so ReleaseIsAvailable is not called
            // for a slot that was never taken.
            if (availabilityId > 0 && !CheckIsAvailable(availabilityId, token, out requestToken))
                return new ApiCallCompletedEventArgs(new CallError(CallError.ErrorTypes.BL, 4L, url, null, authToken, sessionId), APIActionCodes.NoAction);

            CallError lastError = null;
            string lastUrl = url;
            try
            {
                // This check runs before limitter is entered, so a blank UserAgent throws without
                // holding a semaphore slot.
                if (string.IsNullOrWhiteSpace(UserAgent))
                    throw new InvalidOperationException("<unreadable>");

                // Index 0 asks for the starting server; the ref lets TakeServer move the index
                // shared with later calls.
                CoreServer server = TakeServer(0, CoreIPs, ref _coreServerIndex) as CoreServer;

                // The flag keeps the finally from releasing limitter when WaitAsync was cancelled
                // before the slot was granted.
                bool semaphoreEntered = false;
                try
                {
                    // A cancelled wait throws OperationCanceledException, which the outer catch
                    // turns into BL code 5.
                    await limitter.WaitAsync(requestToken);
                    semaphoreEntered = true;

                    int attempt = 0;
                    // The body is built once, before the retry loop, and each request for a
                    // server gets a new HttpContent holding a copy of the built bytes.
                    HttpContent content = null;
                    if (files != null)
                    {
                        MultipartFormDataContent multipart = new MultipartFormDataContent();
                        content = multipart;
                        if (parameters != null)
                        {
                            foreach (KeyValuePair<string, string> parameter in parameters)
                            {
                                // Null or empty values are left out of the multipart body, while
                                // the form-url-encoded branch passes every pair unchanged.
                                if (!string.IsNullOrEmpty(parameter.Value))
                                    multipart.Add(new StringContent(parameter.Value), string.Format("{0}", parameter.Key));
                            }
                        }
                        // Each file is read whole into memory before any request is sent.
                        foreach (string file in files)
                            multipart.Add(new ByteArrayContent(File.ReadAllBytes(file)), "<unreadable>", string.Concat("<unreadable>", file, "<unreadable>"));
                    }
                    else if (parameters != null)
                    {
                        content = new FormUrlEncodedContent(parameters);
                    }

                    // Serializing once lets every retry send the same bytes; the Content-Type
                    // copied from content keeps the multipart boundary in the header matching the
                    // one inside those bytes.
                    byte[] contentBytes = content != null ? await content.ReadAsByteArrayAsync() : null;

                    // The loop allows one attempt more than the number of CoreIPs. With 3
                    // addresses, at most 4 attempts are made, unless TakeServer returns null
                    // first.
                    while (attempt <= CoreIPs.Count() && server != null)
                    {
                        bool failed = false;
                        string failMessage = "";
                        attempt++;
                        // A relative url is joined to BaseUrl with exactly one slash, so "/items"
                        // and "items" both become BaseUrl + "/items"; absolute urls are kept, and
                        // in both cases SERVER_IP_TAG is replaced by the current server's text.
                        string requestUrl = (url.Contains("://") ? url : BaseUrl + "/" + url.TrimStart('/')).Replace(SERVER_IP_TAG, server.ToString());
                        lastUrl = requestUrl;

                        try
                        {
                            HttpRequestMessage request = new HttpRequestMessage(method, requestUrl);
                            // A new HttpRequestMessage with its own headers is built for each
                            // attempt, because a sent request message cannot be sent again.
                            _addHeadersToHttpRequest(request, UserAgent, authToken, sessionId);
                            if (content != null)
                            {
                                request.Content = new ByteArrayContent(contentBytes);
                                request.Content.Headers.ContentType = content.Headers.ContentType;
                            }

                            using (HttpResponseMessage response = await HttpClientInstance.SendAsync(request, requestToken))
                            {
                                // lastError is set before EnsureSuccessStatusCode throws, so the
                                // HTTP status survives as the reported error if the later attempts
                                // fail too.
                                if (!response.IsSuccessStatusCode)
                                    lastError = new CallError(CallError.ErrorTypes.Network, 4L, requestUrl, response.StatusCode.ToString(), authToken, sessionId);
                                response.EnsureSuccessStatusCode();

                                // This runs only for successful responses, since a failed status
                                // has already thrown.
                                _updateUpdateIdInHttpResponse(response);
                                string responseText = await response.Content.ReadAsStringAsync();
                                ApiCallCompletedEventArgs result = await CheckResponse(responseText, requestUrl, authToken, sessionId);

                                // Code 566 shows the server's message at most once at a time:
                                // Wait(10) gives up after 10 ms if another call already holds
                                // semaphoreSlim.
                                if (result.Error != null && result.Error.ErrorType == CallError.ErrorTypes.API && result.Error.Code == 566L)
                                {
                                    if (_modalUserMessageEvent != null && semaphoreSlim.Wait(10))
                                    {
                                        _modalUserMessageEvent(this, new ModalUserMessageEventArgs(null, result.Error.Message, false));
                                        StartApiCheck();
                                    }
                                }

                                // Throwing here sends a parse error to the general catch below, so
                                // it counts as a failed attempt and the next server is tried.
                                if (result.Error != null && result.Error.ErrorType == CallError.ErrorTypes.Parse)
                                {
                                    lastError = result.Error;
                                    throw new Exception(string.Format("<unreadable>", result.Error.Code, result.Error.Message));
                                }

                                // Any result that reaches this point is returned at once.
                                // Switching to the next IP here only moves _coreServerIndex for
                                // later calls.
                                if (result != null && result.ApiAction != APIActionCodes.NoAction)
                                {
                                    switch (result.ApiAction)
                                    {
                                        case APIActionCodes.SwitchToNextIp:
                                            server = TakeServer(attempt, CoreIPs, ref _coreServerIndex) as CoreServer;
                                            break;
                                        case APIActionCodes.ReSelectSegment:
                                            // The event is raised with null arguments, and the
                                            // same result is still returned to the caller.
                                            ReSelectSegmentNeedeEvent?.Invoke(this, null);
                                            break;
                                    }
                                }

                                // API errors other than parse errors, including code 566, are
                                // returned to the caller without trying another server.
                                return result;
                            }
                        }
                        catch (OperationCanceledException ex)
                        {
                            // When the exception's own token reports cancellation, BL code 5 is
                            // returned at once; any other OperationCanceledException is treated as
                            // an ordinary failure and the loop goes on.
                            if (ex.CancellationToken.IsCancellationRequested)
                                return new ApiCallCompletedEventArgs(new CallError(CallError.ErrorTypes.BL, 5L, requestUrl, "<unreadable>", authToken, sessionId), APIActionCodes.NoAction);
                            failed = true;
                            failMessage = ex.Message;
                        }
                        catch (Exception ex)
                        {
                            failed = true;
                            failMessage = ex.Message;
                        }

                        if (failed)
                        {
                            // A copy of the failing server is kept, because TakeServer on the
                            // next line replaces the server reference and may move the shared
                            // index.
                            CoreServer failedServer = (CoreServer)server.Clone();
                            server = TakeServer(attempt, CoreIPs, ref _coreServerIndex) as CoreServer;
                            // The availability check runs only once the attempt count reaches
                            // CoreIPs.Count(); before that, the loop goes on to the next
                            // server.
                            if (attempt < CoreIPs.Count())
                                continue;

                            // A null ping result means the server's state is unknown and falls
                            // through to the general error; only an explicit false gives Network
                            // code 3.
                            bool? serverAvailable = await PingServer(failedServer, authToken, sessionId, requestToken);
                            if (serverAvailable.HasValue && !serverAvailable.Value)
                                return new ApiCallCompletedEventArgs(new CallError(CallError.ErrorTypes.Network, 3L, lastUrl, "<unreadable>", authToken, sessionId), APIActionCodes.NoAction);

                            // lastError takes precedence, so a recorded HTTP status or parse error
                            // is reported instead of the exception message.
                            CallError error = lastError ?? new CallError(CallError.ErrorTypes.Network, 0L, lastUrl, failMessage, authToken, sessionId);
                            // NetworkTroubles is raised for this general failure but not for the
                            // code 3 result of the ping.
                            NetworkTroubles(this, null);
                            return new ApiCallCompletedEventArgs(error, APIActionCodes.NoAction);
                        }
                    }

                    // Reached when TakeServer returns null or the attempt limit runs out without
                    // a return inside the loop.
                    CallError finalError = lastError ?? new CallError(CallError.ErrorTypes.Network, 0L, lastUrl, "<unreadable>", authToken, sessionId);
                    // The exhausted-loop path raises the same NetworkTroubles event as the failure
                    // path inside the loop.
                    NetworkTroubles(this, null);
                    return new ApiCallCompletedEventArgs(finalError, APIActionCodes.NoAction);
                }
                catch (OperationCanceledException)
                {
                    // This catches cancellation from limitter.WaitAsync or from PingServer; unlike
                    // the other results, it passes null for the auth token and session id.
                    return new ApiCallCompletedEventArgs(new CallError(CallError.ErrorTypes.BL, 5L, lastUrl, "<unreadable>", null, null), APIActionCodes.NoAction);
                }
                finally
                {
                    // The slot is released only when it was entered, whichever return or exception
                    // leaves the block.
                    if (semaphoreEntered)
                        limitter.Release();
                }
            }
            finally
            {
                // ReleaseIsAvailable gets the same availabilityId that was passed in, including
                // values of 0 or less, for which no slot was checked.
                ReleaseIsAvailable(availabilityId);
            }
        }
    }
}
