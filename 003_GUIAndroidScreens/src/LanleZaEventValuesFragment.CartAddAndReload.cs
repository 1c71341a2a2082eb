/*
 * Adds a live bet coefficient to the user's cart from this fragment and writes the detailed event
 * to the cache. An unauthorized user is sent to the authorization screen. Otherwise a fresh
 * cancellation token replaces any earlier one, and the code either shows a quick-bet confirmation
 * dialog or adds the item through CartManager while a progress dialog is shown. The add result
 * becomes a snackbar or an error dialog, and the error dialog offers a retry that reruns the whole
 * add. ReloadSportEvent stores eventDetailed under the current dataTimestamp and logs any failure
 * to the console.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;


using XamDroid.ExpandableRecyclerView;

using Core.BL;
using Core.BL.Managers;
using Core.CoreUtils;
using Core.DL;

namespace GUIAndroid.Screens
{
    public partial class LanleZaEventValuesFragment : LiveFragment
    {
        /// <summary>
        /// Fire-and-forget entry point for event handlers; callers cannot await it, so code that
        /// needs to know when the add finishes should call PerformCartLiveAddAsync.
        /// </summary>
        private async void PerformCartLiveAdd(BetCoefficient betCoeff)
        {
            await PerformCartLiveAddAsync(betCoeff);
        }

        private async Task PerformCartLiveAddAsync(BetCoefficient betCoeff)
        {
            if (!AuthorizationManager.IsAuthorized)
            {
                Intent intent_authorize = new Intent(Activity, typeof(AuthorizationScreen));
                StartActivity(intent_authorize);
                Activity.OverridePendingTransition(Resource.Animation.fadeIn, Resource.Animation.fadeOut);
            }
            else
            {
                // Cancelling the previous source means an earlier add that is still awaiting will
                // see IsCancellationRequested when it resumes and return silently, so only the
                // latest request reports its outcome.
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Cancel();
                    cancellationTokenSource = null;
                }
                cancellationTokenSource = new System.Threading.CancellationTokenSource();
                var token = cancellationTokenSource.Token;
                var bet = BetsManager.GetSymbolicRepresentation(betCoeff);
                // The symbolic parts are joined with " - ", so parts such as A and B read "A - B";
                // this text appears in the quick-bet message and in the success snackbar.
                var strbet = string.Join(" - ", bet);
                string currencyCode;
                // currencyCode is used only in the quick-bet message.
                Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currencyCode);

                // The quick-bet path only asks for confirmation: the positive button passes the
                // same token to PerformQuickBet, and the early return skips the progress dialog
                // and the cart call.
                if (isFastbet)
                {
                    quickBetConfirmation = new Android.Support.V7.App.AlertDialog.Builder(Activity)
                     .SetPositiveButton(GetString(Resource.String.cancel_bet_button), (object a, DialogClickEventArgs args) => { PerformQuickBet(token, betCoeff); })
                     .SetNegativeButton(@GetString(Resource.String.cancel_qickbet), delegate { })
                     .SetMessage(Android.Text.Html.FromHtml(string.Format("<b>Event: </b>{0}<br><b>Market: </b>{1}<br>", strbet, string.Format(GetString(Resource.String.quickbet_message), quickBetAmount, currencyCode, betCoeff.Value))))
                     .SetTitle(Resource.String.quickbet_title)
                             .Show();
                    return;
                }
                var progressDialog = ProgressDialog.Show(Activity, GetString(Resource.String.please_wait), GetString(Resource.String.add_to_coupon_progress_message), true);

                // When the coefficient has no IdBet, its parent's Id is sent instead; the event id
                // is taken from the coefficient's fourth-level ancestor.
                var cartResult = await CartManager.LiveCartAddItemTaskAsync(
                    token,
                    betCoeff.IdBet.HasValue ? betCoeff.IdBet.Value : betCoeff.Parent.Id,
                    betCoeff.Position,
                    betCoeff.Parent.Parent.Parent.Parent.Id,
                    betCoeff.Value,
                    betCoeff.LinkedValue,
               Core.DL.LanguageMapper.CurrentLanguage
                    );
                // The progress dialog is dismissed before the guard below, so it closes even when
                // the result is then discarded.
                progressDialog.Dismiss();
                // The result is dropped if the fragment lost its activity, a newer add cancelled
                // this token, or the fragment is no longer visible.
                if (Activity == null || token.IsCancellationRequested || !isVisible)
                    return;
                // A non-null Error goes to the else branch, which shows an error dialog whose
                // retry callback reruns the whole method, including the authorization check and a
                // new token.
                if (cartResult.Error == null)
                {
                    switch (cartResult.Status)
                    {
                        case Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.Succeed:
                            Android.Support.Design.Widget.Snackbar.Make(View, string.Format(GetString(Resource.String.add_coefficient_notification_sucess), strbet, betCoeff.Value), Android.Support.Design.Widget.Snackbar.LengthLong)
                                .SetAction(GetString(Resource.String.notify_button), this.GoToCouponCaller)
                                .Show();
                            break;
                        case Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.VerificationFailed:
                            Android.Support.Design.Widget.Snackbar.Make(View, Resource.String.add_coefficient_notification_verification_failed, Android.Support.Design.Widget.Snackbar.LengthLong)
                                .SetAction(GetString(Resource.String.notify_button), this.GoToBetSlipConstructor)
                                .Show();
                            break;
                        case Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.BetExpired:
                            (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.error_occured, Resource.String.add_coefficient_notification_fail, null);
                            break;
                        case Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.AllMaxBetsReached:
                            (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.error_occured, Resource.String.add_coefficient_notification_max_bets_reached_all, null);
                            break;
                        case Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.DayMaxBetsReached:
                            (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.error_occured, Resource.String.add_coefficient_notification_max_bets_reached_day, null);
                            break;
                        case Core.BL.Managers.CartManager.LiveCartAddItemCompletedEventArgs.ActionStatus.BetMaxBetsReached:
                            (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.error_occured, Resource.String.add_coefficient_notification_max_bets_reached_day, null);
                            break;
                        // Any status not listed above is reported with the connection error
                        // message.
                        default:
                            (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.error_occured, Resource.String.connection_error_message, null);
                            break;
                    }
                }
                else
                    (Activity as SlidingMenuActivity).ShowErrorDetails(Resource.String.error_occured, cartResult.Error, async () => { await PerformCartLiveAddAsync(betCoeff); });
            }
        }

        /// <summary>
        /// Writes eventDetailed to the cache only when dataTimestamp has a value. Any exception is
        /// written to the console with its message and stack trace and is not rethrown, so callers
        /// always see this method complete normally.
        /// </summary>
        async Task ReloadSportEvent()
        {
            try
            {
                if (dataTimestamp != null)
                    await CachingManager.PutData(eventDetailed, CACHE_KEY_EVENT_DETAILED, dataTimestamp.Value);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(string.Format("ReloadEventDetailed {1}: {0}", ex.Message, ex.StackTrace));
            }

        }
    }
}
