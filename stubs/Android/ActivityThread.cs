// Stand-in for the part of Android that runs an app: the process's main thread, the activity back stack and its
// lifecycle calls, services, broadcasts, windows on screen (dialogs, toasts), notifications, alarms and intents for
// other apps. Android does this in system_server and ActivityThread; here it is one class the device drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	internal sealed class PackageRecord
	{
		public string Name = "app";
		public int VersionCode = 1;
		public string VersionName = "1.0";
	}

	internal sealed class ToastRecord
	{
		public string Text;
		public long Until;
		public bool Seen;
		public Android.Views.View View;
	}

	internal static class ActivityThread
	{
		internal static Assembly AppAssembly;
		internal static Application App;
		internal static PackageRecord Package = new PackageRecord();
		internal static Resources Resources = new Resources();
		internal static string Home = Path.Combine(Path.GetTempPath(), "android-device");
		internal static string ExternalStorage => Path.Combine(Home, "sdcard");
		internal static readonly List<Activity> Stack = new();
		internal static readonly List<Dialog> Dialogs = new();
		internal static readonly List<ToastRecord> Toasts = new();
		internal static readonly List<Intent> OutsideIntents = new();
		internal static readonly List<Exception> Errors = new();
		internal static ReceiverRegistry Broadcasts = new();
		internal static readonly Dictionary<Type, Service> Services = new();
		internal static bool Crashed;
		internal static int BusyWorkers;

		internal static Looper Main => Looper.MainLooper;

		internal static string DataDirectory(string sub)
		{
			var dir = Path.Combine(Home, "data", sub);
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Starts the app as Android does: the main looper, the Application object, then the launcher activity.</summary>
		internal static void Start(Assembly app, string home)
		{
			Home = Path.GetFullPath(home);
			Directory.CreateDirectory(ExternalStorage);
			Directory.CreateDirectory(DataDirectory("Documents"));
			System.Environment.SetEnvironmentVariable("HOME", Path.Combine(Home, "data"));
			AppAssembly = app;
			Package = ReadManifest(Path.Combine(Path.GetDirectoryName(app.Location), "AndroidManifest.xml"), app);
			Reset();
			var looper = Looper.PrepareMainLooper();
			looper.Send(() =>
			{
				ResourceIdManager.UpdateIdValues();
				App = CreateApplication(app);
				App.OnCreate();
				var launcher = app.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
					&& t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
				if (launcher == null)
					throw new InvalidOperationException("the app has no [Activity(MainLauncher = true)]");
				var intent = new Intent(App, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher)
					.AddFlags(ActivityFlags.NewTask);
				StartActivity(App, intent, -1);
			});
		}

		static void Reset()
		{
			Stack.Clear();
			Dialogs.Clear();
			Toasts.Clear();
			OutsideIntents.Clear();
			Errors.Clear();
			Services.Clear();
			Broadcasts = new ReceiverRegistry();
			Android.Support.V4.Content.LocalBroadcastManager.Reset();
			NotificationManager.Instance.Posted.Clear();
			AlarmManager.Instance.Alarms.Clear();
			PendingIntent.Registry.Clear();
			SharedPreferences.CloseAll();
			Resources = new Resources();
			Crashed = false;
		}

		static PackageRecord ReadManifest(string path, Assembly app)
		{
			var p = new PackageRecord { Name = app.GetName().Name.ToLowerInvariant() };
			if (!File.Exists(path))
				return p;
			var root = XDocument.Load(path).Root;
			XNamespace android = "http://schemas.android.com/apk/res/android";
			p.Name = (string)root.Attribute("package") ?? p.Name;
			if (int.TryParse((string)root.Attribute(android + "versionCode"), out var code))
				p.VersionCode = code;
			p.VersionName = (string)root.Attribute(android + "versionName") ?? p.VersionName;
			return p;
		}

		static Application CreateApplication(Assembly app)
		{
			var type = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t)
				&& t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
			var jni = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
			return jni != null
				? (Application)jni.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer })
				: (Application)Activator.CreateInstance(type, true);
		}

		internal static void Post(Action action, long delay = 0, object token = null)
		{
			var main = Main;
			if (main == null)
				action();
			else
				main.Post(action, delay, token);
		}

		/// <summary>Runs on the UI thread: now when already there, else posted.</summary>
		internal static void OnUiThread(Action action)
		{
			if (Main == null || Main.IsCurrentThread)
				action();
			else
				Main.Post(action);
		}

		/// <summary>An exception that escaped a UI-thread callback: the app may handle it (AndroidEnvironment), else the app has crashed.</summary>
		internal static void ReportUncaught(Exception e)
		{
			if (e is TargetInvocationException tie && tie.InnerException != null)
				e = tie.InnerException;
			lock (Errors)
				Errors.Add(e);
			Console.Error.WriteLine("E/AndroidRuntime: " + e);
			if (AndroidEnvironment.Raise(e))
				return;
			// Not handled: the process dies, and with it every activity, window and service (no callbacks run).
			Crashed = true;
			Stack.Clear();
			Dialogs.Clear();
			Services.Clear();
		}

		internal static Activity Top
		{
			get
			{
				for (int i = Stack.Count - 1; i >= 0; i--)
					if (!Stack[i].IsFinishing)
						return Stack[i];
				return null;
			}
		}

		// ---- activities ----

		internal static void StartActivity(Context from, Intent intent, int requestCode)
		{
			var copy = new Intent(intent);
			var caller = from as Activity;
			Post(() => Launch(caller, copy, requestCode));
		}

		/// <summary>The activity class an intent names: its component, or an activity of the app whose [IntentFilter] matches it.</summary>
		internal static Type Resolve(Intent intent)
		{
			if (intent.Component != null)
				return intent.Component;
			if (AppAssembly == null || intent.Action == null)
				return null;
			foreach (var t in AppAssembly.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t)))
				foreach (var f in t.GetCustomAttributes<IntentFilterAttribute>())
					if (f.Matches(intent))
						return t;
			return null;
		}

		static void Launch(Activity caller, Intent intent, int requestCode)
		{
			var type = Resolve(intent);
			if (type == null || !typeof(Activity).IsAssignableFrom(type))
			{
				lock (OutsideIntents)
					OutsideIntents.Add(intent);
				Console.Error.WriteLine("I/ActivityManager: intent for another app: " + intent);
				return;
			}
			var attr = type.GetCustomAttribute<ActivityAttribute>();
			var flags = intent.Flags;
			var previous = Top;
			if (flags.HasFlag(ActivityFlags.NewTask) && flags.HasFlag(ActivityFlags.ClearTask))
			{
				foreach (var a in Stack.ToList())
					Remove(a);
				previous = null;
			}
			else
			{
				var existing = Stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
				bool singleTask = attr != null && attr.LaunchMode == Android.Content.PM.LaunchMode.SingleTask;
				bool singleTop = flags.HasFlag(ActivityFlags.SingleTop)
					|| (attr != null && attr.LaunchMode == Android.Content.PM.LaunchMode.SingleTop);
				if (existing != null && (flags.HasFlag(ActivityFlags.ClearTop) || singleTask))
				{
					foreach (var a in Stack.Skip(Stack.IndexOf(existing) + 1).ToList())
						Remove(a);
					if (singleTop || singleTask)
					{
						Bring(existing, intent);
						return;
					}
					Remove(existing);
					previous = Top;
				}
				else if (existing != null && flags.HasFlag(ActivityFlags.ReorderToFront))
				{
					if (existing != Top)
					{
						Pause(Top);
						Stack.Remove(existing);
						Stack.Add(existing);
					}
					Bring(existing, intent);
					StopCovered();
					return;
				}
				else if (existing != null && existing == previous && singleTop)
				{
					Bring(existing, intent);
					return;
				}
			}
			Pause(previous);
			var activity = (Activity)Activator.CreateInstance(type, true);
			activity.Attach(intent, caller, requestCode, attr);
			Stack.Add(activity);
			activity.PerformCreate(null);
			// Finish() called in OnCreate: the activity goes straight to OnDestroy (the posted finish does it).
			if (activity.IsFinishing)
				return;
			activity.PerformStart();
			activity.PerformResume();
			StopCovered();
		}

		/// <summary>Brings an existing activity to the front with a new intent (onNewIntent), resuming it.</summary>
		static void Bring(Activity a, Intent intent)
		{
			a.PerformPause();
			a.PerformNewIntent(intent);
			if (a.State < Activity.LifeState.Started)
				a.PerformRestart();
			a.PerformResume();
		}

		static void Pause(Activity a)
		{
			if (a != null && a.State == Activity.LifeState.Resumed)
				a.PerformPause();
		}

		/// <summary>Every activity under the top one is stopped; one marked NoHistory is finished once covered.</summary>
		static void StopCovered()
		{
			var top = Top;
			foreach (var a in Stack.ToList())
			{
				if (a == top)
					continue;
				if (a.State >= Activity.LifeState.Started)
				{
					a.PerformPause();
					a.PerformSaveState();
					a.PerformStop();
				}
				if (a.NoHistory)
					Remove(a);
			}
		}

		/// <summary>Destroys an activity and takes it off the stack (its dialogs go with it).</summary>
		static void Remove(Activity a)
		{
			a.MarkFinishing();
			if (a.State == Activity.LifeState.Resumed)
				a.PerformPause();
			if (a.State >= Activity.LifeState.Started)
				a.PerformStop();
			if (a.State != Activity.LifeState.Destroyed)
				a.PerformDestroy();
			Stack.Remove(a);
			foreach (var d in Dialogs.Where(d => d.Owner == a).ToList())
				Dialogs.Remove(d);
		}

		/// <summary>Activity.Finish: the activity goes, its result goes to the one that asked for it, the one under it resumes.</summary>
		internal static void Finish(Activity a)
		{
			a.MarkFinishing();
			Post(() =>
			{
				if (!Stack.Contains(a))
					return;
				bool wasTop = Stack.LastOrDefault() == a;
				if (a.State == Activity.LifeState.Resumed)
					a.PerformPause();
				if (a.ResultTo != null && a.RequestCode >= 0)
					a.ResultTo.PendingResults.Add((a.RequestCode, a.ResultCode, a.ResultData));
				Stack.Remove(a);
				var next = Top;
				if (wasTop && next != null && next.State != Activity.LifeState.Resumed)
				{
					if (next.State < Activity.LifeState.Started)
						next.PerformRestart();
					next.PerformResume();
				}
				Stack.Add(a);
				Remove(a);
			});
		}

		/// <summary>The back key: the top dialog is cancelled when it may be, else the top activity handles it.</summary>
		/// <summary>The dialogs on screen: those of the top activity (a covered activity's dialogs are behind it).</summary>
		internal static List<Dialog> ShownDialogs
		{
			get
			{
				var top = Top;
				return Dialogs.Where(d => d.Owner == null || d.Owner == top).ToList();
			}
		}

		internal static void Back()
		{
			var dialog = ShownDialogs.LastOrDefault();
			if (dialog != null)
			{
				dialog.OnBackPressed();
				return;
			}
			// The back key reaches the window's views first: a DrawerLayout with a drawer open takes it and closes it.
			var drawers = Top?.DecorView.Walk().OfType<Android.Support.V4.Widget.DrawerLayout>()
				.FirstOrDefault(d => d.IsShown && d.HasOpenDrawer);
			if (drawers != null)
			{
				drawers.CloseDrawers();
				return;
			}
			Top?.OnBackPressed();
		}

		// ---- services ----

		internal static ComponentName StartService(Context from, Intent intent)
		{
			var type = intent.Component;
			if (type == null || !typeof(Service).IsAssignableFrom(type))
				return null;
			var copy = new Intent(intent);
			Post(() =>
			{
				if (!Services.TryGetValue(type, out var service))
				{
					service = (Service)Activator.CreateInstance(type, true);
					service.AttachBaseContext(App);
					Services[type] = service;
					service.OnCreate();
				}
				service.OnStartCommand(copy, StartCommandFlags.None, ++service.LastStartId);
			});
			return new ComponentName(Package.Name, type);
		}

		internal static bool StopService(Intent intent)
		{
			var type = intent.Component;
			if (type == null)
				return false;
			Post(() => StopService(type));
			return true;
		}

		internal static void StopService(Type type)
		{
			if (Services.TryGetValue(type, out var s))
			{
				Services.Remove(type);
				s.OnDestroy();
			}
		}

		// ---- broadcasts ----

		/// <summary>A broadcast reaches receivers registered at run time and receivers the app declares with [BroadcastReceiver] + [IntentFilter].</summary>
		internal static void SendBroadcast(Context from, Intent intent)
		{
			if (intent.Component != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.Component))
			{
				var copy = new Intent(intent);
				Post(() => ((BroadcastReceiver)Activator.CreateInstance(intent.Component, true)).OnReceive(App, copy));
				return;
			}
			Broadcasts.Send(from, intent);
			if (AppAssembly == null || intent.Action == null)
				return;
			foreach (var t in AppAssembly.GetTypes().Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
				&& t.GetCustomAttribute<BroadcastReceiverAttribute>() != null))
				if (t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
				{
					var copy = new Intent(intent);
					Post(() => ((BroadcastReceiver)Activator.CreateInstance(t, true)).OnReceive(App, copy));
				}
		}

		// ---- system services ----

		internal static Java.Lang.Object GetSystemService(Context context, string name) => name switch
		{
			Context.LayoutInflaterService => Android.Views.LayoutInflater.From(context),
			Context.NotificationService => NotificationManager.Instance,
			Context.AlarmService => AlarmManager.Instance,
			Context.InputMethodService => Android.Views.InputMethods.InputMethodManager.Instance,
			Context.TelephonyService => Android.Telephony.TelephonyManager.Instance,
			Context.ConnectivityService => Android.Net.ConnectivityManager.Instance,
			_ => null,
		};

		// ---- windows ----

		internal static void ShowDialog(Dialog d)
		{
			if (!Dialogs.Contains(d))
				Dialogs.Add(d);
		}

		internal static void HideDialog(Dialog d) => Dialogs.Remove(d);

		internal static void ShowToast(string text, int millis, Android.Views.View view = null)
		{
			lock (Toasts)
				Toasts.Add(new ToastRecord { Text = text, Until = Looper.Now + millis, View = view });
		}
	}
}
