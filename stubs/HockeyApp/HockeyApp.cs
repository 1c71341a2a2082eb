// Stand-in for the HockeyApp SDK: CrashManager keeps the app id and listener it is registered with (there is no crash
// service to send reports to), and Tracking measures how long the app's screens are in use, as the SDK does.
using System;

namespace HockeyApp
{
	public class CrashManagerListener : Java.Lang.Object
	{
		public virtual bool ShouldAutoUploadCrashes() => false;
	}

	public static class CrashManager
	{
		public static string AppId { get; private set; }
		public static CrashManagerListener Listener { get; private set; }

		public static void Register(Android.Content.Context context, string appIdentifier, CrashManagerListener listener)
		{
			AppId = appIdentifier;
			Listener = listener;
		}
	}

	public static class Tracking
	{
		static DateTime? started;

		/// <summary>Total time between StartUsage and StopUsage calls.</summary>
		public static TimeSpan Usage { get; private set; }

		public static void StartUsage(Android.App.Activity activity) => started = DateTime.UtcNow;

		public static void StopUsage(Android.App.Activity activity)
		{
			if (started != null)
				Usage += DateTime.UtcNow - started.Value;
			started = null;
		}
	}
}
