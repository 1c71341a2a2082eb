#pragma warning disable 1591

namespace GUIAndroid
{
	// The app's resource names that the code uses and no designer piece holds; ids in aapt's form 0x7fTTNNNN.
	public partial class Resource
	{
		
		public partial class Animation
		{
			
			// aapt resource value: 0x7f040000
			public const int CommonAnimationSlideInLeft = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int CommonAnimationSlideInRight = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int CommonAnimationSlideOutLeft = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int CommonAnimationSlideOutRight = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int DefaultAnimation = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int FADE = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int Hold = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int STAY_ALPHA = 2130968583;
			
			// aapt resource value: 0x7f040008
			public const int SlideInRight = 2130968584;
			
			// aapt resource value: 0x7f040009
			public const int SlideOutLeft = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public const int abc_fade_in = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public const int abc_fade_out = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public const int abc_grow_fade_in_from_bottom = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public const int abc_popup_enter = 2130968589;
			
			// aapt resource value: 0x7f04000e
			public const int abc_popup_exit = 2130968590;
			
			// aapt resource value: 0x7f04000f
			public const int abc_shrink_fade_out_from_bottom = 2130968591;
			
			// aapt resource value: 0x7f040010
			public const int abc_slide_in_bottom = 2130968592;
			
			// aapt resource value: 0x7f040011
			public const int abc_slide_in_top = 2130968593;
			
			// aapt resource value: 0x7f040012
			public const int abc_slide_out_bottom = 2130968594;
			
			// aapt resource value: 0x7f040013
			public const int abc_slide_out_top = 2130968595;
			
			// aapt resource value: 0x7f040019
			public const int activity_enter = 2130968601;
			
			// aapt resource value: 0x7f04001a
			public const int activity_exit = 2130968602;
			
			// aapt resource value: 0x7f04001b
			public const int activity_open_scale = 2130968603;
			
			// aapt resource value: 0x7f04001c
			public const int activity_push_right_out = 2130968604;
			
			// aapt resource value: 0x7f04001d
			public const int activity_push_rigth_in = 2130968605;
			
			// aapt resource value: 0x7f04001e
			public const int button_animation_refresh = 2130968606;
			
			// aapt resource value: 0x7f04001f
			public const int common_a_to_left = 2130968607;
			
			// aapt resource value: 0x7f040020
			public const int common_b_to_right = 2130968608;
			
			// aapt resource value: 0x7f040021
			public const int fadeIn = 2130968609;
			
			// aapt resource value: 0x7f040022
			public const int fadeOut = 2130968610;
			
			// aapt resource value: 0x7f040023
			public const int fadein = 2130968611;
			
			// aapt resource value: 0x7f040024
			public const int fadeout = 2130968612;
			
			// aapt resource value: 0x7f040025
			public const int in_from_right = 2130968613;
			
			// aapt resource value: 0x7f040026
			public const int noanimation = 2130968614;
			
			// aapt resource value: 0x7f040027
			public const int out_to_left = 2130968615;
			
			// aapt resource value: 0x7f040028
			public const int page_in = 2130968616;
			
			// aapt resource value: 0x7f040029
			public const int page_out = 2130968617;
			
			// aapt resource value: 0x7f04002a
			public const int pull_in_right = 2130968618;
			
			// aapt resource value: 0x7f04002b
			public const int push_out_right = 2130968619;
			
			// aapt resource value: 0x7f04002c
			public const int push_out_to_left = 2130968620;
			
			// aapt resource value: 0x7f040014
			public const int rotate = 2130968596;
			
			// aapt resource value: 0x7f04002d
			public const int slideInDown = 2130968621;
			
			// aapt resource value: 0x7f04002e
			public const int slideOutUp = 2130968622;
			
			// aapt resource value: 0x7f04002f
			public const int slide_in = 2130968623;
			
			// aapt resource value: 0x7f040015
			public const int slide_in_left = 2130968597;
			
			// aapt resource value: 0x7f040016
			public const int slide_in_right = 2130968598;
			
			// aapt resource value: 0x7f040030
			public const int slide_in_right2 = 2130968624;
			
			// aapt resource value: 0x7f040031
			public const int slide_out_back = 2130968625;
			
			// aapt resource value: 0x7f040032
			public const int slide_out_bottom = 2130968626;
			
			// aapt resource value: 0x7f040017
			public const int slide_out_left = 2130968599;
			
			// aapt resource value: 0x7f040018
			public const int slide_out_right = 2130968600;
			
			// aapt resource value: 0x7f040033
			public const int slide_out_right2 = 2130968627;
			
			// aapt resource value: 0x7f040034
			public const int slide_out_top = 2130968628;
			
			// aapt resource value: 0x7f040035
			public const int slide_to_left_on_back_from_left = 2130968629;
			
			// aapt resource value: 0x7f040036
			public const int slide_to_right_on_back_from_left = 2130968630;
			
			// aapt resource value: 0x7f040037
			public const int transition_in = 2130968631;
			
			// aapt resource value: 0x7f040038
			public const int transition_out = 2130968632;
			
			// aapt resource value: 0x7f040039
			public const int yyyypa_close_enter = 2130968633;
			
			// aapt resource value: 0x7f04003a
			public const int yyyypa_close_exit = 2130968634;
			
			// aapt resource value: 0x7f04003b
			public const int zoomenter = 2130968635;
			
			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
		}
		
		public partial class Anim
		{
			
			// aapt resource value: 0x7f04003c
			public const int slide_up_animation = 2130968636;
			
			// aapt resource value: 0x7f04003d
			public const int stay_alpha_animation = 2130968637;
			
			static Anim()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Anim()
			{
			}
		}
		
		public partial class Array
		{
			
			// aapt resource value: 0x7f0e0000
			public const int Enumeration_of_TimeInterval_filterTypes = 2131623936;
			
			// aapt resource value: 0x7f0e0001
			public const int filterByDateTimeEntries = 2131623937;
			
			// aapt resource value: 0x7f0e0002
			public const int period_filters = 2131623938;
			
			static Array()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array()
			{
			}
		}
		
		public partial class Attribute
		{
			
			// aapt resource value: 0x7f010000
			public const int actionBarDivider = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int actionBarItemBackground = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int actionBarPopupTheme = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int actionBarSize = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int actionBarSplitStyle = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int actionBarStyle = 2130771973;
			
			// aapt resource value: 0x7f010006
			public const int actionBarTabBarStyle = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int actionBarTabStyle = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int actionBarTabTextStyle = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int actionBarTheme = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int actionBarWidgetTheme = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int actionButtonStyle = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int actionDropDownStyle = 2130771980;
			
			// aapt resource value: 0x7f01000d
			public const int actionLayout = 2130771981;
			
			// aapt resource value: 0x7f01000e
			public const int actionMenuTextAppearance = 2130771982;
			
			// aapt resource value: 0x7f01000f
			public const int actionMenuTextColor = 2130771983;
			
			// aapt resource value: 0x7f010010
			public const int actionModeBackground = 2130771984;
			
			// aapt resource value: 0x7f010011
			public const int actionModeCloseButtonStyle = 2130771985;
			
			// aapt resource value: 0x7f010012
			public const int actionModeCloseDrawable = 2130771986;
			
			// aapt resource value: 0x7f010013
			public const int actionModeCopyDrawable = 2130771987;
			
			// aapt resource value: 0x7f010014
			public const int actionModeCutDrawable = 2130771988;
			
			// aapt resource value: 0x7f010015
			public const int actionModeFindDrawable = 2130771989;
			
			// aapt resource value: 0x7f010016
			public const int actionModePasteDrawable = 2130771990;
			
			// aapt resource value: 0x7f010017
			public const int actionModePopupWindowStyle = 2130771991;
			
			// aapt resource value: 0x7f010018
			public const int actionModeSelectAllDrawable = 2130771992;
			
			// aapt resource value: 0x7f010019
			public const int actionModeShareDrawable = 2130771993;
			
			// aapt resource value: 0x7f01001a
			public const int actionModeSplitBackground = 2130771994;
			
			// aapt resource value: 0x7f01001b
			public const int actionModeStyle = 2130771995;
			
			// aapt resource value: 0x7f01001c
			public const int actionModeWebSearchDrawable = 2130771996;
			
			// aapt resource value: 0x7f01001d
			public const int actionOverflowButtonStyle = 2130771997;
			
			// aapt resource value: 0x7f01001e
			public const int actionOverflowMenuStyle = 2130771998;
			
			// aapt resource value: 0x7f01001f
			public const int actionProviderClass = 2130771999;
			
			// aapt resource value: 0x7f010020
			public const int actionViewClass = 2130772000;
			
			// aapt resource value: 0x7f010021
			public const int activityChooserViewStyle = 2130772001;
			
			// aapt resource value: 0x7f010022
			public const int alertDialogButtonGroupStyle = 2130772002;
			
			// aapt resource value: 0x7f010023
			public const int alertDialogCenterButtons = 2130772003;
			
			// aapt resource value: 0x7f010024
			public const int alertDialogStyle = 2130772004;
			
			// aapt resource value: 0x7f010025
			public const int alertDialogTheme = 2130772005;
			
			// aapt resource value: 0x7f010026
			public const int allowStacking = 2130772006;
			
			// aapt resource value: 0x7f010027
			public const int arrowHeadLength = 2130772007;
			
			// aapt resource value: 0x7f010028
			public const int arrowShaftLength = 2130772008;
			
			// aapt resource value: 0x7f010029
			public const int autoCompleteTextViewStyle = 2130772009;
			
			// aapt resource value: 0x7f01002a
			public const int background = 2130772010;
			
			// aapt resource value: 0x7f01002b
			public const int backgroundSplit = 2130772011;
			
			// aapt resource value: 0x7f01002c
			public const int backgroundStacked = 2130772012;
			
			// aapt resource value: 0x7f01002d
			public const int backgroundTint = 2130772013;
			
			// aapt resource value: 0x7f01002e
			public const int backgroundTintMode = 2130772014;
			
			// aapt resource value: 0x7f01002f
			public const int barLength = 2130772015;
			
			// aapt resource value: 0x7f010030
			public const int borderlessButtonStyle = 2130772016;
			
			// aapt resource value: 0x7f010031
			public const int buttonBarButtonStyle = 2130772017;
			
			// aapt resource value: 0x7f010032
			public const int buttonBarNegativeButtonStyle = 2130772018;
			
			// aapt resource value: 0x7f010033
			public const int buttonBarNeutralButtonStyle = 2130772019;
			
			// aapt resource value: 0x7f010034
			public const int buttonBarPositiveButtonStyle = 2130772020;
			
			// aapt resource value: 0x7f010035
			public const int buttonBarStyle = 2130772021;
			
			// aapt resource value: 0x7f010036
			public const int buttonPanelSideLayout = 2130772022;
			
			// aapt resource value: 0x7f010037
			public const int buttonStyle = 2130772023;
			
			// aapt resource value: 0x7f010038
			public const int buttonStyleSmall = 2130772024;
			
			// aapt resource value: 0x7f010039
			public const int buttonTint = 2130772025;
			
			// aapt resource value: 0x7f01003a
			public const int buttonTintMode = 2130772026;
			
			// aapt resource value: 0x7f01003b
			public const int checkboxStyle = 2130772027;
			
			// aapt resource value: 0x7f01003c
			public const int checkedTextViewStyle = 2130772028;
			
			// aapt resource value: 0x7f01003d
			public const int closeIcon = 2130772029;
			
			// aapt resource value: 0x7f01003e
			public const int closeItemLayout = 2130772030;
			
			// aapt resource value: 0x7f01003f
			public const int collapseContentDescription = 2130772031;
			
			// aapt resource value: 0x7f010040
			public const int collapseIcon = 2130772032;
			
			// aapt resource value: 0x7f010041
			public const int color = 2130772033;
			
			// aapt resource value: 0x7f010042
			public const int colorAccent = 2130772034;
			
			// aapt resource value: 0x7f010043
			public const int colorButtonNormal = 2130772035;
			
			// aapt resource value: 0x7f010044
			public const int colorControlActivated = 2130772036;
			
			// aapt resource value: 0x7f010045
			public const int colorControlHighlight = 2130772037;
			
			// aapt resource value: 0x7f010046
			public const int colorControlNormal = 2130772038;
			
			// aapt resource value: 0x7f010047
			public const int colorPrimary = 2130772039;
			
			// aapt resource value: 0x7f010048
			public const int colorPrimaryDark = 2130772040;
			
			// aapt resource value: 0x7f010049
			public const int colorSwitchThumbNormal = 2130772041;
			
			// aapt resource value: 0x7f01004a
			public const int commitIcon = 2130772042;
			
			// aapt resource value: 0x7f01004b
			public const int contentInsetEnd = 2130772043;
			
			// aapt resource value: 0x7f01004c
			public const int contentInsetLeft = 2130772044;
			
			// aapt resource value: 0x7f01004d
			public const int contentInsetRight = 2130772045;
			
			// aapt resource value: 0x7f01004e
			public const int contentInsetStart = 2130772046;
			
			// aapt resource value: 0x7f01004f
			public const int controlBackground = 2130772047;
			
			// aapt resource value: 0x7f010050
			public const int customNavigationLayout = 2130772048;
			
			// aapt resource value: 0x7f010051
			public const int dayBackground = 2130772049;
			
			// aapt resource value: 0x7f010052
			public const int dayTextColor = 2130772050;
			
			// aapt resource value: 0x7f010053
			public const int defaultQueryHint = 2130772051;
			
			// aapt resource value: 0x7f010054
			public const int dialogPreferredPadding = 2130772052;
			
			// aapt resource value: 0x7f010055
			public const int dialogTheme = 2130772053;
			
			// aapt resource value: 0x7f010056
			public const int displayOptions = 2130772054;
			
			// aapt resource value: 0x7f010057
			public const int divider = 2130772055;
			
			// aapt resource value: 0x7f010058
			public const int dividerColor = 2130772056;
			
			// aapt resource value: 0x7f010059
			public const int dividerHorizontal = 2130772057;
			
			// aapt resource value: 0x7f01005a
			public const int dividerPadding = 2130772058;
			
			// aapt resource value: 0x7f01005b
			public const int dividerVertical = 2130772059;
			
			// aapt resource value: 0x7f01005c
			public const int drawableSize = 2130772060;
			
			// aapt resource value: 0x7f01005d
			public const int drawerArrowStyle = 2130772061;
			
			// aapt resource value: 0x7f01005e
			public const int dropDownListViewStyle = 2130772062;
			
			// aapt resource value: 0x7f01005f
			public const int dropdownListPreferredItemHeight = 2130772063;
			
			// aapt resource value: 0x7f010060
			public const int editTextBackground = 2130772064;
			
			// aapt resource value: 0x7f010061
			public const int editTextColor = 2130772065;
			
			// aapt resource value: 0x7f010062
			public const int editTextStyle = 2130772066;
			
			// aapt resource value: 0x7f010063
			public const int elevation = 2130772067;
			
			// aapt resource value: 0x7f010064
			public const int expandActivityOverflowButtonDrawable = 2130772068;
			
			// aapt resource value: 0x7f010065
			public const int gapBetweenBars = 2130772069;
			
			// aapt resource value: 0x7f010066
			public const int goIcon = 2130772070;
			
			// aapt resource value: 0x7f010067
			public const int headerTextColor = 2130772071;
			
			// aapt resource value: 0x7f010068
			public const int height = 2130772072;
			
			// aapt resource value: 0x7f010069
			public const int hideOnContentScroll = 2130772073;
			
			// aapt resource value: 0x7f01006a
			public const int homeAsUpIndicator = 2130772074;
			
			// aapt resource value: 0x7f01006b
			public const int homeLayout = 2130772075;
			
			// aapt resource value: 0x7f01006c
			public const int icon = 2130772076;
			
			// aapt resource value: 0x7f01006d
			public const int iconifiedByDefault = 2130772077;
			
			// aapt resource value: 0x7f01006e
			public const int imageButtonStyle = 2130772078;
			
			// aapt resource value: 0x7f01006f
			public const int indeterminateProgressStyle = 2130772079;
			
			// aapt resource value: 0x7f010070
			public const int initialActivityCount = 2130772080;
			
			// aapt resource value: 0x7f010071
			public const int isLightTheme = 2130772081;
			
			// aapt resource value: 0x7f010072
			public const int itemPadding = 2130772082;
			
			// aapt resource value: 0x7f010073
			public const int layout = 2130772083;
			
			// aapt resource value: 0x7f010074
			public const int layoutManager = 2130772084;
			
			// aapt resource value: 0x7f010075
			public const int listChoiceBackgroundIndicator = 2130772085;
			
			// aapt resource value: 0x7f010076
			public const int listDividerAlertDialog = 2130772086;
			
			// aapt resource value: 0x7f010077
			public const int listItemLayout = 2130772087;
			
			// aapt resource value: 0x7f010078
			public const int listLayout = 2130772088;
			
			// aapt resource value: 0x7f010079
			public const int listPopupWindowStyle = 2130772089;
			
			// aapt resource value: 0x7f01007a
			public const int listPreferredItemHeight = 2130772090;
			
			// aapt resource value: 0x7f01007b
			public const int listPreferredItemHeightLarge = 2130772091;
			
			// aapt resource value: 0x7f01007c
			public const int listPreferredItemHeightSmall = 2130772092;
			
			// aapt resource value: 0x7f01007d
			public const int listPreferredItemPaddingLeft = 2130772093;
			
			// aapt resource value: 0x7f01007e
			public const int listPreferredItemPaddingRight = 2130772094;
			
			// aapt resource value: 0x7f01007f
			public const int logo = 2130772095;
			
			// aapt resource value: 0x7f010080
			public const int logoDescription = 2130772096;
			
			// aapt resource value: 0x7f010081
			public const int maxButtonHeight = 2130772097;
			
			// aapt resource value: 0x7f010082
			public const int measureWithLargestChild = 2130772098;
			
			// aapt resource value: 0x7f010083
			public const int multiChoiceItemLayout = 2130772099;
			
			// aapt resource value: 0x7f010084
			public const int navigationContentDescription = 2130772100;
			
			// aapt resource value: 0x7f010085
			public const int navigationIcon = 2130772101;
			
			// aapt resource value: 0x7f010086
			public const int navigationMode = 2130772102;
			
			// aapt resource value: 0x7f010087
			public const int overlapAnchor = 2130772103;
			
			// aapt resource value: 0x7f010088
			public const int paddingEnd = 2130772104;
			
			// aapt resource value: 0x7f010089
			public const int paddingStart = 2130772105;
			
			// aapt resource value: 0x7f01008a
			public const int panelBackground = 2130772106;
			
			// aapt resource value: 0x7f01008b
			public const int panelMenuListTheme = 2130772107;
			
			// aapt resource value: 0x7f01008c
			public const int panelMenuListWidth = 2130772108;
			
			// aapt resource value: 0x7f01008d
			public const int popupMenuStyle = 2130772109;
			
			// aapt resource value: 0x7f01008e
			public const int popupTheme = 2130772110;
			
			// aapt resource value: 0x7f01008f
			public const int popupWindowStyle = 2130772111;
			
			// aapt resource value: 0x7f010090
			public const int preserveIconSpacing = 2130772112;
			
			// aapt resource value: 0x7f010091
			public const int progressBarPadding = 2130772113;
			
			// aapt resource value: 0x7f010092
			public const int progressBarStyle = 2130772114;
			
			// aapt resource value: 0x7f010093
			public const int queryBackground = 2130772115;
			
			// aapt resource value: 0x7f010094
			public const int queryHint = 2130772116;
			
			// aapt resource value: 0x7f010095
			public const int radioButtonStyle = 2130772117;
			
			// aapt resource value: 0x7f010096
			public const int ratingBarStyle = 2130772118;
			
			// aapt resource value: 0x7f010097
			public const int ratingBarStyleIndicator = 2130772119;
			
			// aapt resource value: 0x7f010098
			public const int ratingBarStyleSmall = 2130772120;
			
			// aapt resource value: 0x7f010099
			public const int reverseLayout = 2130772121;
			
			// aapt resource value: 0x7f01009a
			public const int searchHintIcon = 2130772122;
			
			// aapt resource value: 0x7f01009b
			public const int searchIcon = 2130772123;
			
			// aapt resource value: 0x7f01009c
			public const int searchViewStyle = 2130772124;
			
			// aapt resource value: 0x7f01009d
			public const int seekBarStyle = 2130772125;
			
			// aapt resource value: 0x7f01009e
			public const int selectableItemBackground = 2130772126;
			
			// aapt resource value: 0x7f01009f
			public const int selectableItemBackgroundBorderless = 2130772127;
			
			// aapt resource value: 0x7f0100a0
			public const int showAsAction = 2130772128;
			
			// aapt resource value: 0x7f0100a1
			public const int showDividers = 2130772129;
			
			// aapt resource value: 0x7f0100a2
			public const int showText = 2130772130;
			
			// aapt resource value: 0x7f0100a3
			public const int singleChoiceItemLayout = 2130772131;
			
			// aapt resource value: 0x7f0100a4
			public const int spanCount = 2130772132;
			
			// aapt resource value: 0x7f0100a5
			public const int spinBars = 2130772133;
			
			// aapt resource value: 0x7f0100a6
			public const int spinnerDropDownItemStyle = 2130772134;
			
			// aapt resource value: 0x7f0100a7
			public const int spinnerStyle = 2130772135;
			
			// aapt resource value: 0x7f0100a8
			public const int splitTrack = 2130772136;
			
			// aapt resource value: 0x7f0100a9
			public const int srcCompat = 2130772137;
			
			// aapt resource value: 0x7f0100aa
			public const int stackFromEnd = 2130772138;
			
			// aapt resource value: 0x7f0100ab
			public const int state_above_anchor = 2130772139;
			
			// aapt resource value: 0x7f0100ac
			public const int state_current_month = 2130772140;
			
			// aapt resource value: 0x7f0100ad
			public const int state_highlighted = 2130772141;
			
			// aapt resource value: 0x7f0100ae
			public const int state_range_first = 2130772142;
			
			// aapt resource value: 0x7f0100af
			public const int state_range_last = 2130772143;
			
			// aapt resource value: 0x7f0100b0
			public const int state_range_middle = 2130772144;
			
			// aapt resource value: 0x7f0100b1
			public const int state_selectable = 2130772145;
			
			// aapt resource value: 0x7f0100b2
			public const int state_today = 2130772146;
			
			// aapt resource value: 0x7f0100b3
			public const int submitBackground = 2130772147;
			
			// aapt resource value: 0x7f0100b4
			public const int subtitle = 2130772148;
			
			// aapt resource value: 0x7f0100b5
			public const int subtitleTextAppearance = 2130772149;
			
			// aapt resource value: 0x7f0100b6
			public const int subtitleTextColor = 2130772150;
			
			// aapt resource value: 0x7f0100b7
			public const int subtitleTextStyle = 2130772151;
			
			// aapt resource value: 0x7f0100b8
			public const int suggestionRowLayout = 2130772152;
			
			// aapt resource value: 0x7f0100b9
			public const int switchMinWidth = 2130772153;
			
			// aapt resource value: 0x7f0100ba
			public const int switchPadding = 2130772154;
			
			// aapt resource value: 0x7f0100bb
			public const int switchStyle = 2130772155;
			
			// aapt resource value: 0x7f0100bc
			public const int switchTextAppearance = 2130772156;
			
			// aapt resource value: 0x7f0100bd
			public const int textAllCaps = 2130772157;
			
			// aapt resource value: 0x7f0100be
			public const int textAppearanceLargePopupMenu = 2130772158;
			
			// aapt resource value: 0x7f0100bf
			public const int textAppearanceListItem = 2130772159;
			
			// aapt resource value: 0x7f0100c0
			public const int textAppearanceListItemSmall = 2130772160;
			
			// aapt resource value: 0x7f0100c1
			public const int textAppearanceSearchResultSubtitle = 2130772161;
			
			// aapt resource value: 0x7f0100c2
			public const int textAppearanceSearchResultTitle = 2130772162;
			
			// aapt resource value: 0x7f0100c3
			public const int textAppearanceSmallPopupMenu = 2130772163;
			
			// aapt resource value: 0x7f0100c4
			public const int textColorAlertDialogListItem = 2130772164;
			
			// aapt resource value: 0x7f0100c5
			public const int textColorSearchUrl = 2130772165;
			
			// aapt resource value: 0x7f0100c6
			public const int theme = 2130772166;
			
			// aapt resource value: 0x7f0100c7
			public const int thickness = 2130772167;
			
			// aapt resource value: 0x7f0100c8
			public const int thumbTextPadding = 2130772168;
			
			// aapt resource value: 0x7f0100c9
			public const int title = 2130772169;
			
			// aapt resource value: 0x7f0100ca
			public const int titleMarginBottom = 2130772170;
			
			// aapt resource value: 0x7f0100cb
			public const int titleMarginEnd = 2130772171;
			
			// aapt resource value: 0x7f0100cc
			public const int titleMarginStart = 2130772172;
			
			// aapt resource value: 0x7f0100cd
			public const int titleMarginTop = 2130772173;
			
			// aapt resource value: 0x7f0100ce
			public const int titleMargins = 2130772174;
			
			// aapt resource value: 0x7f0100cf
			public const int titleTextAppearance = 2130772175;
			
			// aapt resource value: 0x7f0100d0
			public const int titleTextColor = 2130772176;
			
			// aapt resource value: 0x7f0100d1
			public const int titleTextStyle = 2130772177;
			
			// aapt resource value: 0x7f0100d2
			public const int toolbarNavigationButtonStyle = 2130772178;
			
			// aapt resource value: 0x7f0100d3
			public const int toolbarStyle = 2130772179;
			
			// aapt resource value: 0x7f0100d4
			public const int track = 2130772180;
			
			// aapt resource value: 0x7f0100d5
			public const int voiceIcon = 2130772181;
			
			// aapt resource value: 0x7f0100d6
			public const int windowActionBar = 2130772182;
			
			// aapt resource value: 0x7f0100d7
			public const int windowActionBarOverlay = 2130772183;
			
			// aapt resource value: 0x7f0100d8
			public const int windowActionModeOverlay = 2130772184;
			
			// aapt resource value: 0x7f0100d9
			public const int windowFixedHeightMajor = 2130772185;
			
			// aapt resource value: 0x7f0100da
			public const int windowFixedHeightMinor = 2130772186;
			
			// aapt resource value: 0x7f0100db
			public const int windowFixedWidthMajor = 2130772187;
			
			// aapt resource value: 0x7f0100dc
			public const int windowFixedWidthMinor = 2130772188;
			
			// aapt resource value: 0x7f0100dd
			public const int windowMinWidthMajor = 2130772189;
			
			// aapt resource value: 0x7f0100de
			public const int windowMinWidthMinor = 2130772190;
			
			// aapt resource value: 0x7f0100df
			public const int windowNoTitle = 2130772191;
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Boolean
		{
			
			// aapt resource value: 0x7f090000
			public const int abc_action_bar_embed_tabs = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int abc_action_bar_embed_tabs_pre_jb = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int abc_action_bar_expanded_action_views_exclusive = 2131296258;
			
			// aapt resource value: 0x7f090003
			public const int abc_allow_stacked_button_bar = 2131296259;
			
			// aapt resource value: 0x7f090004
			public const int abc_config_actionMenuItemAllCaps = 2131296260;
			
			// aapt resource value: 0x7f090005
			public const int abc_config_allowActionMenuItemTextWithIcon = 2131296261;
			
			// aapt resource value: 0x7f090006
			public const int abc_config_closeDialogWhenTouchOutside = 2131296262;
			
			// aapt resource value: 0x7f090007
			public const int abc_config_showMenuShortcutsWhenKeyboardPresent = 2131296263;
			
			static Boolean()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean()
			{
			}
		}
		
		public partial class Color
		{
			
			// aapt resource value: 0x7f0c0000
			public const int Red = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int TextPrimary = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int abc_background_cache_hint_selector_material_dark = 2131492866;
			
			// aapt resource value: 0x7f0c0003
			public const int abc_background_cache_hint_selector_material_light = 2131492867;
			
			// aapt resource value: 0x7f0c0004
			public const int abc_input_method_navigation_guard = 2131492868;
			
			// aapt resource value: 0x7f0c0005
			public const int abc_primary_text_disable_only_material_dark = 2131492869;
			
			// aapt resource value: 0x7f0c0006
			public const int abc_primary_text_disable_only_material_light = 2131492870;
			
			// aapt resource value: 0x7f0c0007
			public const int abc_primary_text_material_dark = 2131492871;
			
			// aapt resource value: 0x7f0c0008
			public const int abc_primary_text_material_light = 2131492872;
			
			// aapt resource value: 0x7f0c0009
			public const int abc_search_url_text = 2131492873;
			
			// aapt resource value: 0x7f0c000a
			public const int abc_search_url_text_normal = 2131492874;
			
			// aapt resource value: 0x7f0c000b
			public const int abc_search_url_text_pressed = 2131492875;
			
			// aapt resource value: 0x7f0c000c
			public const int abc_search_url_text_selected = 2131492876;
			
			// aapt resource value: 0x7f0c000d
			public const int abc_secondary_text_material_dark = 2131492877;
			
			// aapt resource value: 0x7f0c000e
			public const int abc_secondary_text_material_light = 2131492878;
			
			// aapt resource value: 0x7f0c000f
			public const int accent_material_dark = 2131492879;
			
			// aapt resource value: 0x7f0c0010
			public const int accent_material_light = 2131492880;
			
			// aapt resource value: 0x7f0c0011
			public const int backGrayEven = 2131492881;
			
			// aapt resource value: 0x7f0c0012
			public const int background_floating_material_dark = 2131492882;
			
			// aapt resource value: 0x7f0c0013
			public const int background_floating_material_light = 2131492883;
			
			// aapt resource value: 0x7f0c0014
			public const int background_material_dark = 2131492884;
			
			// aapt resource value: 0x7f0c0015
			public const int background_material_light = 2131492885;
			
			// aapt resource value: 0x7f0c0016
			public const int bet_story_bet_status_bet_cashed_out_color = 2131492886;
			
			// aapt resource value: 0x7f0c0017
			public const int bet_story_bet_status_bet_lost_color = 2131492887;
			
			// aapt resource value: 0x7f0c0018
			public const int bet_story_bet_status_bet_won_color = 2131492888;
			
			// aapt resource value: 0x7f0c0019
			public const int bright_foreground_disabled_material_dark = 2131492889;
			
			// aapt resource value: 0x7f0c001a
			public const int bright_foreground_disabled_material_light = 2131492890;
			
			// aapt resource value: 0x7f0c001b
			public const int bright_foreground_inverse_material_dark = 2131492891;
			
			// aapt resource value: 0x7f0c001c
			public const int bright_foreground_inverse_material_light = 2131492892;
			
			// aapt resource value: 0x7f0c001d
			public const int bright_foreground_material_dark = 2131492893;
			
			// aapt resource value: 0x7f0c001e
			public const int bright_foreground_material_light = 2131492894;
			
			// aapt resource value: 0x7f0c001f
			public const int button_material_dark = 2131492895;
			
			// aapt resource value: 0x7f0c0020
			public const int button_material_light = 2131492896;
			
			// aapt resource value: 0x7f0c0021
			public const int calendar_active_month_bg = 2131492897;
			
			// aapt resource value: 0x7f0c0022
			public const int calendar_bg = 2131492898;
			
			// aapt resource value: 0x7f0c0023
			public const int calendar_divider = 2131492899;
			
			// aapt resource value: 0x7f0c0024
			public const int calendar_highlighted_day_bg = 2131492900;
			
			// aapt resource value: 0x7f0c0025
			public const int calendar_inactive_month_bg = 2131492901;
			
			// aapt resource value: 0x7f0c0026
			public const int calendar_selected_day_bg = 2131492902;
			
			// aapt resource value: 0x7f0c0027
			public const int calendar_selected_range_bg = 2131492903;
			
			// aapt resource value: 0x7f0c0028
			public const int calendar_text_active = 2131492904;
			
			// aapt resource value: 0x7f0c0029
			public const int calendar_text_inactive = 2131492905;
			
			// aapt resource value: 0x7f0c002a
			public const int calendar_text_selected = 2131492906;
			
			// aapt resource value: 0x7f0c002b
			public const int calendar_text_selector = 2131492907;
			
			// aapt resource value: 0x7f0c002c
			public const int calendar_text_unselectable = 2131492908;
			
			// aapt resource value: 0x7f0c002d
			public const int calendar_today_stroke = 2131492909;
			
			// aapt resource value: 0x7f0c002e
			public const int calendar_unselectable_day_bg = 2131492910;
			
			// aapt resource value: 0x7f0c002f
			public const int coefficients_blue = 2131492911;
			
			// aapt resource value: 0x7f0c0030
			public const int coefficients_normal = 2131492912;
			
			// aapt resource value: 0x7f0c0031
			public const int coefficients_normalBig = 2131492913;
			
			// aapt resource value: 0x7f0c0032
			public const int coefficients_red = 2131492914;
			
			// aapt resource value: 0x7f0c0033
			public const int colorGreenDark = 2131492915;
			
			// aapt resource value: 0x7f0c0034
			public const int darkYellow = 2131492916;
			
			// aapt resource value: 0x7f0c0035
			public const int dim_foreground_disabled_material_dark = 2131492917;
			
			// aapt resource value: 0x7f0c0036
			public const int dim_foreground_disabled_material_light = 2131492918;
			
			// aapt resource value: 0x7f0c0037
			public const int dim_foreground_material_dark = 2131492919;
			
			// aapt resource value: 0x7f0c0038
			public const int dim_foreground_material_light = 2131492920;
			
			// aapt resource value: 0x7f0c0039
			public const int foreground_material_dark = 2131492921;
			
			// aapt resource value: 0x7f0c003a
			public const int foreground_material_light = 2131492922;
			
			// aapt resource value: 0x7f0c003b
			public const int grey_color = 2131492923;
			
			// aapt resource value: 0x7f0c003c
			public const int highlighted_text_material_dark = 2131492924;
			
			// aapt resource value: 0x7f0c003d
			public const int highlighted_text_material_light = 2131492925;
			
			// aapt resource value: 0x7f0c003e
			public const int hint_foreground_material_dark = 2131492926;
			
			// aapt resource value: 0x7f0c003f
			public const int hint_foreground_material_light = 2131492927;
			
			// aapt resource value: 0x7f0c0040
			public const int light_red = 2131492928;
			
			// aapt resource value: 0x7f0c0041
			public const int main_yellow = 2131492929;
			
			// aapt resource value: 0x7f0c0042
			public const int material_blue_grey_800 = 2131492930;
			
			// aapt resource value: 0x7f0c0043
			public const int material_blue_grey_900 = 2131492931;
			
			// aapt resource value: 0x7f0c0044
			public const int material_blue_grey_950 = 2131492932;
			
			// aapt resource value: 0x7f0c0045
			public const int material_deep_teal_200 = 2131492933;
			
			// aapt resource value: 0x7f0c0046
			public const int material_deep_teal_500 = 2131492934;
			
			// aapt resource value: 0x7f0c0047
			public const int material_grey_100 = 2131492935;
			
			// aapt resource value: 0x7f0c0048
			public const int material_grey_300 = 2131492936;
			
			// aapt resource value: 0x7f0c0049
			public const int material_grey_50 = 2131492937;
			
			// aapt resource value: 0x7f0c004a
			public const int material_grey_600 = 2131492938;
			
			// aapt resource value: 0x7f0c004b
			public const int material_grey_800 = 2131492939;
			
			// aapt resource value: 0x7f0c004c
			public const int material_grey_850 = 2131492940;
			
			// aapt resource value: 0x7f0c004d
			public const int material_grey_900 = 2131492941;
			
			// aapt resource value: 0x7f0c004e
			public const int pagination_active_page_text = 2131492942;
			
			// aapt resource value: 0x7f0c004f
			public const int pagination_available_page_text = 2131492943;
			
			// aapt resource value: 0x7f0c0050
			public const int pagination_text_selector = 2131492944;
			
			// aapt resource value: 0x7f0c0051
			public const int pagination_unavailable_page_text = 2131492945;
			
			// aapt resource value: 0x7f0c0052
			public const int primary_dark_material_dark = 2131492946;
			
			// aapt resource value: 0x7f0c0053
			public const int primary_dark_material_light = 2131492947;
			
			// aapt resource value: 0x7f0c0054
			public const int primary_material_dark = 2131492948;
			
			// aapt resource value: 0x7f0c0055
			public const int primary_material_light = 2131492949;
			
			// aapt resource value: 0x7f0c0056
			public const int primary_text_default_material_dark = 2131492950;
			
			// aapt resource value: 0x7f0c0057
			public const int primary_text_default_material_light = 2131492951;
			
			// aapt resource value: 0x7f0c0058
			public const int primary_text_disabled_material_dark = 2131492952;
			
			// aapt resource value: 0x7f0c0059
			public const int primary_text_disabled_material_light = 2131492953;
			
			// aapt resource value: 0x7f0c005a
			public const int red = 2131492954;
			
			// aapt resource value: 0x7f0c005b
			public const int ripple_material_dark = 2131492955;
			
			// aapt resource value: 0x7f0c005c
			public const int ripple_material_light = 2131492956;
			
			// aapt resource value: 0x7f0c005d
			public const int secondary_text_default_material_dark = 2131492957;
			
			// aapt resource value: 0x7f0c005e
			public const int secondary_text_default_material_light = 2131492958;
			
			// aapt resource value: 0x7f0c005f
			public const int secondary_text_disabled_material_dark = 2131492959;
			
			// aapt resource value: 0x7f0c0060
			public const int secondary_text_disabled_material_light = 2131492960;
			
			// aapt resource value: 0x7f0c0061
			public const int standard_text = 2131492961;
			
			// aapt resource value: 0x7f0c0062
			public const int swipe_refresh_1 = 2131492962;
			
			// aapt resource value: 0x7f0c0063
			public const int swipe_refresh_2 = 2131492963;
			
			// aapt resource value: 0x7f0c0064
			public const int swipe_refresh_3 = 2131492964;
			
			// aapt resource value: 0x7f0c0065
			public const int swipe_refresh_4 = 2131492965;
			
			// aapt resource value: 0x7f0c0066
			public const int switch_thumb_disabled_material_dark = 2131492966;
			
			// aapt resource value: 0x7f0c0067
			public const int switch_thumb_disabled_material_light = 2131492967;
			
			// aapt resource value: 0x7f0c0068
			public const int switch_thumb_material_dark = 2131492968;
			
			// aapt resource value: 0x7f0c0069
			public const int switch_thumb_material_light = 2131492969;
			
			// aapt resource value: 0x7f0c006a
			public const int switch_thumb_normal_material_dark = 2131492970;
			
			// aapt resource value: 0x7f0c006b
			public const int switch_thumb_normal_material_light = 2131492971;
			
			// aapt resource value: 0x7f0c006c
			public const int watch_redbg = 2131492972;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f02016b
			public const int CBEvenRowsUnit = 2130837867;
			
			// aapt resource value: 0x7f02016c
			public const int CBOddRowsUnit = 2130837868;
			
			// aapt resource value: 0x7f02016d
			public const int MarketLVItemBS = 2130837869;
			
			// aapt resource value: 0x7f02016e
			public const int MarketLVItemBS1 = 2130837870;
			
			// aapt resource value: 0x7f02016f
			public const int Resulttable1 = 2130837871;
			
			// aapt resource value: 0x7f020170
			public const int Resulttable2 = 2130837872;
			
			// aapt resource value: 0x7f020171
			public const int SF_autoUpdate = 2130837873;
			
			// aapt resource value: 0x7f020172
			public const int SF_filter = 2130837874;
			
			// aapt resource value: 0x7f020173
			public const int S_autoUpdate = 2130837875;
			
			// aapt resource value: 0x7f020174
			public const int S_cart = 2130837876;
			
			// aapt resource value: 0x7f020175
			public const int S_filter = 2130837877;
			
			// aapt resource value: 0x7f020176
			public const int SportTypeButton_DefaultImage = 2130837878;
			
			// aapt resource value: 0x7f020177
			public const int SportTypesExpandableListItemFirtsLevelEvenItemsStyle = 2130837879;
			
			// aapt resource value: 0x7f020178
			public const int SportTypesExpandableListItemFirtsLevelUnevenItemsStyle = 2130837880;
			
			// aapt resource value: 0x7f020179
			public const int background_cell = 2130837881;
			
			// aapt resource value: 0x7f02017a
			public const int background_disabled_gradient = 2130837882;
			
			// aapt resource value: 0x7f02017b
			public const int background_enable_focus = 2130837883;
			
			// aapt resource value: 0x7f02017c
			public const int bet_event_background_grey = 2130837884;
			
			// aapt resource value: 0x7f02017d
			public const int bet_status_lost = 2130837885;
			
			// aapt resource value: 0x7f02017e
			public const int bet_status_won = 2130837886;
			
			// aapt resource value: 0x7f02017f
			public const int bkg_left_menu_products = 2130837887;
			
			// aapt resource value: 0x7f020180
			public const int bkg_menu = 2130837888;
			
			// aapt resource value: 0x7f020181
			public const int btn_icon_cartbadge_normal = 2130837889;
			
			// aapt resource value: 0x7f020182
			public const int btn_icon_filter_active = 2130837890;
			
			// aapt resource value: 0x7f020183
			public const int btn_icon_filter_normal = 2130837891;
			
			// aapt resource value: 0x7f020184
			public const int cached_out_icon = 2130837892;
			
			// aapt resource value: 0x7f020185
			public const int cake_default = 2130837893;
			
			// aapt resource value: 0x7f020186
			public const int cart_listselector_evenlive = 2130837894;
			
			// aapt resource value: 0x7f020187
			public const int cart_listselector_live = 2130837895;
			
			// aapt resource value: 0x7f020188
			public const int cat_expand_group_normal_calendar = 2130837896;
			
			// aapt resource value: 0x7f020189
			public const int checkout_step1_line1_background = 2130837897;
			
			// aapt resource value: 0x7f02018a
			public const int checkout_step1_line2_background = 2130837898;
			
			// aapt resource value: 0x7f02018b
			public const int coefficientsTable_groupCell1 = 2130837899;
			
			// aapt resource value: 0x7f02018c
			public const int coefficientsTable_groupCell2 = 2130837900;
			
			// aapt resource value: 0x7f02018d
			public const int container_rounded_corners_bottom = 2130837901;
			
			// aapt resource value: 0x7f02018e
			public const int container_rounded_corners_bottom_grayscale = 2130837902;
			
			// aapt resource value: 0x7f02018f
			public const int detail = 2130837903;
			
			// aapt resource value: 0x7f020190
			public const int drawer_shadow_gray = 2130837904;
			
			// aapt resource value: 0x7f020191
			public const int erroroperations = 2130837905;
			
			// aapt resource value: 0x7f020192
			public const int event_item = 2130837906;
			
			// aapt resource value: 0x7f020193
			public const int event_item_blue = 2130837907;
			
			// aapt resource value: 0x7f020194
			public const int filter = 2130837908;
			
			// aapt resource value: 0x7f020195
			public const int filter_enabled = 2130837909;
			
			// aapt resource value: 0x7f020196
			public const int filter_exp = 2130837910;
			
			// aapt resource value: 0x7f020197
			public const int filtericon = 2130837911;
			
			// aapt resource value: 0x7f020198
			public const int flascat3 = 2130837912;
			
			// aapt resource value: 0x7f020199
			public const int greenish_selector = 2130837913;
			
			// aapt resource value: 0x7f02019a
			public const int hamburger = 2130837914;
			
			// aapt resource value: 0x7f02019b
			public const int ic_action_navigation_menu = 2130837915;
			
			// aapt resource value: 0x7f02019c
			public const int ic_cart_button_red = 2130837916;
			
			// aapt resource value: 0x7f02019d
			public const int ic_filter = 2130837917;
			
			// aapt resource value: 0x7f02019e
			public const int ic_filter_active = 2130837918;
			
			// aapt resource value: 0x7f02019f
			public const int ic_menu_calendar = 2130837919;
			
			// aapt resource value: 0x7f0201a0
			public const int ic_menu_toto = 2130837920;
			
			// aapt resource value: 0x7f0201a1
			public const int ic_time_active = 2130837921;
			
			// aapt resource value: 0x7f0201a2
			public const int ic_time_white = 2130837922;
			
			// aapt resource value: 0x7f0201a3
			public const int ic_toggle_nub_up = 2130837923;
			
			// aapt resource value: 0x7f0201a4
			public const int icnSportsPlaceholder = 2130837924;
			
			// aapt resource value: 0x7f0201a5
			public const int ico_football = 2130837925;
			
			// aapt resource value: 0x7f0201a6
			public const int icon_notification_iphone = 2130837926;
			
			// aapt resource value: 0x7f0201a7
			public const int item_background = 2130837927;
			
			// aapt resource value: 0x7f0201a8
			public const int item_darker = 2130837928;
			
			// aapt resource value: 0x7f0201a9
			public const int listitemtrack2_bg = 2130837929;
			
			// aapt resource value: 0x7f0201aa
			public const int listitemtrack_bg = 2130837930;
			
			// aapt resource value: 0x7f0201ab
			public const int mc_divider_bg = 2130837931;
			
			// aapt resource value: 0x7f0201ac
			public const int mc_ico_completed_history = 2130837932;
			
			// aapt resource value: 0x7f0201ad
			public const int mc_ico_sc_0 = 2130837933;
			
			// aapt resource value: 0x7f0201ae
			public const int mc_row_dark_bg = 2130837934;
			
			// aapt resource value: 0x7f0201af
			public const int mc_row_light_bg = 2130837935;
			
			// aapt resource value: 0x7f0201b0
			public const int mc_text_red_border = 2130837936;
			
			// aapt resource value: 0x7f0201b1
			public const int menu_cancel = 2130837937;
			
			// aapt resource value: 0x7f0201b2
			public const int menu_current = 2130837938;
			
			// aapt resource value: 0x7f0201b3
			public const int menu_letters = 2130837939;
			
			// aapt resource value: 0x7f0201b4
			public const int menu_lock = 2130837940;
			
			// aapt resource value: 0x7f0201b5
			public const int menu_locked_unread = 2130837941;
			
			// aapt resource value: 0x7f0201b6
			public const int menu_news = 2130837942;
			
			// aapt resource value: 0x7f0201b7
			public const int menu_notification_unread = 2130837943;
			
			// aapt resource value: 0x7f0201b8
			public const int menu_notifications = 2130837944;
			
			// aapt resource value: 0x7f0201b9
			public const int menu_plus = 2130837945;
			
			// aapt resource value: 0x7f0201ba
			public const int menu_profile = 2130837946;
			
			// aapt resource value: 0x7f0201bb
			public const int menu_tabler = 2130837947;
			
			// aapt resource value: 0x7f0201bc
			public const int menu_times = 2130837948;
			
			// aapt resource value: 0x7f0201bd
			public const int menu_toto = 2130837949;
			
			// aapt resource value: 0x7f0201be
			public const int my_bet_count_live = 2130837950;
			
			// aapt resource value: 0x7f0201bf
			public const int nav_bar_activate_filter = 2130837951;
			
			// aapt resource value: 0x7f0201c0
			public const int nav_bar_desactivate_filter = 2130837952;
			
			// aapt resource value: 0x7f0201c1
			public const int notification_small_icon = 2130837953;
			
			// aapt resource value: 0x7f0201c2
			public const int notify = 2130837954;
			
			// aapt resource value: 0x7f0201c3
			public const int only_bottom_border = 2130837955;
			
			// aapt resource value: 0x7f0201c4
			public const int only_bottom_border_gray = 2130837956;
			
			// aapt resource value: 0x7f0201c5
			public const int pinky_selector = 2130837957;
			
			// aapt resource value: 0x7f0201c6
			public const int rowgreen = 2130837958;
			
			// aapt resource value: 0x7f0201c7
			public const int rowred = 2130837959;
			
			// aapt resource value: 0x7f0201c8
			public const int rowyellow = 2130837960;
			
			// aapt resource value: 0x7f0201c9
			public const int shopping_cart_white = 2130837961;
			
			// aapt resource value: 0x7f0201ca
			public const int sport_0_icon = 2130837962;
			
			// aapt resource value: 0x7f0201cb
			public const int sport_in_Game_big = 2130837963;
			
			// aapt resource value: 0x7f0201cc
			public const int state_blue_gradient_dark = 2130837964;
			
			// aapt resource value: 0x7f0201cd
			public const int state_blue_gradient_light = 2130837965;
			
			// aapt resource value: 0x7f0201ce
			public const int table_item_even = 2130837966;
			
			// aapt resource value: 0x7f0201cf
			public const int table_item_odd_toto = 2130837967;
			
			// aapt resource value: 0x7f0201d0
			public const int table_row_4 = 2130837968;
			
			// aapt resource value: 0x7f0201d1
			public const int table_row_5 = 2130837969;
			
			// aapt resource value: 0x7f0201d2
			public const int toggle_icon_up = 2130837970;
			
			// aapt resource value: 0x7f0201d3
			public const int web_shoppingcart_blacktransparent = 2130837971;
			
			// aapt resource value: 0x7f0201d4
			public const int white_background = 2130837972;
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f0b0277
			public const int AdditionalTimeGrid = 2131427959;
			
			// aapt resource value: 0x7f0b0278
			public const int AppSlidingMenu = 2131427960;
			
			// aapt resource value: 0x7f0b0279
			public const int BetItemListView1 = 2131427961;
			
			// aapt resource value: 0x7f0b027a
			public const int BetPayoffShowing = 2131427962;
			
			// aapt resource value: 0x7f0b027b
			public const int BetResultShowing = 2131427963;
			
			// aapt resource value: 0x7f0b027c
			public const int BetSumShowing = 2131427964;
			
			// aapt resource value: 0x7f0b027d
			public const int BetTypeShowing = 2131427965;
			
			// aapt resource value: 0x7f0b027e
			public const int BtnSend = 2131427966;
			
			// aapt resource value: 0x7f0b027f
			public const int ButtonOk = 2131427967;
			
			// aapt resource value: 0x7f0b0280
			public const int ButtonStat = 2131427968;
			
			// aapt resource value: 0x7f0b0281
			public const int ChampionshipEventCount = 2131427969;
			
			// aapt resource value: 0x7f0b0282
			public const int ChampionshipSelector = 2131427970;
			
			// aapt resource value: 0x7f0b0283
			public const int CoefficientShowing = 2131427971;
			
			// aapt resource value: 0x7f0b0284
			public const int Coefficient_TextView = 2131427972;
			
			// aapt resource value: 0x7f0b0285
			public const int CollapseAllMenuItem = 2131427973;
			
			// aapt resource value: 0x7f0b0286
			public const int CommonAddAccAndContinue = 2131427974;
			
			// aapt resource value: 0x7f0b0287
			public const int CommonErrorLabel = 2131427975;
			
			// aapt resource value: 0x7f0b0288
			public const int CommonWithdrawFormContainer = 2131427976;
			
			// aapt resource value: 0x7f0b0289
			public const int CommonWithdrawFormTextView = 2131427977;
			
			// aapt resource value: 0x7f0b028a
			public const int Date = 2131427978;
			
			// aapt resource value: 0x7f0b028b
			public const int DateTextView = 2131427979;
			
			// aapt resource value: 0x7f0b028c
			public const int EdMessage = 2131427980;
			
			// aapt resource value: 0x7f0b028d
			public const int EdName = 2131427981;
			
			// aapt resource value: 0x7f0b028e
			public const int Event_Label_TextView = 2131427982;
			
			// aapt resource value: 0x7f0b028f
			public const int EventsList = 2131427983;
			
			// aapt resource value: 0x7f0b0290
			public const int EventsRefreshMenuItem = 2131427984;
			
			// aapt resource value: 0x7f0b0291
			public const int ExpandAllMenuItem = 2131427985;
			
			// aapt resource value: 0x7f0b0292
			public const int ExpandableList = 2131427986;
			
			// aapt resource value: 0x7f0b0293
			public const int ExpressB = 2131427987;
			
			// aapt resource value: 0x7f0b0294
			public const int ExtraScoreTextView = 2131427988;
			
			// aapt resource value: 0x7f0b0295
			public const int FilterItem = 2131427989;
			
			// aapt resource value: 0x7f0b0296
			public const int FragmentContent = 2131427990;
			
			// aapt resource value: 0x7f0b0297
			public const int GeneralWarningOKButton = 2131427991;
			
			// aapt resource value: 0x7f0b0298
			public const int Header = 2131427992;
			
			// aapt resource value: 0x7f0b0299
			public const int Helpdesk_OnlineMessage_Message = 2131427993;
			
			// aapt resource value: 0x7f0b029a
			public const int Helpdesk_OnlineMessage_Time = 2131427994;
			
			// aapt resource value: 0x7f0b029b
			public const int HourMinuteText = 2131427995;
			
			// aapt resource value: 0x7f0b029c
			public const int ImageViewShort = 2131427996;
			
			// aapt resource value: 0x7f0b029d
			public const int ItemCountImage = 2131427997;
			
			// aapt resource value: 0x7f0b029e
			public const int ItemCountText = 2131427998;
			
			// aapt resource value: 0x7f0b029f
			public const int ListSeparator = 2131427999;
			
			// aapt resource value: 0x7f0b02a0
			public const int ListView = 2131428000;
			
			// aapt resource value: 0x7f0b02a1
			public const int ListViewPrizeDistribution = 2131428001;
			
			// aapt resource value: 0x7f0b02a2
			public const int LiveCart = 2131428002;
			
			// aapt resource value: 0x7f0b02a3
			public const int MainFrame = 2131428003;
			
			// aapt resource value: 0x7f0b02a4
			public const int MainLayout = 2131428004;
			
			// aapt resource value: 0x7f0b02a5
			public const int MatchNameText = 2131428005;
			
			// aapt resource value: 0x7f0b02a6
			public const int MenuItemCartClear = 2131428006;
			
			// aapt resource value: 0x7f0b02a7
			public const int Name = 2131428007;
			
			// aapt resource value: 0x7f0b02a8
			public const int NameTextView = 2131428008;
			
			// aapt resource value: 0x7f0b02a9
			public const int NextDayButton = 2131428009;
			
			// aapt resource value: 0x7f0b02aa
			public const int NumberText = 2131428010;
			
			// aapt resource value: 0x7f0b02ab
			public const int PaginationView = 2131428011;
			
			// aapt resource value: 0x7f0b02ac
			public const int PreviousDayButton = 2131428012;
			
			// aapt resource value: 0x7f0b02ad
			public const int PromoStateShowing = 2131428013;
			
			// aapt resource value: 0x7f0b02ae
			public const int RefreshItem = 2131428014;
			
			// aapt resource value: 0x7f0b02af
			public const int RefreshListMenuItem = 2131428015;
			
			// aapt resource value: 0x7f0b02b0
			public const int Refresh_Button = 2131428016;
			
			// aapt resource value: 0x7f0b02b1
			public const int Refresher = 2131428017;
			
			// aapt resource value: 0x7f0b02b2
			public const int ResultLayout = 2131428018;
			
			// aapt resource value: 0x7f0b02b3
			public const int ResultText = 2131428019;
			
			// aapt resource value: 0x7f0b02b4
			public const int ResultValueText = 2131428020;
			
			// aapt resource value: 0x7f0b02b5
			public const int ScoreTextView = 2131428021;
			
			// aapt resource value: 0x7f0b02b6
			public const int SelectDateButton = 2131428022;
			
			// aapt resource value: 0x7f0b02b7
			public const int SelectionAmountLabel_TextView = 2131428023;
			
			// aapt resource value: 0x7f0b02b8
			public const int SelectionName_TextView = 2131428024;
			
			// aapt resource value: 0x7f0b02b9
			public const int SelectionState_TextView = 2131428025;
			
			// aapt resource value: 0x7f0b02ba
			public const int SlidingMenuBalanceSum = 2131428026;
			
			// aapt resource value: 0x7f0b02bb
			public const int SlidingMenuClientLogin = 2131428027;
			
			// aapt resource value: 0x7f0b02bc
			public const int SlidingMenuTitleText = 2131428028;
			
			// aapt resource value: 0x7f0b02bd
			public const int SportTypeImage = 2131428029;
			
			// aapt resource value: 0x7f0b02be
			public const int SportTypeList = 2131428030;
			
			// aapt resource value: 0x7f0b02bf
			public const int SportTypeName = 2131428031;
			
			// aapt resource value: 0x7f0b02c0
			public const int Subheader = 2131428032;
			
			// aapt resource value: 0x7f0b02c1
			public const int Symbol_TextView = 2131428033;
			
			// aapt resource value: 0x7f0b02c2
			public const int TTText = 2131428034;
			
			// aapt resource value: 0x7f0b02c3
			public const int TextAmount = 2131428035;
			
			// aapt resource value: 0x7f0b02c4
			public const int TextView01 = 2131428036;
			
			// aapt resource value: 0x7f0b02c5
			public const int Time = 2131428037;
			
			// aapt resource value: 0x7f0b02c6
			public const int TimeText = 2131428038;
			
			// aapt resource value: 0x7f0b02c7
			public const int TimeTextView = 2131428039;
			
			// aapt resource value: 0x7f0b02c8
			public const int Title = 2131428040;
			
			// aapt resource value: 0x7f0b02c9
			public const int VipTag = 2131428041;
			
			// aapt resource value: 0x7f0b02ca
			public const int VipTag2 = 2131428042;
			
			// aapt resource value: 0x7f0b02cb
			public const int actionRefresh = 2131428043;
			
			// aapt resource value: 0x7f0b02cc
			public const int action_autoupdate = 2131428044;
			
			// aapt resource value: 0x7f0b02cd
			public const int action_bet_cart_t = 2131428045;
			
			// aapt resource value: 0x7f0b02ce
			public const int action_cancel = 2131428046;
			
			// aapt resource value: 0x7f0b02cf
			public const int action_cart = 2131428047;
			
			// aapt resource value: 0x7f0b02d0
			public const int action_collapse = 2131428048;
			
			// aapt resource value: 0x7f0b02d1
			public const int action_expand = 2131428049;
			
			// aapt resource value: 0x7f0b02d2
			public const int action_expand_scores = 2131428050;
			
			// aapt resource value: 0x7f0b02d3
			public const int action_filter = 2131428051;
			
			// aapt resource value: 0x7f0b02d4
			public const int action_filter_scores = 2131428052;
			
			// aapt resource value: 0x7f0b02d5
			public const int action_newmessage = 2131428053;
			
			// aapt resource value: 0x7f0b02d6
			public const int action_refresh = 2131428054;
			
			// aapt resource value: 0x7f0b02d7
			public const int action_refresh_scores = 2131428055;
			
			// aapt resource value: 0x7f0b02d8
			public const int action_select_sports_scores = 2131428056;
			
			// aapt resource value: 0x7f0b02d9
			public const int action_settings = 2131428057;
			
			// aapt resource value: 0x7f0b02da
			public const int actionbar = 2131428058;
			
			// aapt resource value: 0x7f0b02db
			public const int activity_current_bets_items__current_account_info_container = 2131428059;
			
			// aapt resource value: 0x7f0b02dc
			public const int activity_current_toto_items__bottom_header_icon = 2131428060;
			
			// aapt resource value: 0x7f0b02dd
			public const int activity_current_toto_items__btn_checkout = 2131428061;
			
			// aapt resource value: 0x7f0b02de
			public const int activity_current_toto_items__recycler_view = 2131428062;
			
			// aapt resource value: 0x7f0b02df
			public const int activity_current_toto_items__toto_bets_count_value = 2131428063;
			
			// aapt resource value: 0x7f0b02e0
			public const int activity_current_toto_items__toto_caption = 2131428064;
			
			// aapt resource value: 0x7f0b02e1
			public const int activity_current_toto_items__toto_min_bet_value = 2131428065;
			
			// aapt resource value: 0x7f0b02e2
			public const int activity_current_toto_items__toto_pool_value = 2131428066;
			
			// aapt resource value: 0x7f0b02e3
			public const int activity_current_toto_items__toto_pot_value = 2131428067;
			
			// aapt resource value: 0x7f0b02e4
			public const int activity_current_toto_items__toto_time = 2131428068;
			
			// aapt resource value: 0x7f0b02e5
			public const int addEvent = 2131428069;
			
			// aapt resource value: 0x7f0b02e6
			public const int aliveDownloadTextView = 2131428070;
			
			// aapt resource value: 0x7f0b02e7
			public const int amountText = 2131428071;
			
			// aapt resource value: 0x7f0b02e8
			public const int appExitMenuItem = 2131428072;
			
			// aapt resource value: 0x7f0b02e9
			public const int available_date_date = 2131428073;
			
			// aapt resource value: 0x7f0b02ea
			public const int available_date_numberOfPassengers = 2131428074;
			
			// aapt resource value: 0x7f0b02eb
			public const int awayTeamsListView = 2131428075;
			
			// aapt resource value: 0x7f0b02ec
			public const int bannedInfoWebView = 2131428076;
			
			// aapt resource value: 0x7f0b02ed
			public const int beginDateFilterList = 2131428077;
			
			// aapt resource value: 0x7f0b02ee
			public const int bell_background = 2131428078;
			
			// aapt resource value: 0x7f0b02ef
			public const int betTypeItemCheckBox = 2131428079;
			
			// aapt resource value: 0x7f0b02f0
			public const int betTypeItemCountTextView = 2131428080;
			
			// aapt resource value: 0x7f0b02f1
			public const int betTypeTitleTextView = 2131428081;
			
			// aapt resource value: 0x7f0b02f2
			public const int betTypesList = 2131428082;
			
			// aapt resource value: 0x7f0b02f3
			public const int betsChampionshipsList = 2131428083;
			
			// aapt resource value: 0x7f0b02f4
			public const int betsHistory_pagination = 2131428084;
			
			// aapt resource value: 0x7f0b02f5
			public const int bgImage = 2131428085;
			
			// aapt resource value: 0x7f0b02f6
			public const int bottom_pagination = 2131428086;
			
			// aapt resource value: 0x7f0b02f7
			public const int bti_coupon_info_repeat = 2131428087;
			
			// aapt resource value: 0x7f0b02f8
			public const int btnCancel = 2131428088;
			
			// aapt resource value: 0x7f0b02f9
			public const int btnDelete = 2131428089;
			
			// aapt resource value: 0x7f0b02fa
			public const int btnGo = 2131428090;
			
			// aapt resource value: 0x7f0b02fb
			public const int btnItemCheckbox = 2131428091;
			
			// aapt resource value: 0x7f0b02fc
			public const int btnLogin = 2131428092;
			
			// aapt resource value: 0x7f0b02fd
			public const int btnNextDay = 2131428093;
			
			// aapt resource value: 0x7f0b02fe
			public const int btnPrevDay = 2131428094;
			
			// aapt resource value: 0x7f0b02ff
			public const int btn_cart = 2131428095;
			
			// aapt resource value: 0x7f0b0300
			public const int btn_checkout = 2131428096;
			
			// aapt resource value: 0x7f0b0301
			public const int btn_details = 2131428097;
			
			// aapt resource value: 0x7f0b0302
			public const int btn_end = 2131428098;
			
			// aapt resource value: 0x7f0b0303
			public const int btn_refresh_register = 2131428099;
			
			// aapt resource value: 0x7f0b0304
			public const int btn_withdraw = 2131428100;
			
			// aapt resource value: 0x7f0b0305
			public const int buttonAddSlip = 2131428101;
			
			// aapt resource value: 0x7f0b0306
			public const int buttonContinue = 2131428102;
			
			// aapt resource value: 0x7f0b0307
			public const int buttonDelete = 2131428103;
			
			// aapt resource value: 0x7f0b0308
			public const int buttonOk = 2131428104;
			
			// aapt resource value: 0x7f0b0309
			public const int buttonSendToCashier = 2131428105;
			
			// aapt resource value: 0x7f0b030a
			public const int button_create_paypass = 2131428106;
			
			// aapt resource value: 0x7f0b030b
			public const int button_reset_paypass = 2131428107;
			
			// aapt resource value: 0x7f0b030c
			public const int cancelBtn = 2131428108;
			
			// aapt resource value: 0x7f0b030d
			public const int cancelButton = 2131428109;
			
			// aapt resource value: 0x7f0b030e
			public const int cartBadge = 2131428110;
			
			// aapt resource value: 0x7f0b030f
			public const int cartIcon = 2131428111;
			
			// aapt resource value: 0x7f0b0310
			public const int cartMenuItem = 2131428112;
			
			// aapt resource value: 0x7f0b0311
			public const int cart_line_caption = 2131428113;
			
			// aapt resource value: 0x7f0b0312
			public const int cart_line_counter = 2131428114;
			
			// aapt resource value: 0x7f0b0313
			public const int cart_live_caption = 2131428115;
			
			// aapt resource value: 0x7f0b0314
			public const int cart_live_counter = 2131428116;
			
			// aapt resource value: 0x7f0b0315
			public const int cbMemorySettings = 2131428117;
			
			// aapt resource value: 0x7f0b0316
			public const int cbSessionOnly = 2131428118;
			
			// aapt resource value: 0x7f0b0317
			public const int cbt_coupon_bets_count = 2131428119;
			
			// aapt resource value: 0x7f0b0318
			public const int cbt_coupon_name = 2131428120;
			
			// aapt resource value: 0x7f0b0319
			public const int cbt_distribution_event_count = 2131428121;
			
			// aapt resource value: 0x7f0b031a
			public const int cbt_prize_fund = 2131428122;
			
			// aapt resource value: 0x7f0b031b
			public const int cbt_time_and_date = 2131428123;
			
			// aapt resource value: 0x7f0b031c
			public const int champName = 2131428124;
			
			// aapt resource value: 0x7f0b031d
			public const int champOrSportMarker = 2131428125;
			
			// aapt resource value: 0x7f0b031e
			public const int championships_cart_flat = 2131428126;
			
			// aapt resource value: 0x7f0b031f
			public const int championships_collapse_all_menu_item = 2131428127;
			
			// aapt resource value: 0x7f0b0320
			public const int championships_deselect_all_menu_item = 2131428128;
			
			// aapt resource value: 0x7f0b0321
			public const int championships_refresh_menu_item = 2131428129;
			
			// aapt resource value: 0x7f0b0322
			public const int championships_select_all_menu_item = 2131428130;
			
			// aapt resource value: 0x7f0b0323
			public const int championships_uncollapse_all_menu_item = 2131428131;
			
			// aapt resource value: 0x7f0b0324
			public const int clear_cart = 2131428132;
			
			// aapt resource value: 0x7f0b0325
			public const int closeBtn = 2131428133;
			
			// aapt resource value: 0x7f0b0326
			public const int coefficientCell = 2131428134;
			
			// aapt resource value: 0x7f0b0327
			public const int coefficientHeaderCell = 2131428135;
			
			// aapt resource value: 0x7f0b0328
			public const int coefficientName = 2131428136;
			
			// aapt resource value: 0x7f0b0329
			public const int coefficientText = 2131428137;
			
			// aapt resource value: 0x7f0b032a
			public const int collapseExpandedChampsButton = 2131428138;
			
			// aapt resource value: 0x7f0b032b
			public const int collapseGroups = 2131428139;
			
			// aapt resource value: 0x7f0b032c
			public const int comission_table_row = 2131428140;
			
			// aapt resource value: 0x7f0b032d
			public const int commission_table_row_text = 2131428141;
			
			// aapt resource value: 0x7f0b032e
			public const int completed_bets_entities_list = 2131428142;
			
			// aapt resource value: 0x7f0b032f
			public const int completed_bets_toto_info = 2131428143;
			
			// aapt resource value: 0x7f0b0330
			public const int completed_coupons_button = 2131428144;
			
			// aapt resource value: 0x7f0b0331
			public const int containerName = 2131428145;
			
			// aapt resource value: 0x7f0b0332
			public const int container_login = 2131428146;
			
			// aapt resource value: 0x7f0b0333
			public const int container_logout = 2131428147;
			
			// aapt resource value: 0x7f0b0334
			public const int conteneurActivity = 2131428148;
			
			// aapt resource value: 0x7f0b0335
			public const int contentFrame = 2131428149;
			
			// aapt resource value: 0x7f0b0336
			public const int content_frame = 2131428150;
			
			// aapt resource value: 0x7f0b0337
			public const int countTextView = 2131428151;
			
			// aapt resource value: 0x7f0b0338
			public const int ctb_bet_number = 2131428152;
			
			// aapt resource value: 0x7f0b0339
			public const int ctb_bet_result_1 = 2131428153;
			
			// aapt resource value: 0x7f0b033a
			public const int ctb_bet_result_2 = 2131428154;
			
			// aapt resource value: 0x7f0b033b
			public const int ctb_bet_result_x = 2131428155;
			
			// aapt resource value: 0x7f0b033c
			public const int ctb_distribution_bets_in_row = 2131428156;
			
			// aapt resource value: 0x7f0b033d
			public const int ctb_distribution_earnings = 2131428157;
			
			// aapt resource value: 0x7f0b033e
			public const int ctb_event_common_sport = 2131428158;
			
			// aapt resource value: 0x7f0b033f
			public const int ctb_event_common_title = 2131428159;
			
			// aapt resource value: 0x7f0b0340
			public const int ctb_event_result = 2131428160;
			
			// aapt resource value: 0x7f0b0341
			public const int current_bets_list = 2131428161;
			
			// aapt resource value: 0x7f0b0342
			public const int date = 2131428162;
			
			// aapt resource value: 0x7f0b0343
			public const int deselectAllEvents = 2131428163;
			
			// aapt resource value: 0x7f0b0344
			public const int deselectType = 2131428164;
			
			// aapt resource value: 0x7f0b0345
			public const int draw_checkbox = 2131428165;
			
			// aapt resource value: 0x7f0b0346
			public const int draw_checkbox_percent = 2131428166;
			
			// aapt resource value: 0x7f0b0347
			public const int drawerLayout1 = 2131428167;
			
			// aapt resource value: 0x7f0b0348
			public const int edit_Sum = 2131428168;
			
			// aapt resource value: 0x7f0b0349
			public const int edtEmailOrPhone = 2131428169;
			
			// aapt resource value: 0x7f0b034a
			public const int edtPassword = 2131428170;
			
			// aapt resource value: 0x7f0b034b
			public const int emptyText = 2131428171;
			
			// aapt resource value: 0x7f0b034c
			public const int empty_list_button = 2131428172;
			
			// aapt resource value: 0x7f0b034d
			public const int empty_list_text = 2131428173;
			
			// aapt resource value: 0x7f0b034e
			public const int error = 2131428174;
			
			// aapt resource value: 0x7f0b034f
			public const int error_message = 2131428175;
			
			// aapt resource value: 0x7f0b0350
			public const int etExpressSum = 2131428176;
			
			// aapt resource value: 0x7f0b0351
			public const int et_single_sum = 2131428177;
			
			// aapt resource value: 0x7f0b0352
			public const int eventName = 2131428178;
			
			// aapt resource value: 0x7f0b0353
			public const int eventTitle = 2131428179;
			
			// aapt resource value: 0x7f0b0354
			public const int eventWidgetTimeTextValue = 2131428180;
			
			// aapt resource value: 0x7f0b0355
			public const int eventWidgetTitleAwayTextValue = 2131428181;
			
			// aapt resource value: 0x7f0b0356
			public const int eventWidgetTitleGameAdditionalLayout = 2131428182;
			
			// aapt resource value: 0x7f0b0357
			public const int eventWidgetTitleGameAdditionalText = 2131428183;
			
			// aapt resource value: 0x7f0b0358
			public const int eventWidgetTitleGameSubValue = 2131428184;
			
			// aapt resource value: 0x7f0b0359
			public const int eventWidgetTitleGameTimeTextValue = 2131428185;
			
			// aapt resource value: 0x7f0b035a
			public const int eventWidgetTitleHomeTextValue = 2131428186;
			
			// aapt resource value: 0x7f0b035b
			public const int eventWidgetTitleLiveTextValue = 2131428187;
			
			// aapt resource value: 0x7f0b035c
			public const int eventWidgetTitleScoreIntermediateText = 2131428188;
			
			// aapt resource value: 0x7f0b035d
			public const int eventWidgetTitleScoreOtherText = 2131428189;
			
			// aapt resource value: 0x7f0b035e
			public const int eventWidgetTitleScoreText = 2131428190;
			
			// aapt resource value: 0x7f0b035f
			public const int eventWidgetTitleScoreZeroGameText = 2131428191;
			
			// aapt resource value: 0x7f0b0360
			public const int event_date = 2131428192;
			
			// aapt resource value: 0x7f0b0361
			public const int event_name = 2131428193;
			
			// aapt resource value: 0x7f0b0362
			public const int event_number = 2131428194;
			
			// aapt resource value: 0x7f0b0363
			public const int eventsScoreResultItemAll = 2131428195;
			
			// aapt resource value: 0x7f0b0364
			public const int expandCollapsedChampsButton = 2131428196;
			
			// aapt resource value: 0x7f0b0365
			public const int expandGroups = 2131428197;
			
			// aapt resource value: 0x7f0b0366
			public const int expandableList = 2131428198;
			
			// aapt resource value: 0x7f0b0367
			public const int ff = 2131428199;
			
			// aapt resource value: 0x7f0b0368
			public const int filterBetTypesCancelButton = 2131428200;
			
			// aapt resource value: 0x7f0b0369
			public const int filterBetTypesOKButton = 2131428201;
			
			// aapt resource value: 0x7f0b036a
			public const int filterSportTypesDeselect = 2131428202;
			
			// aapt resource value: 0x7f0b036b
			public const int filterSportTypesList = 2131428203;
			
			// aapt resource value: 0x7f0b036c
			public const int filterSportTypesSelect = 2131428204;
			
			// aapt resource value: 0x7f0b036d
			public const int first_checkbox = 2131428205;
			
			// aapt resource value: 0x7f0b036e
			public const int first_checkbox_percent = 2131428206;
			
			// aapt resource value: 0x7f0b036f
			public const int floatingActionButtonNext = 2131428207;
			
			// aapt resource value: 0x7f0b0370
			public const int floatingActionButtonPrev = 2131428208;
			
			// aapt resource value: 0x7f0b0371
			public const int form_item_captcha_image = 2131428209;
			
			// aapt resource value: 0x7f0b0372
			public const int form_item_captcha_refresh = 2131428210;
			
			// aapt resource value: 0x7f0b0373
			public const int form_item_edit_text = 2131428211;
			
			// aapt resource value: 0x7f0b0374
			public const int form_item_edit_text_input_currency = 2131428212;
			
			// aapt resource value: 0x7f0b0375
			public const int form_item_edit_text_input_minimal = 2131428213;
			
			// aapt resource value: 0x7f0b0376
			public const int form_item_label = 2131428214;
			
			// aapt resource value: 0x7f0b0377
			public const int form_spinner = 2131428215;
			
			// aapt resource value: 0x7f0b0378
			public const int fragment_checkout_bottom__edit_text = 2131428216;
			
			// aapt resource value: 0x7f0b0379
			public const int generalError = 2131428217;
			
			// aapt resource value: 0x7f0b037a
			public const int goWindowButton = 2131428218;
			
			// aapt resource value: 0x7f0b037b
			public const int headerText = 2131428219;
			
			// aapt resource value: 0x7f0b037c
			public const int helpMenuItem = 2131428220;
			
			// aapt resource value: 0x7f0b037d
			public const int hint = 2131428221;
			
			// aapt resource value: 0x7f0b037e
			public const int homeScreenMenuItem = 2131428222;
			
			// aapt resource value: 0x7f0b037f
			public const int ibCart = 2131428223;
			
			// aapt resource value: 0x7f0b0380
			public const int iconImageView = 2131428224;
			
			// aapt resource value: 0x7f0b0381
			public const int idText = 2131428225;
			
			// aapt resource value: 0x7f0b0382
			public const int imageButtonOnlyExpanded = 2131428226;
			
			// aapt resource value: 0x7f0b0383
			public const int imageButtonOnlyFinished = 2131428227;
			
			// aapt resource value: 0x7f0b0384
			public const int imageCheckbox = 2131428228;
			
			// aapt resource value: 0x7f0b0385
			public const int imageIcon = 2131428229;
			
			// aapt resource value: 0x7f0b0386
			public const int imageOnlyOrdinar = 2131428230;
			
			// aapt resource value: 0x7f0b0387
			public const int imageSportOnEventScreen = 2131428231;
			
			// aapt resource value: 0x7f0b0388
			public const int imgDelete = 2131428232;
			
			// aapt resource value: 0x7f0b0389
			public const int imgNavDrawerIcon = 2131428233;
			
			// aapt resource value: 0x7f0b038a
			public const int imgSportType = 2131428234;
			
			// aapt resource value: 0x7f0b038b
			public const int imgv_refresh = 2131428235;
			
			// aapt resource value: 0x7f0b038c
			public const int infoWarning = 2131428236;
			
			// aapt resource value: 0x7f0b038d
			public const int inner_container = 2131428237;
			
			// aapt resource value: 0x7f0b038e
			public const int item_rb = 2131428238;
			
			// aapt resource value: 0x7f0b038f
			public const int ivCartIcon = 2131428239;
			
			// aapt resource value: 0x7f0b0390
			public const int iv_icon = 2131428240;
			
			// aapt resource value: 0x7f0b0391
			public const int labelCoupon = 2131428241;
			
			// aapt resource value: 0x7f0b0392
			public const int layout_cart_line = 2131428242;
			
			// aapt resource value: 0x7f0b0393
			public const int layout_cart_live = 2131428243;
			
			// aapt resource value: 0x7f0b0394
			public const int layout_content = 2131428244;
			
			// aapt resource value: 0x7f0b0395
			public const int layout_menu_line = 2131428245;
			
			// aapt resource value: 0x7f0b0396
			public const int layout_menu_line_scores = 2131428246;
			
			// aapt resource value: 0x7f0b0397
			public const int layout_menu_live = 2131428247;
			
			// aapt resource value: 0x7f0b0398
			public const int layout_menu_live_calendar = 2131428248;
			
			// aapt resource value: 0x7f0b0399
			public const int layout_menu_live_scores = 2131428249;
			
			// aapt resource value: 0x7f0b039a
			public const int layout_menu_toto = 2131428250;
			
			// aapt resource value: 0x7f0b039b
			public const int layout_network_error = 2131428251;
			
			// aapt resource value: 0x7f0b039c
			public const int lblCartCount = 2131428252;
			
			// aapt resource value: 0x7f0b039d
			public const int lblListHeader = 2131428253;
			
			// aapt resource value: 0x7f0b039e
			public const int lblListSportTypeHeader = 2131428254;
			
			// aapt resource value: 0x7f0b039f
			public const int lblWelcome = 2131428255;
			
			// aapt resource value: 0x7f0b03a0
			public const int linLayOnlyExpanded = 2131428256;
			
			// aapt resource value: 0x7f0b03a1
			public const int linLayOnlyFinished = 2131428257;
			
			// aapt resource value: 0x7f0b03a2
			public const int linear_layout_gone = 2131428258;
			
			// aapt resource value: 0x7f0b03a3
			public const int listViewCart = 2131428259;
			
			// aapt resource value: 0x7f0b03a4
			public const int listViewMenu = 2131428260;
			
			// aapt resource value: 0x7f0b03a5
			public const int livescoresSportsEventsList = 2131428261;
			
			// aapt resource value: 0x7f0b03a6
			public const int llBottomMenuContainer = 2131428262;
			
			// aapt resource value: 0x7f0b03a7
			public const int ll_checkouted_coefficient_value = 2131428263;
			
			// aapt resource value: 0x7f0b03a8
			public const int ll_checkouted_counter_group = 2131428264;
			
			// aapt resource value: 0x7f0b03a9
			public const int ll_checkouted_sum_value = 2131428265;
			
			// aapt resource value: 0x7f0b03aa
			public const int ll_language = 2131428266;
			
			// aapt resource value: 0x7f0b03ab
			public const int ll_single_sum_container = 2131428267;
			
			// aapt resource value: 0x7f0b03ac
			public const int ll_version = 2131428268;
			
			// aapt resource value: 0x7f0b03ad
			public const int loading_layout = 2131428269;
			
			// aapt resource value: 0x7f0b03ae
			public const int lvChampionships = 2131428270;
			
			// aapt resource value: 0x7f0b03af
			public const int lvLiveChooser = 2131428271;
			
			// aapt resource value: 0x7f0b03b0
			public const int lvLiveExpress = 2131428272;
			
			// aapt resource value: 0x7f0b03b1
			public const int lvOperations = 2131428273;
			
			// aapt resource value: 0x7f0b03b2
			public const int lvPager = 2131428274;
			
			// aapt resource value: 0x7f0b03b3
			public const int lvSingle = 2131428275;
			
			// aapt resource value: 0x7f0b03b4
			public const int lvSportTypes = 2131428276;
			
			// aapt resource value: 0x7f0b03b5
			public const int lv_cart_checkouted_items = 2131428277;
			
			// aapt resource value: 0x7f0b03b6
			public const int mWebView = 2131428278;
			
			// aapt resource value: 0x7f0b03b7
			public const int mainFragmentPageHolder = 2131428279;
			
			// aapt resource value: 0x7f0b03b8
			public const int menuItemCartRefresh = 2131428280;
			
			// aapt resource value: 0x7f0b03b9
			public const int menuRefresh = 2131428281;
			
			// aapt resource value: 0x7f0b03ba
			public const int menu_bets_activity_refresh = 2131428282;
			
			// aapt resource value: 0x7f0b03bb
			public const int menu_bets_activity_show_drawer = 2131428283;
			
			// aapt resource value: 0x7f0b03bc
			public const int menu_bets_activity_show_filter = 2131428284;
			
			// aapt resource value: 0x7f0b03bd
			public const int menu_counter = 2131428285;
			
			// aapt resource value: 0x7f0b03be
			public const int menu_item_caption = 2131428286;
			
			// aapt resource value: 0x7f0b03bf
			public const int menu_item_counter = 2131428287;
			
			// aapt resource value: 0x7f0b03c0
			public const int menu_item_live_label = 2131428288;
			
			// aapt resource value: 0x7f0b03c1
			public const int menu_item_submenu_toggle_button = 2131428289;
			
			// aapt resource value: 0x7f0b03c2
			public const int menu_refresh = 2131428290;
			
			// aapt resource value: 0x7f0b03c3
			public const int menu_subitem_button = 2131428291;
			
			// aapt resource value: 0x7f0b03c4
			public const int menu_subitem_caption = 2131428292;
			
			// aapt resource value: 0x7f0b03c5
			public const int menu_update = 2131428293;
			
			// aapt resource value: 0x7f0b03c6
			public const int messageContainer = 2131428294;
			
			// aapt resource value: 0x7f0b03c7
			public const int miCart = 2131428295;
			
			// aapt resource value: 0x7f0b03c8
			public const int miDeselectAll = 2131428296;
			
			// aapt resource value: 0x7f0b03c9
			public const int miRefresh = 2131428297;
			
			// aapt resource value: 0x7f0b03ca
			public const int miSelectAll = 2131428298;
			
			// aapt resource value: 0x7f0b03cb
			public const int miSelectAllItems = 2131428299;
			
			// aapt resource value: 0x7f0b03cc
			public const int mi_update_update = 2131428300;
			
			// aapt resource value: 0x7f0b03cd
			public const int mnuCollapseAll = 2131428301;
			
			// aapt resource value: 0x7f0b03ce
			public const int mnuExpandAll = 2131428302;
			
			// aapt resource value: 0x7f0b03cf
			public const int mnuFilterByDate = 2131428303;
			
			// aapt resource value: 0x7f0b03d0
			public const int monthPicker = 2131428304;
			
			// aapt resource value: 0x7f0b03d1
			public const int myRecyclerView = 2131428305;
			
			// aapt resource value: 0x7f0b03d2
			public const int name = 2131428306;
			
			// aapt resource value: 0x7f0b03d3
			public const int notificationItemDateText = 2131428307;
			
			// aapt resource value: 0x7f0b03d4
			public const int notificationItemMessageText = 2131428308;
			
			// aapt resource value: 0x7f0b03d5
			public const int notificationItemReadButton = 2131428309;
			
			// aapt resource value: 0x7f0b03d6
			public const int notificationItemTitleText = 2131428310;
			
			// aapt resource value: 0x7f0b03d7
			public const int notificationsListView = 2131428311;
			
			// aapt resource value: 0x7f0b03d8
			public const int odinarsAndTotal = 2131428312;
			
			// aapt resource value: 0x7f0b03d9
			public const int openDetails = 2131428313;
			
			// aapt resource value: 0x7f0b03da
			public const int optionAccount = 2131428314;
			
			// aapt resource value: 0x7f0b03db
			public const int order_number = 2131428315;
			
			// aapt resource value: 0x7f0b03dc
			public const int pagination = 2131428316;
			
			// aapt resource value: 0x7f0b03dd
			public const int paginationView = 2131428317;
			
			// aapt resource value: 0x7f0b03de
			public const int paypass_message = 2131428318;
			
			// aapt resource value: 0x7f0b03df
			public const int paypass_reset_info = 2131428319;
			
			// aapt resource value: 0x7f0b03e0
			public const int paypass_status = 2131428320;
			
			// aapt resource value: 0x7f0b03e1
			public const int pb_data_load = 2131428321;
			
			// aapt resource value: 0x7f0b03e2
			public const int pb_loading = 2131428322;
			
			// aapt resource value: 0x7f0b03e3
			public const int prizeDistributionTextCountSuccess = 2131428323;
			
			// aapt resource value: 0x7f0b03e4
			public const int prizeDistributionTextViewPriceMoney = 2131428324;
			
			// aapt resource value: 0x7f0b03e5
			public const int progressBarLayout = 2131428325;
			
			// aapt resource value: 0x7f0b03e6
			public const int progress_spinner = 2131428326;
			
			// aapt resource value: 0x7f0b03e7
			public const int quick_bet_bid = 2131428327;
			
			// aapt resource value: 0x7f0b03e8
			public const int quick_bet_currency_symbol = 2131428328;
			
			// aapt resource value: 0x7f0b03e9
			public const int quick_bet_enable_withdrawn_from_account = 2131428329;
			
			// aapt resource value: 0x7f0b03ea
			public const int quick_bet_info = 2131428330;
			
			// aapt resource value: 0x7f0b03eb
			public const int quick_bet_min_bet = 2131428331;
			
			// aapt resource value: 0x7f0b03ec
			public const int recycler = 2131428332;
			
			// aapt resource value: 0x7f0b03ed
			public const int refresh = 2131428333;
			
			// aapt resource value: 0x7f0b03ee
			public const int refreshButton = 2131428334;
			
			// aapt resource value: 0x7f0b03ef
			public const int refreshItem = 2131428335;
			
			// aapt resource value: 0x7f0b03f0
			public const int refreshSports = 2131428336;
			
			// aapt resource value: 0x7f0b03f1
			public const int refresh_menu_item = 2131428337;
			
			// aapt resource value: 0x7f0b03f2
			public const int registrationScrollView = 2131428338;
			
			// aapt resource value: 0x7f0b03f3
			public const int result_account_info_id = 2131428339;
			
			// aapt resource value: 0x7f0b03f4
			public const int result_account_info_id2 = 2131428340;
			
			// aapt resource value: 0x7f0b03f5
			public const int result_balance_field = 2131428341;
			
			// aapt resource value: 0x7f0b03f6
			public const int result_bonus_balance_field = 2131428342;
			
			// aapt resource value: 0x7f0b03f7
			public const int result_current_bets_field = 2131428343;
			
			// aapt resource value: 0x7f0b03f8
			public const int result_requested_field = 2131428344;
			
			// aapt resource value: 0x7f0b03f9
			public const int result_total_balance_field = 2131428345;
			
			// aapt resource value: 0x7f0b03fa
			public const int score = 2131428346;
			
			// aapt resource value: 0x7f0b03fb
			public const int scorebordBG = 2131428347;
			
			// aapt resource value: 0x7f0b03fc
			public const int scren_group_menu_item_line = 2131428348;
			
			// aapt resource value: 0x7f0b03fd
			public const int scren_group_menu_item_line_scores = 2131428349;
			
			// aapt resource value: 0x7f0b03fe
			public const int scren_group_menu_item_live = 2131428350;
			
			// aapt resource value: 0x7f0b03ff
			public const int scren_group_menu_item_live_calendar = 2131428351;
			
			// aapt resource value: 0x7f0b0400
			public const int scren_group_menu_item_live_scores = 2131428352;
			
			// aapt resource value: 0x7f0b0401
			public const int scren_group_menu_item_toto = 2131428353;
			
			// aapt resource value: 0x7f0b0402
			public const int scren_group_menu_item_toto_divider = 2131428354;
			
			// aapt resource value: 0x7f0b0403
			public const int second_checkbox = 2131428355;
			
			// aapt resource value: 0x7f0b0404
			public const int second_checkbox_percent = 2131428356;
			
			// aapt resource value: 0x7f0b0405
			public const int secondaryFragmentPageHolder = 2131428357;
			
			// aapt resource value: 0x7f0b0406
			public const int selectAllEvents = 2131428358;
			
			// aapt resource value: 0x7f0b0407
			public const int selectAllTypes = 2131428359;
			
			// aapt resource value: 0x7f0b0408
			public const int selectType = 2131428360;
			
			// aapt resource value: 0x7f0b0409
			public const int settingsMenuItem = 2131428361;
			
			// aapt resource value: 0x7f0b040a
			public const int settings_timer_menu_item = 2131428362;
			
			// aapt resource value: 0x7f0b040b
			public const int slidingMenu = 2131428363;
			
			// aapt resource value: 0x7f0b040c
			public const int sliding_btn_authorize = 2131428364;
			
			// aapt resource value: 0x7f0b040d
			public const int sliding_btn_exit = 2131428365;
			
			// aapt resource value: 0x7f0b040e
			public const int sliding_btn_payout_warning = 2131428366;
			
			// aapt resource value: 0x7f0b040f
			public const int sliding_btn_refresh = 2131428367;
			
			// aapt resource value: 0x7f0b0410
			public const int sliding_btn_register = 2131428368;
			
			// aapt resource value: 0x7f0b0411
			public const int sliding_content = 2131428369;
			
			// aapt resource value: 0x7f0b0412
			public const int sliding_live_indicator = 2131428370;
			
			// aapt resource value: 0x7f0b0413
			public const int sliding_tabs = 2131428371;
			
			// aapt resource value: 0x7f0b0414
			public const int spinner = 2131428372;
			
			// aapt resource value: 0x7f0b0415
			public const int spinnerBetSystem = 2131428373;
			
			// aapt resource value: 0x7f0b0416
			public const int spinnerLayout = 2131428374;
			
			// aapt resource value: 0x7f0b0417
			public const int sport_image = 2131428375;
			
			// aapt resource value: 0x7f0b0418
			public const int statisticsWebView = 2131428376;
			
			// aapt resource value: 0x7f0b0419
			public const int statusText = 2131428377;
			
			// aapt resource value: 0x7f0b041a
			public const int submitBtn = 2131428378;
			
			// aapt resource value: 0x7f0b041b
			public const int suggestShadow = 2131428379;
			
			// aapt resource value: 0x7f0b041c
			public const int sum_to_pay = 2131428380;
			
			// aapt resource value: 0x7f0b041d
			public const int swipe_container = 2131428381;
			
			// aapt resource value: 0x7f0b041e
			public const int take_with_coupon_button = 2131428382;
			
			// aapt resource value: 0x7f0b041f
			public const int teeeeeeeeeeeeeeest = 2131428383;
			
			// aapt resource value: 0x7f0b0420
			public const int textAdditionalScore = 2131428384;
			
			// aapt resource value: 0x7f0b0421
			public const int textCountExp = 2131428385;
			
			// aapt resource value: 0x7f0b0422
			public const int textCountFin = 2131428386;
			
			// aapt resource value: 0x7f0b0423
			public const int textEventsCount = 2131428387;
			
			// aapt resource value: 0x7f0b0424
			public const int textIntermediateScore = 2131428388;
			
			// aapt resource value: 0x7f0b0425
			public const int textScore = 2131428389;
			
			// aapt resource value: 0x7f0b0426
			public const int textSportName = 2131428390;
			
			// aapt resource value: 0x7f0b0427
			public const int textSum = 2131428391;
			
			// aapt resource value: 0x7f0b0428
			public const int textTime = 2131428392;
			
			// aapt resource value: 0x7f0b0429
			public const int textViewAdditionaInfo = 2131428393;
			
			// aapt resource value: 0x7f0b042a
			public const int textViewAway = 2131428394;
			
			// aapt resource value: 0x7f0b042b
			public const int textViewDate = 2131428395;
			
			// aapt resource value: 0x7f0b042c
			public const int textViewExtrasCount = 2131428396;
			
			// aapt resource value: 0x7f0b042d
			public const int textViewMainMenuTitle = 2131428397;
			
			// aapt resource value: 0x7f0b042e
			public const int textViewName = 2131428398;
			
			// aapt resource value: 0x7f0b042f
			public const int textViewSlidingMenuAccBalance = 2131428399;
			
			// aapt resource value: 0x7f0b0430
			public const int textViewSlidingMenuAccInfo = 2131428400;
			
			// aapt resource value: 0x7f0b0431
			public const int textViewSlidingMenuPartnerTokenResult = 2131428401;
			
			// aapt resource value: 0x7f0b0432
			public const int textViewTime = 2131428402;
			
			// aapt resource value: 0x7f0b0433
			public const int text_ChampName = 2131428403;
			
			// aapt resource value: 0x7f0b0434
			public const int text_CoefficientValue = 2131428404;
			
			// aapt resource value: 0x7f0b0435
			public const int text_MaximumBet = 2131428405;
			
			// aapt resource value: 0x7f0b0436
			public const int text_Name = 2131428406;
			
			// aapt resource value: 0x7f0b0437
			public const int text_SystemMessages = 2131428407;
			
			// aapt resource value: 0x7f0b0438
			public const int text_bettingStatus = 2131428408;
			
			// aapt resource value: 0x7f0b0439
			public const int text_counter = 2131428409;
			
			// aapt resource value: 0x7f0b043a
			public const int text_input_layout = 2131428410;
			
			// aapt resource value: 0x7f0b043b
			public const int text_selectionStatus = 2131428411;
			
			// aapt resource value: 0x7f0b043c
			public const int text_validationError = 2131428412;
			
			// aapt resource value: 0x7f0b043d
			public const int textСaption = 2131428413;
			
			// aapt resource value: 0x7f0b043e
			public const int titleNameSportGames = 2131428414;
			
			// aapt resource value: 0x7f0b043f
			public const int titleTextView = 2131428415;
			
			// aapt resource value: 0x7f0b0440
			public const int top_bar_badge_cart = 2131428416;
			
			// aapt resource value: 0x7f0b0441
			public const int top_bar_badge_count = 2131428417;
			
			// aapt resource value: 0x7f0b0442
			public const int totoTextViewCountBet = 2131428418;
			
			// aapt resource value: 0x7f0b0443
			public const int totoTextViewData = 2131428419;
			
			// aapt resource value: 0x7f0b0444
			public const int totoTextViewJackpot = 2131428420;
			
			// aapt resource value: 0x7f0b0445
			public const int totoTextViewName = 2131428421;
			
			// aapt resource value: 0x7f0b0446
			public const int toto_TabWinValue0 = 2131428422;
			
			// aapt resource value: 0x7f0b0447
			public const int toto_TabWinValue1 = 2131428423;
			
			// aapt resource value: 0x7f0b0448
			public const int toto_TabWinValue2 = 2131428424;
			
			// aapt resource value: 0x7f0b0449
			public const int toto_TabWinValue3 = 2131428425;
			
			// aapt resource value: 0x7f0b044a
			public const int toto_TabWinValue4 = 2131428426;
			
			// aapt resource value: 0x7f0b044b
			public const int toto_TabWinValue5 = 2131428427;
			
			// aapt resource value: 0x7f0b044c
			public const int toto_TabWinValue6 = 2131428428;
			
			// aapt resource value: 0x7f0b044d
			public const int toto_bets_totalsum = 2131428429;
			
			// aapt resource value: 0x7f0b044e
			public const int toto_champname = 2131428430;
			
			// aapt resource value: 0x7f0b044f
			public const int toto_descr_checked_bets = 2131428431;
			
			// aapt resource value: 0x7f0b0450
			public const int toto_descr_event = 2131428432;
			
			// aapt resource value: 0x7f0b0451
			public const int toto_descr_time = 2131428433;
			
			// aapt resource value: 0x7f0b0452
			public const int toto_event_score = 2131428434;
			
			// aapt resource value: 0x7f0b0453
			public const int toto_listview = 2131428435;
			
			// aapt resource value: 0x7f0b0454
			public const int toto_receipt_more = 2131428436;
			
			// aapt resource value: 0x7f0b0455
			public const int toto_receipt_sum = 2131428437;
			
			// aapt resource value: 0x7f0b0456
			public const int toto_types_list = 2131428438;
			
			// aapt resource value: 0x7f0b0457
			public const int toto_wins_details = 2131428439;
			
			// aapt resource value: 0x7f0b0458
			public const int tvAcceptanceMode = 2131428440;
			
			// aapt resource value: 0x7f0b0459
			public const int tvAuth_ForgotPassword = 2131428441;
			
			// aapt resource value: 0x7f0b045a
			public const int tvAuth_Registration = 2131428442;
			
			// aapt resource value: 0x7f0b045b
			public const int tvBetRangeVip = 2131428443;
			
			// aapt resource value: 0x7f0b045c
			public const int tvCartPerItemMaxBet = 2131428444;
			
			// aapt resource value: 0x7f0b045d
			public const int tvCheckoutError = 2131428445;
			
			// aapt resource value: 0x7f0b045e
			public const int tvCoef = 2131428446;
			
			// aapt resource value: 0x7f0b045f
			public const int tvCountCommonCartItems = 2131428447;
			
			// aapt resource value: 0x7f0b0460
			public const int tvEventChampionship = 2131428448;
			
			// aapt resource value: 0x7f0b0461
			public const int tvEventCommandsName = 2131428449;
			
			// aapt resource value: 0x7f0b0462
			public const int tvEventCommandsNumber1 = 2131428450;
			
			// aapt resource value: 0x7f0b0463
			public const int tvEventFinish = 2131428451;
			
			// aapt resource value: 0x7f0b0464
			public const int tvEventIntermediateResult = 2131428452;
			
			// aapt resource value: 0x7f0b0465
			public const int tvEventOutcomeCoefficient = 2131428453;
			
			// aapt resource value: 0x7f0b0466
			public const int tvEventResult = 2131428454;
			
			// aapt resource value: 0x7f0b0467
			public const int tvEvents = 2131428455;
			
			// aapt resource value: 0x7f0b0468
			public const int tvForeach = 2131428456;
			
			// aapt resource value: 0x7f0b0469
			public const int tvHintExp = 2131428457;
			
			// aapt resource value: 0x7f0b046a
			public const int tvJackPot = 2131428458;
			
			// aapt resource value: 0x7f0b046b
			public const int tvMarketName = 2131428459;
			
			// aapt resource value: 0x7f0b046c
			public const int tvMaxbet = 2131428460;
			
			// aapt resource value: 0x7f0b046d
			public const int tvMinBetSumLabel = 2131428461;
			
			// aapt resource value: 0x7f0b046e
			public const int tvRange = 2131428462;
			
			// aapt resource value: 0x7f0b046f
			public const int tvRangeError = 2131428463;
			
			// aapt resource value: 0x7f0b0470
			public const int tvSystemCoef = 2131428464;
			
			// aapt resource value: 0x7f0b0471
			public const int tvSystemVariants = 2131428465;
			
			// aapt resource value: 0x7f0b0472
			public const int tvWarning = 2131428466;
			
			// aapt resource value: 0x7f0b0473
			public const int tv_checkout_completed_status = 2131428467;
			
			// aapt resource value: 0x7f0b0474
			public const int tv_checkouted_total_coefficient = 2131428468;
			
			// aapt resource value: 0x7f0b0475
			public const int tv_checkouted_total_sum = 2131428469;
			
			// aapt resource value: 0x7f0b0476
			public const int tv_checkouted_type_sum = 2131428470;
			
			// aapt resource value: 0x7f0b0477
			public const int tv_hint = 2131428471;
			
			// aapt resource value: 0x7f0b0478
			public const int tv_hint_layout = 2131428472;
			
			// aapt resource value: 0x7f0b0479
			public const int tv_item_checkout_state = 2131428473;
			
			// aapt resource value: 0x7f0b047a
			public const int tv_item_counter_unverified = 2131428474;
			
			// aapt resource value: 0x7f0b047b
			public const int tv_item_counter_unverified_item = 2131428475;
			
			// aapt resource value: 0x7f0b047c
			public const int tv_item_counter_verified = 2131428476;
			
			// aapt resource value: 0x7f0b047d
			public const int tv_item_counter_verified_item = 2131428477;
			
			// aapt resource value: 0x7f0b047e
			public const int tv_name = 2131428478;
			
			// aapt resource value: 0x7f0b047f
			public const int tv_single_amount_title = 2131428479;
			
			// aapt resource value: 0x7f0b0480
			public const int tv_single_amount_value = 2131428480;
			
			// aapt resource value: 0x7f0b0481
			public const int tv_single_coefficient_value = 2131428481;
			
			// aapt resource value: 0x7f0b0482
			public const int tv_single_description = 2131428482;
			
			// aapt resource value: 0x7f0b0483
			public const int tv_single_error = 2131428483;
			
			// aapt resource value: 0x7f0b0484
			public const int tv_to_win = 2131428484;
			
			// aapt resource value: 0x7f0b0485
			public const int txtAdditionalTimeMinuteShort = 2131428485;
			
			// aapt resource value: 0x7f0b0486
			public const int txtEmail = 2131428486;
			
			// aapt resource value: 0x7f0b0487
			public const int txtEventAdditionalScore = 2131428487;
			
			// aapt resource value: 0x7f0b0488
			public const int txtEventComment = 2131428488;
			
			// aapt resource value: 0x7f0b0489
			public const int txtEventIntermediateScore = 2131428489;
			
			// aapt resource value: 0x7f0b048a
			public const int txtEventName = 2131428490;
			
			// aapt resource value: 0x7f0b048b
			public const int txtEventOdinarsOnly = 2131428491;
			
			// aapt resource value: 0x7f0b048c
			public const int txtEventOnlineOnly = 2131428492;
			
			// aapt resource value: 0x7f0b048d
			public const int txtEventScore = 2131428493;
			
			// aapt resource value: 0x7f0b048e
			public const int txtEventStartTime = 2131428494;
			
			// aapt resource value: 0x7f0b048f
			public const int txtEventTime = 2131428495;
			
			// aapt resource value: 0x7f0b0490
			public const int txtEventTimestamp = 2131428496;
			
			// aapt resource value: 0x7f0b0491
			public const int txtEventTitle = 2131428497;
			
			// aapt resource value: 0x7f0b0492
			public const int txtExtrasCount = 2131428498;
			
			// aapt resource value: 0x7f0b0493
			public const int txtMessage = 2131428499;
			
			// aapt resource value: 0x7f0b0494
			public const int txtName = 2131428500;
			
			// aapt resource value: 0x7f0b0495
			public const int txtPeriodScore = 2131428501;
			
			// aapt resource value: 0x7f0b0496
			public const int txtUsername = 2131428502;
			
			// aapt resource value: 0x7f0b0497
			public const int txt_act_transaction_information_result = 2131428503;
			
			// aapt resource value: 0x7f0b0498
			public const int uiClientID = 2131428504;
			
			// aapt resource value: 0x7f0b0499
			public const int uiFormTable = 2131428505;
			
			// aapt resource value: 0x7f0b049a
			public const int uiGeneralErrorID = 2131428506;
			
			// aapt resource value: 0x7f0b049b
			public const int uiLastBalance = 2131428507;
			
			// aapt resource value: 0x7f0b049c
			public const int uiPaymentSystemName = 2131428508;
			
			// aapt resource value: 0x7f0b049d
			public const int uiProceedButton = 2131428509;
			
			// aapt resource value: 0x7f0b049e
			public const int v_item_counter_separator = 2131428510;
			
			// aapt resource value: 0x7f0b049f
			public const int validation = 2131428511;
			
			// aapt resource value: 0x7f0b04a0
			public const int vg_checkouted_item_info = 2131428512;
			
			// aapt resource value: 0x7f0b04a1
			public const int view_alert_count_textview = 2131428513;
			
			// aapt resource value: 0x7f0b04a2
			public const int view_alert_light_frame = 2131428514;
			
			// aapt resource value: 0x7f0b04a3
			public const int yearPicker = 2131428515;
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f0300da
			public const int ADD_MESSAGE = 2130903258;
			
			// aapt resource value: 0x7f0300db
			public const int AccountOperations = 2130903259;
			
			// aapt resource value: 0x7f0300dc
			public const int ActionView_Cart = 2130903260;
			
			// aapt resource value: 0x7f0300dd
			public const int ActivityTest = 2130903261;
			
			// aapt resource value: 0x7f0300de
			public const int AppSlidingMenu = 2130903262;
			
			// aapt resource value: 0x7f0300df
			public const int AuthorizationFragmentLayout = 2130903263;
			
			// aapt resource value: 0x7f0300e0
			public const int Badge = 2130903264;
			
			// aapt resource value: 0x7f0300e1
			public const int BannedUserLayout = 2130903265;
			
			// aapt resource value: 0x7f0300e2
			public const int BeginDateFilter = 2130903266;
			
			// aapt resource value: 0x7f0300e3
			public const int BeginDateItem = 2130903267;
			
			// aapt resource value: 0x7f0300e4
			public const int BetFilterLayout = 2130903268;
			
			// aapt resource value: 0x7f0300e5
			public const int BetTypeListItemLayout = 2130903269;
			
			// aapt resource value: 0x7f0300e6
			public const int BetsActivity = 2130903270;
			
			// aapt resource value: 0x7f0300e7
			public const int BetsActivity_SlidingMenu = 2130903271;
			
			// aapt resource value: 0x7f0300e8
			public const int CalcualtedBets = 2130903272;
			
			// aapt resource value: 0x7f0300e9
			public const int CalcualtedBetsMenu = 2130903273;
			
			// aapt resource value: 0x7f0300ea
			public const int CalculatedBetHistoryRowItem = 2130903274;
			
			// aapt resource value: 0x7f0300eb
			public const int CartIconLayout = 2130903275;
			
			// aapt resource value: 0x7f0300ec
			public const int CartItem = 2130903276;
			
			// aapt resource value: 0x7f0300ed
			public const int CartMenuItem = 2130903277;
			
			// aapt resource value: 0x7f0300ee
			public const int ChampSportTypeRow = 2130903278;
			
			// aapt resource value: 0x7f0300ef
			public const int CoefficientCommonHeaderItem = 2130903279;
			
			// aapt resource value: 0x7f0300f0
			public const int CoefficientCommonHeaderItemBig = 2130903280;
			
			// aapt resource value: 0x7f0300f1
			public const int CoefficientItem = 2130903281;
			
			// aapt resource value: 0x7f0300f2
			public const int CommonCartMenuItem = 2130903282;
			
			// aapt resource value: 0x7f0300f3
			public const int CommonLayout = 2130903283;
			
			// aapt resource value: 0x7f0300f4
			public const int CommonWebScreen = 2130903284;
			
			// aapt resource value: 0x7f0300f5
			public const int CommonWithdrawForm_RT = 2130903285;
			
			// aapt resource value: 0x7f0300f6
			public const int Content_Championship = 2130903286;
			
			// aapt resource value: 0x7f0300f7
			public const int CurrentTotoSelect = 2130903287;
			
			// aapt resource value: 0x7f0300f8
			public const int DateSelectScreen = 2130903288;
			
			// aapt resource value: 0x7f0300f9
			public const int DrawerMoney = 2130903289;
			
			// aapt resource value: 0x7f0300fa
			public const int EventCoefficientItem = 2130903290;
			
			// aapt resource value: 0x7f0300fb
			public const int EventDataLayout = 2130903291;
			
			// aapt resource value: 0x7f0300fc
			public const int EventNoSetsContainerView = 2130903292;
			
			// aapt resource value: 0x7f0300fd
			public const int EventsListCalendar = 2130903293;
			
			// aapt resource value: 0x7f0300fe
			public const int FilterSelectFragment = 2130903294;
			
			// aapt resource value: 0x7f0300ff
			public const int FragmentForgotPassword = 2130903295;
			
			// aapt resource value: 0x7f030100
			public const int Helpdesk_Content = 2130903296;
			
			// aapt resource value: 0x7f030101
			public const int Helpdesk_OnlineMessage = 2130903297;
			
			// aapt resource value: 0x7f030102
			public const int Helpdesk_group_spinner_item = 2130903298;
			
			// aapt resource value: 0x7f030103
			public const int Helpdesk_spinner_dropdown_item = 2130903299;
			
			// aapt resource value: 0x7f030104
			public const int LanleZaEventValuesMenu = 2130903300;
			
			// aapt resource value: 0x7f030105
			public const int LanleZaEventsSlidingMenu = 2130903301;
			
			// aapt resource value: 0x7f030106
			public const int LanleZaEventsStreamFragment = 2130903302;
			
			// aapt resource value: 0x7f030107
			public const int LanleZaExpandableEventWideTableRow = 2130903303;
			
			// aapt resource value: 0x7f030108
			public const int LanleZaSportTypesScreen = 2130903304;
			
			// aapt resource value: 0x7f030109
			public const int LanleZa_Content = 2130903305;
			
			// aapt resource value: 0x7f03010a
			public const int LanleZalipActivity = 2130903306;
			
			// aapt resource value: 0x7f03010b
			public const int LayoutSlidingMenu_Portal = 2130903307;
			
			// aapt resource value: 0x7f03010c
			public const int LayoutWhithDrawer = 2130903308;
			
			// aapt resource value: 0x7f03010d
			public const int LeftMenu = 2130903309;
			
			// aapt resource value: 0x7f03010e
			public const int ListGroupWithImage = 2130903310;
			
			// aapt resource value: 0x7f03010f
			public const int ListPage = 2130903311;
			
			// aapt resource value: 0x7f030110
			public const int LiveCartCheckoutMenu = 2130903312;
			
			// aapt resource value: 0x7f030111
			public const int LiveEventsCalendarScreenLayout = 2130903313;
			
			// aapt resource value: 0x7f030112
			public const int LiveOdinars_Fragment = 2130903314;
			
			// aapt resource value: 0x7f030113
			public const int LiveScoresFragment = 2130903315;
			
			// aapt resource value: 0x7f030114
			public const int MenuItems = 2130903316;
			
			// aapt resource value: 0x7f030115
			public const int Menu_Common = 2130903317;
			
			// aapt resource value: 0x7f030116
			public const int MyCartRedIcon = 2130903318;
			
			// aapt resource value: 0x7f030117
			public const int NotificationItemForList = 2130903319;
			
			// aapt resource value: 0x7f030118
			public const int OfflineBetsChampionshipsExpandable = 2130903320;
			
			// aapt resource value: 0x7f030119
			public const int OfflineHelpdesk = 2130903321;
			
			// aapt resource value: 0x7f03011a
			public const int OfflineMessageIsSentHelpdesk = 2130903322;
			
			// aapt resource value: 0x7f03011b
			public const int OnlineMessagesHelpdeskFragmentLayout = 2130903323;
			
			// aapt resource value: 0x7f03011c
			public const int PrizeDistributionDialog = 2130903324;
			
			// aapt resource value: 0x7f03011d
			public const int PrizeDistrubutionRow_Layout = 2130903325;
			
			// aapt resource value: 0x7f03011e
			public const int RegistrationLayout = 2130903326;
			
			// aapt resource value: 0x7f03011f
			public const int ScoreLayout = 2130903327;
			
			// aapt resource value: 0x7f030120
			public const int ScoresEventsListLayout = 2130903328;
			
			// aapt resource value: 0x7f030121
			public const int ScoresFragment = 2130903329;
			
			// aapt resource value: 0x7f030122
			public const int Screen_SlidingMenu = 2130903330;
			
			// aapt resource value: 0x7f030123
			public const int SingleBetAdditionalListRowLayout = 2130903331;
			
			// aapt resource value: 0x7f030124
			public const int SingleBetListRowExpandableLayout = 2130903332;
			
			// aapt resource value: 0x7f030125
			public const int SlidingMenu = 2130903333;
			
			// aapt resource value: 0x7f030126
			public const int SlidingMenuLayout = 2130903334;
			
			// aapt resource value: 0x7f030127
			public const int SlidingMenuRightSideBar = 2130903335;
			
			// aapt resource value: 0x7f030128
			public const int SlidingMenuTest = 2130903336;
			
			// aapt resource value: 0x7f030129
			public const int SlidingPanelFragment = 2130903337;
			
			// aapt resource value: 0x7f03012a
			public const int SportEventValuesActivity = 2130903338;
			
			// aapt resource value: 0x7f03012b
			public const int SportTypeFilterLayout = 2130903339;
			
			// aapt resource value: 0x7f03012c
			public const int SportTypeRow = 2130903340;
			
			// aapt resource value: 0x7f03012d
			public const int SportTypes = 2130903341;
			
			// aapt resource value: 0x7f03012e
			public const int SportTypesExpandableListView_ChildItem = 2130903342;
			
			// aapt resource value: 0x7f03012f
			public const int SportTypesExpandableListView_GroupItem = 2130903343;
			
			// aapt resource value: 0x7f030130
			public const int SportTypesFilterFragmentLayout = 2130903344;
			
			// aapt resource value: 0x7f030131
			public const int StatisticsScreen = 2130903345;
			
			// aapt resource value: 0x7f030132
			public const int StatisticsScreenMenu = 2130903346;
			
			// aapt resource value: 0x7f030133
			public const int SubLinearLayout = 2130903347;
			
			// aapt resource value: 0x7f030134
			public const int TicketEventRowItem = 2130903348;
			
			// aapt resource value: 0x7f030135
			public const int TotoList_RowLayout = 2130903349;
			
			// aapt resource value: 0x7f030136
			public const int WithdrawRequestCreated = 2130903350;
			
			// aapt resource value: 0x7f030137
			public const int account_info_screen = 2130903351;
			
			// aapt resource value: 0x7f030138
			public const int available_date_spinner_list_item = 2130903352;
			
			// aapt resource value: 0x7f030181
			public const int bets_event_values_fragment = 2130903425;
			
			// aapt resource value: 0x7f030139
			public const int cart_checkout_completed = 2130903353;
			
			// aapt resource value: 0x7f03013a
			public const int cart_checkout_completed_left = 2130903354;
			
			// aapt resource value: 0x7f03013b
			public const int cart_express = 2130903355;
			
			// aapt resource value: 0x7f03013c
			public const int cart_layout_none_empty = 2130903356;
			
			// aapt resource value: 0x7f03013d
			public const int cart_list_item = 2130903357;
			
			// aapt resource value: 0x7f03013e
			public const int cart_live_odinar_list_item = 2130903358;
			
			// aapt resource value: 0x7f03013f
			public const int cart_single_content = 2130903359;
			
			// aapt resource value: 0x7f030140
			public const int cart_single_edit = 2130903360;
			
			// aapt resource value: 0x7f030141
			public const int cartlist_item = 2130903361;
			
			// aapt resource value: 0x7f030142
			public const int centered_spinner_text = 2130903362;
			
			// aapt resource value: 0x7f030143
			public const int checkout_expanded_selection_item_layout = 2130903363;
			
			// aapt resource value: 0x7f030144
			public const int checkouted_cart_row = 2130903364;
			
			// aapt resource value: 0x7f030145
			public const int childitem = 2130903365;
			
			// aapt resource value: 0x7f030146
			public const int common_web_fragment = 2130903366;
			
			// aapt resource value: 0x7f030147
			public const int completed_toto_list_screen = 2130903367;
			
			// aapt resource value: 0x7f030148
			public const int content_sliding_menu = 2130903368;
			
			// aapt resource value: 0x7f030149
			public const int event_child_group_header = 2130903369;
			
			// aapt resource value: 0x7f03014a
			public const int event_child_item = 2130903370;
			
			// aapt resource value: 0x7f03014b
			public const int event_statistics = 2130903371;
			
			// aapt resource value: 0x7f03014c
			public const int form_row = 2130903372;
			
			// aapt resource value: 0x7f03014d
			public const int form_row_items = 2130903373;
			
			// aapt resource value: 0x7f03014e
			public const int form_row_items_input_item_amount = 2130903374;
			
			// aapt resource value: 0x7f03014f
			public const int form_row_items_input_item_captcha = 2130903375;
			
			// aapt resource value: 0x7f030150
			public const int form_row_items_input_item_combo = 2130903376;
			
			// aapt resource value: 0x7f030151
			public const int form_row_items_input_item_number = 2130903377;
			
			// aapt resource value: 0x7f030152
			public const int form_row_items_input_item_tel = 2130903378;
			
			// aapt resource value: 0x7f030153
			public const int form_row_items_input_item_text = 2130903379;
			
			// aapt resource value: 0x7f030154
			public const int form_row_label = 2130903380;
			
			// aapt resource value: 0x7f030155
			public const int fragment_completed_bets_toto = 2130903381;
			
			// aapt resource value: 0x7f030156
			public const int fragment_date_select = 2130903382;
			
			// aapt resource value: 0x7f030157
			public const int fragment_live_cart_item = 2130903383;
			
			// aapt resource value: 0x7f030158
			public const int history_cash_operations_row = 2130903384;
			
			// aapt resource value: 0x7f030159
			public const int item_popup_main = 2130903385;
			
			// aapt resource value: 0x7f03015a
			public const int item_popup_sub = 2130903386;
			
			// aapt resource value: 0x7f03015b
			public const int item_toto_expandable_child = 2130903387;
			
			// aapt resource value: 0x7f03015c
			public const int item_toto_expandable_parent = 2130903388;
			
			// aapt resource value: 0x7f03015d
			public const int language_row = 2130903389;
			
			// aapt resource value: 0x7f03015e
			public const int lanleza_event_values_fragment_screen = 2130903390;
			
			// aapt resource value: 0x7f03015f
			public const int layout_action_refresh = 2130903391;
			
			// aapt resource value: 0x7f030160
			public const int layout_current_bets = 2130903392;
			
			// aapt resource value: 0x7f030161
			public const int limitedliveviews_sportfilter = 2130903393;
			
			// aapt resource value: 0x7f030162
			public const int live_chooser_fragment = 2130903394;
			
			// aapt resource value: 0x7f030163
			public const int livecart_express_list_item = 2130903395;
			
			// aapt resource value: 0x7f030164
			public const int livescores_eventslist_fragment = 2130903396;
			
			// aapt resource value: 0x7f030165
			public const int main = 2130903397;
			
			// aapt resource value: 0x7f030166
			public const int main_screen = 2130903398;
			
			// aapt resource value: 0x7f030167
			public const int menu_deposit_request_created = 2130903399;
			
			// aapt resource value: 0x7f030168
			public const int menu_list = 2130903400;
			
			// aapt resource value: 0x7f030169
			public const int month_year_picker = 2130903401;
			
			// aapt resource value: 0x7f03016a
			public const int notofication = 2130903402;
			
			// aapt resource value: 0x7f030180
			public const int payment_system_select = 2130903424;
			
			// aapt resource value: 0x7f03016b
			public const int quickBetBetSumView = 2130903403;
			
			// aapt resource value: 0x7f03016c
			public const int row_completed_bet_toto = 2130903404;
			
			// aapt resource value: 0x7f03016d
			public const int row_completed_bet_toto_distribution = 2130903405;
			
			// aapt resource value: 0x7f03016e
			public const int row_completed_bet_toto_event_title = 2130903406;
			
			// aapt resource value: 0x7f03016f
			public const int sc_left_menu = 2130903407;
			
			// aapt resource value: 0x7f030170
			public const int screen_bets_leftpanel_filter = 2130903408;
			
			// aapt resource value: 0x7f030171
			public const int screen_current_toto_items = 2130903409;
			
			// aapt resource value: 0x7f030172
			public const int screen_current_toto_items_rightpanel = 2130903410;
			
			// aapt resource value: 0x7f030173
			public const int slide_menu = 2130903411;
			
			// aapt resource value: 0x7f030174
			public const int slidingMenuLayout = 2130903412;
			
			// aapt resource value: 0x7f030175
			public const int sm_user_menu = 2130903413;
			
			// aapt resource value: 0x7f030176
			public const int sportBetsLayout = 2130903414;
			
			// aapt resource value: 0x7f030177
			public const int totoWonBets = 2130903415;
			
			// aapt resource value: 0x7f030178
			public const int toto_checkout_completed_screen = 2130903416;
			
			// aapt resource value: 0x7f030179
			public const int toto_wintablegroup = 2130903417;
			
			// aapt resource value: 0x7f03017a
			public const int toto_wintableitem = 2130903418;
			
			// aapt resource value: 0x7f03017b
			public const int totobetdescr = 2130903419;
			
			// aapt resource value: 0x7f03017c
			public const int view_deposit_request_created = 2130903420;
			
			// aapt resource value: 0x7f03017d
			public const int withdrawal_row = 2130903421;
			
			// aapt resource value: 0x7f03017e
			public const int xxxlayout_cart_edit_checkout_1_2 = 2130903422;
			
			// aapt resource value: 0x7f03017f
			public const int xxxlayout_sliding_menu_shared = 2130903423;
		}
		
		public partial class Menu
		{
			
			// aapt resource value: 0x7f10001d
			public const int EventValuesMenu = 2131755037;
			
			// aapt resource value: 0x7f10001e
			public const int FilterAndRefreshItems = 2131755038;
			
			// aapt resource value: 0x7f10001f
			public const int LanleZaEventsStreamMenu = 2131755039;
			
			// aapt resource value: 0x7f100020
			public const int LiveEventsCalendarMenu = 2131755040;
			
			// aapt resource value: 0x7f100021
			public const int LiveTopMenu = 2131755041;
			
			// aapt resource value: 0x7f100022
			public const int MainMenu = 2131755042;
			
			// aapt resource value: 0x7f100023
			public const int MenuCheckForUpdates = 2131755043;
			
			// aapt resource value: 0x7f100024
			public const int MenuViews_Default = 2131755044;
			
			// aapt resource value: 0x7f100025
			public const int RefreshMenu = 2131755045;
			
			// aapt resource value: 0x7f100026
			public const int RefreshableMenu = 2131755046;
			
			// aapt resource value: 0x7f100027
			public const int SportTypes = 2131755047;
			
			// aapt resource value: 0x7f100028
			public const int SportTypesFilterMenu = 2131755048;
			
			// aapt resource value: 0x7f100029
			public const int ToggleFilterMenu = 2131755049;
			
			// aapt resource value: 0x7f10002a
			public const int activity_main = 2131755050;
			
			// aapt resource value: 0x7f10003c
			public const int bets_event_values_menu = 2131755068;
			
			// aapt resource value: 0x7f10002b
			public const int cart_menu = 2131755051;
			
			// aapt resource value: 0x7f10002c
			public const int championships = 2131755052;
			
			// aapt resource value: 0x7f10002d
			public const int common_actions = 2131755053;
			
			// aapt resource value: 0x7f10002e
			public const int current_bets = 2131755054;
			
			// aapt resource value: 0x7f10002f
			public const int events_menu = 2131755055;
			
			// aapt resource value: 0x7f100030
			public const int events_refresh_menu = 2131755056;
			
			// aapt resource value: 0x7f100031
			public const int main = 2131755057;
			
			// aapt resource value: 0x7f100032
			public const int menu_bet_details_activity = 2131755058;
			
			// aapt resource value: 0x7f100033
			public const int menu_update = 2131755059;
			
			// aapt resource value: 0x7f100034
			public const int onlinemessages_menu = 2131755060;
			
			// aapt resource value: 0x7f100035
			public const int refresh = 2131755061;
			
			// aapt resource value: 0x7f100036
			public const int refresh_items = 2131755062;
			
			// aapt resource value: 0x7f100037
			public const int refresh_menu = 2131755063;
			
			// aapt resource value: 0x7f100038
			public const int refreshevents_menu = 2131755064;
			
			// aapt resource value: 0x7f100039
			public const int refreshmenu = 2131755065;
			
			// aapt resource value: 0x7f10003a
			public const int statistics_menu = 2131755066;
			
			// aapt resource value: 0x7f10003b
			public const int totto_won_bets_menu = 2131755067;
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f070241
			public const int ACTION_ACCOUNT_INFO_CHANGED = 2131165761;
			
			// aapt resource value: 0x7f070242
			public const int ACTION_BALANCE_CHANGED = 2131165762;
			
			// aapt resource value: 0x7f070243
			public const int ACTION_BRANDING_CHANGED = 2131165763;
			
			// aapt resource value: 0x7f070244
			public const int ACTION_CHECKOUT_PROGRESS = 2131165764;
			
			// aapt resource value: 0x7f070245
			public const int ACTION_CHECKUOTED_COMPLETED = 2131165765;
			
			// aapt resource value: 0x7f070246
			public const int ACTION_CHECK_ERROR = 2131165766;
			
			// aapt resource value: 0x7f070247
			public const int ACTION_GAME_LEG_CHANGED = 2131165767;
			
			// aapt resource value: 0x7f070248
			public const int ActivityHistory = 2131165768;
			
			// aapt resource value: 0x7f070249
			public const int AmountSummaryWithSymbolFormat = 2131165769;
			
			// aapt resource value: 0x7f07024a
			public const int Authorization = 2131165770;
			
			// aapt resource value: 0x7f07024b
			public const int Cancelled = 2131165771;
			
			// aapt resource value: 0x7f07024c
			public const int CartListItemsFailed = 2131165772;
			
			// aapt resource value: 0x7f07024d
			public const int CartRemoveAllQuestion = 2131165773;
			
			// aapt resource value: 0x7f07024e
			public const int ChampionshipsHintEmpty = 2131165774;
			
			// aapt resource value: 0x7f07024f
			public const int ChampionshipsHintStartedEmpty = 2131165775;
			
			// aapt resource value: 0x7f070250
			public const int CheckoutLiveInProgress = 2131165776;
			
			// aapt resource value: 0x7f070251
			public const int Close = 2131165777;
			
			// aapt resource value: 0x7f070252
			public const int CompletedTotoSelection = 2131165778;
			
			// aapt resource value: 0x7f070253
			public const int Customer_Number = 2131165779;
			
			// aapt resource value: 0x7f070254
			public const int DepositRequestCreated_Heading = 2131165780;
			
			// aapt resource value: 0x7f070255
			public const int DialogBtnOk = 2131165781;
			
			// aapt resource value: 0x7f070256
			public const int ERROR_BETTYPE_NOT_AVAILABLE = 2131165782;
			
			// aapt resource value: 0x7f070257
			public const int ERROR_BETTYPE_NOT_AVAILABLE_TITLE = 2131165783;
			
			// aapt resource value: 0x7f070258
			public const int Error = 2131165784;
			
			// aapt resource value: 0x7f070259
			public const int ErrorAccountNotConfirmed = 2131165785;
			
			// aapt resource value: 0x7f07025a
			public const int ErrorCaption = 2131165786;
			
			// aapt resource value: 0x7f07025b
			public const int ErrorFloodLogin = 2131165787;
			
			// aapt resource value: 0x7f07025c
			public const int ErrorLoadingEvents = 2131165788;
			
			// aapt resource value: 0x7f07025d
			public const int ErrorLoginFailed = 2131165789;
			
			// aapt resource value: 0x7f07025e
			public const int ErrorOccured = 2131165790;
			
			// aapt resource value: 0x7f07025f
			public const int ExpiredCoefficientsLiveMessage = 2131165791;
			
			// aapt resource value: 0x7f070260
			public const int Express = 2131165792;
			
			// aapt resource value: 0x7f070261
			public const int GAEventsListScreen = 2131165793;
			
			// aapt resource value: 0x7f070262
			public const int G_ERROR_LOADING_EVENTS = 2131165794;
			
			// aapt resource value: 0x7f070263
			public const int Helpdesk = 2131165795;
			
			// aapt resource value: 0x7f070264
			public const int InternetConnectionError = 2131165796;
			
			// aapt resource value: 0x7f070265
			public const int InvalidResult = 2131165797;
			
			// aapt resource value: 0x7f070266
			public const int LSS_NoData = 2131165798;
			
			// aapt resource value: 0x7f070267
			public const int LanleZa = 2131165799;
			
			// aapt resource value: 0x7f070268
			public const int LanleZaViewModel_OutrightsLists = 2131165800;
			
			// aapt resource value: 0x7f070269
			public const int LanleZalip = 2131165801;
			
			// aapt resource value: 0x7f07026a
			public const int Loading = 2131165802;
			
			// aapt resource value: 0x7f07026b
			public const int MessageLoadingCaption = 2131165803;
			
			// aapt resource value: 0x7f07026c
			public const int No = 2131165804;
			
			// aapt resource value: 0x7f07026d
			public const int NotActive = 2131165805;
			
			// aapt resource value: 0x7f07026e
			public const int NotAvailable = 2131165806;
			
			// aapt resource value: 0x7f07026f
			public const int Notifications_Hint = 2131165807;
			
			// aapt resource value: 0x7f070270
			public const int Notifications_Title = 2131165808;
			
			// aapt resource value: 0x7f070271
			public const int OnlyTips = 2131165809;
			
			// aapt resource value: 0x7f070272
			public const int PARAM_GO_TO_CART = 2131165810;
			
			// aapt resource value: 0x7f070273
			public const int PARAM_MODEL = 2131165811;
			
			// aapt resource value: 0x7f070274
			public const int Placed = 2131165812;
			
			// aapt resource value: 0x7f070275
			public const int Preferences = 2131165813;
			
			// aapt resource value: 0x7f070276
			public const int PromoStateShowingFormat = 2131165814;
			
			// aapt resource value: 0x7f070277
			public const int Refreshing = 2131165815;
			
			// aapt resource value: 0x7f070278
			public const int RegistrationAccepted = 2131165816;
			
			// aapt resource value: 0x7f070279
			public const int S_NO_SPORT_TYPES_AVAILABLE = 2131165817;
			
			// aapt resource value: 0x7f07027a
			public const int S_NO_SPORT_TYPES_CORRESPONDING_TO_FILTER = 2131165818;
			
			// aapt resource value: 0x7f07027b
			public const int SelectionMenu = 2131165819;
			
			// aapt resource value: 0x7f07027c
			public const int SingleBetType = 2131165820;
			
			// aapt resource value: 0x7f07027d
			public const int Statistics = 2131165821;
			
			// aapt resource value: 0x7f07027e
			public const int Suspended = 2131165822;
			
			// aapt resource value: 0x7f07027f
			public const int Systems = 2131165823;
			
			// aapt resource value: 0x7f070280
			public const int TimeFrameAllSecs = 2131165824;
			
			// aapt resource value: 0x7f070281
			public const int Vip_Customer_Number = 2131165825;
			
			// aapt resource value: 0x7f070282
			public const int Vip_Id = 2131165826;
			
			// aapt resource value: 0x7f070283
			public const int VwCouldNotGetSportTypes = 2131165827;
			
			// aapt resource value: 0x7f070284
			public const int VwNoSportTypesFound = 2131165828;
			
			// aapt resource value: 0x7f070285
			public const int WidthdrawRequestCreated_Heading = 2131165829;
			
			// aapt resource value: 0x7f070286
			public const int Yes = 2131165830;
			
			// aapt resource value: 0x7f070287
			public const int _liveEvent_bet_widget_AdditionalTime = 2131165831;
			
			// aapt resource value: 0x7f070288
			public const int _liveEvent_bet_widget_IntermediateScore = 2131165832;
			
			// aapt resource value: 0x7f070289
			public const int _liveEvent_bet_widget_bullet = 2131165833;
			
			// aapt resource value: 0x7f07028a
			public const int _liveEvent_bet_widget_gives = 2131165834;
			
			// aapt resource value: 0x7f07028b
			public const int _min = 2131165835;
			
			// aapt resource value: 0x7f07028c
			public const int _time_minutes_seconds = 2131165836;
			
			// aapt resource value: 0x7f07028d
			public const int acc_withdraw = 2131165837;
			
			// aapt resource value: 0x7f07028e
			public const int accept_change = 2131165838;
			
			// aapt resource value: 0x7f07028f
			public const int acchistory = 2131165839;
			
			// aapt resource value: 0x7f070290
			public const int accountInfoStatusUpdateError = 2131165840;
			
			// aapt resource value: 0x7f070291
			public const int account_operations_kinds_title = 2131165841;
			
			// aapt resource value: 0x7f070292
			public const int actionBarView_Withdraw = 2131165842;
			
			// aapt resource value: 0x7f070293
			public const int activity_bet_details__button__checkout = 2131165843;
			
			// aapt resource value: 0x7f070294
			public const int add_coefficient_notification_fail = 2131165844;
			
			// aapt resource value: 0x7f070295
			public const int add_coefficient_notification_max_bets_reached_all = 2131165845;
			
			// aapt resource value: 0x7f070296
			public const int add_coefficient_notification_max_bets_reached_day = 2131165846;
			
			// aapt resource value: 0x7f070297
			public const int add_coefficient_notification_sucess = 2131165847;
			
			// aapt resource value: 0x7f070298
			public const int add_coefficient_notification_verification_failed = 2131165848;
			
			// aapt resource value: 0x7f070299
			public const int add_to_coupon_progress_message = 2131165849;
			
			// aapt resource value: 0x7f07029a
			public const int alert_dialog_ok = 2131165850;
			
			// aapt resource value: 0x7f07029b
			public const int alert_quick_bet_mode = 2131165851;
			
			// aapt resource value: 0x7f07029c
			public const int alert_quick_bet_mode_disabled = 2131165852;
			
			// aapt resource value: 0x7f07029d
			public const int alert_quick_bet_mode_enabled = 2131165853;
			
			// aapt resource value: 0x7f07029e
			public const int application_download_update = 2131165854;
			
			// aapt resource value: 0x7f07029f
			public const int application_error_title = 2131165855;
			
			// aapt resource value: 0x7f0702a0
			public const int application_new_version = 2131165856;
			
			// aapt resource value: 0x7f0702a1
			public const int application_no_updates = 2131165857;
			
			// aapt resource value: 0x7f0702a2
			public const int application_required_update = 2131165858;
			
			// aapt resource value: 0x7f0702a3
			public const int application_update = 2131165859;
			
			// aapt resource value: 0x7f0702a4
			public const int application_update_error_network_communication = 2131165860;
			
			// aapt resource value: 0x7f0702a5
			public const int application_update_exit = 2131165861;
			
			// aapt resource value: 0x7f0702a6
			public const int application_upload_update = 2131165862;
			
			// aapt resource value: 0x7f0702a7
			public const int ask_clear_cart = 2131165863;
			
			// aapt resource value: 0x7f0702a8
			public const int balanceCommissionAtr = 2131165864;
			
			// aapt resource value: 0x7f0702a9
			public const int balans = 2131165865;
			
			// aapt resource value: 0x7f0702aa
			public const int betTypeOdinar = 2131165866;
			
			// aapt resource value: 0x7f0702ab
			public const int betTypeSystem = 2131165867;
			
			// aapt resource value: 0x7f0702ac
			public const int bet_accept_buttonOne = 2131165868;
			
			// aapt resource value: 0x7f0702ad
			public const int bet_dismiss_button = 2131165869;
			
			// aapt resource value: 0x7f0702ae
			public const int bet_limit_exceeded_warning = 2131165870;
			
			// aapt resource value: 0x7f0702af
			public const int bet_sum_limit_title = 2131165871;
			
			// aapt resource value: 0x7f0702b0
			public const int bet_sum_limit_vip = 2131165872;
			
			// aapt resource value: 0x7f0702b1
			public const int bets_empty_list_text = 2131165873;
			
			// aapt resource value: 0x7f0702b2
			public const int bets_failed = 2131165874;
			
			// aapt resource value: 0x7f0702b3
			public const int bets_filter_empty = 2131165875;
			
			// aapt resource value: 0x7f0702b4
			public const int betslip_status__BetsCountError = 2131165876;
			
			// aapt resource value: 0x7f0702b5
			public const int betslip_status__NotEnoughPayment = 2131165877;
			
			// aapt resource value: 0x7f0702b6
			public const int betslip_status__SelectTypesError = 2131165878;
			
			// aapt resource value: 0x7f0702b7
			public const int betslip_status__SetMinMaxSumError = 2131165879;
			
			// aapt resource value: 0x7f0702b8
			public const int betslip_status__SetSelectionsError = 2131165880;
			
			// aapt resource value: 0x7f0702b9
			public const int betslip_status__TotoAlreadyHaveThisBet = 2131165881;
			
			// aapt resource value: 0x7f0702ba
			public const int betslip_status__TotoIsFinished = 2131165882;
			
			// aapt resource value: 0x7f0702bb
			public const int betslip_status__UnknownError = 2131165883;
			
			// aapt resource value: 0x7f0702bc
			public const int bettype_express = 2131165884;
			
			// aapt resource value: 0x7f0702bd
			public const int bettype_orinary = 2131165885;
			
			// aapt resource value: 0x7f0702be
			public const int bettype_systems = 2131165886;
			
			// aapt resource value: 0x7f0702bf
			public const int button_minibet = 2131165887;
			
			// aapt resource value: 0x7f0702c0
			public const int calculated_bets_accumulator_bet_type_text = 2131165888;
			
			// aapt resource value: 0x7f0702c1
			public const int calculated_bets_bet_number_format = 2131165889;
			
			// aapt resource value: 0x7f0702c2
			public const int cancel_bet_button = 2131165890;
			
			// aapt resource value: 0x7f0702c3
			public const int cancel_qickbet = 2131165891;
			
			// aapt resource value: 0x7f0702c4
			public const int captionCancel = 2131165892;
			
			// aapt resource value: 0x7f0702c5
			public const int captionLoading = 2131165893;
			
			// aapt resource value: 0x7f0702c6
			public const int cartCheckoutErrorBettingFund = 2131165894;
			
			// aapt resource value: 0x7f0702c7
			public const int cartCheckoutErrorMaintenance = 2131165895;
			
			// aapt resource value: 0x7f0702c8
			public const int cartCheckoutErrorMinimumStake = 2131165896;
			
			// aapt resource value: 0x7f0702c9
			public const int cartCheckoutErrorRulesViolated = 2131165897;
			
			// aapt resource value: 0x7f0702ca
			public const int cartCheckoutErrorServer = 2131165898;
			
			// aapt resource value: 0x7f0702cb
			public const int cartCheckoutErrorTitle = 2131165899;
			
			// aapt resource value: 0x7f0702cc
			public const int cartCheckoutErrorValidation = 2131165900;
			
			// aapt resource value: 0x7f0702cd
			public const int cart__checkoutError = 2131165901;
			
			// aapt resource value: 0x7f0702ce
			public const int cart__closed_betting = 2131165902;
			
			// aapt resource value: 0x7f0702cf
			public const int cart__express_isnt_complete = 2131165903;
			
			// aapt resource value: 0x7f0702d0
			public const int cart__no_signal = 2131165904;
			
			// aapt resource value: 0x7f0702d1
			public const int cart__status_blocked = 2131165905;
			
			// aapt resource value: 0x7f0702d2
			public const int cart__status_closed = 2131165906;
			
			// aapt resource value: 0x7f0702d3
			public const int cart__status_confirmation_error = 2131165907;
			
			// aapt resource value: 0x7f0702d4
			public const int cart__status_diferent_bet_status = 2131165908;
			
			// aapt resource value: 0x7f0702d5
			public const int cart__status_diferent_coefficient = 2131165909;
			
			// aapt resource value: 0x7f0702d6
			public const int cart__status_unavailable = 2131165910;
			
			// aapt resource value: 0x7f0702d7
			public const int cart__waitingMessage = 2131165911;
			
			// aapt resource value: 0x7f0702d8
			public const int cart_bet_range_non_vip = 2131165912;
			
			// aapt resource value: 0x7f0702d9
			public const int cart_checkout = 2131165913;
			
			// aapt resource value: 0x7f0702da
			public const int cart_checkout_completed_coefficientchanged = 2131165914;
			
			// aapt resource value: 0x7f0702db
			public const int cart_checkout_completed_notcompleted = 2131165915;
			
			// aapt resource value: 0x7f0702dc
			public const int cart_checkout_completed_notenoughmoney = 2131165916;
			
			// aapt resource value: 0x7f0702dd
			public const int cart_checkout_completed_notloggedin = 2131165917;
			
			// aapt resource value: 0x7f0702de
			public const int cart_checkout_completed_unknown = 2131165918;
			
			// aapt resource value: 0x7f0702df
			public const int cart_line_caption = 2131165919;
			
			// aapt resource value: 0x7f0702e0
			public const int cart_live_caption = 2131165920;
			
			// aapt resource value: 0x7f0702e1
			public const int cart_must_add_items = 2131165921;
			
			// aapt resource value: 0x7f0702e2
			public const int cart_title = 2131165922;
			
			// aapt resource value: 0x7f0702e3
			public const int cart_warning_vip = 2131165923;
			
			// aapt resource value: 0x7f0702e4
			public const int checing_out = 2131165924;
			
			// aapt resource value: 0x7f0702e5
			public const int checkoutServiceCompletedMessage = 2131165925;
			
			// aapt resource value: 0x7f0702e6
			public const int checkoutServiceCompletedTitle = 2131165926;
			
			// aapt resource value: 0x7f0702e7
			public const int checkoutServiceMessageCoefficentsChanged = 2131165927;
			
			// aapt resource value: 0x7f0702e8
			public const int checkoutServiceMessageEmptyCart = 2131165928;
			
			// aapt resource value: 0x7f0702e9
			public const int checkoutServiceMessageEventsChanged = 2131165929;
			
			// aapt resource value: 0x7f0702ea
			public const int checkoutServiceMessageInsufficientFunds = 2131165930;
			
			// aapt resource value: 0x7f0702eb
			public const int checkoutServiceMessageMaximumBet = 2131165931;
			
			// aapt resource value: 0x7f0702ec
			public const int checkoutServiceMessageMinimumBet = 2131165932;
			
			// aapt resource value: 0x7f0702ed
			public const int checkoutServiceMessageNoItems = 2131165933;
			
			// aapt resource value: 0x7f0702ee
			public const int checkoutServiceMessageNotAuthorized = 2131165934;
			
			// aapt resource value: 0x7f0702ef
			public const int checkoutServiceMessageRulesViolated = 2131165935;
			
			// aapt resource value: 0x7f0702f0
			public const int checkoutServiceMessageSentByBettingFund = 2131165936;
			
			// aapt resource value: 0x7f0702f1
			public const int checkoutServiceMessageServerError = 2131165937;
			
			// aapt resource value: 0x7f0702f2
			public const int checkoutServiceMessageUnknown = 2131165938;
			
			// aapt resource value: 0x7f0702f3
			public const int checkoutServicePendingMessage = 2131165939;
			
			// aapt resource value: 0x7f0702f4
			public const int checkoutServicePendingTitle = 2131165940;
			
			// aapt resource value: 0x7f0702f5
			public const int checkout_error = 2131165941;
			
			// aapt resource value: 0x7f0702f6
			public const int checkout_error_expired = 2131165942;
			
			// aapt resource value: 0x7f0702f7
			public const int checkout_error_expired_msg = 2131165943;
			
			// aapt resource value: 0x7f0702f8
			public const int checkout_info_title = 2131165944;
			
			// aapt resource value: 0x7f0702f9
			public const int checkout_info_title_active = 2131165945;
			
			// aapt resource value: 0x7f0702fa
			public const int checkout_processing_message = 2131165946;
			
			// aapt resource value: 0x7f0702fb
			public const int checkout_processing_title = 2131165947;
			
			// aapt resource value: 0x7f0702fc
			public const int checkout_progress_message = 2131165948;
			
			// aapt resource value: 0x7f0702fd
			public const int checkout_progress_title = 2131165949;
			
			// aapt resource value: 0x7f0702fe
			public const int clearing_cart_in_progress = 2131165950;
			
			// aapt resource value: 0x7f0702ff
			public const int closed = 2131165951;
			
			// aapt resource value: 0x7f070300
			public const int closed_bets = 2131165952;
			
			// aapt resource value: 0x7f070301
			public const int cm_filter_by_date_title = 2131165953;
			
			// aapt resource value: 0x7f070302
			public const int code_is_incorrect = 2131165954;
			
			// aapt resource value: 0x7f070303
			public const int commonErrorText = 2131165955;
			
			// aapt resource value: 0x7f070304
			public const int common_common_error = 2131165956;
			
			// aapt resource value: 0x7f070305
			public const int common_day_month = 2131165957;
			
			// aapt resource value: 0x7f070306
			public const int common_hour_minute = 2131165958;
			
			// aapt resource value: 0x7f070307
			public const int completed_bets_toto_bet = 2131165959;
			
			// aapt resource value: 0x7f070308
			public const int conn_outcomesnotupdated = 2131165960;
			
			// aapt resource value: 0x7f070309
			public const int connection_error_message = 2131165961;
			
			// aapt resource value: 0x7f07030a
			public const int currency_name = 2131165962;
			
			// aapt resource value: 0x7f07030b
			public const int current_bets = 2131165963;
			
			// aapt resource value: 0x7f07030c
			public const int current_toto_items_completed_variant_error_message = 2131165964;
			
			// aapt resource value: 0x7f07030d
			public const int current_toto_items_completed_variant_error_thechical_message = 2131165965;
			
			// aapt resource value: 0x7f07030e
			public const int current_toto_items_failed_to_load = 2131165966;
			
			// aapt resource value: 0x7f07030f
			public const int dd_MM_yyyy_template = 2131165967;
			
			// aapt resource value: 0x7f070310
			public const int deleting_cart_item_in_progress = 2131165968;
			
			// aapt resource value: 0x7f070311
			public const int denied = 2131165969;
			
			// aapt resource value: 0x7f070312
			public const int dep = 2131165970;
			
			// aapt resource value: 0x7f070313
			public const int detailess = 2131165971;
			
			// aapt resource value: 0x7f070314
			public const int dialog_confirm_onlinechat_close = 2131165972;
			
			// aapt resource value: 0x7f070315
			public const int dialog_content_later = 2131165973;
			
			// aapt resource value: 0x7f070316
			public const int dialog_newmessage_message = 2131165974;
			
			// aapt resource value: 0x7f070317
			public const int dialog_newmessage_title = 2131165975;
			
			// aapt resource value: 0x7f070318
			public const int dialog_wait_text = 2131165976;
			
			// aapt resource value: 0x7f070319
			public const int drawer_close_string = 2131165977;
			
			// aapt resource value: 0x7f07031a
			public const int drawer_live_title = 2131165978;
			
			// aapt resource value: 0x7f07031b
			public const int drawer_open_string = 2131165979;
			
			// aapt resource value: 0x7f07031c
			public const int edit_betting_blocked = 2131165980;
			
			// aapt resource value: 0x7f07031d
			public const int edit_betting_error = 2131165981;
			
			// aapt resource value: 0x7f07031e
			public const int edit_betting_suspended = 2131165982;
			
			// aapt resource value: 0x7f07031f
			public const int edit_checkout_title = 2131165983;
			
			// aapt resource value: 0x7f070320
			public const int emptycart = 2131165984;
			
			// aapt resource value: 0x7f070321
			public const int err_bets_currentEmpty = 2131165985;
			
			// aapt resource value: 0x7f070322
			public const int err_bets_load = 2131165986;
			
			// aapt resource value: 0x7f070323
			public const int err_invalid_sum = 2131165987;
			
			// aapt resource value: 0x7f070324
			public const int err_invalid_val = 2131165988;
			
			// aapt resource value: 0x7f070325
			public const int err_not_vip_sum_exceeds_max = 2131165989;
			
			// aapt resource value: 0x7f070326
			public const int errorIssue = 2131165990;
			
			// aapt resource value: 0x7f070327
			public const int errorRetrieveEvents = 2131165991;
			
			// aapt resource value: 0x7f070328
			public const int error_code_prefix = 2131165992;
			
			// aapt resource value: 0x7f070329
			public const int error_critical = 2131165993;
			
			// aapt resource value: 0x7f07032a
			public const int error_internal_error = 2131165994;
			
			// aapt resource value: 0x7f07032b
			public const int error_invalid_message = 2131165995;
			
			// aapt resource value: 0x7f07032c
			public const int error_lost_connection = 2131165996;
			
			// aapt resource value: 0x7f07032d
			public const int error_no_content = 2131165997;
			
			// aapt resource value: 0x7f07032e
			public const int error_no_network_connection = 2131165998;
			
			// aapt resource value: 0x7f07032f
			public const int error_nointernet = 2131165999;
			
			// aapt resource value: 0x7f070330
			public const int error_occured = 2131166000;
			
			// aapt resource value: 0x7f070331
			public const int error_service = 2131166001;
			
			// aapt resource value: 0x7f070332
			public const int error_session_expired = 2131166002;
			
			// aapt resource value: 0x7f070333
			public const int error_sms_code_string = 2131166003;
			
			// aapt resource value: 0x7f070334
			public const int error_sum_exceeds_user_maximum = 2131166004;
			
			// aapt resource value: 0x7f070335
			public const int error_title_short = 2131166005;
			
			// aapt resource value: 0x7f070336
			public const int error_unknown = 2131166006;
			
			// aapt resource value: 0x7f070337
			public const int error_withdrawal_restricted_message = 2131166007;
			
			// aapt resource value: 0x7f070338
			public const int error_withdrawal_restricted_message2 = 2131166008;
			
			// aapt resource value: 0x7f070339
			public const int error_withdrawal_restricted_time_format = 2131166009;
			
			// aapt resource value: 0x7f07033a
			public const int error_withdrawal_restricted_title = 2131166010;
			
			// aapt resource value: 0x7f07033b
			public const int eventIsFinishedText = 2131166011;
			
			// aapt resource value: 0x7f07033c
			public const int eventIsInPreMatchText = 2131166012;
			
			// aapt resource value: 0x7f07033d
			public const int eventIsPaused = 2131166013;
			
			// aapt resource value: 0x7f0703cd
			public const int event_no_odds = 2131166157;
			
			// aapt resource value: 0x7f07033e
			public const int exitConfirm = 2131166014;
			
			// aapt resource value: 0x7f07033f
			public const int filtering_show_all_events = 2131166015;
			
			// aapt resource value: 0x7f070340
			public const int financesDeposit = 2131166016;
			
			// aapt resource value: 0x7f070341
			public const int form_amount_hint = 2131166017;
			
			// aapt resource value: 0x7f070342
			public const int form_amount_hint_generic = 2131166018;
			
			// aapt resource value: 0x7f070343
			public const int form_amount_required = 2131166019;
			
			// aapt resource value: 0x7f070344
			public const int form_comission = 2131166020;
			
			// aapt resource value: 0x7f070345
			public const int form_comission_text = 2131166021;
			
			// aapt resource value: 0x7f070346
			public const int frequently_operations_terms1 = 2131166022;
			
			// aapt resource value: 0x7f070347
			public const int ga_screen_toto_checkout_successfully = 2131166023;
			
			// aapt resource value: 0x7f070348
			public const int generic_continue = 2131166024;
			
			// aapt resource value: 0x7f070349
			public const int generic_no = 2131166025;
			
			// aapt resource value: 0x7f07034a
			public const int generic_yes = 2131166026;
			
			// aapt resource value: 0x7f07034b
			public const int go_to_checkout = 2131166027;
			
			// aapt resource value: 0x7f07034c
			public const int greater = 2131166028;
			
			// aapt resource value: 0x7f07034d
			public const int helpdesk_error_sendmessage = 2131166029;
			
			// aapt resource value: 0x7f07034e
			public const int helpdesk_historyrequest_error = 2131166030;
			
			// aapt resource value: 0x7f07034f
			public const int helpdesk_historyrequest_sent = 2131166031;
			
			// aapt resource value: 0x7f070350
			public const int helpdesk_menu_title = 2131166032;
			
			// aapt resource value: 0x7f0703cc
			public const int helpdesk_new_messages = 2131166156;
			
			// aapt resource value: 0x7f070351
			public const int hintEmpty = 2131166033;
			
			// aapt resource value: 0x7f070352
			public const int hint_something_went_wrong = 2131166034;
			
			// aapt resource value: 0x7f070353
			public const int in_left_format = 2131166035;
			
			// aapt resource value: 0x7f070354
			public const int info_no_operations_found = 2131166036;
			
			// aapt resource value: 0x7f070355
			public const int invalid_odd = 2131166037;
			
			// aapt resource value: 0x7f070356
			public const int key_upcomingbets = 2131166038;
			
			// aapt resource value: 0x7f070357
			public const int label_coupon_max_sum = 2131166039;
			
			// aapt resource value: 0x7f070358
			public const int label_coupon_min_sum = 2131166040;
			
			// aapt resource value: 0x7f070359
			public const int language = 2131166041;
			
			// aapt resource value: 0x7f07035a
			public const int lanleza = 2131166042;
			
			// aapt resource value: 0x7f07035b
			public const int less = 2131166043;
			
			// aapt resource value: 0x7f07035c
			public const int live_bet_title = 2131166044;
			
			// aapt resource value: 0x7f07035d
			public const int live_calendar = 2131166045;
			
			// aapt resource value: 0x7f07035e
			public const int live_checkout_all_fucked_up = 2131166046;
			
			// aapt resource value: 0x7f07035f
			public const int live_checkout_coef_increased = 2131166047;
			
			// aapt resource value: 0x7f070360
			public const int live_checkout_coef_lowered = 2131166048;
			
			// aapt resource value: 0x7f070361
			public const int live_checkout_event_blocked = 2131166049;
			
			// aapt resource value: 0x7f070362
			public const int live_checkout_event_finished = 2131166050;
			
			// aapt resource value: 0x7f070363
			public const int live_checkout_outcome_blocked = 2131166051;
			
			// aapt resource value: 0x7f070364
			public const int live_checkout_outcome_stopped = 2131166052;
			
			// aapt resource value: 0x7f070365
			public const int live_checkout_outcome_susp = 2131166053;
			
			// aapt resource value: 0x7f070366
			public const int live_scores = 2131166054;
			
			// aapt resource value: 0x7f070367
			public const int loadingMessage = 2131166055;
			
			// aapt resource value: 0x7f070368
			public const int login_error_title = 2131166056;
			
			// aapt resource value: 0x7f070369
			public const int maximum_bet = 2131166057;
			
			// aapt resource value: 0x7f07036a
			public const int menu = 2131166058;
			
			// aapt resource value: 0x7f07036b
			public const int menu_current_totos = 2131166059;
			
			// aapt resource value: 0x7f07036c
			public const int menu_dashboard = 2131166060;
			
			// aapt resource value: 0x7f07036d
			public const int menu_exit = 2131166061;
			
			// aapt resource value: 0x7f07036e
			public const int menu_line_section = 2131166062;
			
			// aapt resource value: 0x7f07036f
			public const int menu_live_calendar_section = 2131166063;
			
			// aapt resource value: 0x7f070370
			public const int menu_live_scores_section = 2131166064;
			
			// aapt resource value: 0x7f070371
			public const int menu_live_section = 2131166065;
			
			// aapt resource value: 0x7f070372
			public const int menu_scores_section = 2131166066;
			
			// aapt resource value: 0x7f070373
			public const int min_bet_line_exceeded = 2131166067;
			
			// aapt resource value: 0x7f070374
			public const int min_bet_sum_error = 2131166068;
			
			// aapt resource value: 0x7f070375
			public const int min_max_bet_sum_preffix = 2131166069;
			
			// aapt resource value: 0x7f070376
			public const int minutesShrt = 2131166070;
			
			// aapt resource value: 0x7f070377
			public const int month_year_picker_text = 2131166071;
			
			// aapt resource value: 0x7f070378
			public const int month_year_title = 2131166072;
			
			// aapt resource value: 0x7f070379
			public const int msg_BetErrorTitle = 2131166073;
			
			// aapt resource value: 0x7f07037a
			public const int msg_no_games_livescores = 2131166074;
			
			// aapt resource value: 0x7f07037b
			public const int msg_no_games_livescores_filter = 2131166075;
			
			// aapt resource value: 0x7f07037c
			public const int no_content = 2131166076;
			
			// aapt resource value: 0x7f07037d
			public const int no_filtered_content = 2131166077;
			
			// aapt resource value: 0x7f07037e
			public const int no_sports_for_live = 2131166078;
			
			// aapt resource value: 0x7f07037f
			public const int no_tototo_data_msg = 2131166079;
			
			// aapt resource value: 0x7f070380
			public const int not_enough_money = 2131166080;
			
			// aapt resource value: 0x7f070381
			public const int notification_banner_title = 2131166081;
			
			// aapt resource value: 0x7f070382
			public const int notifications = 2131166082;
			
			// aapt resource value: 0x7f070383
			public const int notify_button = 2131166083;
			
			// aapt resource value: 0x7f070384
			public const int oops_something_went_wrong = 2131166084;
			
			// aapt resource value: 0x7f070385
			public const int operators_errorMessage = 2131166085;
			
			// aapt resource value: 0x7f070386
			public const int order_number = 2131166086;
			
			// aapt resource value: 0x7f0703ce
			public const int payment_systems_empty = 2131166158;
			
			// aapt resource value: 0x7f070387
			public const int paypassCreation = 2131166087;
			
			// aapt resource value: 0x7f070388
			public const int paypassCreationSuccess = 2131166088;
			
			// aapt resource value: 0x7f070389
			public const int paypassRejected = 2131166089;
			
			// aapt resource value: 0x7f07038a
			public const int paypassReset = 2131166090;
			
			// aapt resource value: 0x7f07038b
			public const int paypassResettingSuccess = 2131166091;
			
			// aapt resource value: 0x7f07038c
			public const int play_button = 2131166092;
			
			// aapt resource value: 0x7f07038d
			public const int please_wait = 2131166093;
			
			// aapt resource value: 0x7f07038e
			public const int popup_outdated_app_button_ignore = 2131166094;
			
			// aapt resource value: 0x7f07038f
			public const int popup_outdated_app_button_uninstall_later = 2131166095;
			
			// aapt resource value: 0x7f070390
			public const int popup_outdated_app_button_uninstall_now = 2131166096;
			
			// aapt resource value: 0x7f070391
			public const int popup_outdated_app_message = 2131166097;
			
			// aapt resource value: 0x7f070392
			public const int popup_outdated_app_title = 2131166098;
			
			// aapt resource value: 0x7f070393
			public const int pre_match_bets = 2131166099;
			
			// aapt resource value: 0x7f070394
			public const int pre_match_scores = 2131166100;
			
			// aapt resource value: 0x7f070395
			public const int quickBetClosedMessage = 2131166101;
			
			// aapt resource value: 0x7f070396
			public const int quickBetInternalErrorMesage = 2131166102;
			
			// aapt resource value: 0x7f070397
			public const int quickBetInternalErrorTitle = 2131166103;
			
			// aapt resource value: 0x7f070398
			public const int quickBetLimitationsOverMessage = 2131166104;
			
			// aapt resource value: 0x7f070399
			public const int quickBetMaintanceMode = 2131166105;
			
			// aapt resource value: 0x7f07039a
			public const int quickBetMaximumEventsUsed = 2131166106;
			
			// aapt resource value: 0x7f07039b
			public const int quickbet_message = 2131166107;
			
			// aapt resource value: 0x7f07039c
			public const int quickbet_title = 2131166108;
			
			// aapt resource value: 0x7f07039d
			public const int quote = 2131166109;
			
			// aapt resource value: 0x7f07039e
			public const int radar_error = 2131166110;
			
			// aapt resource value: 0x7f07039f
			public const int refreshing_data_fail = 2131166111;
			
			// aapt resource value: 0x7f0703a0
			public const int resetPaypassWarning = 2131166112;
			
			// aapt resource value: 0x7f0703a1
			public const int scanner_loading_wait = 2131166113;
			
			// aapt resource value: 0x7f0703a2
			public const int scheduled = 2131166114;
			
			// aapt resource value: 0x7f0703a3
			public const int select = 2131166115;
			
			// aapt resource value: 0x7f0703a4
			public const int selections = 2131166116;
			
			// aapt resource value: 0x7f0703a5
			public const int send_error_report = 2131166117;
			
			// aapt resource value: 0x7f0703a6
			public const int sendingCommonDepositRequest = 2131166118;
			
			// aapt resource value: 0x7f0703a7
			public const int serverErrorException = 2131166119;
			
			// aapt resource value: 0x7f0703a8
			public const int settingsDefaultLanleZaAutorefreshingTimeout = 2131166120;
			
			// aapt resource value: 0x7f0703a9
			public const int settingsLanleZaAutorefreshingTimeout = 2131166121;
			
			// aapt resource value: 0x7f0703aa
			public const int sliding_menu_label_withdraw = 2131166122;
			
			// aapt resource value: 0x7f0703ab
			public const int strErrorGettingTotos = 2131166123;
			
			// aapt resource value: 0x7f0703ac
			public const int strNoSportMessageShort = 2131166124;
			
			// aapt resource value: 0x7f0703ad
			public const int sum_too_big = 2131166125;
			
			// aapt resource value: 0x7f0703ae
			public const int summary_minimum_bid = 2131166126;
			
			// aapt resource value: 0x7f0703af
			public const int suspendedMarket = 2131166127;
			
			// aapt resource value: 0x7f0703b0
			public const int this_bet_included_in_a_express_bet_with_event_samples = 2131166128;
			
			// aapt resource value: 0x7f0703b1
			public const int title_checkout = 2131166129;
			
			// aapt resource value: 0x7f0703b2
			public const int title_event = 2131166130;
			
			// aapt resource value: 0x7f0703b3
			public const int title_event_counter = 2131166131;
			
			// aapt resource value: 0x7f0703b4
			public const int toastNoData = 2131166132;
			
			// aapt resource value: 0x7f0703b5
			public const int total_pot_pool_part = 2131166133;
			
			// aapt resource value: 0x7f0703b6
			public const int toto_bets_empty_result = 2131166134;
			
			// aapt resource value: 0x7f0703b7
			public const int toto_coupon_take = 2131166135;
			
			// aapt resource value: 0x7f0703b8
			public const int toto_event_num = 2131166136;
			
			// aapt resource value: 0x7f0703b9
			public const int toto_no_results = 2131166137;
			
			// aapt resource value: 0x7f0703ba
			public const int toto_title = 2131166138;
			
			// aapt resource value: 0x7f0703bb
			public const int toto_type_1_bottom_label = 2131166139;
			
			// aapt resource value: 0x7f0703bc
			public const int toto_won_bets_title = 2131166140;
			
			// aapt resource value: 0x7f0703bd
			public const int unable_to_send_message = 2131166141;
			
			// aapt resource value: 0x7f0703be
			public const int unknown = 2131166142;
			
			// aapt resource value: 0x7f0703bf
			public const int unknown_error = 2131166143;
			
			// aapt resource value: 0x7f0703c0
			public const int ussd_pay_succed_notification = 2131166144;
			
			// aapt resource value: 0x7f0703c1
			public const int version_check_failed_message = 2131166145;
			
			// aapt resource value: 0x7f0703c2
			public const int version_check_success_message = 2131166146;
			
			// aapt resource value: 0x7f0703c3
			public const int wait = 2131166147;
			
			// aapt resource value: 0x7f0703c4
			public const int wait_please = 2131166148;
			
			// aapt resource value: 0x7f0703c5
			public const int warning = 2131166149;
			
			// aapt resource value: 0x7f0703c6
			public const int withdraw_schedule_message_prefix = 2131166150;
			
			// aapt resource value: 0x7f0703c7
			public const int withdrawal = 2131166151;
			
			// aapt resource value: 0x7f0703c8
			public const int withdrawal_item_canceled = 2131166152;
			
			// aapt resource value: 0x7f0703c9
			public const int withdrawal_item_error = 2131166153;
			
			// aapt resource value: 0x7f0703ca
			public const int withdrawal_item_ready = 2131166154;
			
			// aapt resource value: 0x7f0703cb
			public const int withdrawal_item_verify = 2131166155;
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f0d0000
			public const int AlertDialog_AppCompat = 2131558400;
			
			// aapt resource value: 0x7f0d0001
			public const int AlertDialog_AppCompat_Light = 2131558401;
			
			// aapt resource value: 0x7f0d0002
			public const int Animation_AppCompat_Dialog = 2131558402;
			
			// aapt resource value: 0x7f0d0003
			public const int Animation_AppCompat_DropDownUp = 2131558403;
			
			// aapt resource value: 0x7f0d0004
			public const int Base_AlertDialog_AppCompat = 2131558404;
			
			// aapt resource value: 0x7f0d0005
			public const int Base_AlertDialog_AppCompat_Light = 2131558405;
			
			// aapt resource value: 0x7f0d0006
			public const int Base_Animation_AppCompat_Dialog = 2131558406;
			
			// aapt resource value: 0x7f0d0007
			public const int Base_Animation_AppCompat_DropDownUp = 2131558407;
			
			// aapt resource value: 0x7f0d0008
			public const int Base_DialogWindowTitleBackground_AppCompat = 2131558408;
			
			// aapt resource value: 0x7f0d0009
			public const int Base_DialogWindowTitle_AppCompat = 2131558409;
			
			// aapt resource value: 0x7f0d000a
			public const int Base_TextAppearance_AppCompat = 2131558410;
			
			// aapt resource value: 0x7f0d000b
			public const int Base_TextAppearance_AppCompat_Body1 = 2131558411;
			
			// aapt resource value: 0x7f0d000c
			public const int Base_TextAppearance_AppCompat_Body2 = 2131558412;
			
			// aapt resource value: 0x7f0d000d
			public const int Base_TextAppearance_AppCompat_Button = 2131558413;
			
			// aapt resource value: 0x7f0d000e
			public const int Base_TextAppearance_AppCompat_Caption = 2131558414;
			
			// aapt resource value: 0x7f0d000f
			public const int Base_TextAppearance_AppCompat_Display1 = 2131558415;
			
			// aapt resource value: 0x7f0d0010
			public const int Base_TextAppearance_AppCompat_Display2 = 2131558416;
			
			// aapt resource value: 0x7f0d0011
			public const int Base_TextAppearance_AppCompat_Display3 = 2131558417;
			
			// aapt resource value: 0x7f0d0012
			public const int Base_TextAppearance_AppCompat_Display4 = 2131558418;
			
			// aapt resource value: 0x7f0d0013
			public const int Base_TextAppearance_AppCompat_Headline = 2131558419;
			
			// aapt resource value: 0x7f0d0014
			public const int Base_TextAppearance_AppCompat_Inverse = 2131558420;
			
			// aapt resource value: 0x7f0d0015
			public const int Base_TextAppearance_AppCompat_Large = 2131558421;
			
			// aapt resource value: 0x7f0d0016
			public const int Base_TextAppearance_AppCompat_Large_Inverse = 2131558422;
			
			// aapt resource value: 0x7f0d0017
			public const int Base_TextAppearance_AppCompat_Light_SearchResult_Subtitle = 2131558423;
			
			// aapt resource value: 0x7f0d0018
			public const int Base_TextAppearance_AppCompat_Light_SearchResult_Title = 2131558424;
			
			// aapt resource value: 0x7f0d0019
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131558425;
			
			// aapt resource value: 0x7f0d001a
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131558426;
			
			// aapt resource value: 0x7f0d001b
			public const int Base_TextAppearance_AppCompat_Medium = 2131558427;
			
			// aapt resource value: 0x7f0d001c
			public const int Base_TextAppearance_AppCompat_Medium_Inverse = 2131558428;
			
			// aapt resource value: 0x7f0d001d
			public const int Base_TextAppearance_AppCompat_Menu = 2131558429;
			
			// aapt resource value: 0x7f0d001e
			public const int Base_TextAppearance_AppCompat_SearchResult = 2131558430;
			
			// aapt resource value: 0x7f0d001f
			public const int Base_TextAppearance_AppCompat_SearchResult_Subtitle = 2131558431;
			
			// aapt resource value: 0x7f0d0020
			public const int Base_TextAppearance_AppCompat_SearchResult_Title = 2131558432;
			
			// aapt resource value: 0x7f0d0021
			public const int Base_TextAppearance_AppCompat_Small = 2131558433;
			
			// aapt resource value: 0x7f0d0022
			public const int Base_TextAppearance_AppCompat_Small_Inverse = 2131558434;
			
			// aapt resource value: 0x7f0d0023
			public const int Base_TextAppearance_AppCompat_Subhead = 2131558435;
			
			// aapt resource value: 0x7f0d0024
			public const int Base_TextAppearance_AppCompat_Subhead_Inverse = 2131558436;
			
			// aapt resource value: 0x7f0d0025
			public const int Base_TextAppearance_AppCompat_Title = 2131558437;
			
			// aapt resource value: 0x7f0d0026
			public const int Base_TextAppearance_AppCompat_Title_Inverse = 2131558438;
			
			// aapt resource value: 0x7f0d0027
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131558439;
			
			// aapt resource value: 0x7f0d0028
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131558440;
			
			// aapt resource value: 0x7f0d0029
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131558441;
			
			// aapt resource value: 0x7f0d002a
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title = 2131558442;
			
			// aapt resource value: 0x7f0d002b
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131558443;
			
			// aapt resource value: 0x7f0d002c
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131558444;
			
			// aapt resource value: 0x7f0d002d
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Title = 2131558445;
			
			// aapt resource value: 0x7f0d002e
			public const int Base_TextAppearance_AppCompat_Widget_Button = 2131558446;
			
			// aapt resource value: 0x7f0d002f
			public const int Base_TextAppearance_AppCompat_Widget_Button_Inverse = 2131558447;
			
			// aapt resource value: 0x7f0d0030
			public const int Base_TextAppearance_AppCompat_Widget_DropDownItem = 2131558448;
			
			// aapt resource value: 0x7f0d0031
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131558449;
			
			// aapt resource value: 0x7f0d0032
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131558450;
			
			// aapt resource value: 0x7f0d0033
			public const int Base_TextAppearance_AppCompat_Widget_Switch = 2131558451;
			
			// aapt resource value: 0x7f0d0034
			public const int Base_TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131558452;
			
			// aapt resource value: 0x7f0d0035
			public const int Base_TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131558453;
			
			// aapt resource value: 0x7f0d0036
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131558454;
			
			// aapt resource value: 0x7f0d0037
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Title = 2131558455;
			
			// aapt resource value: 0x7f0d0038
			public const int Base_ThemeOverlay_AppCompat = 2131558456;
			
			// aapt resource value: 0x7f0d0039
			public const int Base_ThemeOverlay_AppCompat_ActionBar = 2131558457;
			
			// aapt resource value: 0x7f0d003a
			public const int Base_ThemeOverlay_AppCompat_Dark = 2131558458;
			
			// aapt resource value: 0x7f0d003b
			public const int Base_ThemeOverlay_AppCompat_Dark_ActionBar = 2131558459;
			
			// aapt resource value: 0x7f0d003c
			public const int Base_ThemeOverlay_AppCompat_Light = 2131558460;
			
			// aapt resource value: 0x7f0d003d
			public const int Base_Theme_AppCompat = 2131558461;
			
			// aapt resource value: 0x7f0d003e
			public const int Base_Theme_AppCompat_CompactMenu = 2131558462;
			
			// aapt resource value: 0x7f0d003f
			public const int Base_Theme_AppCompat_Dialog = 2131558463;
			
			// aapt resource value: 0x7f0d0040
			public const int Base_Theme_AppCompat_DialogWhenLarge = 2131558464;
			
			// aapt resource value: 0x7f0d0041
			public const int Base_Theme_AppCompat_Dialog_Alert = 2131558465;
			
			// aapt resource value: 0x7f0d0042
			public const int Base_Theme_AppCompat_Dialog_FixedSize = 2131558466;
			
			// aapt resource value: 0x7f0d0043
			public const int Base_Theme_AppCompat_Dialog_MinWidth = 2131558467;
			
			// aapt resource value: 0x7f0d0044
			public const int Base_Theme_AppCompat_Light = 2131558468;
			
			// aapt resource value: 0x7f0d0045
			public const int Base_Theme_AppCompat_Light_DarkActionBar = 2131558469;
			
			// aapt resource value: 0x7f0d0046
			public const int Base_Theme_AppCompat_Light_Dialog = 2131558470;
			
			// aapt resource value: 0x7f0d0047
			public const int Base_Theme_AppCompat_Light_DialogWhenLarge = 2131558471;
			
			// aapt resource value: 0x7f0d0048
			public const int Base_Theme_AppCompat_Light_Dialog_Alert = 2131558472;
			
			// aapt resource value: 0x7f0d0049
			public const int Base_Theme_AppCompat_Light_Dialog_FixedSize = 2131558473;
			
			// aapt resource value: 0x7f0d004a
			public const int Base_Theme_AppCompat_Light_Dialog_MinWidth = 2131558474;
			
			// aapt resource value: 0x7f0d004b
			public const int Base_V11_Theme_AppCompat_Dialog = 2131558475;
			
			// aapt resource value: 0x7f0d004c
			public const int Base_V11_Theme_AppCompat_Light_Dialog = 2131558476;
			
			// aapt resource value: 0x7f0d004d
			public const int Base_V12_Widget_AppCompat_AutoCompleteTextView = 2131558477;
			
			// aapt resource value: 0x7f0d004e
			public const int Base_V12_Widget_AppCompat_EditText = 2131558478;
			
			// aapt resource value: 0x7f0d004f
			public const int Base_V21_Theme_AppCompat = 2131558479;
			
			// aapt resource value: 0x7f0d0050
			public const int Base_V21_Theme_AppCompat_Dialog = 2131558480;
			
			// aapt resource value: 0x7f0d0051
			public const int Base_V21_Theme_AppCompat_Light = 2131558481;
			
			// aapt resource value: 0x7f0d0052
			public const int Base_V21_Theme_AppCompat_Light_Dialog = 2131558482;
			
			// aapt resource value: 0x7f0d0053
			public const int Base_V7_Theme_AppCompat = 2131558483;
			
			// aapt resource value: 0x7f0d0054
			public const int Base_V7_Theme_AppCompat_Dialog = 2131558484;
			
			// aapt resource value: 0x7f0d0055
			public const int Base_V7_Theme_AppCompat_Light = 2131558485;
			
			// aapt resource value: 0x7f0d0056
			public const int Base_V7_Theme_AppCompat_Light_Dialog = 2131558486;
			
			// aapt resource value: 0x7f0d0057
			public const int Base_V7_Widget_AppCompat_AutoCompleteTextView = 2131558487;
			
			// aapt resource value: 0x7f0d0058
			public const int Base_V7_Widget_AppCompat_EditText = 2131558488;
			
			// aapt resource value: 0x7f0d0059
			public const int Base_Widget_AppCompat_ActionBar = 2131558489;
			
			// aapt resource value: 0x7f0d005a
			public const int Base_Widget_AppCompat_ActionBar_Solid = 2131558490;
			
			// aapt resource value: 0x7f0d005b
			public const int Base_Widget_AppCompat_ActionBar_TabBar = 2131558491;
			
			// aapt resource value: 0x7f0d005c
			public const int Base_Widget_AppCompat_ActionBar_TabText = 2131558492;
			
			// aapt resource value: 0x7f0d005d
			public const int Base_Widget_AppCompat_ActionBar_TabView = 2131558493;
			
			// aapt resource value: 0x7f0d005e
			public const int Base_Widget_AppCompat_ActionButton = 2131558494;
			
			// aapt resource value: 0x7f0d005f
			public const int Base_Widget_AppCompat_ActionButton_CloseMode = 2131558495;
			
			// aapt resource value: 0x7f0d0060
			public const int Base_Widget_AppCompat_ActionButton_Overflow = 2131558496;
			
			// aapt resource value: 0x7f0d0061
			public const int Base_Widget_AppCompat_ActionMode = 2131558497;
			
			// aapt resource value: 0x7f0d0062
			public const int Base_Widget_AppCompat_ActivityChooserView = 2131558498;
			
			// aapt resource value: 0x7f0d0063
			public const int Base_Widget_AppCompat_AutoCompleteTextView = 2131558499;
			
			// aapt resource value: 0x7f0d0064
			public const int Base_Widget_AppCompat_Button = 2131558500;
			
			// aapt resource value: 0x7f0d0065
			public const int Base_Widget_AppCompat_ButtonBar = 2131558501;
			
			// aapt resource value: 0x7f0d0066
			public const int Base_Widget_AppCompat_ButtonBar_AlertDialog = 2131558502;
			
			// aapt resource value: 0x7f0d0067
			public const int Base_Widget_AppCompat_Button_Borderless = 2131558503;
			
			// aapt resource value: 0x7f0d0068
			public const int Base_Widget_AppCompat_Button_Borderless_Colored = 2131558504;
			
			// aapt resource value: 0x7f0d0069
			public const int Base_Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131558505;
			
			// aapt resource value: 0x7f0d006a
			public const int Base_Widget_AppCompat_Button_Colored = 2131558506;
			
			// aapt resource value: 0x7f0d006b
			public const int Base_Widget_AppCompat_Button_Small = 2131558507;
			
			// aapt resource value: 0x7f0d006c
			public const int Base_Widget_AppCompat_CompoundButton_CheckBox = 2131558508;
			
			// aapt resource value: 0x7f0d006d
			public const int Base_Widget_AppCompat_CompoundButton_RadioButton = 2131558509;
			
			// aapt resource value: 0x7f0d006e
			public const int Base_Widget_AppCompat_CompoundButton_Switch = 2131558510;
			
			// aapt resource value: 0x7f0d006f
			public const int Base_Widget_AppCompat_DrawerArrowToggle = 2131558511;
			
			// aapt resource value: 0x7f0d0070
			public const int Base_Widget_AppCompat_DrawerArrowToggle_Common = 2131558512;
			
			// aapt resource value: 0x7f0d0071
			public const int Base_Widget_AppCompat_DropDownItem_Spinner = 2131558513;
			
			// aapt resource value: 0x7f0d0072
			public const int Base_Widget_AppCompat_EditText = 2131558514;
			
			// aapt resource value: 0x7f0d0073
			public const int Base_Widget_AppCompat_ImageButton = 2131558515;
			
			// aapt resource value: 0x7f0d0074
			public const int Base_Widget_AppCompat_Light_ActionBar = 2131558516;
			
			// aapt resource value: 0x7f0d0075
			public const int Base_Widget_AppCompat_Light_ActionBar_Solid = 2131558517;
			
			// aapt resource value: 0x7f0d0076
			public const int Base_Widget_AppCompat_Light_ActionBar_TabBar = 2131558518;
			
			// aapt resource value: 0x7f0d0077
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText = 2131558519;
			
			// aapt resource value: 0x7f0d0078
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131558520;
			
			// aapt resource value: 0x7f0d0079
			public const int Base_Widget_AppCompat_Light_ActionBar_TabView = 2131558521;
			
			// aapt resource value: 0x7f0d007a
			public const int Base_Widget_AppCompat_Light_PopupMenu = 2131558522;
			
			// aapt resource value: 0x7f0d007b
			public const int Base_Widget_AppCompat_Light_PopupMenu_Overflow = 2131558523;
			
			// aapt resource value: 0x7f0d007c
			public const int Base_Widget_AppCompat_ListPopupWindow = 2131558524;
			
			// aapt resource value: 0x7f0d007d
			public const int Base_Widget_AppCompat_ListView = 2131558525;
			
			// aapt resource value: 0x7f0d007e
			public const int Base_Widget_AppCompat_ListView_DropDown = 2131558526;
			
			// aapt resource value: 0x7f0d007f
			public const int Base_Widget_AppCompat_ListView_Menu = 2131558527;
			
			// aapt resource value: 0x7f0d0080
			public const int Base_Widget_AppCompat_PopupMenu = 2131558528;
			
			// aapt resource value: 0x7f0d0081
			public const int Base_Widget_AppCompat_PopupMenu_Overflow = 2131558529;
			
			// aapt resource value: 0x7f0d0082
			public const int Base_Widget_AppCompat_PopupWindow = 2131558530;
			
			// aapt resource value: 0x7f0d0083
			public const int Base_Widget_AppCompat_ProgressBar = 2131558531;
			
			// aapt resource value: 0x7f0d0084
			public const int Base_Widget_AppCompat_ProgressBar_Horizontal = 2131558532;
			
			// aapt resource value: 0x7f0d0085
			public const int Base_Widget_AppCompat_RatingBar = 2131558533;
			
			// aapt resource value: 0x7f0d0086
			public const int Base_Widget_AppCompat_RatingBar_Indicator = 2131558534;
			
			// aapt resource value: 0x7f0d0087
			public const int Base_Widget_AppCompat_RatingBar_Small = 2131558535;
			
			// aapt resource value: 0x7f0d0088
			public const int Base_Widget_AppCompat_SearchView = 2131558536;
			
			// aapt resource value: 0x7f0d0089
			public const int Base_Widget_AppCompat_SearchView_ActionBar = 2131558537;
			
			// aapt resource value: 0x7f0d008a
			public const int Base_Widget_AppCompat_SeekBar = 2131558538;
			
			// aapt resource value: 0x7f0d008b
			public const int Base_Widget_AppCompat_Spinner = 2131558539;
			
			// aapt resource value: 0x7f0d008c
			public const int Base_Widget_AppCompat_Spinner_Underlined = 2131558540;
			
			// aapt resource value: 0x7f0d008d
			public const int Base_Widget_AppCompat_TextView_SpinnerItem = 2131558541;
			
			// aapt resource value: 0x7f0d008e
			public const int Base_Widget_AppCompat_Toolbar = 2131558542;
			
			// aapt resource value: 0x7f0d008f
			public const int Base_Widget_AppCompat_Toolbar_Button_Navigation = 2131558543;
			
			// aapt resource value: 0x7f0d0090
			public const int CalendarCell = 2131558544;
			
			// aapt resource value: 0x7f0d0091
			public const int CalendarCell_CalendarDateCell = 2131558545;
			
			// aapt resource value: 0x7f0d0092
			public const int CalendarCell_CalendarDateDay = 2131558546;
			
			// aapt resource value: 0x7f0d0093
			public const int CalendarCell_CalendarDateItems = 2131558547;
			
			// aapt resource value: 0x7f0d0094
			public const int CalendarCell_DayHeader = 2131558548;
			
			// aapt resource value: 0x7f0d0095
			public const int CalendarTitle = 2131558549;
			
			// aapt resource value: 0x7f0d0096
			public const int Platform_AppCompat = 2131558550;
			
			// aapt resource value: 0x7f0d0097
			public const int Platform_AppCompat_Light = 2131558551;
			
			// aapt resource value: 0x7f0d0098
			public const int Platform_ThemeOverlay_AppCompat = 2131558552;
			
			// aapt resource value: 0x7f0d0099
			public const int Platform_ThemeOverlay_AppCompat_Dark = 2131558553;
			
			// aapt resource value: 0x7f0d009a
			public const int Platform_ThemeOverlay_AppCompat_Light = 2131558554;
			
			// aapt resource value: 0x7f0d009b
			public const int Platform_V11_AppCompat = 2131558555;
			
			// aapt resource value: 0x7f0d009c
			public const int Platform_V11_AppCompat_Light = 2131558556;
			
			// aapt resource value: 0x7f0d009d
			public const int Platform_V14_AppCompat = 2131558557;
			
			// aapt resource value: 0x7f0d009e
			public const int Platform_V14_AppCompat_Light = 2131558558;
			
			// aapt resource value: 0x7f0d009f
			public const int Platform_Widget_AppCompat_Spinner = 2131558559;
			
			// aapt resource value: 0x7f0d00a0
			public const int RtlOverlay_DialogWindowTitle_AppCompat = 2131558560;
			
			// aapt resource value: 0x7f0d00a1
			public const int RtlOverlay_Widget_AppCompat_ActionBar_TitleItem = 2131558561;
			
			// aapt resource value: 0x7f0d00a2
			public const int RtlOverlay_Widget_AppCompat_DialogTitle_Icon = 2131558562;
			
			// aapt resource value: 0x7f0d00a3
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem = 2131558563;
			
			// aapt resource value: 0x7f0d00a4
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_InternalGroup = 2131558564;
			
			// aapt resource value: 0x7f0d00a5
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_Text = 2131558565;
			
			// aapt resource value: 0x7f0d00a6
			public const int RtlOverlay_Widget_AppCompat_SearchView_MagIcon = 2131558566;
			
			// aapt resource value: 0x7f0d00a7
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown = 2131558567;
			
			// aapt resource value: 0x7f0d00a8
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon1 = 2131558568;
			
			// aapt resource value: 0x7f0d00a9
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon2 = 2131558569;
			
			// aapt resource value: 0x7f0d00aa
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Query = 2131558570;
			
			// aapt resource value: 0x7f0d00ab
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Text = 2131558571;
			
			// aapt resource value: 0x7f0d00ac
			public const int RtlUnderlay_Widget_AppCompat_ActionButton = 2131558572;
			
			// aapt resource value: 0x7f0d00ad
			public const int RtlUnderlay_Widget_AppCompat_ActionButton_Overflow = 2131558573;
			
			// aapt resource value: 0x7f0d00ae
			public const int TextAppearance_AppCompat = 2131558574;
			
			// aapt resource value: 0x7f0d00af
			public const int TextAppearance_AppCompat_Body1 = 2131558575;
			
			// aapt resource value: 0x7f0d00b0
			public const int TextAppearance_AppCompat_Body2 = 2131558576;
			
			// aapt resource value: 0x7f0d00b1
			public const int TextAppearance_AppCompat_Button = 2131558577;
			
			// aapt resource value: 0x7f0d00b2
			public const int TextAppearance_AppCompat_Caption = 2131558578;
			
			// aapt resource value: 0x7f0d00b3
			public const int TextAppearance_AppCompat_Display1 = 2131558579;
			
			// aapt resource value: 0x7f0d00b4
			public const int TextAppearance_AppCompat_Display2 = 2131558580;
			
			// aapt resource value: 0x7f0d00b5
			public const int TextAppearance_AppCompat_Display3 = 2131558581;
			
			// aapt resource value: 0x7f0d00b6
			public const int TextAppearance_AppCompat_Display4 = 2131558582;
			
			// aapt resource value: 0x7f0d00b7
			public const int TextAppearance_AppCompat_Headline = 2131558583;
			
			// aapt resource value: 0x7f0d00b8
			public const int TextAppearance_AppCompat_Inverse = 2131558584;
			
			// aapt resource value: 0x7f0d00b9
			public const int TextAppearance_AppCompat_Large = 2131558585;
			
			// aapt resource value: 0x7f0d00ba
			public const int TextAppearance_AppCompat_Large_Inverse = 2131558586;
			
			// aapt resource value: 0x7f0d00bb
			public const int TextAppearance_AppCompat_Light_SearchResult_Subtitle = 2131558587;
			
			// aapt resource value: 0x7f0d00bc
			public const int TextAppearance_AppCompat_Light_SearchResult_Title = 2131558588;
			
			// aapt resource value: 0x7f0d00bd
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131558589;
			
			// aapt resource value: 0x7f0d00be
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131558590;
			
			// aapt resource value: 0x7f0d00bf
			public const int TextAppearance_AppCompat_Medium = 2131558591;
			
			// aapt resource value: 0x7f0d00c0
			public const int TextAppearance_AppCompat_Medium_Inverse = 2131558592;
			
			// aapt resource value: 0x7f0d00c1
			public const int TextAppearance_AppCompat_Menu = 2131558593;
			
			// aapt resource value: 0x7f0d00c2
			public const int TextAppearance_AppCompat_SearchResult_Subtitle = 2131558594;
			
			// aapt resource value: 0x7f0d00c3
			public const int TextAppearance_AppCompat_SearchResult_Title = 2131558595;
			
			// aapt resource value: 0x7f0d00c4
			public const int TextAppearance_AppCompat_Small = 2131558596;
			
			// aapt resource value: 0x7f0d00c5
			public const int TextAppearance_AppCompat_Small_Inverse = 2131558597;
			
			// aapt resource value: 0x7f0d00c6
			public const int TextAppearance_AppCompat_Subhead = 2131558598;
			
			// aapt resource value: 0x7f0d00c7
			public const int TextAppearance_AppCompat_Subhead_Inverse = 2131558599;
			
			// aapt resource value: 0x7f0d00c8
			public const int TextAppearance_AppCompat_Title = 2131558600;
			
			// aapt resource value: 0x7f0d00c9
			public const int TextAppearance_AppCompat_Title_Inverse = 2131558601;
			
			// aapt resource value: 0x7f0d00ca
			public const int TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131558602;
			
			// aapt resource value: 0x7f0d00cb
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131558603;
			
			// aapt resource value: 0x7f0d00cc
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131558604;
			
			// aapt resource value: 0x7f0d00cd
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title = 2131558605;
			
			// aapt resource value: 0x7f0d00ce
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131558606;
			
			// aapt resource value: 0x7f0d00cf
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131558607;
			
			// aapt resource value: 0x7f0d00d0
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle_Inverse = 2131558608;
			
			// aapt resource value: 0x7f0d00d1
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title = 2131558609;
			
			// aapt resource value: 0x7f0d00d2
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title_Inverse = 2131558610;
			
			// aapt resource value: 0x7f0d00d3
			public const int TextAppearance_AppCompat_Widget_Button = 2131558611;
			
			// aapt resource value: 0x7f0d00d4
			public const int TextAppearance_AppCompat_Widget_Button_Inverse = 2131558612;
			
			// aapt resource value: 0x7f0d00d5
			public const int TextAppearance_AppCompat_Widget_DropDownItem = 2131558613;
			
			// aapt resource value: 0x7f0d00d6
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131558614;
			
			// aapt resource value: 0x7f0d00d7
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131558615;
			
			// aapt resource value: 0x7f0d00d8
			public const int TextAppearance_AppCompat_Widget_Switch = 2131558616;
			
			// aapt resource value: 0x7f0d00d9
			public const int TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131558617;
			
			// aapt resource value: 0x7f0d00da
			public const int TextAppearance_StatusBar_EventContent = 2131558618;
			
			// aapt resource value: 0x7f0d00db
			public const int TextAppearance_StatusBar_EventContent_Info = 2131558619;
			
			// aapt resource value: 0x7f0d00dc
			public const int TextAppearance_StatusBar_EventContent_Line2 = 2131558620;
			
			// aapt resource value: 0x7f0d00dd
			public const int TextAppearance_StatusBar_EventContent_Time = 2131558621;
			
			// aapt resource value: 0x7f0d00de
			public const int TextAppearance_StatusBar_EventContent_Title = 2131558622;
			
			// aapt resource value: 0x7f0d00df
			public const int TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131558623;
			
			// aapt resource value: 0x7f0d00e0
			public const int TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131558624;
			
			// aapt resource value: 0x7f0d00e1
			public const int TextAppearance_Widget_AppCompat_Toolbar_Title = 2131558625;
			
			// aapt resource value: 0x7f0d00e2
			public const int ThemeOverlay_AppCompat = 2131558626;
			
			// aapt resource value: 0x7f0d00e3
			public const int ThemeOverlay_AppCompat_ActionBar = 2131558627;
			
			// aapt resource value: 0x7f0d00e4
			public const int ThemeOverlay_AppCompat_Dark = 2131558628;
			
			// aapt resource value: 0x7f0d00e5
			public const int ThemeOverlay_AppCompat_Dark_ActionBar = 2131558629;
			
			// aapt resource value: 0x7f0d00e6
			public const int ThemeOverlay_AppCompat_Light = 2131558630;
			
			// aapt resource value: 0x7f0d00e7
			public const int Theme_AppCompat = 2131558631;
			
			// aapt resource value: 0x7f0d00e8
			public const int Theme_AppCompat_CompactMenu = 2131558632;
			
			// aapt resource value: 0x7f0d00e9
			public const int Theme_AppCompat_DayNight = 2131558633;
			
			// aapt resource value: 0x7f0d00ea
			public const int Theme_AppCompat_DayNight_DarkActionBar = 2131558634;
			
			// aapt resource value: 0x7f0d00eb
			public const int Theme_AppCompat_DayNight_Dialog = 2131558635;
			
			// aapt resource value: 0x7f0d00ec
			public const int Theme_AppCompat_DayNight_DialogWhenLarge = 2131558636;
			
			// aapt resource value: 0x7f0d00ed
			public const int Theme_AppCompat_DayNight_Dialog_Alert = 2131558637;
			
			// aapt resource value: 0x7f0d00ee
			public const int Theme_AppCompat_DayNight_Dialog_MinWidth = 2131558638;
			
			// aapt resource value: 0x7f0d00ef
			public const int Theme_AppCompat_DayNight_NoActionBar = 2131558639;
			
			// aapt resource value: 0x7f0d00f0
			public const int Theme_AppCompat_Dialog = 2131558640;
			
			// aapt resource value: 0x7f0d00f1
			public const int Theme_AppCompat_DialogWhenLarge = 2131558641;
			
			// aapt resource value: 0x7f0d00f2
			public const int Theme_AppCompat_Dialog_Alert = 2131558642;
			
			// aapt resource value: 0x7f0d00f3
			public const int Theme_AppCompat_Dialog_MinWidth = 2131558643;
			
			// aapt resource value: 0x7f0d00f4
			public const int Theme_AppCompat_Light = 2131558644;
			
			// aapt resource value: 0x7f0d00f5
			public const int Theme_AppCompat_Light_DarkActionBar = 2131558645;
			
			// aapt resource value: 0x7f0d00f6
			public const int Theme_AppCompat_Light_Dialog = 2131558646;
			
			// aapt resource value: 0x7f0d00f7
			public const int Theme_AppCompat_Light_DialogWhenLarge = 2131558647;
			
			// aapt resource value: 0x7f0d00f8
			public const int Theme_AppCompat_Light_Dialog_Alert = 2131558648;
			
			// aapt resource value: 0x7f0d00f9
			public const int Theme_AppCompat_Light_Dialog_MinWidth = 2131558649;
			
			// aapt resource value: 0x7f0d00fa
			public const int Theme_AppCompat_Light_NoActionBar = 2131558650;
			
			// aapt resource value: 0x7f0d00fb
			public const int Theme_AppCompat_NoActionBar = 2131558651;
			
			// aapt resource value: 0x7f0d00fc
			public const int Widget_AppCompat_ActionBar = 2131558652;
			
			// aapt resource value: 0x7f0d00fd
			public const int Widget_AppCompat_ActionBar_Solid = 2131558653;
			
			// aapt resource value: 0x7f0d00fe
			public const int Widget_AppCompat_ActionBar_TabBar = 2131558654;
			
			// aapt resource value: 0x7f0d00ff
			public const int Widget_AppCompat_ActionBar_TabText = 2131558655;
			
			// aapt resource value: 0x7f0d0100
			public const int Widget_AppCompat_ActionBar_TabView = 2131558656;
			
			// aapt resource value: 0x7f0d0101
			public const int Widget_AppCompat_ActionButton = 2131558657;
			
			// aapt resource value: 0x7f0d0102
			public const int Widget_AppCompat_ActionButton_CloseMode = 2131558658;
			
			// aapt resource value: 0x7f0d0103
			public const int Widget_AppCompat_ActionButton_Overflow = 2131558659;
			
			// aapt resource value: 0x7f0d0104
			public const int Widget_AppCompat_ActionMode = 2131558660;
			
			// aapt resource value: 0x7f0d0105
			public const int Widget_AppCompat_ActivityChooserView = 2131558661;
			
			// aapt resource value: 0x7f0d0106
			public const int Widget_AppCompat_AutoCompleteTextView = 2131558662;
			
			// aapt resource value: 0x7f0d0107
			public const int Widget_AppCompat_Button = 2131558663;
			
			// aapt resource value: 0x7f0d0108
			public const int Widget_AppCompat_ButtonBar = 2131558664;
			
			// aapt resource value: 0x7f0d0109
			public const int Widget_AppCompat_ButtonBar_AlertDialog = 2131558665;
			
			// aapt resource value: 0x7f0d010a
			public const int Widget_AppCompat_Button_Borderless = 2131558666;
			
			// aapt resource value: 0x7f0d010b
			public const int Widget_AppCompat_Button_Borderless_Colored = 2131558667;
			
			// aapt resource value: 0x7f0d010c
			public const int Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131558668;
			
			// aapt resource value: 0x7f0d010d
			public const int Widget_AppCompat_Button_Colored = 2131558669;
			
			// aapt resource value: 0x7f0d010e
			public const int Widget_AppCompat_Button_Small = 2131558670;
			
			// aapt resource value: 0x7f0d010f
			public const int Widget_AppCompat_CompoundButton_CheckBox = 2131558671;
			
			// aapt resource value: 0x7f0d0110
			public const int Widget_AppCompat_CompoundButton_RadioButton = 2131558672;
			
			// aapt resource value: 0x7f0d0111
			public const int Widget_AppCompat_CompoundButton_Switch = 2131558673;
			
			// aapt resource value: 0x7f0d0112
			public const int Widget_AppCompat_DrawerArrowToggle = 2131558674;
			
			// aapt resource value: 0x7f0d0113
			public const int Widget_AppCompat_DropDownItem_Spinner = 2131558675;
			
			// aapt resource value: 0x7f0d0114
			public const int Widget_AppCompat_EditText = 2131558676;
			
			// aapt resource value: 0x7f0d0115
			public const int Widget_AppCompat_ImageButton = 2131558677;
			
			// aapt resource value: 0x7f0d0116
			public const int Widget_AppCompat_Light_ActionBar = 2131558678;
			
			// aapt resource value: 0x7f0d0117
			public const int Widget_AppCompat_Light_ActionBar_Solid = 2131558679;
			
			// aapt resource value: 0x7f0d0118
			public const int Widget_AppCompat_Light_ActionBar_Solid_Inverse = 2131558680;
			
			// aapt resource value: 0x7f0d0119
			public const int Widget_AppCompat_Light_ActionBar_TabBar = 2131558681;
			
			// aapt resource value: 0x7f0d011a
			public const int Widget_AppCompat_Light_ActionBar_TabBar_Inverse = 2131558682;
			
			// aapt resource value: 0x7f0d011b
			public const int Widget_AppCompat_Light_ActionBar_TabText = 2131558683;
			
			// aapt resource value: 0x7f0d011c
			public const int Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131558684;
			
			// aapt resource value: 0x7f0d011d
			public const int Widget_AppCompat_Light_ActionBar_TabView = 2131558685;
			
			// aapt resource value: 0x7f0d011e
			public const int Widget_AppCompat_Light_ActionBar_TabView_Inverse = 2131558686;
			
			// aapt resource value: 0x7f0d011f
			public const int Widget_AppCompat_Light_ActionButton = 2131558687;
			
			// aapt resource value: 0x7f0d0120
			public const int Widget_AppCompat_Light_ActionButton_CloseMode = 2131558688;
			
			// aapt resource value: 0x7f0d0121
			public const int Widget_AppCompat_Light_ActionButton_Overflow = 2131558689;
			
			// aapt resource value: 0x7f0d0122
			public const int Widget_AppCompat_Light_ActionMode_Inverse = 2131558690;
			
			// aapt resource value: 0x7f0d0123
			public const int Widget_AppCompat_Light_ActivityChooserView = 2131558691;
			
			// aapt resource value: 0x7f0d0124
			public const int Widget_AppCompat_Light_AutoCompleteTextView = 2131558692;
			
			// aapt resource value: 0x7f0d0125
			public const int Widget_AppCompat_Light_DropDownItem_Spinner = 2131558693;
			
			// aapt resource value: 0x7f0d0126
			public const int Widget_AppCompat_Light_ListPopupWindow = 2131558694;
			
			// aapt resource value: 0x7f0d0127
			public const int Widget_AppCompat_Light_ListView_DropDown = 2131558695;
			
			// aapt resource value: 0x7f0d0128
			public const int Widget_AppCompat_Light_PopupMenu = 2131558696;
			
			// aapt resource value: 0x7f0d0129
			public const int Widget_AppCompat_Light_PopupMenu_Overflow = 2131558697;
			
			// aapt resource value: 0x7f0d012a
			public const int Widget_AppCompat_Light_SearchView = 2131558698;
			
			// aapt resource value: 0x7f0d012b
			public const int Widget_AppCompat_Light_Spinner_DropDown_ActionBar = 2131558699;
			
			// aapt resource value: 0x7f0d012c
			public const int Widget_AppCompat_ListPopupWindow = 2131558700;
			
			// aapt resource value: 0x7f0d012d
			public const int Widget_AppCompat_ListView = 2131558701;
			
			// aapt resource value: 0x7f0d012e
			public const int Widget_AppCompat_ListView_DropDown = 2131558702;
			
			// aapt resource value: 0x7f0d012f
			public const int Widget_AppCompat_ListView_Menu = 2131558703;
			
			// aapt resource value: 0x7f0d0130
			public const int Widget_AppCompat_PopupMenu = 2131558704;
			
			// aapt resource value: 0x7f0d0131
			public const int Widget_AppCompat_PopupMenu_Overflow = 2131558705;
			
			// aapt resource value: 0x7f0d0132
			public const int Widget_AppCompat_PopupWindow = 2131558706;
			
			// aapt resource value: 0x7f0d0133
			public const int Widget_AppCompat_ProgressBar = 2131558707;
			
			// aapt resource value: 0x7f0d0134
			public const int Widget_AppCompat_ProgressBar_Horizontal = 2131558708;
			
			// aapt resource value: 0x7f0d0135
			public const int Widget_AppCompat_RatingBar = 2131558709;
			
			// aapt resource value: 0x7f0d0136
			public const int Widget_AppCompat_RatingBar_Indicator = 2131558710;
			
			// aapt resource value: 0x7f0d0137
			public const int Widget_AppCompat_RatingBar_Small = 2131558711;
			
			// aapt resource value: 0x7f0d0138
			public const int Widget_AppCompat_SearchView = 2131558712;
			
			// aapt resource value: 0x7f0d0139
			public const int Widget_AppCompat_SearchView_ActionBar = 2131558713;
			
			// aapt resource value: 0x7f0d013a
			public const int Widget_AppCompat_SeekBar = 2131558714;
			
			// aapt resource value: 0x7f0d013b
			public const int Widget_AppCompat_Spinner = 2131558715;
			
			// aapt resource value: 0x7f0d013c
			public const int Widget_AppCompat_Spinner_DropDown = 2131558716;
			
			// aapt resource value: 0x7f0d013d
			public const int Widget_AppCompat_Spinner_DropDown_ActionBar = 2131558717;
			
			// aapt resource value: 0x7f0d013e
			public const int Widget_AppCompat_Spinner_Underlined = 2131558718;
			
			// aapt resource value: 0x7f0d013f
			public const int Widget_AppCompat_TextView_SpinnerItem = 2131558719;
			
			// aapt resource value: 0x7f0d0140
			public const int Widget_AppCompat_Toolbar = 2131558720;
			
			// aapt resource value: 0x7f0d0141
			public const int Widget_AppCompat_Toolbar_Button_Navigation = 2131558721;
			
			// aapt resource value: 0x7f0d0142
			public const int textStyleBlackBoldSuperSmall = 2131558722;
			
			// aapt resource value: 0x7f0d0143
			public const int textStyleRedBoldSuperSmall = 2131558723;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public partial class Styleable
		{
			
			// Framework (android:) attributes have no id in the app's space; their slots hold 0.
			
			public static int[] ActionBar = new int[] {
					global::GUIAndroid.Resource.Attribute.background, global::GUIAndroid.Resource.Attribute.backgroundSplit, global::GUIAndroid.Resource.Attribute.backgroundStacked, global::GUIAndroid.Resource.Attribute.contentInsetEnd, global::GUIAndroid.Resource.Attribute.contentInsetLeft, global::GUIAndroid.Resource.Attribute.contentInsetRight, global::GUIAndroid.Resource.Attribute.contentInsetStart, global::GUIAndroid.Resource.Attribute.customNavigationLayout, global::GUIAndroid.Resource.Attribute.displayOptions, global::GUIAndroid.Resource.Attribute.divider, global::GUIAndroid.Resource.Attribute.elevation, global::GUIAndroid.Resource.Attribute.height, global::GUIAndroid.Resource.Attribute.hideOnContentScroll, global::GUIAndroid.Resource.Attribute.homeAsUpIndicator, global::GUIAndroid.Resource.Attribute.homeLayout, global::GUIAndroid.Resource.Attribute.icon, global::GUIAndroid.Resource.Attribute.indeterminateProgressStyle, global::GUIAndroid.Resource.Attribute.itemPadding, global::GUIAndroid.Resource.Attribute.logo, global::GUIAndroid.Resource.Attribute.navigationMode, global::GUIAndroid.Resource.Attribute.popupTheme, global::GUIAndroid.Resource.Attribute.progressBarPadding, global::GUIAndroid.Resource.Attribute.progressBarStyle, global::GUIAndroid.Resource.Attribute.subtitle, global::GUIAndroid.Resource.Attribute.subtitleTextStyle, global::GUIAndroid.Resource.Attribute.title, global::GUIAndroid.Resource.Attribute.titleTextStyle};
			
			public const int ActionBar_background = 0;
			
			public const int ActionBar_backgroundSplit = 1;
			
			public const int ActionBar_backgroundStacked = 2;
			
			public const int ActionBar_contentInsetEnd = 3;
			
			public const int ActionBar_contentInsetLeft = 4;
			
			public const int ActionBar_contentInsetRight = 5;
			
			public const int ActionBar_contentInsetStart = 6;
			
			public const int ActionBar_customNavigationLayout = 7;
			
			public const int ActionBar_displayOptions = 8;
			
			public const int ActionBar_divider = 9;
			
			public const int ActionBar_elevation = 10;
			
			public const int ActionBar_height = 11;
			
			public const int ActionBar_hideOnContentScroll = 12;
			
			public const int ActionBar_homeAsUpIndicator = 13;
			
			public const int ActionBar_homeLayout = 14;
			
			public const int ActionBar_icon = 15;
			
			public const int ActionBar_indeterminateProgressStyle = 16;
			
			public const int ActionBar_itemPadding = 17;
			
			public const int ActionBar_logo = 18;
			
			public const int ActionBar_navigationMode = 19;
			
			public const int ActionBar_popupTheme = 20;
			
			public const int ActionBar_progressBarPadding = 21;
			
			public const int ActionBar_progressBarStyle = 22;
			
			public const int ActionBar_subtitle = 23;
			
			public const int ActionBar_subtitleTextStyle = 24;
			
			public const int ActionBar_title = 25;
			
			public const int ActionBar_titleTextStyle = 26;
			
			public static int[] ActionBarLayout = new int[] {
					0};
			
			public const int ActionBarLayout_android_layout_gravity = 0;
			
			public static int[] ActionMenuItemView = new int[] {
					0};
			
			public const int ActionMenuItemView_android_minWidth = 0;
			
			public static int[] ActionMenuView = new int[] {};
			
			public static int[] ActionMode = new int[] {
					global::GUIAndroid.Resource.Attribute.background, global::GUIAndroid.Resource.Attribute.backgroundSplit, global::GUIAndroid.Resource.Attribute.closeItemLayout, global::GUIAndroid.Resource.Attribute.height, global::GUIAndroid.Resource.Attribute.subtitleTextStyle, global::GUIAndroid.Resource.Attribute.titleTextStyle};
			
			public const int ActionMode_background = 0;
			
			public const int ActionMode_backgroundSplit = 1;
			
			public const int ActionMode_closeItemLayout = 2;
			
			public const int ActionMode_height = 3;
			
			public const int ActionMode_subtitleTextStyle = 4;
			
			public const int ActionMode_titleTextStyle = 5;
			
			public static int[] ActivityChooserView = new int[] {
					global::GUIAndroid.Resource.Attribute.expandActivityOverflowButtonDrawable, global::GUIAndroid.Resource.Attribute.initialActivityCount};
			
			public const int ActivityChooserView_expandActivityOverflowButtonDrawable = 0;
			
			public const int ActivityChooserView_initialActivityCount = 1;
			
			public static int[] AlertDialog = new int[] {
					0, global::GUIAndroid.Resource.Attribute.buttonPanelSideLayout, global::GUIAndroid.Resource.Attribute.listItemLayout, global::GUIAndroid.Resource.Attribute.listLayout, global::GUIAndroid.Resource.Attribute.multiChoiceItemLayout, global::GUIAndroid.Resource.Attribute.singleChoiceItemLayout};
			
			public const int AlertDialog_android_layout = 0;
			
			public const int AlertDialog_buttonPanelSideLayout = 1;
			
			public const int AlertDialog_listItemLayout = 2;
			
			public const int AlertDialog_listLayout = 3;
			
			public const int AlertDialog_multiChoiceItemLayout = 4;
			
			public const int AlertDialog_singleChoiceItemLayout = 5;
			
			public static int[] AppCompatImageView = new int[] {
					0, global::GUIAndroid.Resource.Attribute.srcCompat};
			
			public const int AppCompatImageView_android_src = 0;
			
			public const int AppCompatImageView_srcCompat = 1;
			
			public static int[] AppCompatTextView = new int[] {
					0, global::GUIAndroid.Resource.Attribute.textAllCaps};
			
			public const int AppCompatTextView_android_textAppearance = 0;
			
			public const int AppCompatTextView_textAllCaps = 1;
			
			public static int[] AppCompatTheme = new int[] {
					0, 0, global::GUIAndroid.Resource.Attribute.actionBarDivider, global::GUIAndroid.Resource.Attribute.actionBarItemBackground, global::GUIAndroid.Resource.Attribute.actionBarPopupTheme, global::GUIAndroid.Resource.Attribute.actionBarSize, global::GUIAndroid.Resource.Attribute.actionBarSplitStyle, global::GUIAndroid.Resource.Attribute.actionBarStyle, global::GUIAndroid.Resource.Attribute.actionBarTabBarStyle, global::GUIAndroid.Resource.Attribute.actionBarTabStyle, global::GUIAndroid.Resource.Attribute.actionBarTabTextStyle, global::GUIAndroid.Resource.Attribute.actionBarTheme, global::GUIAndroid.Resource.Attribute.actionBarWidgetTheme, global::GUIAndroid.Resource.Attribute.actionButtonStyle, global::GUIAndroid.Resource.Attribute.actionDropDownStyle, global::GUIAndroid.Resource.Attribute.actionMenuTextAppearance, global::GUIAndroid.Resource.Attribute.actionMenuTextColor, global::GUIAndroid.Resource.Attribute.actionModeBackground, global::GUIAndroid.Resource.Attribute.actionModeCloseButtonStyle, global::GUIAndroid.Resource.Attribute.actionModeCloseDrawable, global::GUIAndroid.Resource.Attribute.actionModeCopyDrawable, global::GUIAndroid.Resource.Attribute.actionModeCutDrawable, global::GUIAndroid.Resource.Attribute.actionModeFindDrawable, global::GUIAndroid.Resource.Attribute.actionModePasteDrawable, global::GUIAndroid.Resource.Attribute.actionModePopupWindowStyle, global::GUIAndroid.Resource.Attribute.actionModeSelectAllDrawable, global::GUIAndroid.Resource.Attribute.actionModeShareDrawable, global::GUIAndroid.Resource.Attribute.actionModeSplitBackground, global::GUIAndroid.Resource.Attribute.actionModeStyle, global::GUIAndroid.Resource.Attribute.actionModeWebSearchDrawable, global::GUIAndroid.Resource.Attribute.actionOverflowButtonStyle, global::GUIAndroid.Resource.Attribute.actionOverflowMenuStyle, global::GUIAndroid.Resource.Attribute.activityChooserViewStyle, global::GUIAndroid.Resource.Attribute.alertDialogButtonGroupStyle, global::GUIAndroid.Resource.Attribute.alertDialogCenterButtons, global::GUIAndroid.Resource.Attribute.alertDialogStyle, global::GUIAndroid.Resource.Attribute.alertDialogTheme, global::GUIAndroid.Resource.Attribute.autoCompleteTextViewStyle, global::GUIAndroid.Resource.Attribute.borderlessButtonStyle, global::GUIAndroid.Resource.Attribute.buttonBarButtonStyle, global::GUIAndroid.Resource.Attribute.buttonBarNegativeButtonStyle, global::GUIAndroid.Resource.Attribute.buttonBarNeutralButtonStyle, global::GUIAndroid.Resource.Attribute.buttonBarPositiveButtonStyle, global::GUIAndroid.Resource.Attribute.buttonBarStyle, global::GUIAndroid.Resource.Attribute.buttonStyle, global::GUIAndroid.Resource.Attribute.buttonStyleSmall, global::GUIAndroid.Resource.Attribute.checkboxStyle, global::GUIAndroid.Resource.Attribute.checkedTextViewStyle, global::GUIAndroid.Resource.Attribute.colorAccent, global::GUIAndroid.Resource.Attribute.colorButtonNormal, global::GUIAndroid.Resource.Attribute.colorControlActivated, global::GUIAndroid.Resource.Attribute.colorControlHighlight, global::GUIAndroid.Resource.Attribute.colorControlNormal, global::GUIAndroid.Resource.Attribute.colorPrimary, global::GUIAndroid.Resource.Attribute.colorPrimaryDark, global::GUIAndroid.Resource.Attribute.colorSwitchThumbNormal, global::GUIAndroid.Resource.Attribute.controlBackground, global::GUIAndroid.Resource.Attribute.dialogPreferredPadding, global::GUIAndroid.Resource.Attribute.dialogTheme, global::GUIAndroid.Resource.Attribute.dividerHorizontal, global::GUIAndroid.Resource.Attribute.dividerVertical, global::GUIAndroid.Resource.Attribute.dropDownListViewStyle, global::GUIAndroid.Resource.Attribute.dropdownListPreferredItemHeight, global::GUIAndroid.Resource.Attribute.editTextBackground, global::GUIAndroid.Resource.Attribute.editTextColor, global::GUIAndroid.Resource.Attribute.editTextStyle, global::GUIAndroid.Resource.Attribute.homeAsUpIndicator, global::GUIAndroid.Resource.Attribute.imageButtonStyle, global::GUIAndroid.Resource.Attribute.listChoiceBackgroundIndicator, global::GUIAndroid.Resource.Attribute.listDividerAlertDialog, global::GUIAndroid.Resource.Attribute.listPopupWindowStyle, global::GUIAndroid.Resource.Attribute.listPreferredItemHeight, global::GUIAndroid.Resource.Attribute.listPreferredItemHeightLarge, global::GUIAndroid.Resource.Attribute.listPreferredItemHeightSmall, global::GUIAndroid.Resource.Attribute.listPreferredItemPaddingLeft, global::GUIAndroid.Resource.Attribute.listPreferredItemPaddingRight, global::GUIAndroid.Resource.Attribute.panelBackground, global::GUIAndroid.Resource.Attribute.panelMenuListTheme, global::GUIAndroid.Resource.Attribute.panelMenuListWidth, global::GUIAndroid.Resource.Attribute.popupMenuStyle, global::GUIAndroid.Resource.Attribute.popupWindowStyle, global::GUIAndroid.Resource.Attribute.radioButtonStyle, global::GUIAndroid.Resource.Attribute.ratingBarStyle, global::GUIAndroid.Resource.Attribute.ratingBarStyleIndicator, global::GUIAndroid.Resource.Attribute.ratingBarStyleSmall, global::GUIAndroid.Resource.Attribute.searchViewStyle, global::GUIAndroid.Resource.Attribute.seekBarStyle, global::GUIAndroid.Resource.Attribute.selectableItemBackground, global::GUIAndroid.Resource.Attribute.selectableItemBackgroundBorderless, global::GUIAndroid.Resource.Attribute.spinnerDropDownItemStyle, global::GUIAndroid.Resource.Attribute.spinnerStyle, global::GUIAndroid.Resource.Attribute.switchStyle, global::GUIAndroid.Resource.Attribute.textAppearanceLargePopupMenu, global::GUIAndroid.Resource.Attribute.textAppearanceListItem, global::GUIAndroid.Resource.Attribute.textAppearanceListItemSmall, global::GUIAndroid.Resource.Attribute.textAppearanceSearchResultSubtitle, global::GUIAndroid.Resource.Attribute.textAppearanceSearchResultTitle, global::GUIAndroid.Resource.Attribute.textAppearanceSmallPopupMenu, global::GUIAndroid.Resource.Attribute.textColorAlertDialogListItem, global::GUIAndroid.Resource.Attribute.textColorSearchUrl, global::GUIAndroid.Resource.Attribute.toolbarNavigationButtonStyle, global::GUIAndroid.Resource.Attribute.toolbarStyle, global::GUIAndroid.Resource.Attribute.windowActionBar, global::GUIAndroid.Resource.Attribute.windowActionBarOverlay, global::GUIAndroid.Resource.Attribute.windowActionModeOverlay, global::GUIAndroid.Resource.Attribute.windowFixedHeightMajor, global::GUIAndroid.Resource.Attribute.windowFixedHeightMinor, global::GUIAndroid.Resource.Attribute.windowFixedWidthMajor, global::GUIAndroid.Resource.Attribute.windowFixedWidthMinor, global::GUIAndroid.Resource.Attribute.windowMinWidthMajor, global::GUIAndroid.Resource.Attribute.windowMinWidthMinor, global::GUIAndroid.Resource.Attribute.windowNoTitle};
			
			public const int AppCompatTheme_android_windowAnimationStyle = 0;
			
			public const int AppCompatTheme_android_windowIsFloating = 1;
			
			public const int AppCompatTheme_actionBarDivider = 2;
			
			public const int AppCompatTheme_actionBarItemBackground = 3;
			
			public const int AppCompatTheme_actionBarPopupTheme = 4;
			
			public const int AppCompatTheme_actionBarSize = 5;
			
			public const int AppCompatTheme_actionBarSplitStyle = 6;
			
			public const int AppCompatTheme_actionBarStyle = 7;
			
			public const int AppCompatTheme_actionBarTabBarStyle = 8;
			
			public const int AppCompatTheme_actionBarTabStyle = 9;
			
			public const int AppCompatTheme_actionBarTabTextStyle = 10;
			
			public const int AppCompatTheme_actionBarTheme = 11;
			
			public const int AppCompatTheme_actionBarWidgetTheme = 12;
			
			public const int AppCompatTheme_actionButtonStyle = 13;
			
			public const int AppCompatTheme_actionDropDownStyle = 14;
			
			public const int AppCompatTheme_actionMenuTextAppearance = 15;
			
			public const int AppCompatTheme_actionMenuTextColor = 16;
			
			public const int AppCompatTheme_actionModeBackground = 17;
			
			public const int AppCompatTheme_actionModeCloseButtonStyle = 18;
			
			public const int AppCompatTheme_actionModeCloseDrawable = 19;
			
			public const int AppCompatTheme_actionModeCopyDrawable = 20;
			
			public const int AppCompatTheme_actionModeCutDrawable = 21;
			
			public const int AppCompatTheme_actionModeFindDrawable = 22;
			
			public const int AppCompatTheme_actionModePasteDrawable = 23;
			
			public const int AppCompatTheme_actionModePopupWindowStyle = 24;
			
			public const int AppCompatTheme_actionModeSelectAllDrawable = 25;
			
			public const int AppCompatTheme_actionModeShareDrawable = 26;
			
			public const int AppCompatTheme_actionModeSplitBackground = 27;
			
			public const int AppCompatTheme_actionModeStyle = 28;
			
			public const int AppCompatTheme_actionModeWebSearchDrawable = 29;
			
			public const int AppCompatTheme_actionOverflowButtonStyle = 30;
			
			public const int AppCompatTheme_actionOverflowMenuStyle = 31;
			
			public const int AppCompatTheme_activityChooserViewStyle = 32;
			
			public const int AppCompatTheme_alertDialogButtonGroupStyle = 33;
			
			public const int AppCompatTheme_alertDialogCenterButtons = 34;
			
			public const int AppCompatTheme_alertDialogStyle = 35;
			
			public const int AppCompatTheme_alertDialogTheme = 36;
			
			public const int AppCompatTheme_autoCompleteTextViewStyle = 37;
			
			public const int AppCompatTheme_borderlessButtonStyle = 38;
			
			public const int AppCompatTheme_buttonBarButtonStyle = 39;
			
			public const int AppCompatTheme_buttonBarNegativeButtonStyle = 40;
			
			public const int AppCompatTheme_buttonBarNeutralButtonStyle = 41;
			
			public const int AppCompatTheme_buttonBarPositiveButtonStyle = 42;
			
			public const int AppCompatTheme_buttonBarStyle = 43;
			
			public const int AppCompatTheme_buttonStyle = 44;
			
			public const int AppCompatTheme_buttonStyleSmall = 45;
			
			public const int AppCompatTheme_checkboxStyle = 46;
			
			public const int AppCompatTheme_checkedTextViewStyle = 47;
			
			public const int AppCompatTheme_colorAccent = 48;
			
			public const int AppCompatTheme_colorButtonNormal = 49;
			
			public const int AppCompatTheme_colorControlActivated = 50;
			
			public const int AppCompatTheme_colorControlHighlight = 51;
			
			public const int AppCompatTheme_colorControlNormal = 52;
			
			public const int AppCompatTheme_colorPrimary = 53;
			
			public const int AppCompatTheme_colorPrimaryDark = 54;
			
			public const int AppCompatTheme_colorSwitchThumbNormal = 55;
			
			public const int AppCompatTheme_controlBackground = 56;
			
			public const int AppCompatTheme_dialogPreferredPadding = 57;
			
			public const int AppCompatTheme_dialogTheme = 58;
			
			public const int AppCompatTheme_dividerHorizontal = 59;
			
			public const int AppCompatTheme_dividerVertical = 60;
			
			public const int AppCompatTheme_dropDownListViewStyle = 61;
			
			public const int AppCompatTheme_dropdownListPreferredItemHeight = 62;
			
			public const int AppCompatTheme_editTextBackground = 63;
			
			public const int AppCompatTheme_editTextColor = 64;
			
			public const int AppCompatTheme_editTextStyle = 65;
			
			public const int AppCompatTheme_homeAsUpIndicator = 66;
			
			public const int AppCompatTheme_imageButtonStyle = 67;
			
			public const int AppCompatTheme_listChoiceBackgroundIndicator = 68;
			
			public const int AppCompatTheme_listDividerAlertDialog = 69;
			
			public const int AppCompatTheme_listPopupWindowStyle = 70;
			
			public const int AppCompatTheme_listPreferredItemHeight = 71;
			
			public const int AppCompatTheme_listPreferredItemHeightLarge = 72;
			
			public const int AppCompatTheme_listPreferredItemHeightSmall = 73;
			
			public const int AppCompatTheme_listPreferredItemPaddingLeft = 74;
			
			public const int AppCompatTheme_listPreferredItemPaddingRight = 75;
			
			public const int AppCompatTheme_panelBackground = 76;
			
			public const int AppCompatTheme_panelMenuListTheme = 77;
			
			public const int AppCompatTheme_panelMenuListWidth = 78;
			
			public const int AppCompatTheme_popupMenuStyle = 79;
			
			public const int AppCompatTheme_popupWindowStyle = 80;
			
			public const int AppCompatTheme_radioButtonStyle = 81;
			
			public const int AppCompatTheme_ratingBarStyle = 82;
			
			public const int AppCompatTheme_ratingBarStyleIndicator = 83;
			
			public const int AppCompatTheme_ratingBarStyleSmall = 84;
			
			public const int AppCompatTheme_searchViewStyle = 85;
			
			public const int AppCompatTheme_seekBarStyle = 86;
			
			public const int AppCompatTheme_selectableItemBackground = 87;
			
			public const int AppCompatTheme_selectableItemBackgroundBorderless = 88;
			
			public const int AppCompatTheme_spinnerDropDownItemStyle = 89;
			
			public const int AppCompatTheme_spinnerStyle = 90;
			
			public const int AppCompatTheme_switchStyle = 91;
			
			public const int AppCompatTheme_textAppearanceLargePopupMenu = 92;
			
			public const int AppCompatTheme_textAppearanceListItem = 93;
			
			public const int AppCompatTheme_textAppearanceListItemSmall = 94;
			
			public const int AppCompatTheme_textAppearanceSearchResultSubtitle = 95;
			
			public const int AppCompatTheme_textAppearanceSearchResultTitle = 96;
			
			public const int AppCompatTheme_textAppearanceSmallPopupMenu = 97;
			
			public const int AppCompatTheme_textColorAlertDialogListItem = 98;
			
			public const int AppCompatTheme_textColorSearchUrl = 99;
			
			public const int AppCompatTheme_toolbarNavigationButtonStyle = 100;
			
			public const int AppCompatTheme_toolbarStyle = 101;
			
			public const int AppCompatTheme_windowActionBar = 102;
			
			public const int AppCompatTheme_windowActionBarOverlay = 103;
			
			public const int AppCompatTheme_windowActionModeOverlay = 104;
			
			public const int AppCompatTheme_windowFixedHeightMajor = 105;
			
			public const int AppCompatTheme_windowFixedHeightMinor = 106;
			
			public const int AppCompatTheme_windowFixedWidthMajor = 107;
			
			public const int AppCompatTheme_windowFixedWidthMinor = 108;
			
			public const int AppCompatTheme_windowMinWidthMajor = 109;
			
			public const int AppCompatTheme_windowMinWidthMinor = 110;
			
			public const int AppCompatTheme_windowNoTitle = 111;
			
			public static int[] ButtonBarLayout = new int[] {
					global::GUIAndroid.Resource.Attribute.allowStacking};
			
			public const int ButtonBarLayout_allowStacking = 0;
			
			public static int[] CalendarPickerView = new int[] {
					0, global::GUIAndroid.Resource.Attribute.dayBackground, global::GUIAndroid.Resource.Attribute.dayTextColor, global::GUIAndroid.Resource.Attribute.dividerColor, global::GUIAndroid.Resource.Attribute.headerTextColor};
			
			public const int CalendarPickerView_android_background = 0;
			
			public const int CalendarPickerView_dayBackground = 1;
			
			public const int CalendarPickerView_dayTextColor = 2;
			
			public const int CalendarPickerView_dividerColor = 3;
			
			public const int CalendarPickerView_headerTextColor = 4;
			
			public static int[] CompoundButton = new int[] {
					0, global::GUIAndroid.Resource.Attribute.buttonTint, global::GUIAndroid.Resource.Attribute.buttonTintMode};
			
			public const int CompoundButton_android_button = 0;
			
			public const int CompoundButton_buttonTint = 1;
			
			public const int CompoundButton_buttonTintMode = 2;
			
			public static int[] DrawerArrowToggle = new int[] {
					global::GUIAndroid.Resource.Attribute.arrowHeadLength, global::GUIAndroid.Resource.Attribute.arrowShaftLength, global::GUIAndroid.Resource.Attribute.barLength, global::GUIAndroid.Resource.Attribute.color, global::GUIAndroid.Resource.Attribute.drawableSize, global::GUIAndroid.Resource.Attribute.gapBetweenBars, global::GUIAndroid.Resource.Attribute.spinBars, global::GUIAndroid.Resource.Attribute.thickness};
			
			public const int DrawerArrowToggle_arrowHeadLength = 0;
			
			public const int DrawerArrowToggle_arrowShaftLength = 1;
			
			public const int DrawerArrowToggle_barLength = 2;
			
			public const int DrawerArrowToggle_color = 3;
			
			public const int DrawerArrowToggle_drawableSize = 4;
			
			public const int DrawerArrowToggle_gapBetweenBars = 5;
			
			public const int DrawerArrowToggle_spinBars = 6;
			
			public const int DrawerArrowToggle_thickness = 7;
			
			public static int[] LinearLayoutCompat = new int[] {
					0, 0, 0, 0, 0, global::GUIAndroid.Resource.Attribute.divider, global::GUIAndroid.Resource.Attribute.dividerPadding, global::GUIAndroid.Resource.Attribute.measureWithLargestChild, global::GUIAndroid.Resource.Attribute.showDividers};
			
			public const int LinearLayoutCompat_android_baselineAligned = 0;
			
			public const int LinearLayoutCompat_android_baselineAlignedChildIndex = 1;
			
			public const int LinearLayoutCompat_android_gravity = 2;
			
			public const int LinearLayoutCompat_android_orientation = 3;
			
			public const int LinearLayoutCompat_android_weightSum = 4;
			
			public const int LinearLayoutCompat_divider = 5;
			
			public const int LinearLayoutCompat_dividerPadding = 6;
			
			public const int LinearLayoutCompat_measureWithLargestChild = 7;
			
			public const int LinearLayoutCompat_showDividers = 8;
			
			public static int[] LinearLayoutCompat_Layout = new int[] {
					0, 0, 0, 0};
			
			public const int LinearLayoutCompat_Layout_android_layout_gravity = 0;
			
			public const int LinearLayoutCompat_Layout_android_layout_height = 1;
			
			public const int LinearLayoutCompat_Layout_android_layout_weight = 2;
			
			public const int LinearLayoutCompat_Layout_android_layout_width = 3;
			
			public static int[] ListPopupWindow = new int[] {
					0, 0};
			
			public const int ListPopupWindow_android_dropDownHorizontalOffset = 0;
			
			public const int ListPopupWindow_android_dropDownVerticalOffset = 1;
			
			public static int[] MenuGroup = new int[] {
					0, 0, 0, 0, 0, 0};
			
			public const int MenuGroup_android_checkableBehavior = 0;
			
			public const int MenuGroup_android_enabled = 1;
			
			public const int MenuGroup_android_id = 2;
			
			public const int MenuGroup_android_menuCategory = 3;
			
			public const int MenuGroup_android_orderInCategory = 4;
			
			public const int MenuGroup_android_visible = 5;
			
			public static int[] MenuItem = new int[] {
					0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, global::GUIAndroid.Resource.Attribute.actionLayout, global::GUIAndroid.Resource.Attribute.actionProviderClass, global::GUIAndroid.Resource.Attribute.actionViewClass, global::GUIAndroid.Resource.Attribute.showAsAction};
			
			public const int MenuItem_android_alphabeticShortcut = 0;
			
			public const int MenuItem_android_checkable = 1;
			
			public const int MenuItem_android_checked = 2;
			
			public const int MenuItem_android_enabled = 3;
			
			public const int MenuItem_android_icon = 4;
			
			public const int MenuItem_android_id = 5;
			
			public const int MenuItem_android_menuCategory = 6;
			
			public const int MenuItem_android_numericShortcut = 7;
			
			public const int MenuItem_android_onClick = 8;
			
			public const int MenuItem_android_orderInCategory = 9;
			
			public const int MenuItem_android_title = 10;
			
			public const int MenuItem_android_titleCondensed = 11;
			
			public const int MenuItem_android_visible = 12;
			
			public const int MenuItem_actionLayout = 13;
			
			public const int MenuItem_actionProviderClass = 14;
			
			public const int MenuItem_actionViewClass = 15;
			
			public const int MenuItem_showAsAction = 16;
			
			public static int[] MenuView = new int[] {
					0, 0, 0, 0, 0, 0, 0, global::GUIAndroid.Resource.Attribute.preserveIconSpacing};
			
			public const int MenuView_android_headerBackground = 0;
			
			public const int MenuView_android_horizontalDivider = 1;
			
			public const int MenuView_android_itemBackground = 2;
			
			public const int MenuView_android_itemIconDisabledAlpha = 3;
			
			public const int MenuView_android_itemTextAppearance = 4;
			
			public const int MenuView_android_verticalDivider = 5;
			
			public const int MenuView_android_windowAnimationStyle = 6;
			
			public const int MenuView_preserveIconSpacing = 7;
			
			public static int[] PopupWindow = new int[] {
					0, global::GUIAndroid.Resource.Attribute.overlapAnchor};
			
			public const int PopupWindow_android_popupBackground = 0;
			
			public const int PopupWindow_overlapAnchor = 1;
			
			public static int[] PopupWindowBackgroundState = new int[] {
					global::GUIAndroid.Resource.Attribute.state_above_anchor};
			
			public const int PopupWindowBackgroundState_state_above_anchor = 0;
			
			public static int[] RecyclerView = new int[] {
					0, global::GUIAndroid.Resource.Attribute.layoutManager, global::GUIAndroid.Resource.Attribute.reverseLayout, global::GUIAndroid.Resource.Attribute.spanCount, global::GUIAndroid.Resource.Attribute.stackFromEnd};
			
			public const int RecyclerView_android_orientation = 0;
			
			public const int RecyclerView_layoutManager = 1;
			
			public const int RecyclerView_reverseLayout = 2;
			
			public const int RecyclerView_spanCount = 3;
			
			public const int RecyclerView_stackFromEnd = 4;
			
			public static int[] SearchView = new int[] {
					0, 0, 0, 0, global::GUIAndroid.Resource.Attribute.closeIcon, global::GUIAndroid.Resource.Attribute.commitIcon, global::GUIAndroid.Resource.Attribute.defaultQueryHint, global::GUIAndroid.Resource.Attribute.goIcon, global::GUIAndroid.Resource.Attribute.iconifiedByDefault, global::GUIAndroid.Resource.Attribute.layout, global::GUIAndroid.Resource.Attribute.queryBackground, global::GUIAndroid.Resource.Attribute.queryHint, global::GUIAndroid.Resource.Attribute.searchHintIcon, global::GUIAndroid.Resource.Attribute.searchIcon, global::GUIAndroid.Resource.Attribute.submitBackground, global::GUIAndroid.Resource.Attribute.suggestionRowLayout, global::GUIAndroid.Resource.Attribute.voiceIcon};
			
			public const int SearchView_android_focusable = 0;
			
			public const int SearchView_android_imeOptions = 1;
			
			public const int SearchView_android_inputType = 2;
			
			public const int SearchView_android_maxWidth = 3;
			
			public const int SearchView_closeIcon = 4;
			
			public const int SearchView_commitIcon = 5;
			
			public const int SearchView_defaultQueryHint = 6;
			
			public const int SearchView_goIcon = 7;
			
			public const int SearchView_iconifiedByDefault = 8;
			
			public const int SearchView_layout = 9;
			
			public const int SearchView_queryBackground = 10;
			
			public const int SearchView_queryHint = 11;
			
			public const int SearchView_searchHintIcon = 12;
			
			public const int SearchView_searchIcon = 13;
			
			public const int SearchView_submitBackground = 14;
			
			public const int SearchView_suggestionRowLayout = 15;
			
			public const int SearchView_voiceIcon = 16;
			
			public static int[] Spinner = new int[] {
					0, 0, 0, 0, global::GUIAndroid.Resource.Attribute.popupTheme};
			
			public const int Spinner_android_dropDownWidth = 0;
			
			public const int Spinner_android_entries = 1;
			
			public const int Spinner_android_popupBackground = 2;
			
			public const int Spinner_android_prompt = 3;
			
			public const int Spinner_popupTheme = 4;
			
			public static int[] SwitchCompat = new int[] {
					0, 0, 0, global::GUIAndroid.Resource.Attribute.showText, global::GUIAndroid.Resource.Attribute.splitTrack, global::GUIAndroid.Resource.Attribute.switchMinWidth, global::GUIAndroid.Resource.Attribute.switchPadding, global::GUIAndroid.Resource.Attribute.switchTextAppearance, global::GUIAndroid.Resource.Attribute.thumbTextPadding, global::GUIAndroid.Resource.Attribute.track};
			
			public const int SwitchCompat_android_textOff = 0;
			
			public const int SwitchCompat_android_textOn = 1;
			
			public const int SwitchCompat_android_thumb = 2;
			
			public const int SwitchCompat_showText = 3;
			
			public const int SwitchCompat_splitTrack = 4;
			
			public const int SwitchCompat_switchMinWidth = 5;
			
			public const int SwitchCompat_switchPadding = 6;
			
			public const int SwitchCompat_switchTextAppearance = 7;
			
			public const int SwitchCompat_thumbTextPadding = 8;
			
			public const int SwitchCompat_track = 9;
			
			public static int[] TextAppearance = new int[] {
					0, 0, 0, 0, 0, 0, 0, 0, global::GUIAndroid.Resource.Attribute.textAllCaps};
			
			public const int TextAppearance_android_shadowColor = 0;
			
			public const int TextAppearance_android_shadowDx = 1;
			
			public const int TextAppearance_android_shadowDy = 2;
			
			public const int TextAppearance_android_shadowRadius = 3;
			
			public const int TextAppearance_android_textColor = 4;
			
			public const int TextAppearance_android_textSize = 5;
			
			public const int TextAppearance_android_textStyle = 6;
			
			public const int TextAppearance_android_typeface = 7;
			
			public const int TextAppearance_textAllCaps = 8;
			
			public static int[] Toolbar = new int[] {
					0, 0, global::GUIAndroid.Resource.Attribute.collapseContentDescription, global::GUIAndroid.Resource.Attribute.collapseIcon, global::GUIAndroid.Resource.Attribute.contentInsetEnd, global::GUIAndroid.Resource.Attribute.contentInsetLeft, global::GUIAndroid.Resource.Attribute.contentInsetRight, global::GUIAndroid.Resource.Attribute.contentInsetStart, global::GUIAndroid.Resource.Attribute.logo, global::GUIAndroid.Resource.Attribute.logoDescription, global::GUIAndroid.Resource.Attribute.maxButtonHeight, global::GUIAndroid.Resource.Attribute.navigationContentDescription, global::GUIAndroid.Resource.Attribute.navigationIcon, global::GUIAndroid.Resource.Attribute.popupTheme, global::GUIAndroid.Resource.Attribute.subtitle, global::GUIAndroid.Resource.Attribute.subtitleTextAppearance, global::GUIAndroid.Resource.Attribute.subtitleTextColor, global::GUIAndroid.Resource.Attribute.title, global::GUIAndroid.Resource.Attribute.titleMarginBottom, global::GUIAndroid.Resource.Attribute.titleMarginEnd, global::GUIAndroid.Resource.Attribute.titleMarginStart, global::GUIAndroid.Resource.Attribute.titleMarginTop, global::GUIAndroid.Resource.Attribute.titleMargins, global::GUIAndroid.Resource.Attribute.titleTextAppearance, global::GUIAndroid.Resource.Attribute.titleTextColor};
			
			public const int Toolbar_android_gravity = 0;
			
			public const int Toolbar_android_minHeight = 1;
			
			public const int Toolbar_collapseContentDescription = 2;
			
			public const int Toolbar_collapseIcon = 3;
			
			public const int Toolbar_contentInsetEnd = 4;
			
			public const int Toolbar_contentInsetLeft = 5;
			
			public const int Toolbar_contentInsetRight = 6;
			
			public const int Toolbar_contentInsetStart = 7;
			
			public const int Toolbar_logo = 8;
			
			public const int Toolbar_logoDescription = 9;
			
			public const int Toolbar_maxButtonHeight = 10;
			
			public const int Toolbar_navigationContentDescription = 11;
			
			public const int Toolbar_navigationIcon = 12;
			
			public const int Toolbar_popupTheme = 13;
			
			public const int Toolbar_subtitle = 14;
			
			public const int Toolbar_subtitleTextAppearance = 15;
			
			public const int Toolbar_subtitleTextColor = 16;
			
			public const int Toolbar_title = 17;
			
			public const int Toolbar_titleMarginBottom = 18;
			
			public const int Toolbar_titleMarginEnd = 19;
			
			public const int Toolbar_titleMarginStart = 20;
			
			public const int Toolbar_titleMarginTop = 21;
			
			public const int Toolbar_titleMargins = 22;
			
			public const int Toolbar_titleTextAppearance = 23;
			
			public const int Toolbar_titleTextColor = 24;
			
			public static int[] View = new int[] {
					0, 0, global::GUIAndroid.Resource.Attribute.paddingEnd, global::GUIAndroid.Resource.Attribute.paddingStart, global::GUIAndroid.Resource.Attribute.theme};
			
			public const int View_android_focusable = 0;
			
			public const int View_android_theme = 1;
			
			public const int View_paddingEnd = 2;
			
			public const int View_paddingStart = 3;
			
			public const int View_theme = 4;
			
			public static int[] ViewBackgroundHelper = new int[] {
					0, global::GUIAndroid.Resource.Attribute.backgroundTint, global::GUIAndroid.Resource.Attribute.backgroundTintMode};
			
			public const int ViewBackgroundHelper_android_background = 0;
			
			public const int ViewBackgroundHelper_backgroundTint = 1;
			
			public const int ViewBackgroundHelper_backgroundTintMode = 2;
			
			public static int[] ViewStubCompat = new int[] {
					0, 0, 0};
			
			public const int ViewStubCompat_android_id = 0;
			
			public const int ViewStubCompat_android_inflatedId = 1;
			
			public const int ViewStubCompat_android_layout = 2;
			
			public static int[] calendar_cell = new int[] {
					global::GUIAndroid.Resource.Attribute.state_current_month, global::GUIAndroid.Resource.Attribute.state_highlighted, global::GUIAndroid.Resource.Attribute.state_range_first, global::GUIAndroid.Resource.Attribute.state_range_last, global::GUIAndroid.Resource.Attribute.state_range_middle, global::GUIAndroid.Resource.Attribute.state_selectable, global::GUIAndroid.Resource.Attribute.state_today};
			
			public const int calendar_cell_state_current_month = 0;
			
			public const int calendar_cell_state_highlighted = 1;
			
			public const int calendar_cell_state_range_first = 2;
			
			public const int calendar_cell_state_range_last = 3;
			
			public const int calendar_cell_state_range_middle = 4;
			
			public const int calendar_cell_state_selectable = 5;
			
			public const int calendar_cell_state_today = 6;
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
		
		public partial class Xml
		{
			
			// aapt resource value: 0x7f050000
			public const int Screen_Preferences = 2131034112;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
