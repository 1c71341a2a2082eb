#pragma warning disable 1591

namespace GUIAndroid {
	public partial class Resource {
		
		public partial class String {
			
			// aapt resource value: 0x7f07007f
			public const int Account = 2131165311;
			
			// aapt resource value: 0x7f07008b
			public const int AccountAuthorization = 2131165323;
			
			// aapt resource value: 0x7f070085
			public const int AccountHistory = 2131165317;
			
			// aapt resource value: 0x7f070087
			public const int ActiveBets = 2131165319;
			
			// aapt resource value: 0x7f07013e
			public const int Amount = 2131165502;
			
			// aapt resource value: 0x7f070091
			public const int AskToClearLiveCart = 2131165329;
			
			// aapt resource value: 0x7f07019a
			public const int Autologin = 2131165594;
			
			// aapt resource value: 0x7f070084
			public const int BasketTitle = 2131165316;
			
			// aapt resource value: 0x7f07012e
			public const int BetsChampionshipsTitle = 2131165486;
			
			// aapt resource value: 0x7f07012c
			public const int BetsEventValuesTitle = 2131165484;
			
			// aapt resource value: 0x7f07012a
			public const int BetsEventsListTitle = 2131165482;
			
			// aapt resource value: 0x7f070126
			public const int BetsSportTypesTitle = 2131165478;
			
			// aapt resource value: 0x7f07012b
			public const int BetsTitle = 2131165483;
			
			// aapt resource value: 0x7f070086
			public const int CalculatedBets = 2131165318;
			
			// aapt resource value: 0x7f07008a
			public const int Cash = 2131165322;
			
			// aapt resource value: 0x7f070134
			public const int CouponeNumber = 2131165492;
			
			// aapt resource value: 0x7f0701c9
			public const int DECLINED = 2131165641;
			
			// aapt resource value: 0x7f070089
			public const int Deposit = 2131165321;
			
			// aapt resource value: 0x7f07008c
			public const int DoLogin = 2131165324;
			
			// aapt resource value: 0x7f07013a
			public const int DrawerClose = 2131165498;
			
			// aapt resource value: 0x7f070139
			public const int DrawerOpen = 2131165497;
			
			// aapt resource value: 0x7f070081
			public const int Email = 2131165313;
			
			// aapt resource value: 0x7f070148
			public const int EmptyBetsChampionshipsReceived = 2131165512;
			
			// aapt resource value: 0x7f070149
			public const int EmptyBetsEventsReceived = 2131165513;
			
			// aapt resource value: 0x7f070147
			public const int EmptyBetsSportTypesReceived = 2131165511;
			
			// aapt resource value: 0x7f070143
			public const int EmptyLiveScoreDataReceived = 2131165507;
			
			// aapt resource value: 0x7f070142
			public const int EmptyScoreDataReceived = 2131165506;
			
			// aapt resource value: 0x7f070132
			public const int EventsNotFound = 2131165490;
			
			// aapt resource value: 0x7f07008f
			public const int ForgotPassword = 2131165327;
			
			// aapt resource value: 0x7f070209
			public const int HelpdeskTitle = 2131165705;
			
			// aapt resource value: 0x7f07012d
			public const int LanleZaEventValuesTitle = 2131165485;
			
			// aapt resource value: 0x7f070128
			public const int LanleZaEventsListTitle = 2131165480;
			
			// aapt resource value: 0x7f070127
			public const int LanleZaSportTypesTitle = 2131165479;
			
			// aapt resource value: 0x7f070129
			public const int LanleZaTitle = 2131165481;
			
			// aapt resource value: 0x7f070114
			public const int LiveScoresTitle = 2131165460;
			
			// aapt resource value: 0x7f070080
			public const int Login = 2131165312;
			
			// aapt resource value: 0x7f07012f
			public const int MinutesShort = 2131165487;
			
			// aapt resource value: 0x7f070125
			public const int Next = 2131165477;
			
			// aapt resource value: 0x7f0701ae
			public const int NoResultsMatchingFilter = 2131165614;
			
			// aapt resource value: 0x7f070122
			public const int Notifications = 2131165474;
			
			// aapt resource value: 0x7f070133
			public const int OperationNumber = 2131165491;
			
			// aapt resource value: 0x7f070136
			public const int OperationType = 2131165494;
			
			// aapt resource value: 0x7f0701ca
			public const int PENDING = 2131165642;
			
			// aapt resource value: 0x7f07008e
			public const int Password = 2131165326;
			
			// aapt resource value: 0x7f0701ba
			public const int Prev = 2131165626;
			
			// aapt resource value: 0x7f070090
			public const int Register = 2131165328;
			
			// aapt resource value: 0x7f070130
			public const int Score = 2131165488;
			
			// aapt resource value: 0x7f070115
			public const int ScoresTitle = 2131165461;
			
			// aapt resource value: 0x7f07013b
			public const int SetDateForScores = 2131165499;
			
			// aapt resource value: 0x7f070131
			public const int Settings = 2131165489;
			
			// aapt resource value: 0x7f070197
			public const int Show = 2131165591;
			
			// aapt resource value: 0x7f070123
			public const int Show_notifications = 2131165475;
			
			// aapt resource value: 0x7f07013f
			public const int State = 2131165503;
			
			// aapt resource value: 0x7f07013d
			public const int Sum = 2131165501;
			
			// aapt resource value: 0x7f070135
			public const int Time = 2131165493;
			
			// aapt resource value: 0x7f070140
			public const int Type = 2131165504;
			
			// aapt resource value: 0x7f07008d
			public const int Username = 2131165325;
			
			// aapt resource value: 0x7f0700d0
			public const int VIP = 2131165392;
			
			// aapt resource value: 0x7f070088
			public const int Withdraw = 2131165320;
			
			// aapt resource value: 0x7f07001f
			public const int abc_action_bar_home_description = 2131165215;
			
			// aapt resource value: 0x7f070020
			public const int abc_action_bar_home_description_format = 2131165216;
			
			// aapt resource value: 0x7f070021
			public const int abc_action_bar_home_subtitle_description_format = 2131165217;
			
			// aapt resource value: 0x7f070022
			public const int abc_action_bar_up_description = 2131165218;
			
			// aapt resource value: 0x7f070023
			public const int abc_action_menu_overflow_description = 2131165219;
			
			// aapt resource value: 0x7f070024
			public const int abc_action_mode_done = 2131165220;
			
			// aapt resource value: 0x7f070025
			public const int abc_activity_chooser_view_see_all = 2131165221;
			
			// aapt resource value: 0x7f070026
			public const int abc_activitychooserview_choose_application = 2131165222;
			
			// aapt resource value: 0x7f070027
			public const int abc_capital_off = 2131165223;
			
			// aapt resource value: 0x7f070028
			public const int abc_capital_on = 2131165224;
			
			// aapt resource value: 0x7f070029
			public const int abc_search_hint = 2131165225;
			
			// aapt resource value: 0x7f07002a
			public const int abc_searchview_description_clear = 2131165226;
			
			// aapt resource value: 0x7f07002b
			public const int abc_searchview_description_query = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int abc_searchview_description_search = 2131165228;
			
			// aapt resource value: 0x7f07002d
			public const int abc_searchview_description_submit = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public const int abc_searchview_description_voice = 2131165230;
			
			// aapt resource value: 0x7f07002f
			public const int abc_shareactionprovider_share_with = 2131165231;
			
			// aapt resource value: 0x7f070030
			public const int abc_shareactionprovider_share_with_application = 2131165232;
			
			// aapt resource value: 0x7f070031
			public const int abc_toolbar_collapse_description = 2131165233;
			
			// aapt resource value: 0x7f07009e
			public const int accessibleBalance = 2131165342;
			
			// aapt resource value: 0x7f0700b9
			public const int accountDepositType = 2131165369;
			
			// aapt resource value: 0x7f070165
			public const int accountInfo = 2131165541;
			
			// aapt resource value: 0x7f070190
			public const int accountIsBlocked = 2131165584;
			
			// aapt resource value: 0x7f070196
			public const int accountNr = 2131165590;
			
			// aapt resource value: 0x7f07017a
			public const int accountNumber = 2131165562;
			
			// aapt resource value: 0x7f0700ba
			public const int accountWithdrawType = 2131165370;
			
			// aapt resource value: 0x7f0700ac
			public const int addingBetToCart = 2131165356;
			
			// aapt resource value: 0x7f0700cc
			public const int after = 2131165388;
			
			// aapt resource value: 0x7f0700d6
			public const int agree_coeff_increase_summary = 2131165398;
			
			// aapt resource value: 0x7f0700d5
			public const int agree_coeff_increase_title = 2131165397;
			
			// aapt resource value: 0x7f070238
			public const int all_events = 2131165752;
			
			// aapt resource value: 0x7f070239
			public const int all_news = 2131165753;
			
			// aapt resource value: 0x7f07018e
			public const int alreadyLive = 2131165582;
			
			// aapt resource value: 0x7f0701bd
			public const int apiCallProblem = 2131165629;
			
			// aapt resource value: 0x7f07003b
			public const int app_name = 2131165243;
			
			// aapt resource value: 0x7f070033
			public const int appbar_scrolling_view_behavior = 2131165235;
			
			// aapt resource value: 0x7f0701bf
			public const int applicationError = 2131165631;
			
			// aapt resource value: 0x7f0701b4
			public const int applicationExit = 2131165620;
			
			// aapt resource value: 0x7f070235
			public const int applicationLanguage = 2131165749;
			
			// aapt resource value: 0x7f0701c0
			public const int applicationMajorUpdateIsRequired = 2131165632;
			
			// aapt resource value: 0x7f070180
			public const int applicationUpdateIsAvailable = 2131165568;
			
			// aapt resource value: 0x7f0700bb
			public const int areYouSureToMakeQuickBet = 2131165371;
			
			// aapt resource value: 0x7f0700a3
			public const int askToClearCart = 2131165347;
			
			// aapt resource value: 0x7f0700f3
			public const int attention = 2131165427;
			
			// aapt resource value: 0x7f070001
			public const int auth_google_play_services_client_facebook_display_name = 2131165185;
			
			// aapt resource value: 0x7f070000
			public const int auth_google_play_services_client_google_display_name = 2131165184;
			
			// aapt resource value: 0x7f070189
			public const int authorizationError = 2131165577;
			
			// aapt resource value: 0x7f0701c4
			public const int authorizationFromThisAppIsProhibited = 2131165636;
			
			// aapt resource value: 0x7f0701a1
			public const int authorizationNeeded = 2131165601;
			
			// aapt resource value: 0x7f070146
			public const int authorization_btn_title = 2131165510;
			
			// aapt resource value: 0x7f07018a
			public const int authorizing = 2131165578;
			
			// aapt resource value: 0x7f070167
			public const int available = 2131165543;
			
			// aapt resource value: 0x7f0700b0
			public const int availableBalance = 2131165360;
			
			// aapt resource value: 0x7f0700aa
			public const int balance = 2131165354;
			
			// aapt resource value: 0x7f07009c
			public const int balanceExeeded = 2131165340;
			
			// aapt resource value: 0x7f070119
			public const int basket_btn_title = 2131165465;
			
			// aapt resource value: 0x7f0700c2
			public const int belCurrencyIsNotAvailable = 2131165378;
			
			// aapt resource value: 0x7f07015e
			public const int bet = 2131165534;
			
			// aapt resource value: 0x7f070158
			public const int betActionsIsUnavailable = 2131165528;
			
			// aapt resource value: 0x7f070096
			public const int betAddedToCartTemplate = 2131165334;
			
			// aapt resource value: 0x7f0700a5
			public const int betForThisEventIsAlreadyInCart = 2131165349;
			
			// aapt resource value: 0x7f0700a0
			public const int betInCartIsReplaced = 2131165344;
			
			// aapt resource value: 0x7f0700a1
			public const int betInCartIsReplacedTemplate = 2131165345;
			
			// aapt resource value: 0x7f0700a2
			public const int betIsCancelled = 2131165346;
			
			// aapt resource value: 0x7f070157
			public const int betIsNotAllowedDueToPassportInfo = 2131165527;
			
			// aapt resource value: 0x7f0701c8
			public const int betIsRemoved = 2131165640;
			
			// aapt resource value: 0x7f070203
			public const int betMark = 2131165699;
			
			// aapt resource value: 0x7f0700ff
			public const int betNumber = 2131165439;
			
			// aapt resource value: 0x7f070199
			public const int betSum = 2131165593;
			
			// aapt resource value: 0x7f070204
			public const int betSumAndBetsCount = 2131165700;
			
			// aapt resource value: 0x7f0701af
			public const int betType = 2131165615;
			
			// aapt resource value: 0x7f070082
			public const int bet_added_to_basket = 2131165314;
			
			// aapt resource value: 0x7f0700c5
			public const int beltetraNotification = 2131165381;
			
			// aapt resource value: 0x7f0701dd
			public const int beltetraSeversAreUnavailable = 2131165661;
			
			// aapt resource value: 0x7f0701f5
			public const int bets = 2131165685;
			
			// aapt resource value: 0x7f0701ef
			public const int betsAccepted = 2131165679;
			
			// aapt resource value: 0x7f0701ff
			public const int betsCnt = 2131165695;
			
			// aapt resource value: 0x7f0701fb
			public const int betsCountLessThan14 = 2131165691;
			
			// aapt resource value: 0x7f070110
			public const int bets_btn_title = 2131165456;
			
			// aapt resource value: 0x7f070186
			public const int bettingIsFinished = 2131165574;
			
			// aapt resource value: 0x7f070182
			public const int bettingIsSuspended = 2131165570;
			
			// aapt resource value: 0x7f070187
			public const int bettingIsWaitingForEventPause = 2131165575;
			
			// aapt resource value: 0x7f07016a
			public const int bonus = 2131165546;
			
			// aapt resource value: 0x7f0700d8
			public const int bonus_percent_format = 2131165400;
			
			// aapt resource value: 0x7f070034
			public const int bottom_sheet_behavior = 2131165236;
			
			// aapt resource value: 0x7f070164
			public const int calcualtedBets = 2131165540;
			
			// aapt resource value: 0x7f070163
			public const int calcualtedBetsListIsEmpty = 2131165539;
			
			// aapt resource value: 0x7f070217
			public const int callingForOperator = 2131165719;
			
			// aapt resource value: 0x7f0701a0
			public const int cancel = 2131165600;
			
			// aapt resource value: 0x7f07016c
			public const int canceled = 2131165548;
			
			// aapt resource value: 0x7f070097
			public const int cart = 2131165335;
			
			// aapt resource value: 0x7f0700a8
			public const int cartCheckouted = 2131165352;
			
			// aapt resource value: 0x7f0700bd
			public const int cartIsAlreadyCheckouted = 2131165373;
			
			// aapt resource value: 0x7f07009d
			public const int cartIsCheckouted = 2131165341;
			
			// aapt resource value: 0x7f070094
			public const int cartIsEmpty = 2131165332;
			
			// aapt resource value: 0x7f0700bc
			public const int cartIsOutdated = 2131165372;
			
			// aapt resource value: 0x7f0700d4
			public const int cart_checkout_preferences = 2131165396;
			
			// aapt resource value: 0x7f07016f
			public const int championship = 2131165551;
			
			// aapt resource value: 0x7f070035
			public const int character_counter_pattern = 2131165237;
			
			// aapt resource value: 0x7f0701e3
			public const int checkForUpdates = 2131165667;
			
			// aapt resource value: 0x7f0700fe
			public const int checkout = 2131165438;
			
			// aapt resource value: 0x7f07009f
			public const int checkoutFailed = 2131165343;
			
			// aapt resource value: 0x7f0701cb
			public const int checkoutVIP = 2131165643;
			
			// aapt resource value: 0x7f0700e8
			public const int checkout_completed = 2131165416;
			
			// aapt resource value: 0x7f0700e5
			public const int checkout_in_progress = 2131165413;
			
			// aapt resource value: 0x7f0700e6
			public const int checkout_in_progress_title = 2131165414;
			
			// aapt resource value: 0x7f07014c
			public const int clear = 2131165516;
			
			// aapt resource value: 0x7f0700ab
			public const int clearCartAfterCheckout = 2131165355;
			
			// aapt resource value: 0x7f0700ae
			public const int clearingCart = 2131165358;
			
			// aapt resource value: 0x7f07021f
			public const int closeHelpdeskDislogAsk = 2131165727;
			
			// aapt resource value: 0x7f0701c1
			public const int coeff = 2131165633;
			
			// aapt resource value: 0x7f07015f
			public const int coefficient = 2131165535;
			
			// aapt resource value: 0x7f070145
			public const int collapse_all_btn_title = 2131165509;
			
			// aapt resource value: 0x7f0701d3
			public const int commission = 2131165651;
			
			// aapt resource value: 0x7f070018
			public const int common_google_play_services_api_unavailable_text = 2131165208;
			
			// aapt resource value: 0x7f07000a
			public const int common_google_play_services_enable_button = 2131165194;
			
			// aapt resource value: 0x7f070009
			public const int common_google_play_services_enable_text = 2131165193;
			
			// aapt resource value: 0x7f070008
			public const int common_google_play_services_enable_title = 2131165192;
			
			// aapt resource value: 0x7f070007
			public const int common_google_play_services_install_button = 2131165191;
			
			// aapt resource value: 0x7f070005
			public const int common_google_play_services_install_text_phone = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int common_google_play_services_install_text_tablet = 2131165190;
			
			// aapt resource value: 0x7f070004
			public const int common_google_play_services_install_title = 2131165188;
			
			// aapt resource value: 0x7f070013
			public const int common_google_play_services_invalid_account_text = 2131165203;
			
			// aapt resource value: 0x7f070012
			public const int common_google_play_services_invalid_account_title = 2131165202;
			
			// aapt resource value: 0x7f070011
			public const int common_google_play_services_network_error_text = 2131165201;
			
			// aapt resource value: 0x7f070010
			public const int common_google_play_services_network_error_title = 2131165200;
			
			// aapt resource value: 0x7f070003
			public const int common_google_play_services_notification_ticker = 2131165187;
			
			// aapt resource value: 0x7f07001c
			public const int common_google_play_services_restricted_profile_text = 2131165212;
			
			// aapt resource value: 0x7f07001b
			public const int common_google_play_services_restricted_profile_title = 2131165211;
			
			// aapt resource value: 0x7f07001a
			public const int common_google_play_services_sign_in_failed_text = 2131165210;
			
			// aapt resource value: 0x7f070019
			public const int common_google_play_services_sign_in_failed_title = 2131165209;
			
			// aapt resource value: 0x7f070002
			public const int common_google_play_services_unknown_issue = 2131165186;
			
			// aapt resource value: 0x7f070015
			public const int common_google_play_services_unsupported_text = 2131165205;
			
			// aapt resource value: 0x7f070014
			public const int common_google_play_services_unsupported_title = 2131165204;
			
			// aapt resource value: 0x7f070016
			public const int common_google_play_services_update_button = 2131165206;
			
			// aapt resource value: 0x7f07000c
			public const int common_google_play_services_update_text = 2131165196;
			
			// aapt resource value: 0x7f07000b
			public const int common_google_play_services_update_title = 2131165195;
			
			// aapt resource value: 0x7f07000f
			public const int common_google_play_services_updating_text = 2131165199;
			
			// aapt resource value: 0x7f07000e
			public const int common_google_play_services_updating_title = 2131165198;
			
			// aapt resource value: 0x7f07000d
			public const int common_google_play_services_wear_update_text = 2131165197;
			
			// aapt resource value: 0x7f070017
			public const int common_open_on_phone = 2131165207;
			
			// aapt resource value: 0x7f07001d
			public const int common_signin_button_text = 2131165213;
			
			// aapt resource value: 0x7f07001e
			public const int common_signin_button_text_long = 2131165214;
			
			// aapt resource value: 0x7f0701a6
			public const int completeCheckout = 2131165606;
			
			// aapt resource value: 0x7f0701cc
			public const int completeVipCheckout = 2131165644;
			
			// aapt resource value: 0x7f07016b
			public const int completed = 2131165547;
			
			// aapt resource value: 0x7f0700e4
			public const int completed_count = 2131165412;
			
			// aapt resource value: 0x7f0700d7
			public const int confirmLogoutAction = 2131165399;
			
			// aapt resource value: 0x7f07022f
			public const int connectionPreferences = 2131165743;
			
			// aapt resource value: 0x7f0701d8
			public const int countryPrefix = 2131165656;
			
			// aapt resource value: 0x7f0701e7
			public const int crash_dialog_message = 2131165671;
			
			// aapt resource value: 0x7f0701e8
			public const int crash_dialog_negative_button = 2131165672;
			
			// aapt resource value: 0x7f0701e9
			public const int crash_dialog_positive_button = 2131165673;
			
			// aapt resource value: 0x7f0701ea
			public const int crash_dialog_title = 2131165674;
			
			// aapt resource value: 0x7f070101
			public const int createDepositRequest = 2131165441;
			
			// aapt resource value: 0x7f070102
			public const int createWithdrawRequest = 2131165442;
			
			// aapt resource value: 0x7f0700f5
			public const int create_paypass = 2131165429;
			
			// aapt resource value: 0x7f0700e9
			public const int created_count = 2131165417;
			
			// aapt resource value: 0x7f0701d4
			public const int creatingDeposit = 2131165652;
			
			// aapt resource value: 0x7f0701d5
			public const int creatingWithdraw = 2131165653;
			
			// aapt resource value: 0x7f07009b
			public const int currentBets = 2131165339;
			
			// aapt resource value: 0x7f07015b
			public const int currentBetsListIsEmpty = 2131165531;
			
			// aapt resource value: 0x7f0701ed
			public const int currentTotos = 2131165677;
			
			// aapt resource value: 0x7f07021b
			public const int dataBetsRefreshPeriodSummary = 2131165723;
			
			// aapt resource value: 0x7f070219
			public const int dataBetsRefreshPeriodTitle = 2131165721;
			
			// aapt resource value: 0x7f070218
			public const int dataRefreshPreferences = 2131165720;
			
			// aapt resource value: 0x7f07021c
			public const int dataScoresRefreshPeriodSummary = 2131165724;
			
			// aapt resource value: 0x7f07021a
			public const int dataScoresRefreshPeriodTitle = 2131165722;
			
			// aapt resource value: 0x7f07023e
			public const int data_display_preferences = 2131165758;
			
			// aapt resource value: 0x7f07013c
			public const int date = 2131165500;
			
			// aapt resource value: 0x7f07018d
			public const int dateChanged = 2131165581;
			
			// aapt resource value: 0x7f070037
			public const int day_name_format = 2131165239;
			
			// aapt resource value: 0x7f070105
			public const int depositIsSuccessfullyRequested = 2131165445;
			
			// aapt resource value: 0x7f070141
			public const int description = 2131165505;
			
			// aapt resource value: 0x7f070137
			public const int deselect_all_btn_title = 2131165495;
			
			// aapt resource value: 0x7f0700f2
			public const int details = 2131165426;
			
			// aapt resource value: 0x7f070228
			public const int dialogHistoryWillBeSentAtFollowingEmail = 2131165736;
			
			// aapt resource value: 0x7f0700ee
			public const int do_not_ask_more = 2131165422;
			
			// aapt resource value: 0x7f0700f4
			public const int do_not_show_more = 2131165428;
			
			// aapt resource value: 0x7f070181
			public const int downloadNewVersionAsk = 2131165569;
			
			// aapt resource value: 0x7f07017f
			public const int downloading = 2131165567;
			
			// aapt resource value: 0x7f0701f2
			public const int drawing = 2131165682;
			
			// aapt resource value: 0x7f0700a9
			public const int emptyCart = 2131165353;
			
			// aapt resource value: 0x7f07014e
			public const int ended = 2131165518;
			
			// aapt resource value: 0x7f070195
			public const int error = 2131165589;
			
			// aapt resource value: 0x7f0700a4
			public const int errorAddingBetToCart = 2131165348;
			
			// aapt resource value: 0x7f0701e1
			public const int errorCode = 2131165665;
			
			// aapt resource value: 0x7f0701eb
			public const int errorDownloadingUpdate = 2131165675;
			
			// aapt resource value: 0x7f070179
			public const int errorListingCalculatedBets = 2131165561;
			
			// aapt resource value: 0x7f070095
			public const int errorListingCart = 2131165333;
			
			// aapt resource value: 0x7f070178
			public const int errorListingCurrentBets = 2131165560;
			
			// aapt resource value: 0x7f070215
			public const int errorListingMessages = 2131165717;
			
			// aapt resource value: 0x7f070177
			public const int errorListingOperations = 2131165559;
			
			// aapt resource value: 0x7f070176
			public const int errorListingWithdrawals = 2131165558;
			
			// aapt resource value: 0x7f0700b7
			public const int errorMakingQuickBet = 2131165367;
			
			// aapt resource value: 0x7f0700ca
			public const int errorMakingRequest = 2131165386;
			
			// aapt resource value: 0x7f0701de
			public const int errorReceiveingPaymentSystems = 2131165662;
			
			// aapt resource value: 0x7f0701ab
			public const int errorReceivingAccountInfo = 2131165611;
			
			// aapt resource value: 0x7f0701f1
			public const int errorReceivingTotoBets = 2131165681;
			
			// aapt resource value: 0x7f0701f0
			public const int errorReceivingTotos = 2131165680;
			
			// aapt resource value: 0x7f07019b
			public const int errorRefreshingChampionships = 2131165595;
			
			// aapt resource value: 0x7f07019c
			public const int errorRefreshingEventCoefficients = 2131165596;
			
			// aapt resource value: 0x7f0701b0
			public const int errorRefreshingLiveScores = 2131165616;
			
			// aapt resource value: 0x7f070221
			public const int errorRefreshingStatistics = 2131165729;
			
			// aapt resource value: 0x7f07022b
			public const int errorSendingHistory = 2131165739;
			
			// aapt resource value: 0x7f070214
			public const int errorSendingMessage = 2131165716;
			
			// aapt resource value: 0x7f070208
			public const int error_calling_operators = 2131165704;
			
			// aapt resource value: 0x7f0700e1
			public const int error_checking_for_update = 2131165409;
			
			// aapt resource value: 0x7f0701b6
			public const int error_incorrect_data_specified_msg = 2131165622;
			
			// aapt resource value: 0x7f07023b
			public const int error_loading_segments = 2131165755;
			
			// aapt resource value: 0x7f0700fb
			public const int error_paypass_create = 2131165435;
			
			// aapt resource value: 0x7f0700fa
			public const int error_paypass_reset = 2131165434;
			
			// aapt resource value: 0x7f07011f
			public const int error_refresh_events_msg = 2131165471;
			
			// aapt resource value: 0x7f070120
			public const int error_refresh_events_msg_no_data = 2131165472;
			
			// aapt resource value: 0x7f070121
			public const int error_refresh_operations_msg = 2131165473;
			
			// aapt resource value: 0x7f07011a
			public const int error_refresh_scores_msg = 2131165466;
			
			// aapt resource value: 0x7f07011b
			public const int error_refresh_scores_msg_bad_data = 2131165467;
			
			// aapt resource value: 0x7f07011c
			public const int error_refresh_scores_msg_no_data = 2131165468;
			
			// aapt resource value: 0x7f07011d
			public const int error_refresh_sport_types_msg = 2131165469;
			
			// aapt resource value: 0x7f07011e
			public const int error_refresh_sport_types_msg_no_data = 2131165470;
			
			// aapt resource value: 0x7f0700e3
			public const int errors_count = 2131165411;
			
			// aapt resource value: 0x7f07015d
			public const int @event = 2131165533;
			
			// aapt resource value: 0x7f0701b8
			public const int eventBeginDateFilter = 2131165624;
			
			// aapt resource value: 0x7f07015c
			public const int eventDate = 2131165532;
			
			// aapt resource value: 0x7f07018f
			public const int eventHasBegan = 2131165583;
			
			// aapt resource value: 0x7f070234
			public const int event_already_started = 2131165748;
			
			// aapt resource value: 0x7f0701fe
			public const int eventsCnt = 2131165694;
			
			// aapt resource value: 0x7f0701a7
			public const int eventsList = 2131165607;
			
			// aapt resource value: 0x7f0700db
			public const int exit = 2131165403;
			
			// aapt resource value: 0x7f07017e
			public const int exitApplicationAsk = 2131165566;
			
			// aapt resource value: 0x7f070144
			public const int expand_all_btn_title = 2131165508;
			
			// aapt resource value: 0x7f0701cf
			public const int expired = 2131165647;
			
			// aapt resource value: 0x7f070172
			public const int express = 2131165554;
			
			// aapt resource value: 0x7f070124
			public const int filterSportTypesMenu = 2131165476;
			
			// aapt resource value: 0x7f070118
			public const int filter_btn_title = 2131165464;
			
			// aapt resource value: 0x7f070162
			public const int forPayoff = 2131165538;
			
			// aapt resource value: 0x7f070207
			public const int fullVersionDescription = 2131165703;
			
			// aapt resource value: 0x7f07003a
			public const int full_date_format = 2131165242;
			
			// aapt resource value: 0x7f07017c
			public const int generalError = 2131165564;
			
			// aapt resource value: 0x7f0701be
			public const int generalProblem = 2131165630;
			
			// aapt resource value: 0x7f070083
			public const int go_to_basket = 2131165315;
			
			// aapt resource value: 0x7f0701fc
			public const int guestAccountActionIsForbidden = 2131165692;
			
			// aapt resource value: 0x7f0701e2
			public const int hasDependentEvents = 2131165666;
			
			// aapt resource value: 0x7f0701b2
			public const int help = 2131165618;
			
			// aapt resource value: 0x7f07019f
			public const int help_btn_title = 2131165599;
			
			// aapt resource value: 0x7f070223
			public const int helpdeskMessageIsAvailable = 2131165731;
			
			// aapt resource value: 0x7f0700c9
			public const int hide = 2131165385;
			
			// aapt resource value: 0x7f07022a
			public const int historySuccessfullySent = 2131165738;
			
			// aapt resource value: 0x7f07003c
			public const int hockeyapp_crash_dialog_app_name_fallback = 2131165244;
			
			// aapt resource value: 0x7f07003d
			public const int hockeyapp_crash_dialog_message = 2131165245;
			
			// aapt resource value: 0x7f07003e
			public const int hockeyapp_crash_dialog_negative_button = 2131165246;
			
			// aapt resource value: 0x7f07003f
			public const int hockeyapp_crash_dialog_neutral_button = 2131165247;
			
			// aapt resource value: 0x7f070040
			public const int hockeyapp_crash_dialog_positive_button = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int hockeyapp_crash_dialog_title = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int hockeyapp_dialog_error_message = 2131165250;
			
			// aapt resource value: 0x7f070043
			public const int hockeyapp_dialog_error_title = 2131165251;
			
			// aapt resource value: 0x7f070044
			public const int hockeyapp_dialog_negative_button = 2131165252;
			
			// aapt resource value: 0x7f070045
			public const int hockeyapp_dialog_positive_button = 2131165253;
			
			// aapt resource value: 0x7f070046
			public const int hockeyapp_download_failed_dialog_message = 2131165254;
			
			// aapt resource value: 0x7f070047
			public const int hockeyapp_download_failed_dialog_negative_button = 2131165255;
			
			// aapt resource value: 0x7f070048
			public const int hockeyapp_download_failed_dialog_positive_button = 2131165256;
			
			// aapt resource value: 0x7f070049
			public const int hockeyapp_download_failed_dialog_title = 2131165257;
			
			// aapt resource value: 0x7f07004a
			public const int hockeyapp_error_no_network_message = 2131165258;
			
			// aapt resource value: 0x7f07004b
			public const int hockeyapp_expiry_info_text = 2131165259;
			
			// aapt resource value: 0x7f07004c
			public const int hockeyapp_expiry_info_title = 2131165260;
			
			// aapt resource value: 0x7f07004d
			public const int hockeyapp_feedback_attach_file = 2131165261;
			
			// aapt resource value: 0x7f07004e
			public const int hockeyapp_feedback_attach_picture = 2131165262;
			
			// aapt resource value: 0x7f07004f
			public const int hockeyapp_feedback_attachment_button_text = 2131165263;
			
			// aapt resource value: 0x7f070050
			public const int hockeyapp_feedback_attachment_error = 2131165264;
			
			// aapt resource value: 0x7f070051
			public const int hockeyapp_feedback_attachment_loading = 2131165265;
			
			// aapt resource value: 0x7f070052
			public const int hockeyapp_feedback_email_hint = 2131165266;
			
			// aapt resource value: 0x7f070053
			public const int hockeyapp_feedback_failed_text = 2131165267;
			
			// aapt resource value: 0x7f070054
			public const int hockeyapp_feedback_failed_title = 2131165268;
			
			// aapt resource value: 0x7f070055
			public const int hockeyapp_feedback_generic_error = 2131165269;
			
			// aapt resource value: 0x7f070056
			public const int hockeyapp_feedback_last_updated_text = 2131165270;
			
			// aapt resource value: 0x7f070057
			public const int hockeyapp_feedback_max_attachments_allowed = 2131165271;
			
			// aapt resource value: 0x7f070058
			public const int hockeyapp_feedback_message_hint = 2131165272;
			
			// aapt resource value: 0x7f070059
			public const int hockeyapp_feedback_name_hint = 2131165273;
			
			// aapt resource value: 0x7f07005a
			public const int hockeyapp_feedback_refresh_button_text = 2131165274;
			
			// aapt resource value: 0x7f07005b
			public const int hockeyapp_feedback_response_button_text = 2131165275;
			
			// aapt resource value: 0x7f07005c
			public const int hockeyapp_feedback_select_file = 2131165276;
			
			// aapt resource value: 0x7f07005d
			public const int hockeyapp_feedback_select_picture = 2131165277;
			
			// aapt resource value: 0x7f07005e
			public const int hockeyapp_feedback_send_button_text = 2131165278;
			
			// aapt resource value: 0x7f07005f
			public const int hockeyapp_feedback_send_generic_error = 2131165279;
			
			// aapt resource value: 0x7f070060
			public const int hockeyapp_feedback_send_network_error = 2131165280;
			
			// aapt resource value: 0x7f070061
			public const int hockeyapp_feedback_subject_hint = 2131165281;
			
			// aapt resource value: 0x7f070062
			public const int hockeyapp_feedback_title = 2131165282;
			
			// aapt resource value: 0x7f070063
			public const int hockeyapp_feedback_validate_email_empty = 2131165283;
			
			// aapt resource value: 0x7f070064
			public const int hockeyapp_feedback_validate_email_error = 2131165284;
			
			// aapt resource value: 0x7f070065
			public const int hockeyapp_feedback_validate_name_error = 2131165285;
			
			// aapt resource value: 0x7f070066
			public const int hockeyapp_feedback_validate_subject_error = 2131165286;
			
			// aapt resource value: 0x7f070067
			public const int hockeyapp_feedback_validate_text_error = 2131165287;
			
			// aapt resource value: 0x7f070068
			public const int hockeyapp_login_email_hint = 2131165288;
			
			// aapt resource value: 0x7f070069
			public const int hockeyapp_login_headline_text = 2131165289;
			
			// aapt resource value: 0x7f07006a
			public const int hockeyapp_login_login_button_text = 2131165290;
			
			// aapt resource value: 0x7f07006b
			public const int hockeyapp_login_missing_credentials_toast = 2131165291;
			
			// aapt resource value: 0x7f07006c
			public const int hockeyapp_login_password_hint = 2131165292;
			
			// aapt resource value: 0x7f07006d
			public const int hockeyapp_paint_dialog_message = 2131165293;
			
			// aapt resource value: 0x7f07006e
			public const int hockeyapp_paint_dialog_negative_button = 2131165294;
			
			// aapt resource value: 0x7f07006f
			public const int hockeyapp_paint_dialog_neutral_button = 2131165295;
			
			// aapt resource value: 0x7f070070
			public const int hockeyapp_paint_dialog_positive_button = 2131165296;
			
			// aapt resource value: 0x7f070071
			public const int hockeyapp_paint_indicator_toast = 2131165297;
			
			// aapt resource value: 0x7f070072
			public const int hockeyapp_paint_menu_clear = 2131165298;
			
			// aapt resource value: 0x7f070073
			public const int hockeyapp_paint_menu_save = 2131165299;
			
			// aapt resource value: 0x7f070074
			public const int hockeyapp_paint_menu_undo = 2131165300;
			
			// aapt resource value: 0x7f070075
			public const int hockeyapp_permission_dialog_negative_button = 2131165301;
			
			// aapt resource value: 0x7f070076
			public const int hockeyapp_permission_dialog_positive_button = 2131165302;
			
			// aapt resource value: 0x7f070077
			public const int hockeyapp_permission_update_message = 2131165303;
			
			// aapt resource value: 0x7f070078
			public const int hockeyapp_permission_update_title = 2131165304;
			
			// aapt resource value: 0x7f070079
			public const int hockeyapp_update_button = 2131165305;
			
			// aapt resource value: 0x7f07007a
			public const int hockeyapp_update_dialog_message = 2131165306;
			
			// aapt resource value: 0x7f07007b
			public const int hockeyapp_update_dialog_negative_button = 2131165307;
			
			// aapt resource value: 0x7f07007c
			public const int hockeyapp_update_dialog_positive_button = 2131165308;
			
			// aapt resource value: 0x7f07007d
			public const int hockeyapp_update_dialog_title = 2131165309;
			
			// aapt resource value: 0x7f07007e
			public const int hockeyapp_update_mandatory_toast = 2131165310;
			
			// aapt resource value: 0x7f0701c7
			public const int homeScreen = 2131165639;
			
			// aapt resource value: 0x7f0700b5
			public const int iAgreeWithAnRules = 2131165365;
			
			// aapt resource value: 0x7f07016d
			public const int income = 2131165549;
			
			// aapt resource value: 0x7f070193
			public const int incorrectDataSpecified = 2131165587;
			
			// aapt resource value: 0x7f0701bb
			public const int incorrectServerReply = 2131165627;
			
			// aapt resource value: 0x7f070227
			public const int inputEmailForHistorySending = 2131165735;
			
			// aapt resource value: 0x7f070213
			public const int inputMessageHere = 2131165715;
			
			// aapt resource value: 0x7f0700da
			public const int install = 2131165402;
			
			// aapt resource value: 0x7f0701a9
			public const int internetConnectionIsUnavailable = 2131165609;
			
			// aapt resource value: 0x7f070038
			public const int invalid_date = 2131165240;
			
			// aapt resource value: 0x7f070192
			public const int itemsCheckoutErrors = 2131165586;
			
			// aapt resource value: 0x7f0700bf
			public const int jackpot = 2131165375;
			
			// aapt resource value: 0x7f0701ee
			public const int jackpotAndPool = 2131165678;
			
			// aapt resource value: 0x7f0701c5
			public const int keepLogin = 2131165637;
			
			// aapt resource value: 0x7f07022d
			public const int keep_screen_on = 2131165741;
			
			// aapt resource value: 0x7f0700dc
			public const int later = 2131165404;
			
			// aapt resource value: 0x7f07020b
			public const int leaveYourMessage = 2131165707;
			
			// aapt resource value: 0x7f07020c
			public const int leaveYourMessageDescription = 2131165708;
			
			// aapt resource value: 0x7f070036
			public const int library_name = 2131165238;
			
			// aapt resource value: 0x7f070154
			public const int lineChanges = 2131165524;
			
			// aapt resource value: 0x7f070206
			public const int lite_version_btn_title = 2131165702;
			
			// aapt resource value: 0x7f070175
			public const int live = 2131165557;
			
			// aapt resource value: 0x7f070151
			public const int liveBet = 2131165521;
			
			// aapt resource value: 0x7f0701b7
			public const int liveCalendar = 2131165623;
			
			// aapt resource value: 0x7f070092
			public const int liveCart = 2131165330;
			
			// aapt resource value: 0x7f070112
			public const int lanleza_btn_title = 2131165458;
			
			// aapt resource value: 0x7f070113
			public const int livescores_btn_title = 2131165459;
			
			// aapt resource value: 0x7f070232
			public const int loading = 2131165746;
			
			// aapt resource value: 0x7f07010f
			public const int loading_events = 2131165455;
			
			// aapt resource value: 0x7f07010d
			public const int loading_scores = 2131165453;
			
			// aapt resource value: 0x7f07023d
			public const int loading_segments = 2131165757;
			
			// aapt resource value: 0x7f07010e
			public const int loading_sport_types = 2131165454;
			
			// aapt resource value: 0x7f070166
			public const int login = 2131165542;
			
			// aapt resource value: 0x7f070098
			public const int logout = 2131165336;
			
			// aapt resource value: 0x7f0701ad
			public const int longTerm = 2131165613;
			
			// aapt resource value: 0x7f0700af
			public const int makingCartCheckout = 2131165359;
			
			// aapt resource value: 0x7f0700b8
			public const int makingQuickBet = 2131165368;
			
			// aapt resource value: 0x7f0701f9
			public const int makingTotoCheckout = 2131165689;
			
			// aapt resource value: 0x7f0700ef
			public const int making_registration = 2131165423;
			
			// aapt resource value: 0x7f0700e0
			public const int making_request = 2131165408;
			
			// aapt resource value: 0x7f0700dd
			public const int maximum = 2131165405;
			
			// aapt resource value: 0x7f070093
			public const int maximumBet = 2131165331;
			
			// aapt resource value: 0x7f07020a
			public const int messageCategory = 2131165706;
			
			// aapt resource value: 0x7f070103
			public const int minimalDeposit = 2131165443;
			
			// aapt resource value: 0x7f070104
			public const int minimalWithdraw = 2131165444;
			
			// aapt resource value: 0x7f0701f6
			public const int minimum = 2131165686;
			
			// aapt resource value: 0x7f0700b1
			public const int minimumBet = 2131165361;
			
			// aapt resource value: 0x7f0701d0
			public const int minuteSymbol = 2131165648;
			
			// aapt resource value: 0x7f070039
			public const int month_name_format = 2131165241;
			
			// aapt resource value: 0x7f070236
			public const int month_selection = 2131165750;
			
			// aapt resource value: 0x7f0701a5
			public const int na = 2131165605;
			
			// aapt resource value: 0x7f070233
			public const int navigate_to_live = 2131165747;
			
			// aapt resource value: 0x7f0701bc
			public const int networkTroubles = 2131165628;
			
			// aapt resource value: 0x7f07019e
			public const int news_btn_title = 2131165598;
			
			// aapt resource value: 0x7f0700f1
			public const int next = 2131165425;
			
			// aapt resource value: 0x7f0701e0
			public const int no = 2131165664;
			
			// aapt resource value: 0x7f0701b5
			public const int noData = 2131165621;
			
			// aapt resource value: 0x7f0701db
			public const int noDepositPaymentSystemsAvailable = 2131165659;
			
			// aapt resource value: 0x7f070152
			public const int noSum = 2131165522;
			
			// aapt resource value: 0x7f0701f4
			public const int noTotoBetsAvailable = 2131165684;
			
			// aapt resource value: 0x7f0701f3
			public const int noTotosAvailable = 2131165683;
			
			// aapt resource value: 0x7f0701dc
			public const int noWithdrawPaymentSystemsAvailable = 2131165660;
			
			// aapt resource value: 0x7f0700a6
			public const int notEnoughItemsForExpress = 2131165350;
			
			// aapt resource value: 0x7f0700a7
			public const int notEnoughItemsForSystem = 2131165351;
			
			// aapt resource value: 0x7f0700d9
			public const int notInLineAnymore = 2131165401;
			
			// aapt resource value: 0x7f0700cf
			public const int notLessThan = 2131165391;
			
			// aapt resource value: 0x7f07021d
			public const int notMoreMaxVip = 2131165725;
			
			// aapt resource value: 0x7f070224
			public const int notificationPreferences = 2131165732;
			
			// aapt resource value: 0x7f070225
			public const int notification_sound = 2131165733;
			
			// aapt resource value: 0x7f0701da
			public const int nr = 2131165658;
			
			// aapt resource value: 0x7f070170
			public const int number = 2131165552;
			
			// aapt resource value: 0x7f070184
			public const int odinar = 2131165572;
			
			// aapt resource value: 0x7f070222
			public const int odinars_only = 2131165730;
			
			// aapt resource value: 0x7f0700e2
			public const int odinars_only_event_prevent_cart_checkout = 2131165410;
			
			// aapt resource value: 0x7f070216
			public const int offlineMessageIsSent = 2131165718;
			
			// aapt resource value: 0x7f070198
			public const int ok = 2131165592;
			
			// aapt resource value: 0x7f07014d
			public const int online = 2131165517;
			
			// aapt resource value: 0x7f070183
			public const int onlyOrdinarIsAllowed = 2131165571;
			
			// aapt resource value: 0x7f07009a
			public const int operations = 2131165338;
			
			// aapt resource value: 0x7f070159
			public const int operationsListIsEmpty = 2131165529;
			
			// aapt resource value: 0x7f070211
			public const int operatorsUnavailable = 2131165713;
			
			// aapt resource value: 0x7f070212
			public const int operatorsUnavailableDescription = 2131165714;
			
			// aapt resource value: 0x7f070171
			public const int ordinar = 2131165553;
			
			// aapt resource value: 0x7f070156
			public const int ordinarOnly = 2131165526;
			
			// aapt resource value: 0x7f07016e
			public const int outcome = 2131165550;
			
			// aapt resource value: 0x7f07014a
			public const int overalCoefficient = 2131165514;
			
			// aapt resource value: 0x7f0700d1
			public const int paymentGateway = 2131165393;
			
			// aapt resource value: 0x7f0700c4
			public const int paypass = 2131165380;
			
			// aapt resource value: 0x7f0700f8
			public const int paypass_create_in_progress = 2131165432;
			
			// aapt resource value: 0x7f0700f9
			public const int paypass_reset_completed = 2131165433;
			
			// aapt resource value: 0x7f0700fc
			public const int paypass_reset_confirmation = 2131165436;
			
			// aapt resource value: 0x7f0700f7
			public const int paypass_reset_in_progress = 2131165431;
			
			// aapt resource value: 0x7f0701ce
			public const int pending = 2131165646;
			
			// aapt resource value: 0x7f0701d9
			public const int phoneNumber = 2131165657;
			
			// aapt resource value: 0x7f07018b
			public const int pleaseWait = 2131165579;
			
			// aapt resource value: 0x7f0700eb
			public const int please_check_current_bets_list = 2131165419;
			
			// aapt resource value: 0x7f0700c0
			public const int pool = 2131165376;
			
			// aapt resource value: 0x7f070201
			public const int poolDistributionByEvents = 2131165697;
			
			// aapt resource value: 0x7f0701c2
			public const int potWin = 2131165634;
			
			// aapt resource value: 0x7f070100
			public const int potentialWin = 2131165440;
			
			// aapt resource value: 0x7f0701f8
			public const int previousTotos = 2131165688;
			
			// aapt resource value: 0x7f0700ec
			public const int previous_version_is_found = 2131165420;
			
			// aapt resource value: 0x7f070200
			public const int prizeDistribution = 2131165696;
			
			// aapt resource value: 0x7f0700be
			public const int quickBet = 2131165374;
			
			// aapt resource value: 0x7f0700b4
			public const int quickBetDescription = 2131165364;
			
			// aapt resource value: 0x7f0700b2
			public const int quickBetModeIsActive = 2131165362;
			
			// aapt resource value: 0x7f0700b3
			public const int quickBetModeIsDisabled = 2131165363;
			
			// aapt resource value: 0x7f0700c1
			public const int random_choice = 2131165377;
			
			// aapt resource value: 0x7f0700c7
			public const int readed = 2131165383;
			
			// aapt resource value: 0x7f070117
			public const int refresh_btn_title = 2131165463;
			
			// aapt resource value: 0x7f0700f0
			public const int registration = 2131165424;
			
			// aapt resource value: 0x7f0700fd
			public const int registration_completed = 2131165437;
			
			// aapt resource value: 0x7f0701ac
			public const int regular = 2131165612;
			
			// aapt resource value: 0x7f0700ad
			public const int removeingBetFromCart = 2131165357;
			
			// aapt resource value: 0x7f07021e
			public const int requestHistory = 2131165726;
			
			// aapt resource value: 0x7f0701aa
			public const int requestTimeouted = 2131165610;
			
			// aapt resource value: 0x7f070169
			public const int requested = 2131165545;
			
			// aapt resource value: 0x7f0700f6
			public const int reset_paypass = 2131165430;
			
			// aapt resource value: 0x7f070160
			public const int result = 2131165536;
			
			// aapt resource value: 0x7f0701e5
			public const int retry = 2131165669;
			
			// aapt resource value: 0x7f0701d2
			public const int rules = 2131165650;
			
			// aapt resource value: 0x7f070161
			public const int rur = 2131165537;
			
			// aapt resource value: 0x7f070111
			public const int scores_btn_title = 2131165457;
			
			// aapt resource value: 0x7f07022c
			public const int screenPreferences = 2131165740;
			
			// aapt resource value: 0x7f070229
			public const int search = 2131165737;
			
			// aapt resource value: 0x7f07010a
			public const int segment_category = 2131165450;
			
			// aapt resource value: 0x7f07010c
			public const int segment_value_summary = 2131165452;
			
			// aapt resource value: 0x7f07010b
			public const int segment_value_title = 2131165451;
			
			// aapt resource value: 0x7f0701b9
			public const int selectDate = 2131165625;
			
			// aapt resource value: 0x7f07017b
			public const int selectSportTypes = 2131165563;
			
			// aapt resource value: 0x7f0701a3
			public const int selectSystemType = 2131165603;
			
			// aapt resource value: 0x7f070138
			public const int select_all_btn_title = 2131165496;
			
			// aapt resource value: 0x7f07023c
			public const int select_application_segment_description = 2131165756;
			
			// aapt resource value: 0x7f0700c6
			public const int select_at_least_one_item_for_each_event = 2131165382;
			
			// aapt resource value: 0x7f0701d6
			public const int selectedDepositType = 2131165654;
			
			// aapt resource value: 0x7f0701d7
			public const int selectedWithdrawType = 2131165655;
			
			// aapt resource value: 0x7f070210
			public const int send = 2131165712;
			
			// aapt resource value: 0x7f070185
			public const int sendErrorReport = 2131165573;
			
			// aapt resource value: 0x7f0700b6
			public const int settingQuickBetModeParams = 2131165366;
			
			// aapt resource value: 0x7f0701b1
			public const int settings = 2131165617;
			
			// aapt resource value: 0x7f070116
			public const int settings_btn_title = 2131165462;
			
			// aapt resource value: 0x7f07023f
			public const int show_events_period = 2131165759;
			
			// aapt resource value: 0x7f070240
			public const int show_events_period_summary = 2131165760;
			
			// aapt resource value: 0x7f070220
			public const int statistics = 2131165728;
			
			// aapt resource value: 0x7f070032
			public const int status_bar_notification_info_overflow = 2131165234;
			
			// aapt resource value: 0x7f07014b
			public const int sum = 2131165515;
			
			// aapt resource value: 0x7f070155
			public const int sumOverflow = 2131165525;
			
			// aapt resource value: 0x7f070153
			public const int sumUnderflow = 2131165523;
			
			// aapt resource value: 0x7f07018c
			public const int suspended = 2131165580;
			
			// aapt resource value: 0x7f070174
			public const int system = 2131165556;
			
			// aapt resource value: 0x7f070191
			public const int systemSumOverflow = 2131165585;
			
			// aapt resource value: 0x7f0701a2
			public const int systemType = 2131165602;
			
			// aapt resource value: 0x7f0701fd
			public const int technicalError = 2131165693;
			
			// aapt resource value: 0x7f0700c8
			public const int thereIsNoUnreadedNotifications = 2131165384;
			
			// aapt resource value: 0x7f0700cd
			public const int timeSpanFormat = 2131165389;
			
			// aapt resource value: 0x7f070107
			public const int to_deposit_amount = 2131165447;
			
			// aapt resource value: 0x7f070108
			public const int to_withdraw_amount = 2131165448;
			
			// aapt resource value: 0x7f070168
			public const int total = 2131165544;
			
			// aapt resource value: 0x7f070109
			public const int total_amount = 2131165449;
			
			// aapt resource value: 0x7f070173
			public const int toto = 2131165555;
			
			// aapt resource value: 0x7f0701f7
			public const int totoRules = 2131165687;
			
			// aapt resource value: 0x7f07019d
			public const int toto_btn_title = 2131165597;
			
			// aapt resource value: 0x7f0700ce
			public const int transactionRules = 2131165390;
			
			// aapt resource value: 0x7f0701d1
			public const int tryAgain = 2131165649;
			
			// aapt resource value: 0x7f0700cb
			public const int tryAgainLater = 2131165387;
			
			// aapt resource value: 0x7f070150
			public const int type = 2131165520;
			
			// aapt resource value: 0x7f0700ea
			public const int unable_to_check_status = 2131165418;
			
			// aapt resource value: 0x7f0700de
			public const int unable_to_create_payment_form = 2131165406;
			
			// aapt resource value: 0x7f0700df
			public const int unable_to_create_registration_form = 2131165407;
			
			// aapt resource value: 0x7f0700ed
			public const int uninstall_previous_version_ask = 2131165421;
			
			// aapt resource value: 0x7f07023a
			public const int unreaded_helpdesk_messages = 2131165754;
			
			// aapt resource value: 0x7f0701ec
			public const int updateDownloadIsInterruptedByUser = 2131165676;
			
			// aapt resource value: 0x7f070237
			public const int update_available = 2131165751;
			
			// aapt resource value: 0x7f07022e
			public const int useKeepScreenOn = 2131165742;
			
			// aapt resource value: 0x7f070226
			public const int useSoundWhenNotificationArrives = 2131165734;
			
			// aapt resource value: 0x7f070231
			public const int useWebsocket = 2131165745;
			
			// aapt resource value: 0x7f070230
			public const int use_websocket = 2131165744;
			
			// aapt resource value: 0x7f0701a4
			public const int variantsCount = 2131165604;
			
			// aapt resource value: 0x7f0701fa
			public const int vars = 2131165690;
			
			// aapt resource value: 0x7f0701c6
			public const int version = 2131165638;
			
			// aapt resource value: 0x7f0701e4
			public const int versionIsCurrent = 2131165668;
			
			// aapt resource value: 0x7f0701e6
			public const int versionIsOutdated = 2131165670;
			
			// aapt resource value: 0x7f0700e7
			public const int vip_is_awaiting_for_accept = 2131165415;
			
			// aapt resource value: 0x7f070194
			public const int waitForPreviousReqCompletion = 2131165588;
			
			// aapt resource value: 0x7f07014f
			public const int welcomeToBeltetra = 2131165519;
			
			// aapt resource value: 0x7f070106
			public const int withdrawIsSuccessfullyRequested = 2131165446;
			
			// aapt resource value: 0x7f07015a
			public const int withdrawalListIsEmpty = 2131165530;
			
			// aapt resource value: 0x7f070099
			public const int withdrawals = 2131165337;
			
			// aapt resource value: 0x7f0700c3
			public const int won = 2131165379;
			
			// aapt resource value: 0x7f070202
			public const int wonBets = 2131165698;
			
			// aapt resource value: 0x7f070205
			public const int wonBetsCountAndPercentage = 2131165701;
			
			// aapt resource value: 0x7f070188
			public const int wrongLoginOrPassword = 2131165576;
			
			// aapt resource value: 0x7f0701b3
			public const int wrongSumValueSpecified = 2131165619;
			
			// aapt resource value: 0x7f0700d3
			public const int yandexMoney = 2131165395;
			
			// aapt resource value: 0x7f0700d2
			public const int yandexMoneyId = 2131165394;
			
			// aapt resource value: 0x7f0701df
			public const int yes = 2131165663;
			
			// aapt resource value: 0x7f0701c3
			public const int yourAccountIsBlocked = 2131165635;
			
			// aapt resource value: 0x7f0701a8
			public const int yourBetIsAccepted = 2131165608;
			
			// aapt resource value: 0x7f07017d
			public const int yourBetsIsAccepted = 2131165565;
			
			// aapt resource value: 0x7f0701cd
			public const int yourBidIsAwaitingForAccept = 2131165645;
			
			// aapt resource value: 0x7f07020e
			public const int yourEmail = 2131165710;
			
			// aapt resource value: 0x7f07020d
			public const int yourName = 2131165709;
			
			// aapt resource value: 0x7f07020f
			public const int yourQuestion = 2131165711;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
