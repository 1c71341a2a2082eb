// Stand-in for Android.App: Application, Activity (lifecycle driven by the stand-in's ActivityThread), Service and
// IntentService (OnHandleIntent on a worker thread), the manifest attributes, PendingIntent, and the notification and
// alarm managers, which keep what they are given for the device to show (a due alarm sends its PendingIntent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public string Name { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public Android.Content.PM.LaunchMode LaunchMode { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
		public string Name { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; } = true;
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions ?? new string[0]; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string DataPath { get; set; }
		public string DataPathPrefix { get; set; }
		public int Priority { get; set; }

		/// <summary>Action, then scheme/host/path of the data when the filter names them.</summary>
		internal bool Matches(Intent intent)
		{
			// Categories are not checked here, unlike Android, where every category of the intent
			// must appear in the filter.
			if (!Actions.Contains(intent.Action))
				return false;
			if (DataScheme == null)
				return intent.Data == null;
			var uri = intent.Data;
			if (uri == null || !string.Equals(uri.Scheme, DataScheme, StringComparison.OrdinalIgnoreCase))
				return false;
			if (DataHost != null && !string.Equals(uri.Host, DataHost, StringComparison.OrdinalIgnoreCase))
				return false;
			if (DataPath != null && uri.Path != DataPath)
				return false;
			if (DataPathPrefix != null && !(uri.Path ?? "").StartsWith(DataPathPrefix))
				return false;
			return true;
		}
	}

	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	public class Application : ContextWrapper
	{
		public Application() { }

		public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>The application context of the running app.</summary>
		public static Context Context => ActivityThread.App;

		public override Context ApplicationContext => this;

		public virtual void OnCreate() { }

		public virtual void OnTerminate() { }
	}

	public class Activity : ContextWrapper
	{
		internal enum LifeState { Initialized, Created, Stopped, Started, Resumed, Destroyed = -1 }

		internal LifeState State = LifeState.Initialized;
		internal Activity ResultTo;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal Intent ResultData;
		internal bool NoHistory;
		internal readonly List<(int request, Result result, Intent data)> PendingResults = new();
		internal Android.Views.Menu OptionsMenu;
		bool finishing, postCreated;
		string title;
		LayoutInflater inflater;
		MenuInflater menuInflater;

		public Activity() { }

		protected Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		internal void Attach(Intent intent, Activity caller, int requestCode, ActivityAttribute attr)
		{
			AttachBaseContext(ActivityThread.App);
			Intent = intent;
			if (requestCode >= 0 && caller != null)
			{
				ResultTo = caller;
				RequestCode = requestCode;
			}
			NoHistory = attr?.NoHistory == true || intent.Flags.HasFlag(ActivityFlags.NoHistory);
			title = attr?.Label;
			Window = new Window(this);
		}

		public Intent Intent { get; set; }
		public Window Window { get; private set; }
		public Application Application => ActivityThread.App;
		public bool IsFinishing => finishing;
		public bool IsDestroyed => State == LifeState.Destroyed;
		public View CurrentFocus => Window?.DecorView.FindFocus();
		internal Android.Widget.FrameLayout DecorView => Window.DecorView;

		public virtual LayoutInflater LayoutInflater => inflater ??= new LayoutInflater(this);
		public virtual MenuInflater MenuInflater => menuInflater ??= new MenuInflater(this);

		public string Title
		{
			get => title;
			set
			{
				title = value;
				OnTitleChanged(value);
			}
		}

		public virtual void SetTitle(int titleId) => Title = GetString(titleId);

		internal virtual void OnTitleChanged(string value) { }

		internal void MarkFinishing() => finishing = true;

		// ---- lifecycle (the stand-in's ActivityThread calls these) ----

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnPostCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPostResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

		internal virtual void DispatchState(LifeState state) { }

		internal void PerformCreate(Bundle saved)
		{
			OnCreate(saved);
			State = LifeState.Created;
			DispatchState(LifeState.Created);
		}

		internal void PerformStart()
		{
			OnStart();
			State = LifeState.Started;
			DispatchState(LifeState.Started);
			if (!postCreated)
			{
				postCreated = true;
				OnPostCreate(null);
			}
		}

		internal void PerformRestart()
		{
			OnRestart();
			PerformStart();
		}

		internal void PerformResume()
		{
			foreach (var r in PendingResults.ToList())
			{
				PendingResults.Remove(r);
				OnActivityResult(r.request, r.result, r.data);
			}
			OnResume();
			State = LifeState.Resumed;
			DispatchState(LifeState.Resumed);
			OnPostResume();
			if (OptionsMenu == null)
				CreateOptionsMenu();
		}

		internal void PerformPause()
		{
			if (State != LifeState.Resumed)
				return;
			DispatchState(LifeState.Started);
			OnPause();
			State = LifeState.Started;
		}

		internal void PerformSaveState() => OnSaveInstanceState(new Bundle());

		internal void PerformStop()
		{
			DispatchState(LifeState.Stopped);
			OnStop();
			State = LifeState.Stopped;
		}

		internal void PerformDestroy()
		{
			DispatchState(LifeState.Destroyed);
			OnDestroy();
			State = LifeState.Destroyed;
		}

		internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

		// ---- options menu ----

		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		public virtual void InvalidateOptionsMenu() => ActivityThread.Post(() =>
		{
			if (State != LifeState.Destroyed)
				CreateOptionsMenu();
		});

		internal void CreateOptionsMenu()
		{
			var menu = new Android.Views.Menu(this);
			OptionsMenu = menu;
			if (OnCreateOptionsMenu(menu))
				CreateFragmentMenus(menu);
			OnPrepareOptionsMenu(menu);
		}

		internal virtual void CreateFragmentMenus(IMenu menu) { }

		/// <summary>The device chose an options-menu item: the activity first, then its fragments.</summary>
		internal bool PerformOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item) || FragmentsOptionsItemSelected(item);

		internal virtual bool FragmentsOptionsItemSelected(IMenuItem item) => false;

		// ---- content ----

		public virtual void SetContentView(int layoutResId)
		{
			DecorView.RemoveAllViews();
			LayoutInflater.Inflate(layoutResId, DecorView, true);
		}

		public virtual void SetContentView(View view)
		{
			DecorView.RemoveAllViews();
			DecorView.AddView(view);
		}

		public View FindViewById(int id) => DecorView.FindViewById(id);

		public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

		public void RunOnUiThread(Action action) => ActivityThread.OnUiThread(action);

		// ---- navigation ----

		public virtual void Finish() => ActivityThread.Finish(this);

		public virtual void OnBackPressed() => Finish();

		public void SetResult(Result resultCode) => SetResult(resultCode, null);

		public void SetResult(Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data == null ? null : new Intent(data);
		}

		public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityThread.StartActivity(this, intent, requestCode);

		public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

		/// <summary>
		/// The animations are ignored in this stub, unlike Android, which plays them on the next
		/// transition.
		/// </summary>
		public void OverridePendingTransition(int enterAnim, int exitAnim) { }

		/// <summary>
		/// Every permission is granted at once in this stub, unlike Android, which asks the user
		/// and may deny.
		/// </summary>
		public void RequestPermissions(string[] permissions, int requestCode) =>
			ActivityThread.Post(() => OnRequestPermissionsResult(requestCode, permissions,
				permissions.Select(_ => Android.Content.PM.Permission.Granted).ToArray()));

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }

		public override string ToString() => GetType().Name;
	}

	public enum StartCommandFlags { None = 0, Redelivery = 1, Retry = 2 }

	public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }

	public interface IBinder : IJavaObject { }

	public abstract class Service : ContextWrapper
	{
		internal int LastStartId;

		protected Service() { }
		protected Service(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public Application Application => ActivityThread.App;

		public virtual void OnCreate() { }

		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

		public virtual void OnDestroy() { }

		public abstract IBinder OnBind(Intent intent);

		public void StopSelf() => ActivityThread.Post(() => ActivityThread.StopService(GetType()));
	}

	/// <summary>Handles the intents it is started with one at a time on its own worker thread, then stops.</summary>
	public abstract class IntentService : Service
	{
		readonly string name;
		readonly Queue<Intent> pending = new Queue<Intent>();
		Thread worker;

		protected IntentService() : this("IntentService") { }
		protected IntentService(string name) { this.name = name; }

		public override IBinder OnBind(Intent intent) => null;

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			lock (pending)
			{
				pending.Enqueue(intent);
				if (worker == null)
				{
					worker = new Thread(Work) { IsBackground = true, Name = "IntentService[" + name + "]" };
					worker.Start();
				}
			}
			return StartCommandResult.NotSticky;
		}

		void Work()
		{
			while (true)
			{
				Intent next;
				lock (pending)
				{
					if (pending.Count == 0)
					{
						worker = null;
						StopSelf();
						return;
					}
					next = pending.Dequeue();
				}
				Interlocked.Increment(ref ActivityThread.BusyWorkers);
				try { OnHandleIntent(next); }
				catch (Exception e) { ActivityThread.Post(() => ActivityThread.ReportUncaught(e)); }
				finally { Interlocked.Decrement(ref ActivityThread.BusyWorkers); }
			}
		}

		protected abstract void OnHandleIntent(Intent intent);
	}

	[Flags]
	public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000 }

	/// <summary>An intent to be sent later on the app's behalf. Two are the same when kind, request code and the intent
	/// (action, data, type, component, categories; not extras) are, as Android matches them.</summary>
	public sealed class PendingIntent : Java.Lang.Object
	{
		internal static readonly List<PendingIntent> Registry = new();
		internal enum Kind { Activity, Service, Broadcast }

		internal Kind KindOf;
		internal int RequestCode;
		internal Intent Intent;
		internal bool OneShot;

		static PendingIntent Get(Kind kind, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			lock (Registry)
			{
				var existing = Registry.FirstOrDefault(p => p.KindOf == kind && p.RequestCode == requestCode && SameIntent(p.Intent, intent));
				if (flags.HasFlag(PendingIntentFlags.NoCreate))
					return existing;
				if (existing != null && flags.HasFlag(PendingIntentFlags.CancelCurrent))
				{
					Registry.Remove(existing);
					existing = null;
				}
				if (existing != null)
				{
					if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
						existing.Intent = new Intent(intent);
					return existing;
				}
				var p = new PendingIntent { KindOf = kind, RequestCode = requestCode, Intent = new Intent(intent), OneShot = flags.HasFlag(PendingIntentFlags.OneShot) };
				Registry.Add(p);
				return p;
			}
		}

		static bool SameIntent(Intent a, Intent b) => a.Action == b.Action && a.Component == b.Component && a.Type == b.Type
			&& Equals(a.Data?.ToString(), b.Data?.ToString()) && a.Categories.SequenceEqual(b.Categories);

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Activity, requestCode, intent, flags);
		public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Service, requestCode, intent, flags);
		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(Kind.Broadcast, requestCode, intent, flags);

		public void Cancel()
		{
			lock (Registry)
				Registry.Remove(this);
		}

		/// <summary>Does what the intent asks, as the app would have done it.</summary>
		public void Send()
		{
			lock (Registry)
				if (!Registry.Contains(this))
					throw new CanceledException();
			if (OneShot)
				Cancel();
			var app = ActivityThread.App;
			switch (KindOf)
			{
				case Kind.Activity: app.StartActivity(new Intent(Intent).AddFlags(ActivityFlags.NewTask)); break;
				case Kind.Service: app.StartService(Intent); break;
				default: app.SendBroadcast(Intent); break;
			}
		}

		public override string ToString() => $"{KindOf} {Intent}";

		public class CanceledException : Exception { }
	}

	public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

	/// <summary>Keeps the alarms set; each sends its PendingIntent when due (elapsed-realtime clock).</summary>
	public sealed class AlarmManager : Java.Lang.Object
	{
		internal static readonly AlarmManager Instance = new AlarmManager();
		internal readonly List<(AlarmType type, long at, PendingIntent operation)> Alarms = new();

		public static AlarmManager FromContext(Context context) => Instance;

		public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
		{
			Cancel(operation);
			var entry = (type, triggerAtMillis, operation);
			lock (Alarms)
				Alarms.Add(entry);
			long now = type == AlarmType.Rtc || type == AlarmType.RtcWakeup ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : SystemClock.ElapsedRealtime();
			ActivityThread.Post(() =>
			{
				bool due;
				lock (Alarms)
					due = Alarms.Remove(entry);
				if (due)
					try { operation.Send(); }
					catch (PendingIntent.CanceledException) { }
			}, Math.Max(0, triggerAtMillis - now), operation);
		}

		public void Cancel(PendingIntent operation)
		{
			lock (Alarms)
				Alarms.RemoveAll(a => a.operation == operation);
			ActivityThread.Main?.RemoveCallbacks(operation);
		}
	}

	public class Notification : Java.Lang.Object
	{
		internal string Title, Text, Ticker;
		internal int SmallIcon;
		internal bool AutoCancel, Ongoing;
		internal PendingIntent ContentIntent;
		internal int ProgressMax, Progress;
		internal bool Indeterminate;

		public class Builder : Java.Lang.Object
		{
			internal readonly Notification N = new Notification();

			public Builder(Context context) { }

			public Builder SetSmallIcon(int icon) { N.SmallIcon = icon; return this; }
			public Builder SetContentTitle(string title) { N.Title = title; return this; }
			public Builder SetContentText(string text) { N.Text = text; return this; }
			public Builder SetTicker(string ticker) { N.Ticker = ticker; return this; }
			public Builder SetAutoCancel(bool autoCancel) { N.AutoCancel = autoCancel; return this; }
			public Builder SetOngoing(bool ongoing) { N.Ongoing = ongoing; return this; }
			public Builder SetContentIntent(PendingIntent intent) { N.ContentIntent = intent; return this; }
			public Builder SetProgress(int max, int progress, bool indeterminate) { N.ProgressMax = max; N.Progress = progress; N.Indeterminate = indeterminate; return this; }
			public Notification Build() => N.Copy();
		}

		internal Notification Copy() => (Notification)MemberwiseClone();

		public override string ToString()
		{
			var s = $"\"{Title}\" {Text}";
			if (ProgressMax > 0 || Indeterminate)
				s += Indeterminate ? " [progress ...]" : $" [progress {Progress}/{ProgressMax}]";
			return s;
		}
	}

	/// <summary>Keeps the notifications posted (newest last); the device lists them and opens one.</summary>
	public sealed class NotificationManager : Java.Lang.Object
	{
		internal static readonly NotificationManager Instance = new NotificationManager();
		internal readonly List<(string tag, int id, Notification n)> Posted = new();

		public void Notify(int id, Notification notification) => Notify(null, id, notification);

		public void Notify(string tag, int id, Notification notification)
		{
			lock (Posted)
			{
				Posted.RemoveAll(p => p.tag == tag && p.id == id);
				Posted.Add((tag, id, notification.Copy()));
			}
		}

		public void Cancel(int id) => Cancel(null, id);

		public void Cancel(string tag, int id)
		{
			lock (Posted)
				Posted.RemoveAll(p => p.tag == tag && p.id == id);
		}

		public void CancelAll()
		{
			lock (Posted)
				Posted.Clear();
		}

		/// <summary>The user taps notification N: its content intent is sent, and it goes when it auto-cancels.</summary>
		internal string Open(int index)
		{
			(string tag, int id, Notification n) p;
			lock (Posted)
			{
				if (index < 0 || index >= Posted.Count)
					return "no notification " + index;
				p = Posted[index];
				if (p.n.AutoCancel)
					Posted.Remove(p);
			}
			if (p.n.ContentIntent == null)
				return "notification " + index + " has no content intent";
			try { p.n.ContentIntent.Send(); }
			catch (PendingIntent.CanceledException) { return "its intent was cancelled"; }
			return null;
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}
