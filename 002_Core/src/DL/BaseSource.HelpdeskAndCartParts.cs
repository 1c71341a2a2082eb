namespace Core.DL
{
	/// <summary>
	/// Members that the helpdesk and cart sources name and no piece of BaseSource declares.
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
	

		/// <summary>
		/// Query parts of the cart calls (CartSource), in the order CartSource formats into them: {0} the token, {1}
		/// the item (the bet's id, or its group's id with the position), ... A removal formats CREDENTIALS_FORMAT with
		/// the token and the item only, so it holds no more; the adding of a live item appends LANGUAGE_FORMAT_PART,
		/// and so does its removal, with the same two: it holds nothing (the language goes in GetLangUrlParam), and
		/// so does GZIP_FORMAT_PART (the replies are not compressed). A quick bet's CREDENTIALS_FORMAT_CART holds {2}
		/// the position, {3} the coefficient, {4} the stake, {5} the cart's time stamp; a checkout's
		/// CHECKOUT_CART_FORMAT_PART {1} whether to clear the cart and {2} its time stamp; GET_CHECKOUT_STATUS_FORMAT
		/// {1} the checkout requests, comma-separated.
		/// </summary>
		protected const string CREDENTIALS_FORMAT = "?sToken={0}&id={1}";
		protected const string CREDENTIALS_FORMAT2 = "?sToken={0}";
		protected const string CREDENTIALS_FORMAT_CART = "?sToken={0}&id={1}&pos={2}&k={3}&sum={4}&ts={5}";
		protected const string LANGUAGE_FORMAT_PART = "";
		protected const string GZIP_FORMAT_PART = "";
		protected const string LINKED_VALUE_PART = "&linkedValue={0}";
		protected const string CHECKOUT_TYPE_PART = "&checkoutType={0}";
		protected const string CHECKOUT_CART_FORMAT_PART = "?sToken={0}&clearCart={1}&ts={2}";
		protected const string GET_CHECKOUT_STATUS_FORMAT = "?sToken={0}&ids={1}";
}
}
