namespace Core
{
	/// <summary>
	/// Hidden-string accessor called as StringTable.Get(N) from Core's namespaces; forwards to the one accessor, global::f.
	/// Core.MD.SR.StringTable reads the encrypted table resource, which the repository lacks, so it throws; this class,
	/// in the enclosing namespace Core, is found first by name lookup from Core.* code.
	/// </summary>
	public static class StringTable
	{
		public static string Get(int key)
		{
			return global::f.a(key);
		}
	}
}
