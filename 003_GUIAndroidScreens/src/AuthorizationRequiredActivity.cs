/*
 * Closes the activity with a slide-down animation whenever the user is not authorized. It checks
 * once on every resume, and again on each authorization change while the activity is in the
 * foreground.
 */
using Android.App;
using Core.BL.Managers;
using Android.OS;

namespace GUIAndroid.Screens
{
    [Activity()]
    public class AuthorizationRequiredActivity : SlidingMenuActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        protected void OnAuthChanged(bool isAuthorized)
        {
            if (!isAuthorized)
            {
                Finish();
                OverridePendingTransition(Resource.Animation.abc_slide_in_bottom, Resource.Animation.slide_out_bottom);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Subscribing before the check means a change that lands after it still reaches
            // OnAuthChanged; OnPause removes the handler again.
            AuthorizationManager.AuthorizationChanged += OnAuthChanged;
            if (!AuthorizationManager.IsAuthorized)
            {
                Finish();
                OverridePendingTransition(Resource.Animation.abc_slide_in_bottom, Resource.Animation.slide_out_bottom);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            AuthorizationManager.AuthorizationChanged -= OnAuthChanged;
        }
    }
}
