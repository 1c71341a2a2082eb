// Stand-in for the Android device: it installs and starts the app (its [Application] class, then its MainLauncher
// activity), shows what is on screen as text, and does what a user does (tap, type, pick a list item or a menu item,
// back, open a notification, receive a push message, follow a link). Used by the console program and by tests.
using System;
using System.Collections.Generic;
using DiagnosticListener = System.Diagnostics.DiagnosticListener;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Device
{
	public sealed class Phone
	{
		int errorsShown;
		int intentsShown;
		readonly List<string> toastsShown = new List<string>();

		/// <summary>The text of every toast and snackbar shown so far (a screen shows each one once, as it appears).</summary>
		public IReadOnlyList<string> ToastsShown => toastsShown;

		Phone() { }

		/// <summary>The device's folder: data/ (the app's data: Documents = its Personal folder, shared_prefs, files)
		/// and sdcard/ (external storage).</summary>
		public string Home => ActivityThread.Home;

		/// <summary>Starts the app on a device whose data live in home; app defaults to GUIAndroid.dll next to the device.</summary>
		public static Phone Start(string home, Assembly app = null)
		{
			app ??= Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "GUIAndroid.dll"));
			var phone = new Phone { poolBusyBefore = BusyPoolThreads() };
			Requests.Watch();
			ActivityThread.Start(app, home);
			phone.Settle(5000);
			return phone;
		}

		/// <summary>The activity on top, null when the app shows none.</summary>
		public Activity CurrentActivity => ActivityThread.Top;

		/// <summary>Whether the activity on top has reached OnResume (and not paused since).</summary>
		public bool Resumed => ActivityThread.Top?.State == Activity.LifeState.Resumed;

		/// <summary>Runs one command line (see Help) and returns what the device shows afterwards.</summary>
		public string Run(string line)
		{
			var args = Split(line);
			if (args.Count == 0)
				return "";
			var cmd = args[0].ToLowerInvariant();
			var output = new StringBuilder();
			poolBusyBefore = BusyPoolThreads();
			string result;
			try
			{
				result = cmd switch
				{
					"screen" => null,
					"tap" => Need(args, 2) ?? OnUi(() => Tap(args[1])),
					"type" => Need(args, 3) ?? OnUi(() => Type(args[1], string.Join(" ", args.Skip(2)))),
					"item" => Need(args, 3) ?? OnUi(() => Item(args[1], args[2])),
					"menu" => Need(args, 2) ?? OnUi(() => Menu(args[1])),
					"back" => OnUi(() => { ActivityThread.Back(); return null; }),
					"wait" => Need(args, 2) ?? Wait(args[1]),
					"notes" => Notes(),
					"open" => Need(args, 2) ?? OnUi(() => NotificationManagerOpen(args[1])),
					"alarm" => Need(args, 2) ?? OnUi(() => Alarm(args[1])),
					"push" => Push(args.Skip(1)),
					"link" => Need(args, 2) ?? OnUi(() => Link(args[1])),
					"help" => Help,
					_ => "unknown command: " + cmd + "\n" + Help,
				};
			}
			catch (Exception e)
			{
				result = "!! device: " + e.Message;
			}
			if (cmd != "screen" && cmd != "notes" && cmd != "help")
				Settle(3000);
			if (result != null)
				output.AppendLine(result.TrimEnd());
			if (cmd != "notes" && cmd != "help")
				output.Append(Screen());
			return output.ToString();
		}

		public const string Help =
			"commands: screen | tap ID|\"text\" | type ID|\"label\" text | item ID|\"label\" N[.M] |\n" +
			"          menu ID|\"title\" | back | wait MS | notes | open N | alarm N | push key=value... | link URL | quit";

		static string Need(List<string> args, int n) => args.Count < n ? "missing argument\n" + Help : null;

		static List<string> Split(string line)
		{
			var parts = new List<string>();
			var sb = new StringBuilder();
			bool quoted = false, any = false;
			foreach (var c in line.Trim())
			{
				if (c == '"')
				{
					quoted = !quoted;
					any = true;
					sb.Append(c);
				}
				else if (char.IsWhiteSpace(c) && !quoted)
				{
					if (any)
						parts.Add(sb.ToString());
					sb.Clear();
					any = false;
				}
				else
				{
					sb.Append(c);
					any = true;
				}
			}
			if (any)
				parts.Add(sb.ToString());
			return parts;
		}

		static bool IsQuoted(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"';
		static string Unquote(string s) => IsQuoted(s) ? s.Substring(1, s.Length - 2) : s.Replace("\"", "");

		const int AnrMillis = 20000;

		sealed class DeviceException : Exception
		{
			public DeviceException(string message) : base(message) { }
		}

		static string OnUi(Func<string> f)
		{
			var main = ActivityThread.Main ?? throw new DeviceException("the app is not running");
			string r = null;
			main.Send(() =>
			{
				// What the app's handlers throw is the app's uncaught exception, as on a device.
				try { r = f(); }
				catch (Exception e) when (!(e is DeviceException)) { ActivityThread.ReportUncaught(e); }
			}, AnrMillis);
			return r;
		}

		/// <summary>Lets the app finish what it is doing: the UI thread idle, no intent service busy, no HTTP request of
		/// the app under way, no work waiting for the thread pool or run there since the command, nothing run or
		/// answered for a moment.</summary>
		public void Settle(int maxMillis)
		{
			var main = ActivityThread.Main;
			if (main == null)
				return;
			var limit = System.Environment.TickCount64 + maxMillis;
			while (System.Environment.TickCount64 < limit)
			{
				main.WaitIdle((int)Math.Max(1, limit - System.Environment.TickCount64));
				if (ActivityThread.BusyWorkers == 0 && Requests.UnderWay == 0
					&& BusyPoolThreads() <= poolBusyBefore && ThreadPool.PendingWorkItemCount == 0
					&& SystemClock.ElapsedRealtime() - Math.Max(main.LastActivity, Requests.LastEnded) >= 250)
					return;
				Thread.Sleep(25);
			}
		}

		/// <summary>The thread pool's threads at work before the last command (the app's work handed to the pool since,
		/// such as its database reads, is awaited by the screen).</summary>
		int poolBusyBefore;

		/// <summary>The thread pool's threads at work other than the caller.</summary>
		static int BusyPoolThreads()
		{
			ThreadPool.GetMaxThreads(out int max, out _);
			ThreadPool.GetAvailableThreads(out int available, out _);
			return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
		}

		/// <summary>
		/// The HTTP requests under way in this process, as System.Net.Http's diagnostics report each one's start and
		/// stop (a stop also for a failed or cancelled one), so the screen is read once the replies have come.
		/// </summary>
		sealed class Requests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
		{
			static int underWay;
			static long lastEnded;
			static IDisposable watch;

			/// <summary>Starts watching (before the app starts, so that no request's start is missed).</summary>
			public static void Watch() => watch ??= DiagnosticListener.AllListeners.Subscribe(new Requests());

			public static int UnderWay => Volatile.Read(ref underWay);
			public static long LastEnded => Interlocked.Read(ref lastEnded);

			public void OnNext(DiagnosticListener listener)
			{
				if (listener.Name == "HttpHandlerDiagnosticListener")
					listener.Subscribe(this, name => true);
			}

			public void OnNext(KeyValuePair<string, object> e)
			{
				if (e.Key == "System.Net.Http.HttpRequestOut.Start")
					Interlocked.Increment(ref underWay);
				else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
				{
					Interlocked.Exchange(ref lastEnded, SystemClock.ElapsedRealtime());
					Interlocked.Decrement(ref underWay);
				}
			}

			public void OnCompleted() { }
			public void OnError(Exception error) { }
		}

		/// <summary>Waits until the screen shows the text (or the time is up); true when it does.</summary>
		public bool WaitForText(string text, int timeoutMillis)
		{
			var limit = System.Environment.TickCount64 + timeoutMillis;
			while (true)
			{
				if (Screen().Contains(text))
					return true;
				if (System.Environment.TickCount64 >= limit)
					return false;
				Thread.Sleep(50);
				Settle(500);
			}
		}

		string Wait(string ms)
		{
			if (!int.TryParse(ms, out var millis) || millis < 0)
				return "wait needs milliseconds";
			Thread.Sleep(millis);
			return null;
		}

		// ---- finding views ----

		/// <summary>What takes touches now: the top dialog when one is open, else the activity and the toasts' views.</summary>
		static IEnumerable<View> Roots()
		{
			var dialog = ActivityThread.ShownDialogs.LastOrDefault();
			if (dialog != null)
				return new View[] { dialog.Content };
			var roots = new List<View>();
			var top = ActivityThread.Top;
			if (top != null)
				roots.Add(top.DecorView);
			lock (ActivityThread.Toasts)
				roots.AddRange(ActivityThread.Toasts.Where(t => t.View != null).Select(t => t.View));
			return roots;
		}

		/// <summary>Every view that is shown, in screen order, with its item position within an adapter view (if any).</summary>
		static IEnumerable<View> Shown(View v)
		{
			if (v.Visibility != ViewStates.Visible)
				yield break;
			yield return v;
			if (v is ViewGroup g)
				foreach (var c in g.ShownChildren.ToList())
					foreach (var d in Shown(c))
						yield return d;
		}

		internal static string IdName(int id)
		{
			if (id == View.NoId || id == 0)
				return null;
			var n = ResourceTable.NameOf(id);
			return n != null && n.Value.type == "id" ? n.Value.name : null;
		}

		static bool IdMatches(View v, string name)
		{
			var n = IdName(v.Id);
			return n != null && (n == name || n == "android:" + name);
		}

		static View Find(string target)
		{
			var views = Roots().SelectMany(Shown).ToList();
			if (IsQuoted(target))
			{
				var text = Unquote(target);
				return views.FirstOrDefault(v => v.ShownText?.Trim() == text)
					?? views.FirstOrDefault(v => v.ShownText != null && v.ShownText.Contains(text, StringComparison.OrdinalIgnoreCase));
			}
			return views.FirstOrDefault(v => IdMatches(v, target));
		}

		// ---- commands ----

		string Tap(string target)
		{
			var view = Find(target);
			if (view == null)
				return "no view " + target + " on screen";
			if (view.PerformClick())
				return null;
			if (!view.Enabled)
				return Describe(view) + " is disabled";
			for (View child = view, parent = view.Parent as View; parent != null; child = parent, parent = parent.Parent as View)
			{
				if (parent is AdapterView list)
					return list.TapItem(((ViewGroup)list).IndexOfChild(child)) ? null : "nothing happened";
				if (parent is RecyclerView recycler)
					return recycler.TapItem(recycler.IndexOfChild(child)) ? null : "nothing happened";
				if (parent.PerformClick())
					return null;
			}
			return "nothing happened";
		}

		string Type(string target, string text)
		{
			var view = Find(target);
			text = Unquote(text);
			if (IsQuoted(target) && view != null && !(view is EditText) && !(view is NumberPicker))
			{
				// A field without an id is found by its label or hint: the first edit field shown after it.
				var views = Roots().SelectMany(Shown).ToList();
				view = views.Skip(views.IndexOf(view) + 1).OfType<EditText>().FirstOrDefault() ?? view;
			}
			switch (view)
			{
				case null:
					return "no view " + target + " on screen";
				case NumberPicker picker:
					var index = picker.DisplayedValues == null ? -1 : Array.IndexOf(picker.DisplayedValues, text);
					if (index >= 0)
						picker.UserSet(picker.MinValue + index);
					else if (int.TryParse(text, out var value))
						picker.UserSet(value);
					else
						return "no value " + text + " in " + Describe(view);
					return null;
				case EditText edit:
					if (!edit.Enabled)
						return Describe(view) + " is disabled";
					edit.RequestFocus();
					edit.Text = text;
					return null;
				default:
					return Describe(view) + " takes no text";
			}
		}

		string Item(string target, string position)
		{
			var view = Find(target);
			var parts = position.Split('.');
			if (!int.TryParse(parts[0], out var n) || (parts.Length > 1 && !int.TryParse(parts[1], out _)))
				return "item needs a position N or N.M";
			if (IsQuoted(target) && view != null && !(view is AdapterView) && !(view is RecyclerView))
			{
				// A list without an id is found by its label or hint: the first list or spinner shown after it.
				var views = Roots().SelectMany(Shown).ToList();
				view = views.Skip(views.IndexOf(view) + 1).FirstOrDefault(v => v is AdapterView || v is RecyclerView) ?? view;
			}
			switch (view)
			{
				case null:
					return "no view " + target + " on screen";
				case ExpandableListView expandable:
					var ok = parts.Length > 1 ? expandable.TapChild(n, int.Parse(parts[1])) : expandable.TapGroup(n);
					return ok ? null : "no item " + position + " in " + Describe(view);
				case AdapterView list:
					return list.TapItem(n) ? null : "no item " + position + " in " + Describe(view);
				case RecyclerView recycler:
					return recycler.TapItem(n) ? null : "no item " + position + " in " + Describe(view);
				case ViewPager pager:
					if (pager.Adapter == null || n >= pager.Adapter.Count)
						return "no page " + n;
					pager.CurrentItem = n;
					return null;
				case NumberPicker picker:
					picker.UserSet(picker.MinValue + n);
					return null;
				default:
					return Describe(view) + " has no items";
			}
		}

		string Menu(string target)
		{
			var activity = ActivityThread.Top;
			if (activity == null)
				return "no activity";
			if (ActivityThread.ShownDialogs.Count > 0)
				return "a dialog is open";
			if (target == "home" || target == "android:home")
			{
				var home = new Android.Views.MenuItem(activity, Android.Resource.Id.Home, 0) { Title = "home" };
				return activity.PerformOptionsItemSelected(home) ? null : "nothing happened";
			}
			var menu = activity.OptionsMenu;
			var item = menu?.Items.FirstOrDefault(i => i.IsVisible && (IsQuoted(target) ? i.Title == Unquote(target) : IdName(i.ItemId) == target));
			if (item == null)
				return "no menu item " + target;
			if (!item.IsEnabled)
				return "menu item " + target + " is disabled";
			if (item.ActionView != null && item.ActionView.PerformClick())
				return null;
			return activity.PerformOptionsItemSelected(item) ? null : "nothing happened";
		}

		string Notes()
		{
			var sb = new StringBuilder();
			var posted = NotificationManager.Instance.Posted;
			lock (posted)
			{
				if (posted.Count == 0)
					sb.AppendLine("no notifications");
				for (int i = 0; i < posted.Count; i++)
					sb.AppendLine($"[{i}] {posted[i].n}");
			}
			var alarms = AlarmManager.Instance.Alarms;
			lock (alarms)
				for (int i = 0; i < alarms.Count; i++)
				{
					var a = alarms[i];
					long now = a.type == AlarmType.Rtc || a.type == AlarmType.RtcWakeup ? DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() : SystemClock.ElapsedRealtime();
					sb.AppendLine($"alarm [{i}] in {(a.at - now) / 1000}s: {a.operation}");
				}
			return sb.ToString();
		}

		/// <summary>The time of alarm N (as notes lists them) comes now: its intent is sent.</summary>
		static string Alarm(string n)
		{
			var alarms = AlarmManager.Instance.Alarms;
			PendingIntent operation;
			lock (alarms)
			{
				if (!int.TryParse(n, out var i) || i < 0 || i >= alarms.Count)
					return "no alarm " + n;
				operation = alarms[i].operation;
				alarms.RemoveAt(i);
			}
			try { operation.Send(); }
			catch (PendingIntent.CanceledException) { return "alarm " + n + " was cancelled"; }
			return null;
		}

		static string NotificationManagerOpen(string n) =>
			int.TryParse(n, out var i) ? NotificationManager.Instance.Open(i) : "open needs a notification number";

		/// <summary>A push message, as Play Services delivers it: the app's GcmListenerService gets the key=value pairs.</summary>
		static string Push(IEnumerable<string> pairs)
		{
			var type = ActivityThread.AppAssembly.GetTypes().FirstOrDefault(t => typeof(Android.Gms.Gcm.GcmListenerService).IsAssignableFrom(t) && !t.IsAbstract);
			if (type == null)
				return "the app has no GcmListenerService";
			var intent = new Intent(ActivityThread.App, type).SetAction(Android.Gms.Gcm.GcmListenerService.ActionReceive);
			var data = new Bundle();
			data.PutString(Android.Gms.Gcm.GcmListenerService.ExtraFrom, "/topics/global");
			foreach (var p in pairs)
			{
				var eq = p.IndexOf('=');
				if (eq <= 0)
					return "push needs key=value pairs";
				data.PutString(p.Substring(0, eq), Unquote(p.Substring(eq + 1)));
			}
			intent.PutExtras(data);
			ActivityThread.App.StartService(intent);
			return null;
		}

		/// <summary>A link handed to the app (as a browser does for a deep link): the activity whose intent filter matches opens.</summary>
		static string Link(string url)
		{
			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(Unquote(url))).AddCategory(Intent.CategoryBrowsable)
				.AddFlags(ActivityFlags.NewTask);
			if (ActivityThread.Resolve(intent) == null)
				return "no activity of the app handles " + url;
			ActivityThread.App.StartActivity(intent);
			return null;
		}

		// ---- the screen ----

		/// <summary>The current activity, its options menu, open dialogs and toasts, as indented view trees.</summary>
		public string Screen()
		{
			if (ActivityThread.Main == null)
				return "(the app is not running)\n";
			string text = null;
			try { ActivityThread.Main.Send(() => text = Render(), AnrMillis); }
			catch (TimeoutException e) { return "!! " + e.Message + "\n"; }
			return text;
		}

		string Render()
		{
			var sb = new StringBuilder();
			List<Exception> errors;
			lock (ActivityThread.Errors)
				errors = ActivityThread.Errors.Skip(errorsShown).ToList();
			errorsShown += errors.Count;
			foreach (var e in errors)
				sb.AppendLine($"!! {e.GetType().Name}: {e.Message}");
			List<Intent> outside;
			lock (ActivityThread.OutsideIntents)
				outside = ActivityThread.OutsideIntents.Skip(intentsShown).ToList();
			intentsShown += outside.Count;
			foreach (var i in outside)
				sb.AppendLine(">> intent for another app: " + i);
			if (ActivityThread.Crashed)
				sb.AppendLine("!! the app has stopped");
			var top = ActivityThread.Top;
			if (top == null)
				sb.AppendLine("== (no activity: the app is closed)");
			else
			{
				sb.Append("== ").Append(top.GetType().Name);
				if (!string.IsNullOrEmpty(top.Title))
					sb.Append(" \"").Append(Escape(top.Title)).Append('"');
				sb.Append($"  [{ActivityThread.Stack.Count(a => !a.IsFinishing)} in back stack]");
				sb.AppendLine(top.Window.Flags.HasFlag(WindowManagerFlags.KeepScreenOn) ? " [screen kept on]" : "");
				foreach (var child in top.DecorView.ShownChildren)
					Tree(sb, child, 1);
				var menu = top.OptionsMenu?.Items.Where(i => i.IsVisible).ToList();
				if (menu != null && menu.Count > 0)
					sb.AppendLine("menu: " + string.Join(" | ", menu.Select(MenuText)));
			}
			foreach (var d in ActivityThread.ShownDialogs)
			{
				sb.AppendLine("-- " + d.GetType().Name + (d.Title != null ? " \"" + Escape(d.Title) + "\"" : ""));
				foreach (var child in d.Content.ShownChildren)
					Tree(sb, child, 1);
			}
			lock (ActivityThread.Toasts)
			{
				foreach (var t in ActivityThread.Toasts.ToList())
				{
					sb.AppendLine("-- toast \"" + Escape(t.Text) + "\"");
					if (t.View != null)
						foreach (var child in ((ViewGroup)t.View).ShownChildren)
							Tree(sb, child, 1);
					if (!t.Seen)
						toastsShown.Add(t.Text);
					t.Seen = true;
				}
				var now = SystemClock.ElapsedRealtime();
				ActivityThread.Toasts.RemoveAll(t => t.View == null || t.Until <= now);
			}
			return sb.ToString();
		}

		static string MenuText(Android.Views.MenuItem i)
		{
			var s = (IdName(i.ItemId) ?? "") + (i.Title != null ? " \"" + Escape(i.Title) + "\"" : "");
			if (!i.IsEnabled)
				s += " [disabled]";
			if (i.ActionView != null)
			{
				var texts = Shown(i.ActionView).Select(v => v.ShownText).Where(t => !string.IsNullOrEmpty(t)).ToList();
				if (texts.Count > 0)
					s += " {" + string.Join(" ", texts.Select(t => "\"" + Escape(t) + "\"")) + "}";
			}
			return s.Trim();
		}

		static readonly HashSet<Type> plainLayouts = new HashSet<Type>
		{
			typeof(LinearLayout), typeof(FrameLayout), typeof(RelativeLayout), typeof(TableLayout), typeof(TableRow),
			typeof(ScrollView), typeof(HorizontalScrollView), typeof(Android.Support.V4.Widget.NestedScrollView),
			typeof(Android.Support.Design.Widget.CoordinatorLayout), typeof(Android.Support.Design.Widget.AppBarLayout),
			typeof(View), typeof(ImageView),
		};

		/// <summary>A view leaves out its line when it says nothing: a plain layout or image with no id, text or tap handler.</summary>
		static bool Silent(View v) => plainLayouts.Contains(v.GetType()) && IdName(v.Id) == null && string.IsNullOrEmpty(v.ShownText) && !v.HasClickHandler;

		static void Tree(StringBuilder sb, View v, int depth, string prefix = null)
		{
			if (v.Visibility != ViewStates.Visible)
				return;
			bool silent = prefix == null && Silent(v);
			if (!silent)
			{
				sb.Append(' ', depth * 2);
				if (prefix != null)
					sb.Append(prefix).Append(' ');
				sb.AppendLine(Describe(v));
			}
			int inner = silent ? depth : depth + 1;
			switch (v)
			{
				case ExpandableListView expandable:
					var positions = expandable.Positions;
					for (int i = 0; i < expandable.ChildCount && i < positions.Count; i++)
						Tree(sb, expandable.GetChildAt(i), inner, positions[i].child < 0 ? $"[{positions[i].group}]" : $"[{positions[i].group}.{positions[i].child}]");
					break;
				case AbsSpinner spinner:
					var items = new List<string>();
					for (int i = 0; i < spinner.ChildCount; i++)
						items.Add($"[{i}] " + string.Join(" ", Shown(spinner.GetChildAt(i)).Select(x => x.ShownText).Where(t => !string.IsNullOrEmpty(t))));
					if (items.Count > 0)
						sb.Append(' ', inner * 2).AppendLine("items: " + Escape(string.Join(" | ", items)));
					break;
				case AdapterView list:
					for (int i = 0; i < list.ChildCount; i++)
						Tree(sb, list.GetChildAt(i), inner, $"[{i}]");
					break;
				case RecyclerView recycler:
					for (int i = 0; i < recycler.ChildCount; i++)
						Tree(sb, recycler.GetChildAt(i), inner, $"[{i}]");
					break;
				case ViewGroup group:
					foreach (var c in group.ShownChildren.ToList())
						Tree(sb, c, inner);
					break;
			}
		}

		internal static string Describe(View v)
		{
			var sb = new StringBuilder(v.GetType().Name);
			var id = IdName(v.Id);
			if (id != null)
				sb.Append(' ').Append(id);
			var text = v.ShownText;
			if (!string.IsNullOrEmpty(text))
				sb.Append(" \"").Append(Escape(text)).Append('"');
			var state = v.ShownState().ToList();
			if (v is AdapterView a && !(v is AbsSpinner))
				state.Add(a.ItemCount + " items");
			if (v is RecyclerView r)
				state.Add(r.ChildCount + " items");
			if (state.Count > 0)
				sb.Append(" [").Append(string.Join(", ", state)).Append(']');
			return sb.ToString();
		}

		static string Escape(string s)
		{
			s = s.Replace("\r", "").Replace("\n", "\\n");
			return s.Length > 300 ? s.Substring(0, 300) + "..." : s;
		}
	}
}
