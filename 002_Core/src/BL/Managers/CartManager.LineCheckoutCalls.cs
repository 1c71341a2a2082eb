/*
 * Wraps the data-layer cart calls for item symbols and checkout behind the same checks: each
 * public method refuses when the Cart section is not allowed or the user is not authorized, then
 * sends the authorization token down and passes any returned error to
 * AuthorizationManager.CheckAuthorizationError. A successful checkout merges the returned cart
 * into the local one and raises the cart update and CartChanged notifications. When the checkout
 * is Accepted, the method then polls GetCheckoutStatusAsync once a second for up to 30 rounds,
 * writing each request's state back onto the returned items and systems and reporting progress
 * after every round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using Core.DAL;



namespace Core.BL.Managers
{
    /// <summary>
    /// Функции работы с корзиной ставок
    /// </summary>
    public static partial class CartManager
    {
        /// <summary>
        /// Returns the data-layer result unchanged; a failed check returns a null payload and a BL
        /// error code instead of throwing.
        /// </summary>
        public static async Task<CartItemSymbolsEventArgs> CartItemSymbolsTaskAsync(
            CancellationToken cancellationToken,
            List<BetCoefficient> Coefficients,
            bool BetCoefficientValueOnly,
            string clientState)
        {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Cart))
                return new CartItemSymbolsEventArgs(null, new CallError(CallError.ErrorTypes.BL,
                    (long)CallError.ErrorCodes.SectionIsNotAllowed));
            if (!AuthorizationManager.IsAuthorized)
                return new CartItemSymbolsEventArgs(null, new CallError(CallError.ErrorTypes.BL,
                    (long)CallError.ErrorCodes.UserNotAuthorized));
            var result = await Core.DAL.CartManager.CartItemSymbols(
                cancellationToken,
                AuthorizationManager.AuthorizationToken,
                Coefficients,
                BetCoefficientValueOnly,
                clientState);
            if (result.Error != null)
                AuthorizationManager.CheckAuthorizationError(result.Error);
            return result;
        }

        /// <summary>
        /// On an Accepted checkout the returned object is the same one GetCheckoutStatus updates,
        /// so its Error and its items' CheckoutInfo reflect the polling outcome, such as a timeout.
        /// </summary>
        public static async Task<CartCheckoutCompletedEventArgs> CartCheckoutTaskAsync(
            CancellationToken cancellationToken,
            CommonCartItem[] AddItems,
            CommonBetSystem[] AddSystems,
            int OperationType,
            int PaymentSystemType,
            string PromoCode,
            long? CreditId,
            IProgress<CheckoutProgress> progress)
        {
            if (!SegmentsManager.IsSectionAllowed(SegmentsManager.AllowedSections.Cart))
                return new CartManager.CartCheckoutCompletedEventArgs(null, null,
                    CartManager.CartCheckoutCompletedEventArgs.ActionStatus.GeneralError,
                    new CallError(CallError.ErrorTypes.BL, (long)CallError.ErrorCodes.SectionIsNotAllowed));
            if (!AuthorizationManager.IsAuthorized)
                return new CartManager.CartCheckoutCompletedEventArgs(null, null,
                    CartManager.CartCheckoutCompletedEventArgs.ActionStatus.GeneralError,
                    new CallError(CallError.ErrorTypes.BL, (long)CallError.ErrorCodes.UserNotAuthorized));
            var checkoutResult = await Core.DAL.CartManager.CartCheckout(cancellationToken,
                AuthorizationManager.AuthorizationToken, AddItems, AddSystems, OperationType,
                PaymentSystemType, cart.TimeStamp, PromoCode, CreditId);
            if (checkoutResult.Error != null)
                AuthorizationManager.CheckAuthorizationError(checkoutResult.Error);
            else
            {
                // BeginCartUpdate runs before the merge and RaiseCartUpdateEvent after it, so the
                // change happens between the two calls.
                BeginCartUpdate();
                // The third argument is true only for the Accepted and LineChanged statuses; any
                // other status without an error merges with false.
                MergeCartElements(cart, checkoutResult.cart,
                    checkoutResult.Status == CartCheckoutCompletedEventArgs.ActionStatus.Accepted ||
                    checkoutResult.Status == CartCheckoutCompletedEventArgs.ActionStatus.LineChanged);
                if (checkoutResult.Status == CartCheckoutCompletedEventArgs.ActionStatus.Accepted)
                    LightGE.Clear();
                RaiseCartUpdateEvent();
                if (CartChanged != null)
                    CartChanged();
                // Polling starts only after listeners have been told about the merged cart, and
                // this method does not return until polling ends.
                if (checkoutResult.Status == CartCheckoutCompletedEventArgs.ActionStatus.Accepted)
                {
                    await GetCheckoutStatus(cancellationToken, checkoutResult, false, progress);
                }
            }
            return checkoutResult;
        }

        private static async Task GetCheckoutStatus(CancellationToken CancelToken, CommonCheckoutCompletedEventArgs checkoutResults, bool ReportSuccessStatus, IProgress<CheckoutProgress> progress)
        {
            // RequestInfo values of zero or less have no server request to track and are filtered
            // out; Union also drops duplicates, so items {5,7} and systems {7} give {5,7}.
            long[] checkoutInfo = checkoutResults.SuccessCart.Items.Where(r => r.Value.RequestInfo > 0)
                .Select(r => r.Value.RequestInfo).ToArray();
            long[] SystemCheckoutInfo = checkoutResults.SuccessCart.Systems.Where(r => r.Value.RequestInfo > 0)
                .Select(r => r.Value.RequestInfo).ToArray();
            long[] AllCheckoutInfo = checkoutInfo.Union(SystemCheckoutInfo).ToArray();
            if (AllCheckoutInfo.Count() > 0)
            {
                // The first report carries a null status, marking the checkout as sent but not yet
                // resolved; a progress callback takes precedence over the CheckoutCompleted event.
                if(progress != null)
                    progress.Report(new CheckoutProgress(checkoutResults, null));
                else
                    CheckoutCompleted?.Invoke(checkoutResults, null);
                GetCheckoutStatusCompletedEventArgs checkoutStatus = null;
                int loopCounter = 0;
                bool finished = false;
                do
                {
                    // A cancellation before the first call leaves checkoutStatus null and finished
                    // false, which ends in the timeout error below.
                    if (CancelToken.IsCancellationRequested)
                        break;
                    checkoutStatus = await CartManager.GetCheckoutStatusAsync(CancelToken,
                        ReportSuccessStatus, AllCheckoutInfo);
                    // A failed status call does not stop the loop: it waits and retries, and only
                    // the error from the last call is kept.
                    if (checkoutStatus.Error == null)
                    {
                        foreach (var status in checkoutStatus.Status)
                        {
                            // Each status key is matched against items first, then against
                            // systems; a key matching neither is ignored.
                            CommonCartItem i = checkoutResults.SuccessCart.Items.Values
                                .Where(r => r.RequestInfo == status.Key).FirstOrDefault();
                            if (i != null)
                            {
                                i.CheckoutInfo = status.Value;
                            }
                            else
                            {
                                CommonBetSystem s = checkoutResults.SuccessCart.Systems.Values
                                    .Where(r => r.RequestInfo == status.Key).FirstOrDefault();
                                if (s != null)
                                {
                                    s.CheckoutInfo = status.Value;
                                    // The system's state is also copied onto every item of the
                                    // success cart.
                                    foreach (var s2 in checkoutResults.SuccessCart.Items.Values)
                                        s2.CheckoutInfo = status.Value;
                                }
                            }
                        }
                        if(progress != null)
                            progress.Report(new CheckoutProgress(checkoutResults, checkoutStatus));
                        else
                            CheckoutCompleted?.Invoke(checkoutResults, checkoutStatus);
                        // Polling continues while any entry reports Accepted and stops once none
                        // does.
                        if (checkoutStatus.Status.Values.Count(r => r == CheckoutState.Accepted) == 0)
                        {
                            finished = true;
                            break;
                        }
                    }
                    try
                    {
                        await Task.Delay(1000, CancelToken);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                    loopCounter++;
                    // The counter grows after each one-second wait, so at most 30 status calls are
                    // made, taking roughly 30 seconds plus the time of the calls.
                    if (loopCounter == 30)
                        break;
                } while (true);
                // An error from the last call takes precedence over the timeout; otherwise a loop
                // that ended while some entry was still Accepted is reported as TimeOut.
                if (checkoutStatus != null && checkoutStatus.Error != null)
                {
                    checkoutResults.Error = checkoutStatus.Error;
                }
                else
                {
                    if (!finished)
                    {
                        checkoutResults.Error = new CallError(CallError.ErrorTypes.BL,
                            (long)CallError.ErrorCodes.TimeOut, checkoutResults.Url, QueryTimeOutError, null, null);
                    }
                }
                checkoutStatus = null;
            }
            else
            {
                // With nothing to track, every item and system is marked Accepted at once and no
                // progress is reported.
                foreach (var r in checkoutResults.SuccessCart.Items)
                    r.Value.CheckoutInfo = CheckoutState.Accepted;
                foreach (var r in checkoutResults.SuccessCart.Systems)
                    r.Value.CheckoutInfo = CheckoutState.Accepted;
            }
        }

    }
}
