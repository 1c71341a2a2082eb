// Stand-in for Xamarin.Android's Android.Runtime (JNI glue, resource-id fix-up, unhandled-exception hook) and the few
// java.lang / java.util / java.io classes the app calls. There is no JVM: a "Java object" is a plain .NET object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public RegisterAttribute(string name, string signature, string connector) { Name = name; }
		public string Name { get; }
		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage(AttributeTargets.ReturnValue | AttributeTargets.Parameter)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	/// <summary>Names the assembly's Resource class; IsApplication marks the app's own one.</summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
		public string FullName { get; }
		public bool IsApplication { get; set; }
	}

	/// <summary>
	/// Library Resource classes call UpdateIdValues from their static constructors; as in Xamarin, it calls the app's
	/// Resource.UpdateIdValues() once, which copies the app's ids over the library's.
	/// </summary>
	public static class ResourceIdManager
	{
		static bool done;
		static readonly object gate = new object();

		public static void UpdateIdValues()
		{
			lock (gate)
			{
				if (done)
					return;
				var type = Android.Content.Res.ResourceTable.FindDesignerType();
				if (type == null)
					return;
				done = true;
				type.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes)?.Invoke(null, null);
			}
		}
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs(Exception exception) { Exception = exception; }
		public Exception Exception { get; }
		public bool Handled { get; set; }
	}

	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		/// <summary>Offers an exception that escaped a UI-thread callback to the app; true when it said Handled.</summary>
		internal static bool Raise(Exception e)
		{
			var handler = UnhandledExceptionRaiser;
			if (handler == null)
				return false;
			var args = new RaiseThrowableEventArgs(e);
			try { handler(null, args); }
			catch (Exception) { return false; }
			return args.Handled;
		}
	}

	public static class Extensions
	{
		/// <summary>
		/// Only a .NET cast is tried, while Xamarin's JavaCast can also wrap the underlying Java
		/// object in a new peer of the requested type.
		/// </summary>
		public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null)
				return null;
			return instance as TResult ?? throw new InvalidCastException($"{instance.GetType().FullName} is not {typeof(TResult).FullName}");
		}

		public static T[] ToArray<T>(this Java.Lang.Object value)
		{
			if (value is Java.Lang.JavaArray array)
				return array.Items.Cast<T>().ToArray();
			throw new InvalidCastException("not an array");
		}
	}
}

namespace Java.Lang
{
	using Android.Runtime;

	/// <summary>Base of every platform object. The handle is kept only to honour the (IntPtr, JniHandleOwnership) ctors.</summary>
	public partial class Object : IJavaObject
	{
		public Object() { }

		public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }

		public IntPtr Handle { get; private set; }

		/// <summary>
		/// Nothing is released here, while in Xamarin disposing drops the JNI reference behind
		/// Handle.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) { }

		public static Object FromArray<T>(T[] value) => value == null ? null : new JavaArray(value.Cast<object>().ToArray());

		/// <summary>The managed array of an array wrapper made by FromArray.</summary>
		public T[] ToArray<T>() => Extensions.ToArray<T>(this);
	}

	internal sealed class JavaArray : Object
	{
		public JavaArray(object[] items) { Items = items; }
		public object[] Items { get; }
	}

	public interface ICharSequence : IJavaObject
	{
		string ToString();
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string value;
		public String(string value) { this.value = value ?? ""; }
		public override string ToString() => value;
		public static implicit operator String(string s) => s == null ? null : new String(s);
	}

	public static class JavaSystem
	{
		/// <summary>
		/// Only these three keys give a value, fixed to Unix forms, while Java's System.getProperty
		/// reads the running system's properties.
		/// </summary>
		public static string GetProperty(string key) => key switch
		{
			"line.separator" => "\n",
			"file.separator" => "/",
			"path.separator" => ":",
			_ => null,
		};
	}

	internal static class CharSequence
	{
		public static string Of(ICharSequence s) => s?.ToString();
	}
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		/// <summary>
		/// The default is fixed at en_US here, where Java starts from the device's locale.
		/// </summary>
		static Locale defaultLocale = new Locale("en", "US");

		public Locale(string language, string country)
		{
			Language = (language ?? "").ToLowerInvariant();
			Country = (country ?? "").ToUpperInvariant();
		}

		public Locale(string language) : this(language, "") { }

		/// <summary>The device's locale; the app sets it when the user picks a language.</summary>
		public static Locale Default
		{
			get => defaultLocale;
			set => defaultLocale = value ?? throw new ArgumentNullException(nameof(value));
		}

		public string Language { get; }
		public string Country { get; }

		public string ISO3Language
		{
			get
			{
				if (Language.Length == 0)
					return "";
				try { return CultureInfo.GetCultureInfo(Language).ThreeLetterISOLanguageName; }
				catch (CultureNotFoundException) { return Language; }
			}
		}

		public override string ToString() => Country.Length == 0 ? Language : Language + "_" + Country;

		public override bool Equals(object obj) => obj is Locale l && l.Language == Language && l.Country == Country;

		public override int GetHashCode() => ToString().GetHashCode();
	}

	public sealed class UUID : Java.Lang.Object
	{
		readonly long most, least;

		public UUID(long mostSigBits, long leastSigBits) { most = mostSigBits; least = leastSigBits; }

		public override string ToString()
		{
			string h(long v, int shift, int digits) => ((ulong)v >> shift).ToString("x16").Substring(16 - digits);
			return $"{h(most, 32, 8)}-{h(most, 16, 4)}-{h(most, 0, 4)}-{h(least, 48, 4)}-{h(least, 0, 12)}";
		}
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) { Path = path; }
		public File(File parent, string child) { Path = System.IO.Path.Combine(parent.Path, child); }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
		public override string ToString() => Path;
	}
}

namespace Java.Lang
{
	/// <summary>A primitive or string passed where a Java object is expected (Xamarin converts them implicitly).</summary>
	internal sealed class Boxed : Object
	{
		public Boxed(object value) { Value = value; }
		public object Value { get; }
		public override string ToString() => Value?.ToString();
		public override bool Equals(object obj) => obj is Boxed b && Equals(b.Value, Value);
		public override int GetHashCode() => Value?.GetHashCode() ?? 0;
		internal static object Of(Object o) => o is Boxed b ? b.Value : null;
	}

	public partial class Object
	{
		public static implicit operator Object(int value) => new Boxed(value);
		public static implicit operator Object(long value) => new Boxed(value);
		public static implicit operator Object(double value) => new Boxed(value);
		public static implicit operator Object(bool value) => new Boxed(value);
		public static implicit operator Object(string value) => value == null ? null : new Boxed(value);
	}
}

namespace Java.Lang
{
	public partial class Object
	{
		public static explicit operator int(Object value) => Convert.ToInt32(Unbox(value));
		public static explicit operator long(Object value) => Convert.ToInt64(Unbox(value));
		public static explicit operator double(Object value) => Convert.ToDouble(Unbox(value));
		public static explicit operator bool(Object value) => Convert.ToBoolean(Unbox(value));
		public static explicit operator string(Object value) => value?.ToString();

		static object Unbox(Object value) =>
			value is Boxed b ? b.Value : throw new InvalidCastException(value == null ? "null" : value.GetType().FullName + " is not a boxed primitive");
	}

	public class IllegalArgumentException : System.Exception
	{
		public IllegalArgumentException(string message) : base(message) { }
	}

	public class IllegalStateException : System.Exception
	{
		public IllegalStateException(string message) : base(message) { }
	}
}
