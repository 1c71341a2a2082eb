// Stand-in for Android.Preferences: a PreferenceActivity lists the preferences of a Resources/xml file (categories,
// check boxes, lists, edit texts); a tap on a check box toggles it, a tap on a list opens its choices and a tap on an
// edit text opens a dialog with its text (OK keeps it), and the value is kept in the default shared preferences
// (PACKAGE_preferences.xml in the device's data folder).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
			SharedPreferences.Open(ActivityThread.Package.Name + "_preferences");
	}

	public class Preference : Java.Lang.Object
	{
		internal PreferenceGroup ParentGroup;
		protected internal Context Context;

		public string Key { get; set; }
		public string Title { get; set; }
		public string Summary { get; set; }
		internal string DefaultValue;

		public void SetDefaultValue(Java.Lang.Object defaultValue) => DefaultValue = defaultValue?.ToString();

		public event EventHandler<PreferenceChangeEventArgs> PreferenceChange;

		internal bool ChangeRequested(object newValue)
		{
			var handler = PreferenceChange;
			if (handler == null)
				return true;
			var args = new PreferenceChangeEventArgs(true, this, newValue is Java.Lang.Object o ? o : new Java.Lang.Boxed(newValue));
			handler(this, args);
			return args.Handled;
		}

		internal static ISharedPreferences Store => PreferenceManager.GetDefaultSharedPreferences(null);

		/// <summary>The row the list shows for this preference.</summary>
		internal virtual View MakeView(Context context)
		{
			var row = new LinearLayout(context) { Orientation = Orientation.Vertical };
			row.AddView(new TextView(context) { Text = Title });
			if (Summary != null)
				row.AddView(new TextView(context) { Text = Summary });
			return row;
		}

		internal virtual void Tap(Activity activity) { }

		public class PreferenceChangeEventArgs : EventArgs
		{
			public PreferenceChangeEventArgs(bool handled, Preference preference, Java.Lang.Object newValue)
			{ Handled = handled; Preference = preference; NewValue = newValue; }
			public bool Handled { get; set; }
			public Preference Preference { get; }
			public Java.Lang.Object NewValue { get; }
		}
	}

	public class PreferenceGroup : Preference
	{
		internal readonly List<Preference> Items = new List<Preference>();

		/// <summary>Takes the preference off the screen: the preference activity's list shows the rest.</summary>
		public bool RemovePreference(Preference preference)
		{
			if (preference == null || !Items.Remove(preference))
				return false;
			(Context as PreferenceActivity)?.Refresh();
			return true;
		}

		public void AddPreference(Preference preference)
		{
			preference.ParentGroup = this;
			Items.Add(preference);
		}

		public Preference FindPreference(string key)
		{
			foreach (var p in Items)
			{
				if (p.Key == key)
					return p;
				if (p is PreferenceGroup g && g.FindPreference(key) is { } found)
					return found;
			}
			return null;
		}

		internal IEnumerable<Preference> Flatten()
		{
			foreach (var p in Items)
			{
				yield return p;
				if (p is PreferenceCategory c)
					foreach (var inner in c.Flatten())
						yield return inner;
			}
		}
	}

	public class PreferenceCategory : PreferenceGroup
	{
		internal override View MakeView(Context context) => new TextView(context) { Text = Title };
	}

	/// <summary>
	/// A nested screen is listed as a single row, and tapping it does nothing, where Android opens
	/// its preferences as a screen of their own.
	/// </summary>
	public class PreferenceScreen : PreferenceGroup { }

	public class CheckBoxPreference : Preference
	{
		public bool Checked
		{
			get => Store.GetBoolean(Key, DefaultValue == "true");
			set => Store.Edit().PutBoolean(Key, value).Commit();
		}

		internal override View MakeView(Context context)
		{
			var row = (LinearLayout)base.MakeView(context);
			var box = new CheckBox(context) { Checked = Checked, Clickable = false };
			row.AddView(box);
			return row;
		}

		internal override void Tap(Activity activity)
		{
			if (ChangeRequested(!Checked))
				Checked = !Checked;
		}
	}

	public class ListPreference : Preference
	{
		string[] entries = new string[0], values = new string[0];

		public void SetEntries(string[] entries) => this.entries = entries ?? new string[0];
		public void SetEntryValues(string[] entryValues) => values = entryValues ?? new string[0];

		public string Value
		{
			get => Store.GetString(Key, DefaultValue);
			set => Store.Edit().PutString(Key, value).Commit();
		}

		public void SetValueIndex(int index) => Value = values[index];

		internal override View MakeView(Context context)
		{
			var row = new LinearLayout(context) { Orientation = Orientation.Vertical };
			row.AddView(new TextView(context) { Text = Title });
			var i = Array.IndexOf(values, Value);
			row.AddView(new TextView(context) { Text = i >= 0 && i < entries.Length ? entries[i] : Summary });
			return row;
		}

		internal override void Tap(Activity activity)
		{
			new AlertDialog.Builder(activity).SetTitle(Title).SetItems(entries, (s, e) =>
			{
				if (e.Which < values.Length && ChangeRequested(values[e.Which]))
					Value = values[e.Which];
				(activity as PreferenceActivity)?.Refresh();
			}).Show();
		}
	}

	public class EditTextPreference : Preference
	{
		public string Text
		{
			get => Store.GetString(Key, DefaultValue);
			set => Store.Edit().PutString(Key, value).Commit();
		}

		internal override View MakeView(Context context)
		{
			var row = new LinearLayout(context) { Orientation = Orientation.Vertical };
			row.AddView(new TextView(context) { Text = Title });
			row.AddView(new TextView(context) { Text = Summary ?? Text });
			return row;
		}

		internal override void Tap(Activity activity)
		{
			var edit = new EditText(activity) { Id = Android.Resource.Id.Edit, Text = Text };
			new AlertDialog.Builder(activity).SetTitle(Title).SetView(edit)
				.SetPositiveButton(Android.Resource.String.Ok, (s, e) =>
				{
					if (ChangeRequested(edit.Text))
						Text = edit.Text;
					(activity as PreferenceActivity)?.Refresh();
				})
				.SetNegativeButton(Android.Resource.String.Cancel, null).Show();
		}
	}

	public class PreferenceActivity : Activity
	{
		ListView list;

		public PreferenceActivity() { }

		public PreferenceScreen PreferenceScreen { get; private set; }

		public ListView ListView => list ??= MakeList();

		ListView MakeList()
		{
			var l = new ListView(this) { Id = ResourceTable.IdForName("android:list") };
			l.ItemClick += (s, e) =>
			{
				var p = Shown().ElementAtOrDefault(e.Position);
				p?.Tap(this);
				Refresh();
			};
			SetContentView(l);
			return l;
		}

		IEnumerable<Preference> Shown() => PreferenceScreen?.Flatten() ?? Enumerable.Empty<Preference>();

		internal void Refresh() => ListView.Adapter = new PreferenceAdapter(this, Shown().ToList());

		public Preference FindPreference(string key) => PreferenceScreen?.FindPreference(key);

		public void AddPreferencesFromResource(int preferencesResId)
		{
			var file = ResourceTable.FileOf(preferencesResId, "xml")
				?? throw new Resources.NotFoundException($"xml {ResourceTable.Placeholder(preferencesResId, "xml")} has no file in Resources/xml");
			PreferenceScreen = (PreferenceScreen)Read(XDocument.Load(file).Root);
			Refresh();
		}

		Preference Read(XElement e)
		{
			// Any other element, such as a SwitchPreference, becomes a plain row that holds no
			// value, where Android would inflate the class it names.
			Preference p = e.Name.LocalName switch
			{
				"PreferenceScreen" => new PreferenceScreen(),
				"PreferenceCategory" => new PreferenceCategory(),
				"CheckBoxPreference" => new CheckBoxPreference(),
				"ListPreference" => new ListPreference(),
				"EditTextPreference" => new EditTextPreference(),
				_ => new Preference(),
			};
			var a = new XmlAttributeSet(e);
			p.Context = this;
			p.Key = ResourceTable.Text(a.Get("key"), Resources);
			p.Title = ResourceTable.Text(a.Get("title"), Resources);
			p.Summary = ResourceTable.Text(a.Get("summary"), Resources);
			p.DefaultValue = ResourceTable.Text(a.Get("defaultValue"), Resources);
			if (p is ListPreference lp)
			{
				if (ResourceTable.ParseReference(a.Get("entries")) is { } en && ResourceTable.IdOf("array", en.name) is var eid && eid != 0)
					lp.SetEntries(Resources.GetStringArray(eid));
				if (ResourceTable.ParseReference(a.Get("entryValues")) is { } ev && ResourceTable.IdOf("array", ev.name) is var vid && vid != 0)
					lp.SetEntryValues(Resources.GetStringArray(vid));
			}
			if (p is PreferenceGroup g)
				foreach (var child in e.Elements())
					g.AddPreference(Read(child));
			return p;
		}

		sealed class PreferenceAdapter : BaseAdapter
		{
			readonly Context context;
			readonly List<Preference> items;

			public PreferenceAdapter(Context context, List<Preference> items) { this.context = context; this.items = items; }

			public override int Count => items.Count;
			public override Java.Lang.Object GetItem(int position) => items[position];
			public override long GetItemId(int position) => position;
			public override View GetView(int position, View convertView, ViewGroup parent) => items[position].MakeView(context);
		}
	}
}
