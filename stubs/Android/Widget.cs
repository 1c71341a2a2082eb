// Stand-in for Android.Widget and Android.Webkit.WebView: widgets keep their state (text, checked, selection...), and
// adapter views ask their adapters for their item views so that the items exist to be seen and tapped. Toasts are
// shown by the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
	public class TextView : View
	{
		string text = "";
		ICharSequence formatted;
		int maxLength = -1;

		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public TextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		protected TextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal override void ApplyAttributes(XmlAttributeSet a)
		{
			base.ApplyAttributes(a);
			if (a.Get("text") is { } t)
				text = ResourceTable.Text(t, Context.Resources);
			if (a.Get("hint") is { } h)
				Hint = ResourceTable.Text(h, Context.Resources);
		}

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		public virtual string Text
		{
			get => text;
			set => SetText(value, BufferType.Normal);
		}

		public ICharSequence TextFormatted
		{
			get => formatted ?? new Java.Lang.String(text);
			set => SetText(value, BufferType.Normal);
		}

		public void SetText(string value, BufferType type) => Change(value ?? "", null);

		public void SetText(ICharSequence value, BufferType type) => Change(value?.ToString() ?? "", value);

		public void SetText(int resid) => Change(Context.GetString(resid), null);

		void Change(string value, ICharSequence spanned)
		{
			// The length filter is applied only to an EditText here; Android applies a TextView's
			// input filters whatever its class.
			if (maxLength >= 0 && value.Length > maxLength && this is EditText)
				value = value.Substring(0, maxLength);
			var before = text;
			BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(before, 0, before.Length, value.Length));
			text = value;
			formatted = spanned;
			// Unlike Android, which notifies text watchers on every SetText even when the text is
			// the same, this stub raises TextChanged and AfterTextChanged only when the text
			// differs.
			if (before != value)
			{
				TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, before.Length, value.Length));
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(value)));
			}
		}

		public void Append(string value) => Text = text + value;

		public string Hint { get; set; }
		public InputTypes InputType { get; set; }
		public GravityFlags Gravity { get; set; }
		public TextUtils.TruncateAt Ellipsize { get; set; }
		public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
		public int MaxLines { get; private set; } = int.MaxValue;
		public void SetMaxLines(int maxlines) => MaxLines = maxlines;
		/// <summary>
		/// SetSingleLine(false) leaves MaxLines as it is in this stub; Android lifts the line limit
		/// again.
		/// </summary>
		public void SetSingleLine(bool singleLine) { if (singleLine) MaxLines = 1; }
		/// <summary>
		/// Ignored in this stub; Android fixes both the minimum and the maximum line count.
		/// </summary>
		public void SetLines(int lines) { }
		public void SetTextColor(Color color) => TextColor = color.ToArgb();
		public void SetTypeface(Typeface tf, TypefaceStyle style) => Style = style;
		public void SetTextAppearance(Context context, int resId) { }
		public void SetTextAppearance(int resId) { }
		internal int TextColor;
		internal TypefaceStyle Style;

		/// <summary>
		/// Only a length filter is kept here, and a later call without one keeps the old limit;
		/// Android replaces the whole filter list and applies every filter in it.
		/// </summary>
		public void SetFilters(IInputFilter[] filters)
		{
			foreach (var f in filters ?? new IInputFilter[0])
				if (f is InputFilterLengthFilter l)
					maxLength = l.Max;
		}

		/// <summary>The keyboard's action key (Done, Go...): the EditorAction handlers run.</summary>
		internal bool PerformEditorAction(ImeAction action)
		{
			var handler = EditorAction;
			if (handler == null)
				return false;
			var args = new EditorActionEventArgs(true, action, null);
			handler(this, args);
			return args.Handled;
		}

		internal override string ShownText => text;

		internal override IEnumerable<string> ShownState()
		{
			foreach (var s in base.ShownState())
				yield return s;
			if (string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(Hint))
				yield return $"hint=\"{Hint}\"";
		}

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
			public bool Handled { get; set; }
			public ImeAction ActionId { get; }
			public KeyEvent Event { get; }
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Focusable = true; }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
		public EditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Focusable = true; }

		/// <summary>
		/// The cursor does not move in this stub; Android moves it and throws for an index outside
		/// the text.
		/// </summary>
		public void SetSelection(int index) { }
		public void SelectAll() { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Clickable = true; }
	}

	public abstract class CompoundButton : Button
	{
		bool isChecked;

		protected CompoundButton(Context context) : base(context) { }
		protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected CompoundButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		internal override void ApplyAttributes(XmlAttributeSet a)
		{
			base.ApplyAttributes(a);
			isChecked = a.Get("checked") == "true";
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public virtual bool Checked
		{
			get => isChecked;
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				OnCheckedChanged();
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
			}
		}

		internal virtual void OnCheckedChanged() { }

		public virtual void Toggle() => Checked = !Checked;

		/// <summary>
		/// Android's PerformClick ignores Enabled and returns whether a click listener ran; this
		/// stub refuses a disabled button and otherwise always returns true.
		/// </summary>
		public override bool PerformClick()
		{
			if (!Enabled)
				return false;
			Toggle();
			base.PerformClick();
			return true;
		}

		internal override IEnumerable<string> ShownState()
		{
			yield return isChecked ? "checked" : "unchecked";
			foreach (var s in base.ShownState())
				yield return s;
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public CheckBox(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

		/// <summary>A radio button is checked by a tap, not unchecked.</summary>
		public override void Toggle()
		{
			if (!Checked)
				Checked = true;
		}

		internal override void OnCheckedChanged()
		{
			if (Checked && Parent is RadioGroup g)
				foreach (var other in g.Children.OfType<RadioButton>().Where(r => r != this))
					other.Checked = false;
		}
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup(Context context) : base(context) { }
		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		internal override void ApplyAttributes(XmlAttributeSet a)
		{
			base.ApplyAttributes(a);
			if (ResourceTable.ParseReference(a.Get("src")) is { } r)
				ImageName = r.name;
		}

		internal string ImageName;

		public void SetImageResource(int resId) => ImageName = ResourceTable.NameOf(resId)?.name ?? $"0x{resId:x8}";

		/// <summary>The device shows a bitmap as a PNG file in its folder (images/, named by the bytes, which are kept as
		/// the app handed them) and the screen gives its path.</summary>
		public void SetImageBitmap(Bitmap bm)
		{
			ImageName = null;
			if (bm == null)
				return;
			var folder = Directory.CreateDirectory(Path.Combine(ActivityThread.Home, "images")).FullName;
			ImageName = Path.Combine(folder, System.Convert.ToHexString(SHA256.HashData(bm.Data), 0, 8).ToLowerInvariant() + ".png");
			File.WriteAllBytes(ImageName, bm.Data);
		}

		internal override IEnumerable<string> ShownState()
		{
			if (ImageName != null)
				yield return "image=" + ImageName;
			foreach (var s in base.ShownState())
				yield return s;
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { Clickable = true; }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		public ImageButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Clickable = true; }
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		public ProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		internal override void ApplyAttributes(XmlAttributeSet a)
		{
			base.ApplyAttributes(a);
			Indeterminate = a.Get("indeterminate") != "false" && a.Get("style")?.Contains("Horizontal") != true;
		}

		public bool Indeterminate { get; set; } = true;
		public int Max { get; set; } = 100;
		/// <summary>
		/// Progress is not clamped to 0..Max in this stub; Android constrains it to that range.
		/// </summary>
		public int Progress { get; set; }

		internal override IEnumerable<string> ShownState()
		{
			yield return Indeterminate ? "progress ..." : $"progress {Progress}/{Max}";
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
		protected LinearLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Orientation Orientation { get; set; }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; }
		}
	}

	public enum Orientation { Horizontal = 0, Vertical = 1 }

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
	}

	public class TableLayout : LinearLayout
	{
		public TableLayout(Context context) : base(context) { }
		public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class TableRow : LinearLayout
	{
		public TableRow(Context context) : base(context) { }
		public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class NumberPicker : LinearLayout
	{
		int value;

		public NumberPicker(Context context) : base(context) { }
		public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public int MinValue { get; set; }
		public int MaxValue { get; set; }
		public bool WrapSelectorWheel { get; set; }
		internal string[] DisplayedValues;

		public event EventHandler<ValueChangeEventArgs> ValueChanged;

		public int Value
		{
			get => value;
			// This stub always clamps; Android wraps the value round the range instead when
			// WrapSelectorWheel is on.
			set => this.value = System.Math.Max(MinValue, System.Math.Min(MaxValue, value));
		}

		public void SetDisplayedValues(string[] displayedValues) => DisplayedValues = displayedValues;

		/// <summary>The user turns the wheel to a value: ValueChanged is raised as Android does for a user change.</summary>
		internal void UserSet(int newValue)
		{
			var old = value;
			Value = newValue;
			if (old != value)
				ValueChanged?.Invoke(this, new ValueChangeEventArgs(old, value));
		}

		internal override string ShownText =>
			DisplayedValues != null && value - MinValue >= 0 && value - MinValue < DisplayedValues.Length ? DisplayedValues[value - MinValue] : value.ToString();

		internal override IEnumerable<string> ShownState()
		{
			yield return $"range {MinValue}..{MaxValue}";
		}

		public class ValueChangeEventArgs : EventArgs
		{
			public ValueChangeEventArgs(int oldVal, int newVal) { OldVal = oldVal; NewVal = newVal; }
			public int OldVal { get; }
			public int NewVal { get; }
		}
	}

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		readonly string text;

		Toast(string text, ToastLength duration) { this.text = text; Duration = duration; }

		public ToastLength Duration { get; set; }

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);
		public static Toast MakeText(Context context, ICharSequence text, ToastLength duration) => new Toast(text?.ToString(), duration);
		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId), duration);

		public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }

		public void Show() => ActivityThread.ShowToast(text, Duration == ToastLength.Long ? 3500 : 2000);

		public void Cancel() { }
	}

	// ---- adapters ----

	public interface IAdapter : Android.Runtime.IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		bool HasStableIds { get; }
		bool IsEmpty { get; }
	}

	public interface IListAdapter : IAdapter { }

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView(int position, View convertView, ViewGroup parent);
	}

	/// <summary>Adapters tell the views that show them when their data changed.</summary>
	internal interface IObservableAdapter
	{
		void Observe(Action changed);
		void Forget(Action changed);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter, IObservableAdapter
	{
		readonly List<Action> observers = new List<Action>();

		protected BaseAdapter() { }
		protected BaseAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual bool HasStableIds => false;
		public virtual bool IsEmpty => Count == 0;
		public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
		public virtual int ViewTypeCount => 1;
		public virtual int GetItemViewType(int position) => 0;
		public virtual bool IsEnabled(int position) => true;

		public virtual void NotifyDataSetChanged()
		{
			List<Action> copy;
			lock (observers)
				copy = observers.ToList();
			foreach (var o in copy)
				o();
		}

		public virtual void NotifyDataSetInvalidated() => NotifyDataSetChanged();

		void IObservableAdapter.Observe(Action changed) { lock (observers) observers.Add(changed); }
		void IObservableAdapter.Forget(Action changed) { lock (observers) observers.Remove(changed); }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		protected BaseAdapter() { }
		public abstract T this[int position] { get; }

		public override Java.Lang.Object GetItem(int position) => this[position] is Java.Lang.Object o ? o : new Boxed(this[position]);
	}

	/// <summary>Shows each item's text in the given layout (its TextView, or the TextView with the given id or id text1).</summary>
	public class ArrayAdapter : BaseAdapter, IFilterable
	{
		readonly Context context;
		readonly int resource;
		readonly int textViewId;
		int dropDownResource;
		internal readonly List<object> Items;

		public ArrayAdapter(Context context, int textViewResourceId) : this(context, textViewResourceId, 0, new List<object>()) { }

		internal ArrayAdapter(Context context, int resource, int textViewResourceId, List<object> items)
		{
			this.context = context;
			this.resource = dropDownResource = resource;
			textViewId = textViewResourceId;
			Items = items;
		}

		public Context Context => context;
		public override int Count => Items.Count;
		public override Java.Lang.Object GetItem(int position) => Items[position] as Java.Lang.Object ?? new Boxed(Items[position]);
		public override long GetItemId(int position) => position;
		public void Clear() { Items.Clear(); NotifyDataSetChanged(); }
		public void SetDropDownViewResource(int resource) => dropDownResource = resource;
		/// <summary>
		/// Always null in this stub; Android's ArrayAdapter returns a filter over its items.
		/// </summary>
		public Filter Filter => null;

		public override View GetView(int position, View convertView, ViewGroup parent) => Make(position, resource, parent);
		public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Make(position, dropDownResource, parent);

		View Make(int position, int layout, ViewGroup parent)
		{
			var view = LayoutInflater.From(context).Inflate(layout, parent, false);
			// With no TextView found, the view is returned without text; Android throws instead.
			// Without a given id, Android casts the whole view to a TextView and does not look for
			// text1.
			var text = textViewId != 0 ? view.FindViewById<TextView>(textViewId) : view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
			if (text != null)
				text.Text = Items[position]?.ToString();
			return view;
		}
	}

	public class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId) { }
		public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId, 0, objects.Cast<object>().ToList()) { }
		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, 0, objects.Cast<object>().ToList()) { }
		public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, objects.Cast<object>().ToList()) { }

		public new T GetItem(int position) => (T)Items[position];
		public int GetPosition(T item) => Items.IndexOf(item);
		public void Add(T item) { Items.Add(item); NotifyDataSetChanged(); }
		public void AddAll(ICollection<T> collection) { Items.AddRange(collection.Cast<object>()); NotifyDataSetChanged(); }
	}

	public interface IExpandableListAdapter : Android.Runtime.IJavaObject
	{
		int GroupCount { get; }
		Java.Lang.Object GetGroup(int groupPosition);
		long GetGroupId(int groupPosition);
		int GetChildrenCount(int groupPosition);
		Java.Lang.Object GetChild(int groupPosition, int childPosition);
		long GetChildId(int groupPosition, int childPosition);
		View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
		View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
		bool IsChildSelectable(int groupPosition, int childPosition);
		bool HasStableIds { get; }
	}

	public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter, IObservableAdapter
	{
		readonly List<Action> observers = new List<Action>();

		protected BaseExpandableListAdapter() { }

		public abstract int GroupCount { get; }
		public abstract Java.Lang.Object GetGroup(int groupPosition);
		public abstract long GetGroupId(int groupPosition);
		public abstract int GetChildrenCount(int groupPosition);
		public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
		public abstract long GetChildId(int groupPosition, int childPosition);
		public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
		public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
		public abstract bool IsChildSelectable(int groupPosition, int childPosition);
		public abstract bool HasStableIds { get; }

		public virtual void NotifyDataSetChanged()
		{
			List<Action> copy;
			lock (observers)
				copy = observers.ToList();
			foreach (var o in copy)
				o();
		}

		public virtual void NotifyDataSetInvalidated() => NotifyDataSetChanged();

		void IObservableAdapter.Observe(Action changed) { lock (observers) observers.Add(changed); }
		void IObservableAdapter.Forget(Action changed) { lock (observers) observers.Remove(changed); }
	}

	public interface IFilterable : Android.Runtime.IJavaObject
	{
		Filter Filter { get; }
	}

	public class FilterResults : Java.Lang.Object
	{
		public FilterResults() { }
		public int Count { get; set; }
		public Java.Lang.Object Values { get; set; }
	}

	/// <summary>Filters on a worker thread, then publishes the results on the UI thread, as Android does.</summary>
	public abstract class Filter : Java.Lang.Object
	{
		protected Filter() { }

		protected abstract FilterResults PerformFiltering(ICharSequence constraint);
		protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

		public void InvokeFilter(string constraint) => InvokeFilter(constraint == null ? null : new Java.Lang.String(constraint));

		public void InvokeFilter(ICharSequence constraint)
		{
			System.Threading.Tasks.Task.Run(() =>
			{
				FilterResults results;
				try { results = PerformFiltering(constraint); }
				catch (System.Exception e)
				{
					ActivityThread.Post(() => ActivityThread.ReportUncaught(e));
					return;
				}
				ActivityThread.Post(() => PublishResults(constraint, results));
			});
		}
	}

	// ---- adapter views ----

	public abstract class AdapterView : ViewGroup
	{
		public const int InvalidPosition = -1;

		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		public event EventHandler<NothingSelectedEventArgs> NothingSelected;

		internal abstract int ItemCount { get; }
		internal abstract long ItemId(int position);
		internal abstract View ItemView(int position);

		public bool PerformItemClick(View view, int position, long id)
		{
			var handler = ItemClick;
			if (handler == null)
				return false;
			handler(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}

		/// <summary>A tap on item N: its own click handlers if it has them, else the list's ItemClick.</summary>
		internal virtual bool TapItem(int position)
		{
			if (position < 0 || position >= ItemCount)
				return false;
			var view = ItemView(position);
			if (view != null && view.HasClickHandler)
				return view.PerformClick();
			return PerformItemClick(view, position, ItemId(position));
		}

		internal void RaiseItemSelected(View view, int position, long id)
		{
			if (position < 0)
				NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
			else
				ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, id));
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemLongClickEventArgs : EventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
			public bool Handled { get; set; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class NothingSelectedEventArgs : EventArgs
		{
			public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
			public AdapterView Parent { get; }
		}
	}

	/// <summary>An adapter view whose children are the adapter's item views, rebuilt whenever the adapter says its data changed.</summary>
	public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		T adapter;
		readonly Action changed;
		bool rebuildPosted;

		protected AdapterView(Context context) : base(context) { changed = DataChanged; }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { changed = DataChanged; }

		internal override void ApplyAttributes(XmlAttributeSet a)
		{
			base.ApplyAttributes(a);
			if (ResourceTable.ParseReference(a.Get("entries")) is { } r && r.type == "array")
			{
				var id = ResourceTable.IdOf("array", r.name);
				var items = id != 0 ? Context.Resources.GetStringArray(id) : (string[])ResourceTable.Lookup("array", r.name, "", "") ?? new string[0];
				EntriesAdapter(items);
			}
		}

		internal virtual void EntriesAdapter(string[] items) { }

		public virtual T Adapter
		{
			get => adapter;
			set
			{
				(adapter as IObservableAdapter)?.Forget(changed);
				adapter = value;
				(adapter as IObservableAdapter)?.Observe(changed);
				Rebuild();
				AdapterChanged();
			}
		}

		internal virtual void AdapterChanged() { }

		void DataChanged()
		{
			if (ActivityThread.Main == null || ActivityThread.Main.IsCurrentThread)
			{
				Rebuild();
				AdapterChanged();
			}
			else if (!rebuildPosted)
			{
				rebuildPosted = true;
				ActivityThread.Post(() =>
				{
					rebuildPosted = false;
					Rebuild();
					AdapterChanged();
				});
			}
		}

		internal AbsListView.IRecyclerListener RecyclerListener;

		/// <summary>Asks the adapter for every item view again.</summary>
		internal virtual void Rebuild()
		{
			foreach (var old in Children.ToList())
			{
				RemoveView(old);
				RecyclerListener?.OnMovedToScrapHeap(old);
			}
			if (adapter == null)
				return;
			for (int i = 0; i < adapter.Count; i++)
				AddView(adapter.GetView(i, null, this) ?? new View(Context));
		}

		internal override int ItemCount => adapter?.Count ?? 0;
		internal override long ItemId(int position) => adapter.GetItemId(position);
		internal override View ItemView(int position) => GetChildAt(position);

		public Java.Lang.Object GetItemAtPosition(int position) => adapter?.GetItem(position);
		public long GetItemIdAtPosition(int position) => adapter?.GetItemId(position) ?? -1;
		public int Count => ItemCount;
	}

	public abstract class AbsListView : AdapterView<IListAdapter>
	{
		protected AbsListView(Context context) : base(context) { }
		protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public interface IRecyclerListener : Android.Runtime.IJavaObject
		{
			void OnMovedToScrapHeap(View view);
		}

		public void SetRecyclerListener(IRecyclerListener listener) => RecyclerListener = listener;
		public void SmoothScrollToPosition(int position) { }
		public void SmoothScrollToPositionFromTop(int position, int offset) { }
		public void InvalidateViews() => Rebuild();
		public ChoiceMode ChoiceMode { get; set; }
		readonly HashSet<int> checkedItems = new HashSet<int>();
		public void SetItemChecked(int position, bool value)
		{
			// With ChoiceMode None the check is still recorded in this stub; Android ignores
			// SetItemChecked in that mode.
			if (ChoiceMode == ChoiceMode.Single)
				checkedItems.Clear();
			if (value) checkedItems.Add(position); else checkedItems.Remove(position);
		}
		public bool IsItemChecked(int position) => checkedItems.Contains(position);
		public int CheckedItemPosition => checkedItems.Count == 1 ? checkedItems.First() : InvalidPosition;

		internal override void EntriesAdapter(string[] items) => Adapter = new ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleListItem1, items);
	}

	public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

	public class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }

		public bool ItemsCanFocus { get; set; }
		public void SetSelectionFromTop(int position, int y) { }
		public void SetSelection(int position) { }
	}

	/// <summary>Shows each group, and the children of the expanded groups, in order.</summary>
	public class ExpandableListView : ListView
	{
		IExpandableListAdapter expandable;
		readonly HashSet<int> expanded = new HashSet<int>();
		readonly Action changed;
		readonly List<(int group, int child)> positions = new List<(int, int)>();

		public ExpandableListView(Context context) : base(context) { changed = Refresh; }
		public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { changed = Refresh; }
		public ExpandableListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { changed = Refresh; }

		public event EventHandler<GroupClickEventArgs> GroupClick;
		public event EventHandler<ChildClickEventArgs> ChildClick;
		public event EventHandler<GroupExpandEventArgs> GroupExpand;
		public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

		public IExpandableListAdapter ExpandableListAdapter => expandable;

		public void SetAdapter(IExpandableListAdapter adapter)
		{
			(expandable as IObservableAdapter)?.Forget(changed);
			expandable = adapter;
			(expandable as IObservableAdapter)?.Observe(changed);
			Refresh();
		}

		void Refresh()
		{
			if (ActivityThread.Main != null && !ActivityThread.Main.IsCurrentThread)
			{
				ActivityThread.Post(Refresh);
				return;
			}
			Rebuild();
		}

		internal override void Rebuild()
		{
			foreach (var old in Children.ToList())
			{
				RemoveView(old);
				RecyclerListener?.OnMovedToScrapHeap(old);
			}
			positions.Clear();
			if (expandable == null)
				return;
			expanded.RemoveWhere(g => g >= expandable.GroupCount);
			for (int g = 0; g < expandable.GroupCount; g++)
			{
				bool isExpanded = expanded.Contains(g);
				AddView(expandable.GetGroupView(g, isExpanded, null, this) ?? new View(Context));
				positions.Add((g, -1));
				if (!isExpanded)
					continue;
				int n = expandable.GetChildrenCount(g);
				for (int c = 0; c < n; c++)
				{
					AddView(expandable.GetChildView(g, c, c == n - 1, null, this) ?? new View(Context));
					positions.Add((g, c));
				}
			}
		}

		internal int FlatPosition(int group, int child) => positions.IndexOf((group, child));
		internal IReadOnlyList<(int group, int child)> Positions => positions;

		public bool IsGroupExpanded(int groupPosition) => expanded.Contains(groupPosition);

		public bool ExpandGroup(int groupPosition) => ExpandGroup(groupPosition, false);

		public bool ExpandGroup(int groupPosition, bool animate)
		{
			if (expandable == null || groupPosition < 0 || groupPosition >= expandable.GroupCount || !expanded.Add(groupPosition))
				return false;
			Rebuild();
			GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition));
			return true;
		}

		public bool CollapseGroup(int groupPosition)
		{
			if (!expanded.Remove(groupPosition))
				return false;
			Rebuild();
			GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition));
			return true;
		}

		public bool SetSelectedChild(int groupPosition, int childPosition, bool shouldExpandGroup)
		{
			if (shouldExpandGroup)
				ExpandGroup(groupPosition);
			return expanded.Contains(groupPosition);
		}

		public void SetSelectedGroup(int groupPosition) { }

		/// <summary>A tap on a group: GroupClick handlers first (a handled click does nothing more), else the group expands or collapses.</summary>
		internal bool TapGroup(int group)
		{
			if (expandable == null || group < 0 || group >= expandable.GroupCount)
				return false;
			var view = GetChildAt(FlatPosition(group, -1));
			if (view != null && view.HasClickHandler)
				return view.PerformClick();
			var handler = GroupClick;
			if (handler != null)
			{
				var args = new GroupClickEventArgs(true, this, view, group, expandable.GetGroupId(group));
				handler(this, args);
				if (args.Handled)
					return true;
			}
			if (IsGroupExpanded(group))
				CollapseGroup(group);
			else
				ExpandGroup(group);
			return true;
		}

		internal bool TapChild(int group, int child)
		{
			var flat = FlatPosition(group, child);
			if (flat < 0)
				return false;
			var view = GetChildAt(flat);
			if (view != null && view.HasClickHandler)
				return view.PerformClick();
			var handler = ChildClick;
			if (handler == null)
				return false;
			handler(this, new ChildClickEventArgs(true, this, view, group, child, expandable.GetChildId(group, child)));
			return true;
		}

		internal override bool TapItem(int position)
		{
			if (position < 0 || position >= positions.Count)
				return false;
			var (g, c) = positions[position];
			return c < 0 ? TapGroup(g) : TapChild(g, c);
		}

		internal override int ItemCount => positions.Count;

		public class GroupClickEventArgs : EventArgs
		{
			public GroupClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, long id)
			{ Handled = handled; Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; Id = id; }
			public bool Handled { get; set; }
			public ExpandableListView Parent { get; }
			public View ClickedView { get; }
			public int GroupPosition { get; }
			public long Id { get; }
		}

		public class ChildClickEventArgs : EventArgs
		{
			public ChildClickEventArgs(bool handled, ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id)
			{ Handled = handled; Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; ChildPosition = childPosition; Id = id; }
			public bool Handled { get; set; }
			public ExpandableListView Parent { get; }
			public View ClickedView { get; }
			public int GroupPosition { get; }
			public int ChildPosition { get; }
			public long Id { get; }
		}

		public class GroupExpandEventArgs : EventArgs
		{
			public GroupExpandEventArgs(int groupPosition) { GroupPosition = groupPosition; }
			public int GroupPosition { get; }
		}

		public class GroupCollapseEventArgs : EventArgs
		{
			public GroupCollapseEventArgs(int groupPosition) { GroupPosition = groupPosition; }
			public int GroupPosition { get; }
		}
	}

	public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
	{
		int selected = InvalidPosition;
		int reported = InvalidPosition;
		bool pending;

		protected AbsSpinner(Context context) : base(context) { }
		protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

		internal override void EntriesAdapter(string[] items) => Adapter = new ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleSpinnerItem, items);

		public int SelectedItemPosition => selected;
		public long SelectedItemId => selected >= 0 && Adapter != null ? Adapter.GetItemId(selected) : long.MinValue;
		public Java.Lang.Object SelectedItem => selected >= 0 && Adapter != null ? Adapter.GetItem(selected) : null;

		/// <summary>Only the selected item is shown; all items are built so the device can list them.</summary>
		internal override IEnumerable<View> ShownChildren => selected >= 0 && selected < ChildCount ? new[] { GetChildAt(selected) } : Enumerable.Empty<View>();

		internal override void AdapterChanged()
		{
			var count = ItemCount;
			if (count == 0)
				selected = InvalidPosition;
			else if (selected < 0 || selected >= count)
				selected = 0;
			ScheduleSelectionEvent();
		}

		public void SetSelection(int position) => SetSelection(position, false);

		public void SetSelection(int position, bool animate)
		{
			if (position < 0 || position >= ItemCount)
				return;
			selected = position;
			ScheduleSelectionEvent();
		}

		/// <summary>ItemSelected comes on the next layout pass, once, when the selection differs from the last one reported.</summary>
		void ScheduleSelectionEvent()
		{
			if (pending)
				return;
			pending = true;
			ActivityThread.Post(() =>
			{
				pending = false;
				if (selected == reported)
					return;
				reported = selected;
				RaiseItemSelected(selected >= 0 ? GetChildAt(selected) : null, selected, selected >= 0 ? ItemId(selected) : -1);
			});
		}

		internal override bool TapItem(int position)
		{
			if (position < 0 || position >= ItemCount)
				return false;
			SetSelection(position);
			return true;
		}

		internal override IEnumerable<string> ShownState()
		{
			foreach (var s in base.ShownState())
				yield return s;
			yield return "selected item " + selected;
		}
	}

	public class Spinner : AbsSpinner
	{
		public Spinner(Context context) : base(context) { }
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public Spinner(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }
	}

}

namespace Android.Webkit
{
	using Android.Content;
	using Android.Util;
	using Android.Views;

	/// <summary>Keeps the page it is given; the device shows its text without the markup.</summary>
	public class WebView : ViewGroup
	{
		public WebView(Context context) : base(context) { }
		public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		internal string Html;
		internal string Url;

		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { Html = data; Url = baseUrl; }
		public void LoadData(string data, string mimeType, string encoding) => Html = data;
		public void LoadUrl(string url) { Url = url; Html = null; }

		internal override string ShownText => Html != null ? Android.Text.Html.ToPlainText(Html) : Url;
	}
}
