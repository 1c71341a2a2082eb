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

	/// <summary>
	/// The same for the accessors that name their strings instead of numbering them.
	/// </summary>
	public static string a(string key)
	{
		return "#" + key;
	}

	// Named accessors (DAL/BetsManager.SocketMarkets.cs).
	public static string point_id { get { return a("point_id"); } }
	public static string parent_id { get { return a("parent_id"); } }
	public static string value { get { return a("value"); } }
	public static string dbXml { get { return a("dbXml"); } }
	public static string x { get { return a("x"); } }
	public static string sport_type_name { get { return a("sport_type_name"); } }
	public static string g_Text { get { return a("g_Text"); } }
	public static string root_default_text { get { return a("root_default_text"); } }
}
