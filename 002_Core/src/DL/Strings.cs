namespace Core.DL
{
	/// <summary>
	/// Hidden-string accessor called as Strings.Get(N); forwards to the one accessor, global::f.
	/// </summary>
	public static class Strings
	{
		public static string Get(int key)
		{
			return global::f.a(key);
		}
	}
}
