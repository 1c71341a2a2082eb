/*
 * The app's launcher activity. It builds the sliding navigation menu that links to the line, live,
 * scores, calendar, toto, cart and notification screens, and it drives the self-update flow
 * together with PeriodicTasksService. Update state is kept in four flags: is_started,
 * isCheckforUpdateWhenLoad, is_apps_update and isManualUpdateCheck. These flags survive recreation
 * through OnSaveInstanceState and OnCreate. The service receiver is created in OnCreate,
 * registered in OnResume and unregistered in OnPause. Manager events are subscribed and
 * unsubscribed at the same two points, and their handlers move onto the UI thread to refresh cart
 * counters, the toto entries and the notification badge. Download progress appears in one
 * ProgressDialog, and a fully downloaded package is handed to the system installer.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using Java.IO;
using System;
using HockeyApp;
using Core;
using Android.Support.V4.Content;
using Android.Graphics;
using Uri = Android.Net.Uri;
using Android.Gms.Common;
using GUIAndroidService;
using Android.Support.V7.App;
using Android.Support.Design.Widget;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace GUIAndroid.Screens
{
    /// <summary>
    /// MainLauncher makes this the launcher entry point. The ConfigurationChanges flags make screen
    /// size, orientation and keyboard changes get handled in place instead of recreating the
    /// activity, so OnCreate does not run again on rotation.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class MainScreen : SlidingMenuActivity
    {
        /// <summary>
        /// Passed both to CrashManager.Register and to SetAnalyticsScreen in OnResume.
        /// </summary>
        const string HOCKEY_APP_ID = "YOUR_HOCKEYAPP_APP_ID";

        /// <summary>
        /// Prompt about the outdated package. RemoveOldPackageIfNeeded sets it, its DismissEvent
        /// clears it, and OnPause dismisses it if it is still open.
        /// </summary>
        protected AlertDialog oldVersionDialog;

        /// <summary>
        /// SharedPreferences key in this app's private preferences. Once it is true, which happens
        /// when the user picks "uninstall later", RemoveOldPackageIfNeeded stops asking.
        /// </summary>
        const string ASK_OLD_VERSION_REMOVE = "ASK_OLD_VERSION_REMOVE";

        /// <summary>
        /// When the activity is launched with this action, OnCreate forwards ACTION_EXIT to the
        /// service and finishes before any layout is built.
        /// </summary>
        public const string ACTION_EXIT = "EXIT";
        public const string ACTION_PAYPASS_WARNING = "PAYPASS_WARNING";
        /// <summary>
        /// Key under which is_apps_update is kept in the saved-instance bundle. OnCreate reads it
        /// only from the bundle, never from the launch Intent.
        /// </summary>
        public const string EXTRA_IS_MAJOR_UPDATE = "IS_MAJOR_UPDATE";
        /// <summary>
        /// Key for is_started, read from the launch Intent on a fresh start and from the bundle
        /// after recreation.
        /// </summary>
        public const string EXTRA_SHOW_DIALOG = "SHOW_DIALOG";
        /// <summary>
        /// Key for isCheckforUpdateWhenLoad. When this extra is missing from the launch Intent it
        /// defaults to true, so a plain launch prompts instead of downloading straight away.
        /// </summary>
        public const string EXTRA_IS_USER_DECLINED_MINOR_UPDATE = "USER_DECLINED_MINOR";
        public const string EXTRA_MESSAGE = "MESSAGE";
        public const string ACTION_UPDATE_APP = "com.beltetra.intent.action.UPDATE_APP";

        /// <summary>
        /// Request code given to the Play Services error dialog. OnActivityResult matches it so
        /// that result is not passed on to the base class.
        /// </summary>
        const int REQUEST_PLAY_SERVICE = 1972;

        /// <summary>
        /// True when the running version must be updated. It is set from the minimal-version check
        /// in OnResume or from a Required check result, and it makes failures re-show the Required
        /// dialog.
        /// </summary>
        bool is_started;
        /// <summary>
        /// When false and no download is in progress, OnResume starts the download without asking.
        /// It becomes true after any check result and when the user cancels the download.
        /// </summary>
        bool isCheckforUpdateWhenLoad;
        /// <summary>
        /// Set only by the update menu item, so the "no updates" snackbar appears for a check the
        /// user asked for. It is reset once the snackbar has been shown.
        /// </summary>
        bool isManualUpdateCheck;
        /// <summary>
        /// Set when the user postpones an optional update with "later". While set, Available
        /// dialogs are skipped, and a manual check clears it again.
        /// </summary>
        bool is_apps_update;

        /// <summary>
        /// Counter badges of the line and live menu tiles. OnCreate hides them and
        /// AdjustItemsCounter reveals them.
        /// </summary>
        TextView menuLiveCounter;
        TextView menuLineCounter;

        /// <summary>
        /// Holds the menu_update item. It is hidden while the drawer is open and shown again when
        /// the drawer closes.
        /// </summary>
        IMenuItem searchMenuItem;
        /// <summary>
        /// Notification bell item. Its action view carries the count text, and the item is hidden
        /// when there are no notifications.
        /// </summary>
        IMenuItem actionBarMenuItem;

        /// <summary>
        /// Writes both counts and makes each badge visible. A badge that is null because its tile
        /// was not found is skipped. The 500 ms fade from alpha 0 to 1 runs only when the badge was
        /// not yet visible, and only on Honeycomb or later. For example, a first call with (12, 3)
        /// fades both badges in, while later calls just change the text.
        /// </summary>
        protected void AdjustItemsCounter(int lineEventsCount, int liveEventsCount)
        {
            if (menuLineCounter != null)
            {
                menuLineCounter.Text = lineEventsCount.ToString();

                // The visibility test must come before the assignment below it, because it detects
                // the first reveal from the state the badge had before this call.
                if (menuLineCounter.Visibility != ViewStates.Visible && Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                {
                    ObjectAnimator animation = ObjectAnimator.OfFloat(menuLineCounter, "alpha", 0, 1);
                    animation.SetDuration(500);
                    animation.Start();
                }

                menuLineCounter.Visibility = ViewStates.Visible;
            }

            if (menuLiveCounter != null)
            {
                menuLiveCounter.Text = liveEventsCount.ToString();

                if (menuLiveCounter.Visibility != ViewStates.Visible && Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                {
                    ObjectAnimator animation = ObjectAnimator.OfFloat(menuLiveCounter, "alpha", 0, 1);
                    animation.SetDuration(500);
                    animation.Start();
                }

                menuLiveCounter.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Callback from the service receiver; each downloader state either refreshes the progress
        /// UI or closes it and decides what comes next.
        /// </summary>
        protected void OnUpdaterStateChanged(UpdateManager.UpdateDownloader.StateEnum state, string Message)
        {
            switch (state)
            {
                case UpdateManager.UpdateDownloader.StateEnum.Started:
                    {
                        // Item1 is the total size and Item2 the completed bytes, in the order
                        // OnDownloadProgressChanged expects. This re-syncs the dialog with the
                        // download.
                        var progress = UpdateManager.DownloaderProgress;
                        OnDownloadProgressChanged(progress.Item1, progress.Item2);
                    }
                    break;
                case UpdateManager.UpdateDownloader.StateEnum.Failed:
                    // On failure the progress dialog is closed and a snackbar is shown, with the
                    // service message appended after the quote string when there is one. For a
                    // required update the dialog is shown again, so the user can only retry or
                    // exit.
                    HideProgress();
                    if (!String.IsNullOrWhiteSpace(Message))
                        Snackbar.Make(_viewContent, GetString(Resource.String.application_update_error_network_communication) + GetString(Resource.String.quote) + Message, Snackbar.LengthLong).Show();
                    else
                        Snackbar.Make(_viewContent, GetString(Resource.String.application_update_error_network_communication), Snackbar.LengthLong).Show();
                    if (is_started)
                        ShowUpdateDialog(UpdateManager.UpdateAvailabilityEnum.Required);
                    break;
                // A partial download shows no snackbar. A required update again leads back to the
                // Required dialog.
                case UpdateManager.UpdateDownloader.StateEnum.DonePartly:
                    HideProgress();
                    if (is_started)
                        ShowUpdateDialog(UpdateManager.UpdateAvailabilityEnum.Required);
                    break;
                // A complete download goes straight to the system installer.
                case UpdateManager.UpdateDownloader.StateEnum.DoneFully:
                    HideProgress();
                    InstallUpdate();
                    break;
            }
        }

        /// <summary>
        /// Opens the downloaded file, whose path comes from the service, with a VIEW intent of the
        /// APK MIME type in a new task. The downloader state is reset before the installer starts,
        /// because OnResume calls InstallUpdate again whenever it finds DoneFully.
        /// </summary>
        protected void InstallUpdate()
        {
            var apkUri = Uri.FromFile(new File(PeriodicTasksService.GetUpdateFilename()));

            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(apkUri, "application/vnd.android.package-archive");
            intent.SetFlags(ActivityFlags.NewTask);

            UpdateManager.ResetDownloaderState();

            StartActivity(intent);
        }

        /// <summary>
        /// The only progress dialog. Null means none is showing, and both HideProgress and the
        /// dialog's DismissEvent clear it.
        /// </summary>
        ProgressDialog progressDialog;

        /// <summary>
        /// The field is copied first because Dismiss raises DismissEvent, whose handler also sets
        /// the field to null.
        /// </summary>
        void HideProgress()
        {
            var pd = progressDialog;
            if (pd != null) 
            {
                pd.Dismiss();
                this.progressDialog = null;
            }
        }

        /// <summary>
        /// Creates the dialog only when none exists, so every progress callback reuses the same
        /// one. Its Max of 100 holds only until OnDownloadProgressChanged sets the size in KB. The
        /// dialog cannot be cancelled with Back; its only button is the exit button.
        /// </summary>
        void ShowProgress()
        {
            var pd = this.progressDialog;
            if (pd == null)
            {
                this.progressDialog = pd = new ProgressDialog(this);
                pd.SetMessage(GetString(Resource.String.application_upload_update));
                pd.SetProgressStyle(ProgressDialogStyle.Horizontal);
                pd.Progress = 0;
                pd.Max = 100;
                pd.SetCancelable(false);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                    pd.SetProgressNumberFormat("%1d KB/%2d KB");
                // The exit button asks the service to cancel the download. It also sets
                // isCheckforUpdateWhenLoad so that the next OnResume shows a dialog instead of
                // restarting the download on its own.
                pd.SetButton(GetString(Resource.String.menu_exit), (o, e) =>
                {
                    var serviceIntent = new Intent(this, typeof(PeriodicTasksService));
                    serviceIntent.SetAction(PeriodicTasksService.ACTION_CANCEL_UPDATE);
                    StartService(serviceIntent);
                    isCheckforUpdateWhenLoad = true;
                });
                // Clears the field whether the dialog was closed by its button or by HideProgress,
                // so the next ShowProgress builds a fresh dialog.
                pd.DismissEvent += (a, s) => progressDialog = null;
                if (!pd.IsShowing)
                    pd.Show();
            }
        }

        /// <summary>
        /// Converts bytes to whole KB. Max is kept at 1 or more, so a total below 1024 bytes or an
        /// unknown total never gives a zero maximum. For example, total 5,242,880 and completed
        /// 1,048,576 give Max 5120 and Progress 1024, while a total of 500 gives 0, which is raised
        /// to 1.
        /// </summary>
        protected void OnDownloadProgressChanged(long total, long completed)
        {
            ShowProgress();

            progressDialog.Max = Math.Max((int)(total / 1024), 1);
            progressDialog.Progress = (int)(completed / 1024);
        }

        /// <summary>
        /// Created once per OnCreate and wired to the progress and state handlers. It only receives
        /// broadcasts between OnResume and OnPause, so OnResume re-reads UpdateManager state to
        /// catch up on anything missed.
        /// </summary>
        PeriodicTasksServiceReceiver receiver;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            receiver = new PeriodicTasksServiceReceiver();
            receiver.DownloadProgressChanged += OnDownloadProgressChanged;
            receiver.StateChanged += OnUpdaterStateChanged;

            // The exit path runs before any layout or flag setup. The receiver exists but is never
            // registered in this case.
            if (Intent.Action == ACTION_EXIT)
            {
                var serviceIntent = new Intent(ApplicationContext, typeof(PeriodicTasksService));
                serviceIntent.SetAction(PeriodicTasksService.ACTION_EXIT);

                StartService(serviceIntent);
                Finish();

                return;
            }

            // The menu and content layouts must be inflated before the FindViewById lookups below,
            // which all search the views they create.
            SetSupportProgressBarVisibility(false);

            SetSlidingMenuView(Resource.Layout.menu_list);
            SetContentView(Resource.Layout.main_screen);
            CreateSlidingMenu(Resource.String.menu_dashboard);

            // Each menu tile gets its caption set, its counter hidden and its toggle button wired
            // to a screen. Every lookup is null-checked, so a missing view is simply skipped.
            var viewLineScreen = FindViewById(Resource.Id.scren_group_menu_item_line);
            if (viewLineScreen != null)
            {
                var viewLineScreenText = viewLineScreen.FindViewById<TextView>(Resource.Id.menu_item_caption);
                if (viewLineScreenText != null)
                {
                    viewLineScreenText.Text = GetString(Resource.String.menu_line_section);
                }

                menuLineCounter = viewLineScreen.FindViewById<TextView>(Resource.Id.menu_item_counter);
                if (menuLineCounter != null)
                {
                    // Stays hidden until AdjustItemsCounter supplies a count.
                    menuLineCounter.Visibility = ViewStates.Gone;
                }

                var viewLineButton = viewLineScreen.FindViewById<ImageButton>(Resource.Id.menu_item_submenu_toggle_button);
                if (viewLineButton != null)
                {
                    viewLineButton.SetImageResource(Resource.Drawable.ic_toggle_nub_up);
                    viewLineButton.Click += delegate
                    {
                        StartActivity(typeof(BetsSportTypesScreen));
                        // Every navigation in this screen uses the same slide-in-right and
                        // slide-out-right pair of transitions.
                        OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                    };
                }

                var viewLineScoresScreen = viewLineScreen.FindViewById(Resource.Id.scren_group_menu_item_line_scores);
                if (viewLineScoresScreen != null)
                {
                    var viewLineScoresScreenText = viewLineScoresScreen.FindViewById<TextView>(Resource.Id.menu_subitem_caption);
                    if (viewLineScoresScreenText != null)
                    {
                        viewLineScoresScreenText.Text = GetString(Resource.String.menu_scores_section);
                    }

                    var viewLineScoresButton = viewLineScoresScreen.FindViewById<ImageButton>(Resource.Id.menu_subitem_button);
                    if (viewLineScoresButton != null)
                    {
                        viewLineScoresButton.SetImageResource(Resource.Drawable.toggle_icon_up);
                        viewLineScoresButton.Click += delegate
                        {
                            StartActivity(typeof(ScoresScreen));
                            OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                        };
                    }

                    // Both the sub-item row and its button open the same scores screen, so a tap
                    // anywhere on the row works.
                    viewLineScoresScreen.Click += delegate
                    {
                        StartActivity(typeof(ScoresScreen));
                        OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                    };
                }
            }

            var viewLiveScreen = FindViewById(Resource.Id.scren_group_menu_item_live);
            if (viewLiveScreen != null)
            {
                var viewLiveScreenText = viewLiveScreen.FindViewById<TextView>(Resource.Id.menu_item_caption);
                if (viewLiveScreenText != null)
                {
                    viewLiveScreenText.Text = GetString(Resource.String.menu_live_section);
                }

                menuLiveCounter = viewLiveScreen.FindViewById<TextView>(Resource.Id.menu_item_counter);
                if (menuLiveCounter != null)
                {
                    menuLiveCounter.Visibility = ViewStates.Gone;
                }

                var viewLiveButton = viewLiveScreen.FindViewById<ImageButton>(Resource.Id.menu_item_submenu_toggle_button);
                if (viewLiveButton != null)
                {
                    viewLiveButton.SetImageResource(Resource.Drawable.ic_toggle_nub_up);
                    viewLiveButton.Click += delegate
                    {
                        StartActivity(typeof(LanleZaSportTypesScreen));
                        OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                    };

                    // The live label is made visible only on tiles that belong to the live
                    // section.
                    var viewLiveScreenLabel = viewLiveScreen.FindViewById<TextView>(Resource.Id.menu_item_live_label);
                    if (viewLiveScreenLabel != null)
                    {
                        viewLiveScreenLabel.Visibility = ViewStates.Visible;
                    }
                }

                var viewLiveScoresScreen = viewLiveScreen.FindViewById(Resource.Id.scren_group_menu_item_live_scores);
                if (viewLiveScoresScreen != null)
                {
                    var viewLiveScoresScreenText = viewLiveScoresScreen.FindViewById<TextView>(Resource.Id.menu_subitem_caption);
                    if (viewLiveScoresScreenText != null)
                    {
                        viewLiveScoresScreenText.Text = GetString(Resource.String.menu_live_scores_section);
                    }

                    var viewLiveScoresButton = viewLiveScoresScreen.FindViewById<ImageButton>(Resource.Id.menu_subitem_button);
                    if (viewLiveScoresButton != null)
                    {
                        viewLiveScoresButton.SetImageResource(Resource.Drawable.toggle_icon_up);
                        viewLiveScoresButton.Click += delegate
                        {
                            StartActivity(typeof(LiveScoresScreen));
                            OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                        };
                    }

                    viewLiveScoresScreen.Click += delegate
                    {
                        StartActivity(typeof(LiveScoresScreen));
                        OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                    };

                    var viewLiveScoresScreenLabel = viewLiveScoresScreen.FindViewById<TextView>(Resource.Id.menu_item_live_label);
                    if (viewLiveScoresScreenLabel != null)
                    {
                        viewLiveScoresScreenLabel.Visibility = ViewStates.Visible;
                    }
                }

                var viewLiveCalendarScreen = viewLiveScreen.FindViewById(Resource.Id.scren_group_menu_item_live_calendar);
                if (viewLiveCalendarScreen != null)
                {
                    var viewLiveCalendarScreenText = viewLiveCalendarScreen.FindViewById<TextView>(Resource.Id.menu_subitem_caption);
                    if (viewLiveCalendarScreenText != null)
                    {
                        viewLiveCalendarScreenText.Text = GetString(Resource.String.menu_live_calendar_section);
                    }

                    var viewLiveCalendarButton = viewLiveCalendarScreen.FindViewById<ImageButton>(Resource.Id.menu_subitem_button);
                    if (viewLiveCalendarButton != null)
                    {
                        viewLiveCalendarButton.SetImageResource(Resource.Drawable.ic_menu_calendar);
                        viewLiveCalendarButton.Click += delegate
                        {
                            StartActivity(typeof(LiveEventsCalendarScreen));
                            OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                        };
                    }

                    viewLiveCalendarScreen.Click += delegate
                    {
                        StartActivity(typeof(LiveEventsCalendarScreen));
                        OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                    };

                    var viewLiveCalendarScreenLabel = viewLiveCalendarScreen.FindViewById<TextView>(Resource.Id.menu_item_live_label);
                    if (viewLiveCalendarScreenLabel != null)
                    {
                        viewLiveCalendarScreenLabel.Visibility = ViewStates.Visible;
                    }
                }
            }

            // Toto tile: the counter is always hidden, and the toggle opens CurrentTotoSelect only
            // for an authorized user; otherwise the tap does nothing. RefreshTotoMenu controls
            // whether the tile is shown.
            var viewTotoScreen = FindViewById(Resource.Id.scren_group_menu_item_toto);
            if (viewTotoScreen != null)
            {
                var viewTotoScreenText = viewTotoScreen.FindViewById<TextView>(Resource.Id.menu_item_caption);
                if (viewTotoScreenText != null)
                {
                    viewTotoScreenText.Text = GetString(Resource.String.menu_current_totos);
                }

                var viewTotoScreenCounter = viewTotoScreen.FindViewById<TextView>(Resource.Id.menu_item_counter);
                if (viewTotoScreenCounter != null)
                {
                    viewTotoScreenCounter.Visibility = ViewStates.Gone;
                }

                var viewTotoButton = viewTotoScreen.FindViewById<ImageButton>(Resource.Id.menu_item_submenu_toggle_button);
                if (viewTotoButton != null)
                {
                    viewTotoButton.SetImageResource(Resource.Drawable.ic_menu_toto);
                    viewTotoButton.Click += delegate
                    {
                        if (AuthorizationManager.IsAuthorized)
                        {
                            StartActivity(typeof(CurrentTotoSelect));
                            OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                        }
                    };
                }
            }

            // These layout_menu links lead to the same screens as the tiles above, each one wired
            // only when it exists in the inflated layout.
            var lineLink = FindViewById<LinearLayout>(Resource.Id.layout_menu_line);
            if (lineLink != null)
            {
                lineLink.Click += delegate
                {
                    StartActivity(typeof(BetsSportTypesScreen));
                    OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                };
            }

            var lineScoresLink = FindViewById<LinearLayout>(Resource.Id.layout_menu_line_scores);
            if (lineScoresLink != null)
            {
                lineScoresLink.Click += delegate
                {
                    StartActivity(typeof(ScoresScreen));
                    OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                };
            }

            var liveLink = FindViewById<LinearLayout>(Resource.Id.layout_menu_live);
            if (liveLink != null)
            {
                liveLink.Click += delegate
                {
                    StartActivity(typeof(LanleZaSportTypesScreen));
                    OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                };
            }

            // The live section's own screen (sport, then event), under the live tile.
            var lanlezaLink = FindViewById<LinearLayout>(Resource.Id.llLanleZa);
            if (lanlezaLink != null)
            {
                lanlezaLink.Click += delegate
                {
                    StartActivity(typeof(LanleZaScreen));
                    OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                };
            }

            var liveScoresLink = FindViewById<LinearLayout>(Resource.Id.layout_menu_live_scores);
            if (liveScoresLink != null)
            {
                liveScoresLink.Click += delegate
                {
                    StartActivity(typeof(LiveScoresScreen));
                    OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                };
            }

            var liveCalendarLink = FindViewById<LinearLayout>(Resource.Id.layout_menu_live_calendar);
            if (liveCalendarLink != null)
            {
                liveCalendarLink.Click += delegate
                {
                    StartActivity(typeof(LiveEventsCalendarScreen));
                    OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                };
            }

            var totoLink = FindViewById<LinearLayout>(Resource.Id.layout_menu_toto);
            if (totoLink != null)
            {
                // Starts Invisible, which keeps its space unlike Gone, until RefreshTotoMenu makes
                // it visible when toto is available.
                totoLink.Visibility = ViewStates.Invisible;
                totoLink.Click += delegate
                {
                    if (AuthorizationManager.IsAuthorized)
                    {
                        StartActivity(typeof(CurrentTotoSelect));
                        OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                    }
                };
            }

            // кнопка корзины линейных событий
            var cartLineButton = FindViewById<RelativeLayout>(Resource.Id.layout_cart_line);
            if (cartLineButton != null)
            {
                cartLineButton.Click += delegate
                        {
                            StartActivity(typeof(CartListItems));
                            OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                        };
            }

            // кнопка корзины live событий
            var cartLiveButton = FindViewById<RelativeLayout>(Resource.Id.layout_cart_live);
            if (cartLiveButton != null)
            {
                cartLiveButton.Click += delegate
                        {
                            StartActivity(typeof(LiveCartEditCheckout));
                            OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
                        };
            }

            // After recreation all three flags come from the bundle. On a fresh launch only two
            // come from the Intent, and is_apps_update stays false.
            if (savedInstanceState != null)
            {
                is_started = savedInstanceState.GetBoolean(EXTRA_SHOW_DIALOG);
                isCheckforUpdateWhenLoad = savedInstanceState.GetBoolean(EXTRA_IS_USER_DECLINED_MINOR_UPDATE);
                is_apps_update = savedInstanceState.GetBoolean(EXTRA_IS_MAJOR_UPDATE);
            }
            else
            {
                is_started = Intent.GetBooleanExtra(EXTRA_SHOW_DIALOG, false);
                isCheckforUpdateWhenLoad = Intent.GetBooleanExtra(EXTRA_IS_USER_DECLINED_MINOR_UPDATE, true);
            }

            // This panel holds the cart counters and captions. It starts hidden and is shown by
            // RefreshAccountInfo only for an authorized user.
            var layoutCounter = _viewContent.FindViewById<LinearLayout>(Resource.Id.layout_network_error);

            if (layoutCounter != null)
            {
                layoutCounter.Visibility = ViewStates.Gone;
            }

            // The empty title, together with the visible logo, the hidden spinner and the
            // non-clickable title, gives the main screen a logo-only toolbar.
            this.Title = "";

            toolbar_logo.Visibility = ViewStates.Visible;
            FindViewById<View>(Resource.Id.progress_spinner).Visibility = ViewStates.Gone;
            toolbar_title.Clickable = false;

            try
            {
                // Analytics setup runs last, and any exception it throws is swallowed so it cannot
                // stop the screen from starting.
                GAService.GetGASInstance().Initialize(this);
            }
            catch (System.Exception) { /* Not important */ }

        }

        /// <summary>
        /// Saves the three update flags under the same keys OnCreate reads back, so a recreated
        /// activity keeps the user's update decisions.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean(EXTRA_SHOW_DIALOG, is_started);
            outState.PutBoolean(EXTRA_IS_MAJOR_UPDATE, is_apps_update);
            outState.PutBoolean(EXTRA_IS_USER_DECLINED_MINOR_UPDATE, isCheckforUpdateWhenLoad);
        }

        /// <summary>
        /// Closes the update and progress dialogs when the activity leaves the screen. OnResume
        /// rebuilds whichever one the current downloader state calls for.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();
            if (updateDialog != null)
            {
                updateDialog.Dismiss();
                updateDialog = null;
            }

            HideProgress();
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// Asks the service to download the update, then cancels the status-bar notification with
        /// id 1.
        /// </summary>
        protected override void StartUpdate ()
		{
			var serviceIntent = new Intent(this, typeof(PeriodicTasksService));
			serviceIntent.SetAction(PeriodicTasksService.ACTION_UPDATE_APP);

			StartService(serviceIntent);

			((NotificationManager)GetSystemService(Context.NotificationService)).Cancel(1);
        }

		/// <summary>
		/// A "No" result only closes any open dialog, plus a snackbar if the user asked for the
		/// check. An Available result is ignored while the user has postponed updates. Any other
		/// result replaces the current dialog with a non-cancellable one whose title and negative
		/// button depend on whether the update is Required.
		/// </summary>
		protected void ShowUpdateDialog (UpdateManager.UpdateAvailabilityEnum update_status)
		{
			if (update_status == UpdateManager.UpdateAvailabilityEnum.No) {
				if (updateDialog != null)
					updateDialog.Dismiss();

				if (isManualUpdateCheck)
				{
					Snackbar.Make(_viewContent, Resource.String.application_no_updates, Snackbar.LengthLong).Show();
					isManualUpdateCheck = false;
				}
				return;
			}

			if (update_status == UpdateManager.UpdateAvailabilityEnum.Available && is_apps_update)
				return;

			// Required gives the required-update title and an exit button. Available gives the
			// new-version title and a "later" button.
			var title = (update_status == UpdateManager.UpdateAvailabilityEnum.Required) ? Resource.String.application_required_update : Resource.String.application_new_version;

			if (updateDialog != null)
				updateDialog.Dismiss();

			var builder = new AlertDialog.Builder(this);
			builder.SetTitle(title)
				.SetMessage(Resource.String.application_download_update)
				.SetCancelable(false)
				.SetPositiveButton(Resource.String.application_update, (a, s) => {
					// From Android M on, storage write permission is needed first. Without it, the
					// permission request is made with request code 0 and this tap does not start
					// the download.
					if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
					{
						string permission = Android.Manifest.Permission.WriteExternalStorage;
						if (CheckSelfPermission(permission) != Permission.Granted)
						{
							RequestPermissions(new string[] { permission }, 0);
							return;
						}
					}
					StartUpdate();
				})
				.SetNegativeButton(update_status == UpdateManager.UpdateAvailabilityEnum.Required ? Resource.String.application_update_exit : Resource.String.dialog_content_later, (a, s) => {
					// Declining a required update exits the app. Declining an optional one sets
					// is_apps_update, so later Available prompts are skipped until a manual check.
					if  (update_status == UpdateManager.UpdateAvailabilityEnum.Required)
						ApplicationExit();
					else
						is_apps_update = true;
				});

			updateDialog = builder.Create();
			updateDialog.Show();
		}

        /// <summary>
        /// May be called off the UI thread, so the flag changes and the dialog run through
        /// RunOnUiThread. No dialog is shown while a download is already running, because the
        /// progress dialog is on screen then.
        /// </summary>
        public override void OnUpdatesChecked(UpdateManager.UpdateAvailabilityEnum check_result, bool check_completed)
        {
            base.OnUpdatesChecked(check_result, check_completed);

            RunOnUiThread(
                () =>
                    {
                        isCheckforUpdateWhenLoad = true;
                        is_started = (check_result == UpdateManager.UpdateAvailabilityEnum.Required);

                        if (UpdateManager.DownloaderState != UpdateManager.UpdateDownloader.StateEnum.Started)
                            ShowUpdateDialog(check_result);
                    });
        }

        /// <summary>
        /// The cart and account handlers may be raised from other threads. Each one hands
        /// RefreshAccountInfo to the UI thread before it touches any view.
        /// </summary>
        void CartManager_CartChanged()
        {
            RunOnUiThread(delegate
            {
                RefreshAccountInfo();
            });
        }

        void CartManager_LiveCartChanged()
        {
            RunOnUiThread(delegate
            {
                RefreshAccountInfo();
            });
        }

        void AuthorizationManager_AccountInfoChanged(Core.BL.AccountInfo accountInfo)
        {
            RunOnUiThread(delegate
            {
                RefreshAccountInfo();
            });
        }

        /// <summary>
        /// A change in authorization also refreshes the toto menu, since the toto entries are shown
        /// according to AuthorizationManager.IsTotoAvailable.
        /// </summary>
        void AuthorizationManager_AuthorizationChanged(bool isAuthorized)
        {
            RunOnUiThread(delegate
            {
                RefreshAccountInfo();
                RefreshTotoMenu();
            });
        }

        /// <summary>
        /// For an authorized user, shows the cart panel and fades it to full opacity on Honeycomb
        /// or later. Each cart counter shows its item count and is Gone when the count is zero. For
        /// example, 3 line items and 0 live items show "3" and hide the live counter.
        /// </summary>
        private void RefreshAccountInfo()
        {
            LinearLayout layoutCounter = _viewContent.FindViewById<LinearLayout>(Resource.Id.layout_network_error);

            if (AuthorizationManager.IsAuthorized)
            {
                layoutCounter.Visibility = ViewStates.Visible;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                {
                    layoutCounter.Animate().Alpha(1.0f).SetDuration(500).Start();
                }
                {
                    TextView viewCount = FindViewById<TextView>(Resource.Id.cart_line_counter);
                    viewCount.Text = CartManager.cart.Items.Count.ToString();
                    viewCount.Visibility = CartManager.cart.Items.Count > 0 ? ViewStates.Visible : ViewStates.Gone;

                    TextView viewLiveCount = FindViewById<TextView>(Resource.Id.cart_live_counter);
                    viewLiveCount.Text = CartManager.liveCart.Items.Count.ToString();
                    viewLiveCount.Visibility = CartManager.liveCart.Items.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
                }
                {
                    FindViewById<TextView>(Resource.Id.cart_line_caption).Text = GetString(Resource.String.cart_line_caption);
                    FindViewById<TextView>(Resource.Id.cart_live_caption).Text = GetString(Resource.String.cart_live_caption);
                }
            }
            else
            {
                layoutCounter.Visibility = ViewStates.Gone;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
                {
                    // Resetting alpha to 0 means the fade to 1.0 on the next authorized refresh
                    // starts from fully transparent.
                    layoutCounter.Alpha = 0.0f;
                }
            }
        }

        /// <summary>
        /// The toto tile and its divider are Gone when toto is unavailable. The toto link becomes
        /// Invisible instead, keeping its space in the layout.
        /// </summary>
        private void RefreshTotoMenu()
        {
            {
                var viewTotoScreen = FindViewById(Resource.Id.scren_group_menu_item_toto);
                if (viewTotoScreen != null)
                {
                    viewTotoScreen.Visibility = AuthorizationManager.IsTotoAvailable ? ViewStates.Visible : ViewStates.Gone;
                }

                var viewTotoDivider = FindViewById(Resource.Id.scren_group_menu_item_toto_divider);
                if (viewTotoDivider != null)
                {
                    viewTotoDivider.Visibility = AuthorizationManager.IsTotoAvailable ? ViewStates.Visible : ViewStates.Gone;
                }
            }

            {
                var totoLink = FindViewById<LinearLayout>(Resource.Id.layout_menu_toto);
                totoLink.Visibility = AuthorizationManager.IsTotoAvailable ? ViewStates.Visible : ViewStates.Invisible;
            }
        }

        /// <summary>
        /// The update item is hidden while the drawer covers the screen and shown again when it
        /// closes. On close the toolbar title is also made non-clickable once more.
        /// </summary>
        protected override void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerOpened(sender, e);

            if (searchMenuItem != null) searchMenuItem.SetVisible(false);
        }

        protected override void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
        {
            base.OnDrawerClosed(sender, e);

            toolbar_title.Clickable = false;
            if (searchMenuItem != null) searchMenuItem.SetVisible(true);
        }

        /// <summary>
        /// Registers crash reporting and subscribes to the manager events. It then refreshes
        /// notifications, cart and toto at once, because changes made while paused were not
        /// received. Finally it registers the receiver and acts on the current downloader state.
        /// </summary>
        protected async override void OnResume()
        {
            base.OnResume();

            CrashManager.Register(this, HOCKEY_APP_ID, new CrashManagerListener());

            TraceWriter.Initialize();

            SetAnalyticsScreen(HOCKEY_APP_ID);

            AuthorizationManager.AuthorizationChanged += new AuthorizationManager.AuthStateChangedHandler(AuthorizationManager_AuthorizationChanged);
            AuthorizationManager.AccountInfoChanged += new AuthorizationManager.AccountInfoChangedHandler(AuthorizationManager_AccountInfoChanged);
            CartManager.LiveCartChanged += new CartManager.LiveCartChangedHandler(CartManager_LiveCartChanged);
            CartManager.CartChanged += new CartManager.CartChangedHandler(CartManager_CartChanged);
            NotificationsManager.NotificationsChanged += new NotificationsManager.NotificationsChangedHandler(NotificationsManager_NotificationsChanged);

            // Does nothing until OnCreateOptionsMenu has set actionBarMenuItem. That method calls
            // it again itself.
            NotificationsManager_NotificationsChanged();

            RefreshAccountInfo();

            RefreshTotoMenu();

			var filter = new IntentFilter();
			filter.AddAction(PeriodicTasksService.ACTION_INIT_COMPLETED);
			filter.AddAction(PeriodicTasksService.ACTION_UPDATE_DOWNLOAD_PROGRESS);
			LocalBroadcastManager.GetInstance(this).RegisterReceiver(receiver, filter);

            UpdateManager.UpdateDownloader.StateEnum state = UpdateManager.DownloaderState;

            switch (state)
            {
                case UpdateManager.UpdateDownloader.StateEnum.None:
                    {
                        // A version code with no stored value falls back to the current one, so
                        // missing update info never triggers an update. For example, current 40
                        // and minimal 42 make the update required. Current 40, latest 41 and
                        // minimal 40 lead to an Available prompt unless updates were postponed.
                        long versionCode = (Application as GuiApp).GetVersionCode();
                        long latestVersionCode = SettingsManager.localSettings.GetLong(UpdateManager.KEY_VERSION_CODE, versionCode);
                        long minimalVersionCode = SettingsManager.localSettings.GetLong(UpdateManager.KEY_MINIMAL_SUPPORTED_VERSION_CODE, versionCode);

                        is_started = versionCode < minimalVersionCode;

                        // With check-on-load off, the download starts without any dialog.
                        // Otherwise a dialog is shown only for a required update, or for a newer
                        // optional one the user has not postponed.
                        if (!isCheckforUpdateWhenLoad)
                            StartUpdate();
                        else if (is_started || (latestVersionCode > versionCode && !is_apps_update))
                            ShowUpdateDialog(is_started ? UpdateManager.UpdateAvailabilityEnum.Required : UpdateManager.UpdateAvailabilityEnum.Available);
                    }
                    break;
                // A download still running while the activity was away gets its progress dialog
                // back with the current values.
                case UpdateManager.UpdateDownloader.StateEnum.Started:
                    {
                        var progress = UpdateManager.DownloaderProgress;
                        OnDownloadProgressChanged(progress.Item1, progress.Item2);
                    }
                    break;
                // After a failed or partial download, the user is prompted again when checking on
                // load is on or the update is required.
                case UpdateManager.UpdateDownloader.StateEnum.Failed:
                case UpdateManager.UpdateDownloader.StateEnum.DonePartly:
                    {
                        if (isCheckforUpdateWhenLoad || is_started)
                        {
                            ShowUpdateDialog(is_started ? UpdateManager.UpdateAvailabilityEnum.Required : UpdateManager.UpdateAvailabilityEnum.Available);
                        }
                    }
                    break;
                // A complete download found on resume goes straight to installation.
                case UpdateManager.UpdateDownloader.StateEnum.DoneFully:
                    {
                        HideProgress();
                        InstallUpdate();
                    }
                    break;
            }
            // Runs on every resume, so the old-package prompt comes back until the user uninstalls
            // the package or picks "later".
            RemoveOldPackageIfNeeded();
        }

        /// <summary>
        /// If the preference flag is unset and the named package is installed, shows a three-button
        /// dialog. "Uninstall now" opens the system uninstaller, "later" stores the flag so the
        /// user is never asked again, and "ignore" does nothing, so the dialog returns on the next
        /// resume. Any exception is swallowed.
        /// </summary>
        protected void RemoveOldPackageIfNeeded()
        {
            try
            {
                const string ASK_OLD_VERSION_REMOVE_PACKAGE = "com.arena.betvsive";

                var settings = GetSharedPreferences(this.PackageName, FileCreationMode.Private);
                if (!settings.GetBoolean(ASK_OLD_VERSION_REMOVE, false))
                {
                    if (IsPackageInstalled(ASK_OLD_VERSION_REMOVE_PACKAGE))
                    {
                        AlertDialog.Builder builder = null;
                        try
                        {
                            builder = new AlertDialog.Builder(this);
                            oldVersionDialog = builder
                                .SetTitle(Resource.String.popup_outdated_app_title)
                                .SetCancelable(false)
                                .SetMessage(Resource.String.popup_outdated_app_message)
                                .SetPositiveButton(GetString(Resource.String.popup_outdated_app_button_uninstall_now), delegate { this.UninstallPackage(ASK_OLD_VERSION_REMOVE_PACKAGE); })
                                .SetNeutralButton(GetString(Resource.String.popup_outdated_app_button_uninstall_later), delegate
                                {
                                    settings.Edit().PutBoolean(ASK_OLD_VERSION_REMOVE, true).Apply();
                                })
                                .SetNegativeButton(GetString(Resource.String.popup_outdated_app_button_ignore), delegate { })
                                .Create();

                            oldVersionDialog.DismissEvent += delegate
                            {
                                oldVersionDialog = null;
                            };
                            oldVersionDialog.Show();
                        }
                        finally
                        {
                            // Only the builder wrapper is disposed here, after Create. The dialog
                            // it produced stays referenced in oldVersionDialog.
                            if (builder != null)
                                builder.Dispose();
                        }
                    }
                }
            }
            catch (System.Exception) { /* Not important */ }
        }

        /// <summary>
        /// Starts the system delete activity for a "package:" URI, which asks the user to confirm
        /// the uninstall. Any failure to start it is swallowed.
        /// </summary>
        protected void UninstallPackage(string packageName)
        {
            try
            {
                var uinstallIntent = new Intent("android.intent.action.DELETE");
                uinstallIntent.SetData(Android.Net.Uri.Parse("package:" + packageName));

                this.StartActivity(uinstallIntent);
            }
            catch (System.Exception) { /* Not important */ }


        }

        /// <summary>
        /// GetPackageInfo throws when the package is absent, so any exception counts as not
        /// installed.
        /// </summary>
        protected bool IsPackageInstalled(string packageName)
        {
            try
            {
                this.ApplicationContext.PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Activities);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Undoes everything OnResume set up. Every event subscription must be removed here, or the
        /// next resume would add a second handler for each event. Usage tracking stops and the
        /// receiver is unregistered at the same point.
        /// </summary>
        protected override void OnPause()
        {
            HockeyApp.Tracking.StopUsage(this);

            base.OnPause();

            AuthorizationManager.AuthorizationChanged -= AuthorizationManager_AuthorizationChanged;
            AuthorizationManager.AccountInfoChanged -= AuthorizationManager_AccountInfoChanged;
            CartManager.LiveCartChanged -= CartManager_LiveCartChanged;
            CartManager.CartChanged -= CartManager_CartChanged;
            NotificationsManager.NotificationsChanged -= NotificationsManager_NotificationsChanged;
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(receiver);

            if (oldVersionDialog != null)
            {
                oldVersionDialog.Dismiss();
                oldVersionDialog = null;
            }

        }

        /// <summary>
        /// Saves the update item and the bell item, then gives the bell a custom action view that
        /// opens the Notifications screen. The count is applied right away, which may hide the bell
        /// again when there are no notifications.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.activity_main, menu);
            searchMenuItem = menu.FindItem(Resource.Id.menu_update);
            actionBarMenuItem = menu.FindItem(Resource.Id.menu_counter);
            actionBarMenuItem.SetVisible(true);
            actionBarMenuItem.SetActionView(Resource.Layout.notofication);

            RelativeLayout layoutCounter = (RelativeLayout)(actionBarMenuItem.ActionView);
            layoutCounter.FindViewById<ImageView>(Resource.Id.bell_background).SetImageResource(Resource.Drawable.icon_notification_iphone);
            layoutCounter.Click += delegate
            {
                Logging.Log("MainScreen: Notifications clicked");
                StartActivity(typeof(Notifications));
                OverridePendingTransition(Resource.Animation.slide_in_right2, Resource.Animation.slide_out_right2);
            };

            NotificationsManager_NotificationsChanged();

            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Shows the notification count on the bell and hides the bell when the count is zero.
        /// Nothing happens before the options menu exists.
        /// </summary>
        private void NotificationsManager_NotificationsChanged()
        {
            if (actionBarMenuItem != null)
                RunOnUiThread(delegate
                {
                    RelativeLayout layoutCounter = (RelativeLayout)(actionBarMenuItem.ActionView);
                    layoutCounter.FindViewById<TextView>(Resource.Id.text_counter).Text = NotificationsManager.Notifications.Count.ToString();
                    actionBarMenuItem.SetVisible((NotificationsManager.Notifications.Count > 0));
                });
        }

        /// <summary>
        /// A manual check clears any postponement, so an Available result shows a dialog again. The
        /// result comes back through OnUpdatesChecked.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_update:
                    {
                        isManualUpdateCheck = true;
                        is_apps_update = false;
                        StartService(new Intent(this.ApplicationContext, typeof(PeriodicTasksService)).SetAction(PeriodicTasksService.ACTION_CHECK_UPDATES));
                        return true;
                    }
                default:
                    {
                        return base.OnOptionsItemSelected(item);
                    }
            }
        }

        /// <summary>
        /// Returns false for any result other than Success. A resolvable error also shows the Play
        /// Services dialog under REQUEST_PLAY_SERVICE, while an unresolvable one is only logged.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            GoogleApiAvailability googleApi = GoogleApiAvailability.Instance;
            int resultCode = googleApi.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            { // Если возникла ошибка
                if (googleApi.IsUserResolvableError(resultCode))
                    googleApi.GetErrorDialog(this, resultCode, REQUEST_PLAY_SERVICE).Show();
                else
                    Logging.Warning("This device is not supported.");

                return false;
            }
            return true;
        }

        /// <summary>
        /// The Play Services result is consumed here without further action. All other request
        /// codes go to the base class.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == REQUEST_PLAY_SERVICE)
            {

            }
            else
            {
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }
    }
}
