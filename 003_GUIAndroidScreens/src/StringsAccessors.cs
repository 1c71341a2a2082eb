// The app's names of the hidden string table's accessor. The table is not in the repository;
// each forwards to Core's one accessor, which gives a placeholder made from the key.

public static class d
{
	public static string a(int key)
	{
		return global::f.a(key);
	}
}

namespace GUIAndroid
{
	public static class StringsAccessor
	{
		public static string a(int key)
		{
			return global::f.a(key);
		}
	}
}

namespace CI.F
{
	// C# lets no member of a type be named like the type, so a.a is the inherited accessor.
	public class a : StringsAccessor
	{
	}

	public class StringsAccessor
	{
		public static string a(int key)
		{
			return global::f.a(key);
		}
	}
}
