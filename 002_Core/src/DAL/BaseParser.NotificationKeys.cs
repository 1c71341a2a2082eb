namespace Core.DAL
{
	/// <summary>
	/// Reply keys and node names that parsers read from BaseParser and none of its pieces declares.
	/// </summary>
	public static partial class BaseParser
	{
		/// <summary>
		/// Keys of the notifications reply: notifications[{id, title, message, date}].
		/// </summary>
		public const string notifications = "notifications";
		public const string id = "id";
		public const string title = "title";
		public const string message = "message";
		public const string date = "date";

		/// <summary>
		/// Node name of one notification in parse errors.
		/// </summary>
		public const string NotifpushMessageParser = "notification";
	}
}
