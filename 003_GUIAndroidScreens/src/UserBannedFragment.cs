/*
 * Shows the banned-user notice as HTML in a WebView and closes the activity when OK is pressed. On
 * first creation the text comes from HelpdeskManager. After that it comes from the saved state, so
 * a recreation reuses the same text.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Core.BL;
using Core.BL.Managers;
using JetBrains.Annotations;

namespace GUIAndroid.Screens
{
    public class UserBannedFragment : CommonHelpdeskFragment
    {
        public const string EXTRA_MESSAGE = "MESSAGE";

        [NotNull] protected string bannedMessage = "";

        public override void OnResume()
        {
            base.OnResume();

            SetAnalyticsScreen("UserBannedFragment");
        }

#pragma warning disable 618
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base view is discarded; only this layout is returned.
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.BannedUserLayout, container, false);

            var okButton = view.FindViewById<Button>(Resource.Id.GeneralWarningOKButton);
            var webView = view.FindViewById<WebView>(Resource.Id.bannedInfoWebView);

            // A null bundle means first creation, so the message is fetched; otherwise the saved
            // copy is used.
            if (savedInstanceState == null)
                bannedMessage = HelpdeskManager.BannedMessage();
            else
                bannedMessage = savedInstanceState.GetString(EXTRA_MESSAGE);

            // The message is loaded as HTML data with a null base URL and no history URL.
            webView.LoadDataWithBaseURL(null, bannedMessage, "text/html", "utf-8", null);

            okButton.Click += OnOKClick;

            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutString(EXTRA_MESSAGE, bannedMessage);
        }
#pragma warning restore 618

        void OnOKClick(object sender, EventArgs e)
        {
            Activity.Finish();
            // Called right after Finish so the slide animation applies to this activity's exit.
            Activity.OverridePendingTransition(Resource.Animation.slide_to_right_on_back_from_left, Resource.Animation.slide_to_left_on_back_from_left);
        }
    }
}
