// Stand-in for Google Play Services GCM and Common. A push message reaches the app as GCM delivers it: the app's
// GcmListenerService is started with the RECEIVE intent, and OnMessageReceived runs on a worker thread with the
// message's data. Instance ids are made once per device and kept in the app's files; topic subscriptions are kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Gcm
{
	public abstract class GcmListenerService : Service
	{
		public const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";
		public const string ExtraFrom = "from";

		public override IBinder OnBind(Intent intent) => null;

		public virtual void OnMessageReceived(string from, Bundle data) { }

		/// <summary>A RECEIVE intent: its extras, less "from", are the message data; handled off the UI thread.</summary>
		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			if (intent?.Action == ActionReceive)
			{
				var data = intent.Extras ?? new Bundle();
				var from = data.GetString(ExtraFrom);
				data.Remove(ExtraFrom);
				new Thread(() => OnMessageReceived(from, data)) { IsBackground = true, Name = "GcmListenerService" }.Start();
			}
			return StartCommandResult.NotSticky;
		}
	}

	public static class GoogleCloudMessaging
	{
		public const string InstanceIdScope = "GCM";
	}

	public class GcmPubSub : Java.Lang.Object
	{
		static GcmPubSub instance;

		/// <summary>Topics subscribed to, with the token used.</summary>
		public List<(string token, string topic)> Subscriptions { get; } = new List<(string, string)>();

		public static GcmPubSub GetInstance(Context context)
		{
			lock (typeof(GcmPubSub))
				return instance ??= new GcmPubSub();
		}

		public void Subscribe(string registrationToken, string topic, Bundle extras)
		{
			if (string.IsNullOrEmpty(registrationToken))
				throw new ArgumentException("Invalid appInstanceToken");
			lock (Subscriptions)
				Subscriptions.Add((registrationToken, topic));
		}
	}
}

namespace Android.Gms.Gcm.Iid
{
	public class InstanceID : Java.Lang.Object
	{
		readonly Context context;

		InstanceID(Context context) { this.context = context; }

		public static InstanceID GetInstance(Context context) => new InstanceID(context.ApplicationContext ?? context);

		/// <summary>A token for the sender, made once and kept in the app's files folder.</summary>
		public string GetToken(string authorizedEntity, string scope, Bundle options)
		{
			var file = Path.Combine(context.FilesDir.Path, "gcm_token_" + string.Concat((authorizedEntity + "_" + scope).Split(Path.GetInvalidFileNameChars())));
			lock (typeof(InstanceID))
			{
				if (!File.Exists(file))
					File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file);
			}
		}
	}

	public abstract class InstanceIDListenerService : Service
	{
		public override IBinder OnBind(Intent intent) => null;

		public virtual void OnTokenRefresh() { }
	}
}

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0;
		public const int ServiceMissing = 1;
	}

	/// <summary>Play Services are present on the stand-in device.</summary>
	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

		public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

		public bool IsUserResolvableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing;

		public Dialog GetErrorDialog(Activity activity, int errorCode, int requestCode)
		{
			var d = new AlertDialog.Builder(activity).SetMessage("Google Play services error " + errorCode).Create();
			return d;
		}
	}
}
