/*
 * Responds to instance ID token refresh by starting the registration service, which fetches a
 * fresh token.
 */
namespace GUIAndroid.Screens
{
    using Android.App;
    using Android.Content;
    using Android.Gms.Gcm.Iid;

    [Service(Exported=false), IntentFilter(new string[] { "com.google.android.gms.iid.InstanceID" })]
    internal class GCMInstanceIdListenerService : InstanceIDListenerService
    {
        public override void OnTokenRefresh()
        {
            // Token fetching then runs on GCMIntentService's worker thread, not here.
            Intent intent = new Intent(this, typeof(GCMIntentService));
            this.StartService(intent);
        }
    }
}
