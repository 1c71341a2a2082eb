namespace Core.BL
{
	/// <summary>
	/// Reply keys that the parsers name through Resources, a class that is not in the repository; each key is the
	/// member's own name (the server time reply's "unixTime", the update info's "icResp", the actual version).
	/// </summary>
	public static class Resources
	{
		public const string unixTime = "unixTime";
		public const string icResp = "icResp";
	}
}
