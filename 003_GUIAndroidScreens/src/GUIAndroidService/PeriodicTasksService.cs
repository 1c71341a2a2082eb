/*
 * Runs the app's background jobs on timers: refreshing general settings and account info, checking
 * for and downloading a new app version, fetching notifications and sources, and renewing the auth
 * token. Each job starts from an intent carrying its action. OnHandleIntent matches the action,
 * creates that job's static CancellationTokenSource only if none exists, awaits the job and then
 * clears the source. A job that finishes without cancellation sets its next run through
 * AlarmManager, using a PendingIntent keyed by the same action and a fixed request id; the
 * matching Cancel method cancels the running token and removes that alarm. Results go out as local
 * broadcasts, and the version check and paypass warning fall back to a status-bar notification
 * when no receiver is registered.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Core;
using Core.BL.Managers;
using Core.CoreUtils;
using Core.DL;
using System.Threading.Tasks;
using GUIAndroid;
using GUIAndroid.Screens;
using Exception = System.Exception;
using System.Collections.Generic;
using System.Linq;

namespace GUIAndroidService
{
	/// <summary>
	/// Registered as a service that the filter lets start from the listed action; the alarms below
	/// target the class directly instead.
	/// </summary>
	[Service]
	[IntentFilter(new [] { "com.beltetra.full.periodic" }) ]
	public class PeriodicTasksService : IntentService
	{
        #region [ Actions ]

        // Each scheduled job has a start action and a cancel action. A start action string is also
        // part of the identity used to find that job's pending alarm, so its scheduler and its
        // cancel method must use the same string.
        public const string ACTION_UPDATE_GENERAL_SETTINGS                 = "com.beltetra.full.periodic.action.UPDATE_SETTINGS";
        public const string ACTION_CANCEL_UPDATE_GENERAL_SETTINGS          = "com.beltetra.full.periodic.action.CANCEL_UPDATE_SETTINGS";
        public const string ACTION_UPDATE_ACCOUNT_INFO                     = "com.beltetra.full.periodic.action.UPDATE_ACCOUNT_INFO";
        public const string ACTION_CANCEL_UPDATE_ACCOUNT_INFO              = "com.beltetra.full.periodic.action.CANCEL_UPDATE_ACCOUNT_INFO";
        public const string ACTION_CHECK_VERSION                           = "com.beltetra.full.periodic.action.CHECK_VERSION";
        public const string ACTION_CANCEL_CHECK_VERSION                    = "com.beltetra.full.periodic.action.CANCEL_CHECK_VERSION";
        public const string ACTION_CHECK_VERSION_COMPLETED                 = "com.beltetra.full.periodic.action.CHECK_VERSION_COMPLETED";
        public const string ACTION_DOWNLOAD_NEW_VERSION                    = "com.beltetra.full.periodic.action.DOWNLOAD_NEW_VERSION";
        public const string ACTION_NEW_VERSION_DOWNLOADING                 = "com.beltetra.full.periodic.action.NEW_VERSION_DOWNLOADING";
        public const string ACTION_CANCEL_NEW_VERSION_DOWNLOAD             = "com.beltetra.full.periodic.action.CANCEL_NEW_VERSION_DOWNLOAD";
        public const string ACTION_DOWNLOADING_STATE_CHANGED               = "com.beltetra.full.periodic.action.DOWNLOADING_STATE_CHANGED";
        public const string ACTION_INSTALL_UPDATE                          = "com.beltetra.full.periodic.action.INSTALL_UPDATE";
        public const string ACTION_CHECK_NOTIFICATIONS                     = "com.beltetra.full.periodic.action.CHECK_NOTIFICATIONS";
        public const string ACTION_CANCEL_CHECK_NOTIFICATIONS              = "com.beltetra.full.periodic.action.CANCEL_CHECK_NOTIFICATIONS";
        public const string ACTION_RENEW_TOKEN                             = "com.beltetra.full.periodic.action.RENEW_TOKEN";
        public const string ACTION_CANCEL_RENEW_TOKEN                      = "com.beltetra.full.periodic.action.CANCEL_RENEW_TOKEN";
        public const string ACTION_CHECK_SOURCES                           = "com.beltetra.full.periodic.action.CHECK_SOURCES";
        public const string ACTION_CANCEL_CHECK_SOURCES                    = "com.beltetra.full.periodic.action.CANCEL_CHECK_SOURCES";
        public const string ACTION_EXIT                                    = "com.beltetra.full.periodic.action.EXIT";
        public const string ACTION_LOGOUT                                    = "com.beltetra.full.periodic.action.LOGOUT";
        public const string ACTION_PAYPASS_WARNING                         = "com.beltetra.full.periodic.action.PAYPASS_WARNING";
        // The names the screens use for the actions above and for the download broadcasts.
        public const string ACTION_UPDATE_APP                              = ACTION_DOWNLOAD_NEW_VERSION;
        public const string ACTION_CANCEL_UPDATE                           = ACTION_CANCEL_NEW_VERSION_DOWNLOAD;
        public const string ACTION_CHECK_UPDATES                           = ACTION_CHECK_VERSION;
        // These two take their values from BroadcastsConstants, the same names the download
        // handlers below broadcast on.
        public static readonly string ACTION_INIT_COMPLETED                = BroadcastsConstants.DOWNLOADER_STATE_CHANGED;
        public static readonly string ACTION_UPDATE_DOWNLOAD_PROGRESS      = BroadcastsConstants.DOWNLOAD_PROGRESS_CHANGED;

        #endregion
        
        #region [ Request ids for pending Intents ]

        // A PendingIntent is matched by its action together with its request code. Each job's
        // schedule and cancel methods must share one id, or the NoCreate lookup in the cancel
        // method finds nothing and the old alarm stays set.
        protected const int REQUEST_UPDATE_SETTINGS_ID        = 1;
        protected const int REQUEST_CHECK_VERSION_ID          = 2;
        protected const int REQUEST_CHECK_NOTIFICATIONS_ID    = 3;
        protected const int REQUEST_TOKEN_RENEW_ID            = 4;
        protected const int REQUEST_CHECK_SOURCES_ID          = 5;
        protected const int REQUEST_UPDATE_ACCOUNT_INFO_ID    = 6;

        #endregion

        #region [ Notification ids ]

        // Posting again with the same id replaces the earlier notification of that kind instead of
        // adding a second one.
        public const int NOTIFICATION_UPDATE_ID = 1;
        public const int NOTIFICATION_PAYPASS_WARNING_ID = 2;

        #endregion

        #region [ Intent extra keys ]

        public const string EXTRA_LOGIN                             = "LOGIN";
        public const string EXTRA_PASSWORD                          = "PASSWORD";
        public const string EXTRA_TOKEN                             = "TOKEN";
        public const string EXTRA_DEVICE_ID                         = "DEVICE_ID";
        // Carries the token-renewal delay from one alarm to the next, so the back-off persists
        // between separate service runs.
        public const string EXTRA_PREV_DELAY                        = "PREV_DELAY";
        public const string EXTRA_VERSION_CHECK_RESULT              = "VERSION_CHECK_RESULT";
        public const string EXTRA_VERSION_CHECK_COMPLETED           = "VERSION_CHECK_COMPLETED";
        // The download's extras, as PeriodicTasksServiceReceiver reads them.
        public static readonly string EXTRA_VERSION_TOTAL_SIZE      = CI.F.a.a(15410);
        public static readonly string EXTRA_VERSION_COMPLETED_SIZE  = CI.F.a.a(15416);
        public static readonly string EXTRA_STATE                   = CI.F.a.a(15437);
        public static readonly string EXTRA_MESSAGE                 = CI.F.a.a(15435);
        // Keys of SettingsManager.localSettings entries that SaveUpdateInfo writes and
        // DownloadNewVersion reads back.
        public const string EXTRA_LATEST_VERSION_URLS               = "VERSION_URLS";
        public const string EXTRA_LATEST_VERSION_NUMBER             = "LATEST_VERSION";
        public const string EXTRA_MINIMAL_VERSION_NUMBER            = "MINIMAL_VERSION";
        public const string EXTRA_PREVIOUS_UPDATES_CHECK_TIMESTAMP  = "UPDATES_CHECK_TIMESTAMP";
        #endregion

        #region [ Private fields ]

        // These are static so a job's running state outlives the service instance that started it.
        // A non-null source means the job is running and blocks a second start; a cancel method
        // cancels the source and sets it back to null.
        protected static CancellationTokenSource updateGeneralSettingsCts = null;
        protected static CancellationTokenSource updateAccountInfoCts = null;
        protected static CancellationTokenSource checkVersionCts = null;
        protected static CancellationTokenSource checkNotificationsCts = null;
        protected static CancellationTokenSource renewTokenCts = null;
        protected static CancellationTokenSource checkSourcesCts = null;
        protected static CancellationTokenSource downloadNewVersionCts = null;

        // Credentials, device id and token from the last RENEW_TOKEN intent, which
        // ScheduleNextRenewToken copies into the next renewal alarm.
        private string mLogin;
        private string mPassword;
        private string mDeviceId;
        private string mToken;
        // Current renewal delay in milliseconds, starting at 60000; failed renewals halve it down
        // to that same floor.
        private long mPreviousDelay = 60 * 1000;
        // Time of the last progress broadcast, used to throttle OnDownloadProgressChanged to about
        // one report per 500 ms.
        private DateTime previousDownloadProgressReportDateTime = DateTime.UtcNow;
        // Local broadcasts stay inside the app. SendBroadcast returns whether any receiver was
        // registered, and the notification fallbacks depend on that result.
        private LocalBroadcastManager broadcastManager;

        #endregion

        #region [ Constructors ]

        // The name passed to the base class is used for the worker thread that IntentService
        // creates.
        public PeriodicTasksService() : base("PeriodicTasksService")
        {
            broadcastManager = LocalBroadcastManager.GetInstance(Application.Context);
        }

        #endregion

        #region [ Private methods ]

        // Each if tests the action on its own, so an intent runs only the branches whose action
        // matches. A start branch runs only while its job's source is null, and its finally clears
        // the source so the next alarm can start the job even after an exception.
        protected override async void OnHandleIntent(Intent intent)
        {
            try
            {
                if (intent.Action == ACTION_UPDATE_GENERAL_SETTINGS)
                {
                    if (updateGeneralSettingsCts == null)
                    {
                        updateGeneralSettingsCts = new CancellationTokenSource();
                        try { await UpdateGeneralSettings(updateGeneralSettingsCts.Token); }
                        finally { updateGeneralSettingsCts = null; }
                    }
                }

                if (intent.Action == ACTION_CANCEL_UPDATE_GENERAL_SETTINGS)
                    CancelScheduleNextGeneralSettingsUpdate();

                if (updateAccountInfoCts == null && intent.Action == ACTION_UPDATE_ACCOUNT_INFO)
                {
                    updateAccountInfoCts = new CancellationTokenSource();
                    try { await UpdateAccountInfo(updateAccountInfoCts.Token); }
                    finally { updateAccountInfoCts = null; }
                }
                
                if (intent.Action == ACTION_CANCEL_UPDATE_ACCOUNT_INFO)
                    CancelNextAccountInfoUpdate();

                if (checkVersionCts == null && intent.Action == ACTION_CHECK_VERSION)
                {
                    checkVersionCts = new CancellationTokenSource();
                    try { await CheckVersion(checkVersionCts.Token); }
                    finally { checkVersionCts = null; }
                }

                if (intent.Action == ACTION_CANCEL_CHECK_VERSION)
                    CancelNextVersionCheck();

                if (checkSourcesCts == null && intent.Action == ACTION_CHECK_SOURCES)
                {
                    checkSourcesCts = new CancellationTokenSource();
                    try { await CheckSources(checkSourcesCts.Token); }
                    finally { checkSourcesCts = null; }
                }

                if (intent.Action == ACTION_CANCEL_CHECK_SOURCES)
                    CancelNextCheckSources();

                if (checkNotificationsCts == null && intent.Action == ACTION_CHECK_NOTIFICATIONS)
                {
                    checkNotificationsCts = new CancellationTokenSource();
                    try { await CheckNotifications(checkNotificationsCts.Token); }
                    finally { checkNotificationsCts = null; }
                }

                if (intent.Action == ACTION_CANCEL_CHECK_NOTIFICATIONS)
                    CancelNextNotificationsCheck();

                if (renewTokenCts == null && intent.Action == ACTION_RENEW_TOKEN)
                {
                    renewTokenCts = new CancellationTokenSource();
                    try
                    {
                        mLogin = intent.GetStringExtra(EXTRA_LOGIN);
                        mPassword = intent.GetStringExtra(EXTRA_PASSWORD);
                        mDeviceId = intent.GetStringExtra(EXTRA_DEVICE_ID);
                        mToken = intent.GetStringExtra(EXTRA_TOKEN);

                        // With no token in the intent, the app's device-id routine is called
                        // before renewing.
                        if (string.IsNullOrEmpty(mToken))
                            (Application as GuiApp).GetDeviceId(this);

                        // Restores the back-off delay saved in the alarm that started this run; an
                        // intent without it uses 60 s.
                        mPreviousDelay = intent.GetLongExtra(EXTRA_PREV_DELAY, 60 * 1000);

                        await RenewToken(renewTokenCts.Token);
                    }
                    catch (Exception e) { }
                    finally { renewTokenCts = null; }
                }
                
                if (intent.Action == ACTION_CANCEL_RENEW_TOKEN)
                    CancelNextRenewToken();

                // EXIT stops all six scheduled jobs. LOGOUT stops only the account-bound ones
                // (notifications, token renewal, account info) and leaves the settings, version
                // and sources checks running.
                if (intent.Action == ACTION_EXIT)
                {
                    CancelScheduleNextGeneralSettingsUpdate();
                    CancelNextVersionCheck();
                    CancelNextNotificationsCheck();
                    CancelNextRenewToken();
                    CancelNextAccountInfoUpdate();
                    CancelNextCheckSources();
                }

                if (intent.Action == ACTION_LOGOUT)
                {
                    CancelNextNotificationsCheck();
                    CancelNextRenewToken();
                    CancelNextAccountInfoUpdate();
                }
                
                // A second download intent is ignored while downloadNewVersionCts is set.
                if (intent.Action == ACTION_DOWNLOAD_NEW_VERSION && downloadNewVersionCts == null)
                {
                    downloadNewVersionCts = new CancellationTokenSource();

                    try { await DownloadNewVersion(downloadNewVersionCts.Token); }
                    finally { downloadNewVersionCts = null; }
                }

                if (intent.Action == ACTION_CANCEL_NEW_VERSION_DOWNLOAD)
                    CancelNewVersionDownloading();
            }
            catch (Exception) { }
        }
        
        #endregion

        #region [ Protected methods ]

        
        // Downloads the update from the URLs that SaveUpdateInfo stored, or from an empty array if
        // none were stored, into GetUpdateFilename(). The two handlers are attached only for the
        // duration of the download, so progress and state changes reach the screens as broadcasts.
        protected async Task DownloadNewVersion(CancellationToken token)
        {
            var versionUrls = SettingsManager.localSettings
                .GetStringList(EXTRA_LATEST_VERSION_URLS, new List<string>()).ToArray();

            UpdateManager.DownloadProgressChanged += OnDownloadProgressChanged;
            UpdateManager.StateChanged   += OnUpdaterStateChanged;
            await UpdateManager.DownloadUpdateTaskAsync(versionUrls, GetUpdateFilename(), token);
            UpdateManager.DownloadProgressChanged -= OnDownloadProgressChanged;
            UpdateManager.StateChanged -= OnUpdaterStateChanged;
        }

        // Sends a progress broadcast when the download is complete (total equals completed) or
        // when more than 500 ms have passed since the last one. The interval is previous minus
        // now, which is negative, hence Math.Abs. Example: after a report at 0 ms, callbacks at
        // 200 and 400 ms are dropped and the one at 600 ms is sent.
        protected void OnDownloadProgressChanged(long total, long completed)
        {
            var interval = previousDownloadProgressReportDateTime - DateTime.UtcNow;
            if (total == completed || Math.Abs(interval.TotalMilliseconds) > 500)
            {
                var intent = new Intent(BroadcastsConstants.DOWNLOAD_PROGRESS_CHANGED);
                intent.PutExtra(EXTRA_VERSION_TOTAL_SIZE, total);
                intent.PutExtra(EXTRA_VERSION_COMPLETED_SIZE, completed);
                broadcastManager.SendBroadcast(intent);

                previousDownloadProgressReportDateTime = DateTime.UtcNow;
            }
        }

        // Forwards each downloader state change, passing the state as its int value together with
        // the message.
        protected void OnUpdaterStateChanged(UpdateManager.UpdateDownloader.StateEnum state, string Message)
        {
            var intent = new Intent(BroadcastsConstants.DOWNLOADER_STATE_CHANGED);
            intent.PutExtra(EXTRA_STATE, (int) state);
            intent.PutExtra(EXTRA_MESSAGE, Message);
            broadcastManager.SendBroadcast(intent);
        }

        // Cancels the running download's token. Clearing the field here lets a new DOWNLOAD intent
        // start at once.
        protected void CancelNewVersionDownloading()
        {
            if (downloadNewVersionCts != null)
            {
                downloadNewVersionCts.Cancel();
                downloadNewVersionCts = null;
            }
        }

        // Cancels an in-flight run, then looks up the job's alarm intent with NoCreate. NoCreate
        // returns null rather than creating a PendingIntent when none matches, so
        // AlarmManager.Cancel is called only for an alarm that exists.
        protected void CancelNextAccountInfoUpdate()
        {
            if (updateAccountInfoCts != null)
            {
                updateAccountInfoCts.Cancel();
                updateAccountInfoCts = null;
            }

            Intent intent = new Intent(ApplicationContext, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_UPDATE_ACCOUNT_INFO);
            PendingIntent pending = PendingIntent.GetService(ApplicationContext, REQUEST_UPDATE_ACCOUNT_INFO_ID,
                intent, PendingIntentFlags.NoCreate);
            if (pending != null)
                AlarmManager.FromContext(ApplicationContext).Cancel(pending);
        }

        protected void CancelScheduleNextGeneralSettingsUpdate()
        {
            if (updateGeneralSettingsCts != null)
            {
                updateGeneralSettingsCts.Cancel();
                updateGeneralSettingsCts = null;
            }

            Intent intent = new Intent(ApplicationContext, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_UPDATE_GENERAL_SETTINGS);
            PendingIntent existingPending = PendingIntent.GetService(ApplicationContext, REQUEST_UPDATE_SETTINGS_ID,
                intent, PendingIntentFlags.NoCreate);
            if (existingPending != null)
                AlarmManager.FromContext(ApplicationContext).Cancel(existingPending);
        }

        // Cancelling first clears the old alarm. When called at the end of a running update, this
        // also cancels that run's own token, which does no harm only because scheduling is that
        // run's last step.
        protected void ScheduleNextGeneralSettingsUpdate()
        {
            CancelScheduleNextGeneralSettingsUpdate();

            var context = ApplicationContext;

            Intent intent = new Intent(context, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_UPDATE_GENERAL_SETTINGS);

            // UpdateCurrent reuses the matching PendingIntent. ElapsedRealtimeWakeup counts time
            // since boot, so wall-clock changes do not shift the alarm, and it wakes the device.
            // Set fires once, so each run must schedule the next.
            PendingIntent pending = PendingIntent.GetService(context, REQUEST_UPDATE_SETTINGS_ID, intent,
                PendingIntentFlags.UpdateCurrent);
            var interval = SettingsManager.UpdateSettingsInterval;
            var time = SystemClock.ElapsedRealtime() + interval;
            AlarmManager.FromContext(context).Set(AlarmType.ElapsedRealtimeWakeup, time, pending);
        }

        protected void ScheduleNextAccountInfoUpdate()
        {
            CancelNextAccountInfoUpdate();

            var context = ApplicationContext;

            Intent intent = new Intent(context, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_UPDATE_ACCOUNT_INFO);

            PendingIntent pending = PendingIntent.GetService(context, REQUEST_UPDATE_ACCOUNT_INFO_ID, intent,
                PendingIntentFlags.UpdateCurrent);
            var interval = SettingsManager.UpdateAccountInfoInterval;
            var time = SystemClock.ElapsedRealtime() + interval;
            AlarmManager.FromContext(context).Set(AlarmType.ElapsedRealtimeWakeup, time, pending);
        }

        // Skips the web request when the stored last-update timestamp is within twice the settings
        // interval of now. Example: with a 1 h interval, an update 90 min ago gives 5,400,000 <
        // 7,200,000 ms and is skipped; one 3 h ago is fetched. A stored 0 means no timestamp, so
        // the request is made. Cancellation returns without rescheduling; otherwise the next run
        // is scheduled whether or not data arrived.
        protected async Task UpdateGeneralSettings(CancellationToken token)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(this);

            SettingsManager.GeneralSettings data = null;

            bool skipWebRequest = false;
            try
            {
                var dateString = preferences.GetLong(SettingsConstants.GeneralSettingLastUpdateDate, 0);
                if (dateString > 0)
                {
                    var lastUpdated = Utils.ConvertFromUnixTimestamp(dateString);

                    var delta = DateTime.UtcNow - lastUpdated;
                    // Math.Abs makes a timestamp in the future also count as recent.
                    skipWebRequest = Math.Abs(delta.TotalMilliseconds) < 2 * SettingsManager.UpdateSettingsInterval;
                }
            }
            catch (Exception ex) { }

            if (!skipWebRequest)
            {
                data = await SettingsManager.GetUserSettingsTaskAsync(token, SettingsManager.CurrentUserSettings.ModifyDate);
            }

            if (token.IsCancellationRequested)
                return;

            if (!skipWebRequest && data != null)
            {
                SettingsManager.UpdateGeneralSettings(data);
            }
            ScheduleNextGeneralSettingsUpdate();
        }

        // Fetches account info and checks the paypass warning only while the general-settings
        // last-update timestamp lies within twice the account-info interval of now. If that check
        // throws, the flag stays true and the fetch runs. The next run is scheduled unless
        // cancelled.
        protected async Task UpdateAccountInfo(CancellationToken token)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(this);

            bool withinInterval = true;
            try
            {
                var interval = SettingsManager.UpdateAccountInfoInterval;
                var delta = DateTime.UtcNow - Utils.ConvertFromUnixTimestamp(preferences.GetLong(SettingsConstants.GeneralSettingLastUpdateDate, 0));
                withinInterval = Math.Abs(delta.TotalMilliseconds) < 2 * interval;
            }
            catch (Exception ex) { }

            if (withinInterval)
            {
                await AuthorizationManager.GetAccountInfoTaskAsync(token, LanguageMapper.CurrentLanguage, false);

                ShowNotificationIfNeeded();
            }

            if (!token.IsCancellationRequested)
                ScheduleNextAccountInfoUpdate();
        }

        // The do/while(false) makes each break an early exit. Nothing is shown when the paypass
        // status is Active or New, or when the reset date and status equal those stored under the
        // PaypassWarning keys. Otherwise an open screen gets a broadcast first, and only when no
        // receiver takes it is a notification posted.
        protected void ShowNotificationIfNeeded()
        {
            do
            {
                if (AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.Active)
                    break;
                if (AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.New)
                    break;

                DateTime previousResetDate = DateTime.MinValue;
                AuthorizationManager.PaypassStatus previousStatus = default(AuthorizationManager.PaypassStatus);
                try
                {
                    previousResetDate = Utils.ConvertFromUnixTimestamp(SettingsManager.localSettings.GetLong(SettingsConstants.PaypassWarningDate, 0));
                    // TryParse leaves the default enum value when the stored string is empty or
                    // unparsable.
                    Enum.TryParse(SettingsManager.localSettings.GetString(SettingsConstants.PaypassWarningStatus, ""), out previousStatus);
                }
                catch (Exception e) { }
                if (previousResetDate == AuthorizationManager.accountInfo.Paypass.ResetDate
                    && previousStatus == AuthorizationManager.accountInfo.Paypass.Status)
                {
                    break;
                }

                var eventIntent = new Intent(BroadcastsConstants.SHOW_PAYPASS_WARNING_DIALOG);
                if (broadcastManager.SendBroadcast(eventIntent))
                    break;

                var intent = new Intent(ApplicationContext, typeof(MainScreen));
                // ClearTask with NewTask opens MainScreen in a fresh task, because a service has
                // no task of its own to start an activity in.
                intent.AddFlags(ActivityFlags.ClearTask).AddFlags(ActivityFlags.NewTask);
                intent.SetAction(BroadcastsConstants.SHOW_PAYPASS_WARNING_DIALOG);

                var nm = GetSystemService(NotificationService) as NotificationManager;
                // CancelCurrent replaces an earlier matching PendingIntent, so the notification
                // opens MainScreen with this intent's action.
                var pendingIntent = PendingIntent.GetActivity(ApplicationContext, 0, intent, PendingIntentFlags.CancelCurrent);
                var notification = new Android.Support.V4.App.NotificationCompat.Builder(this)
                    .SetContentIntent(pendingIntent)
                    .SetSmallIcon(Resource.Drawable.notification_small_icon)
                    .SetAutoCancel(true)
                    .SetContentTitle(GetString(Resource.String.notification_banner_title))
                    .SetContentText(AuthorizationManager.accountInfo.Paypass.Message)
                    .Build();
                nm.Notify(NOTIFICATION_PAYPASS_WARNING_ID, notification);

            } while (false);
        }

        // Asks the update server about the GUI app in the current language. On error, availability
        // stays Unavailable and nothing is saved. Otherwise the result is stored, and when it is
        // not Unavailable the URLs and version numbers are saved too. The next check is scheduled
        // unless cancelled, then the result is broadcast, with a notification fallback.
        private async Task CheckVersion(CancellationToken token)
        {
            UpdateManager.UpdateAvailabilityEnum updateAvailability = UpdateManager.UpdateAvailabilityEnum.Unavailable;
            var checkIgnoring = false;
            do
            {
                UpdateManager.GetUpdateInfoCompletedEventArgs result = await UpdateManager.GetUpdateInfoTaskAsync(token, Core.DL.UpdateSource.AppType.Gui, LanguageMapper.CurrentLanguage);
                if (result.Error == null)
                {
                    updateAvailability = result.UpdateAvailability;
                    checkIgnoring = true;
                }
                else
                {
                    break;
                }

                if (updateAvailability != UpdateManager.UpdateAvailabilityEnum.Unavailable)
                {
                    // long.TryParse overwrites the out value in every case and yields 0 for text
                    // that does not parse.
                    long latest = 1000000L;
                    long minimal = 999999L;
                    long.TryParse(result.Actual, out latest);
                    long.TryParse(result.Minimal, out minimal);

                    SaveUpdateInfo(result.Urls, latest, minimal);
                }
            }
            while (false);

            if (!token.IsCancellationRequested)
                ScheduleNextVersionCheck();

            var versionCheckIntent = new Intent(BroadcastsConstants.VERSION_CHECK_COMPLETED);

            if (updateAvailability != UpdateManager.UpdateAvailabilityEnum.Unavailable)
            {
                versionCheckIntent.PutExtra(EXTRA_VERSION_CHECK_RESULT, (int) updateAvailability);
                // Sent only with a real result, and true whenever the server call returned without
                // error.
                versionCheckIntent.PutExtra(EXTRA_VERSION_CHECK_COMPLETED, checkIgnoring);
            }

            var success = broadcastManager.SendBroadcast(versionCheckIntent);
            if (success)
                return;

            // A notice only of a newer version: none when the check failed or found the app up to date.
            if (updateAvailability == UpdateManager.UpdateAvailabilityEnum.Unavailable || updateAvailability == UpdateManager.UpdateAvailabilityEnum.None)
                return;

            Intent intent = new Intent(ApplicationContext, typeof(MainScreen));
            intent.SetAction(BroadcastsConstants.VERSION_CHECK_COMPLETED);
            intent.AddFlags(ActivityFlags.ClearTask).AddFlags(ActivityFlags.NewTask);
            intent.PutExtra(BroadcastsConstants.VERSION_CHECK_FORCE_SHOW_DIALOG, true);
            // True only for a forcible update, which also chooses the notification text below.
            intent.PutExtra(BroadcastsConstants.UPDATE_AVAILABLE, updateAvailability == UpdateManager.UpdateAvailabilityEnum.Forcibly);

            var nm = GetSystemService(NotificationService) as NotificationManager;
            var pendingIntent = PendingIntent.GetActivity(ApplicationContext, 0, intent, PendingIntentFlags.CancelCurrent);
            var notification = new Android.Support.V4.App.NotificationCompat.Builder(this)
                                              .SetContentIntent(pendingIntent)
                                              .SetSmallIcon(Resource.Drawable.notification_small_icon)
                                              .SetAutoCancel(true)
                                              .SetContentTitle(GetString(Resource.String.notification_banner_title))
                                              .SetContentText(updateAvailability == UpdateManager.UpdateAvailabilityEnum.Forcibly
                                                  ? GetString(Resource.String.version_check_failed_message)
                                                  : GetString(Resource.String.version_check_success_message))
                                              .Build();
            nm.Notify(NOTIFICATION_UPDATE_ID, notification);
        }

        // Writes the check time as a Unix timestamp, both version numbers and the URL list in a
        // single commit.
        private void SaveUpdateInfo(List<string> urls, long latestVersion, long minimalVersion)
        {
            SettingsManager.localSettings
                .PutValue(EXTRA_PREVIOUS_UPDATES_CHECK_TIMESTAMP, Utils.ConvertToUnixTimestamp(DateTime.UtcNow))
                .PutValue(EXTRA_LATEST_VERSION_NUMBER, latestVersion)
                .PutValue(EXTRA_MINIMAL_VERSION_NUMBER, minimalVersion)
                .PutStringList(EXTRA_LATEST_VERSION_URLS, urls)
                .Commit();
        }

        protected void ScheduleNextVersionCheck()
        {
            CancelNextVersionCheck();

            var context = ApplicationContext;
            Intent intent = new Intent(context, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_CHECK_VERSION);

            PendingIntent pending = PendingIntent.GetService(context, REQUEST_CHECK_VERSION_ID, intent,
                PendingIntentFlags.UpdateCurrent);

            // 4 hours: 1000 × 3600 × 4 = 14,400,000 ms, well within int range.
            var interval = 1000 * 3600 * 4;
            var time = SystemClock.ElapsedRealtime() + interval;
            AlarmManager.FromContext(context).Set(AlarmType.ElapsedRealtimeWakeup, time, pending);
        }

        protected void CancelNextVersionCheck()
        {
            if (checkVersionCts != null)
            {
                checkVersionCts.Cancel();
                checkVersionCts = null;
            }

            Intent intent = new Intent(ApplicationContext, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_CHECK_VERSION);
            PendingIntent existingPending = PendingIntent.GetService(ApplicationContext, REQUEST_CHECK_VERSION_ID,
                intent, PendingIntentFlags.NoCreate);
            if (existingPending != null)
                AlarmManager.FromContext(ApplicationContext).Cancel(existingPending);
        }

        protected async Task CheckNotifications(CancellationToken token)
        {
            // The request gets CancellationToken.None, so cancelling this job stops only the
            // rescheduling, not the request itself.
            var result = await NotificationsManager.GetNotificationsTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);

            if (!token.IsCancellationRequested)
                ScheduleNextNotificationsCheck();
        }

        protected void ScheduleNextNotificationsCheck()
        {
            CancelNextNotificationsCheck();

            var context = ApplicationContext;
            Intent intent = new Intent(context, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_CHECK_NOTIFICATIONS);
            PendingIntent pending = PendingIntent.GetService(context, REQUEST_CHECK_NOTIFICATIONS_ID, intent,
                PendingIntentFlags.UpdateCurrent);

            // 30 minutes: 1000 × 30 × 60 = 1,800,000 ms.
            var interval = 1000 * 30 * 60;
            var time = SystemClock.ElapsedRealtime() + interval;
            AlarmManager.FromContext(context).Set(AlarmType.ElapsedRealtimeWakeup, time, pending);
        }

        protected void CancelNextNotificationsCheck()
        {
            if (checkNotificationsCts != null)
            {
                checkNotificationsCts.Cancel();
                checkNotificationsCts = null;
            }

            Intent intent = new Intent(ApplicationContext, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_CHECK_NOTIFICATIONS);
            PendingIntent existingPending = PendingIntent.GetService(ApplicationContext,
                REQUEST_CHECK_NOTIFICATIONS_ID, intent, PendingIntentFlags.NoCreate);
            if (existingPending != null)
                AlarmManager.FromContext(ApplicationContext).Cancel(existingPending);
        }

        // Refreshes the source list, then schedules the next check unless cancelled.
        protected async Task CheckSources(CancellationToken token)
        {
            await BaseSource.GetInstance().GetSources(token);

            if (!token.IsCancellationRequested)
                ScheduleNextCheckSources();
        }

        protected void ScheduleNextCheckSources()
        {
            CancelNextCheckSources();

            var context = ApplicationContext;
            Intent intent = new Intent(context, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_CHECK_SOURCES);
            PendingIntent pending = PendingIntent.GetService(context, REQUEST_CHECK_SOURCES_ID, intent,
                PendingIntentFlags.UpdateCurrent);

            // 15 minutes: 900,000 ms.
            var interval = 15 * 60 * 1000;
            var time = SystemClock.ElapsedRealtime() + interval;
            AlarmManager.FromContext(context).Set(AlarmType.ElapsedRealtimeWakeup, time, pending);
        }

        protected void CancelNextCheckSources()
        {
            if (checkSourcesCts != null)
            {
                checkSourcesCts.Cancel();
                checkSourcesCts = null;
            }

            Intent intent = new Intent(ApplicationContext, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_CHECK_SOURCES);
            PendingIntent existingPending = PendingIntent.GetService(ApplicationContext, REQUEST_CHECK_SOURCES_ID,
                intent, PendingIntentFlags.NoCreate);
            if (existingPending != null)
                AlarmManager.FromContext(ApplicationContext).Cancel(existingPending);
        }

        // Returns half the time left before the token expires, but at least 60 s. Example: expiry
        // in 2 h gives 3,600,000 ms, and expiry in 90 s gives 45,000, which is raised to 60,000.
        // Math.Abs turns an already expired token into half the time since it expired.
        private long GetNextTokenRenewDelay()
        {
            return (long)Math.Max(Math.Abs((AuthorizationManager.authToken.Expiration - DateTime.Now).TotalMilliseconds / 2), 60000);
        }

        // On success, the next delay comes from the new token's expiry. With a user error whose
        // code is in the list below, it returns without scheduling, which ends the renewal cycle.
        // With user error 1 or 4, it logs in again through AskOkToken and recomputes the delay
        // only if that succeeds. Any other error halves the delay down to 60 s (8 min, 4, 2, 1,
        // 1).
        protected async Task RenewToken(CancellationToken token)
        {                        
            // Codes after which no further renewal is scheduled.
            long[] codesOwWrongCredentials = new long[] { 2, 3, 700, 600 };
            var result = await AuthorizationManager.RenewTokenWithInfoTaskAsync(token, mDeviceId, LanguageMapper.CurrentLanguage);

            if (token.IsCancellationRequested) return;

            if (result.Error == null)
            {
                Logging.Log("RENEW BETTING TOKEN!", "***");
                UpdateDeviceId(AuthorizationManager.authToken.Value);
                mPreviousDelay = GetNextTokenRenewDelay();
            }
            else if (result.Error.ErrorType == CallError.ErrorTypes.User && codesOwWrongCredentials.Contains(result.Error.Code))
            {
                return;
            }
            else if (result.Error.ErrorType == CallError.ErrorTypes.User && (result.Error.Code == 1 || result.Error.Code == 4))
            {
                var isOkToken = await AskOkToken(token);

                if (token.IsCancellationRequested) return;

                if (isOkToken)
                {
                    Logging.Log("RENEW OK TOKEN!", "***");
                    UpdateDeviceId(AuthorizationManager.authToken.Value);
                    mPreviousDelay = GetNextTokenRenewDelay();
                }
            }
            else
            {
                mPreviousDelay = Math.Max(mPreviousDelay / 2, 60 * 1000);
            }

            if (!token.IsCancellationRequested)
                ScheduleNextRenewToken(mPreviousDelay);
        }

        // Logs in with the stored login and password and the app's device id. Returns true only
        // when that call succeeds, after saving the new token value through UpdateDeviceId.
        private async Task<bool> AskOkToken(CancellationToken token)
        {
            var result = await AuthorizationManager.GetTokenTaskAsync(token,
                mLogin, mPassword, (Application as GuiApp).GetDeviceId(this));

            if (token.IsCancellationRequested) return false;

            if (result.Error == null)
            {
                UpdateDeviceId(AuthorizationManager.authToken.Value);
                return true;
            }

            return false;
        }

        // Stores the credentials, token, device id and delay as extras so the next run can restore
        // them. UpdateCurrent replaces the extras of an existing matching PendingIntent, and the
        // delay is floored at 60 s.
        protected void ScheduleNextRenewToken(long nextDelay)
        {
            CancelNextRenewToken();

            var context = ApplicationContext;
            Intent intent = new Intent(context, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_RENEW_TOKEN);
            intent.PutExtra(EXTRA_LOGIN, mLogin);
            intent.PutExtra(EXTRA_PASSWORD, mPassword);
            intent.PutExtra(EXTRA_TOKEN, mToken);
            intent.PutExtra(EXTRA_PREV_DELAY, nextDelay);
            intent.PutExtra(EXTRA_DEVICE_ID, mDeviceId);
            PendingIntent pending = PendingIntent.GetService(context, REQUEST_TOKEN_RENEW_ID, intent,
                PendingIntentFlags.UpdateCurrent);

            var delay = Math.Max(nextDelay, 60000);
            var time = SystemClock.ElapsedRealtime() + delay;
            AlarmManager.FromContext(context).Set(AlarmType.ElapsedRealtimeWakeup, time, pending);
        }

        // Callers pass the token value. It always replaces the in-memory id, but is saved to
        // DEVICE_ID only while DEVICE_ID_WAS_REPLACED is false.
        private void UpdateDeviceId(String newDeviceId)
        {
            mDeviceId = newDeviceId;

            if (!SettingsManager.localSettings.GetBool(SettingsIds.DEVICE_ID_WAS_REPLACED, false))
            {
                SettingsManager.localSettings.PutValue(SettingsIds.DEVICE_ID, this.mDeviceId).Commit();
            }
        }

        // Cancel pattern shared with the other jobs: cancel the running token, then remove any
        // matching alarm found with NoCreate.
        protected void CancelNextRenewToken()
        {
            if (renewTokenCts != null)
            {
                renewTokenCts.Cancel();
                renewTokenCts = null;
            }

            Intent intent = new Intent(ApplicationContext, typeof(PeriodicTasksService));
            intent.SetAction(ACTION_RENEW_TOKEN);
            PendingIntent existingPending = PendingIntent.GetService(ApplicationContext, REQUEST_TOKEN_RENEW_ID,
                intent, PendingIntentFlags.NoCreate);
            if (existingPending != null)
                AlarmManager.FromContext(ApplicationContext).Cancel(existingPending);
        }

        #endregion

        #region [ Public methods ]
        
        // Target path of the downloaded update: update.apk at the root of external storage.
        public static string GetUpdateFilename()
        {
            return Android.OS.Environment.ExternalStorageDirectory.Path + "/update.apk";
        }

        #endregion

    }
}
