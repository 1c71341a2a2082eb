/// <summary>
/// Accessor of the project's hidden string table. The table's encrypted resource is not in the repository, so every key
/// gives a placeholder made from the key (e.g. "#20058"); the other accessors (Core.DL.Strings, Core.StringTable) forward
/// here.
/// </summary>
public static class f
{
	public static string a(int key)
	{
		return "#" + key;
	}
}
