// Stand-in for the HockeyApp SDK: CrashManager keeps the app id and listener it is registered with (there is no crash
// service to send reports to), TraceWriter writes the .NET exceptions it is given as crash logs into the app's folder, and
// Tracking measures how long the app's screens are in use, as the SDK does.
using System;
using System.IO;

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

	/// <summary>
	/// Crash logs of .NET exceptions: each is written as a file in the crash folder (under the app's Personal folder),
	/// where CrashManager would find it on the next start.
	/// </summary>
	public static class TraceWriter
	{
		public static string Folder { get; private set; }

		public static void Initialize()
		{
			Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "hockeyapp");
			Directory.CreateDirectory(Folder);
		}

		public static void WriteTrace(object exception)
		{
			if (Folder == null)
				Initialize();
			File.WriteAllText(Path.Combine(Folder, DateTime.UtcNow.Ticks + ".stacktrace"), Convert.ToString(exception));
		}
	}
}
