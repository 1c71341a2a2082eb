#pragma warning disable 1591

namespace GUIAndroid
{
	public partial class Resource
	{
		public partial class Layout
		{
			public const int abc_action_bar_title_item = 2130903040;
			public const int abc_action_bar_up_container = 2130903041;
			public const int abc_action_bar_view_list_nav_layout = 2130903042;
			public const int abc_action_menu_item_layout = 2130903043;
			public const int abc_action_menu_layout = 2130903044;
			public const int abc_action_mode_bar = 2130903045;
			public const int abc_action_mode_close_item_material = 2130903046;
			public const int abc_activity_chooser_view = 2130903047;
			public const int abc_activity_chooser_view_list_item = 2130903048;
			public const int abc_alert_dialog_button_bar_material = 2130903049;
			public const int abc_alert_dialog_material = 2130903050;
			public const int abc_dialog_title_material = 2130903051;
			public const int abc_expanded_menu_layout = 2130903052;
			public const int abc_list_menu_item_checkbox = 2130903053;
			public const int abc_list_menu_item_icon = 2130903054;
			public const int abc_list_menu_item_layout = 2130903055;
			public const int abc_list_menu_item_radio = 2130903056;
			public const int abc_popup_menu_item_layout = 2130903057;
			public const int abc_screen_content_include = 2130903058;
			public const int abc_screen_simple = 2130903059;
			public const int abc_screen_simple_overlay_action_mode = 2130903060;
			public const int abc_screen_toolbar = 2130903061;
			public const int abc_search_dropdown_item_icons_2line = 2130903062;
			public const int abc_search_view = 2130903063;
			public const int abc_select_dialog_material = 2130903064;
			public const int AccountCalculatedBetItem = 2130903065;
			public const int AccountCalculatedBets = 2130903066;
			public const int AccountCurrentBetEventItem = 2130903067;
			public const int AccountCurrentBetItem = 2130903068;
			public const int AccountCurrentBets = 2130903069;
			public const int AccountHistoryOperations = 2130903070;
			public const int AccountHistoryOperationsItem = 2130903071;
			public const int AccountHistoryWithdrawalItem = 2130903072;
			public const int AccountHistoryWithdrawals = 2130903073;
			public const int AccountInfo = 2130903074;
			public const int activity_expiry_info = 2130903075;
			public const int activity_feedback = 2130903076;
			public const int activity_login = 2130903077;
			public const int activity_update = 2130903078;
			public const int AdditionalTime = 2130903079;
			public const int Authorization = 2130903080;
			public const int AuthorizationFragment = 2130903081;
			public const int AvailableBalanceHeader = 2130903082;
			public const int BetsChampionshipsSelect = 2130903083;
			public const int BetsChampionshipsSelectBak = 2130903084;
			public const int BetsChampionshipsSelectFragment = 2130903085;
			public const int BetsCoefficientItem = 2130903086;
			public const int BetsCoefficientLabelOnlyItem = 2130903087;
			public const int BetsContainer = 2130903088;
			public const int BetsEventsList = 2130903089;
			public const int BetsEventsListFragment = 2130903090;
			public const int BetsEventValues = 2130903091;
			public const int BetsEventValuesFragment = 2130903092;
			public const int BetsEventValueType = 2130903093;
			public const int BetsGroup = 2130903094;
			public const int BetsRow = 2130903095;
			public const int BetsSportTypes = 2130903096;
			public const int BetsSportTypesBak = 2130903097;
			public const int BetsSportTypesFragment = 2130903098;
			public const int CalculatedBetsDateItem = 2130903099;
			public const int CalendarEventItem = 2130903100;
			public const int CalendarEventsList = 2130903101;
			public const int CalendarEventsScreen = 2130903102;
			public const int CallingForOperator = 2130903103;
			public const int CartCheckoutCompleted = 2130903104;
			public const int CartEditCheckout = 2130903105;
			public const int CartEventCheckoutedItem = 2130903106;
			public const int CartEventItem = 2130903107;
			public const int CartListItems = 2130903108;
			public const int CartOdinarEventItem = 2130903109;
			public const int CartSystemCheckoutedItem = 2130903110;
			public const int CommonDepositForm = 2130903111;
			public const int CommonFormInputError = 2130903112;
			public const int CommonFormInputHint = 2130903113;
			public const int CommonFormRow = 2130903114;
			public const int CommonFormRowAmountInput = 2130903115;
			public const int CommonFormRowCaptchaInput = 2130903116;
			public const int CommonFormRowItems = 2130903117;
			public const int CommonFormRowLabel = 2130903118;
			public const int CommonFormRowNumberInput = 2130903119;
			public const int CommonFormRowPhoneInput = 2130903120;
			public const int CommonFormRowSelectInput = 2130903121;
			public const int CommonFormRowTextInput = 2130903122;
			public const int CommonWithdrawForm = 2130903123;
			public const int CompletedTotoBetItem = 2130903124;
			public const int CompletedTotoDistribution = 2130903125;
			public const int CompletedTotoSelect = 2130903126;
			public const int CompletedTotoWonBets = 2130903127;
			public const int Console = 2130903128;
			public const int counter = 2130903129;
			public const int custom_spinner_collapsed = 2130903130;
			public const int custom_spinner_collapsed_black = 2130903131;
			public const int custom_spinner_dropdown = 2130903132;
			public const int DateSelect = 2130903133;
			public const int day = 2130903134;
			public const int DepositTypeSelect = 2130903135;
			public const int design_bottom_sheet_dialog = 2130903136;
			public const int design_layout_snackbar = 2130903137;
			public const int design_layout_snackbar_include = 2130903138;
			public const int design_layout_tab_icon = 2130903139;
			public const int design_layout_tab_text = 2130903140;
			public const int design_menu_item_action_area = 2130903141;
			public const int design_navigation_item = 2130903142;
			public const int design_navigation_item_header = 2130903143;
			public const int design_navigation_item_separator = 2130903144;
			public const int design_navigation_item_subheader = 2130903145;
			public const int design_navigation_menu = 2130903146;
			public const int design_navigation_menu_item = 2130903147;
			public const int DrawerListItem = 2130903148;
			public const int DrawerListSubitem = 2130903149;
			public const int ElementSelectorFilter = 2130903150;
			public const int ElementSelectorNavigator = 2130903151;
			public const int ElementSelectorNavigatorWithIcon = 2130903152;
			public const int EventCalendarGroup = 2130903153;
			public const int EventItem = 2130903154;
			public const int EventStatistics = 2130903155;
			public const int ExpressFragmentLayout = 2130903156;
			public const int FilterBeginDate = 2130903157;
			public const int FilterSportItem = 2130903158;
			public const int FilterSportTypes = 2130903159;
			public const int FilterVisualGroups = 2130903160;
			public const int ForgotPassword = 2130903161;
			public const int fragment_quick_return = 2130903162;
			public const int fragment_update = 2130903163;
			public const int Helpdesk = 2130903164;
			public const int HelpdeskMessageItem = 2130903165;
			public const int HelpdeskOfflineMessage = 2130903166;
			public const int HelpdeskOnlineAuthorization = 2130903167;
			public const int HelpdeskOnlineMessages = 2130903168;
			public const int HelpdeskUserBanned = 2130903169;
			public const int HintMessage = 2130903170;
			public const int icon_with_counter = 2130903171;
			public const int LanguageSelectItem = 2130903172;
			public const int ListLayout = 2130903173;
			public const int LanleZa = 2130903174;
			public const int LanleZaEventItem = 2130903175;
			public const int LanleZaEventValues = 2130903176;
			public const int LanleZaEventValuesFragment = 2130903177;
			public const int LiveCartEventItem = 2130903178;
			public const int LiveScores = 2130903179;
			public const int LiveScoresEventItem = 2130903180;
			public const int LiveScoresEventsList = 2130903181;
			public const int LiveScoresScreen = 2130903182;
			public const int LoadingIndicator = 2130903183;
			public const int Main = 2130903184;
			public const int Main_Bak = 2130903185;
			public const int main_section_with_counter = 2130903186;
			public const int main_subsection = 2130903187;
			public const int MainFooter = 2130903188;
			public const int MainScreenMenuItem = 2130903189;
			public const int MakeDepositRequested = 2130903190;
			public const int MakeWithdrawRequested = 2130903191;
			public const int MobileDeposit = 2130903192;
			public const int MobileWithdraw = 2130903193;
			public const int month = 2130903194;
			public const int MonthYearDialog = 2130903195;
			public const int MonthYearPicker = 2130903196;
			public const int notification_media_action = 2130903197;
			public const int notification_media_cancel_action = 2130903198;
			public const int notification_template_big_media = 2130903199;
			public const int notification_template_big_media_narrow = 2130903200;
			public const int notification_template_lines = 2130903201;
			public const int notification_template_media = 2130903202;
			public const int notification_template_part_chronometer = 2130903203;
			public const int notification_template_part_time = 2130903204;
			public const int Notifications = 2130903205;
			public const int NotificationsItem = 2130903206;
			public const int OdinarsFragmentLayout = 2130903207;
			public const int OfflineBetsEventItem = 2130903208;
			public const int OfflineMessageIsSent = 2130903209;
			public const int OfflineScoresEventItem = 2130903210;
			public const int page_spinner = 2130903211;
			public const int pagination = 2130903212;
			public const int PaymentSystemListItem = 2130903213;
			public const int PoolDistributionDialog = 2130903214;
			public const int Preferences = 2130903215;
			public const int QiwiDeposit = 2130903216;
			public const int QiwiWithdraw = 2130903217;
			public const int QuickBetInfoDialog = 2130903218;
			public const int QuickReturn = 2130903219;
			public const int RadioElementSelectorFilter = 2130903220;
			public const int refresh_menuitem = 2130903221;
			public const int RegistrationFragment = 2130903222;
			public const int RequestError = 2130903223;
			public const int rotating_image = 2130903224;
			public const int Scores = 2130903225;
			public const int ScoresEventsList = 2130903226;
			public const int ScoresScreen = 2130903227;
			public const int ScoresSportItem = 2130903228;
			public const int SegmentSelection = 2130903229;
			public const int select_dialog_item_material = 2130903230;
			public const int select_dialog_multichoice_material = 2130903231;
			public const int select_dialog_singlechoice_material = 2130903232;
			public const int sliding_menu = 2130903233;
			public const int slidingmenumain = 2130903234;
			public const int SlidingMenuTop = 2130903235;
			public const int SportItem = 2130903236;
			public const int Statistics = 2130903237;
			public const int support_simple_spinner_dropdown_item = 2130903238;
			public const int SystemsFragmentLayout = 2130903239;
			public const int Test = 2130903240;
			public const int top_icon_with_counter = 2130903241;
			public const int TotoBetItem = 2130903242;
			public const int TotoCheckoutCompleted = 2130903243;
			public const int TotoCheckoutedBetItem = 2130903244;
			public const int TotoItemsSelect = 2130903245;
			public const int TotoListItem = 2130903246;
			public const int TotoSelect = 2130903247;
			public const int TotoWinListItem = 2130903248;
			public const int TotoWonBetDetails = 2130903249;
			public const int TotoWonBetGeneral = 2130903250;
			public const int VideoPopup = 2130903251;
			public const int view_feedback_message = 2130903252;
			public const int WebGateway = 2130903253;
			public const int week = 2130903254;
			public const int WithdrawTypeSelect = 2130903255;
			public const int YandexDeposit = 2130903256;
			public const int YandexWithdraw = 2130903257;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Menu
		{
			public const int Authorization = 2131755008;
			public const int Bets = 2131755009;
			public const int BetsChampionships = 2131755010;
			public const int BetsCheckable = 2131755011;
			public const int BetsFoldable = 2131755012;
			public const int BetsSportType = 2131755013;
			public const int Cart = 2131755014;
			public const int CompletedTotoBets = 2131755015;
			public const int Console = 2131755016;
			public const int CurrentBets = 2131755017;
			public const int CurrentTotoBets = 2131755018;
			public const int Deposit = 2131755019;
			public const int DepositDetails = 2131755020;
			public const int EventsCalendar = 2131755021;
			public const int EventsCalendarList = 2131755022;
			public const int EventStatistics = 2131755023;
			public const int Helpdesk = 2131755024;
			public const int HelpdeskCallOperators = 2131755025;
			public const int HelpdeskOnlineMessages = 2131755026;
			public const int LanleZa = 2131755027;
			public const int Main = 2131755028;
			public const int Operations = 2131755029;
			public const int Scores = 2131755030;
			public const int SportTypesFilter = 2131755031;
			public const int SportTypesFilterFragment = 2131755032;
			public const int Statistics = 2131755033;
			public const int Toto = 2131755034;
			public const int Withdrawals = 2131755035;
			public const int WithdrawDetails = 2131755036;
			
			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu()
			{
			}
		}
		
		public class Raw
		{
			public const int gtm_analytics = 2131099648;
			public const int new_user = 2131099649;
			
			static Raw()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw()
			{
			}
		}
	}
}

#pragma warning restore 1591
