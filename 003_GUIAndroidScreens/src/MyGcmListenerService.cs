/*
 * Receives GCM downstream messages and shows each payload's "message" text as a notification that
 * opens MainScreen when tapped. OnMessageReceived reads and logs the text, then SendNotification
 * builds and posts the notification.
 */
namespace GUIAndroid.Screens
{
    using Android.App;
    using Android.Content;
    using Android.Gms.Gcm;
    using Android.Graphics;
    using Android.OS;
    using Android.Util;

    [Service(Exported=false), IntentFilter(new string[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class MyGcmListenerService : GcmListenerService
    {
        public override void OnMessageReceived(string from, Bundle data)
        {
            // Yields null when the payload has no "message" key, and that null is passed on as the
            // notification text.
            string message = data.GetString("message");
            Log.Debug("MyGcmListenerService", "From: " + from);
            Log.Debug("MyGcmListenerService", "Message: " + message);
            this.SendNotification(message);
        }

        private void SendNotification(string message)
        {
            Intent intent = new Intent(this, typeof(MainScreen));
            // ClearTop closes any activities above an existing MainScreen in the task instead of
            // stacking another copy.
            intent.AddFlags(ActivityFlags.ClearTop);
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);
            // The notification is posted with fixed ID 0, so each message replaces the previous
            // one, and auto-cancel removes it once tapped.
            Notification.Builder builder = new Notification.Builder(this).SetSmallIcon(Resource.Drawable.launcher_logo_beltetra).SetContentTitle("Online Kheti - New Bids").SetContentText(message).SetAutoCancel(true).SetContentIntent(pendingIntent);
            ((NotificationManager) this.GetSystemService("notification")).Notify(0, builder.Build());
        }
    }
}
