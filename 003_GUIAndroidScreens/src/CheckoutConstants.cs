using GUIAndroidService;

// Actions on which the cart and checkout screens listen. CheckoutResultReceiver compares the
// actions CheckoutService sends; the screens' filters name those same actions.

namespace GUIAndroid.Screens
{
	/// <summary>
	/// The actions CheckoutResultReceiver compares: each is one CheckoutService sends. The receiver
	/// treats the three results alike and the three progress reports alike; each stands for one
	/// kind of checkout (live cart, line cart, quick bet).
	/// </summary>
	public static class ActionBroadcast
	{
		public const string CHECKOUT_COMPLETED = "com.beltetra.full.LIVE_CART_CHECKOUTED";
		public const string CHECKOUT_CANCELLED = "com.beltetra.full.OFFLINE_CART_CHECKOUTED";
		public const string CONFIRMATION_REQUEST = "com.beltetra.full.QUICK_BET_COMPLETED";
		public const string CHECKOUT_PROGRESS_CHANGED = CheckoutService.ACTION_CHECKOUT_LIVE_CART_PROGRESS;
		public const string CHECKOUT_MODULE_STARTED = CheckoutService.ACTION_CHECKOUT_OFFLINE_CART_PROGRESS;
		public const string CHECKOUT_MODULE_COMPLETED = CheckoutService.ACTION_CHECKOUT_QUICK_BET_PROGRESS;
		public const string ERROR_WHILE_CHECKOUT = CheckoutService.ACTION_SHOW_ERROR_MESSAGE;
		public const string CART_SIZE_CHANGED = CheckoutService.ACTION_CART_REPAINT_NEEDED;
	}

	/// <summary>What the cart checkout screens listen for, and the repaint they send their tabs.</summary>
	public static class AppConst
	{
		public const string INTENT_ACTION_CART_REFRESH = ActionBroadcast.CHECKOUT_PROGRESS_CHANGED;
		public const string INTENT_ACTION_CART_CHECKOUT = ActionBroadcast.CHECKOUT_COMPLETED;
		public const string INTENT_ACTION_CART_CLEAR = ActionBroadcast.ERROR_WHILE_CHECKOUT;
		public const string INTENT_ACTION_CART_DELETED_ITEM = ActionBroadcast.CART_SIZE_CHANGED;
		public const string INTENT_ACTION_CART_REPAINT = ActionBroadcast.CART_SIZE_CHANGED;
	}

	/// <summary>What the live cart tabs listen for.</summary>
	public static class IntentConstants
	{
		public const string ACTION_CHECKOUT_LIVE = ActionBroadcast.CHECKOUT_COMPLETED;
		public const string ACTION_EVENT_CHANGED = ActionBroadcast.CART_SIZE_CHANGED;
	}

	public static class Const
	{
		public const string LIVE_CART_CHECKOUT = ActionBroadcast.CHECKOUT_COMPLETED;
		public const string LIVE_CART_CANCEL = ActionBroadcast.ERROR_WHILE_CHECKOUT;
	}

	public static class MyApp
	{
		/// <summary>What the line cart's system tab listens for.</summary>
		public static class CustomEvents
		{
			public const string ActionReset = ActionBroadcast.CHECKOUT_CANCELLED;
			public const string NotEnoughMoney = ActionBroadcast.ERROR_WHILE_CHECKOUT;
		}
	}

	public static class NotifyManager
	{
		/// <summary>Every cart tab listens for it and redraws.</summary>
		public const string UserBalanceIsReady = ActionBroadcast.CART_SIZE_CHANGED;
	}

	/// <summary>
	/// Settings the sign-in screen keeps and the extras and actions it sends PeriodicTasksService
	/// after a sign-in.
	/// </summary>
	public static class GUIConstants
	{
		// The stored sign-in that GuiApp uses to sign in again at start.
		public const string MemorySettingsSaveStatePref_ = Core.Constants.SettingKeyLogin;
		public const string MemorySettingsEmail_ = Core.Constants.SettingKeyUserLogin;
		public const string MemorySettingsPassword_ = Core.Constants.SettingKeyUserPassword;
		public const string MemorySettingsSessionStatePref_ = "SessionOnly";
		public const string AuthorizationScreen = "Authorization";
		// Token renewal with the credentials just used (the service renews the token it is given
		// under DEVICE_ID), the server list check, the account info.
		public const string RegisterClientAction = PeriodicTasksService.ACTION_RENEW_TOKEN;
		public const string EmailHashParameter_ = PeriodicTasksService.EXTRA_LOGIN;
		public const string PassHashParameter_ = PeriodicTasksService.EXTRA_PASSWORD;
		public const string TokenValue_ = PeriodicTasksService.EXTRA_DEVICE_ID;
		public const string CheckPingsAction = PeriodicTasksService.ACTION_CHECK_SOURCES;
		public const string SetAuthTokenAction = PeriodicTasksService.ACTION_UPDATE_ACCOUNT_INFO;
	}
}
