namespace Core.DL
{
	/// <summary>
	/// The scheme of addresses that the code builds from a host name (HelpdeskSource); the API is served over HTTPS only.
	/// </summary>
	public static class SecureModeHandler
	{
		public const string HTTP_START = "https://";
	}
}
