// Stand-in for Android.Views: View and ViewGroup (a tree of plain objects that keep their state; nothing is drawn),
// LayoutInflater (builds views from the app's Resources/layout XML), menus from Resources/menu XML, the activity
// window, and the small enums and helpers the app uses. Also Android.Util (Log to standard error, DisplayMetrics,
// IAttributeSet).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views.Animations;

namespace Android.Util
{
	public static class Log
	{
		static int Write(string level, string tag, string msg)
		{
			Console.Error.WriteLine($"{level}/{tag}: {msg}");
			// Returns 0 always, where Android's Log returns the number of bytes written.
			return 0;
		}

		public static int Debug(string tag, string msg) => Write("D", tag, msg);
		public static int Info(string tag, string msg) => Write("I", tag, msg);
		public static int Warn(string tag, string msg) => Write("W", tag, msg);
		public static int Error(string tag, string msg) => Write("E", tag, msg);
		internal static void E(string tag, string msg) => Write("E", tag, msg);
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		/// <summary>
		/// These are fixed values here, where Android fills them from the device's display.
		/// </summary>
		public int WidthPixels { get; set; } = 720;
		public int HeightPixels { get; set; } = 1280;
		public float Density { get; set; } = 2f;
		public int DensityDpi { get; set; } = 320;
	}

	public interface IAttributeSet : Android.Runtime.IJavaObject
	{
		int AttributeCount { get; }
		string GetAttributeValue(string namespaceUri, string name);
	}

	/// <summary>The attributes of one element of a layout file, by local name.</summary>
	internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		internal readonly Dictionary<string, string> Values = new();

		public XmlAttributeSet(XElement e)
		{
			foreach (var a in e.Attributes())
				if (!a.IsNamespaceDeclaration)
					Values[a.Name.LocalName] = a.Value;
		}

		public int AttributeCount => Values.Count;

		public string GetAttributeValue(string namespaceUri, string name) => Get(name);

		internal string Get(string name) => Values.TryGetValue(name, out var v) ? v : null;
	}
}

namespace Android.Views
{
	using Animation = Android.Views.Animations.Animation;

	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17, Start = 8388611, End = 8388613 }

	public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4, ViewStart = 5, ViewEnd = 6 }

	[Flags]
	public enum SoftInput { StateUnspecified = 0, StateHidden = 2, StateAlwaysHidden = 3, AdjustResize = 16, AdjustPan = 32 }

	[Flags]
	public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024 }

	public interface IViewParent : Android.Runtime.IJavaObject
	{
		IViewParent Parent { get; }
	}

	public class View : Java.Lang.Object
	{
		public const int NoId = -1;

		ViewStates visibility;
		bool enabled = true;
		bool selected;
		internal bool focused;
		internal ViewGroup parent;
		Animation animation;
		ViewPropertyAnimator animator;

		public View(Context context) { Context = context; }

		public View(Context context, IAttributeSet attrs) : this(context)
		{
			if (attrs is XmlAttributeSet x)
				ApplyAttributes(x);
		}

		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

		protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>The layout attributes a view honours (each widget adds its own).</summary>
		internal virtual void ApplyAttributes(XmlAttributeSet a)
		{
			var id = a.Get("id");
			if (id != null && ResourceTable.ParseReference(id) is { } r)
				Id = r.name.StartsWith("android:") ? ResourceTable.IdOf("id", r.name) : ResourceTable.IdForName(r.name);
			switch (a.Get("visibility"))
			{
				case "gone": visibility = ViewStates.Gone; break;
				case "invisible": visibility = ViewStates.Invisible; break;
			}
			if (a.Get("enabled") == "false")
				enabled = false;
			if (a.Get("clickable") == "true")
				Clickable = true;
			if (a.Get("tag") is { } tag)
				Tag = tag;
		}

		public Context Context { get; private set; }
		public Resources Resources => Context.Resources;
		public int Id { get; set; } = NoId;
		public Java.Lang.Object Tag { get; set; }
		public float Alpha { get; set; } = 1f;
		public bool Clickable { get; set; }
		public bool LongClickable { get; set; }
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public TextAlignment TextAlignment { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public IViewParent Parent => parent;
		public Android.App.IBinder WindowToken => null;
		/// <summary>
		/// Always 0 here, where Android gives the laid-out size once the view has been measured.
		/// </summary>
		public int Width => 0;
		public int Height => 0;
		internal int BackgroundResource;
		internal int BackgroundColor;

		public virtual ViewStates Visibility
		{
			get => visibility;
			set => visibility = value;
		}

		public virtual bool Enabled
		{
			get => enabled;
			set => enabled = value;
		}

		public virtual bool Selected
		{
			get => selected;
			set => selected = value;
		}

		public bool IsShown
		{
			get
			{
				for (View v = this; v != null; v = v.parent)
					if (v.Visibility != ViewStates.Visible)
						return false;
				return true;
			}
		}

		public event EventHandler Click;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		internal bool HasClickHandler => Click != null;

		/// <summary>A tap: the click handlers run when the view is enabled.</summary>
		public virtual bool PerformClick()
		{
			// Android's PerformClick calls the click listener even on a disabled view, but here a
			// disabled view does nothing and returns false.
			if (!Enabled)
				return false;
			var handler = Click;
			if (handler == null)
				return false;
			handler(this, EventArgs.Empty);
			return true;
		}

		public View FindViewById(int id) => FindViewTraversal(id);

		public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);

		internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

		internal virtual View FindFocus() => focused ? this : null;

		public View FindViewWithTag(Java.Lang.Object tag) => Walk().FirstOrDefault(v => Equals(v.Tag, tag));

		internal virtual IEnumerable<View> Walk()
		{
			yield return this;
		}

		public bool HasFocus => FindFocus() != null;
		public bool IsFocused => focused;

		/// <summary>
		/// Any view takes focus here and the call always returns true, where Android leaves focus
		/// alone and returns false for a view that is not focusable or not shown.
		/// </summary>
		public bool RequestFocus()
		{
			var root = this;
			while (root.parent != null)
				root = root.parent;
			foreach (var v in root.Walk())
				if (v.focused && v != this)
					v.SetFocused(false);
			if (!focused)
				SetFocused(true);
			return true;
		}

		public void ClearFocus()
		{
			if (focused)
				SetFocused(false);
		}

		void SetFocused(bool value)
		{
			focused = value;
			FocusChange?.Invoke(this, new FocusChangeEventArgs(value));
		}

		public void SetBackgroundColor(Color color) => BackgroundColor = color.ToArgb();
		public void SetBackgroundResource(int resid) => BackgroundResource = resid;
		/// <summary>
		/// These do nothing here. On Android padding is kept and can be read back, and the other
		/// calls schedule layout or drawing.
		/// </summary>
		public void SetMinimumHeight(int minHeight) { }
		public void SetPadding(int left, int top, int right, int bottom) { }
		public void Invalidate() { }
		public void RequestLayout() { }

		public bool Post(Action action)
		{
			ActivityThread.Post(action);
			return true;
		}

		public bool PostDelayed(Action action, long delayMillis)
		{
			ActivityThread.Post(action, delayMillis);
			return true;
		}

		public Animation Animation
		{
			get => animation;
			set => animation = value;
		}

		/// <summary>Nothing moves on a headless device; the animation ends after its duration, as its listeners expect.</summary>
		public void StartAnimation(Animation anim)
		{
			animation = anim;
			anim?.Start(this);
		}

		public void ClearAnimation()
		{
			animation?.Cancel();
			animation = null;
		}

		public ViewPropertyAnimator Animate() => animator ??= new ViewPropertyAnimator(this);

		/// <summary>Text the device shows for this view, if any.</summary>
		internal virtual string ShownText => null;

		/// <summary>State the device shows for this view (checked, disabled...).</summary>
		internal virtual IEnumerable<string> ShownState()
		{
			if (!Enabled)
				yield return "disabled";
			if (Selected)
				yield return "selected";
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}
	}

	public abstract class ViewGroup : View, IViewParent
	{
		internal readonly List<View> Children = new();

		protected ViewGroup(Context context) : base(context) { }
		protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		protected ViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int ChildCount => Children.Count;

		public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;

		public int IndexOfChild(View child) => Children.IndexOf(child);

		public virtual void AddView(View child) => AddView(child, -1);

		public virtual void AddView(View child, int index)
		{
			if (child.parent != null)
				throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.parent = this;
			if (index < 0 || index > Children.Count)
				Children.Add(child);
			else
				Children.Insert(index, child);
		}

		public virtual void AddView(View child, LayoutParams @params)
		{
			child.LayoutParameters = @params;
			AddView(child);
		}

		public void AddView(View child, int width, int height) => AddView(child, new LayoutParams(width, height));

		public virtual void RemoveView(View view)
		{
			if (Children.Remove(view))
				view.parent = null;
		}

		public void RemoveViewAt(int index) => RemoveView(GetChildAt(index));

		public virtual void RemoveAllViews()
		{
			foreach (var c in Children)
				c.parent = null;
			Children.Clear();
		}

		internal override View FindViewTraversal(int id)
		{
			if (Id == id)
				return this;
			foreach (var c in Children.ToList())
			{
				var v = c.FindViewTraversal(id);
				if (v != null)
					return v;
			}
			return null;
		}

		internal override View FindFocus() => focused ? this : Children.Select(c => c.FindFocus()).FirstOrDefault(v => v != null);

		internal override IEnumerable<View> Walk()
		{
			yield return this;
			foreach (var c in Children.ToList())
				foreach (var v in c.Walk())
					yield return v;
		}

		/// <summary>Children the device shows (an adapter view shows its items, a pager its current page).</summary>
		internal virtual IEnumerable<View> ShownChildren => Children;

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int FillParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public MarginLayoutParams(LayoutParams source) : base(source) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public void SetMargins(int left, int top, int right, int bottom)
			{
				LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
			}
		}
	}

	/// <summary>The activity's window: its decor view holds the content view.</summary>
	public class Window : Java.Lang.Object
	{
		public const int ProgressEnd = 10000;

		internal Window(Context context)
		{
			DecorView = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
		}

		internal Android.Widget.FrameLayout DecorView { get; }
		internal WindowManagerFlags Flags;
		internal SoftInput SoftInputMode;

		public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
		public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
		public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
		public View CurrentFocus => DecorView.FindFocus();
	}

	public class ViewConfiguration : Java.Lang.Object
	{
		public static ViewConfiguration Get(Context context) => new ViewConfiguration();
		public bool HasPermanentMenuKey => false;
		public int ScaledTouchSlop => 16;
	}

	/// <summary>Property animations end at once on a headless device: the final values are set when started.</summary>
	public class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View view;
		float? alpha;

		internal ViewPropertyAnimator(View view) { this.view = view; }

		/// <summary>
		/// The alpha is set at once here, where Android changes it over the set duration, which
		/// this stub ignores.
		/// </summary>
		public ViewPropertyAnimator Alpha(float value)
		{
			alpha = value;
			view.Alpha = value;
			return this;
		}

		public ViewPropertyAnimator SetDuration(long duration) => this;
		public ViewPropertyAnimator SetStartDelay(long delay) => this;
		public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) => this;
		public void Start() { }
		public void Cancel() { }
	}

	/// <summary>Builds views from Resources/layout XML: element names are widget classes (simple names for the framework's,
	/// Java full names for support widgets and the app's own views, matched case-insensitively to .NET types), android:id
	/// gives ids from the app's Resource.Id, and text, hint, visibility, checked, enabled and entries are honoured.</summary>
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly string[] frameworkNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };
		static Dictionary<string, Type> viewTypes;
		static int assembliesSeen;

		internal LayoutInflater(Context context) { Context = context; }

		public Context Context { get; }

		public static LayoutInflater From(Context context) => context is Activity a ? a.LayoutInflater : new LayoutInflater(context);

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var element = LoadLayout(resource);
			if (element.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot)
					throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				InflateChildren(element, root);
				return root;
			}
			var view = CreateView(element);
			if (view is ViewGroup group)
				InflateChildren(element, group);
			if (root != null)
			{
				// The width is fixed to MatchParent and the height to WrapContent, where Android
				// builds the parameters from the root for the element's layout_width and
				// layout_height.
				view.LayoutParameters ??= new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				if (attachToRoot)
				{
					root.AddView(view);
					return root;
				}
			}
			return view;
		}

		static XElement LoadLayout(int resource)
		{
			if (FrameworkLayout(resource) is { } framework)
				return framework;
			var file = ResourceTable.FileOf(resource, "layout");
			if (file == null)
				throw new Resources.NotFoundException($"layout {ResourceTable.Placeholder(resource, "layout")} has no file in Resources/layout");
			return XDocument.Load(file).Root;
		}

		/// <summary>android.R.layout.simple_*: one TextView with id text1.</summary>
		static XElement FrameworkLayout(int resource)
		{
			switch (resource)
			{
				case Android.Resource.Layout.SimpleListItem1:
				case Android.Resource.Layout.SimpleSpinnerItem:
				case Android.Resource.Layout.SimpleSpinnerDropDownItem:
				case Android.Resource.Layout.SimpleDropDownItem1Line:
					XNamespace android = "http://schemas.android.com/apk/res/android";
					return new XElement("TextView", new XAttribute(android + "id", "@android:id/text1"));
			}
			return null;
		}

		void InflateChildren(XElement element, ViewGroup parent)
		{
			foreach (var child in element.Elements())
			{
				var tag = child.Name.LocalName;
				if (tag == "include")
				{
					var layout = child.Attributes().FirstOrDefault(a => a.Name.LocalName == "layout")?.Value;
					var r = ResourceTable.ParseReference(layout);
					var id = r == null ? 0 : ResourceTable.IdOf("layout", r.Value.name);
					View included;
					if (id != 0)
						included = InflateInclude(id, parent);
					else
					{
						var file = r == null ? null : ResourceTable.FindFile("layout", r.Value.name);
						if (file == null)
							throw new Resources.NotFoundException($"included layout {layout} has no file in Resources/layout");
						included = InflateElement(XDocument.Load(file).Root, parent);
					}
					if (included != null && new XmlAttributeSet(child).Get("id") is { } includeId && ResourceTable.ParseReference(includeId) is { } ir)
						included.Id = ResourceTable.IdForName(ir.name);
					continue;
				}
				if (tag == "requestFocus")
				{
					parent.RequestFocus();
					continue;
				}
				InflateElement(child, parent);
			}
		}

		View InflateInclude(int layout, ViewGroup parent) => InflateElement(LoadLayout(layout), parent);

		View InflateElement(XElement element, ViewGroup parent)
		{
			if (element.Name.LocalName == "merge")
			{
				InflateChildren(element, parent);
				return null;
			}
			var view = CreateView(element);
			if (view is ViewGroup group)
				InflateChildren(element, group);
			parent.AddView(view);
			return view;
		}

		View CreateView(XElement element)
		{
			var tag = element.Name.LocalName;
			var type = ViewType(tag) ?? throw new InflateException($"Binary XML file: Error inflating class {tag} (no such view type)");
			var attrs = new XmlAttributeSet(element);
			var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
			View view;
			try
			{
				if (withAttrs != null)
					view = (View)withAttrs.Invoke(new object[] { Context, attrs });
				else
				{
					var plain = type.GetConstructor(new[] { typeof(Context) })
						?? throw new InflateException($"Error inflating class {tag}: no (Context) or (Context, IAttributeSet) constructor");
					view = (View)plain.Invoke(new object[] { Context });
					view.ApplyAttributes(attrs);
				}
			}
			catch (TargetInvocationException e)
			{
				throw new InflateException($"Error inflating class {tag}: {e.InnerException?.Message}", e.InnerException);
			}
			view.LayoutParameters ??= new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			return view;
		}

		/// <summary>The .NET view type of a layout tag.</summary>
		internal static Type ViewType(string tag)
		{
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			lock (frameworkNamespaces)
			{
				if (viewTypes == null || assembliesSeen != assemblies.Length)
				{
					viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
					foreach (var a in assemblies)
					{
						Type[] types;
						try { types = a.GetTypes(); }
						catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
						foreach (var t in types)
							if (typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.FullName != null)
								viewTypes.TryAdd(t.FullName.Replace('+', '.'), t);
					}
					assembliesSeen = assemblies.Length;
				}
				if (!tag.Contains('.'))
				{
					foreach (var ns in frameworkNamespaces)
						if (viewTypes.TryGetValue(ns + "." + tag, out var t) && t.Assembly == typeof(View).Assembly)
							return t;
					return null;
				}
				return viewTypes.TryGetValue(tag.Replace('$', '.'), out var found) ? found : null;
			}
		}
	}

	public class InflateException : Exception
	{
		public InflateException(string message) : base(message) { }
		public InflateException(string message, Exception inner) : base(message, inner) { }
	}

	public interface IMenu : Android.Runtime.IJavaObject
	{
		IMenuItem Add(int groupId, int itemId, int order, string title);
		IMenuItem Add(string title);
		IMenuItem FindItem(int id);
		IMenuItem GetItem(int index);
		int Size();
		bool HasVisibleItems { get; }
		void RemoveItem(int id);
		void Clear();
		void SetGroupVisible(int group, bool visible);
	}

	public interface IMenuItem : Android.Runtime.IJavaObject
	{
		int ItemId { get; }
		int GroupId { get; }
		string TitleFormatted { get; }
		bool IsVisible { get; }
		bool IsEnabled { get; }
		bool IsChecked { get; }
		View ActionView { get; }
		IMenuItem SetTitle(string title);
		IMenuItem SetTitle(int title);
		IMenuItem SetVisible(bool visible);
		IMenuItem SetEnabled(bool enabled);
		IMenuItem SetChecked(bool @checked);
		IMenuItem SetIcon(int iconRes);
		IMenuItem SetActionView(int resId);
		IMenuItem SetActionView(View view);
		IMenuItem SetShowAsAction(ShowAsAction actionEnum);
	}

	[Flags]
	public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }

	internal sealed class Menu : Java.Lang.Object, IMenu
	{
		readonly Context context;
		internal readonly List<MenuItem> Items = new();

		public Menu(Context context) { this.context = context; }

		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new MenuItem(context, itemId, groupId) { Title = title };
			Items.Add(item);
			return item;
		}

		public IMenuItem Add(string title) => Add(0, 0, 0, title);
		public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
		public IMenuItem GetItem(int index) => Items[index];
		public int Size() => Items.Count;
		public bool HasVisibleItems => Items.Any(i => i.IsVisible);
		public void RemoveItem(int id) => Items.RemoveAll(i => i.ItemId == id);
		public void Clear() => Items.Clear();

		public void SetGroupVisible(int group, bool visible)
		{
			foreach (var i in Items.Where(i => i.GroupId == group))
				i.SetVisible(visible);
		}
	}

	internal sealed class MenuItem : Java.Lang.Object, IMenuItem
	{
		readonly Context context;

		public MenuItem(Context context, int id, int group)
		{
			this.context = context;
			ItemId = id;
			GroupId = group;
		}

		public int ItemId { get; }
		public int GroupId { get; }
		public string Title { get; set; }
		public string TitleFormatted => Title;
		public bool IsVisible { get; private set; } = true;
		public bool IsEnabled { get; private set; } = true;
		public bool IsChecked { get; private set; }
		public bool Checkable { get; set; }
		public View ActionView { get; private set; }
		public IMenuItem SetTitle(string title) { Title = title; return this; }
		public IMenuItem SetTitle(int title) { Title = context.GetString(title); return this; }
		public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
		public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
		public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
		public IMenuItem SetIcon(int iconRes) => this;
		public IMenuItem SetShowAsAction(ShowAsAction actionEnum) => this;
		public IMenuItem SetActionView(View view) { ActionView = view; return this; }
		public IMenuItem SetActionView(int resId) => SetActionView(LayoutInflater.From(context).Inflate(resId, null));
	}

	/// <summary>Fills a menu from Resources/menu XML: item (id, title, visible, enabled, checkable, actionLayout), group, and sub-menus' items.</summary>
	public class MenuInflater : Java.Lang.Object
	{
		readonly Context context;

		internal MenuInflater(Context context) { this.context = context; }

		public void Inflate(int menuRes, IMenu menu)
		{
			// As Android reads it: the XML of the resource, whatever folder it is in (a menu kept under layout works too).
			var file = ResourceTable.FileOf(menuRes, ResourceTable.NameOf(menuRes)?.type ?? "menu")
				?? throw new Resources.NotFoundException($"menu {ResourceTable.Placeholder(menuRes, "menu")} has no file in Resources/menu");
			AddItems(XDocument.Load(file).Root, (Menu)menu, 0);
		}

		void AddItems(XElement parent, Menu menu, int group)
		{
			foreach (var e in parent.Elements())
			{
				var a = new XmlAttributeSet(e);
				if (e.Name.LocalName == "group")
				{
					var gid = ResourceTable.ParseReference(a.Get("id")) is { } g ? ResourceTable.IdForName(g.name) : 0;
					AddItems(e, menu, gid);
					continue;
				}
				if (e.Name.LocalName != "item")
					continue;
				var id = ResourceTable.ParseReference(a.Get("id")) is { } r ? ResourceTable.IdForName(r.name) : 0;
				var item = (MenuItem)menu.Add(group, id, 0, ResourceTable.Text(a.Get("title"), context.Resources));
				item.SetVisible(a.Get("visible") != "false");
				item.SetEnabled(a.Get("enabled") != "false");
				item.Checkable = a.Get("checkable") == "true";
				if (a.Get("checked") == "true")
					item.SetChecked(true);
				if (ResourceTable.ParseReference(a.Get("actionLayout")) is { } layout && ResourceTable.IdOf("layout", layout.name) is var lid && lid != 0)
					item.SetActionView(lid);
				if (e.Element("menu") is { } sub)
					AddItems(sub, menu, group);
			}
		}
	}
}

namespace Android.Views.Animations
{
	public interface IInterpolator : Android.Animation.ITimeInterpolator { }

	public class AccelerateInterpolator : Java.Lang.Object, IInterpolator
	{
		public AccelerateInterpolator() { }
		public AccelerateInterpolator(float factor) { }
	}

	/// <summary>An animation from Resources/anim: it has a duration, and AnimationEnd is raised when that has passed.</summary>
	public class Animation : Java.Lang.Object
	{
		object token;

		public long Duration { get; set; } = 300;
		public int RepeatCount { get; set; }
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		public event EventHandler<AnimationStartEventArgs> AnimationStart;

		internal void Start(View view)
		{
			var t = token = new object();
			AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
			ActivityThread.Post(() =>
			{
				if (token == t)
					AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
			}, Duration, t);
		}

		public void Cancel() => token = null;

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}

		public class AnimationStartEventArgs : EventArgs
		{
			public AnimationStartEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}
	}

	public static class AnimationUtils
	{
		public static Animation LoadAnimation(Context context, int id) => new Animation { Duration = ResourceTable.AnimationDuration(id) };
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }

	public class InputMethodManager : Java.Lang.Object
	{
		internal static readonly InputMethodManager Instance = new InputMethodManager();

		public bool HideSoftInputFromWindow(Android.App.IBinder windowToken, HideSoftInputFlags flags) => true;
	}
}

namespace Android.Animation
{
	public interface ITimeInterpolator : Android.Runtime.IJavaObject { }

	public interface ITypeEvaluator : Android.Runtime.IJavaObject { }

	public enum ValueAnimatorRepeatMode { Restart = 1, Reverse = 2 }

	public class ArgbEvaluator : Java.Lang.Object, ITypeEvaluator { }

	/// <summary>Animators do nothing visible on a headless device; they keep their settings.</summary>
	public class ValueAnimator : Java.Lang.Object
	{
		public const int Infinite = -1;

		public int RepeatCount { get; set; }
		public ValueAnimatorRepeatMode RepeatMode { get; set; }
		public long Duration { get; private set; }
		public bool IsRunning { get; private set; }

		public virtual ValueAnimator SetDuration(long duration)
		{
			Duration = duration;
			return this;
		}

		public void SetEvaluator(ITypeEvaluator value) { }
		public void SetInterpolator(ITimeInterpolator value) { }
		public virtual void Start() => IsRunning = true;
		public virtual void Cancel() => IsRunning = false;
		public virtual void End() => IsRunning = false;

		/// <summary>
		/// The values are ignored here, unlike Android, which animates between them.
		/// </summary>
		public static ValueAnimator OfInt(params int[] values) => new ValueAnimator();
		public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator();
	}

	public sealed class ObjectAnimator : ValueAnimator
	{
		public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values) => new ObjectAnimator();
		public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values) => new ObjectAnimator();
		public new ObjectAnimator SetDuration(long duration)
		{
			base.SetDuration(duration);
			return this;
		}
	}
}
