namespace Core.Properties
{
	/// <summary>
	/// The compiled-in server lists are hidden resources that are not in the repository: each is empty here, and the app
	/// reaches its server through the server list file (see README).
	/// </summary>
	public static class Resources
	{
		public static string configIP { get { return ""; } }
		public static string configCoreIP1 { get { return ""; } }
		public static string configCoreIP2 { get { return ""; } }
		public static string configCoreIP3 { get { return ""; } }
		public static string configCoreWebsocketIP1 { get { return ""; } }
		public static string configCoreWebsocketIP2 { get { return ""; } }
		public static string configCoreWebsocketIP3 { get { return ""; } }
	}
}
