// Stand-in for Android.OS: the main looper (the one UI thread, with a SynchronizationContext so that await
// continuations of UI code come back to it), Handler, Bundle, Build, Environment and SystemClock.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Android.OS
{
	/// <summary>
	/// A message loop on its own thread. Work is run in order of due time; Post from any thread. The UI thread of the
	/// app is the one main looper.
	/// </summary>
	public sealed class Looper : Java.Lang.Object
	{
		static Looper main;
		static readonly Stopwatch clock = Stopwatch.StartNew();

		readonly object gate = new object();
		readonly List<(long due, long seq, Action action, object token)> queue = new List<(long, long, Action, object)>();
		long seq;
		bool running, quit;
		readonly Thread thread;

		Looper(string name)
		{
			thread = new Thread(Loop) { IsBackground = true, Name = name };
			thread.Start();
		}

		public static Looper MainLooper => main;

		public static Looper MyLooper() => main != null && Thread.CurrentThread == main.thread ? main : null;

		public Thread Thread => thread;

		internal static long Now => clock.ElapsedMilliseconds;

		internal bool IsCurrentThread => Thread.CurrentThread == thread;

		/// <summary>When the looper last ran something (elapsed-realtime ms).</summary>
		internal long LastActivity { get; private set; }

		/// <summary>Starts a new main looper (the previous one, if any, is quit).</summary>
		internal static Looper PrepareMainLooper()
		{
			main?.Quit();
			main = new Looper("main");
			return main;
		}

		internal void Quit()
		{
			lock (gate)
			{
				quit = true;
				queue.Clear();
				Monitor.PulseAll(gate);
			}
		}

		internal void Post(Action action, long delayMillis = 0, object token = null)
		{
			lock (gate)
			{
				if (quit)
					return;
				queue.Add((Now + Math.Max(0, delayMillis), seq++, action, token));
				Monitor.PulseAll(gate);
			}
		}

		internal void RemoveCallbacks(object token)
		{
			lock (gate)
				queue.RemoveAll(q => q.token != null && ReferenceEquals(q.token, token));
		}

		/// <summary>Runs the action on this looper and waits for it (at most timeoutMillis); rethrows what it threw.</summary>
		internal void Send(Action action, int timeoutMillis = Timeout.Infinite)
		{
			if (IsCurrentThread)
			{
				action();
				return;
			}
			Exception error = null;
			using var done = new ManualResetEventSlim();
			Post(() =>
			{
				try { action(); }
				catch (Exception e) { error = e; }
				finally { done.Set(); }
			});
			var limit = Now + (timeoutMillis < 0 ? long.MaxValue / 2 : timeoutMillis);
			while (!done.Wait(100))
			{
				lock (gate)
					if (quit)
						throw new InvalidOperationException("the main looper has quit");
				if (Now > limit)
					throw new TimeoutException("the app is not responding: its UI thread has been busy for " + timeoutMillis / 1000 + " s");
			}
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
		}

		/// <summary>Waits until nothing is due and nothing runs (work posted for later does not count).</summary>
		internal bool WaitIdle(int timeoutMillis)
		{
			var limit = Now + timeoutMillis;
			lock (gate)
			{
				while (!quit && (running || queue.Any(q => q.due <= Now)))
				{
					var left = limit - Now;
					if (left <= 0)
						return false;
					Monitor.Wait(gate, (int)Math.Min(left, 20));
				}
				return true;
			}
		}

		void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
			while (true)
			{
				Action next;
				lock (gate)
				{
					while (true)
					{
						if (quit)
							return;
						if (queue.Count > 0)
						{
							var first = queue.OrderBy(q => q.due).ThenBy(q => q.seq).First();
							var wait = first.due - Now;
							if (wait <= 0)
							{
								queue.Remove(first);
								next = first.action;
								running = true;
								break;
							}
							Monitor.Wait(gate, (int)Math.Min(wait, 1000));
						}
						else
							Monitor.Wait(gate);
					}
				}
				try { next(); }
				catch (Exception e) { Android.App.ActivityThread.ReportUncaught(e); }
				finally
				{
					lock (gate)
					{
						LastActivity = Now;
						running = false;
						Monitor.PulseAll(gate);
					}
				}
			}
		}
	}

	internal sealed class LooperSynchronizationContext : SynchronizationContext
	{
		readonly Looper looper;

		public LooperSynchronizationContext(Looper looper) { this.looper = looper; }

		public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

		public override void Send(SendOrPostCallback d, object state) => looper.Send(() => d(state));

		public override SynchronizationContext CreateCopy() => this;
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;

		/// <summary>
		/// On a thread with no looper this falls back to the main looper, where Android's Handler()
		/// throws.
		/// </summary>
		public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }

		public Handler(Looper looper) { this.looper = looper; }

		public bool Post(Action action)
		{
			// This always returns true, even after the looper has quit and dropped the action,
			// where Android returns false.
			looper.Post(action, 0, action);
			return true;
		}

		public bool PostDelayed(Action action, long delayMillis)
		{
			looper.Post(action, delayMillis, action);
			return true;
		}

		public void RemoveCallbacks(Action action) => looper.RemoveCallbacks(action);
	}

	public static class SystemClock
	{
		public static long ElapsedRealtime() => Looper.Now;
		public static long UptimeMillis() => Looper.Now;
	}

	public enum BuildVersionCodes
	{
		Base = 1, Donut = 4, Eclair = 5, Froyo = 8, Gingerbread = 9, Honeycomb = 11, HoneycombMr1 = 12, HoneycombMr2 = 13,
		GingerbreadMr1 = 10, IceCreamSandwich = 14, JellyBean = 16, Kitkat = 19, Lollipop = 21, M = 23, N = 24,
	}

	/// <summary>What the stand-in device reports about itself.</summary>
	public static class Build
	{
		public static string Manufacturer => "Stand-in";
		public static string Model => "Stand-in Device";
		public static string CpuAbi => "x86_64";

		public static class VERSION
		{
			public static string Release => "6.0";
			public static BuildVersionCodes SdkInt => BuildVersionCodes.M;
		}
	}

	public static class Environment
	{
		/// <summary>The device's external storage: a folder under the device's home.</summary>
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Android.App.ActivityThread.ExternalStorage);
	}

	/// <summary>Key-value extras. Values are kept as given (arrays copied), as a parcel would carry them within one process.</summary>
	public sealed class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

		public Bundle() { }

		public Bundle(Bundle other)
		{
			if (other != null)
				foreach (var kv in other.Map)
					Map[kv.Key] = kv.Value;
		}

		public bool IsEmpty => Map.Count == 0;
		public int Size() => Map.Count;
		public ICollection<string> KeySet() => Map.Keys.ToList();
		public bool ContainsKey(string key) => Map.ContainsKey(key);
		public void Remove(string key) => Map.Remove(key);
		public void Clear() => Map.Clear();
		public object Get(string key) => Map.TryGetValue(key, out var v) ? v : null;

		T Value<T>(string key, T defaultValue)
		{
			if (key != null && Map.TryGetValue(key, out var v) && v is T t)
				return t;
			return defaultValue;
		}

		static T[] Copy<T>(T[] value) => value == null ? null : (T[])value.Clone();

		public void PutBoolean(string key, bool value) => Map[key] = value;
		public void PutInt(string key, int value) => Map[key] = value;
		public void PutLong(string key, long value) => Map[key] = value;
		public void PutDouble(string key, double value) => Map[key] = value;
		public void PutFloat(string key, float value) => Map[key] = value;
		public void PutString(string key, string value) => Map[key] = value;
		public void PutByteArray(string key, byte[] value) => Map[key] = Copy(value);
		public void PutIntArray(string key, int[] value) => Map[key] = Copy(value);
		public void PutLongArray(string key, long[] value) => Map[key] = Copy(value);
		public void PutStringArray(string key, string[] value) => Map[key] = Copy(value);
		public void PutBundle(string key, Bundle value) => Map[key] = value;
		public void PutAll(Bundle other)
		{
			foreach (var kv in other.Map)
				Map[kv.Key] = kv.Value;
		}

		public bool GetBoolean(string key) => Value(key, false);
		public bool GetBoolean(string key, bool defaultValue) => Value(key, defaultValue);
		public int GetInt(string key) => Value(key, 0);
		public int GetInt(string key, int defaultValue) => Value(key, defaultValue);
		public long GetLong(string key) => Value(key, 0L);
		public long GetLong(string key, long defaultValue) => Value(key, defaultValue);
		public double GetDouble(string key) => Value(key, 0d);
		public double GetDouble(string key, double defaultValue) => Value(key, defaultValue);
		public float GetFloat(string key) => Value(key, 0f);
		public string GetString(string key) => Value<string>(key, null);
		public string GetString(string key, string defaultValue) => Value<string>(key, null) ?? defaultValue;
		public byte[] GetByteArray(string key) => Value<byte[]>(key, null);
		public int[] GetIntArray(string key) => Value<int[]>(key, null);
		public long[] GetLongArray(string key) => Value<long[]>(key, null);
		public string[] GetStringArray(string key) => Value<string[]>(key, null);
		public Bundle GetBundle(string key) => Value<Bundle>(key, null);

		public override string ToString() =>
			"{" + string.Join(", ", Map.Select(kv => kv.Key + "=" + Show(kv.Value))) + "}";

		internal static string Show(object v) => v switch
		{
			null => "null",
			byte[] b => $"byte[{b.Length}]",
			string s => s,
			System.Collections.IEnumerable e => "[" + string.Join(",", e.Cast<object>()) + "]",
			_ => v.ToString(),
		};
	}
}
