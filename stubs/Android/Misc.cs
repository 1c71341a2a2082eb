// Stand-in for the smaller Android namespaces the app calls: Android.Text (Html.FromHtml gives the text without its
// markup), Android.Graphics (Color as ARGB, Typeface, Bitmap), Android.Net (Uri parsed with System.Uri; the network
// is up), Android.Telephony, Android.Provider.Settings, Android.Manifest and android.view.KeyEvent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Java.Lang;

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}

namespace Android.Views
{
	/// <summary>
	/// Unlike Android's KeyEvent, which carries a key code and an action, this one carries nothing
	/// to read.
	/// </summary>
	public class KeyEvent : Java.Lang.Object { }
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		ClassText = 1, ClassNumber = 2, ClassPhone = 3, MaskClass = 15, NumberFlagDecimal = 8192,
		TextVariationEmailAddress = 32, TextVariationPassword = 128, NumberVariationPassword = 16,
	}

	public enum SpanTypes { ExclusiveExclusive = 33, InclusiveExclusive = 17 }

	public interface ISpanned : ICharSequence { }

	public interface IEditable : ICharSequence { }

	public interface IInputFilter : Android.Runtime.IJavaObject { }

	/// <summary>
	/// Max is only kept, and no text is ever cut to it, while Android's LengthFilter drops input
	/// past that many characters.
	/// </summary>
	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter(int max) { Max = max; }
		public int Max { get; }
	}

	internal sealed class Editable : Java.Lang.Object, IEditable
	{
		readonly string text;
		public Editable(string text) { this.text = text; }
		public override string ToString() => text;
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(string text, int start, int before, int after)
		{
			Text = text;
			Start = start;
			BeforeCount = before;
			AfterCount = after;
		}

		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
		public IEditable Editable { get; }
	}

	/// <summary>Text with spans; the spans are kept but only the text is shown.</summary>
	public class SpannableString : Java.Lang.Object, ISpanned
	{
		readonly string text;
		internal readonly List<(Java.Lang.Object what, int start, int end)> Spans = new();

		public SpannableString(string source) { text = source ?? ""; }
		public SpannableString(ICharSequence source) : this(source?.ToString()) { }

		public int Length() => text.Length;
		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end));
		public override string ToString() => text;
	}

	/// <summary>Text built from pieces; only the text is shown.</summary>
	public class SpannableStringBuilder : Java.Lang.Object, ISpanned
	{
		readonly System.Text.StringBuilder text;

		public SpannableStringBuilder(string text) { this.text = new System.Text.StringBuilder(text); }

		public SpannableStringBuilder Append(ICharSequence text) { this.text.Append(text?.ToString()); return this; }
		public override string ToString() => text.ToString();
	}

	internal sealed class Spanned : Java.Lang.Object, ISpanned
	{
		readonly string text;
		public Spanned(string text) { this.text = text; }
		public override string ToString() => text;
	}

	public static class Html
	{
		public static ISpanned FromHtml(string source) => new Spanned(ToPlainText(source));

		/// <summary>The text a browser would show: line breaks for br/p/div/li, tags dropped, entities decoded.</summary>
		internal static string ToPlainText(string html)
		{
			if (string.IsNullOrEmpty(html))
				return "";
			var s = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			s = Regex.Replace(s, @"\s+", " ");
			s = Regex.Replace(s, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
			s = Regex.Replace(s, @"</?(p|div|li|h[1-6]|tr)(\s[^>]*)?>", "\n", RegexOptions.IgnoreCase);
			s = Regex.Replace(s, "<[^>]*>", "");
			s = WebUtility.HtmlDecode(s).Replace('\u00a0', ' ');
			s = Regex.Replace(s, @" *\n *", "\n");
			s = Regex.Replace(s, @"\n{3,}", "\n\n");
			return s.Trim();
		}
	}

	public static class TextUtils
	{
		public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);

		public sealed class TruncateAt : Java.Lang.Object
		{
			TruncateAt() { }
			public static readonly TruncateAt End = new TruncateAt();
			public static readonly TruncateAt Start = new TruncateAt();
			public static readonly TruncateAt Middle = new TruncateAt();
		}
	}
}

namespace Android.Text.Method
{
	public interface IMovementMethod : Android.Runtime.IJavaObject { }

	/// <summary>
	/// Links in text are not made tappable here, as Android's LinkMovementMethod makes them.
	/// </summary>
	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		public static IMovementMethod Instance { get; } = new LinkMovementMethod();
	}
}

namespace Android.Text.Style
{
	public class ForegroundColorSpan : Java.Lang.Object
	{
		public ForegroundColorSpan(Android.Graphics.Color color) { Color = color.ToArgb(); }
		public ForegroundColorSpan(int color) { Color = color; }
		public int Color { get; }
	}

	public class StyleSpan : Java.Lang.Object
	{
		public StyleSpan(Android.Graphics.TypefaceStyle style) { Style = style; }
		public Android.Graphics.TypefaceStyle Style { get; }
	}
}

namespace Android.Graphics
{
	/// <summary>An ARGB color.</summary>
	public struct Color
	{
		readonly int argb;

		public Color(int argb) { this.argb = argb; }
		public Color(int r, int g, int b) : this(255, r, g, b) { }
		public Color(int r, int g, int b, int a) { argb = (a << 24) | ((r & 255) << 16) | ((g & 255) << 8) | (b & 255); }

		static Color Of(int a, int r, int g, int b) => new Color((a << 24) | ((r & 255) << 16) | ((g & 255) << 8) | (b & 255));

		public byte A => (byte)(argb >> 24);
		public byte R => (byte)(argb >> 16);
		public byte G => (byte)(argb >> 8);
		public byte B => (byte)argb;

		public int ToArgb() => argb;

		public static Color Argb(int alpha, int red, int green, int blue) => Of(alpha, red, green, blue);

		/// <summary>#RRGGBB, #AARRGGBB or a color name, as Android parses it.</summary>
		public static Color ParseColor(string colorString)
		{
			var v = Android.Content.Res.ResourceTable.ParseColor(colorString);
			if (v != null)
				return new Color(v.Value);
			// Only these names are known, and others that Android's parseColor accepts, such as
			// cyan or yellow, throw here. Also, "green" gives 0xFF008000 here, where Android gives
			// 0xFF00FF00.
			var named = colorString?.ToLowerInvariant() switch
			{
				"black" => Black, "white" => White, "red" => Red, "green" => Green, "blue" => Blue, "gray" or "grey" => Gray,
				"transparent" => Transparent, _ => (Color?)null,
			};
			return named ?? throw new IllegalArgumentException("Unknown color: " + colorString);
		}

		public static implicit operator int(Color c) => c.argb;

		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color Green => new Color(unchecked((int)0xFF008000));
		public static Color Blue => new Color(unchecked((int)0xFF0000FF));
		public static Color Gray => new Color(unchecked((int)0xFF808080));
		public static Color DarkGray => new Color(unchecked((int)0xFFA9A9A9));
		public static Color Orange => new Color(unchecked((int)0xFFFFA500));
		public static Color DarkOrange => new Color(unchecked((int)0xFFFF8C00));
		public static Color Transparent => new Color(0);

		public override string ToString() => "#" + ((uint)argb).ToString("x8");
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Typeface : Java.Lang.Object
	{
		public static readonly Typeface Default = new Typeface();
		public static readonly Typeface DefaultBold = new Typeface();
	}

	public sealed class Bitmap : Java.Lang.Object
	{
		internal Bitmap(byte[] data) { Data = data; }
		internal byte[] Data { get; }
	}

	public static class BitmapFactory
	{
		/// <summary>No pixels are decoded; the bytes are kept (null for none, as Android gives for undecodable data).</summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length) =>
			data == null || length <= 0 ? null : new Bitmap(data.Skip(offset).Take(length).ToArray());
	}

	public class Rect : Java.Lang.Object
	{
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left, Top, Right, Bottom;
	}
}

namespace Android.Net
{
	/// <summary>A URI as Android parses it (scheme, host, path, query), kept as given.</summary>
	public sealed class Uri : Java.Lang.Object
	{
		readonly string text;
		readonly System.Uri parsed;

		Uri(string text)
		{
			this.text = text;
			System.Uri.TryCreate(text, UriKind.Absolute, out parsed);
		}

		public static Uri Parse(string uriString) => new Uri(uriString);

		public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

		public string Scheme => parsed?.Scheme ?? (text.Contains(':') ? text.Substring(0, text.IndexOf(':')) : null);
		public string Host => parsed?.Host;
		/// <summary>
		/// A relative string such as "a/b" gives a null path here, where Android's Uri.parse gives
		/// "a/b".
		/// </summary>
		public string Path => parsed == null ? null : System.Uri.UnescapeDataString(parsed.AbsolutePath);
		public string Query => parsed == null || parsed.Query.Length == 0 ? null : parsed.Query.Substring(1);

		public string GetQueryParameter(string key)
		{
			// A null key gives null here, where Android throws a NullPointerException.
			foreach (var pair in (Query ?? "").Split('&'))
			{
				var kv = pair.Split('=', 2);
				if (System.Uri.UnescapeDataString(kv[0]) == key)
					return kv.Length > 1 ? System.Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
			}
			return null;
		}

		public override string ToString() => text;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected => true;
		public bool IsConnectedOrConnecting => true;
		public bool IsAvailable => true;
		public string TypeName => "WIFI";
	}

	/// <summary>The device is always on line (the network is the machine's).</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
		internal static readonly ConnectivityManager Instance = new ConnectivityManager();
		public NetworkInfo ActiveNetworkInfo { get; } = new NetworkInfo();
		public NetworkInfo[] GetAllNetworkInfo() => new[] { ActiveNetworkInfo };
	}
}

namespace Android.Telephony
{
	/// <summary>The stand-in device has no SIM; its ids are fixed.</summary>
	public class TelephonyManager : Java.Lang.Object
	{
		internal static readonly TelephonyManager Instance = new TelephonyManager();
		public string DeviceId => "000000000000000";
		public string SimSerialNumber => "";
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public static class Secure
		{
			public const string AndroidId = "android_id";

			/// <summary>android_id: made once per device and kept in the device's data folder.</summary>
			public static string GetString(ContentResolver resolver, string name)
			{
				if (name != AndroidId)
					return null;
				var file = System.IO.Path.Combine(Android.App.ActivityThread.DataDirectory("system"), "android_id");
				lock (typeof(Secure))
				{
					if (!System.IO.File.Exists(file))
						System.IO.File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
					return System.IO.File.ReadAllText(file).Trim();
				}
			}
		}
	}
}
