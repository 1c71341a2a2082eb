/*
 * Obtains a GCM registration token on the IntentService worker thread, then passes it to
 * SendRegistrationToServer and subscribes it to the global topic. A static lock keeps token
 * fetches from running at the same time, and any exception is logged rather than thrown.
 */
namespace GUIAndroid.Screens
{
    using Android.App;
    using Android.Content;
    using Android.Gms.Gcm;
    using Android.Gms.Gcm.Iid;
    using Android.OS;
    using Android.Util;
    using System;

    [Service(Exported=false)]
    internal class GCMIntentService : IntentService
    {
        /// <summary>
        /// Static, so every instance of the service shares this one lock.
        /// </summary>
        private static object locker = new object();

        public GCMIntentService() : base("GCMIntentService")
        {
        }

        private void SendRegistrationToServer(string token)
        {
        }

        private void SubscribeTopics(string token)
        {
            // Messages published to /topics/global then reach this device.
            GcmPubSub.GetInstance(this).Subscribe(token, "/topics/global", null);
        }

        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                Log.Info("GCMIntentService", "GCMIntentService started.");
                lock (locker)
                {
                    // GetToken blocks on network I/O, so it must stay off the main thread.
                    string token = InstanceID.GetInstance(this).GetToken("YOUR_GCM_SENDER_ID", GoogleCloudMessaging.InstanceIdScope, null);
                    Log.Info("GCMIntentService", "GCM Registration Token: " + token);
                    this.SendRegistrationToServer(token);
                    this.SubscribeTopics(token);
                }
            }
            catch (Exception exception)
            {
                Log.Debug("GCMIntentService", string.Format("Registration failed: {0}", exception.Message));
            }
        }
    }
}
