/*
 * Hosts the helpdesk flow as a sequence of fragments in one activity and acts as the listener
 * those fragments report back to. It starts on the call-for-operator fragment. When that check
 * completes, a banned user goes to the banned fragment; otherwise available operators lead to the
 * online chat, or to online authorization first, and no operators lead to the offline message
 * form. Fragments found by tag are reused while the fragment manager still holds them, and the
 * banned-state event is handled only between OnResume and OnPause.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Support.V4.App;
using Android.OS;
using Core.BL.Managers;

namespace GUIAndroid.Screens
{
    [Activity(
        WindowSoftInputMode = SoftInput.AdjustResize,
        Label = "",
        ConfigurationChanges = 
            ConfigChanges.KeyboardHidden
            | ConfigChanges.Orientation
            | ConfigChanges.ScreenSize
    )]
    public class HelpdeskScreen : CommonFragmentScreen,
        IHelpdeskAuthorizationListener,
        IOnlineChatListener,
        IOperatorsCheckListener,
        IHelpdeskOfflineMessageListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Helpdesk_Content);
            SetSlidingMenuView(Resource.Layout.Screen_SlidingMenu);
            CreateSlidingMenu(Resource.String.Helpdesk);

            // Only an empty back stack gets the first fragment, so restored entries are not
            // replaced.
            if (this.SupportFragmentManager.BackStackEntryCount == 0)
                SwitchScreens(new CallForOperatorHelpdeskFragment(), false, true);
        }

        public void ShowSendMessageFragment(bool IsOperatorsAvailable)
        {
            if (IsOperatorsAvailable)
            {
                // An already authorized user skips authorization and goes to the chat without
                // animation.
                if (HelpdeskManager.IsAuthorized())
                    SwitchToOnlineMessages(false);
                else
                {
                    var screen = this.SupportFragmentManager.FindFragmentByTag("OnlineAuthorizationHelpdeskFragment") as OnlineAuthorizationHelpdeskFragment;
                    if (screen == null)
                        screen = new OnlineAuthorizationHelpdeskFragment();
                    SwitchScreens(screen, false, true, "OnlineAuthorizationHelpdeskFragment");
                }
            }
            else
            {
                var screen = this.SupportFragmentManager.FindFragmentByTag("OfflineHelpdeskFragment") as OfflineHelpdeskFragment;
                if (screen == null)
                    screen = new OfflineHelpdeskFragment();
                SwitchScreens(screen, false, true, "OfflineHelpdeskFragment");
            }
        }

        #region IHelpdeskAuthorizationListener implementation
        /// <summary>
        /// Reached after online authorization succeeds; this switch is animated, unlike the direct
        /// one from ShowSendMessageFragment.
        /// </summary>
        void IHelpdeskAuthorizationListener.AuthorizationCompleted()
        {
            SwitchToOnlineMessages();
        }
        #endregion

        #region IOperatorsCheckListener implementation
        void IOperatorsCheckListener.CallForOperatorsCompleted(bool isOperatorsAvailable)
        {
            // The ban check comes first, so a banned user never reaches either message fragment;
            // the empty message is not read by OnBannedStateChanged.
            if (HelpdeskManager.IsBanned())
                OnBannedStateChanged(true, "");
            else
                ShowSendMessageFragment(isOperatorsAvailable);
        }
        #endregion

        #region IOnlineChatListener implementation
        void IOnlineChatListener.CloseDialogRequested()
        {
            this.Finish();
            this.OverridePendingTransition(Resource.Animation.abc_slide_in_bottom, Resource.Animation.slide_out_bottom);
        }
        #endregion

        #region IHelpdeskOfflineMessageListener implementation
        void IHelpdeskOfflineMessageListener.MessageHasBeenSent()
        {
            // A fresh confirmation fragment is created each time, and the switch is animated.
            SwitchScreens(new OfflineMessageIsSentHelpdeskFragment(), true, true);
        }
        #endregion

        /// <summary>
        /// Looks up the chat fragment by its tag first, so an instance the manager still holds is
        /// shown again instead of creating a new one.
        /// </summary>
        public void SwitchToOnlineMessages(bool animated = true)
        {
            var screen = this.SupportFragmentManager.FindFragmentByTag("OnlineMessagesHelpdeskFragment") as OnlineMessagesHelpdeskFragment;
            if (screen == null)
                screen = new OnlineMessagesHelpdeskFragment();
            SwitchScreens(screen, animated, true, "OnlineMessagesHelpdeskFragment");
        }

        protected override void OnPause()
        {
            base.OnPause();
            HelpdeskManager.BannedStateChangedChanged -= OnBannedStateChanged;
        }

        protected void OnBannedStateChanged(bool isUserBanned, string message)
        {
            // A false value leaves the current fragment in place.
            if (isUserBanned)
            {
                var screen = new UserBannedFragment();
                SwitchScreens(screen, false, true, "UserBannedFragment");
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Pairs with the removal in OnPause, so the handler is attached only while the screen
            // is in the foreground.
            HelpdeskManager.BannedStateChangedChanged += OnBannedStateChanged;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.MenuViews_Default, menu);
            return base.OnCreateOptionsMenu(menu);
        }
    }
}
