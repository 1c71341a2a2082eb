using System.Collections.Generic;
using GUIAndroidService;

// Names the screens use for intent extras, bundle keys, settings keys, broadcast actions and
// analytics screens. Where a value is read on another screen or in a service, it is that side's
// value, so the two meet.

namespace GUIAndroid
{
	public static class Analytics
	{
		/// <summary>Analytics screen name of an activity, by its class name.</summary>
		public static readonly Dictionary<string, string> ActivityMap = new Dictionary<string, string>
		{
			{ "CompletedTotoWonBets", "CompletedTotoWonBets" },
		};
	}
}

namespace GUIAndroid.Screens
{
	/// <summary>The screens' names that their files use without Core's.</summary>
	public static class Constants
	{
		// Read by BetsChampionshipsScreen.
		public static readonly string DATA = BetsChampionshipsScreen.EXTRA_SPORT_IDS;
		// The begin-date filter that SportTypesFragment reads.
		public const string CURRENT_BETS_FILTER_TYPE = "TIME_INTERVAL_FILTER";
		// What the line cart's express tab listens for.
		public const string UPDATE_ACTION = ActionBroadcast.CHECKOUT_CANCELLED;

		// Toto: the draw CurrentTotoItems reads; the finished draw CompletedTotoDistribution reads.
		public const string EXTRA_TOTO_ITEM = "TOTO_ITEM";
		public const string EXTRA_SERIALIZED_TOTO = CompletedTotoDistribution.EXTRA_TOTO;
		public const string EXTRA_TOTO_ID = CompletedTotoDistribution.EXTRA_TOTO_ID;
		public const string ANALYTICS_SCREEN_TOTO_ITEM_DETAILS = "TotoItemDetails";

		// The quick bet terms: the site's page of frequent operations in place of the macro.
		public const string DOMAIN_MACRO = "%DOMAIN%";
		public const string LINK_HOME_PAGE = "/{0}/";
		public const string FREQUENTLY_OPERATIONS_URL = "frequently-operations";

		public static class ScreenId
		{
			/// <summary>CMS page of the transaction rules.</summary>
			public const string TransactionRulesScreenId = "transaction_rules";
		}

		public static class AnalyticsScreenId
		{
			public const string TransactionRulesScreenAnalyticsScreenId = "TransactionRules";
		}
	}

	public static class BundleConstants
	{
		public const string sportEvent = "sportEvent";
		// Read by the checkout result screens, as CheckoutService puts the items it reports.
		public static readonly string CheckoutedItems = CheckoutService.EXTRA_CHECKOUT_RESULT_ITEMS;
		// The statistics link, as StatisticsScreen reads it.
		public static readonly string statLink = d.a(0x2e8a);
		public const string AVAILABLE_SPORT_TYPES_IDS = "AVAILABLE_SPORT_TYPES_IDS";
		public const string AVAILABLE_SPORT_TYPES_NAMES = "AVAILABLE_SPORT_TYPES_NAMES";
	}

	public static class AppConstants
	{
		/// <summary>CMS page of the password recovery.</summary>
		public const string ForgotPasswordCMS = "forgot_password";
		// Extras of the date choice of settled bets, as DateSelectScreen reads and answers them: the day shown, the
		// days with bets and, at the same positions, their counts of bets (the values DateSelectScreen pairs with
		// the days).
		public const string GET_CALCUALTED_BETS_BY_DATE_UNIX_ARG = "START_DATE";
		public const string GET_CALCUALTED_BETS_BY_DATE_DATES = "EVENT_DATES";
		public const string GET_CALCUALTED_BETS_BY_DATE_MIN = "MIN_DATE";
		public const string GET_CALCUALTED_BETS_BY_DATE_MAX = "EVENT_COUNTS";
	}

	public static class CalendarExtra
	{
		public const string StartDateKey = AppConstants.GET_CALCUALTED_BETS_BY_DATE_UNIX_ARG;
		/// <summary>The last day that can be chosen; settled bets send none.</summary>
		public const string EndDateKey = "END_DATE";
		public const string EventDatesKey = AppConstants.GET_CALCUALTED_BETS_BY_DATE_DATES;
		public const string EventIdsKey = AppConstants.GET_CALCUALTED_BETS_BY_DATE_MAX;
	}

	public static class AppConsts
	{
		public const string ANALYTICS_EVENTS_PAGE = "ScoresEvents";
		public const string CACHE_PREFIX_SPORTTYPES = "ScoresSportTypes";
	}

	public static class AnalyticsConstants
	{
		public const string LiveSportTypesScreen = "LiveSportTypes";
		public const string ButtonRefresh = "ButtonRefresh";
		public const string ButtonDeselectAll = "ButtonDeselectAll";
		public const string ButtonSelectAll = "ButtonSelectAll";
		public const string Autorefresh = "Autorefresh";
	}

	public static class GlobalConstants
	{
		// Read by LanleZaEventsListScreen.
		public const string SportTypeIdsExtraName = "sportIds";
		public const string numbersFormat = "N2";
	}

	public static class CurrencyFormatter
	{
		public const string CurrFormat = "N2";
	}

	/// <summary>Extra names; ToString gives the name the receiving screen reads.</summary>
	public static class IntentKey
	{
		public static readonly string IsVip = CartEditCheckout.IS_VIP_EXTRA;
		public static readonly string LaunchedFromGame = "LAUNCHED_FROM_GAME";
	}

	public static class BundleKey
	{
		public const string Page = "PAGE";
	}

	public static class FormKeys
	{
		public const string PageNumber = "PAGE_NUMBER";
	}

	public static class GoogleAnalyticsScreen
	{
		public const string CurrentBets = "CurrentBets";
	}

	public static class Tr
	{
		/// <summary>Setting that keeps the name last given to the helpdesk.</summary>
		public const string ONLINE_HD_NAME = "ONLINE_HD_NAME";
		public const string ONLINE_HELPDESK = "OnlineHelpdesk";
	}

	/// <summary>Texts with placeholders that the calendar list fills in.</summary>
	public static class STR
	{
		public class Translation
		{
			public string TranslationText;
		}

		public const string FORMAT = "00";

		public static readonly Dictionary<string, Translation> RES = new Dictionary<string, Translation>
		{
			{ "at-time", new Translation { TranslationText = "%hr%:%min%" } },
			{ "date-message-inbox", new Translation { TranslationText = "%day%.%mnth%" } },
		};
	}

	public static class Values
	{
		// Read by CurrentTotoItems.
		public const string IntentCurrentTotoId = CurrentTotoItems.EXTRA_TOTO;
		public const string IntentCurrentTotoItem = Constants.EXTRA_TOTO_ITEM;
		/// <summary>CMS page of the toto coupon rules.</summary>
		public const string CouponWebUrl = "toto_rules";
	}

	public static class QuickBetBetInformationFragment
	{
		public const string TITLE = "TITLE";
	}

	public static class LongLanleZaScreen
	{
		// Values of SettingsManager.LanleZaSortMode.
		public const int SortModeKickOff = 0;
		public const int SortModeOrder = 1;
	}

	/// <summary>
	/// The app's settings names: the keep-screen-on preference that PreferencesScreen shows, and
	/// the analytics events of the error dialogs.
	/// </summary>
	public static class SettingsActivity
	{
		public const string DONT_TURN_OFF_SCREEN = "KEY_SCREEN_ON_STATUS";
		public const string AnalyticsSentErrorReport = "SentErrorReport";
		public const string AnalyticsShowErrorMessage = "ShowErrorMessage";
		public const string AnalyticsDismissErrorMessage = "DismissErrorMessage";
		public const string AnalyticsNetwork_NoContentExceptionCode = "NoContent";
		public const string AnalyticsNetwork_LostConnectionExceptionCode = "LostConnection";
		public const string AnalyticsNetwork_InternalException = "InternalException";
	}

	/// <summary>
	/// The app's logout action: MainScreen started with it finishes and stops the periodic tasks.
	/// </summary>
	public static class LoaderActivity
	{
		public const string INTENT_LOGOUT = MainScreen.ACTION_EXIT;
	}
}
