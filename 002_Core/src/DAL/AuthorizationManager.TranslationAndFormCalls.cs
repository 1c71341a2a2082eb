/*
 * Wraps remote calls about translation status, PIN-change and registration forms, and account
 * documents as awaitable methods. Each method awaits the matching call on the _source held by the
 * static _me instance, passing the cancellation token and its arguments straight through. It then
 * hands the raw ApiCallCompletedEventArgs to a parser that builds a typed result. Form calls use
 * PaymentSystemsManager's parser and the rest use parsers on _me, so every method works through
 * _me rather than the instance it is called on.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using CheckTranslationProcessCompletedEventArgs = Core.BL.Managers.AuthorizationManager.CheckTranslationProcessCompletedEventArgs;
using CheckTranslationAvailableCompletedEventArgs = Core.BL.Managers.AuthorizationManager.CheckTranslationAvailableCompletedEventArgs;
using GetAccountDocsDetailsCompletedEventArgs = Core.BL.Managers.AuthorizationManager.GetAccountDocsDetailsCompletedEventArgs;
using SendAccountDetailsCompletedEventArgs = Core.BL.Managers.AuthorizationManager.SendAccountDetailsCompletedEventArgs;
using CommonGetFormCompletedEventArgs = Core.BL.Managers.PaymentSystemsManager.CommonGetFormCompletedEventArgs;

namespace Core.DAL
{
    public partial class AuthorizationManager
    {
        /// <summary>
        /// Reports a translation watch status for a batch and transaction.
        /// </summary>
        public async Task<CheckTranslationProcessCompletedEventArgs> CheckTranslationProcess(CancellationToken ct,
                                                                                             string token, long batchId,
                                                                                             long transactionId,
                                                                                             CheckTranslationProcessCompletedEventArgs.
                                                                                                 TranslationWatchStatus
                                                                                                 xStatus,
                                                                                             string error, string operationName, string errorID)
        {
            // The status enum is sent as its underlying int, so renumbering or reordering its
            // members changes what the source receives.
            ApiCallCompletedEventArgs args =
                await
                AuthorizationManager._me._source.CheckTranslationProcess(ct, token, batchId, transactionId, (int)xStatus, error, operationName, errorID);
            // Parsing happens after the await, so a cancelled or failed source call never reaches
            // the parser.
            return AuthorizationManager._me.ParseCheckTranslationProcessCompleted(args);
        }

        /// <summary>
        /// Asks whether a translation is available for the given batch and transaction.
        /// </summary>
        public async Task<CheckTranslationAvailableCompletedEventArgs> CheckTranslationAvailable(CancellationToken ct,
                                                                                                 string token,
                                                                                                 long batchId,
                                                                                                 long transactionId, string errorID)
        {
            ApiCallCompletedEventArgs args =
                await AuthorizationManager._me._source.CheckTranslationAvailable(ct, token, batchId, transactionId, errorID);
            // Uses the translation-available parser, which is separate from the one used for the
            // process status.
            return AuthorizationManager._me.ParseCheckTranslationAvailableCompleted(args);
        }

        public async Task<CommonGetFormCompletedEventArgs> GetChangePinForm(CancellationToken ct, int id, string token,
                                                                            string errorID)
        {
            ApiCallCompletedEventArgs args =
                await AuthorizationManager._me._source.GetChangePinFormTask(ct, id, token, errorID);
            // Both form methods share this static parser, so they return the same
            // CommonGetFormCompletedEventArgs type.
            return PaymentSystemsManager.ParseCommonFormCompleted(args);
        }

        public async Task<CommonGetFormCompletedEventArgs> GetRegistrationForm(CancellationToken ct, string errorID)
        {
            // Only the cancellation token is passed to the source for this form.
            ApiCallCompletedEventArgs args = await AuthorizationManager._me._source.GetRegistrationFormTask(ct);
            return PaymentSystemsManager.ParseCommonFormCompleted(args);
        }

        public async Task<GetAccountDocsDetailsCompletedEventArgs> GetAccountDocsDetails(CancellationToken ct, string token, string errorID)
        {
            ApiCallCompletedEventArgs args = await AuthorizationManager._me._source.GetAccountDocsDetailsTask(ct, token, errorID);
            // Turns the raw call result into account document details.
            return AuthorizationManager._me.ParseGetAccountDocsDetailsCompleted(args);
        }

        /// <summary>
        /// Sends the account details object and the Docs string together in one source call.
        /// </summary>
        public async Task<SendAccountDetailsCompletedEventArgs> SendAccountDetails(CancellationToken ct, string token, AccountDetails details, string Docs, string errorID)
        {
            ApiCallCompletedEventArgs apiCallCompletedEventArgs =
                await AuthorizationManager._me._source.SendAccountDetailsTask(ct, token, details, Docs, errorID);
            // Parsed by the send-details parser, not the docs-details one used above.
            return AuthorizationManager._me.ParseSendAccountDetailsCompleted(apiCallCompletedEventArgs);
        }
    }
}
