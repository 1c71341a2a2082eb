// Stand-in for the Android support library v4 app package: FragmentActivity, Fragment and DialogFragment with their
// lifecycle following the host activity, FragmentManager with transactions (add, replace, remove, hide, show),
// back stack and tags, FragmentPagerAdapter, and NotificationCompat (v4 and v7).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class FragmentActivity : Activity
	{
		FragmentManager manager;

		public FragmentActivity() { }
		protected FragmentActivity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public FragmentManager SupportFragmentManager => manager ??= new FragmentManager(this);

		internal override void DispatchState(LifeState state) => SupportFragmentManager.HostStateChanged(state);

		/// <summary>Back pops the fragment back stack first; with nothing to pop the activity finishes.</summary>
		public override void OnBackPressed()
		{
			if (!SupportFragmentManager.PopBackStackImmediate())
				base.OnBackPressed();
		}

		internal override void CreateFragmentMenus(IMenu menu)
		{
			foreach (var f in SupportFragmentManager.Active.Where(f => f.HasOptionsMenu && f.MenuVisible && !f.IsHidden && f.View != null))
				f.OnCreateOptionsMenu(menu, MenuInflater);
		}

		internal override bool FragmentsOptionsItemSelected(IMenuItem item) =>
			SupportFragmentManager.Active.Where(f => f.HasOptionsMenu && f.MenuVisible && !f.IsHidden).ToList().Any(f => f.OnOptionsItemSelected(item));

		public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();
	}

	public class Fragment : Java.Lang.Object
	{
		internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;

		internal int State;
		internal FragmentManager Manager;
		internal FragmentActivity Host;
		internal int ContainerId;
		internal string TagName;
		internal bool Hidden;
		internal int BackStackNesting;
		internal bool MenuVisible = true;
		bool hasOptionsMenu;

		public Fragment() { }
		protected Fragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public FragmentActivity Activity => Host;
		public Context Context => Host;
		public Bundle Arguments { get; set; }
		public View View { get; internal set; }
		public bool IsAdded => Host != null && Manager != null && Manager.Added.Contains(this);
		public bool IsResumed => State == Resumed;
		public bool IsVisible => IsAdded && !Hidden && View != null && View.Visibility == ViewStates.Visible;
		public bool IsHidden => Hidden;
		public bool IsRemoving { get; internal set; }
		public bool IsDetached { get; internal set; }
		public bool RetainInstance { get; set; }
		public string Tag => TagName;
		public int Id => ContainerId;
		public FragmentManager FragmentManager => Manager;
		public Resources Resources => Host?.Resources ?? ActivityThread.Resources;

		public bool HasOptionsMenu
		{
			get => hasOptionsMenu;
			set => SetHasOptionsMenu(value);
		}

		public void SetHasOptionsMenu(bool hasMenu)
		{
			if (hasOptionsMenu == hasMenu)
				return;
			hasOptionsMenu = hasMenu;
			if (IsAdded && !Hidden)
				Host.InvalidateOptionsMenu();
		}

		public string GetString(int resId) => Resources.GetString(resId);
		public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

		public void StartActivity(Intent intent) => Host.StartActivity(intent);
		public void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivityForResult(intent, requestCode);

		public virtual void OnAttach(Context context) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnDetach() { }
		public virtual void OnSaveInstanceState(Bundle outState) { }
		public virtual void OnHiddenChanged(bool hidden) { }
		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		/// <summary>Creates the fragment's view; a dialog fragment puts it in its dialog instead of a container.</summary>
		internal virtual void PerformCreateView(ViewGroup container)
		{
			var view = OnCreateView(LayoutInflater.From(Host), container, null);
			View = view;
			if (view == null)
				return;
			if (container != null)
			{
				if (Hidden)
					view.Visibility = ViewStates.Gone;
				container.AddView(view);
			}
			OnViewCreated(view, null);
		}

		internal virtual void PerformDestroyView()
		{
			OnDestroyView();
			if (View?.Parent is ViewGroup parent)
				parent.RemoveView(View);
			View = null;
		}

		internal virtual void PerformStart() => OnStart();
		internal virtual void PerformStop() => OnStop();

		public override string ToString() => GetType().Name + (TagName != null ? "{" + TagName + "}" : "");
	}

	/// <summary>A fragment shown as a dialog window: OnCreateDialog gives the dialog, its view (if any) is the dialog's content.</summary>
	public class DialogFragment : Fragment
	{
		bool cancelable = true;
		bool dismissed;

		public DialogFragment() { }
		protected DialogFragment(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public Android.App.Dialog Dialog { get; private set; }
		public bool ShowsDialog { get; set; } = true;

		public bool Cancelable
		{
			get => cancelable;
			set
			{
				cancelable = value;
				Dialog?.SetCancelable(value);
			}
		}

		public void SetCancelable(bool value) => Cancelable = value;

		public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new Android.App.Dialog(Activity);

		public virtual void OnDismiss(IDialogInterface dialog)
		{
			if (!dismissed)
				Dismiss();
		}

		public virtual void OnCancel(IDialogInterface dialog) { }

		public void Show(FragmentManager manager, string tag)
		{
			dismissed = false;
			manager.BeginTransaction().Add(this, tag).Commit();
		}

		public int Show(FragmentTransaction transaction, string tag)
		{
			dismissed = false;
			return transaction.Add(this, tag).Commit();
		}

		public virtual void Dismiss()
		{
			if (dismissed)
				return;
			dismissed = true;
			Dialog?.Dismiss();
			if (Manager != null && Manager.Added.Contains(this))
				Manager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
		}

		public void DismissAllowingStateLoss() => Dismiss();

		internal override void PerformCreateView(ViewGroup container)
		{
			if (!ShowsDialog)
			{
				base.PerformCreateView(container);
				return;
			}
			Dialog = OnCreateDialog(null);
			var view = OnCreateView(LayoutInflater.From(Host), null, null);
			View = view;
			if (view != null)
			{
				Dialog.SetContentView(view);
				OnViewCreated(view, null);
			}
			Dialog.SetCancelable(cancelable);
			Dialog.CancelEvent += (s, e) => OnCancel(Dialog);
			Dialog.DismissEvent += (s, e) => OnDismiss(Dialog);
		}

		internal override void PerformStart()
		{
			base.PerformStart();
			if (ShowsDialog && Dialog != null && !dismissed)
				Dialog.Show();
		}

		internal override void PerformDestroyView()
		{
			if (ShowsDialog && Dialog != null)
			{
				dismissed = true;
				ActivityThread.HideDialog(Dialog);
			}
			base.PerformDestroyView();
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity host;
		internal readonly List<Fragment> Added = new List<Fragment>();
		readonly List<BackStackRecord> backStack = new List<BackStackRecord>();
		readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
		int hostState;

		internal FragmentManager(FragmentActivity host) { this.host = host; }

		/// <summary>Fragments that are added, or kept in the back stack with a view.</summary>
		internal IEnumerable<Fragment> Active => Added.ToList();

		public IList<Fragment> Fragments => Added.ToList();

		public int BackStackEntryCount => backStack.Count;

		public event EventHandler BackStackChanged;

		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

		public Fragment FindFragmentById(int id) =>
			Added.LastOrDefault(f => f.ContainerId == id) ?? Added.LastOrDefault(f => f.View != null && f.View.Id == id);

		/// <summary>Also a fragment that a transaction on the back stack replaced or removed: it stays with the manager until popped.</summary>
		public Fragment FindFragmentByTag(string tag) =>
			tag == null ? null : Added.LastOrDefault(f => f.TagName == tag) ?? backStack.SelectMany(b => b.Ops)
				.SelectMany(o => (o.Removed ?? new List<Fragment>()).Prepend(o.Fragment))
				.LastOrDefault(f => f.TagName == tag && f.Manager == this);

		internal void Enqueue(FragmentTransaction t)
		{
			lock (pending)
				pending.Add(t);
			ActivityThread.Post(() => ExecutePendingTransactions());
		}

		public bool ExecutePendingTransactions()
		{
			bool any = false;
			while (true)
			{
				FragmentTransaction next;
				lock (pending)
				{
					if (pending.Count == 0)
						return any;
					next = pending[0];
					pending.RemoveAt(0);
				}
				Execute(next);
				any = true;
			}
		}

		internal void Execute(FragmentTransaction t)
		{
			if (host.State == Activity.LifeState.Destroyed)
				return;
			foreach (var op in t.Ops)
				Apply(op, t.AddToStack);
			if (t.AddToStack)
			{
				backStack.Add(new BackStackRecord { Name = t.StackName, Ops = t.Ops });
				BackStackChanged?.Invoke(this, EventArgs.Empty);
			}
			if (t.Ops.Any(o => o.Fragment.HasOptionsMenu))
				host.InvalidateOptionsMenu();
		}

		void Apply(FragmentTransaction.Op op, bool stacked)
		{
			var f = op.Fragment;
			switch (op.Cmd)
			{
				case FragmentTransaction.Cmd.Add:
					AddFragment(f, op.ContainerId, op.Tag);
					break;
				case FragmentTransaction.Cmd.Replace:
					op.Removed = Added.Where(x => x.ContainerId == op.ContainerId && x != f).ToList();
					foreach (var old in op.Removed)
						RemoveFragment(old, stacked);
					AddFragment(f, op.ContainerId, op.Tag);
					break;
				case FragmentTransaction.Cmd.Remove:
					RemoveFragment(f, stacked);
					break;
				case FragmentTransaction.Cmd.Hide:
					SetHidden(f, true);
					break;
				case FragmentTransaction.Cmd.Show:
					SetHidden(f, false);
					break;
			}
			if (stacked)
				f.BackStackNesting++;
		}

		void AddFragment(Fragment f, int containerId, string tag)
		{
			if (Added.Contains(f))
				return;
			f.Manager = this;
			f.ContainerId = containerId;
			if (tag != null)
				f.TagName = tag;
			f.IsRemoving = false;
			Added.Add(f);
			MoveToState(f, hostState);
		}

		/// <summary>A removed fragment kept for the back stack loses its view; one not kept is destroyed.</summary>
		void RemoveFragment(Fragment f, bool keep)
		{
			if (!Added.Remove(f))
				return;
			f.IsRemoving = true;
			MoveToState(f, keep || f.BackStackNesting > 0 ? Fragment.Created : Fragment.Initializing);
		}

		void SetHidden(Fragment f, bool hidden)
		{
			if (f.Hidden == hidden)
				return;
			f.Hidden = hidden;
			if (f.View != null)
				f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
			f.OnHiddenChanged(hidden);
		}

		public void PopBackStack() => ActivityThread.Post(() => PopBackStackImmediate());

		public void PopBackStack(string name, int flags) => ActivityThread.Post(() => PopBackStackImmediate(name, flags));

		public bool PopBackStackImmediate()
		{
			ExecutePendingTransactions();
			if (backStack.Count == 0)
				return false;
			var record = backStack[backStack.Count - 1];
			backStack.RemoveAt(backStack.Count - 1);
			for (int i = record.Ops.Count - 1; i >= 0; i--)
			{
				var op = record.Ops[i];
				op.Fragment.BackStackNesting--;
				switch (op.Cmd)
				{
					case FragmentTransaction.Cmd.Add:
						RemoveFragment(op.Fragment, false);
						break;
					case FragmentTransaction.Cmd.Replace:
						RemoveFragment(op.Fragment, false);
						foreach (var old in op.Removed ?? new List<Fragment>())
							AddFragment(old, old.ContainerId, old.TagName);
						break;
					case FragmentTransaction.Cmd.Remove:
						AddFragment(op.Fragment, op.Fragment.ContainerId, op.Fragment.TagName);
						break;
					case FragmentTransaction.Cmd.Hide:
						SetHidden(op.Fragment, false);
						break;
					case FragmentTransaction.Cmd.Show:
						SetHidden(op.Fragment, true);
						break;
				}
			}
			BackStackChanged?.Invoke(this, EventArgs.Empty);
			host.InvalidateOptionsMenu();
			return true;
		}

		public bool PopBackStackImmediate(string name, int flags)
		{
			if (name == null)
				return PopBackStackImmediate();
			int index = backStack.FindLastIndex(b => b.Name == name);
			if (index < 0)
				return false;
			int target = (flags & 1) != 0 ? index : index + 1;
			bool popped = false;
			while (backStack.Count > target)
				popped |= PopBackStackImmediate();
			return popped;
		}

		/// <summary>The host activity's state moved: every fragment follows it.</summary>
		internal void HostStateChanged(Activity.LifeState state)
		{
			hostState = state switch
			{
				Activity.LifeState.Created => Fragment.ActivityCreated,
				Activity.LifeState.Started => Fragment.Started,
				Activity.LifeState.Resumed => Fragment.Resumed,
				Activity.LifeState.Stopped => Fragment.ActivityCreated,
				_ => Fragment.Initializing,
			};
			if (state == Activity.LifeState.Created)
				ExecutePendingTransactions();
			foreach (var f in Added.ToList())
				MoveToState(f, hostState);
		}

		void MoveToState(Fragment f, int target)
		{
			while (f.State < target)
			{
				switch (f.State)
				{
					case Fragment.Initializing:
						f.Host = host;
						f.Manager = this;
						f.OnAttach(host);
						// Saved state is always null in this stub; the support library passes the
						// saved bundle when a fragment is recreated.
						f.OnCreate(null);
						break;
					case Fragment.Created:
						var container = f.ContainerId != 0 ? host.FindViewById(f.ContainerId) as ViewGroup : null;
						if (f.ContainerId != 0 && container == null && !(f is DialogFragment))
							throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{f.ContainerId:x} ({host.Resources.GetResourceEntryName(f.ContainerId)}) for fragment {f}");
						f.PerformCreateView(container);
						f.OnActivityCreated(null);
						break;
					case Fragment.ActivityCreated:
						f.PerformStart();
						break;
					case Fragment.Started:
						f.OnResume();
						break;
				}
				f.State++;
			}
			while (f.State > target)
			{
				switch (f.State)
				{
					case Fragment.Resumed:
						f.OnPause();
						break;
					case Fragment.Started:
						f.PerformStop();
						break;
					case Fragment.ActivityCreated:
						f.PerformDestroyView();
						break;
					case Fragment.Created:
						f.OnDestroy();
						f.OnDetach();
						f.Host = null;
						break;
				}
				f.State--;
			}
		}

		sealed class BackStackRecord
		{
			public string Name;
			public List<FragmentTransaction.Op> Ops;
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal enum Cmd { Add, Replace, Remove, Hide, Show }

		internal sealed class Op
		{
			public Cmd Cmd;
			public Fragment Fragment;
			public int ContainerId;
			public string Tag;
			public List<Fragment> Removed;
		}

		readonly FragmentManager manager;
		internal readonly List<Op> Ops = new List<Op>();
		internal bool AddToStack;
		internal string StackName;
		bool committed;

		internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

		FragmentTransaction Do(Cmd cmd, Fragment f, int containerId = 0, string tag = null)
		{
			if (f == null)
				throw new Java.Lang.IllegalArgumentException("fragment is null");
			Ops.Add(new Op { Cmd = cmd, Fragment = f, ContainerId = containerId, Tag = tag });
			return this;
		}

		public FragmentTransaction Add(int containerViewId, Fragment fragment) => Do(Cmd.Add, fragment, containerViewId);
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Do(Cmd.Add, fragment, containerViewId, tag);
		public FragmentTransaction Add(Fragment fragment, string tag) => Do(Cmd.Add, fragment, 0, tag);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Do(Cmd.Replace, fragment, containerViewId);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Do(Cmd.Replace, fragment, containerViewId, tag);
		public FragmentTransaction Remove(Fragment fragment) => Do(Cmd.Remove, fragment);
		public FragmentTransaction Hide(Fragment fragment) => Do(Cmd.Hide, fragment);
		public FragmentTransaction Show(Fragment fragment) => Do(Cmd.Show, fragment);
		public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
		public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
		public FragmentTransaction SetTransition(int transit) => this;

		public FragmentTransaction AddToBackStack(string name)
		{
			AddToStack = true;
			StackName = name;
			return this;
		}

		/// <summary>Runs the transaction on the UI thread after the current work, as Android does.</summary>
		public int Commit()
		{
			if (committed)
				throw new Java.Lang.IllegalStateException("commit already called");
			committed = true;
			manager.Enqueue(this);
			// This stub always returns 0; the support library returns the back stack entry id
			// after AddToBackStack, and a negative number otherwise.
			return 0;
		}

		public int CommitAllowingStateLoss() => Commit();

		public void CommitNow()
		{
			// This stub neither rejects a second commit nor refuses AddToBackStack; the support
			// library throws IllegalStateException for both.
			committed = true;
			manager.Execute(this);
		}

		public void CommitNowAllowingStateLoss() => CommitNow();
	}

	/// <summary>Each page is a fragment added to the pager (tag android:switcher:PAGER:POSITION) and kept while the adapter lives.</summary>
	public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
	{
		readonly FragmentManager manager;
		FragmentTransaction current;
		Fragment primary;

		protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }

		public abstract Fragment GetItem(int position);

		public virtual long GetItemId(int position) => position;

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var tag = $"android:switcher:{container.Id}:{GetItemId(position)}";
			var fragment = manager.FindFragmentByTag(tag);
			if (fragment == null)
			{
				fragment = GetItem(position);
				(current ??= manager.BeginTransaction()).Add(container.Id, fragment, tag);
			}
			if (fragment != primary)
				fragment.MenuVisible = false;
			return fragment;
		}

		public override void FinishUpdate(ViewGroup container)
		{
			var t = current;
			current = null;
			t?.CommitNowAllowingStateLoss();
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;

		/// <summary>Only the current page's fragment adds to the options menu.</summary>
		public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
		{
			var fragment = @object as Fragment;
			if (fragment == primary)
				return;
			if (primary != null)
				primary.MenuVisible = false;
			if (fragment != null)
				fragment.MenuVisible = true;
			primary = fragment;
			fragment?.Host?.InvalidateOptionsMenu();
		}
	}

	public class NotificationCompat : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			readonly Notification.Builder builder;

			public Builder(Context context) { builder = new Notification.Builder(context); }

			public Builder SetSmallIcon(int icon) { builder.SetSmallIcon(icon); return this; }
			public Builder SetContentTitle(string title) { builder.SetContentTitle(title); return this; }
			public Builder SetContentText(string text) { builder.SetContentText(text); return this; }
			public Builder SetTicker(string text) { builder.SetTicker(text); return this; }
			public Builder SetAutoCancel(bool autoCancel) { builder.SetAutoCancel(autoCancel); return this; }
			public Builder SetOngoing(bool ongoing) { builder.SetOngoing(ongoing); return this; }
			public Builder SetContentIntent(PendingIntent intent) { builder.SetContentIntent(intent); return this; }
			public Builder SetProgress(int max, int progress, bool indeterminate) { builder.SetProgress(max, progress, indeterminate); return this; }
			public Notification Build() => builder.Build();
		}
	}
}

namespace Android.Support.V7.App
{
	public class NotificationCompat : Android.Support.V4.App.NotificationCompat
	{
		public new class Builder : Android.Support.V4.App.NotificationCompat.Builder
		{
			public Builder(Context context) : base(context) { }
		}
	}
}
