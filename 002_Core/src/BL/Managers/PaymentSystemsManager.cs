/*
 * Wraps the data-layer payment calls for the app. Each method checks the session where one is
 * needed, forwards the call with the session token and returns the data layer's result object
 * unchanged. Calls that need a session but find none return a BL-type error object and contact no
 * server. Server errors go to AuthorizationManager.CheckAuthorizationError before the result is
 * returned. The shared static WithdrawalOpsLimit is set from the server's delay after successful
 * withdrawal calls, and goes back to DateTime.MinValue when authorization is lost.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.DL;

namespace Core.BL.Managers
{
    public static class PaymentSystemsManager
    {
        /// <summary>
        /// Marks the moment before which another withdrawal should wait; DateTime.MinValue means no
        /// wait is in effect. It is set to DateTime.Now plus the server's delay in seconds, so a
        /// delay of 90 gives a limit 90 seconds after the call returns.
        /// </summary>
        public static DateTime WithdrawalOpsLimit;

        /// <summary>
        /// Runs once, before the class is first used, so the logout handler exists only from then
        /// on. A logout before that time has nothing to clear, because the field could not have
        /// left MinValue yet.
        /// </summary>
        static PaymentSystemsManager()
        {
            WithdrawalOpsLimit = DateTime.MinValue;

            // A logout clears any pending wait, so the next session does not start with a limit
            // from the old one. A true argument leaves the field as it is.
            AuthorizationManager.AuthorizationChanged +=
                delegate(bool authorized) { if (authorized == false) WithdrawalOpsLimit = DateTime.MinValue; };
        }

        /// <summary>
        /// Holds the result of a form submission: a success flag, error messages keyed by string,
        /// the next form to show, a gateway URL and the delay that SubmitFormTaskAsync reads for
        /// withdrawals.
        /// </summary>
        public class CommonMakeOperationEventArgs : BaseApiCallCompletedEventArgs
        {
            public bool Succeeded;
            public Dictionary<string, string> ErrorMessages;
            public long NextOperationDelay;
            public string GatewayUrl;
            public CommonGetFormCompletedEventArgs NextForm;

            public CommonMakeOperationEventArgs(bool succeeded, Dictionary<string, string> messages, CommonGetFormCompletedEventArgs nextForm, string gatewayUrl, CallError error) : base(error)
            {
                Succeeded = succeeded;
                ErrorMessages = messages;
                NextForm = nextForm;
                GatewayUrl = gatewayUrl;
            }
        }

        /// <summary>
        /// Submits a payment form, signed in or not depending on AuthNeeded, and updates the
        /// withdrawal wait after a withdrawal. The app's common forms (registration) call it without the last two: no
        /// session, a common operation.
        /// </summary>
        public static async Task<CommonMakeOperationEventArgs> SubmitFormTaskAsync(CancellationToken token, string sLangIso3, CommonForm form, bool AuthNeeded = false, OperationTypeEnum OperationType = OperationTypeEnum.Common)
        {
            // A form that needs no session is sent even when the user is signed out. The call
            // stops here only when AuthNeeded is true and there is no session.
            if (!AuthNeeded || AuthorizationManager.IsAuthorized)
            {
                // The token is sent only when AuthNeeded is true, so common forms go out without
                // it even while the user is signed in.
                var res = await Core.DAL.PaymentSystemsManager.SubmitFormTaskAsync(token, sLangIso3, form, AuthNeeded ? AuthorizationManager.AuthorizationToken : null);

                if (res.Error == null)
                {
                    // Only a successful Withdraw moves the limit. Deposit, Common and
                    // QuickPurchase submissions leave it unchanged.
                    if (OperationType == OperationTypeEnum.Withdraw)
                        WithdrawalOpsLimit = DateTime.Now.AddSeconds(res.NextOperationDelay);
                }
                else
                    AuthorizationManager.CheckAuthorizationError(res.Error);

                return res;
            }

            // A signed-out caller with AuthNeeded gets Succeeded false and null messages, next
            // form and URL, so callers must check these for null.
            return new CommonMakeOperationEventArgs(false, null, null, null, new CallError(CallError.ErrorTypes.BL));
        }

        public class GetAvailablePaymentSystemsCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public Dictionary<string, CommonPaymentSystem> Reply;

            public GetAvailablePaymentSystemsCompletedEventArgs(Dictionary<string, CommonPaymentSystem> items, CallError error) : base(error)
            {
                Reply = items;
            }
        }

        public class GetAvailableDepositSystemsCompletedEventArgs : GetAvailablePaymentSystemsCompletedEventArgs
        {
            public GetAvailableDepositSystemsCompletedEventArgs(Dictionary<string, CommonPaymentSystem> items, CallError error) : base(items, error)
            {
            }
        }

        public class GetAvailableWithdrawSystemsCompletedEventArgs : GetAvailablePaymentSystemsCompletedEventArgs
        {
            public string Message;
            /// <summary>
            /// Holds the server's wait in seconds, which GetAvailableWithdrawSystemsTaskAsync adds
            /// to DateTime.Now.
            /// </summary>
            public long NextOperationDelay;

            public GetAvailableWithdrawSystemsCompletedEventArgs(Dictionary<string, CommonPaymentSystem> items, CallError error) : base(items, error)
            {
            }
        }

        /// <summary>
        /// The app names a deposit Payment and a withdrawal Output; QuickPurchase is the one operation whose payment
        /// form the app's PaymentFormBuilder does not submit.
        /// </summary>
        public enum OperationTypeEnum
        {
            Common,
            Deposit,
            Withdraw,
            /// <summary>
            /// These aliases share the values of Deposit and Withdraw, so Payment == Deposit is
            /// true and both take the same branch in GetAvailablePaymentSystemsTaskAsync.
            /// </summary>
            Payment = Deposit,
            Output = Withdraw,
            QuickPurchase
        }

        /// <summary>
        /// Chooses the call by operation type. Common and QuickPurchase match neither branch, so
        /// the method returns null rather than an error object.
        /// </summary>
        public static async Task<GetAvailablePaymentSystemsCompletedEventArgs> GetAvailablePaymentSystemsTaskAsync(CancellationToken token, OperationTypeEnum operationType, string sLangIso3)
        {
            GetAvailablePaymentSystemsCompletedEventArgs result = null;

            if (operationType == OperationTypeEnum.Withdraw)
                result = await GetAvailableWithdrawSystemsTaskAsync(token, sLangIso3);
            else if (operationType == OperationTypeEnum.Deposit)
                result = await GetAvailableDepositSystemsTaskAsync(token, sLangIso3);

            return result;
        }

        public class RefreshCaptchaEventArgs : BaseApiCallCompletedEventArgs
        {
            public string ImageBase64 { get; set; }
            public string Crypt { get; set; }

            public RefreshCaptchaEventArgs(CallError error) : base(error)
            {
            }
        }

        public static async Task<RefreshCaptchaEventArgs> RefreshCaptchaTaskAsync(CancellationToken token, string sLangIso3, CommonForm.CaptchaInputItem captchaItem)
        {
            // Only this overload updates the item. On error the item keeps its previous image and
            // crypt value. Neither captcha call checks the session or sends a token.
            var res = await Core.DAL.PaymentSystemsManager.RefreshCaptchaTaskAsync(token, sLangIso3);

            if (res.Error == null)
            {
                captchaItem.ImageBase64 = res.ImageBase64;

                // Writes the crypt value in place when the key exists. Dictionary.Add would throw
                // on a second refresh of the same item.
                if (captchaItem.HiddenParams.ContainsKey(BaseConstants.REQUEST_CRYPT_PARAM))
                    captchaItem.HiddenParams[BaseConstants.REQUEST_CRYPT_PARAM] = res.Crypt;
                else
                    captchaItem.HiddenParams.Add(BaseConstants.REQUEST_CRYPT_PARAM, res.Crypt);
            }

            return res;
        }

        /// <summary>
        /// Fetches a new captcha but stores nothing; the caller must copy ImageBase64 and Crypt
        /// where they are needed.
        /// </summary>
        public static async Task<RefreshCaptchaEventArgs> RefreshCaptchaTaskAsync(CancellationToken token, string sLangIso3)
        {
            var res = await Core.DAL.PaymentSystemsManager.RefreshCaptchaTaskAsync(token, sLangIso3);

            return res;
        }

        public static async Task<GetAvailableDepositSystemsCompletedEventArgs> GetAvailableDepositSystemsTaskAsync(CancellationToken token, string sLangIso3)
        {
            GetAvailableDepositSystemsCompletedEventArgs res = null;
            // Deposit lists need a session. Without one, a BL error is returned and no request is
            // sent.
            if (AuthorizationManager.IsAuthorized)
            {
                res = await Core.DAL.PaymentSystemsManager.GetAvailableDepositSystemsTaskAsync(token, sLangIso3,
                    AuthorizationManager.AuthorizationToken);

                if (res.Error != null)
                    AuthorizationManager.CheckAuthorizationError(res.Error);
            }
            else
                res = new GetAvailableDepositSystemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL));

            return res;
        }

        public static async Task<GetAvailableWithdrawSystemsCompletedEventArgs> GetAvailableWithdrawSystemsTaskAsync(CancellationToken token, string sLangIso3)
        {
            GetAvailableWithdrawSystemsCompletedEventArgs res = null;
            if (AuthorizationManager.IsAuthorized)
            {
                res = await Core.DAL.PaymentSystemsManager.GetAvailableWithdrawSystemsTaskAsync(token, sLangIso3,
                    AuthorizationManager.AuthorizationToken);

                // Loading the withdrawal list also sets the limit from the server's delay, so the
                // limit is refreshed on each load, not only after a submission.
                if (res.Error == null)
                    WithdrawalOpsLimit = DateTime.Now.AddSeconds(res.NextOperationDelay);
                else
                    AuthorizationManager.CheckAuthorizationError(res.Error);
            }
            else
                res = new GetAvailableWithdrawSystemsCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL));

            return res;
        }

        public class CommonGetFormCompletedEventArgs : BaseApiCallCompletedEventArgs
        {
            public CommonForm PaymentForm;

            public CommonGetFormCompletedEventArgs(CommonForm paymentForm, CallError error) : base(error)
            {
                PaymentForm = paymentForm;
            }
        }

        public static async Task<CommonGetFormCompletedEventArgs> GetPaymentFormTaskAsync(CancellationToken token, string sLangIso3, CommonPaymentSystem paymentSystem, OperationTypeEnum operation)
        {
            if (AuthorizationManager.IsAuthorized)
            {
                // Only paymentSystem.Id is sent, and it is read before any check, so paymentSystem
                // must not be null. The operation is passed through unchanged, QuickPurchase
                // included.
                var res = await Core.DAL.PaymentSystemsManager.GetPaymentFormTaskAsync(token, sLangIso3, paymentSystem.Id, operation, AuthorizationManager.AuthorizationToken);
                if (res.Error != null)
                    AuthorizationManager.CheckAuthorizationError(res.Error);

                return res;
            }

            return new CommonGetFormCompletedEventArgs(null, new CallError(CallError.ErrorTypes.BL));
        }
    }
}
