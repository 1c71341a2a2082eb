/*
 * Provides the shared base for screens that sit inside a navigation drawer with a toolbar: it sets
 * the app locale, hosts each screen's layout inside a content frame, and builds the drawer's menu
 * from the current authorization and account state. A subclass calls SetContentView and then
 * CreateSlidingMenu during its own OnCreate, after which OnResume rebuilds the menu and subscribes
 * to the static manager events that keep it current, and OnPause undoes that. Async work that a
 * screen starts is registered through AddCts so the toolbar refresh spinner can track it and
 * OnPause or a second refresh tap can cancel it. Local broadcasts for update checks and paypass
 * warnings arrive through two nested receivers that are registered in OnStart and unregistered in
 * OnStop.
 */
using Android.Animation;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Core.BL.Managers;
using Core.CoreUtils;
using Core.DL;
using GUIAndroidService;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GUIAndroid.Screens
{
    public class SlidingMenuActivity : ErrorDialogActivity
    {
        /// <summary>
        /// Languages offered in the language picker, each mapped to the country code stored with
        /// it. LoadAppLocale adopts the device language only when it is one of these keys, and
        /// ApplyLanguage writes the same language and country pairs.
        /// </summary>
        public static readonly Dictionary<String, String> BELTETRA_LANGUAGES = new Dictionary<String, String>()
        {
            {LanguageMapper.LANGUAGE_EN, "GB"},
            {LanguageMapper.LANGUAGE_FR, "FR"},
            {LanguageMapper.LANGUAGE_RU, "RU"},
        };

		/// <summary>
		/// Root of the drawer panel; drawer widgets are looked up under it and it is the view
		/// passed to CloseDrawer in SelectItem.
		/// </summary>
		protected View _viewMenu;
        /// <summary>
        /// Frame that receives each screen's inflated layout in the overridden SetContentView.
        /// </summary>
        protected FrameLayout _viewContent;
        
        /// <summary>
        /// Adapter built over _iconMenuItems in CreateSlidingMenu, so it must be notified after
        /// every change to that dictionary.
        /// </summary>
        private IconsMenuAdapter _adapter;
        private String _title;

        protected Android.Support.V7.Widget.Toolbar toolbar;
        protected TextView toolbar_title;
        protected ImageView toolbar_logo;
        protected ProgressBar toolbar_progress;
        protected View loading_layout;
        protected DrawerLayout drawer;
        protected BcActionBarDrawerToggle drawerToggle;
        protected ExpandableListView drawerList;
        /// <summary>
        /// Top-level drawer entries keyed by id, each holding its own subItems. The group positions
        /// in the list are matched to the entries by ElementAt, so the order in which they are
        /// added is the order in which they are shown and looked up.
        /// </summary>
        private Dictionary<MenuItemId, IconMenuItem> _iconMenuItems;
        protected AlertDialog confirmExitDialog;
		protected AlertDialog confirmLogoutDialog;
		protected AlertDialog updateDialog;
		/// <summary>
		/// True between OnResume and OnPause.
		/// </summary>
		protected bool isVisible;
		
		protected ImageView btnExit;
		protected ImageView btnWarning;
		protected ImageView btnRefreshInfo;
        protected Button btnAuthorize;
        protected Button btnRegister;
        private LinearLayout containerLogin;
		private TextView tvAccountBalance, tvAccountCurrentBets;

        protected IMenuItem settingsMenuItem;
        protected IMenuItem helpMenuItem;
        protected IMenuItem homeScreenMenuItem;
        protected IMenuItem appExitMenuItem;
        protected IMenuItem refreshMenuItem;
        private LinearLayout ll_language;
		private LinearLayout ll_version;
        
        /// <summary>
        /// Token sources of pending async operations. A non-empty list makes the refresh icon keep
        /// spinning and makes a tap on it cancel the operations rather than start a refresh.
        /// </summary>
        protected List<CancellationTokenSource> ctsList;

		protected ImageView ivLanguage;
		protected AlertDialog langDialog;
		protected AlertDialog paypassWarningDialog;

		/// <summary>
		/// Declared for subclasses; nothing in this class reads or writes it.
		/// </summary>
		protected int iLastUsedLanguage;

        /// <summary>
        /// Only updated when toolbar_progress exists, so it can differ from the requested state
        /// before the toolbar is found.
        /// </summary>
        private Boolean _isProgressBarIndeterminate;
        public Boolean IsProgressBarIndeterminate { get { return _isProgressBarIndeterminate; } }

        /// <summary>
        /// Stores the last requested visibility, even when no progress bar is present.
        /// </summary>
        private Boolean _isProgressBarIndeterminateVisible;
        public Boolean IsProgressBarIndeterminateVisible { get { return _isProgressBarIndeterminateVisible; } }

        /// <summary>
        /// Fades the refresh button's alpha; created once and reused so that each change cancels
        /// the fade still running.
        /// </summary>
        protected ViewPropertyAnimator refreshEnableAnimator;
        /// <summary>
        /// Infinite pulsing animators started in AdjustSlidingMenuItems and cancelled in OnPause.
        /// </summary>
        protected ObjectAnimator liveIndicatorAnimator, cartIndicatorAnimator;

        protected VersionCheckReceiver versionCheckReceiver;
        protected PaypassWarningReceiver paypassWarningReceiver;
        protected LocalBroadcastManager lbm;

        /// <summary>
        /// Pull-to-refresh layout of the current content, if the screen's layout has one with id
        /// Refresher.
        /// </summary>
        protected SwipeRefreshLayout refresher;

        /// <summary>
        /// Applies the stored language and country to the Java default locale, to LanguageMapper,
        /// to the thread culture and to the resource configuration. On first run nothing is stored
        /// yet, so the device language is saved if it is one of the offered keys; any other
        /// language, for example German, is saved as LANGUAGE_EN with "GB".
        /// </summary>
        protected void LoadAppLocale()
        {
            String toLanguage;
            String toCountry;
            Java.Util.Locale toLocale;
            Configuration config;

            try
            {
                // The empty default marks "never chosen"; a stored value skips both writes below.
                if (String.IsNullOrEmpty(SettingsManager.localSettings.GetString(AppGlobalStateManager.Params.LanguageKey, "")))
                {
                    if (BELTETRA_LANGUAGES.ContainsKey(Java.Util.Locale.Default.Language))
                    {
                        SettingsManager.localSettings
                            .PutValue(AppGlobalStateManager.Params.LanguageKey, Java.Util.Locale.Default.Language)
                            .PutValue(AppGlobalStateManager.Params.CountryKey, Java.Util.Locale.Default.Country)
                            .Commit();
                    }
                    else
                    {
                        SettingsManager.localSettings
                            .PutValue(AppGlobalStateManager.Params.LanguageKey, LanguageMapper.LANGUAGE_EN)
                            .PutValue(AppGlobalStateManager.Params.CountryKey, "GB")
                            .Commit();
                    }
                }

                // These defaults are only reached if the stored values are missing despite the
                // writes above.
                toLanguage = SettingsManager.localSettings.GetString(
                    AppGlobalStateManager.Params.LanguageKey, LanguageMapper.LANGUAGE_EN);
                toCountry = SettingsManager.localSettings.GetString(
                    AppGlobalStateManager.Params.CountryKey, "GB");
                toLocale = new Java.Util.Locale(toLanguage, toCountry);

                // The steps run in order with no rollback: if the CultureInfo constructor throws
                // for an unknown language and country pair, the Java locale and CurrentLanguage
                // have already changed and the exception is swallowed below.
                Java.Util.Locale.Default = toLocale;
                LanguageMapper.CurrentLanguage = toLocale.ISO3Language;
                Thread.CurrentThread.CurrentCulture = new CultureInfo(String.Format("{0}-{1}", toLanguage, toCountry));

                config = new Configuration { Locale = toLocale };
                
                // Updating the base context's resources makes later GetString calls on this
                // activity use the chosen language.
                BaseContext.Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called by the pull-to-refresh layout wired in SetContentView; subclasses override it to
        /// reload their data.
        /// </summary>
        protected virtual async void HandleRefresh(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters: the locale is applied before the layout is inflated so its strings are
        /// resolved in the chosen language, and the base class's SetContentView is called because
        /// this class's override only inflates into the content frame, which does not exist yet.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            LoadAppLocale();

            base.SetContentView(Resource.Layout.AppSlidingMenu);
            _viewMenu = FindViewById(Resource.Id.AppSlidingMenu);
            _viewContent = FindViewById<FrameLayout>(Resource.Id.layout_content);

            // Created here so that AddCts, ClearAsyncOperations and the refresh-icon checks can be
            // used from any later lifecycle step.
            ctsList = new List<CancellationTokenSource>();
            lbm = LocalBroadcastManager.GetInstance(this);

            // Receivers are created once here but registered only between OnStart and OnStop.
            versionCheckReceiver = new VersionCheckReceiver();
            versionCheckReceiver.VersionCheckCompleted += OnUpdatesChecked;

            paypassWarningReceiver = new PaypassWarningReceiver();
            paypassWarningReceiver.PaypassWarning += OnPaypassWarning;
        }

        /// <summary>
        /// Runs on the receiver's thread and marshals to the UI thread because it changes view
        /// visibility. An incomplete check only shows a toast and leaves the version row as it was;
        /// a completed one hides the row for NO_UPDATE and shows it for either update kind. Any
        /// other result leaves the row unchanged.
        /// </summary>
        public virtual void OnUpdatesChecked(UpdateManager.UpdateAvailabilityEnum check_result, bool check_completed)
        {
            RunOnUiThread(
                () =>
                {
                    if (!check_completed)
                    {
                        Toast.MakeText(this, 2131165409, ToastLength.Long).Show();
                        return;
                    }

                    switch (check_result)
                    {
                        case UpdateManager.UpdateAvailabilityEnum.NO_UPDATE: this.ll_version.Visibility = ViewStates.Gone; break;
                        case UpdateManager.UpdateAvailabilityEnum.APK_UPDATE: this.ll_version.Visibility = ViewStates.Visible; break;
                        case UpdateManager.UpdateAvailabilityEnum.MLDPI_UPDATE: this.ll_version.Visibility = ViewStates.Visible; break;
                    }
                });
        }

        /// <summary>
        /// Marshals the broadcast to the UI thread, where the warning icon is refreshed and the
        /// dialog shown if the stored state differs.
        /// </summary>
        public virtual void OnPaypassWarning()
        {
            RunOnUiThread(() => ShowPaypassWarningIfNeeded());
        }

        /// <summary>
        /// Prepares the toolbar refresh item and, while operations are pending, spins its icon. The
        /// action view is inflated and given its click handler only the first time, so repeated
        /// calls do not stack handlers. The AnimationEnd handler restarts the animation while
        /// ctsList is non-empty, so one StartAnimation here keeps it spinning until the operations
        /// are cleared or removed.
        /// </summary>
        public void AdjustRefreshMenuItem()
        {
            if (refreshMenuItem == null)
                return;

            if (refreshMenuItem.ActionView == null)
            {
                refreshMenuItem.SetActionView(2130903221);
                refreshMenuItem.ActionView.Click += RefreshItemClicked;
            }

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
            {
                if (refreshEnableAnimator == null)
                    refreshEnableAnimator = refreshMenuItem.ActionView.FindViewById<ImageButton>(Resource.Id.btn_refresh_register).Animate();
            }

            if (ctsList.Count > 0 && Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
            {
                Animation refreshAnimation = AnimationUtils.LoadAnimation(this, 2130968596);

                // The end handler is attached only when the view has no animation yet, so later
                // calls reuse it instead of adding another.
                if (refreshMenuItem.ActionView.Animation == null)
                {
                    refreshMenuItem.ActionView.Animation = refreshAnimation;
                    refreshMenuItem.ActionView.Animation.AnimationEnd += RefreshAnimationEnded;
                }

                refreshMenuItem.ActionView.StartAnimation(refreshAnimation);
            }
        }

        /// <summary>
        /// A tap with pending operations cancels them; otherwise it runs the refresh through
        /// OnOptionsItemSelected, but only while the item is enabled.
        /// </summary>
        private void RefreshItemClicked(object sender, EventArgs e)
        {
            if (ctsList.Count > 0)
                ClearAsyncOperations();
            else if (refreshMenuItem.IsEnabled)
                OnOptionsItemSelected(refreshMenuItem);
        }

        /// <summary>
        /// Keeps the spin going by restarting the same animation each time it ends, until ctsList
        /// is empty.
        /// </summary>
        private void RefreshAnimationEnded(object sender, Animation.AnimationEndEventArgs e)
        {
            if (ctsList.Count > 0)
                refreshMenuItem.ActionView.StartAnimation(e.Animation);
        }

        /// <summary>
        /// Enables or disables the refresh item and fades its button to 0.25 alpha when locked or
        /// back to 1 when unlocked, over 500 ms. The item's ActionView is read without a check, so
        /// AdjustRefreshMenuItem must have set it first.
        /// </summary>
        protected void LockRefreshItem(Boolean doLock)
        {
			if (refreshMenuItem != null)
			{
				refreshMenuItem.SetEnabled(!doLock);
				ImageButton refreshView = refreshMenuItem.ActionView.FindViewById<ImageButton>(Resource.Id.btn_refresh_register);

				float iRefreshButtonEnabledAlpha = doLock ? 0.25f : 1;

				if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
				{
					if (refreshEnableAnimator == null)
					{
						refreshEnableAnimator = refreshView.Animate();
					}

					// Cancelling first stops a fade that is still running, so rapid lock and
					// unlock calls end on the last requested alpha.
					refreshEnableAnimator.Cancel();
					refreshEnableAnimator.Alpha(iRefreshButtonEnabledAlpha);
					refreshEnableAnimator.SetDuration(500);
				}

				refreshView.Enabled = !doLock;

				// The pull-to-refresh colours are switched along with the lock state so the
				// spinner shows which state the screen is in.
				if (refresher != null)
				{
					if (doLock)
					{
						refresher.Clickable = true;
						refresher.SetColorSchemeResources(new int[] { 17170454, 17170456 });
					}
					else
					{
						refresher.Clickable = false;
						refresher.SetColorSchemeResources(new int[] { 17170451, 17170450 });
					}
				}
			}
        }

        /// <summary>
        /// Manager events are relayed through RunOnUiThread because each handler changes views.
        /// </summary>
        private void AuthorizationManager_AuthorizationChanged(Boolean isAuthorized)
        {
            RunOnUiThread(() => AdjustSlidingMenuItems(isAuthorized));
        }

        private void CartManager_CartChanged()
        {
            RunOnUiThread(() => this._adapter.NotifyDataSetChanged());
        }

        private void CartManager_LiveCartChanged()
        {
            RunOnUiThread(() => this._adapter.NotifyDataSetChanged());
        }

        /// <summary>
        /// Account info changes affect both the menu contents (balance, login, account sub-items)
        /// and the paypass icon, so both are refreshed.
        /// </summary>
        private void AuthorizationManager_AccountInfoChanged(Core.BL.AccountInfo accountInfo)
        {
            RunOnUiThread(() =>
            {
                AdjustSlidingMenuItems(AuthorizationManager.IsAuthorized);
                AdjustPaypassWarningIcon();
            });
        }

        private void NotificationsManager_NotificationsChanged()
        {
            RunOnUiThread(() => AdjustSlidingMenuItems(AuthorizationManager.IsAuthorized));
        }

        private void OnHelpdeskMessagesChanged()
        {
            RunOnUiThread(() => AdjustHelpdeskMessagesMenuItem());
        }

        /// <summary>
        /// Group taps either open a childless group's screen or toggle a group's expansion; see
        /// SelectItem(Int32, long).
        /// </summary>
        private void HandleGroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            SelectItem(e.GroupPosition, e.Id);
        }

        private void HandleChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            SelectItem(e.GroupPosition, e.ChildPosition, e.Id);
        }
        
        /// <summary>
        /// Inflates the screen's layout into the content frame under the drawer instead of
        /// replacing the activity's whole view, so the toolbar and drawer stay in place. It does
        /// nothing if called before OnCreate has found the frame. Each call adds another child to
        /// the frame.
        /// </summary>
        public override void SetContentView(Int32 layoutResId)
        {
            if (this._viewContent == null)
                return;

            View v = this.LayoutInflater.Inflate(layoutResId, null);
            this._viewContent.AddView(v);

			// Screens whose layout has no Refresher view get no pull-to-refresh, and refresher
			// stays null, which the other methods check for.
			refresher = v.FindViewById<SwipeRefreshLayout>(Resource.Id.Refresher);
			if (refresher != null)
			{
				refresher.SetColorSchemeResources(new int[] { 17170450, 17170451 });
				refresher.Refresh += HandleRefresh;
			}

            // loading_layout is optional; ShowLoading and HideLoading do nothing without it.
            this.loading_layout = _viewContent.FindViewById<View>(Resource.Id.loading_layout);
        }

        /// <summary>
        /// Asks MainScreen, brought to the front with the activities above it cleared, to perform
        /// the update through the UPDATE_INTENT action, with the no-UI extra set to false.
        /// </summary>
        protected virtual void StartUpdate()
        {
            Intent intent = new Intent(this, typeof(MainScreen)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop);
            intent.SetAction(UpdateManager.UPDATE_INTENT);
            intent.PutExtra(UpdateManager.UPDATE_NO_UI_EXTRA_NAME, false);
            this.StartActivity(intent);
            this.OverridePendingTransition(2130968598, 2130968600);
        }

        /// <summary>
        /// Wires the language and version rows at the bottom of the drawer. The version row is
        /// shown only when the installed version code is below the stored VersionCodeToReset: with
        /// a stored value of 120 and an installed code of 118 it is visible, while the default of 0
        /// always hides it. If the package lookup fails, the installed code stays 0, so any stored
        /// positive value shows the row.
        /// </summary>
        public void SetSlidingMenuView(Int32 layoutResId)
        {
            if (this._viewMenu == null)
                return;

            ll_language = _viewMenu.FindViewById<LinearLayout>(Resource.Id.ll_language);
            ll_language.Click += OnPreferencesClicked;

            ll_version = _viewMenu.FindViewById<LinearLayout>(Resource.Id.ll_version);
            ll_version.Click += OnUpdateClicked;

            Int64 versionCodeToReset = SettingsManager.localSettings.GetLong(AppGlobalStateManager.VersionCodeParams.VersionCodeToReset, 0);
            Int64 versionCode = 0;

            try
            {
                versionCode = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionCode;
            }
            catch (Exception ex)
            {
                LogAnalyticsException(ex);
            }

            ll_version.Visibility = versionCode < versionCodeToReset ? ViewStates.Visible : ViewStates.Gone;
            
            this.ivLanguage = ll_language.FindViewById<ImageView>(Resource.Id.ivLanguage);
            this.AdjustLanguageState();
            this.ivLanguage.Click += OnLanguageClicked;
        }

		/// <summary>
		/// Shows the flag for the stored language by finding a drawable named from it; a stored
		/// value of "ru", for example, looks up a drawable named iru_flag. Falls back to the device
		/// language when nothing is stored.
		/// </summary>
		protected void AdjustLanguageState()
		{
			try
			{
                int drawableResourceId = Resources.GetIdentifier(String.Format("i{0}_flag", SettingsManager.localSettings.GetString(AppGlobalStateManager.Params.LanguageKey, Java.Util.Locale.Default.Language)), "drawable", this.PackageName);

				ivLanguage.SetImageResource(drawableResourceId);
			}
			catch (Exception ex)
			{
				LogAnalyticsException(ex);
			}
		}

		/// <summary>
		/// The dialog is dismissed and the field cleared before ApplyLanguage, which finishes this
		/// activity.
		/// </summary>
		void OnLanguageDialogClicked(object sender, DialogClickEventArgs e)
		{
			langDialog.Dismiss();

			langDialog = null;

			ApplyLanguage(e.Which);
		}

		/// <summary>
		/// Maps the picker position to a language and country, saves them, applies them and
		/// restarts the app at MainScreen in a new task so every screen is rebuilt with the new
		/// strings. Positions 0, 1 and 2 give EN, FR and RU; any other position keeps the EN and
		/// "GB" initial values.
		/// </summary>
		protected void ApplyLanguage(int code)
		{
			String language = LanguageMapper.LANGUAGE_EN, country = "GB";

			switch (code)
			{
				case 0: language = LanguageMapper.LANGUAGE_EN; country = "GB"; break;
				case 1: language = LanguageMapper.LANGUAGE_FR; country = "FR"; break;
				case 2: language = LanguageMapper.LANGUAGE_RU; country = "RU"; break;
			}

			SettingsManager.localSettings.PutValue(AppGlobalStateManager.Params.LanguageKey, language)
				.PutValue(AppGlobalStateManager.Params.CountryKey, country).Commit();

			LoadLanguage(language, country);

			// ClearTask together with NewTask removes all existing activities, so no screen keeps
			// strings from the old language.
			Intent intent = new Intent(this, typeof(MainScreen)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.NewTask).AddFlags(ActivityFlags.ClearTask);

			Finish();
			StartActivity(intent);
			OverridePendingTransition(0, 0);
		}

		/// <summary>
		/// Applies a language and country to the thread culture, the Java default locale, this
		/// activity's resources and LanguageMapper without storing them; ApplyLanguage stores them
		/// first.
		/// </summary>
		protected void LoadLanguage(String language, String country)
		{
			Java.Util.Locale locale = new Java.Util.Locale(language, country);
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(String.Format("{0}-{1}", language, country));
			Java.Util.Locale.Default = locale;

			Configuration config = new Configuration { Locale = locale };
			BaseContext.Resources.UpdateConfiguration(config, BaseContext.Resources.DisplayMetrics);

			Core.DL.LanguageMapper.CurrentLanguage = locale.ISO3Language;
		}

		/// <summary>
		/// Convenience overload that resolves the title from a string resource.
		/// </summary>
		protected void CreateSlidingMenu(Int32 clickableActivityTitleRes)
        {
            this.CreateSlidingMenu(this.GetString(clickableActivityTitleRes));
        }

        /// <summary>
        /// Finds the toolbar and drawer widgets, wires their click handlers and creates the menu
        /// dictionary and adapter. It needs the drawer layout set in OnCreate and must run before
        /// OnResume, because AdjustSlidingMenuItems there clears _iconMenuItems and notifies
        /// _adapter, both created here. It only creates the dictionary empty; the items are added
        /// by AdjustSlidingMenuItems.
        /// </summary>
        protected void CreateSlidingMenu(String clickableActivityTitle)
        {

            /*
             * CREATE
             */

            this.toolbar = this.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            
            this.toolbar_title = this.FindViewById<TextView>(Resource.Id.toolbar_title);
            this.toolbar_logo = this.FindViewById<ImageView>(Resource.Id.toolbar_logo);

            this.toolbar_progress = this.FindViewById<ProgressBar>(Resource.Id.toolbar_progress);
            // Progress is given on a 0 to 10000 scale, so SetSupportProgress(5000) shows the bar
            // half filled.
            this.toolbar_progress.Max = 10000;

            this.btnExit = _viewMenu.FindViewById<ImageView>(Resource.Id.sliding_btn_exit);
            this.btnWarning = _viewMenu.FindViewById<ImageView>(Resource.Id.sliding_btn_payout_warning);
			this.btnRefreshInfo = _viewMenu.FindViewById<ImageView>(Resource.Id.sliding_btn_refresh);
            this.btnAuthorize = _viewMenu.FindViewById<Button>(Resource.Id.sliding_btn_authorize);
            this.btnRegister = _viewMenu.FindViewById<Button>(Resource.Id.sliding_btn_register);
            this.containerLogin = _viewMenu.FindViewById<LinearLayout>(Resource.Id.container_login);
            ImageView btnProfile = this.FindViewById<ImageView>(2131427879);

            this._title = clickableActivityTitle;

            this._iconMenuItems = new Dictionary<MenuItemId, IconMenuItem>();

            this.tvAccountBalance = _viewMenu.FindViewById<TextView>(Resource.Id.textViewSlidingMenuAccBalance);
            this.tvAccountCurrentBets = _viewMenu.FindViewById<TextView>(Resource.Id.textViewSlidingMenuPartnerTokenResult);

			/*
			 * REGISTER EVENTS
			 */

            btnProfile.Click += new EventHandler(OnProfileClicked);
            // Tapping anywhere in the login block acts as a tap on the profile image, which opens
            // AccountInfo.
            this.containerLogin.Click += (sender, e) => btnProfile.PerformClick();
			this.btnExit.Click += new EventHandler(OnExitClicked);
            this.btnWarning.Click += new EventHandler(OnPaypassWarningClicked);
			this.btnRefreshInfo.Click += new EventHandler(OnRefreshInfoClicked);
            this.btnRegister.Click += new EventHandler(OnRegisterClicked);
            this.btnAuthorize.Click += new EventHandler(OnLoginClicked);

			// The title doubles as a back button; OnDrawerOpened and OnDrawerClosed remove and
			// re-add this handler as the drawer moves.
			if (toolbar_title != null)
			{
			    this.toolbar_title.Text = this._title;
			    this.toolbar_title.Click += new EventHandler(this.OnClickableTitleClicked);
			}

			/*
			 * INIT
			 */

			this.drawer = this.FindViewById<DrawerLayout>(Resource.Id.drawerLayout1);
            // The toggle links the drawer to the toolbar's navigation button; OnPostCreate syncs
            // its icon and OnOptionsItemSelected passes taps to it first.
            this.drawerToggle = new BcActionBarDrawerToggle(this, this.drawer, this.toolbar, Resource.String.drawer_open_string, Resource.String.drawer_close_string);
			this.drawerList = _viewMenu.FindViewById<ExpandableListView>(Resource.Id.listViewMenu);

			this._adapter = new IconsMenuAdapter(this, this._iconMenuItems);
			this.drawerList.SetAdapter(this._adapter);
			this.drawer.SetDrawerShadow(Resource.Drawable.drawer_shadow_gray, Android.Support.V4.View.GravityCompat.Start);

			this.drawer.SetDrawerListener(this.drawerToggle);
			this.drawerList.GroupClick += new EventHandler<ExpandableListView.GroupClickEventArgs>(HandleGroupClick);
			this.drawerList.ChildClick += new EventHandler<ExpandableListView.ChildClickEventArgs>(HandleChildClick);
			this.drawerToggle.DrawerOpened += new ActionBarDrawerChangedEventHandler(this.OnDrawerOpened);
			this.drawerToggle.DrawerClosed += new ActionBarDrawerChangedEventHandler(this.OnDrawerClosed);

			this.AdjustSlidingMenuIndicatorPosition(this.drawerList);
		}

		/// <summary>
		/// Shows the paypass message in a dialog that cannot be cancelled, unless the message is
		/// blank or a paypass dialog is already open. The paypass button stores the account id,
		/// status and reset date, which ShowPaypassWarningIfNeeded compares against to decide
		/// whether to show the dialog again; the play button only closes it. Clearing the field on
		/// dismiss lets the next call build a new dialog.
		/// </summary>
		protected void ShowPaypassWarning()
		{
			if (!String.IsNullOrWhiteSpace(AuthorizationManager.accountInfo.Paypass.Message)) // message can be null
			{
				using (var builder = new AlertDialog.Builder(this))
				{
					if (paypassWarningDialog != null)
					{
						return;
					}

					builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
					builder.SetTitle(Resource.String.warning);
					builder.SetMessage(AuthorizationManager.accountInfo.Paypass.Message);
					builder.SetPositiveButton(GetString(Resource.String.play_button), delegate { });
					builder.SetNegativeButton(GetString(Resource.String.paypass), delegate
					{
						SettingsManager.localSettings
							.PutValue(AppGlobalStateManager.Params.AccountIdKey, AuthorizationManager.accountInfo.Id)
							.PutValue(AppGlobalStateManager.Params.PaypassStatusKey, AuthorizationManager.accountInfo.Paypass.Status.ToString())
							.PutValue(AppGlobalStateManager.Params.PaypassDateKey, Utils.ConvertToUnixTimestamp(AuthorizationManager.accountInfo.Paypass.ResetDate))
							.Commit();
					});

					paypassWarningDialog = builder.Create();
					paypassWarningDialog.DismissEvent += delegate { paypassWarningDialog = null; };
					paypassWarningDialog.SetCancelable(false);
					paypassWarningDialog.Show();
				}
			}
		}

        /// <summary>
        /// Shows the warning button for Required and Temporary statuses and hides it for all
        /// others.
        /// </summary>
        protected void AdjustPaypassWarningIcon()
        {
            if (AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.Required)
            {
                btnWarning.Visibility = ViewStates.Visible;
            }
            else if (AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.Temporary)
            {
                btnWarning.Visibility = ViewStates.Visible;
            }
            else
            {
                btnWarning.Visibility = ViewStates.Gone;
            }
        }

		/// <summary>
		/// Shows the paypass dialog when the status is Required or Temporary and either the reset
		/// date or the status differs from what the paypass button last stored. For example, a
		/// stored status of Temporary with an unchanged date still shows the dialog once the status
		/// becomes Required. If reading the stored values throws, their defaults stay and are
		/// compared instead.
		/// </summary>
		protected void ShowPaypassWarningIfNeeded()
		{
			this.AdjustPaypassWarningIcon();

			if (AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.Required
				|| AuthorizationManager.accountInfo.Paypass.Status == AuthorizationManager.PaypassStatus.Temporary)
			{
				DateTime resetDate = DateTime.MinValue;
				AuthorizationManager.PaypassStatus lastAccState = default(AuthorizationManager.PaypassStatus);

				try
				{
					// The stored date is a Unix timestamp written by ShowPaypassWarning; a missing
					// value reads as 0 and is converted from there.
					resetDate = Utils.ConvertFromUnixTimestamp(SettingsManager.localSettings.GetLong(AppGlobalStateManager.Params.PaypassDateKey, 0));
					// TryParse leaves the default status when nothing is stored or the stored text
					// does not parse.
					Enum.TryParse(SettingsManager.localSettings.GetString(AppGlobalStateManager.Params.PaypassStatusKey, ""), out lastAccState);
					SettingsManager.localSettings.GetLong(AppGlobalStateManager.Params.AccountIdKey, 0);
				}
				catch (Exception) { }

				if (resetDate != AuthorizationManager.accountInfo.Paypass.ResetDate || lastAccState != AuthorizationManager.accountInfo.Paypass.Status)
				{
					ShowPaypassWarning();
				}
			}
		}

        /// <summary>
        /// Progress is on the 0 to 10000 scale set in CreateSlidingMenu.
        /// </summary>
        public void SetSupportProgress(Int32 progress)
        {
            if (toolbar_progress != null)
                toolbar_progress.Progress = progress;
        }

        public void SetSupportProgressBarVisibility(Boolean visible)
        {
            if(toolbar_progress != null)
                toolbar_progress.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetSupportProgressBarIndeterminate(Boolean indeterminate)
        {
            if (toolbar_progress != null)
            {
                toolbar_progress.Indeterminate = indeterminate;
                this._isProgressBarIndeterminate = indeterminate;
            }
        }

        /// <summary>
        /// Hides or shows the whole progress bar; it does not change whether the bar is
        /// indeterminate.
        /// </summary>
        public void SetSupportProgressBarIndeterminateVisibility(Boolean visible)
        {
            this.SetSupportProgressBarVisibility(visible);
            this._isProgressBarIndeterminateVisible = visible;
        }

        protected void AdjustHelpdeskMessagesMenuItem()
        {
            this._adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Stores the title so OnDrawerClosed can put it back after the drawer shows its own title.
        /// </summary>
        public override void SetTitle(Int32 titleId)
        {
            this._title = this.GetString(titleId);
            if (this.toolbar_title != null)
            {
                this.toolbar_title.Text = this._title;
            }
        }

        /// <summary>
        /// Rebuilds the drawer from scratch for the given authorization state. Everything is first
        /// hidden, then the account block, balance and the full set of groups are added when
        /// authorized, or the login button and a shorter list when not. LiveCalendar, Helpdesk and
        /// ApplicationExit end both lists, and the adapter is notified once at the end. Because
        /// each call clears and re-adds every entry, callers can run it on any state change.
        /// </summary>
        protected void AdjustSlidingMenuItems(Boolean is_authorized)
        {
            this._iconMenuItems.Clear();

            TextView tvLogin = _viewMenu.FindViewById<TextView>(2131427880);
            tvLogin.Visibility = ViewStates.Gone;
            TextView tvAccountInfo = _viewMenu.FindViewById<TextView>(Resource.Id.textViewSlidingMenuAccInfo);
            tvAccountInfo.Visibility = ViewStates.Gone;
            ImageView btnProfile = _viewMenu.FindViewById<ImageView>(2131427879);

            btnProfile.Visibility = ViewStates.Gone;
            this.tvAccountBalance.Visibility = ViewStates.Gone;
            this.tvAccountCurrentBets.Visibility = ViewStates.Gone;
            // Two containers are toggled opposite to each other: the logged-out block shows when
            // not authorized and the login block when authorized.
            this.FindViewById(Resource.Id.container_logout).Visibility = is_authorized ? ViewStates.Gone : ViewStates.Visible;
            this.FindViewById(Resource.Id.container_login).Visibility = is_authorized ? ViewStates.Visible : ViewStates.Gone;

            if (is_authorized)
            {
                this.containerLogin.Visibility = ViewStates.Visible;
                this.btnAuthorize.Visibility = ViewStates.Gone;
                btnProfile.Visibility = ViewStates.Visible;
                this.btnExit.Visibility = ViewStates.Visible;

                this.tvAccountBalance.Visibility = ViewStates.Visible;
				this.tvAccountBalance.Text = "";
				this.tvAccountCurrentBets.Visibility = ViewStates.Visible;
				this.tvAccountCurrentBets.Text = "";

                if (AuthorizationManager.accountInfo != null)
                {
                    tvLogin.Visibility = ViewStates.Visible;
                    tvLogin.Text = AuthorizationManager.accountInfo.Login;

                    tvAccountInfo.Text = String.Format("№{0}", AuthorizationManager.accountInfo.Id);
                    // An id of zero or less makes the number Invisible rather than Gone, so the
                    // text keeps its space.
                    tvAccountInfo.Visibility = AuthorizationManager.accountInfo.Id > 0 ? ViewStates.Visible : ViewStates.Invisible;

                    String currency = null;
                    // If no symbol is found for the account's IdType, currency stays null and the
                    // balance line ends with a blank after the amount.
                    Utils.TryGetCurrencySymbolByCode(LanguageMapper.CurrentLanguage, AuthorizationManager.accountInfo.IdType, out currency);

                    // F2 formats under the thread culture set from the chosen language, so an
                    // available balance of 12.5 shows as 12.50, or as 12,50 under a culture that
                    // uses a comma as the decimal separator.
                    tvAccountBalance.Text = String.Format("{0}: {1} {2}", GetString(Resource.String.balans), AuthorizationManager.accountInfo.Balance.Available.ToString("F2"), currency);
                    tvAccountCurrentBets.Text = String.Format("{0}: {1} {2}", GetString(Resource.String.current_bets), AuthorizationManager.accountInfo.Balance.CurrentBets.ToString("F2"), currency);
                }

                // The notifications group is added only while there are notifications, so it
                // disappears when the list becomes empty.
                if (NotificationsManager.Notifications.Count > 0)
                    this._iconMenuItems.Add(MenuItemId.Notifications, new IconMenuItem(MenuItemId.Notifications, GetString(Resource.String.notifications), Resource.Drawable.menu_notifications));

                IconMenuItem am = new IconMenuItem(MenuItemId.AccountHistory, GetString(Resource.String.acchistory), Resource.Drawable.menu_letters);
                this._iconMenuItems.Add(MenuItemId.AccountHistory, am);

                am.subItems.Add(MenuItemId.CurrentBets, new IconMenuItem(MenuItemId.CurrentBets, GetString(Resource.String.current_bets), Resource.Drawable.menu_current));
                am.subItems.Add(MenuItemId.CalculatedBets, new IconMenuItem(MenuItemId.CalculatedBets, GetString(Resource.String.closed_bets), 2130837620));

                // An IdType of -1 leaves the account history group with only its two bet sub-items
                // and no money operations.
                if (AuthorizationManager.accountInfo.IdType != (long)-1)
                {
                    am.subItems.Add(MenuItemId.AccountWithdrawals, new IconMenuItem(MenuItemId.AccountWithdrawals, GetString(Resource.String.acc_withdraw), Resource.Drawable.menu_notification_unread));
                    am.subItems.Add(MenuItemId.Deposit, new IconMenuItem(MenuItemId.Deposit, GetString(Resource.String.dep), 2130837831));
                    am.subItems.Add(MenuItemId.Withdraw, new IconMenuItem(MenuItemId.Withdraw, GetString(Resource.String.withdrawal), 2130837833));
                    am.subItems.Add(MenuItemId.AccountOperations, new IconMenuItem(MenuItemId.AccountOperations, GetString(Resource.String.account_operations_kinds_title), Resource.Drawable.menu_plus));
                }

                this._iconMenuItems.Add(MenuItemId.Bets, new IconMenuItem(MenuItemId.Bets, GetString(Resource.String.pre_match_bets), Resource.Drawable.menu_tabler));
                this._iconMenuItems.Add(MenuItemId.Cart, new IconMenuItem(MenuItemId.Cart, GetString(Resource.String.cart_title), 2130837622));
                this._iconMenuItems.Add(MenuItemId.Scores, new IconMenuItem(MenuItemId.Scores, GetString(Resource.String.pre_match_scores), Resource.Drawable.menu_times));
                this._iconMenuItems.Add(MenuItemId.LanleZa, new IconMenuItem(MenuItemId.LanleZa, GetString(Resource.String.lanleza), Resource.Drawable.menu_cancel));
                this._iconMenuItems.Add(MenuItemId.LiveCart, new IconMenuItem(MenuItemId.LiveCart, GetString(Resource.String.live_bet_title), 2130837811));
                this._iconMenuItems.Add(MenuItemId.LiveScores, new IconMenuItem(MenuItemId.LiveScores, GetString(Resource.String.live_scores), Resource.Drawable.menu_news));
                if (AuthorizationManager.IsTotoAvailable)
                    this._iconMenuItems.Add(MenuItemId.Toto, new IconMenuItem(MenuItemId.Toto, GetString(Resource.String.toto_title), Resource.Drawable.menu_toto));
            }
            else
            {
                this.containerLogin.Visibility = ViewStates.Gone;

                this.btnAuthorize.Visibility = ViewStates.Visible;
                this.btnExit.Visibility = ViewStates.Gone;

                this._iconMenuItems.Add(MenuItemId.Bets, new IconMenuItem(MenuItemId.Bets, GetString(Resource.String.pre_match_bets), Resource.Drawable.menu_tabler));
                this._iconMenuItems.Add(MenuItemId.Scores, new IconMenuItem(MenuItemId.Scores, GetString(Resource.String.pre_match_scores), Resource.Drawable.menu_times));
                this._iconMenuItems.Add(MenuItemId.LanleZa, new IconMenuItem(MenuItemId.LanleZa, GetString(Resource.String.lanleza), Resource.Drawable.menu_cancel));
                this._iconMenuItems.Add(MenuItemId.LiveScores, new IconMenuItem(MenuItemId.LiveScores, GetString(Resource.String.live_scores), Resource.Drawable.menu_news));
            }

            this._iconMenuItems.Add(MenuItemId.LiveCalendar, new IconMenuItem(MenuItemId.LiveCalendar, GetString(Resource.String.live_calendar), Resource.Drawable.menu_locked_unread));
            this._iconMenuItems.Add(MenuItemId.Helpdesk, new IconMenuItem(MenuItemId.Helpdesk, GetString(Resource.String.helpdesk_menu_title), Resource.Drawable.menu_lock));

            TextView tvVersion = _viewMenu.FindViewById<TextView>(2131427888);
            PackageInfo packageInfo = this.PackageManager.GetPackageInfo(this.PackageName, 0);
            tvVersion.Text = String.Format("{0} {1} ({2})", GetString(2131165638), packageInfo.VersionName, packageInfo.VersionCode);

            this._iconMenuItems.Add(MenuItemId.ApplicationExit, new IconMenuItem(MenuItemId.ApplicationExit, GetString(2131165620), 2130837693));

            // Notifying before the loop below makes the list's group count match the rebuilt
            // dictionary.
            this._adapter.NotifyDataSetChanged();

            // Group i of the adapter is read as the dictionary's i-th entry. Groups with no
            // sub-items are expanded; groups with sub-items keep the state the list gives them.
            for (Int32 i = 0; i < this._adapter.GroupCount; ++i)
            {
                KeyValuePair<MenuItemId, IconMenuItem> me = this._iconMenuItems.ElementAt(i);

                if (me.Value.subItems.Count < 1)
                    this.drawerList.ExpandGroup(i);
            }

            ImageView ivLiveIndicator = FindViewById<ImageView>(Resource.Id.sliding_live_indicator);
            ImageView ivCartIndicator = FindViewById<ImageView>(Resource.Id.sliding_btn_payout_warning);

            if ((int)Android.OS.Build.VERSION.SdkInt >= 11)
            {
				// The infinite animators start again on every rebuild, so those of the last rebuild
				// are cancelled first; OnPause cancels them and the rebuild in OnResume starts them.
				this.liveIndicatorAnimator?.Cancel();
				var alphaAnimation = this.liveIndicatorAnimator = ObjectAnimator.OfFloat(ivLiveIndicator, "alpha", new[] { 1.0f, 0.75f });
				alphaAnimation.SetDuration(1000);
				alphaAnimation.RepeatCount = ValueAnimator.Infinite;
				alphaAnimation.RepeatMode = ValueAnimatorRepeatMode.Reverse;
				alphaAnimation.Start();

                this.cartIndicatorAnimator?.Cancel();
                var animation = this.cartIndicatorAnimator = ObjectAnimator.OfFloat(ivCartIndicator, "alpha", new[] { 1.0f, 0.25f });
                animation.SetDuration(750);
                animation.RepeatCount = ValueAnimator.Infinite;
                animation.RepeatMode = ValueAnimatorRepeatMode.Reverse;
                animation.Start();
            }

			// On the login screen itself the logged-out block, with its login and register
			// buttons, is hidden.
			if (this is AuthorizationScreen)
			{
			    _viewMenu.FindViewById(Resource.Id.container_logout).Visibility = ViewStates.Gone;
			}

			// Run after every rebuild, so a changed paypass state also shows its dialog when the
			// account info changes.
			this.ShowPaypassWarningIfNeeded();
        }

        /// <summary>
        /// Syncing after the activity has restored its state makes the toggle icon match whether
        /// the drawer is open.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            if (this.drawerToggle != null)
                this.drawerToggle.SyncState();
        }

		/*
		 * SLIDING MENU
		 */

		protected virtual void OnDrawerOpened(object sender, ActionBarDrawerEventArgs e)
        {
            // While the drawer is open the toolbar reads as the menu title, and the title's
            // back-tap handler is removed; removal works with a new delegate because C# delegates
            // compare equal by target and method.
            if(toolbar_title != null)
			{
                toolbar_title.SetText(Resource.String.menu);
				toolbar_title.Click -= new EventHandler(this.OnClickableTitleClicked);
			}

			if (this.settingsMenuItem != null)
				settingsMenuItem.SetVisible(true);

			if(this.helpMenuItem != null)
				this.helpMenuItem.SetVisible(false);
			if(this.homeScreenMenuItem != null)
				this.homeScreenMenuItem.SetVisible(false);
			if(this.appExitMenuItem != null)
				this.appExitMenuItem.SetVisible(false);
			  
			// The action bar view is faded only when the logo is hidden; on API levels before 11
			// it is hidden without animation.
			View actionView = FindViewById<View>(Resource.Id.actionbar);
			if(actionView != null && this.toolbar_logo.Visibility == ViewStates.Gone)
			{
				if((int)Android.OS.Build.VERSION.SdkInt >= 11)
				{
					actionView.Animate().Alpha(0f).SetDuration(250).Start();
				}
				else
				{
					actionView.Visibility = ViewStates.Invisible;
				}
			}
        }

        /// <summary>
        /// Mirrors OnDrawerOpened: restores the saved title and its back-tap handler, swaps the
        /// toolbar items back and fades the action bar in. Each close adds the handler that the
        /// matching open removed.
        /// </summary>
        protected virtual void OnDrawerClosed(object sender, ActionBarDrawerEventArgs e)
        {
			if (toolbar_title != null)
			{
				toolbar_title.Text = this._title;
				toolbar_title.Click += new EventHandler(this.OnClickableTitleClicked);
			}

			if (this.settingsMenuItem != null)
				settingsMenuItem.SetVisible(false);

			if(this.helpMenuItem != null)
				this.helpMenuItem.SetVisible(false);
			if(this.homeScreenMenuItem != null)
				this.homeScreenMenuItem.SetVisible(true);
			if(this.appExitMenuItem != null)
				this.appExitMenuItem.SetVisible(true);

			View actionView = FindViewById<View>(Resource.Id.actionbar);
			if (actionView != null && this.toolbar_logo.Visibility == ViewStates.Gone)
			{
				if((int)Android.OS.Build.VERSION.SdkInt >= 11)
				{
					actionView.Animate().Alpha(1f).SetDuration(250).Start();
				}
				else
				{
					actionView.Visibility = ViewStates.Visible;
				}
			}
        }

        /// <summary>
        /// The title acts as a back button whenever the drawer is closed.
        /// </summary>
        protected virtual void OnClickableTitleClicked(object sender, EventArgs e)
        {
            this.OnBackPressed();
        }
        
        /// <summary>
        /// Subscribes to the static manager events only while the screen is in the foreground;
        /// every subscription here is removed in OnPause, so handlers are not added twice when the
        /// screen resumes again. The menu is rebuilt here because the account or notifications may
        /// have changed while the screen was paused.
        /// </summary>
        protected override void OnResume()
		{
            base.OnResume();
			AuthorizationManager.AccountInfoChanged += AuthorizationManager_AccountInfoChanged;

			this.AdjustSlidingMenuItems(AuthorizationManager.IsAuthorized);
            CartManager.CartChanged += CartManager_CartChanged;
            HockeyApp.Tracking.StartUsage(this);
            NotificationsManager.NotificationsChanged += NotificationsManager_NotificationsChanged;
            AuthorizationManager.AuthorizationChanged += AuthorizationManager_AuthorizationChanged;
            CartManager.LiveCartChanged += CartManager_LiveCartChanged;
            this.AdjustLanguageState();
            this.isVisible = true;
            this.AdjustPaypassWarningIcon();
        }

        /// <summary>
        /// Unsubscribes from every event OnResume added, cancels pending async operations and stops
        /// the infinite indicator animators, which AdjustSlidingMenuItems restarts on the next
        /// resume. The paypass dialog is dismissed, and its dismiss handler clears the field.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            NotificationsManager.NotificationsChanged -= NotificationsManager_NotificationsChanged;
            this.isVisible = false;
            AuthorizationManager.AccountInfoChanged -= AuthorizationManager_AccountInfoChanged;

            CartManager.CartChanged -= CartManager_CartChanged;
            AuthorizationManager.AuthorizationChanged -= AuthorizationManager_AuthorizationChanged;
            ClearAsyncOperations();
            CartManager.LiveCartChanged -= CartManager_LiveCartChanged;
            this.liveIndicatorAnimator?.Cancel();
            this.cartIndicatorAnimator?.Cancel();

            if (this.paypassWarningDialog != null)
            {
                paypassWarningDialog.Dismiss();
            }
        }

        /// <summary>
        /// Both receivers listen on the local broadcast manager only while the activity is started;
        /// the update receiver is registered at low priority.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            IntentFilter filter = new IntentFilter(UpdateManager.UPDATES_CHECKED);
            filter.Priority = (Int32)IntentFilterPriority.LowPriority;
            this.lbm.RegisterReceiver(this.versionCheckReceiver, filter);

            this.lbm.RegisterReceiver(this.paypassWarningReceiver, new IntentFilter(GUIAndroidService.AppGlobalStateManager.PAYPASS_WARNING));
        }

        /// <summary>
        /// Receivers are unregistered before the dialogs are closed; each dialog field is cleared
        /// so a later show builds a new dialog.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            this.lbm.UnregisterReceiver(this.paypassWarningReceiver);
            this.lbm.UnregisterReceiver(this.versionCheckReceiver);

            if (this.updateDialog != null)
            {
                this.updateDialog.Dismiss();
                this.updateDialog = null;
            }

            if (confirmExitDialog != null)
            {
                confirmExitDialog.Dismiss();
                confirmExitDialog = null;
            }

			if (confirmLogoutDialog != null)
			{
				confirmLogoutDialog.Dismiss();
				confirmLogoutDialog = null;
			}
		}

		/// <summary>
		/// Cancels every registered token source that is not null and not already cancelled, then
		/// empties the list. Returns true only when at least one source was cancelled; if all
		/// entries were null or already cancelled, the list is left as it is and false is returned.
		/// </summary>
		public Boolean ClearAsyncOperations()
        {
            List<CancellationTokenSource> tokensToClear = 
                this.ctsList.Where(cts => cts != null && !cts.IsCancellationRequested).ToList();

            if (tokensToClear.Count > 0)
            {
				foreach (var cts in tokensToClear)
				{
					if (cts != null)
						cts.Cancel();
				}

                this.ctsList.Clear();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Callers register a source when starting work; a non-empty list makes the refresh icon
        /// spin and its tap cancel the work.
        /// </summary>
        public void AddCts(CancellationTokenSource cts)
        {
            this.ctsList.Add(cts);
        }

        /// <summary>
        /// Removing the last source stops the spinning at the end of the current turn of the
        /// animation.
        /// </summary>
        public void RemoveCts(CancellationTokenSource cts)
        {
            this.ctsList.Remove(cts);
        }

		/// <summary>
		/// The drawer toggle gets the tap first so the navigation button opens and closes the
		/// drawer. Home restarts MainScreen in a new task with all other activities cleared;
		/// unknown items go to the base class.
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (this.drawerToggle != null)
			{
				if (drawerToggle.OnOptionsItemSelected(item))
				    return true;
			}

			switch (item.ItemId)
			{
				case Resource.Id.homeScreenMenuItem:
					StartActivity(new Intent(this, typeof(MainScreen)).AddFlags(ActivityFlags.ClearTask).AddFlags(ActivityFlags.NewTask));
					OverridePendingTransition(2130968598, 2130968600);
					return true;
				case Resource.Id.settingsMenuItem:
					this.ShowPreferences();
					return true;
				case Resource.Id.appExitMenuItem:
					this.ConfirmApplicationExit();
					return true;
				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		/// <summary>
		/// Opens preferences, reusing an existing preferences screen if one is in the back stack,
		/// and records it as the analytics screen.
		/// </summary>
		private void ShowPreferences()
		{
			Intent intentPreferences = new Intent(this, typeof(PreferencesScreen)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop);
			this.StartActivity(intentPreferences);
			this.OverridePendingTransition(2130968597, 2130968599);
			SetAnalyticsScreen("Preferences");
		}

		/*
		 * SLIDING MENU ITEMS CLICK HANDLERS
		 */

		protected void HighlightItem(MenuItemId itemId)
		{
			Boolean found = false;
			for (Int32 iGroup = 0; iGroup < this._iconMenuItems.Count && !found; iGroup++)
			{
				KeyValuePair<MenuItemId, IconMenuItem> grpMenu = this._iconMenuItems.ElementAt(iGroup);
				if (grpMenu.Value.Id == itemId)
				{
					this.drawerList.SetSelectedGroup(iGroup);
					return;
				}
				
				for (Int32 iItem = 0; iItem < grpMenu.Value.subItems.Count; iItem++)
				{
					KeyValuePair<MenuItemId, IconMenuItem> subMenu;
					subMenu = grpMenu.Value.subItems.ElementAt(iItem);

					if (subMenu.Value.Id == itemId)
					{
						this.drawerList.SetSelectedChild(iGroup, iItem, true);
						found = true;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Opens the screen for the tapped entry after closing the drawer. The list item id is cast
		/// straight to MenuItemId, so the adapter's ids must be MenuItemId values. Most screens are
		/// started with ReorderToFront and ClearTop so an existing instance is reused.
		/// Authorization, Logout, News, Settings and Help start nothing but still get the
		/// transition; ApplicationExit only asks for confirmation and returns before it.
		/// </summary>
		protected void SelectItem(Int32 groupPosition, Int32 childPosition, long itemId)
        {
			drawerList.SetItemChecked(childPosition, true);

			this.drawer.CloseDrawer(this._viewMenu);

			MenuItemId menuNewId = (MenuItemId)(Int32)itemId;

			switch (menuNewId)
			{
				case MenuItemId.ApplicationExit:
					this.ConfirmApplicationExit();
					return;
				case MenuItemId.Authorization:
				case MenuItemId.Logout:
					break;
				case MenuItemId.LiveCart:
					this.StartActivity(new Intent(this, typeof(LiveCartEditCheckout)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.Cart:
					this.StartActivity(new Intent(this, typeof(CartListItems)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.Bets:
					this.StartActivity(new Intent(this, typeof(BetsSportTypesScreen)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.Scores:
					this.StartActivity(new Intent(this, typeof(ScoresScreen)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.LanleZa:
					this.StartActivity(new Intent(this, typeof(LanleZaSportTypesScreen)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.LiveScores:
					this.StartActivity(new Intent(this, typeof(LiveScoresScreen)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.LiveCalendar:
					this.StartActivity(new Intent(this, typeof(LiveEventsCalendarScreen)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.AccountWithdrawals:
					this.StartActivity(new Intent(this, typeof(AccountWithdrawals)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.AccountOperations:
					this.StartActivity(new Intent(this, typeof(AccountOperations)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.CurrentBets:
					this.StartActivity(new Intent(this, typeof(CurrentBets)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.CalculatedBets:
					this.StartActivity(new Intent(this, typeof(CalcualtedBets)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.AccountInfo:
					this.StartActivity(new Intent(this, typeof(AccountInfo)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.Toto:
					this.StartActivity(new Intent(this, typeof(CurrentTotoSelect)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.News:
				case MenuItemId.Settings:
				case MenuItemId.Help:
					break;
				case MenuItemId.Deposit:
					this.StartActivity(new Intent(this, typeof(DepositSystemSelect)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.Withdraw:
					this.StartActivity(new Intent(this, typeof(WithdrawSystemSelect)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.Helpdesk:
					this.StartActivity(new Intent(this, typeof(HelpdeskScreen)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
				case MenuItemId.Notifications:
					this.StartActivity(new Intent(this, typeof(Notifications)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
					break;
			}

			this.OverridePendingTransition(2130968597, 2130968599);
        }

        /// <summary>
        /// Logs out, resets the stored preferred-id choice and, if a helpdesk session is open,
        /// starts closing it without awaiting the result. MainScreen is then started with the
        /// logout action and ClearTop, which removes the activities above it.
        /// </summary>
        protected void ApplicationExit()
        {
            AuthorizationManager.Logout();
			bool commited = SettingsManager.localSettings.PutValue(AppGlobalStateManager.Params.SetPreferedId, false).PutValue(AppGlobalStateManager.Params.LastSelectedPreferedId, 0).Commit(); 

            if (HelpdeskManager.IsAuthorized())
            {
                var task = HelpdeskManager.CloseDialogTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage);
            }

            Intent intent = new Intent(this, typeof(MainScreen)).AddFlags(ActivityFlags.ClearTop);
			this.StartActivity(intent.SetAction(LoaderActivity.INTENT_LOGOUT));
        }

        void OnPreferencesClicked(object sender, EventArgs a)
        {
            drawer.CloseDrawer((int)GravityFlags.Left);

            this.ShowPreferences();
            GC.Collect();
        }

        /// <summary>
        /// Any previous update dialog is closed first so only one is open. The dialog cannot be
        /// cancelled, and only its positive button starts the update.
        /// </summary>
        void OnUpdateClicked(object sender, EventArgs e)
        {
            drawer.CloseDrawer((int)GravityFlags.Left);

            if (this.updateDialog != null)
            {
                this.updateDialog.Dismiss();
                this.updateDialog = null;
            }

            var builder = new Android.Support.V7.App.AlertDialog.Builder(this);

            builder.SetTitle(2131165568);
            builder.SetMessage(2131165569);
            builder.SetCancelable(false)
                .SetPositiveButton(2131165402, OnUpdateConfirmed)
                .SetNegativeButton(2131165404, delegate { });

            this.updateDialog = builder.Create();
            this.updateDialog.Show();
        }

        /// <summary>
        /// The downloader state is reset unless a download is running, so a download in progress is
        /// not interrupted before StartUpdate hands off to MainScreen.
        /// </summary>
        void OnUpdateConfirmed(object sender, DialogClickEventArgs e)
        {
            if (UpdateManager.DownloaderState != UpdateManager.UpdateDownloader.StateEnum.Downloading)
                UpdateManager.ResetDownloaderState();

            StartUpdate();
        }
        
        /// <summary>
        /// The adapter is given the offered languages and the current one; the chosen position
        /// reaches ApplyLanguage through OnLanguageDialogClicked.
        /// </summary>
        void OnLanguageClicked(object sender, EventArgs e)
        {
            Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(this);

            builder.SetTitle(Resource.String.language);

            builder.SetAdapter(new LanguageAdapter(this, 
				BELTETRA_LANGUAGES, 
				SettingsManager.localSettings.GetString(
				AppGlobalStateManager.Params.LanguageKey, 
				Java.Util.Locale.Default.Language)), new EventHandler<DialogClickEventArgs>(OnLanguageDialogClicked));

            langDialog = builder.Show();
        }

        void OnLoginClicked(object sender, EventArgs e)
        {
            this.drawer.CloseDrawer((int)GravityFlags.Left);
            this.StartActivity(typeof(AuthorizationScreen));

			this.OverridePendingTransition(2130968597, 2130968599);
        }

        /// <summary>
        /// Same screen as login, but the LOGIN_REQUEST_INTENT action tells it the request came from
        /// the register button.
        /// </summary>
        void OnRegisterClicked(object sender, EventArgs e)
        {
            this.drawer.CloseDrawer((int)GravityFlags.Left);
            this.StartActivity(new Intent(this, typeof(AuthorizationScreen)).SetAction(AppGlobalStateManager.LOGIN_REQUEST_INTENT));
			this.OverridePendingTransition(2130968597, 2130968599);
		}

		void OnExitClicked(object sender, EventArgs e)
		{
			var builder = new Android.Support.V7.App.AlertDialog.Builder(this);

			builder.SetPositiveButton(this.GetString(Resource.String.yes), OnLogoutConfirmed);
			builder.SetNegativeButton(this.GetString(Resource.String.no),
				delegate { });

			confirmLogoutDialog = builder.SetTitle(Resource.String.exitConfirm).Show();
		}

		/// <summary>
		/// Logs out, tells PeriodicTasksService to run its logout action, and stores AutoLogin as
		/// false together with an empty password and account id 0. The drawer itself is updated by
		/// the AuthorizationChanged event rather than here.
		/// </summary>
		void OnLogoutConfirmed(object sender, DialogClickEventArgs e)
		{
			AuthorizationManager.Logout();

			Intent intent = new Intent(this.ApplicationContext, typeof(GUIAndroidService.PeriodicTasksService));
			intent.SetAction(GUIAndroidService.PeriodicTasksService.ACTION_LOGOUT);
			this.StartService(intent);

			SettingsManager.localSettings
				.PutValue("AutoLogin", false)
				.PutValue("Password", "")
				.PutValue("LastAccountId", 0)
				.Commit();
		}

		/// <summary>
		/// Disables and dims the button, spins it while the account info reloads, then re-enables
		/// it three seconds after the reload ends. The captured refreshDone flag makes the
		/// animation restart at each end only while the reload is running. The final view updates
		/// sit in a try because the activity may have gone away during the waits.
		/// </summary>
		private async void OnRefreshInfoClicked(object sender, EventArgs e)
		{
			Boolean refreshDone;

			btnRefreshInfo.Enabled = false;
			btnRefreshInfo.Alpha = 0.5f;
			refreshDone = true;

			if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
			{
				Animation refreshAnimation = AnimationUtils.LoadAnimation(this, 2130968596);
				btnRefreshInfo.StartAnimation(refreshAnimation);
				btnRefreshInfo.Animation.AnimationEnd += (a, args) =>
				{
					if (!refreshDone)
						btnRefreshInfo.StartAnimation(args.Animation);
				};
			}

			// Set here rather than before the animation starts, so the flag is only false while
			// the reload is awaited.
			refreshDone = false;
			await AuthorizationManager.GetAccountInfoTaskAsync(CancellationToken.None, LanguageMapper.CurrentLanguage, false);
			refreshDone = true;

			await Task.Delay(3000);

			try
			{
				btnRefreshInfo.Enabled = true;
				btnRefreshInfo.Alpha = 1f;
			}
			catch (Exception) { }
		}

		private void OnPaypassWarningClicked(object sender, EventArgs e)
		{
			this.ShowPaypassWarning();
		}

		private void OnProfileClicked(object sender, EventArgs e)
		{
            drawer.CloseDrawer((int)GravityFlags.Left);
            StartActivity(new Intent(this, typeof(AccountInfo)).AddFlags(ActivityFlags.ReorderToFront).AddFlags(ActivityFlags.ClearTop));
            OverridePendingTransition(2130968597, 2130968599);
        }

        /// <summary>
        /// A cancellable yes and no dialog; only yes runs ApplicationExit.
        /// </summary>
        protected void ConfirmApplicationExit()
		{
			using (var builder = new Android.Support.V7.App.AlertDialog.Builder(this))
			{
                builder.SetTitle(this.GetString(2131165566));
				builder.SetCancelable(true);

				builder.SetPositiveButton(this.GetString(Resource.String.yes),
					delegate { ApplicationExit(); });
				builder.SetNegativeButton(this.GetString(Resource.String.no),
					delegate { });

				this.confirmExitDialog = builder.Create();
				this.confirmExitDialog.Show();
			}
		}

        /// <summary>
        /// A group with no sub-items is opened like an item at child position 0; a group with
        /// sub-items is collapsed or expanded instead.
        /// </summary>
        protected void SelectItem(Int32 groupPosition, long itemId)
		{
			KeyValuePair<MenuItemId, IconMenuItem> me = this._iconMenuItems.ElementAt(groupPosition);
			if (me.Value.subItems.Count < 1)
				this.SelectItem(groupPosition, 0, itemId);
			else if (this.drawerList.IsGroupExpanded(groupPosition))
				this.drawerList.CollapseGroup(groupPosition);
			else
				this.drawerList.ExpandGroup(groupPosition);
		}

		/// <summary>
		/// Keeps references to the toolbar items so the drawer handlers can swap their visibility.
		/// Settings and help start hidden, which matches the closed drawer.
		/// </summary>
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
            this.settingsMenuItem = menu.FindItem(Resource.Id.settingsMenuItem);
			if (settingsMenuItem != null)
				settingsMenuItem.SetVisible(false);
            this.helpMenuItem = menu.FindItem(Resource.Id.helpMenuItem);
			if (helpMenuItem != null)
				helpMenuItem.SetVisible(false);
            this.homeScreenMenuItem = menu.FindItem(Resource.Id.homeScreenMenuItem);
            this.appExitMenuItem = menu.FindItem(Resource.Id.appExitMenuItem);
			return base.OnCreateOptionsMenu(menu);
		}

        public override void OnBackPressed()
        {
			base.OnBackPressed();
			this.OverridePendingTransition(2130968598, 2130968600);
        }
        
        /// <summary>
        /// Hides any hint first so the loading view and the hint are never shown together.
        /// </summary>
        public void ShowLoading()
        {
            this.HideHint();

            if (this.loading_layout != null)
                this.loading_layout.Visibility = ViewStates.Visible;
        }

        public void HideLoading()
        {
            if (this.loading_layout != null)
                this.loading_layout.Visibility = ViewStates.Gone;
        }
        
        public void ShowHint(Int32 messageId)
        {
            this.ShowHint(GetString(messageId));
        }

        /// <summary>
        /// Does nothing if the current layout has no tv_hint_layout view.
        /// </summary>
        public void ShowHint(String message)
        {
            TextView tv_hint = this._viewContent.FindViewById<TextView>(Resource.Id.tv_hint_layout);
            if (tv_hint != null)
            {
                tv_hint.Text = message;
                tv_hint.Visibility = ViewStates.Visible;
            }
        }

        public void HideHint()
        {
            TextView tv_hint = this._viewContent.FindViewById<TextView>(Resource.Id.tv_hint_layout);
            if (tv_hint != null)
            {
                tv_hint.Text = "";
                tv_hint.Visibility = ViewStates.Gone;
            }
        }
        
        protected void AdjustGroupIndicatorPosition(ExpandableListView lv)
        {
        }

        protected void AdjustSlidingMenuIndicatorPosition(ExpandableListView lv)
        {
        }

        /// <summary>
        /// Returns 0 when the platform has no status_bar_height dimension.
        /// </summary>
        public Int32 GetStatusBarHeight()
        {
            Int32 result = 0;
            int resourceId = this.Resources.GetIdentifier("status_bar_height", "dimen", "android");

            if (resourceId > 0)
            {
                result = Resources.GetDimensionPixelSize(resourceId);
            }

            return result;
        }

        /// <summary>
        /// Returns 0 before API level HoneycombMr2, on devices with a permanent menu key, or when
        /// the dimension is missing.
        /// </summary>
        public Int32 GetNavigationBarHeight()
        {
            Int32 result = 0;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.HoneycombMr2)
            {
                Boolean hasMenuKey = ViewConfiguration.Get(this.ApplicationContext).HasPermanentMenuKey;

                if (!hasMenuKey)
                {
                    int resourceId = this.Resources.GetIdentifier("navigation_bar_height", "dimen", "android");
                    if (resourceId > 0)
                    {
                        result = Resources.GetDimensionPixelSize(resourceId);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Turns the update-check broadcast into an event. A missing result extra reads as 0 cast
        /// to the enum, and a missing completion flag as false, which OnUpdatesChecked reports with
        /// a toast. The event starts with an empty delegate so it is never null when raised, and
        /// exceptions from handlers are swallowed.
        /// </summary>
        protected class VersionCheckReceiver : BroadcastReceiver
        {
            public delegate void VersionCheckCompletedEventHandler(UpdateManager.UpdateAvailabilityEnum check_result, bool check_completed);

            public event VersionCheckCompletedEventHandler VersionCheckCompleted = delegate { };

            public override void OnReceive(Context context, Intent intent)
            {
                try
                {
                    UpdateManager.UpdateAvailabilityEnum checkResult = (UpdateManager.UpdateAvailabilityEnum)intent.GetIntExtra(GUIAndroidService.PeriodicTasksService.EXTRA_VERSION_CHECK_RESULT, 0);
                    bool checkCompleted = intent.GetBooleanExtra(GUIAndroidService.PeriodicTasksService.EXTRA_VERSION_CHECK_COMPLETED, false);
                    VersionCheckCompleted(checkResult, checkCompleted);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Raises PaypassWarning for each broadcast it receives, whatever the intent carries;
        /// OnPaypassWarning then moves the work to the UI thread.
        /// </summary>
        protected class PaypassWarningReceiver : BroadcastReceiver
        {
            public delegate void PaypassWarningEventHandler();

            public event PaypassWarningEventHandler PaypassWarning = delegate { };

            public override void OnReceive(Context context, Intent intent)
            {
                try
                {
                    PaypassWarning();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
