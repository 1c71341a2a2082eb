// Stand-in for the Android support libraries (v4 content/view/widget, v7 appcompat and recyclerview, design):
// AppCompatActivity with its toolbar action bar, the drawer and its toggle, swipe-to-refresh, ViewPager with its pages,
// RecyclerView asking its adapter for every item, the design widgets, LocalBroadcastManager (in-process broadcasts)
// and ContextCompat.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
		public static int GetColor(Context context, int id) => context.Resources.GetColor(id).ToArgb();
	}

	/// <summary>Broadcasts within the app's process: receivers run on the UI thread after the sender's current work.</summary>
	public sealed class LocalBroadcastManager : Java.Lang.Object
	{
		static LocalBroadcastManager instance;
		readonly ReceiverRegistry registry = new ReceiverRegistry();

		public static LocalBroadcastManager GetInstance(Context context)
		{
			lock (typeof(LocalBroadcastManager))
				return instance ??= new LocalBroadcastManager();
		}

		internal static void Reset()
		{
			lock (typeof(LocalBroadcastManager))
				instance = null;
		}

		public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => registry.Register(receiver, filter);

		public void UnregisterReceiver(BroadcastReceiver receiver)
		{
			try { registry.Unregister(receiver); }
			catch (IllegalArgumentException) { }
		}

		/// <summary>True when some receiver will get the intent.</summary>
		public bool SendBroadcast(Intent intent) => registry.Send(ActivityThread.App, intent);
	}
}

namespace Android.Support.V4.View
{
	using Android.Views;

	public static class GravityCompat
	{
		public const int Start = 8388611;
		public const int End = 8388613;
	}

	public static class ViewCompat
	{
		public const int ScrollAxisVertical = 2;
		public const int ScrollAxisHorizontal = 1;
	}

	public abstract class PagerAdapter : Java.Lang.Object
	{
		internal event Action Changed;

		public abstract int Count { get; }
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new UnsupportedOperationException();
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { }
		public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
		public virtual ICharSequence GetPageTitleFormatted(int position) => null;
		public virtual void StartUpdate(ViewGroup container) { }
		public virtual void FinishUpdate(ViewGroup container) { }
		public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
		public virtual int GetItemPosition(Java.Lang.Object @object) => -1;
		public virtual void NotifyDataSetChanged() => Changed?.Invoke();
	}

	/// <summary>Pages are instantiated from the adapter; the device shows the current one, and a tab or a swipe changes it.</summary>
	public class ViewPager : ViewGroup
	{
		PagerAdapter adapter;
		int current;
		readonly List<Java.Lang.Object> pages = new List<Java.Lang.Object>();

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;
		internal event Action AdapterSet;

		public int OffscreenPageLimit { get; set; } = 1;

		public PagerAdapter Adapter
		{
			get => adapter;
			set
			{
				if (adapter != null)
					adapter.Changed -= Populate;
				adapter = value;
				pages.Clear();
				current = 0;
				if (adapter != null)
					adapter.Changed += Populate;
				Populate();
				AdapterSet?.Invoke();
			}
		}

		void Populate()
		{
			if (adapter == null)
				return;
			adapter.StartUpdate(this);
			// Every page is instantiated in this stub, and none is ever destroyed, whatever
			// OffscreenPageLimit says; the support ViewPager keeps only the current page and its
			// neighbours within that limit.
			for (int i = pages.Count; i < adapter.Count; i++)
				pages.Add(adapter.InstantiateItem(this, i));
			if (current >= adapter.Count)
				current = System.Math.Max(0, adapter.Count - 1);
			if (current < pages.Count)
				adapter.SetPrimaryItem(this, current, pages[current]);
			adapter.FinishUpdate(this);
		}

		public int CurrentItem
		{
			get => current;
			set => SetCurrentItem(value, true);
		}

		public void SetCurrentItem(int item, bool smoothScroll)
		{
			if (adapter == null || item < 0 || item >= adapter.Count || item == current)
				return;
			current = item;
			if (current < pages.Count)
				adapter.SetPrimaryItem(this, current, pages[current]);
			PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
		}

		internal override IEnumerable<View> ShownChildren =>
			current < pages.Count ? Children.Where(c => adapter.IsViewFromObject(c, pages[current])) : Enumerable.Empty<View>();

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs(int position) { Position = position; }
			public int Position { get; }
		}
	}
}

namespace Android.Support.V4.View.Animation
{
	public abstract class LookupTableInterpolator : Java.Lang.Object, Android.Views.Animations.IInterpolator { }

	public class FastOutSlowInInterpolator : LookupTableInterpolator { }
}

namespace Android.Support.V4.Widget
{
	using Android.Views;

	/// <summary>The first child is the content; every other child is a drawer, shown only while open.</summary>
	public class DrawerLayout : ViewGroup
	{
		readonly HashSet<View> open = new HashSet<View>();
		IDrawerListener listener;

		public DrawerLayout(Context context) : base(context) { }
		public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public interface IDrawerListener : IJavaObject
		{
			void OnDrawerClosed(View drawerView);
			void OnDrawerOpened(View drawerView);
			void OnDrawerSlide(View drawerView, float slideOffset);
			void OnDrawerStateChanged(int newState);
		}

		public void SetDrawerListener(IDrawerListener listener) => this.listener = listener;
		/// <summary>
		/// Only one listener is kept in this stub, so this replaces the one set before, where the
		/// support DrawerLayout adds to a list and notifies every listener.
		/// </summary>
		public void AddDrawerListener(IDrawerListener listener) => this.listener = listener;
		public void SetDrawerShadow(int shadowDrawable, int gravity) { }
		public void SetDrawerLockMode(int lockMode) { }

		IEnumerable<View> Drawers => Children.Skip(1);

		/// <summary>
		/// The gravity is ignored in this stub: it always takes the first drawer, where the support
		/// DrawerLayout picks the drawer whose layout gravity matches.
		/// </summary>
		View DrawerFor(int gravity) => Drawers.FirstOrDefault();

		public void OpenDrawer(View drawerView)
		{
			if (drawerView == null || !open.Add(drawerView))
				return;
			listener?.OnDrawerOpened(drawerView);
		}

		public void OpenDrawer(int gravity) => OpenDrawer(DrawerFor(gravity));

		public void CloseDrawer(View drawerView)
		{
			if (drawerView == null || !open.Remove(drawerView))
				return;
			listener?.OnDrawerClosed(drawerView);
		}

		public void CloseDrawer(int gravity) => CloseDrawer(DrawerFor(gravity));

		public void CloseDrawers()
		{
			foreach (var d in open.ToList())
				CloseDrawer(d);
		}

		public bool IsDrawerOpen(View drawer) => open.Contains(drawer);
		internal bool HasOpenDrawer => open.Count > 0;
		public bool IsDrawerOpen(int gravity) => DrawerFor(gravity) is View d && open.Contains(d);

		internal void Toggle()
		{
			var d = Drawers.FirstOrDefault();
			if (d == null)
				return;
			if (open.Contains(d))
				CloseDrawer(d);
			else
				OpenDrawer(d);
		}

		internal override IEnumerable<View> ShownChildren => Children.Take(1).Concat(Drawers.Where(open.Contains));

		internal override IEnumerable<string> ShownState()
		{
			yield return Drawers.Any(open.Contains) ? "drawer open" : "drawer closed";
		}
	}

	/// <summary>A tap on it (as a pull down) starts a refresh: Refreshing is set and Refresh raised.</summary>
	public class SwipeRefreshLayout : ViewGroup
	{
		public SwipeRefreshLayout(Context context) : base(context) { }
		public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public bool Refreshing { get; set; }
		public event EventHandler Refresh;

		public void SetColorSchemeColors(params int[] colors) { }
		public void SetColorSchemeResources(params int[] colorResIds) { }

		public override bool PerformClick()
		{
			if (base.PerformClick())
				return true;
			if (!Enabled || Refresh == null)
				return false;
			Refreshing = true;
			Refresh(this, EventArgs.Empty);
			return true;
		}

		internal override IEnumerable<string> ShownState()
		{
			if (Refreshing)
				yield return "refreshing";
		}
	}

	public class NestedScrollView : FrameLayout
	{
		public NestedScrollView(Context context) : base(context) { }
		public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public bool RequestChildRectangleOnScreen(View child, Android.Graphics.Rect rectangle, bool immediate) => false;
	}
}

namespace Android.Support.V7.Widget
{
	using Android.Views;

	/// <summary>The app bar: a title and, when a navigation listener is set, a navigation button (id android:id/home).</summary>
	public class Toolbar : ViewGroup
	{
		ImageButton navigation;
		string title;

		public Toolbar(Context context) : base(context) { }
		public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public string Title
		{
			get => title;
			set => title = value;
		}

		public void SetTitle(int resId) => Title = Context.GetString(resId);

		internal override string ShownText => title;

		public event EventHandler NavigationClick
		{
			add
			{
				if (navigation == null)
				{
					navigation = new ImageButton(Context) { Id = Android.Resource.Id.Home };
					AddView(navigation, 0);
				}
				navigation.Click += value;
			}
			remove { navigation.Click -= value; }
		}
	}

	/// <summary>Every item of the adapter gets a view holder (created, then bound), in order.</summary>
	public class RecyclerView : ViewGroup
	{
		Adapter adapter;
		bool rebuildPosted;

		public RecyclerView(Context context) : base(context) { }
		public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public LayoutManager GetLayoutManager() => Layout;
		internal LayoutManager Layout;
		public void SetLayoutManager(LayoutManager layout) => Layout = layout;
		public Adapter GetAdapter() => adapter;
		public bool HasFixedSize { get; set; }
		public void SetHasFixedSize(bool value) => HasFixedSize = value;
		public void ScrollToPosition(int position) { }
		public void SmoothScrollToPosition(int position) { }

		public void SetAdapter(Adapter value)
		{
			if (adapter != null)
				adapter.Changed -= DataChanged;
			adapter = value;
			if (adapter != null)
				adapter.Changed += DataChanged;
			Rebuild();
		}

		void DataChanged()
		{
			if (ActivityThread.Main == null || ActivityThread.Main.IsCurrentThread)
				Rebuild();
			else if (!rebuildPosted)
			{
				rebuildPosted = true;
				ActivityThread.Post(() =>
				{
					rebuildPosted = false;
					Rebuild();
				});
			}
		}

		internal readonly List<ViewHolder> Holders = new List<ViewHolder>();

		void Rebuild()
		{
			RemoveAllViews();
			Holders.Clear();
			if (adapter == null)
				return;
			// A holder is created and bound for every item in this stub, with no recycling; the
			// support RecyclerView does so only for items the layout manager lays out on screen.
			for (int i = 0; i < adapter.ItemCount; i++)
			{
				var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
				holder.position = i;
				holder.ItemViewType = adapter.GetItemViewType(i);
				adapter.OnBindViewHolder(holder, i);
				Holders.Add(holder);
				if (holder.ItemView.Parent is ViewGroup p)
					p.RemoveView(holder.ItemView);
				AddView(holder.ItemView);
			}
		}

		/// <summary>A tap on item N: its view's click, else the first clickable view inside it.</summary>
		internal bool TapItem(int position)
		{
			if (position < 0 || position >= Holders.Count)
				return false;
			var view = Holders[position].ItemView;
			if (view.PerformClick())
				return true;
			var inner = view.Walk().FirstOrDefault(v => v.HasClickHandler && v.IsShown);
			return inner != null && inner.PerformClick();
		}

		public abstract class Adapter : Java.Lang.Object
		{
			internal event Action Changed;

			protected Adapter() { }

			public abstract int ItemCount { get; }
			public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder(ViewHolder holder, int position);
			public virtual int GetItemViewType(int position) => 0;
			public virtual long GetItemId(int position) => -1;
			public bool HasStableIds { get; set; }

			public void NotifyDataSetChanged() => Changed?.Invoke();
			/// <summary>
			/// Every Notify call rebuilds the whole list in this stub; the support RecyclerView
			/// updates only the given items.
			/// </summary>
			public void NotifyItemChanged(int position) => Changed?.Invoke();
			public void NotifyItemInserted(int position) => Changed?.Invoke();
			public void NotifyItemRemoved(int position) => Changed?.Invoke();
			public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed?.Invoke();
			public void NotifyItemRangeInserted(int positionStart, int itemCount) => Changed?.Invoke();
			public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Changed?.Invoke();
		}

		public abstract class ViewHolder : Java.Lang.Object
		{
			internal int position = -1;

			protected ViewHolder(View itemView)
			{
				ItemView = itemView ?? throw new IllegalArgumentException("itemView may not be null");
			}

			public View ItemView { get; }
			public int Position => position;
			public int AdapterPosition => position;
			public int LayoutPosition => position;
			public int ItemViewType { get; internal set; }
		}

		public abstract class LayoutManager : Java.Lang.Object { }
	}

	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Vertical = 1;
		public const int Horizontal = 0;

		public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
		/// <summary>
		/// The reverseLayout argument is ignored in this stub; the support class lays items out
		/// from the end when it is true.
		/// </summary>
		public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }

		public int Orientation { get; set; }
	}
}

namespace Android.Support.V7.App
{
	using Android.Support.V4.App;
	using Android.Support.V4.Widget;
	using Toolbar = Android.Support.V7.Widget.Toolbar;

	public class AppCompatActivity : FragmentActivity
	{
		ActionBar actionBar;

		public AppCompatActivity() { }
		protected AppCompatActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public ActionBar SupportActionBar => actionBar;

		public void SetSupportActionBar(Toolbar toolbar)
		{
			actionBar = toolbar == null ? null : new ActionBar(toolbar);
			if (toolbar != null && Title != null)
				toolbar.Title = Title;
		}

		internal override void OnTitleChanged(string value)
		{
			if (actionBar != null)
				actionBar.Title = value;
		}
	}

	public class ActionBar : Java.Lang.Object
	{
		readonly Toolbar toolbar;

		internal ActionBar(Toolbar toolbar) { this.toolbar = toolbar; }

		public string Title
		{
			get => toolbar.Title;
			set => toolbar.Title = value;
		}

		public bool IsShowing => toolbar.Visibility == ViewStates.Visible;
		public void SetTitle(int resId) => toolbar.SetTitle(resId);
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
		public void SetHomeButtonEnabled(bool enabled) { }
		public void SetDisplayShowTitleEnabled(bool showTitle) { }
		public void SetDisplayShowHomeEnabled(bool showHome) { }
		public void Hide() => toolbar.Visibility = ViewStates.Gone;
		public void Show() => toolbar.Visibility = ViewStates.Visible;
	}

	/// <summary>Opens and closes the drawer from the toolbar's navigation button or the home menu item.</summary>
	public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
	{
		readonly DrawerLayout drawer;

		public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
		{
			drawer = drawerLayout;
		}

		public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
			: this(activity, drawerLayout, openDrawerContentDescRes, closeDrawerContentDescRes)
		{
			if (toolbar != null)
				toolbar.NavigationClick += (s, e) =>
				{
					if (DrawerIndicatorEnabled)
						drawer.Toggle();
				};
		}

		public bool DrawerIndicatorEnabled { get; set; } = true;

		public void SyncState() { }

		public bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item != null && item.ItemId == Android.Resource.Id.Home && DrawerIndicatorEnabled)
			{
				drawer.Toggle();
				return true;
			}
			return false;
		}

		public virtual void OnDrawerOpened(View drawerView) { }
		public virtual void OnDrawerClosed(View drawerView) { }
		public virtual void OnDrawerSlide(View drawerView, float slideOffset) { }
		public virtual void OnDrawerStateChanged(int newState) { }
	}
}

namespace Android.Support.Design.Widget
{
	using Android.Support.V4.View;
	using Android.Views;

	public class CoordinatorLayout : ViewGroup
	{
		public CoordinatorLayout(Context context) : base(context) { }
		public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public abstract class Behavior : Java.Lang.Object
		{
			protected Behavior() { }
			protected Behavior(Context context, IAttributeSet attrs) { }

			public virtual bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View directTargetChild, View target, int nestedScrollAxes) => false;

			public virtual void OnNestedScroll(CoordinatorLayout coordinatorLayout, Java.Lang.Object child, View target, int dxConsumed, int dyConsumed, int dxUnconsumed, int dyUnconsumed) { }
		}
	}

	public class AppBarLayout : LinearLayout
	{
		public AppBarLayout(Context context) : base(context) { }
		public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class FloatingActionButton : ImageButton
	{
		public FloatingActionButton(Context context) : base(context) { }
		public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class TextInputLayout : LinearLayout
	{
		public TextInputLayout(Context context) : base(context) { }
		public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public string Error { get; set; }
		public bool ErrorEnabled { get; set; }
		public string Hint { get; set; }

		internal override IEnumerable<string> ShownState()
		{
			if (ErrorEnabled && !string.IsNullOrEmpty(Error))
				yield return $"error=\"{Error}\"";
		}
	}

	/// <summary>One tab per page of the pager (a tap selects its page); the current page's tab is selected.</summary>
	public class TabLayout : LinearLayout
	{
		ViewPager pager;

		public TabLayout(Context context) : base(context) { }
		public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public void SetSelectedTabIndicatorColor(int color) { }

		public void SetupWithViewPager(ViewPager viewPager)
		{
			pager = viewPager;
			viewPager.PageSelected += (s, e) => Mark();
			viewPager.AdapterSet += Populate;
			Populate();
		}

		void Populate()
		{
			RemoveAllViews();
			var adapter = pager?.Adapter;
			if (adapter == null)
				return;
			for (int i = 0; i < adapter.Count; i++)
			{
				int page = i;
				var tab = new TextView(Context) { Text = adapter.GetPageTitleFormatted(i)?.ToString() ?? "" };
				tab.Click += (s, e) => pager.CurrentItem = page;
				AddView(tab);
			}
			Mark();
		}

		void Mark()
		{
			for (int i = 0; i < ChildCount; i++)
				GetChildAt(i).Selected = i == pager.CurrentItem;
		}
	}

	/// <summary>A short message at the bottom of the screen; the device shows it like a toast.</summary>
	public class Snackbar : Java.Lang.Object
	{
		public const int LengthIndefinite = -2;
		public const int LengthShort = -1;
		public const int LengthLong = 0;

		readonly string text;
		readonly int duration;
		readonly View view;
		string actionText;
		Action<View> action;

		Snackbar(View view, string text, int duration) { this.view = view; this.text = text; this.duration = duration; }

		public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text, duration);
		public static Snackbar Make(View view, int resId, int duration) => new Snackbar(view, view.Context.GetString(resId), duration);
		public static Snackbar Make(View view, ICharSequence text, int duration) => new Snackbar(view, text?.ToString(), duration);

		/// <summary>A button on the bar: a tap runs the action.</summary>
		public Snackbar SetAction(string text, Action<View> clickHandler)
		{
			actionText = text;
			action = clickHandler;
			return this;
		}

		public void Show()
		{
			LinearLayout bar = null;
			if (action != null)
			{
				bar = new LinearLayout(view.Context);
				bar.AddView(new TextView(view.Context) { Text = text });
				var button = new Button(view.Context) { Text = actionText };
				button.Click += (s, e) => action(button);
				bar.AddView(button);
			}
			// LengthIndefinite gives a ten-second toast in this stub, where the support Snackbar
			// stays until it is dismissed or replaced.
			ActivityThread.ShowToast(text, duration == LengthShort ? 1500 : duration == LengthLong ? 2750 : 10000, bar);
		}

		/// <summary>
		/// This does nothing in this stub; the support Snackbar hides the bar.
		/// </summary>
		public void Dismiss() { }
	}
}

namespace Java.Lang
{
	public class UnsupportedOperationException : System.Exception
	{
		public UnsupportedOperationException() : base("unsupported") { }
	}
}
