using Core.BL.Managers;
using GUIAndroid.Screens;

// Actions, extras and settings keys of the services and of what they tell the screens. Where a
// value is compared on the other side, it is that side's value, so sender and receiver meet.

namespace GUIAndroidService
{
	public static class AppGlobalStateManager
	{
		public static class Params
		{
			public const string LanguageKey = "Language";
			public const string CountryKey = "Country";
			// The record of the last payment password warning shown (account, status, reset date).
			public const string AccountIdKey = "PaypassWarningAccountId";
			public const string PaypassStatusKey = "PaypassWarningStatus";
			public const string PaypassDateKey = "PaypassWarningDate";
			public const string SetPreferedId = "SetPreferedId";
			public const string LastSelectedPreferedId = "LastSelectedPreferedId";
		}

		public static class VersionCodeParams
		{
			public const string VersionCodeToReset = "VersionCodeToReset";
		}

		/// <summary>The payment password warning PeriodicTasksService broadcasts.</summary>
		public const string PAYPASS_WARNING = BroadcastsConstants.SHOW_PAYPASS_WARNING_DIALOG;
		/// <summary>The registration request AuthorizationScreen opens on.</summary>
		public const string LOGIN_REQUEST_INTENT = AuthorizationScreen.ACTION_REGISTER;
	}

	/// <summary>What PeriodicTasksService broadcasts to the screens.</summary>
	public static class BroadcastsConstants
	{
		// The download's progress and state, as PeriodicTasksServiceReceiver tells them.
		public static readonly string DOWNLOAD_PROGRESS_CHANGED = CI.F.a.a(15601);
		public static readonly string DOWNLOADER_STATE_CHANGED = CI.F.a.a(15368);
		public const string SHOW_PAYPASS_WARNING_DIALOG = PeriodicTasksService.ACTION_PAYPASS_WARNING;
		// The update check result the sliding menu screens listen for.
		public const string VERSION_CHECK_COMPLETED = UpdateManager.UPDATES_CHECKED;
		// Extras of the start screen opened from the update notification.
		public const string VERSION_CHECK_FORCE_SHOW_DIALOG = MainScreen.EXTRA_SHOW_DIALOG;
		public const string UPDATE_AVAILABLE = MainScreen.EXTRA_IS_MAJOR_UPDATE;
	}

	public static class SettingsConstants
	{
		// The time the app was last in the foreground, which every screen writes when it resumes: the
		// periodic service refreshes the account info while the user is about, the settings when not.
		public const string GeneralSettingLastUpdateDate = ErrorDialogActivity.LAST_ACTIVITY_TIMESTAMP;
		// The warning record the sliding menu keeps when it shows the warning.
		public const string PaypassWarningDate = AppGlobalStateManager.Params.PaypassDateKey;
		public const string PaypassWarningStatus = AppGlobalStateManager.Params.PaypassStatusKey;
	}

	public static class SettingsIds
	{
		// The token PeriodicTasksService keeps after each renewal: the session GuiApp hands it at start.
		public const string DEVICE_ID = Core.Constants.SettingKeySession;
		public const string DEVICE_ID_WAS_REPLACED = "DEVICE_ID_WAS_REPLACED";
	}
}
