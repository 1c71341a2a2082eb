// Stand-in for Android.App.Dialog, AlertDialog, ProgressDialog and the support v7 AlertDialog: a dialog is a window of
// views (title, message, custom view, item list, buttons) that the device shows over the activity; a button or an item
// runs its handler and closes the dialog, back cancels a cancelable one.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Android.App
{
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		bool cancelable = true;
		bool created;
		bool showing;
		internal readonly LinearLayout Content;
		internal string Title;

		public Dialog(Context context)
		{
			Context = context;
			Owner = context as Activity ?? ActivityThread.Top;
			Content = new LinearLayout(context) { Orientation = Orientation.Vertical };
		}

		public Context Context { get; }
		internal Activity Owner { get; }
		public bool IsShowing => showing;
		internal bool IsCancelable => cancelable;

		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public event EventHandler ShowEvent;

		public void SetCancelable(bool flag) => cancelable = flag;
		/// <summary>
		/// Ignored in this stub; in Android, a touch outside a cancelable dialog cancels it when
		/// this is true.
		/// </summary>
		public void SetCanceledOnTouchOutside(bool cancel) { }

		public virtual void SetTitle(string title) => Title = title;
		public void SetTitle(int titleId) => SetTitle(Context.GetString(titleId));

		public virtual void SetContentView(View view)
		{
			Content.RemoveAllViews();
			Content.AddView(view);
		}

		public void SetContentView(int layoutResID)
		{
			Content.RemoveAllViews();
			LayoutInflater.From(Context).Inflate(layoutResID, Content, true);
		}

		public View FindViewById(int id) => Content.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => (T)Content.FindViewById(id);

		protected virtual void OnCreate(Bundle savedInstanceState) { }

		public virtual void Show() => ActivityThread.OnUiThread(() =>
		{
			if (!created)
			{
				created = true;
				OnCreate(null);
			}
			if (showing)
				return;
			showing = true;
			ActivityThread.ShowDialog(this);
			ShowEvent?.Invoke(this, EventArgs.Empty);
		});

		public void Dismiss() => ActivityThread.OnUiThread(() =>
		{
			if (!showing)
				return;
			showing = false;
			ActivityThread.HideDialog(this);
			DismissEvent?.Invoke(this, EventArgs.Empty);
		});

		public void Hide() => ActivityThread.OnUiThread(() => ActivityThread.HideDialog(this));

		public void Cancel() => ActivityThread.OnUiThread(() =>
		{
			if (!showing)
				return;
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		});

		public virtual void OnBackPressed()
		{
			if (cancelable)
				Cancel();
		}

		public override string ToString() => GetType().Name + (Title != null ? " \"" + Title + "\"" : "");
	}

	/// <summary>What an alert builder was told; both AlertDialogs are built from it.</summary>
	internal sealed class AlertParams
	{
		public string Title, Message;
		public int Icon;
		public View View;
		public bool Cancelable = true;
		public readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> Buttons = new();
		public IListAdapter Adapter;
		public EventHandler<DialogClickEventArgs> ItemHandler;
		public string[] Items;
	}

	/// <summary>What the builders of both alert dialogs (the platform's and the support library's) keep and set.</summary>
	public abstract class AlertDialogBuilder<TBuilder, TDialog> : Java.Lang.Object
		where TBuilder : AlertDialogBuilder<TBuilder, TDialog> where TDialog : Dialog
	{
		readonly Context context;
		internal readonly AlertParams p = new AlertParams();

		protected AlertDialogBuilder(Context context) { this.context = context; }

		TBuilder This => (TBuilder)this;
		public Context Context => context;
		public TBuilder SetTitle(string title) { p.Title = title; return This; }
		public TBuilder SetTitle(int titleId) { p.Title = context.GetString(titleId); return This; }
		public TBuilder SetMessage(string message) { p.Message = message; return This; }
		public TBuilder SetMessage(int messageId) { p.Message = context.GetString(messageId); return This; }
		public TBuilder SetMessage(ICharSequence message) { p.Message = message?.ToString(); return This; }
		public TBuilder SetIcon(int iconId) { p.Icon = iconId; return This; }
		public TBuilder SetView(View view) { p.View = view; return This; }
		public TBuilder SetCancelable(bool cancelable) { p.Cancelable = cancelable; return This; }
		public TBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { p.Buttons[(int)DialogButtonType.Positive] = (text, handler); return This; }
		public TBuilder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(context.GetString(textId), handler);
		public TBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { p.Buttons[(int)DialogButtonType.Negative] = (text, handler); return This; }
		public TBuilder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(context.GetString(textId), handler);
		public TBuilder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { p.Buttons[(int)DialogButtonType.Neutral] = (text, handler); return This; }
		public TBuilder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(context.GetString(textId), handler);
		public TBuilder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { p.Items = items; p.ItemHandler = handler; return This; }
		public TBuilder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { p.Adapter = adapter; p.ItemHandler = handler; return This; }
		public abstract TDialog Create();

		public TDialog Show()
		{
			var d = Create();
			d.Show();
			return d;
		}
	}

	public class AlertDialog : Dialog
	{
		internal readonly AlertParams P = new AlertParams();
		TextView titleView, messageView;
		readonly Dictionary<int, Button> buttons = new();

		protected internal AlertDialog(Context context) : base(context) { }

		internal AlertDialog(Context context, AlertParams p) : base(context)
		{
			P = p;
			Title = p.Title;
			SetCancelable(p.Cancelable);
		}

		public ListView ListView { get; private set; }

		public override void SetTitle(string title)
		{
			base.SetTitle(title);
			P.Title = title;
			if (titleView != null)
				titleView.Text = title;
		}

		public void SetMessage(string message)
		{
			P.Message = message;
			if (messageView != null)
				messageView.Text = message;
		}

		public void SetMessage(ICharSequence message) => SetMessage(message?.ToString());

		/// <summary>
		/// The icon is stored but Build never lays it out, unlike Android, which shows it beside
		/// the title.
		/// </summary>
		public void SetIcon(int resId) => P.Icon = resId;

		public void SetView(View view) => P.View = view;

		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => P.Buttons[whichButton] = (text, handler);

		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton((int)DialogButtonType.Positive, text, handler);

		public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var b) ? b : null;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			Build(Context, this);
		}

		/// <summary>Lays the dialog out: title, message, custom view, item list, then the buttons (positive, negative, neutral).</summary>
		internal void Build(Context context, Dialog dialog)
		{
			var root = Content;
			if (P.Title != null)
				root.AddView(titleView = new TextView(context) { Text = P.Title });
			if (P.Message != null)
				root.AddView(messageView = new TextView(context) { Text = P.Message });
			BuildExtra(context, root);
			if (P.View != null)
			{
				(P.View.Parent as ViewGroup)?.RemoveView(P.View);
				root.AddView(P.View);
			}
			var adapter = P.Adapter ?? (P.Items != null ? new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleListItem1, P.Items) : null);
			if (adapter != null)
			{
				ListView = new ListView(context) { Adapter = adapter };
				ListView.ItemClick += (s, e) =>
				{
					P.ItemHandler?.Invoke(dialog, new DialogClickEventArgs(e.Position));
					dialog.Dismiss();
				};
				root.AddView(ListView);
			}
			foreach (var which in new[] { (int)DialogButtonType.Positive, (int)DialogButtonType.Negative, (int)DialogButtonType.Neutral })
			{
				if (!P.Buttons.TryGetValue(which, out var b))
					continue;
				var button = new Button(context) { Text = b.text };
				button.Click += (s, e) =>
				{
					b.handler?.Invoke(dialog, new DialogClickEventArgs(which));
					dialog.Dismiss();
				};
				buttons[which] = button;
				root.AddView(button);
			}
		}

		internal virtual void BuildExtra(Context context, LinearLayout root) { }

		public class Builder : AlertDialogBuilder<Builder, AlertDialog>
		{
			public Builder(Context context) : base(context) { }
			public override AlertDialog Create() => new AlertDialog(Context, p);
		}
	}

	public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

	public class ProgressDialog : AlertDialog
	{
		ProgressBar bar;
		int max = 100, progress;
		bool indeterminate;
		ProgressDialogStyle style;

		public ProgressDialog(Context context) : base(context) { }

		public static ProgressDialog Show(Context context, string title, string message) => Show(context, title, message, false, false);

		public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) => Show(context, title, message, indeterminate, false);

		public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
		{
			var d = new ProgressDialog(context);
			d.SetTitle(title);
			d.SetMessage(message);
			d.Indeterminate = indeterminate;
			d.SetCancelable(cancelable);
			d.Show();
			return d;
		}

		public void SetProgressStyle(ProgressDialogStyle style) => this.style = style;

		/// <summary>
		/// Ignored in this stub; Android uses the format for the count shown beside a horizontal
		/// bar.
		/// </summary>
		public void SetProgressNumberFormat(string format) { }

		public bool Indeterminate
		{
			get => indeterminate;
			set
			{
				indeterminate = value;
				if (bar != null)
					bar.Indeterminate = value;
			}
		}

		public int Max
		{
			get => max;
			set
			{
				max = value;
				if (bar != null)
					bar.Max = value;
			}
		}

		public int Progress
		{
			get => progress;
			set
			{
				progress = value;
				if (bar != null)
					bar.Progress = value;
			}
		}

		internal override void BuildExtra(Context context, LinearLayout root)
		{
			bar = new ProgressBar(context) { Indeterminate = indeterminate || style == ProgressDialogStyle.Spinner, Max = max, Progress = progress };
			root.AddView(bar);
		}
	}
}

namespace Android.Support.V7.App
{
	using Android.App;

	public class AppCompatDialog : Dialog
	{
		public AppCompatDialog(Context context) : base(context) { }
	}

	public class AlertDialog : AppCompatDialog
	{
		readonly Android.App.AlertDialog inner;

		internal AlertDialog(Context context, AlertParams p) : base(context)
		{
			inner = new Android.App.AlertDialog(context, p);
			Title = p.Title;
			SetCancelable(p.Cancelable);
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			foreach (var v in BuildInto().ToList())
				Content.AddView(v);
		}

		IEnumerable<View> BuildInto()
		{
			inner.Build(Context, this);
			var views = inner.Content.Children.ToList();
			inner.Content.RemoveAllViews();
			return views;
		}

		public Button GetButton(int whichButton) => inner.GetButton(whichButton);
		public ListView ListView => inner.ListView;

		public void SetMessage(string message) => inner.SetMessage(message);

		public class Builder : AlertDialogBuilder<Builder, AlertDialog>
		{
			public Builder(Context context) : base(context) { }
			public override AlertDialog Create() => new AlertDialog(Context, p);
		}
	}
}
