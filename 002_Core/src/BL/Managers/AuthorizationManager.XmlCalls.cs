/*
 * Wraps authorization server calls as methods that return a Task. Some forward straight to
 * AuthorizationSource. The rest post a named XML request through
 * AuthorizationTools.SendRequestAsync, giving it an XmlDocumentGetter, an access level from Circ
 * and an argument array. They then attach a continuation that turns the returned XmlDocument into
 * completed-event-args through a matching ManagersTools analyzer. Every such continuation checks a
 * cancelled token first, rethrows a request fault next, and only then parses. Token-based requests
 * read the shared static AuthorizationManager.authToken when called, and most send an empty string
 * in its place when it is null.
 */
using System;
using System.Threading;
using System.Xml;
using System.Net.NetworkInformation;
using Core.DL;
using System.Threading.Tasks;

namespace Core.BL.Managers
{
    static public partial class AuthorizationManager
    {
        /// <summary>
        /// Posts CheckPaypassStatus at the Circ.AccessLvlAnon level and parses the reply with
        /// AnalyzeXmlCheckPaypassStatus. The request argument is the static authToken field, read
        /// at the moment this method runs.
        /// </summary>
        public static Task<AuthorizationManager.CheckPaypassStatusCompletedEventArgs> CheckPaypassStatusTaskAsync(CancellationToken token, string authToken, string langIso3)
        {
            // Casting to object lets the ?? fall back to an empty string whatever the field's
            // declared type, so a null token is sent as "". The continuation gets no cancellation
            // token of its own, so it runs whether the request ends cancelled, faulted or
            // successful.
            return AuthorizationTools.SendRequestAsync<XmlDocument>(Circ.AccessLvlAnon, token, new ASynch.XmlDocumentGetter(), "CheckPaypassStatus", new object[] {((object) AuthorizationManager.authToken) ?? ""}).ContinueWith(
                antecedent =>
                {
                    // Checking that request has not been cancelled
                    if (token.IsCancellationRequested)
                    {
                        // Cancellation is tested before the fault check. Once the token is
                        // cancelled, the caller gets args built with true even if the request also
                        // failed, and antecedent.Result is never read.
                        return new CheckPaypassStatusCompletedEventArgs(true);
                    }

                    if (antecedent.Exception != null)
                    {
                        // antecedent.Exception is an AggregateException. Throwing it faults the
                        // returned task, whose own Exception then wraps this AggregateException
                        // one level deeper.
                        throw antecedent.Exception;
                    }

                    // Reached only after both checks pass. ExecuteSynchronously asks for this
                    // continuation to run on the thread that completed the request rather than
                    // being queued separately.
                    XmlDocument xdoc = antecedent.Result;
                    return ManagersTools.AnalyzeXmlCheckPaypassStatus(xdoc);
                }

                , TaskContinuationOptions.ExecuteSynchronously
            );
        }

        /// <summary>
        /// Follows the same request-and-parse pattern as the paypass check, sending RenewToken with
        /// the current static authToken at the Circ.AccessLvlAnon level.
        /// </summary>
        public static Task<RenewTokenWithInfoCompletedEventArgs> RenewTokenWithInfoTaskAsync(System.Threading.CancellationToken token, string LangIso3)
        {
            return AuthorizationTools.SendRequestAsync<XmlDocument>(Circ.AccessLvlAnon, token, new Core.DL.ASynch.XmlDocumentGetter(), "RenewToken", new object[] { ((object)AuthorizationManager.authToken) ?? "" }).ContinueWith(
                    antecedent =>
                    {
                        // Checking if request has not been cancelled
                        if (token.IsCancellationRequested)
                        {
                            return new RenewTokenWithInfoCompletedEventArgs(true);
                        }
                        if (antecedent.Exception != null)
                        {
                            throw antecedent.Exception;
                        }

                        XmlDocument doc = antecedent.Result;

                        // The second argument is the token's state right now. The check above saw
                        // it as false, so it is true only if cancellation was requested in
                        // between.
                        return ManagersTools.AnalyzeXmlRenewToken(doc, token.IsCancellationRequested);
                    }, TaskContinuationOptions.ExecuteSynchronously
                 );
        }

        /// <summary>
        /// This overload takes the old token explicitly and leaves both the request and its parsing
        /// to AuthorizationSource, whereas the overload above builds the request itself.
        /// </summary>
        public static Task<RenewTokenWithInfoCompletedEventArgs> RenewTokenWithInfoTaskAsync(System.Threading.CancellationToken token, string sOldAuthToken, string LangIso3)
        {
            return DL.AuthorizationSource.RenewTokenWithInfoTaskAsync(token, sOldAuthToken, LangIso3);
        }

        /// <summary>
        /// lastShowAuthFrameCode defaults to 0 when omitted and is forwarded unchanged together
        /// with the credentials and device id.
        /// </summary>
        public static Task<AuthorizationManager.GetTokenCompletedEventArgs> GetTokenTaskAsync(System.Threading.CancellationToken token, string login, string password, string deviceId, int lastShowAuthFrameCode = 0)
        {
            return DL.AuthorizationSource.GetTokenTaskAsync(token, login, password, deviceId, lastShowAuthFrameCode);
        }

        /// <summary>
        /// forced defaults to false and is handed to AuthorizationSource as it is; any effect it
        /// has is decided there.
        /// </summary>
        public static Task<GetAccountInfoCompletedEventArgs> GetAccountInfoTaskAsync(System.Threading.CancellationToken token, string LangIso3, bool forced = false)
        {
            return Core.DL.AuthorizationSource.GetAccountInfoTaskAsync(token, LangIso3, forced);
        }

        public static Task<GetAccountDetailsCompletedEventArgs> GetAccountDetailsTaskAsync(System.Threading.CancellationToken token, string LangIso3)
        {
            return Core.DL.AuthorizationSource.GetAccountDetailsTaskAsync(token, LangIso3);
        }

        public static Task<GetAdditionalMenuContentCompletedEventArgs> GetAdditionalMenuContentTaskAsync(System.Threading.CancellationToken token, string langIso3)
        {
            return Core.DL.AuthorizationSource.GetAdditionalMenuContentTaskAsync(token, langIso3);
        }

        public static Task<GetAdditionalMenuPageCompletedEventArgs> GetAdditionaMenuPageTaskAsync(System.Threading.CancellationToken token, string param, string langIso3)
        {
            return Core.DL.AuthorizationSource.GetAdditionalMenuPageTaskAsync(token, param, langIso3);
        }

        /// <summary>
        /// This overload has no old-token argument, while the one below supplies one; both only
        /// forward to AuthorizationSource.
        /// </summary>
        public static Task<RenewTokenCompletedEventArgs> RenewTokenTaskAsync(System.Threading.CancellationToken token)
        {
            return Core.DL.AuthorizationSource.RenewTokenTaskAsync(token);
        }

        public static Task<RenewTokenCompletedEventArgs> RenewTokenTaskAsync(System.Threading.CancellationToken token, string sOldAuthToken)
        {
            return Core.DL.AuthorizationSource.RenewTokenTaskAsync(token, sOldAuthToken);
        }

        /// <summary>
        /// The result type is declared in PaymentSystemsManager, not in this class.
        /// </summary>
        public static Task<PaymentSystemsManager.CommonGetFormCompletedEventArgs> GetRegistrationFormTaskAsync(System.Threading.CancellationToken token)
        {
            return AuthorizationSource.GetRegistrationFormTaskAsync(token);
        }

        /// <summary>
        /// Requests GetAccountDocsDetails at the Circ.AccessLvlMember level, sending the static
        /// authToken (or "" when null), and parses the reply with AnalyzeXmlAccountDocsDetails.
        /// </summary>
        public static Task<AuthorizationManager.GetAccountDocsDetailsCompletedEventArgs> GetAccountDocsDetailsTaskAsync(System.Threading.CancellationToken token, string LangIso3)
        {
            return AuthorizationTools.SendRequestAsync<XmlDocument>(Circ.AccessLvlMember, token, new ASynch.XmlDocumentGetter(), "GetAccountDocsDetails", new object[] { ((object)AuthorizationManager.authToken) ?? "" }).ContinueWith(
                antecedent =>
                {
                    // Checking if request has not been cancelled
                    if (token.IsCancellationRequested)
                    {
                        return new GetAccountDocsDetailsCompletedEventArgs(true);
                    }
                    if (antecedent.Exception != null)
                    {
                        throw antecedent.Exception;
                    }

                    XmlDocument doc = antecedent.Result;

                    return ManagersTools.AnalyzeXmlAccountDocsDetails(doc);
                }
                 , TaskContinuationOptions.ExecuteSynchronously
             );

        }
        public static Task<CheckTranslationAvailableCompletedEventArgs> CheckTranslationAvailableCompletedEventArgsTaskAsync(System.Threading.CancellationToken token, long idTranslation, long idEvent, string LangIso3)
        {
            // The argument array is positional. Here idTranslation goes first, while
            // CheckTranslationProcess below puts idEvent first, so keep each order as it is when
            // editing either method.
            return AuthorizationTools.SendRequestAsync<XmlDocument>(Circ.AccessLvlMember, token, new ASynch.XmlDocumentGetter(),"CheckTranslationAvailable", new object[] { idTranslation, idEvent }).ContinueWith(
               antecedent =>
               {
                   // Checking that request has not been cancelled
                   if (token.IsCancellationRequested)
                   {
                       return new CheckTranslationAvailableCompletedEventArgs(true);
                   }
                   if (antecedent.Exception != null)
                   {
                       throw antecedent.Exception;
                   }

                   XmlDocument doc = antecedent.Result;
                   return ManagersTools.AnalyzeXmlCheckTranslationAvailable(doc);

               }, TaskContinuationOptions.ExecuteSynchronously
           );
        }
        public static Task<CheckTranslationProcessCompletedEventArgs> CheckTranslationProcessCompletedTaskAsync(System.Threading.CancellationToken token, long idEvent, long idTranslation, CheckTranslationProcessCompletedEventArgs.TranslationWatchStatus watchStatus, string key, string hash, string LangIso3)
        {
            // watchStatus is sent as its underlying int value, after the two ids and before key
            // and hash, at the Circ.AccessLvlMember level.
            return AuthorizationTools.SendRequestAsync<XmlDocument>(Circ.AccessLvlMember, token, new ASynch.XmlDocumentGetter(),"CheckTranslationProcess", new object[] { idEvent, idTranslation, (int)watchStatus, key, hash }).ContinueWith(
                antecedent =>
                {
                    // Checking that request has not been cancelled
                    if (token.IsCancellationRequested)
                    {
                        return new CheckTranslationProcessCompletedEventArgs(true);
                    }

                    if (antecedent.Exception != null)
                    {
                        throw antecedent.Exception;
                    }

                    XmlDocument xdoc = antecedent.Result;
                    return ManagersTools.AnalyzeXmlCheckTranslationProcess(xdoc);
                }

                , TaskContinuationOptions.ExecuteSynchronously
            );
        }

        public static Task<SendAccountDetailsCompletedEventArgs> SendAccountDetailsTaskAsync(System.Threading.CancellationToken token, AccountDetails accountDetails, string psw, string LangIso3)
        {
            // The payload document is built from the details and password before the request
            // starts, on the calling thread. An exception from this conversion is therefore thrown
            // straight to the caller instead of faulting the returned task.
            XmlDocument doc = DL.AuthorizationTools.ConvertToXmlDocumentForSentAccountInfo(accountDetails, psw);
            // Unlike the other requests, the token is cast to AuthToken rather than replaced with
            // an empty string, and the built document travels as the second argument.
            return AuthorizationTools.SendRequestAsync<XmlDocument>(Circ.AccessLvlMember, token, new ASynch.XmlDocumentGetter(), "SendAccountInfo", new object[] { (AuthToken)AuthorizationManager.authToken, doc }).ContinueWith(
                antecedent =>
                {
                    // Checking that request has not been cancelled
                    if (token.IsCancellationRequested)
                    {
                        return new SendAccountDetailsCompletedEventArgs(true);
                    }
                    if (antecedent.Exception != null)
                    {
                        throw antecedent.Exception;
                    }

                    XmlDocument xdoc = antecedent.Result;
                    // Along with the reply, the analyzer receives the original details and
                    // password, which the continuation captures from this method's parameters.
                    return ManagersTools.AnalyzeXmlSendAccountInfo(xdoc, accountDetails, psw);


                }, TaskContinuationOptions.ExecuteSynchronously
             );

        }
    }
}
