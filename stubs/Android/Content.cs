// Stand-in for Android.Content and Android.Content.PM: Context (every call goes to the stand-in's ActivityThread, which
// starts activities and services, delivers broadcasts and hands out system services), Intent, IntentFilter,
// BroadcastReceiver, shared preferences kept as XML files in the device's data folder, and the package manager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string LayoutInflaterService = "layout_inflater";
		public const string NotificationService = "notification";
		public const string AlarmService = "alarm";
		public const string InputMethodService = "input_method";
		public const string TelephonyService = "phone";
		public const string ConnectivityService = "connectivity";
		public const string WindowService = "window";

		protected Context() { }

		protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

		public virtual Context ApplicationContext => ActivityThread.App;
		public virtual string PackageName => ActivityThread.Package.Name;
		public virtual PackageManager PackageManager => PackageManager.Instance;
		public virtual Resources Resources => ActivityThread.Resources;
		public virtual ContentResolver ContentResolver => ContentResolver.Instance;
		public virtual Java.IO.File FilesDir => new Java.IO.File(ActivityThread.DataDirectory("files"));
		public virtual Java.IO.File CacheDir => new Java.IO.File(ActivityThread.DataDirectory("cache"));

		public string GetString(int resId) => Resources.GetString(resId);
		public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
		public Java.Lang.ICharSequence GetText(int resId) => Resources.GetText(resId);

		public virtual Java.Lang.Object GetSystemService(string name) => ActivityThread.GetSystemService(this, name);

		public virtual void StartActivity(Intent intent) => ActivityThread.StartActivity(this, intent, -1);
		public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));

		public virtual ComponentName StartService(Intent service) => ActivityThread.StartService(this, service);
		public virtual bool StopService(Intent service) => ActivityThread.StopService(service);

		public virtual void SendBroadcast(Intent intent) => ActivityThread.SendBroadcast(this, intent);
		public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => ActivityThread.Broadcasts.Register(receiver, filter);
		public virtual void UnregisterReceiver(BroadcastReceiver receiver) => ActivityThread.Broadcasts.Unregister(receiver);

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

		/// <summary>
		/// Always Granted in this stub; Android returns Denied for a dangerous permission the user
		/// has not granted.
		/// </summary>
		public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;
	}

	public class ContextWrapper : Context
	{
		Context baseContext;

		public ContextWrapper() { }
		public ContextWrapper(Context context) { baseContext = context; }
		protected ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

		public Context BaseContext => baseContext ?? this;

		internal void AttachBaseContext(Context context) => baseContext = context;
	}

	public sealed class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver();
	}

	public sealed class ComponentName : Java.Lang.Object
	{
		internal ComponentName(string package, Type type) { PackageName = package; Type = type; }
		public string PackageName { get; }
		public string ClassName => Type?.FullName;
		internal Type Type { get; }
	}

	public enum FileCreationMode { Private = 0, Append = 32768 }

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		ClearTop = 0x04000000,
		ReorderToFront = 0x00020000,
		ClearTask = 0x00008000,
	}

	public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public interface IDialogInterface : Android.Runtime.IJavaObject
	{
		void Cancel();
		void Dismiss();
	}

	/// <summary>What to do and to whom: an explicit component (a class of the app), or an action with data for whoever handles it.</summary>
	public class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionDelete = "android.intent.action.DELETE";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";

		Bundle extras;
		readonly List<string> categories = new List<string>();

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context packageContext, Type type) { Component = type; }
		public Intent(Intent o)
		{
			Action = o.Action;
			Data = o.Data;
			Type = o.Type;
			Flags = o.Flags;
			Component = o.Component;
			categories.AddRange(o.categories);
			if (o.extras != null)
				extras = new Bundle(o.extras);
		}

		internal Type Component { get; set; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string DataString => Data?.ToString();
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public ICollection<string> Categories => categories;

		/// <summary>A copy of the extras, null when there are none (as in Android).</summary>
		public Bundle Extras => extras == null ? null : new Bundle(extras);

		Bundle Put => extras ??= new Bundle();

		public Intent SetAction(string action) { Action = action; return this; }
		public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
		public Intent SetType(string type) { Type = type; Data = null; return this; }
		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent AddCategory(string category) { categories.Add(category); return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent SetClass(Context packageContext, Type type) { Component = type; return this; }
		public Intent SetPackage(string packageName) { Package = packageName; return this; }
		public string Package { get; private set; }

		public Intent PutExtra(string name, string value) { Put.PutString(name, value); return this; }
		public Intent PutExtra(string name, bool value) { Put.PutBoolean(name, value); return this; }
		public Intent PutExtra(string name, int value) { Put.PutInt(name, value); return this; }
		public Intent PutExtra(string name, long value) { Put.PutLong(name, value); return this; }
		public Intent PutExtra(string name, double value) { Put.PutDouble(name, value); return this; }
		public Intent PutExtra(string name, float value) { Put.PutFloat(name, value); return this; }
		public Intent PutExtra(string name, byte[] value) { Put.PutByteArray(name, value); return this; }
		public Intent PutExtra(string name, int[] value) { Put.PutIntArray(name, value); return this; }
		public Intent PutExtra(string name, long[] value) { Put.PutLongArray(name, value); return this; }
		public Intent PutExtra(string name, string[] value) { Put.PutStringArray(name, value); return this; }
		public Intent PutExtra(string name, Bundle value) { Put.PutBundle(name, value); return this; }
		public Intent PutExtras(Bundle extras) { Put.PutAll(extras); return this; }
		public Intent ReplaceExtras(Bundle extras) { this.extras = extras == null ? null : new Bundle(extras); return this; }
		public void RemoveExtra(string name) => extras?.Remove(name);

		public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);
		public string GetStringExtra(string name) => extras?.GetString(name);
		public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
		public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);
		public long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong(name, defaultValue);
		public double GetDoubleExtra(string name, double defaultValue) => extras == null ? defaultValue : extras.GetDouble(name, defaultValue);
		public float GetFloatExtra(string name, float defaultValue) => extras == null ? defaultValue : extras.Get(name) is float f ? f : defaultValue;
		public byte[] GetByteArrayExtra(string name) => extras?.GetByteArray(name);
		public int[] GetIntArrayExtra(string name) => extras?.GetIntArray(name);
		public long[] GetLongArrayExtra(string name) => extras?.GetLongArray(name);
		public string[] GetStringArrayExtra(string name) => extras?.GetStringArray(name);
		public Bundle GetBundleExtra(string name) => extras?.GetBundle(name);

		public override string ToString()
		{
			var parts = new List<string>();
			if (Action != null) parts.Add("action=" + Action);
			if (Component != null) parts.Add("component=" + Component.Name);
			if (Data != null) parts.Add("data=" + Data);
			if (Type != null) parts.Add("type=" + Type);
			if (categories.Count > 0) parts.Add("categories=" + string.Join(",", categories));
			if (Flags != 0) parts.Add("flags=" + Flags);
			if (extras != null && !extras.IsEmpty) parts.Add("extras=" + extras);
			return "Intent { " + string.Join(" ", parts) + " }";
		}
	}

	public class IntentFilter : Java.Lang.Object
	{
		public const int SystemHighPriority = 1000;
		public const int SystemLowPriority = -1000;

		internal readonly List<string> Actions = new List<string>();

		public IntentFilter() { }
		public IntentFilter(string action) { Actions.Add(action); }

		public void AddAction(string action) => Actions.Add(action);
		public bool HasAction(string action) => Actions.Contains(action);
		public int CountActions() => Actions.Count;
		public int Priority { get; set; }
	}

	public enum IntentFilterPriority { LowPriority = -1000, HighPriority = 1000 }

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		protected BroadcastReceiver() { }
		protected BroadcastReceiver(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

		public abstract void OnReceive(Context context, Intent intent);
	}

	/// <summary>Receivers registered at run time, one registry per broadcaster (the context's, and each LocalBroadcastManager's).</summary>
	internal sealed class ReceiverRegistry
	{
		readonly List<(BroadcastReceiver receiver, IntentFilter filter)> entries = new();

		public Intent Register(BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (entries)
				entries.Add((receiver, filter));
			// Always null in this stub, since it keeps no sticky broadcasts; Android returns the
			// current sticky intent that matches the filter.
			return null;
		}

		public void Unregister(BroadcastReceiver receiver)
		{
			lock (entries)
			{
				if (entries.RemoveAll(e => ReferenceEquals(e.receiver, receiver)) == 0)
					throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
			}
		}

		public List<BroadcastReceiver> Matching(Intent intent)
		{
			// Only the action is matched here; Android also checks the filter's categories and
			// data, which this stub's IntentFilter does not keep.
			lock (entries)
				return entries.Where(e => intent.Action != null && e.filter.HasAction(intent.Action))
					.OrderByDescending(e => e.filter.Priority).Select(e => e.receiver).Distinct().ToList();
		}

		/// <summary>Each matching receiver gets the intent on the UI thread, after the sender's current work (as Android posts it).</summary>
		public bool Send(Context context, Intent intent)
		{
			var receivers = Matching(intent);
			foreach (var r in receivers)
			{
				var copy = new Intent(intent);
				ActivityThread.Post(() => r.OnReceive(context.ApplicationContext ?? context, copy));
			}
			return receivers.Count > 0;
		}
	}

	public interface ISharedPreferences : Android.Runtime.IJavaObject
	{
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
		IDictionary<string, object> All { get; }
		bool GetBoolean(string key, bool defValue);
		float GetFloat(string key, float defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		string GetString(string key, string defValue);
		ICollection<string> GetStringSet(string key, ICollection<string> defValues);
	}

	public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
	{
		void Apply();
		ISharedPreferencesEditor Clear();
		bool Commit();
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
		ISharedPreferencesEditor Remove(string key);
	}

	/// <summary>A preferences file: DATA/shared_prefs/NAME.xml in Android's own format, read once and written on commit.</summary>
	internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> open = new();
		readonly string path;
		readonly Dictionary<string, object> map = new();

		internal static SharedPreferences Open(string name)
		{
			lock (open)
			{
				var path = Path.Combine(ActivityThread.DataDirectory("shared_prefs"), name + ".xml");
				if (!open.TryGetValue(path, out var p))
					open[path] = p = new SharedPreferences(path);
				return p;
			}
		}

		internal static void CloseAll()
		{
			lock (open)
				open.Clear();
		}

		SharedPreferences(string path)
		{
			this.path = path;
			if (!File.Exists(path))
				return;
			foreach (var e in XDocument.Load(path).Root.Elements())
			{
				var key = (string)e.Attribute("name");
				var value = (string)e.Attribute("value");
				object v = e.Name.LocalName switch
				{
					"string" => e.Value,
					"boolean" => value == "true",
					"int" => int.Parse(value, CultureInfo.InvariantCulture),
					"long" => long.Parse(value, CultureInfo.InvariantCulture),
					"float" => float.Parse(value, CultureInfo.InvariantCulture),
					"set" => e.Elements("string").Select(s => s.Value).ToList(),
					_ => null,
				};
				if (key != null && v != null)
					map[key] = v;
			}
		}

		T Get<T>(string key, T defValue)
		{
			lock (map)
				return map.TryGetValue(key, out var v) && v is T t ? t : defValue;
		}

		public bool Contains(string key) { lock (map) return map.ContainsKey(key); }
		public IDictionary<string, object> All { get { lock (map) return new Dictionary<string, object>(map); } }
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public float GetFloat(string key, float defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public long GetLong(string key, long defValue) => Get(key, defValue);
		public string GetString(string key, string defValue) => Get(key, defValue);
		public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get<List<string>>(key, null) ?? defValues;
		public ISharedPreferencesEditor Edit() => new Editor(this);

		internal event Action<string> Changed;

		void Save()
		{
			XElement root;
			lock (map)
				root = new XElement("map", map.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Value switch
				{
					string s => new XElement("string", new XAttribute("name", kv.Key), s),
					bool b => new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")),
					List<string> set => new XElement("set", new XAttribute("name", kv.Key), set.Select(s => new XElement("string", s))),
					IFormattable f => new XElement(kv.Value is int ? "int" : kv.Value is long ? "long" : "float",
						new XAttribute("name", kv.Key), new XAttribute("value", f.ToString(null, CultureInfo.InvariantCulture))),
					_ => null,
				}));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			lock (open)
				new XDocument(root).Save(path);
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences prefs;
			readonly Dictionary<string, object> changes = new();
			bool clear;

			public Editor(SharedPreferences prefs) { this.prefs = prefs; }

			ISharedPreferencesEditor Set(string key, object value)
			{
				changes[key] = value;
				return this;
			}

			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Set(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Set(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Set(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Set(key, value);
			public ISharedPreferencesEditor PutString(string key, string value) => Set(key, value);
			public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Set(key, values?.ToList());
			public ISharedPreferencesEditor Remove(string key) => Set(key, null);
			public ISharedPreferencesEditor Clear() { clear = true; return this; }

			public bool Commit()
			{
				lock (prefs.map)
				{
					if (clear)
						prefs.map.Clear();
					foreach (var kv in changes)
						if (kv.Value == null)
							prefs.map.Remove(kv.Key);
						else
							prefs.map[kv.Key] = kv.Value;
				}
				prefs.Save();
				foreach (var key in changes.Keys)
					prefs.Changed?.Invoke(key);
				return true;
			}

			/// <summary>
			/// Synchronous in this stub; Android's Apply updates memory at once and writes the file
			/// in the background, while Commit writes before returning.
			/// </summary>
			public void Apply() => Commit();
		}
	}
}

namespace Android.Content.PM
{
	public enum Permission { Granted = 0, Denied = -1 }

	[Flags]
	public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400, Locale = 0x4 }

	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

	[Flags]
	public enum PackageInfoFlags { Activities = 1 }

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; internal set; }
		public int VersionCode { get; internal set; }
		public string VersionName { get; internal set; }
	}

	/// <summary>Knows one installed package: the app's own (package, versionCode, versionName from its AndroidManifest.xml).</summary>
	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager();

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			var p = ActivityThread.Package;
			// Only the app's own package is known here; Android also finds other installed
			// packages, which in this stub throw NameNotFoundException.
			if (packageName != p.Name)
				throw new NameNotFoundException(packageName);
			return new PackageInfo { PackageName = p.Name, VersionCode = p.VersionCode, VersionName = p.VersionName };
		}

		public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);

		public class NameNotFoundException : Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}
	}
}
