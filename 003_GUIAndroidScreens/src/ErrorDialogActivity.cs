/*
 * Shows error messages in a single tracked AlertDialog as a base activity for other screens. On
 * each resume it also records the time and applies the keep-screen-on setting. The
 * ShowErrorDetails overloads resolve resource ids or map a CallError to message text, then all end
 * in the string overload that builds the dialog. The last three texts shown are kept in fields,
 * saved across recreation, and used to skip rebuilding an open dialog with identical content.
 * OnCreate must run first, because the network checks read the ConnectivityManager it stores.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using OS = Android.OS;
using Core.BL.Managers;
using Android.Net;
using System.Threading;
using Android.Preferences;
using Core.CoreUtils;

namespace GUIAndroid.Screens
{
    using Core.DL;
    using System.Runtime.CompilerServices;
    using Android.Support.V7.App;

    public class ErrorDialogActivity : AppCompatActivity
    {
        /// <summary>
        /// The one dialog this activity tracks; null when none is open. It is cleared on dismiss,
        /// on stop or when replaced, so a null value makes the next ShowErrorDetails call build a
        /// new dialog.
        /// </summary>
        protected AlertDialog alertDialog;

        /// <summary>
        /// Texts of the dialog most recently built; ShowErrorDetails compares new content against
        /// these three values.
        /// </summary>
        protected string lastGeneralErrorDescription;
        protected string lastDetailsErrorDescription;
        protected string lastErrorReport;

        /// <summary>
        /// Set in OnCreate; CheckInternetConnection and the CallError overload use it without a
        /// null check.
        /// </summary>
        protected ConnectivityManager cm;

        public const string LAST_ACTIVITY_TIMESTAMP = "LAST_ACTIVITY_TIMESTAMP";

        protected override void OnResume()
        {
            base.OnResume();

            var appPreferences = PreferenceManager.GetDefaultSharedPreferences(this);
            // Runs on every resume, so the stored value is the UTC Unix time of the latest time
            // any screen derived from this class returned to the foreground.
            appPreferences.Edit().PutLong(LAST_ACTIVITY_TIMESTAMP, DateTime.UtcNow.ConvertToUnixTimestamp()).Apply();

            // The setting is read again on each resume, so a change made elsewhere takes effect as
            // soon as the user comes back to this screen.
            if (appPreferences.GetBoolean(SettingsActivity.DONT_TURN_OFF_SCREEN, false))
            {
                this.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            }
            else
            {
                this.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // "connectivity" is the platform name of the connectivity system service.
            cm = (ConnectivityManager)GetSystemService("connectivity");

            // Restores the last shown texts after the activity is recreated; the dialog itself is
            // not restored and stays null.
            if (savedInstanceState != null)
            {
                lastDetailsErrorDescription = savedInstanceState.GetString("lastDetailsErrorDescription");
                lastGeneralErrorDescription = savedInstanceState.GetString("lastGeneralErrorDescription");
                lastErrorReport = savedInstanceState.GetString("lastErrorReport");
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString("lastGeneralErrorDescription", lastGeneralErrorDescription);
            outState.PutString("lastDetailsErrorDescription", lastDetailsErrorDescription);
            outState.PutString("lastErrorReport", lastErrorReport);

            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Dismissing on stop keeps the dialog from outliving the visible activity; the saved texts
        /// stay, so a later call with the same texts opens a new dialog because alertDialog is
        /// null.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            if (alertDialog != null)
            {
                alertDialog.Dismiss();
                alertDialog = null;
            }
        }

        protected bool CheckInternetConnection(bool showNotification)
        {
            var allNetworks = cm.GetAllNetworkInfo();
            bool isOnline = false;
            // The loop stops at the first network that is connected or connecting; an empty array
            // leaves isOnline false.
            for (int i = 0; !isOnline && i < allNetworks.Length; i++)
            {
                var networkInfo = allNetworks[i];

                isOnline |= networkInfo.IsConnectedOrConnecting;
            }

            if (!isOnline && showNotification)
            {
                // The empty detail string selects the (int, string) overload and makes the message
                // show the general text only.
                ShowErrorDetails(GUIAndroid.Resource.String.error_no_network_connection, "");
            }

            return isOnline;
        }

        public void ShowErrorDetails(string generalErrorDescription, string detailsErrorDescription, string errorReport = null, Action retryAction = null)
        {
            // True when any of the three texts differs from the last dialog; string != compares
            // values, so null and "" count as different.
            bool lastShown = (lastGeneralErrorDescription != generalErrorDescription) || (lastDetailsErrorDescription != detailsErrorDescription) || (lastErrorReport != errorReport);

            // An open dialog with identical content is left as it is, so repeated identical errors
            // do not stack or flicker.
            if (alertDialog == null || lastShown)
            {
                // Closes the previous dialog before the fields are overwritten, so only one error
                // dialog is tracked at a time.
                HideErrorDetails();

                lastGeneralErrorDescription = generalErrorDescription;
                lastDetailsErrorDescription = detailsErrorDescription;
                lastErrorReport = errorReport;

                using (var builder = new AlertDialog.Builder(this))
                {
                    builder.SetTitle(Resource.String.error);
                    if (!string.IsNullOrWhiteSpace(detailsErrorDescription))
                    {
                        var message = new Android.Text.SpannableStringBuilder(generalErrorDescription + "\n");
                        // Details beginning exactly with "<html>" are rendered as HTML, which is
                        // the case for the formatted text built by the CallError overload; other
                        // text is shown literally.
                        message.Append(detailsErrorDescription.StartsWith("<html>", StringComparison.Ordinal) ? Android.Text.Html.FromHtml(detailsErrorDescription) : new Android.Text.SpannableString(detailsErrorDescription));
                        builder.SetMessage(message);
                    }
                    else
                    {
                        builder.SetMessage(generalErrorDescription);
                    }
                    // With a retry action the dialog offers Retry and OK; without one, only OK.
                    // Each button also closes the dialog.
                    if (retryAction != null)
                    {
                        builder.SetPositiveButton(GetString(Resource.String.retry), (a, l) => retryAction());
                        builder.SetNegativeButton(GetString(Resource.String.ok), (a, l) => { });
                    }
                    else
                    {
                        builder.SetNegativeButton(GetString(Resource.String.ok), (a, l) => { });
                    }
                    // The send-report button appears only for a non-blank report, so callers pass
                    // "" or null to hide it.
                    if (!string.IsNullOrWhiteSpace(errorReport))
                    {
                        builder.SetNeutralButton(GetString(Resource.String.send_error_report), async (a, l) =>
                        {
                            try
                            {
                                // Errors while sending are caught and logged to analytics, because
                                // an exception escaping this async handler would not reach any
                                // caller.
                                await ErrorReportingManager.SendErrorReport(CancellationToken.None, errorReport);

                                TriggerAnalyticsEvent(GAService.GAEventCategory.ErrorMessage, SettingsActivity.AnalyticsSentErrorReport);
                            }
                            catch (Exception ex)
                            {
                                LogAnalyticsException(ex);
                            }
                        });
                    }
                    alertDialog = builder.Create();
                }

                alertDialog.Show();

                // Captures this dialog so its dismiss handler can tell whether the field still
                // refers to it.
                var shownDialog = alertDialog;
                shownDialog.DismissEvent += delegate
                {
                    // If a newer dialog has been stored before this dismiss event runs, the field
                    // is left alone so the newer dialog stays tracked.
                    if (alertDialog == shownDialog)
                    {
                        alertDialog = null;
                    }
                    TriggerAnalyticsEvent(GAService.GAEventCategory.ErrorMessage, SettingsActivity.AnalyticsDismissErrorMessage);
                };

                TriggerAnalyticsEvent(GAService.GAEventCategory.ErrorMessage, SettingsActivity.AnalyticsShowErrorMessage);
            }
        }

        /// <summary>
        /// Both ids are resolved with GetString, and the "" report hides the send-report button.
        /// </summary>
        public void ShowErrorDetails(int generalErrorDescriptionRes, int messageId, Action retryAction = null)
        {
            ShowErrorDetails(GetString(generalErrorDescriptionRes), GetString(messageId), "", retryAction: retryAction);
        }

        public void ShowErrorDetails(int generalErrorDescriptionRes, string message, Action retryAction = null)
        {
            ShowErrorDetails(GetString(generalErrorDescriptionRes), message, "", retryAction: retryAction);
        }

        public void ShowErrorDetails(int generalErrorDescriptionRes, CallError callError, Action retryAction = null)
        {
            ShowErrorDetails(GetString(generalErrorDescriptionRes), callError, retryAction);
        }

        public void ShowErrorDetails(string generalErrorDescription, CallError callError, Action retryAction = null)
        {
            // Example: for an unhandled Internal code 42, the details become the
            // error_internal_error text, then in brackets the error_code_prefix text and 42, then
            // a full stop, wrapped in HTML that wraps long words.
            string format = "<html><head/><body><p style=\"word-wrap: break-word;\">{0} ({1} {2}).</p></body></html>";

            switch (callError.ErrorType)
            {
                case CallError.ErrorTypes.Internal:
                    {
                        // With no active connected network, the no-network message is shown in
                        // place of the code, with no report button and no analytics event.
                        if (cm.ActiveNetworkInfo == null || !cm.ActiveNetworkInfo.IsConnected)
                        {
                            this.ShowErrorDetails(generalErrorDescription, GetString(Resource.String.error_no_network_connection), "", retryAction);
                            return;
                        }

                        long exceptionCode = callError.Code;

                        // Codes 2 and 3 get their own messages and analytics events, and pass no
                        // error report.
                        if (exceptionCode == 2)
                        {
                            this.ShowErrorDetails(generalErrorDescription, GetString(Resource.String.error_no_content), "", retryAction);

                            this.TriggerAnalyticsEvent(GAService.GAEventCategory.NetworkFailure, SettingsActivity.AnalyticsNetwork_NoContentExceptionCode);
                        }
                        else if (exceptionCode == 3)
                        {
                            this.ShowErrorDetails(generalErrorDescription, GetString(Resource.String.error_lost_connection), "", retryAction);

                            this.TriggerAnalyticsEvent(GAService.GAEventCategory.NetworkFailure, SettingsActivity.AnalyticsNetwork_LostConnectionExceptionCode);
                        }
                        else
                        {
                            ShowErrorDetails(generalErrorDescription, string.Format(format, GetString(Resource.String.error_internal_error), GetString(Resource.String.error_code_prefix), callError.Code), callError.ErrorReport, retryAction);

                            TriggerAnalyticsEvent(GAService.GAEventCategory.NetworkFailure, SettingsActivity.AnalyticsNetwork_InternalException);
                        }
                        break;
                    }
                case CallError.ErrorTypes.Message:
                    {
                        ShowErrorDetails(generalErrorDescription, string.Format(format, GetString(Resource.String.error_invalid_message), GetString(Resource.String.error_code_prefix), callError.Code), callError.ErrorReport, retryAction);
                        break;
                    }
                case CallError.ErrorTypes.Private:
                    {
                        ShowErrorDetails(generalErrorDescription, string.Format(format, GetString(Resource.String.error_unknown), GetString(Resource.String.error_code_prefix), callError.Code), callError.ErrorReport, retryAction);
                        break;
                    }
                case CallError.ErrorTypes.Service:
                    {
                        long exceptionCode = callError.Code;
                        // Code 507 shows the service text without a code number but keeps the
                        // report; 600 passes null so the session-expired dialog has no send-report
                        // button.
                        if (exceptionCode == 507)
                        {
                            this.ShowErrorDetails(generalErrorDescription, GetString(Resource.String.error_service), callError.ErrorReport, retryAction);
                        }
                        else if (exceptionCode == 600)
                        {
                            this.ShowErrorDetails(generalErrorDescription, GetString(Resource.String.error_session_expired), null, retryAction);
                        }
                        else
                        {
                            ShowErrorDetails(generalErrorDescription, string.Format(format, GetString(Resource.String.error_service), GetString(Resource.String.error_code_prefix), callError.Code), callError.ErrorReport, retryAction);
                        }
                        break;
                    }
                // A null retry action means a critical error dialog never offers Retry. ErrorTypes
                // values not listed in this switch show nothing.
                case CallError.ErrorTypes.Critical:
                    {
                        ShowErrorDetails(generalErrorDescription, string.Format(format, GetString(Resource.String.error_critical), GetString(Resource.String.error_code_prefix), callError.Code), callError.ErrorReport, null);
                        break;
                    }
            }
        }

        /// <summary>
        /// Safe to call when no dialog is open; the dismiss handler also runs and sends its
        /// analytics event.
        /// </summary>
        public void HideErrorDetails()
        {
            if (alertDialog != null)
            {
                alertDialog.Dismiss();
                alertDialog = null;
            }
        }

        /// <summary>
        /// The analytics wrappers swallow every exception, so a tracking failure never reaches the
        /// caller or interrupts the error dialog flow.
        /// </summary>
        public void SetAnalyticsScreen(string sScreenName)
        {
            try
            {
                GAService.GetGASInstance().Track_App_Page(sScreenName);
            }
            catch (Exception)
            {
            }
        }

        public void TriggerAnalyticsEvent(string sCategory,string sEvent)
        {
            try
            {
                GAService.GetGASInstance().Track_App_Event(sCategory, sEvent);
            }
            catch (Exception)
            {
            }
        }

        public void LogAnalyticsException(Exception ex)
        {
            try
            {
                GAService.GetGASInstance().Track_App_Exception(ex);
            }
            catch (Exception)
            {
            }
        }
    }
}
