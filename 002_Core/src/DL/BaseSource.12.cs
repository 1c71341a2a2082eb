namespace Core.DL
{
	/// <summary>
	/// Members that the helpdesk, cart, account-operations and payment sources name and no piece of BaseSource declares.
	/// </summary>
	public partial class BaseSource
	{
		/// <summary>
		/// The helpdesk's address when the user's settings name a host for it (stu_address): HTTP_START + host + HOST +
		/// SERVER. The host is given whole, so HOST adds nothing; SERVER is the API's path, as in BASE_URL.
		/// </summary>
		public static readonly string HOST = "";
		public static readonly string SERVER = "/api/v1";

		/// <summary>
		/// Helpdesk methods; HelpdeskSource formats into them, in this order: {0} the helpdesk user's id, {1} its session
		/// token, {2} the device id (HELPDESK, HISTORY_REQUEST, CLOSE_DIALOG); {0} login, {1} group, {2} device id
		/// (AUTHORIZE); {0} device id (CALL_OPERATORS); {0} group, {1} device id (SEND_MAIL).
		/// </summary>
		protected static string API_METHOD_HELPDESK = "helpdesk?id={0}&token={1}&deviceId={2}";
		protected static string API_METHOD_HELPDESK_AUTHORIZE = "helpdeskAuthorize?login={0}&group={1}&deviceId={2}";
		protected static string API_METHOD_HELPDESK_CALL_OPERATORS = "helpdeskCallOperators?deviceId={0}";
		protected static string API_METHOD_HELPDESK_SEND_MAIL = "helpdeskSendMail?group={0}&deviceId={1}";
		protected static string API_METHOD_HELPDESK_HISTORY_REQUEST = "helpdeskHistoryRequest?id={0}&token={1}&deviceId={2}";
		protected static string API_METHOD_HELPDESK_CLOSE_DIALOG = "helpdeskCloseDialog?id={0}&token={1}&deviceId={2}";
	}
}
