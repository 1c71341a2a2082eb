// Stand-in for Android.Content.Res (Resources, Configuration) and android.R (Android.Resource). Resource ids are those
// of the app's Resource class (named by the app assembly's ResourceDesigner attribute, as in Xamarin); values come from
// the XML files under the "Resources" folder next to the app assembly (values, values-xx for a locale, layout, menu,
// anim, xml). An id or name nothing defines gives a visible placeholder instead of an exception.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Android
{
	/// <summary>android.R: the framework's own ids used by the app.</summary>
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Text1 = 16908308;
			public const int Home = 16908332;
			public const int Content = 16908290;
			public const int Edit = 16908291;
		}

		public sealed class Layout
		{
			public const int SimpleListItem1 = 17367043;
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
			public const int SimpleDropDownItem1Line = 17367050;
		}

		public sealed class String
		{
			public const int Cancel = 17039360;
			public const int No = 17039369;
			public const int Ok = 17039370;
			public const int Yes = 17039379;
		}

		public sealed class Color
		{
			public const int HoloBlueLight = 17170450;
			public const int HoloBlueDark = 17170451;
			public const int HoloRedLight = 17170454;
			public const int HoloOrangeLight = 17170456;
		}

		public sealed class Drawable
		{
			public const int IcDialogAlert = 17301543;
			public const int IcDialogInfo = 17301659;
		}
	}
}

namespace Android.Content.Res
{
	using Android.Util;

	public class Configuration : Java.Lang.Object
	{
		public Configuration() { }

		public Configuration(Configuration other) { Locale = other?.Locale; }

		public Java.Util.Locale Locale { get; set; }
	}

	public class Resources : Java.Lang.Object
	{
		internal Resources() { }

		public Configuration Configuration { get; } = new Configuration { Locale = Java.Util.Locale.Default };

		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

		/// <summary>Sets the locale whose values-xx folder is read first.</summary>
		public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
		{
			// Only the locale is taken and the metrics are ignored, unlike Android, which applies
			// the whole configuration and the given metrics.
			if (config?.Locale != null)
				Configuration.Locale = config.Locale;
		}

		internal string Language => Configuration.Locale?.Language ?? "";
		internal string Country => Configuration.Locale?.Country ?? "";

		public string GetString(int id) => ResourceTable.GetString(id, Language, Country);

		public string GetString(int id, params Java.Lang.Object[] formatArgs) =>
			JavaFormat.Format(GetString(id), formatArgs.Select(a => (object)a).ToArray());

		public Java.Lang.ICharSequence GetText(int id) => new Java.Lang.String(GetString(id));

		/// <summary>
		/// An undefined array gives a one-item array holding a placeholder, where Android throws
		/// Resources.NotFoundException.
		/// </summary>
		public string[] GetStringArray(int id) => ResourceTable.GetArray(id, Language, Country);

		/// <summary>
		/// An undefined color gives opaque magenta here, where Android throws
		/// Resources.NotFoundException.
		/// </summary>
		public Android.Graphics.Color GetColor(int id) => new Android.Graphics.Color(ResourceTable.GetColor(id, Language, Country));

		/// <summary>
		/// The number is returned as written and its unit is ignored, while Android converts dp, sp
		/// and other units to pixels through the display metrics.
		/// </summary>
		public float GetDimension(int id) => ResourceTable.GetDimension(id, Language, Country);

		public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

		/// <summary>
		/// An undefined or unparsable integer gives 0 here, and an undefined bool on the next line
		/// gives false, where Android throws Resources.NotFoundException for both.
		/// </summary>
		public int GetInteger(int id) => int.TryParse(ResourceTable.GetValue(id, "integer", Language, Country), out var v) ? v : 0;

		public bool GetBoolean(int id) => ResourceTable.GetValue(id, "bool", Language, Country) == "true";

		/// <summary>The id of a resource by name and type ("drawable", "string"...), 0 when none.</summary>
		public int GetIdentifier(string name, string defType, string defPackage) => ResourceTable.IdOf(defType, name);

		/// <summary>
		/// An undefined id gives null here, where Android throws Resources.NotFoundException.
		/// </summary>
		public string GetResourceEntryName(int id) => ResourceTable.NameOf(id)?.name;

		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message) { }
		}
	}

	/// <summary>The resource ids of the app (and android.R) and the XML files that hold the values.</summary>
	internal static class ResourceTable
	{
		static readonly object gate = new object();
		static Dictionary<int, (string type, string name)> byId;
		static Dictionary<(string type, string name), int> byName;
		static readonly Dictionary<string, Dictionary<(string type, string name), object>> valuesByFolder = new();
		static int nextGenerated = 0x7f0f0000;
		internal static string Folder;

		static readonly Dictionary<string, string> typeOfClass = new(StringComparer.Ordinal)
		{
			["Id"] = "id", ["Layout"] = "layout", ["String"] = "string", ["Menu"] = "menu", ["Drawable"] = "drawable",
			["Color"] = "color", ["Dimension"] = "dimen", ["Array"] = "array", ["Animation"] = "anim", ["Anim"] = "anim",
			["Animator"] = "animator", ["Xml"] = "xml", ["Style"] = "style", ["Integer"] = "integer", ["Boolean"] = "bool",
			["Raw"] = "raw", ["Attribute"] = "attr", ["Mipmap"] = "mipmap", ["Plurals"] = "plurals",
		};

		static readonly Dictionary<int, object> framework = new()
		{
			[Resource.String.Cancel] = "Cancel", [Resource.String.No] = "No", [Resource.String.Ok] = "OK", [Resource.String.Yes] = "Yes",
			[Resource.Color.HoloBlueLight] = "#ff33b5e5", [Resource.Color.HoloBlueDark] = "#ff0099cc",
			[Resource.Color.HoloRedLight] = "#ffff4444", [Resource.Color.HoloOrangeLight] = "#ffffbb33",
		};

		/// <summary>The app's Resource class: the type named by an assembly's [ResourceDesigner(IsApplication = true)].</summary>
		internal static Type FindDesignerType()
		{
			var assemblies = new List<Assembly>();
			if (Android.App.ActivityThread.AppAssembly != null)
				assemblies.Add(Android.App.ActivityThread.AppAssembly);
			assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
			foreach (var a in assemblies)
			{
				ResourceDesignerAttributeLike attr = Designer(a);
				if (attr.IsApplication)
					return a.GetType(attr.FullName);
			}
			return null;
		}

		struct ResourceDesignerAttributeLike { public string FullName; public bool IsApplication; }

		static ResourceDesignerAttributeLike Designer(Assembly a)
		{
			try
			{
				var attr = a.GetCustomAttribute<Android.Runtime.ResourceDesignerAttribute>();
				if (attr != null)
					return new ResourceDesignerAttributeLike { FullName = attr.FullName, IsApplication = attr.IsApplication };
			}
			catch (Exception) { }
			return default;
		}

		static void EnsureIds()
		{
			lock (gate)
			{
				if (byId != null)
					return;
				byId = new Dictionary<int, (string, string)>();
				byName = new Dictionary<(string, string), int>();
				Android.Runtime.ResourceIdManager.UpdateIdValues();
				Add(typeof(Resource), "android:");
				var designer = FindDesignerType();
				if (designer != null)
					Add(designer, "");
			}
		}

		static void Add(Type designer, string prefix)
		{
			foreach (var nested in designer.GetNestedTypes())
			{
				if (!typeOfClass.TryGetValue(nested.Name, out var type))
					continue;
				foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (f.FieldType != typeof(int))
						continue;
					var id = (int)f.GetValue(null);
					var name = prefix + (prefix.Length > 0 ? ToResourceName(f.Name) : f.Name);
					byId.TryAdd(id, (type, name));
					byName.TryAdd((type, name), id);
				}
			}
		}

		/// <summary>Framework names as written in XML: Text1 -> text1, HoloBlueLight -> holo_blue_light.</summary>
		static string ToResourceName(string pascal)
		{
			if (pascal == "SimpleListItem1")
				return "simple_list_item_1";
			if (pascal == "SimpleDropDownItem1Line")
				return "simple_dropdown_item_1line";
			var sb = new StringBuilder();
			for (int i = 0; i < pascal.Length; i++)
			{
				if (i > 0 && char.IsUpper(pascal[i]))
					sb.Append('_');
				sb.Append(char.ToLowerInvariant(pascal[i]));
			}
			return sb.ToString();
		}

		internal static (string type, string name)? NameOf(int id)
		{
			EnsureIds();
			lock (gate)
				return byId.TryGetValue(id, out var n) ? n : null;
		}

		internal static int IdOf(string type, string name)
		{
			EnsureIds();
			lock (gate)
				return byName.TryGetValue((type, name), out var id) ? id : 0;
		}

		/// <summary>The id of "@+id/x" in a layout: the app's Resource.Id.x, or a new one (as aapt would assign) when it has none.</summary>
		internal static int IdForName(string name)
		{
			EnsureIds();
			lock (gate)
			{
				if (byName.TryGetValue(("id", name), out var id))
					return id;
				id = nextGenerated++;
				byId[id] = ("id", name);
				byName[("id", name)] = id;
				return id;
			}
		}

		/// <summary>"@string/x", "@android:id/text1", "@+id/x" -> (type, name).</summary>
		internal static (string type, string name)? ParseReference(string value)
		{
			if (string.IsNullOrEmpty(value) || value[0] != '@')
				return null;
			var s = value.Substring(1).TrimStart('+');
			var slash = s.IndexOf('/');
			if (slash < 0)
				return null;
			var type = s.Substring(0, slash);
			var name = s.Substring(slash + 1);
			if (type.StartsWith("android:"))
			{
				type = type.Substring(8);
				name = "android:" + name;
			}
			return (type, name);
		}

		static string AppDirectory()
		{
			var a = Android.App.ActivityThread.AppAssembly ?? FindDesignerType()?.Assembly;
			return a == null ? AppContext.BaseDirectory : Path.GetDirectoryName(a.Location);
		}

		internal static string ResourcesFolder => Folder ??= Path.Combine(AppDirectory(), "Resources");

		/// <summary>The file of a resource of a file type (layout, menu, anim, xml), found case-insensitively as a fallback.</summary>
		internal static string FindFile(string folder, string name)
		{
			var dir = Path.Combine(ResourcesFolder, folder);
			if (!Directory.Exists(dir))
				return null;
			var exact = Path.Combine(dir, name + ".xml");
			if (File.Exists(exact))
				return exact;
			return Directory.EnumerateFiles(dir, "*.xml").FirstOrDefault(f =>
				string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
		}

		internal static string FileOf(int id, string folder)
		{
			var n = NameOf(id);
			return n == null ? null : FindFile(folder, n.Value.name);
		}

		static Dictionary<(string, string), object> ValuesOf(string folder)
		{
			lock (gate)
			{
				if (valuesByFolder.TryGetValue(folder, out var map))
					return map;
				map = new Dictionary<(string, string), object>();
				var dir = Path.Combine(ResourcesFolder, folder);
				if (Directory.Exists(dir))
					foreach (var file in Directory.EnumerateFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
						ReadValues(file, map);
				valuesByFolder[folder] = map;
				return map;
			}
		}

		static void ReadValues(string file, Dictionary<(string, string), object> map)
		{
			XElement root;
			try { root = XDocument.Load(file).Root; }
			catch (Exception e)
			{
				Log.E("Resources", $"{file}: {e.Message}");
				return;
			}
			foreach (var e in root.Elements())
			{
				var name = (string)e.Attribute("name");
				if (name == null)
					continue;
				var kind = e.Name.LocalName;
				switch (kind)
				{
					case "string":
						map[("string", name)] = StringValue(e);
						break;
					case "string-array":
					case "integer-array":
					case "array":
						map[("array", name)] = e.Elements("item").Select(StringValue).ToArray();
						break;
					case "color":
					case "dimen":
					case "integer":
					case "bool":
						map[(kind, name)] = e.Value.Trim();
						break;
					case "item":
						var type = (string)e.Attribute("type");
						if (type != null && type != "id")
							map[(type, name)] = e.Value.Trim();
						break;
				}
			}
		}

		/// <summary>The text of a string resource as aapt compiles it: quotes kept literal, escapes resolved, spaces collapsed.</summary>
		static string StringValue(XElement e)
		{
			var raw = string.Concat(e.Nodes().Select(n => n is XText t ? t.Value : n is XElement x ? x.Value : ""));
			var sb = new StringBuilder();
			bool quoted = false, space = false;
			for (int i = 0; i < raw.Length; i++)
			{
				char c = raw[i];
				if (c == '\\' && i + 1 < raw.Length)
				{
					char n = raw[++i];
					sb.Append(n switch { 'n' => '\n', 't' => '\t', _ => n });
					space = false;
					continue;
				}
				if (c == '"')
				{
					quoted = !quoted;
					continue;
				}
				if (!quoted && char.IsWhiteSpace(c))
				{
					if (!space)
						sb.Append(' ');
					space = true;
					continue;
				}
				space = false;
				sb.Append(c);
			}
			return sb.ToString().Trim();
		}

		/// <summary>A value by (type, name): values-xx-rYY, then values-xx, then values.</summary>
		internal static object Lookup(string type, string name, string language, string country)
		{
			var folders = new List<string>();
			if (!string.IsNullOrEmpty(language))
			{
				if (!string.IsNullOrEmpty(country))
					folders.Add($"values-{language}-r{country}");
				folders.Add("values-" + language);
			}
			folders.Add("values");
			foreach (var f in folders)
				if (ValuesOf(f).TryGetValue((type, name), out var v))
					return Resolve(v, type, language, country, 0);
			return null;
		}

		static object Resolve(object v, string type, string language, string country, int depth)
		{
			if (v is string s && depth < 8 && ParseReference(s) is { } r)
			{
				if (r.name.StartsWith("android:"))
					return framework.TryGetValue(IdOf(r.type, r.name), out var fv) ? fv : s;
				return Lookup(r.type, r.name, language, country) ?? s;
			}
			if (v is string[] items)
				return items.Select(i => (string)Resolve(i, "string", language, country, depth + 1)).ToArray();
			return v;
		}

		internal static string GetValue(int id, string type, string language, string country)
		{
			if (framework.TryGetValue(id, out var fv))
				return fv as string;
			var n = NameOf(id);
			return n == null ? null : Lookup(type, n.Value.name, language, country) as string;
		}

		internal static string Placeholder(int id, string type)
		{
			var n = NameOf(id);
			return n == null ? $"@{type}/0x{id:x8}" : $"@{n.Value.type}/{n.Value.name}";
		}

		internal static string GetString(int id, string language, string country) =>
			GetValue(id, "string", language, country) ?? Placeholder(id, "string");

		internal static string[] GetArray(int id, string language, string country)
		{
			var n = NameOf(id);
			if (n != null && Lookup("array", n.Value.name, language, country) is string[] a)
				return a;
			return new[] { Placeholder(id, "array") };
		}

		/// <summary>A color as ARGB; unknown ids give magenta so the gap shows.</summary>
		internal static int GetColor(int id, string language, string country)
		{
			var v = GetValue(id, "color", language, country);
			return ParseColor(v) ?? unchecked((int)0xFFFF00FF);
		}

		internal static int? ParseColor(string v)
		{
			if (string.IsNullOrEmpty(v) || v[0] != '#')
				return null;
			var hex = v.Substring(1);
			if (hex.Length == 3 || hex.Length == 4)
				hex = string.Concat(hex.Select(c => new string(c, 2)));
			if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var u))
				return null;
			if (hex.Length == 6)
				u |= 0xFF000000;
			return unchecked((int)u);
		}

		internal static float GetDimension(int id, string language, string country)
		{
			var v = GetValue(id, "dimen", language, country) ?? "";
			var digits = new string(v.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
			return float.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f;
		}

		/// <summary>A layout attribute value: "@string/x" is looked up, anything else is literal.</summary>
		internal static string Text(string value, Resources res)
		{
			if (value == null)
				return null;
			if (ParseReference(value) is { } r && r.type == "string")
			{
				var id = IdOf("string", r.name);
				if (id != 0)
					return res.GetString(id);
				return Lookup("string", r.name, res.Language, res.Country) as string ?? value;
			}
			return value.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
		}

		/// <summary>Duration of an anim resource, for the end of an animation.</summary>
		internal static long AnimationDuration(int id)
		{
			var file = FileOf(id, "anim");
			if (file != null)
				try
				{
					var durations = XDocument.Load(file).Descendants().Attributes()
						.Where(a => a.Name.LocalName == "duration")
						.Select(a => long.TryParse(a.Value, out var d) ? d : 0L).ToList();
					if (durations.Count > 0)
						return Math.Max(1, durations.Max());
				}
				catch (Exception) { }
			return 300;
		}
	}

	/// <summary>java.lang.String.format for the conversions resource strings use: %s %d %f %x %% %n, argument indexes, width and precision.</summary>
	internal static class JavaFormat
	{
		internal static string Format(string format, object[] args)
		{
			// With no arguments the format comes back untouched, so %% stays doubled, while Java's
			// String.format still turns %% into % and %n into a line break.
			if (format == null || args == null || args.Length == 0)
				return format;
			var sb = new StringBuilder();
			int next = 0;
			for (int i = 0; i < format.Length; i++)
			{
				char c = format[i];
				if (c != '%' || i + 1 >= format.Length)
				{
					sb.Append(c);
					continue;
				}
				int j = i + 1;
				int start = j;
				while (j < format.Length && !char.IsLetter(format[j]) && format[j] != '%')
					j++;
				if (j >= format.Length)
				{
					sb.Append(format, i, format.Length - i);
					break;
				}
				var spec = format.Substring(start, j - start);
				char conv = format[j];
				i = j;
				if (conv == '%') { sb.Append('%'); continue; }
				if (conv == 'n') { sb.Append('\n'); continue; }
				int index;
				var dollar = spec.IndexOf('$');
				if (dollar >= 0)
				{
					index = int.Parse(spec.Substring(0, dollar)) - 1;
					spec = spec.Substring(dollar + 1);
				}
				else
					index = next++;
				// A missing argument prints null here, where Java throws
				// MissingFormatArgumentException.
				var arg = index >= 0 && index < args.Length ? Unwrap(args[index]) : null;
				string precision = null;
				var dot = spec.IndexOf('.');
				if (dot >= 0)
				{
					precision = spec.Substring(dot + 1);
					spec = spec.Substring(0, dot);
				}
				bool left = spec.Contains('-');
				int.TryParse(spec.Trim('-', '0', '+', ',', ' '), out var width);
				string text = char.ToLowerInvariant(conv) switch
				{
					'd' => Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString(spec.Contains(',') ? "N0" : "D", CultureInfo.InvariantCulture),
					'f' => Convert.ToDouble(arg, CultureInfo.InvariantCulture).ToString("F" + (precision ?? "6"), CultureInfo.InvariantCulture),
					'x' => Convert.ToInt64(arg, CultureInfo.InvariantCulture).ToString("x"),
					_ => precision != null && arg?.ToString() is { } s && int.TryParse(precision, out var p) && s.Length > p ? s.Substring(0, p) : arg?.ToString() ?? "null",
				};
				if (char.IsUpper(conv))
					text = text.ToUpperInvariant();
				if (spec.StartsWith("0") && !left && width > 0)
					text = text.PadLeft(width, '0');
				else if (width > 0)
					text = left ? text.PadRight(width) : text.PadLeft(width);
				sb.Append(text);
			}
			return sb.ToString();
		}

		static object Unwrap(object o) => o is Java.Lang.Object jo && Java.Lang.Boxed.Of(jo) is { } v ? v : o;
	}
}
