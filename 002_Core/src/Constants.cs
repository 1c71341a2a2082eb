namespace Core
{
	/// <summary>
	/// Names shared by Core and the app: files, settings keys, and the actions and extras with
	/// which the app asks its periodic service for work (the values are the service's own).
	/// </summary>
	public static partial class Constants
	{
		public const string EmptyString = "";

		/// <summary>Local settings file, in the app's Personal folder.</summary>
		public const string CurrentConfigFile = "settings.cfg";

		/// <summary>
		/// The server list file (a JSON list of CoreServer), under the external storage folder.
		/// </summary>
		public const string ExternalIpsSourcesFilePath = "/core_servers.json";

		// Local settings keys. The sign-in screen keeps the sign-in under the first three, with
		// which the app signs in again at start; logging out clears AutoLogin and Password.
		public const string SettingKeyLogin = "AutoLogin";
		public const string SettingKeyUserLogin = "Login";
		public const string SettingKeyUserPassword = "Password";
		public const string SettingKeySession = "Session";
		public const string SettingKeyCud = "Cud";

		// Requests to the periodic service (PeriodicTasksService): at start the version check
		// (the forced-update gate), with a segment its settings and server list, signing in again
		// the token renewal, and after a change of sign-in the notifications check or the logout.
		public const string IntentActionEnrollBonus = "com.beltetra.full.periodic.action.CHECK_VERSION";
		public const string IntentActionSyncActiveBets = "com.beltetra.full.periodic.action.UPDATE_SETTINGS";
		public const string IntentActionUpdateEvents = "com.beltetra.full.periodic.action.CHECK_SOURCES";
		public const string IntentActionLogin = "com.beltetra.full.periodic.action.RENEW_TOKEN";
		public const string IntentActionAuthorized = "com.beltetra.full.periodic.action.CHECK_NOTIFICATIONS";
		public const string IntentActionLogout = "com.beltetra.full.periodic.action.LOGOUT";

		// Extras of the token renewal request; the service renews the session it is given under
		// DEVICE_ID (the token it kept last, SettingKeySession) and falls back to the login.
		public const string IntentExtraLogin = "LOGIN";
		public const string IntentExtraPassword = "PASSWORD";
		public const string IntentExtraSession = "DEVICE_ID";
	}
}

namespace Core.Data
{
	/// <summary>
	/// Extras of the withdrawal request confirmation: the withdrawal form sends the amount and, for the
	/// confirmation's transaction line, the payment system's name.
	/// </summary>
	public static partial class Constants
	{
		public const string WithdrawAmount = "Amount";
		public const string Status = "Status";
		public const string TransactionStatus = "PaymentSystem";
		public const string StatusMessage = "StatusMessage";
	}
}
