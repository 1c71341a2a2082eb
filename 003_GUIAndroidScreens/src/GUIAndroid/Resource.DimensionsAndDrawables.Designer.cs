#pragma warning disable 1591

namespace GUIAndroid {
	
	
	public partial class Resource {
		
		
		public partial class Dimension {
			
			static Dimension() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
			
			// aapt resource value: 2131361808
			public const int abc_action_bar_content_inset_material = 2131361808;
			
			// aapt resource value: 2131361796
			public const int abc_action_bar_default_height_material = 2131361796;
			
			// aapt resource value: 2131361809
			public const int abc_action_bar_default_padding_end_material = 2131361809;
			
			// aapt resource value: 2131361810
			public const int abc_action_bar_default_padding_start_material = 2131361810;
			
			// aapt resource value: 2131361812
			public const int abc_action_bar_icon_vertical_padding_material = 2131361812;
			
			// aapt resource value: 2131361813
			public const int abc_action_bar_overflow_padding_end_material = 2131361813;
			
			// aapt resource value: 2131361814
			public const int abc_action_bar_overflow_padding_start_material = 2131361814;
			
			// aapt resource value: 2131361797
			public const int abc_action_bar_progress_bar_size = 2131361797;
			
			// aapt resource value: 2131361815
			public const int abc_action_bar_stacked_max_height = 2131361815;
			
			// aapt resource value: 2131361816
			public const int abc_action_bar_stacked_tab_max_width = 2131361816;
			
			// aapt resource value: 2131361817
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131361817;
			
			// aapt resource value: 2131361818
			public const int abc_action_bar_subtitle_top_margin_material = 2131361818;
			
			// aapt resource value: 2131361819
			public const int abc_action_button_min_height_material = 2131361819;
			
			// aapt resource value: 2131361820
			public const int abc_action_button_min_width_material = 2131361820;
			
			// aapt resource value: 2131361821
			public const int abc_action_button_min_width_overflow_material = 2131361821;
			
			// aapt resource value: 2131361795
			public const int abc_alert_dialog_button_bar_height = 2131361795;
			
			// aapt resource value: 2131361822
			public const int abc_button_inset_horizontal_material = 2131361822;
			
			// aapt resource value: 2131361823
			public const int abc_button_inset_vertical_material = 2131361823;
			
			// aapt resource value: 2131361824
			public const int abc_button_padding_horizontal_material = 2131361824;
			
			// aapt resource value: 2131361825
			public const int abc_button_padding_vertical_material = 2131361825;
			
			// aapt resource value: 2131361800
			public const int abc_config_prefDialogWidth = 2131361800;
			
			// aapt resource value: 2131361826
			public const int abc_control_corner_material = 2131361826;
			
			// aapt resource value: 2131361827
			public const int abc_control_inset_material = 2131361827;
			
			// aapt resource value: 2131361828
			public const int abc_control_padding_material = 2131361828;
			
			// aapt resource value: 2131361801
			public const int abc_dialog_fixed_height_major = 2131361801;
			
			// aapt resource value: 2131361802
			public const int abc_dialog_fixed_height_minor = 2131361802;
			
			// aapt resource value: 2131361803
			public const int abc_dialog_fixed_width_major = 2131361803;
			
			// aapt resource value: 2131361804
			public const int abc_dialog_fixed_width_minor = 2131361804;
			
			// aapt resource value: 2131361829
			public const int abc_dialog_list_padding_vertical_material = 2131361829;
			
			// aapt resource value: 2131361805
			public const int abc_dialog_min_width_major = 2131361805;
			
			// aapt resource value: 2131361806
			public const int abc_dialog_min_width_minor = 2131361806;
			
			// aapt resource value: 2131361830
			public const int abc_dialog_padding_material = 2131361830;
			
			// aapt resource value: 2131361831
			public const int abc_dialog_padding_top_material = 2131361831;
			
			// aapt resource value: 2131361832
			public const int abc_disabled_alpha_material_dark = 2131361832;
			
			// aapt resource value: 2131361833
			public const int abc_disabled_alpha_material_light = 2131361833;
			
			// aapt resource value: 2131361834
			public const int abc_dropdownitem_icon_width = 2131361834;
			
			// aapt resource value: 2131361835
			public const int abc_dropdownitem_text_padding_left = 2131361835;
			
			// aapt resource value: 2131361836
			public const int abc_dropdownitem_text_padding_right = 2131361836;
			
			// aapt resource value: 2131361837
			public const int abc_edit_text_inset_bottom_material = 2131361837;
			
			// aapt resource value: 2131361838
			public const int abc_edit_text_inset_horizontal_material = 2131361838;
			
			// aapt resource value: 2131361839
			public const int abc_edit_text_inset_top_material = 2131361839;
			
			// aapt resource value: 2131361840
			public const int abc_floating_window_z = 2131361840;
			
			// aapt resource value: 2131361841
			public const int abc_list_item_padding_horizontal_material = 2131361841;
			
			// aapt resource value: 2131361842
			public const int abc_panel_menu_list_width = 2131361842;
			
			// aapt resource value: 2131361843
			public const int abc_search_view_preferred_width = 2131361843;
			
			// aapt resource value: 2131361807
			public const int abc_search_view_text_min_width = 2131361807;
			
			// aapt resource value: 2131361844
			public const int abc_seekbar_track_background_height_material = 2131361844;
			
			// aapt resource value: 2131361845
			public const int abc_seekbar_track_progress_height_material = 2131361845;
			
			// aapt resource value: 2131361846
			public const int abc_select_dialog_padding_start_material = 2131361846;
			
			// aapt resource value: 2131361811
			public const int abc_switch_padding = 2131361811;
			
			// aapt resource value: 2131361847
			public const int abc_text_size_body_1_material = 2131361847;
			
			// aapt resource value: 2131361848
			public const int abc_text_size_body_2_material = 2131361848;
			
			// aapt resource value: 2131361849
			public const int abc_text_size_button_material = 2131361849;
			
			// aapt resource value: 2131361850
			public const int abc_text_size_caption_material = 2131361850;
			
			// aapt resource value: 2131361851
			public const int abc_text_size_display_1_material = 2131361851;
			
			// aapt resource value: 2131361852
			public const int abc_text_size_display_2_material = 2131361852;
			
			// aapt resource value: 2131361853
			public const int abc_text_size_display_3_material = 2131361853;
			
			// aapt resource value: 2131361854
			public const int abc_text_size_display_4_material = 2131361854;
			
			// aapt resource value: 2131361855
			public const int abc_text_size_headline_material = 2131361855;
			
			// aapt resource value: 2131361856
			public const int abc_text_size_large_material = 2131361856;
			
			// aapt resource value: 2131361857
			public const int abc_text_size_medium_material = 2131361857;
			
			// aapt resource value: 2131361858
			public const int abc_text_size_menu_material = 2131361858;
			
			// aapt resource value: 2131361859
			public const int abc_text_size_small_material = 2131361859;
			
			// aapt resource value: 2131361860
			public const int abc_text_size_subhead_material = 2131361860;
			
			// aapt resource value: 2131361798
			public const int abc_text_size_subtitle_material_toolbar = 2131361798;
			
			// aapt resource value: 2131361861
			public const int abc_text_size_title_material = 2131361861;
			
			// aapt resource value: 2131361799
			public const int abc_text_size_title_material_toolbar = 2131361799;
			
			// aapt resource value: 2131361899
			public const int calendar_day_headers_padding = 2131361899;
			
			// aapt resource value: 2131361900
			public const int calendar_days_padding = 2131361900;
			
			// aapt resource value: 2131361902
			public const int calendar_month_title_bottommargin = 2131361902;
			
			// aapt resource value: 2131361901
			public const int calendar_month_topmargin = 2131361901;
			
			// aapt resource value: 2131361903
			public const int calendar_text_big = 2131361903;
			
			// aapt resource value: 2131361904
			public const int calendar_text_medium = 2131361904;
			
			// aapt resource value: 2131361905
			public const int calendar_text_small = 2131361905;
			
			// aapt resource value: 2131361878
			public const int design_appbar_elevation = 2131361878;
			
			// aapt resource value: 2131361879
			public const int design_bottom_sheet_modal_elevation = 2131361879;
			
			// aapt resource value: 2131361880
			public const int design_bottom_sheet_modal_peek_height = 2131361880;
			
			// aapt resource value: 2131361881
			public const int design_fab_border_width = 2131361881;
			
			// aapt resource value: 2131361882
			public const int design_fab_elevation = 2131361882;
			
			// aapt resource value: 2131361883
			public const int design_fab_image_size = 2131361883;
			
			// aapt resource value: 2131361884
			public const int design_fab_size_mini = 2131361884;
			
			// aapt resource value: 2131361885
			public const int design_fab_size_normal = 2131361885;
			
			// aapt resource value: 2131361886
			public const int design_fab_translation_z_pressed = 2131361886;
			
			// aapt resource value: 2131361887
			public const int design_navigation_elevation = 2131361887;
			
			// aapt resource value: 2131361888
			public const int design_navigation_icon_padding = 2131361888;
			
			// aapt resource value: 2131361889
			public const int design_navigation_icon_size = 2131361889;
			
			// aapt resource value: 2131361870
			public const int design_navigation_max_width = 2131361870;
			
			// aapt resource value: 2131361890
			public const int design_navigation_padding_bottom = 2131361890;
			
			// aapt resource value: 2131361891
			public const int design_navigation_separator_vertical_padding = 2131361891;
			
			// aapt resource value: 2131361871
			public const int design_snackbar_action_inline_max_width = 2131361871;
			
			// aapt resource value: 2131361872
			public const int design_snackbar_background_corner_radius = 2131361872;
			
			// aapt resource value: 2131361892
			public const int design_snackbar_elevation = 2131361892;
			
			// aapt resource value: 2131361873
			public const int design_snackbar_extra_spacing_horizontal = 2131361873;
			
			// aapt resource value: 2131361874
			public const int design_snackbar_max_width = 2131361874;
			
			// aapt resource value: 2131361875
			public const int design_snackbar_min_width = 2131361875;
			
			// aapt resource value: 2131361893
			public const int design_snackbar_padding_horizontal = 2131361893;
			
			// aapt resource value: 2131361894
			public const int design_snackbar_padding_vertical = 2131361894;
			
			// aapt resource value: 2131361876
			public const int design_snackbar_padding_vertical_2lines = 2131361876;
			
			// aapt resource value: 2131361895
			public const int design_snackbar_text_size = 2131361895;
			
			// aapt resource value: 2131361896
			public const int design_tab_max_width = 2131361896;
			
			// aapt resource value: 2131361877
			public const int design_tab_scrollable_min_width = 2131361877;
			
			// aapt resource value: 2131361897
			public const int design_tab_text_size = 2131361897;
			
			// aapt resource value: 2131361898
			public const int design_tab_text_size_2line = 2131361898;
			
			// aapt resource value: 2131361862
			public const int disabled_alpha_material_dark = 2131361862;
			
			// aapt resource value: 2131361863
			public const int disabled_alpha_material_light = 2131361863;
			
			// aapt resource value: 2131361864
			public const int highlight_alpha_material_colored = 2131361864;
			
			// aapt resource value: 2131361865
			public const int highlight_alpha_material_dark = 2131361865;
			
			// aapt resource value: 2131361866
			public const int highlight_alpha_material_light = 2131361866;
			
			// aapt resource value: 2131361792
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131361792;
			
			// aapt resource value: 2131361793
			public const int item_touch_helper_swipe_escape_max_velocity = 2131361793;
			
			// aapt resource value: 2131361794
			public const int item_touch_helper_swipe_escape_velocity = 2131361794;
			
			// aapt resource value: 2131361907
			public const int list_padding = 2131361907;
			
			// aapt resource value: 2131361913
			public const int main_section_button_margins = 2131361913;
			
			// aapt resource value: 2131361914
			public const int main_section_button_padding = 2131361914;
			
			// aapt resource value: 2131361912
			public const int main_section_button_size = 2131361912;
			
			// aapt resource value: 2131361915
			public const int main_section_title_size = 2131361915;
			
			// aapt resource value: 2131361918
			public const int main_subection_button_padding = 2131361918;
			
			// aapt resource value: 2131361916
			public const int main_subection_button_size = 2131361916;
			
			// aapt resource value: 2131361919
			public const int main_subection_vertical_padding = 2131361919;
			
			// aapt resource value: 2131361917
			public const int main_subsection_title_size = 2131361917;
			
			// aapt resource value: 2131361867
			public const int notification_large_icon_height = 2131361867;
			
			// aapt resource value: 2131361868
			public const int notification_large_icon_width = 2131361868;
			
			// aapt resource value: 2131361869
			public const int notification_subtext_size = 2131361869;
			
			// aapt resource value: 2131361909
			public const int quick_return_bar_height = 2131361909;
			
			// aapt resource value: 2131361908
			public const int shadow_width = 2131361908;
			
			// aapt resource value: 2131361906
			public const int slidingmenu_offset = 2131361906;
			
			// aapt resource value: 2131361911
			public const int toolbar_nav_padding = 2131361911;
			
			// aapt resource value: 2131361910
			public const int toolbar_nav_width = 2131361910;
		}
		
		public partial class Drawable {
			
			static Drawable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
			
			// aapt resource value: 2130837504
			public const int abc_ab_share_pack_mtrl_alpha = 2130837504;
			
			// aapt resource value: 2130837505
			public const int abc_action_bar_item_background_material = 2130837505;
			
			// aapt resource value: 2130837506
			public const int abc_btn_borderless_material = 2130837506;
			
			// aapt resource value: 2130837507
			public const int abc_btn_check_material = 2130837507;
			
			// aapt resource value: 2130837508
			public const int abc_btn_check_to_on_mtrl_000 = 2130837508;
			
			// aapt resource value: 2130837509
			public const int abc_btn_check_to_on_mtrl_015 = 2130837509;
			
			// aapt resource value: 2130837510
			public const int abc_btn_colored_material = 2130837510;
			
			// aapt resource value: 2130837511
			public const int abc_btn_default_mtrl_shape = 2130837511;
			
			// aapt resource value: 2130837512
			public const int abc_btn_radio_material = 2130837512;
			
			// aapt resource value: 2130837513
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;
			
			// aapt resource value: 2130837514
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;
			
			// aapt resource value: 2130837515
			public const int abc_btn_rating_star_off_mtrl_alpha = 2130837515;
			
			// aapt resource value: 2130837516
			public const int abc_btn_rating_star_on_mtrl_alpha = 2130837516;
			
			// aapt resource value: 2130837517
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837517;
			
			// aapt resource value: 2130837518
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837518;
			
			// aapt resource value: 2130837519
			public const int abc_cab_background_internal_bg = 2130837519;
			
			// aapt resource value: 2130837520
			public const int abc_cab_background_top_material = 2130837520;
			
			// aapt resource value: 2130837521
			public const int abc_cab_background_top_mtrl_alpha = 2130837521;
			
			// aapt resource value: 2130837522
			public const int abc_control_background_material = 2130837522;
			
			// aapt resource value: 2130837523
			public const int abc_dialog_material_background_dark = 2130837523;
			
			// aapt resource value: 2130837524
			public const int abc_dialog_material_background_light = 2130837524;
			
			// aapt resource value: 2130837525
			public const int abc_edit_text_material = 2130837525;
			
			// aapt resource value: 2130837526
			public const int abc_ic_ab_back_mtrl_am_alpha = 2130837526;
			
			// aapt resource value: 2130837527
			public const int abc_ic_clear_mtrl_alpha = 2130837527;
			
			// aapt resource value: 2130837528
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837528;
			
			// aapt resource value: 2130837529
			public const int abc_ic_go_search_api_mtrl_alpha = 2130837529;
			
			// aapt resource value: 2130837530
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837530;
			
			// aapt resource value: 2130837531
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837531;
			
			// aapt resource value: 2130837532
			public const int abc_ic_menu_moreoverflow_mtrl_alpha = 2130837532;
			
			// aapt resource value: 2130837533
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837533;
			
			// aapt resource value: 2130837534
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837534;
			
			// aapt resource value: 2130837535
			public const int abc_ic_menu_share_mtrl_alpha = 2130837535;
			
			// aapt resource value: 2130837536
			public const int abc_ic_search_api_mtrl_alpha = 2130837536;
			
			// aapt resource value: 2130837537
			public const int abc_ic_star_black_16dp = 2130837537;
			
			// aapt resource value: 2130837538
			public const int abc_ic_star_black_36dp = 2130837538;
			
			// aapt resource value: 2130837539
			public const int abc_ic_star_half_black_16dp = 2130837539;
			
			// aapt resource value: 2130837540
			public const int abc_ic_star_half_black_36dp = 2130837540;
			
			// aapt resource value: 2130837541
			public const int abc_ic_voice_search_api_mtrl_alpha = 2130837541;
			
			// aapt resource value: 2130837542
			public const int abc_item_background_holo_dark = 2130837542;
			
			// aapt resource value: 2130837543
			public const int abc_item_background_holo_light = 2130837543;
			
			// aapt resource value: 2130837544
			public const int abc_list_divider_mtrl_alpha = 2130837544;
			
			// aapt resource value: 2130837545
			public const int abc_list_focused_holo = 2130837545;
			
			// aapt resource value: 2130837546
			public const int abc_list_longpressed_holo = 2130837546;
			
			// aapt resource value: 2130837547
			public const int abc_list_pressed_holo_dark = 2130837547;
			
			// aapt resource value: 2130837548
			public const int abc_list_pressed_holo_light = 2130837548;
			
			// aapt resource value: 2130837549
			public const int abc_list_selector_background_transition_holo_dark = 2130837549;
			
			// aapt resource value: 2130837550
			public const int abc_list_selector_background_transition_holo_light = 2130837550;
			
			// aapt resource value: 2130837551
			public const int abc_list_selector_disabled_holo_dark = 2130837551;
			
			// aapt resource value: 2130837552
			public const int abc_list_selector_disabled_holo_light = 2130837552;
			
			// aapt resource value: 2130837553
			public const int abc_list_selector_holo_dark = 2130837553;
			
			// aapt resource value: 2130837554
			public const int abc_list_selector_holo_light = 2130837554;
			
			// aapt resource value: 2130837555
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837555;
			
			// aapt resource value: 2130837556
			public const int abc_popup_background_mtrl_mult = 2130837556;
			
			// aapt resource value: 2130837557
			public const int abc_ratingbar_full_material = 2130837557;
			
			// aapt resource value: 2130837558
			public const int abc_ratingbar_indicator_material = 2130837558;
			
			// aapt resource value: 2130837559
			public const int abc_ratingbar_small_material = 2130837559;
			
			// aapt resource value: 2130837560
			public const int abc_scrubber_control_off_mtrl_alpha = 2130837560;
			
			// aapt resource value: 2130837561
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837561;
			
			// aapt resource value: 2130837562
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837562;
			
			// aapt resource value: 2130837563
			public const int abc_scrubber_primary_mtrl_alpha = 2130837563;
			
			// aapt resource value: 2130837564
			public const int abc_scrubber_track_mtrl_alpha = 2130837564;
			
			// aapt resource value: 2130837565
			public const int abc_seekbar_thumb_material = 2130837565;
			
			// aapt resource value: 2130837566
			public const int abc_seekbar_track_material = 2130837566;
			
			// aapt resource value: 2130837567
			public const int abc_spinner_mtrl_am_alpha = 2130837567;
			
			// aapt resource value: 2130837568
			public const int abc_spinner_textfield_background_material = 2130837568;
			
			// aapt resource value: 2130837569
			public const int abc_switch_thumb_material = 2130837569;
			
			// aapt resource value: 2130837570
			public const int abc_switch_track_mtrl_alpha = 2130837570;
			
			// aapt resource value: 2130837571
			public const int abc_tab_indicator_material = 2130837571;
			
			// aapt resource value: 2130837572
			public const int abc_tab_indicator_mtrl_alpha = 2130837572;
			
			// aapt resource value: 2130837573
			public const int abc_text_cursor_material = 2130837573;
			
			// aapt resource value: 2130837574
			public const int abc_textfield_activated_mtrl_alpha = 2130837574;
			
			// aapt resource value: 2130837575
			public const int abc_textfield_default_mtrl_alpha = 2130837575;
			
			// aapt resource value: 2130837576
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837576;
			
			// aapt resource value: 2130837577
			public const int abc_textfield_search_default_mtrl_alpha = 2130837577;
			
			// aapt resource value: 2130837578
			public const int abc_textfield_search_material = 2130837578;
			
			// aapt resource value: 2130837579
			public const int action_menu = 2130837579;
			
			// aapt resource value: 2130837580
			public const int action_other = 2130837580;
			
			// aapt resource value: 2130837581
			public const int action_search = 2130837581;
			
			// aapt resource value: 2130837582
			public const int actual_bets = 2130837582;
			
			// aapt resource value: 2130837583
			public const int add_bet_selector = 2130837583;
			
			// aapt resource value: 2130837584
			public const int addtime_ico = 2130837584;
			
			// aapt resource value: 2130837585
			public const int apptheme_progress_bg_holo_light = 2130837585;
			
			// aapt resource value: 2130837586
			public const int apptheme_progress_horizontal_holo_light = 2130837586;
			
			// aapt resource value: 2130837587
			public const int apptheme_progress_indeterminate_horizontal_holo_light = 2130837587;
			
			// aapt resource value: 2130837588
			public const int apptheme_progress_primary_holo_light = 2130837588;
			
			// aapt resource value: 2130837589
			public const int apptheme_progress_secondary_holo_light = 2130837589;
			
			// aapt resource value: 2130837590
			public const int apptheme_progressbar_indeterminate_holo1 = 2130837590;
			
			// aapt resource value: 2130837591
			public const int apptheme_progressbar_indeterminate_holo2 = 2130837591;
			
			// aapt resource value: 2130837592
			public const int apptheme_progressbar_indeterminate_holo3 = 2130837592;
			
			// aapt resource value: 2130837593
			public const int apptheme_progressbar_indeterminate_holo4 = 2130837593;
			
			// aapt resource value: 2130837594
			public const int apptheme_progressbar_indeterminate_holo5 = 2130837594;
			
			// aapt resource value: 2130837595
			public const int back_button = 2130837595;
			
			// aapt resource value: 2130837596
			public const int badge_circle = 2130837596;
			
			// aapt resource value: 2130837597
			public const int badge_rect = 2130837597;
			
			// aapt resource value: 2130837598
			public const int balance_menu = 2130837598;
			
			// aapt resource value: 2130837599
			public const int beeline_payment_logo = 2130837599;
			
			// aapt resource value: 2130837600
			public const int bets = 2130837600;
			
			// aapt resource value: 2130837601
			public const int bets_child_separator = 2130837601;
			
			// aapt resource value: 2130837602
			public const int bg_main_menu_button = 2130837602;
			
			// aapt resource value: 2130837603
			public const int bid = 2130837603;
			
			// aapt resource value: 2130837604
			public const int blue_button = 2130837604;
			
			// aapt resource value: 2130837605
			public const int blue_button_no_border = 2130837605;
			
			// aapt resource value: 2130837606
			public const int blue_button_no_border_rounded = 2130837606;
			
			// aapt resource value: 2130837607
			public const int blue_stroke_white_bg = 2130837607;
			
			// aapt resource value: 2130837608
			public const int border = 2130837608;
			
			// aapt resource value: 2130837609
			public const int bottom_dashes = 2130837609;
			
			// aapt resource value: 2130837610
			public const int bottom_stroke = 2130837610;
			
			// aapt resource value: 2130837611
			public const int btn_background = 2130837611;
			
			// aapt resource value: 2130837612
			public const int btn_next_news = 2130837612;
			
			// aapt resource value: 2130837613
			public const int btn_next_news_click = 2130837613;
			
			// aapt resource value: 2130837614
			public const int btn_next_news_disable = 2130837614;
			
			// aapt resource value: 2130837615
			public const int btn_prev_news = 2130837615;
			
			// aapt resource value: 2130837616
			public const int btn_prev_news_click = 2130837616;
			
			// aapt resource value: 2130837617
			public const int btn_prev_news_disable = 2130837617;
			
			// aapt resource value: 2130837618
			public const int button = 2130837618;
			
			// aapt resource value: 2130837619
			public const int buttons = 2130837619;
			
			// aapt resource value: 2130837620
			public const int calculated_bets = 2130837620;
			
			// aapt resource value: 2130837621
			public const int calendar_bg_selector = 2130837621;
			
			// aapt resource value: 2130837622
			public const int cart = 2130837622;
			
			// aapt resource value: 2130837623
			public const int cart_empty = 2130837623;
			
			// aapt resource value: 2130837624
			public const int checkbox_checked = 2130837624;
			
			// aapt resource value: 2130837625
			public const int checkbox_checked_blk = 2130837625;
			
			// aapt resource value: 2130837626
			public const int checkbox_checked_top = 2130837626;
			
			// aapt resource value: 2130837627
			public const int checkbox_unchecked = 2130837627;
			
			// aapt resource value: 2130837628
			public const int checkbox_unchecked_blk = 2130837628;
			
			// aapt resource value: 2130837629
			public const int checkbox_unchecked_top = 2130837629;
			
			// aapt resource value: 2130837630
			public const int click_highlighted = 2130837630;
			
			// aapt resource value: 2130837631
			public const int common_full_open_on_phone = 2130837631;
			
			// aapt resource value: 2130837632
			public const int common_google_signin_btn_icon_dark = 2130837632;
			
			// aapt resource value: 2130837633
			public const int common_google_signin_btn_icon_dark_disabled = 2130837633;
			
			// aapt resource value: 2130837634
			public const int common_google_signin_btn_icon_dark_focused = 2130837634;
			
			// aapt resource value: 2130837635
			public const int common_google_signin_btn_icon_dark_normal = 2130837635;
			
			// aapt resource value: 2130837636
			public const int common_google_signin_btn_icon_dark_pressed = 2130837636;
			
			// aapt resource value: 2130837637
			public const int common_google_signin_btn_icon_light = 2130837637;
			
			// aapt resource value: 2130837638
			public const int common_google_signin_btn_icon_light_disabled = 2130837638;
			
			// aapt resource value: 2130837639
			public const int common_google_signin_btn_icon_light_focused = 2130837639;
			
			// aapt resource value: 2130837640
			public const int common_google_signin_btn_icon_light_normal = 2130837640;
			
			// aapt resource value: 2130837641
			public const int common_google_signin_btn_icon_light_pressed = 2130837641;
			
			// aapt resource value: 2130837642
			public const int common_google_signin_btn_text_dark = 2130837642;
			
			// aapt resource value: 2130837643
			public const int common_google_signin_btn_text_dark_disabled = 2130837643;
			
			// aapt resource value: 2130837644
			public const int common_google_signin_btn_text_dark_focused = 2130837644;
			
			// aapt resource value: 2130837645
			public const int common_google_signin_btn_text_dark_normal = 2130837645;
			
			// aapt resource value: 2130837646
			public const int common_google_signin_btn_text_dark_pressed = 2130837646;
			
			// aapt resource value: 2130837647
			public const int common_google_signin_btn_text_light = 2130837647;
			
			// aapt resource value: 2130837648
			public const int common_google_signin_btn_text_light_disabled = 2130837648;
			
			// aapt resource value: 2130837649
			public const int common_google_signin_btn_text_light_focused = 2130837649;
			
			// aapt resource value: 2130837650
			public const int common_google_signin_btn_text_light_normal = 2130837650;
			
			// aapt resource value: 2130837651
			public const int common_google_signin_btn_text_light_pressed = 2130837651;
			
			// aapt resource value: 2130837652
			public const int common_ic_googleplayservices = 2130837652;
			
			// aapt resource value: 2130837653
			public const int common_plus_signin_btn_icon_dark = 2130837653;
			
			// aapt resource value: 2130837654
			public const int common_plus_signin_btn_icon_dark_disabled = 2130837654;
			
			// aapt resource value: 2130837655
			public const int common_plus_signin_btn_icon_dark_focused = 2130837655;
			
			// aapt resource value: 2130837656
			public const int common_plus_signin_btn_icon_dark_normal = 2130837656;
			
			// aapt resource value: 2130837657
			public const int common_plus_signin_btn_icon_dark_pressed = 2130837657;
			
			// aapt resource value: 2130837658
			public const int common_plus_signin_btn_icon_light = 2130837658;
			
			// aapt resource value: 2130837659
			public const int common_plus_signin_btn_icon_light_disabled = 2130837659;
			
			// aapt resource value: 2130837660
			public const int common_plus_signin_btn_icon_light_focused = 2130837660;
			
			// aapt resource value: 2130837661
			public const int common_plus_signin_btn_icon_light_normal = 2130837661;
			
			// aapt resource value: 2130837662
			public const int common_plus_signin_btn_icon_light_pressed = 2130837662;
			
			// aapt resource value: 2130837663
			public const int common_plus_signin_btn_text_dark = 2130837663;
			
			// aapt resource value: 2130837664
			public const int common_plus_signin_btn_text_dark_disabled = 2130837664;
			
			// aapt resource value: 2130837665
			public const int common_plus_signin_btn_text_dark_focused = 2130837665;
			
			// aapt resource value: 2130837666
			public const int common_plus_signin_btn_text_dark_normal = 2130837666;
			
			// aapt resource value: 2130837667
			public const int common_plus_signin_btn_text_dark_pressed = 2130837667;
			
			// aapt resource value: 2130837668
			public const int common_plus_signin_btn_text_light = 2130837668;
			
			// aapt resource value: 2130837669
			public const int common_plus_signin_btn_text_light_disabled = 2130837669;
			
			// aapt resource value: 2130837670
			public const int common_plus_signin_btn_text_light_focused = 2130837670;
			
			// aapt resource value: 2130837671
			public const int common_plus_signin_btn_text_light_normal = 2130837671;
			
			// aapt resource value: 2130837672
			public const int common_plus_signin_btn_text_light_pressed = 2130837672;
			
			// aapt resource value: 2130837673
			public const int container = 2130837673;
			
			// aapt resource value: 2130837674
			public const int custom_checkbox = 2130837674;
			
			// aapt resource value: 2130837675
			public const int custom_checkbox_centered = 2130837675;
			
			// aapt resource value: 2130837676
			public const int custom_checkbox_centered_black = 2130837676;
			
			// aapt resource value: 2130837677
			public const int date_button = 2130837677;
			
			// aapt resource value: 2130837678
			public const int date_button_text = 2130837678;
			
			// aapt resource value: 2130837679
			public const int default_sport_ico = 2130837679;
			
			// aapt resource value: 2130837680
			public const int default_sport_ico_large = 2130837680;
			
			// aapt resource value: 2130837681
			public const int design_fab_background = 2130837681;
			
			// aapt resource value: 2130837682
			public const int design_snackbar_background = 2130837682;
			
			// aapt resource value: 2130837683
			public const int down_arr = 2130837683;
			
			// aapt resource value: 2130837684
			public const int down_arr_sized = 2130837684;
			
			// aapt resource value: 2130837685
			public const int drawer_shadow_dark = 2130837685;
			
			// aapt resource value: 2130837686
			public const int drawer_shadow_light = 2130837686;
			
			// aapt resource value: 2130837687
			public const int empty_divider = 2130837687;
			
			// aapt resource value: 2130837688
			public const int en = 2130837688;
			
			// aapt resource value: 2130837689
			public const int even_clickable_row = 2130837689;
			
			// aapt resource value: 2130837690
			public const int event_data_red_selector = 2130837690;
			
			// aapt resource value: 2130837691
			public const int event_data_selector = 2130837691;
			
			// aapt resource value: 2130837692
			public const int event_title_selector = 2130837692;
			
			// aapt resource value: 2130837693
			public const int exit_app = 2130837693;
			
			// aapt resource value: 2130837694
			public const int exit_menu = 2130837694;
			
			// aapt resource value: 2130837695
			public const int fast_bet_ico = 2130837695;
			
			// aapt resource value: 2130837696
			public const int fast_bet_ico_inactive = 2130837696;
			
			// aapt resource value: 2130837697
			public const int fin_actions = 2130837697;
			
			// aapt resource value: 2130837698
			public const int first_scr_bets = 2130837698;
			
			// aapt resource value: 2130837699
			public const int first_scr_calendar = 2130837699;
			
			// aapt resource value: 2130837700
			public const int first_scr_help = 2130837700;
			
			// aapt resource value: 2130837701
			public const int first_scr_lanleza = 2130837701;
			
			// aapt resource value: 2130837702
			public const int first_scr_live_calendar = 2130837702;
			
			// aapt resource value: 2130837703
			public const int first_scr_live_result = 2130837703;
			
			// aapt resource value: 2130837704
			public const int first_scr_news = 2130837704;
			
			// aapt resource value: 2130837705
			public const int first_scr_result = 2130837705;
			
			// aapt resource value: 2130837706
			public const int first_scr_results = 2130837706;
			
			// aapt resource value: 2130837707
			public const int first_scr_settings = 2130837707;
			
			// aapt resource value: 2130837708
			public const int first_scr_toto = 2130837708;
			
			// aapt resource value: 2130837709
			public const int group_indicator = 2130837709;
			
			// aapt resource value: 2130837710
			public const int head_ptrn = 2130837710;
			
			// aapt resource value: 2130837711
			public const int ic_action_cancel = 2130837711;
			
			// aapt resource value: 2130837712
			public const int ic_action_collapse = 2130837712;
			
			// aapt resource value: 2130837713
			public const int ic_action_discard = 2130837713;
			
			// aapt resource value: 2130837714
			public const int ic_action_email = 2130837714;
			
			// aapt resource value: 2130837715
			public const int ic_action_event = 2130837715;
			
			// aapt resource value: 2130837716
			public const int ic_action_expand = 2130837716;
			
			// aapt resource value: 2130837717
			public const int ic_action_filter = 2130837717;
			
			// aapt resource value: 2130837718
			public const int ic_action_filter_disabled = 2130837718;
			
			// aapt resource value: 2130837719
			public const int ic_action_flash_off = 2130837719;
			
			// aapt resource value: 2130837720
			public const int ic_action_flash_on = 2130837720;
			
			// aapt resource value: 2130837721
			public const int ic_action_important = 2130837721;
			
			// aapt resource value: 2130837722
			public const int ic_action_new = 2130837722;
			
			// aapt resource value: 2130837723
			public const int ic_action_overflow = 2130837723;
			
			// aapt resource value: 2130837724
			public const int ic_action_person = 2130837724;
			
			// aapt resource value: 2130837725
			public const int ic_action_refresh = 2130837725;
			
			// aapt resource value: 2130837726
			public const int ic_action_remove = 2130837726;
			
			// aapt resource value: 2130837727
			public const int ic_action_save = 2130837727;
			
			// aapt resource value: 2130837728
			public const int ic_action_select_all = 2130837728;
			
			// aapt resource value: 2130837729
			public const int ic_action_settings = 2130837729;
			
			// aapt resource value: 2130837730
			public const int ic_action_warning = 2130837730;
			
			// aapt resource value: 2130837731
			public const int ic_drawer = 2130837731;
			
			// aapt resource value: 2130837732
			public const int ico_cart_btn = 2130837732;
			
			// aapt resource value: 2130837733
			public const int ico_live_cart_btn = 2130837733;
			
			// aapt resource value: 2130837734
			public const int ico_profile_btn = 2130837734;
			
			// aapt resource value: 2130837735
			public const int ico_sport_white_1 = 2130837735;
			
			// aapt resource value: 2130837736
			public const int ico_sport_white_10 = 2130837736;
			
			// aapt resource value: 2130837737
			public const int ico_sport_white_11 = 2130837737;
			
			// aapt resource value: 2130837738
			public const int ico_sport_white_12 = 2130837738;
			
			// aapt resource value: 2130837739
			public const int ico_sport_white_13 = 2130837739;
			
			// aapt resource value: 2130837740
			public const int ico_sport_white_14 = 2130837740;
			
			// aapt resource value: 2130837741
			public const int ico_sport_white_15 = 2130837741;
			
			// aapt resource value: 2130837742
			public const int ico_sport_white_16 = 2130837742;
			
			// aapt resource value: 2130837743
			public const int ico_sport_white_17 = 2130837743;
			
			// aapt resource value: 2130837744
			public const int ico_sport_white_18 = 2130837744;
			
			// aapt resource value: 2130837745
			public const int ico_sport_white_19 = 2130837745;
			
			// aapt resource value: 2130837746
			public const int ico_sport_white_2 = 2130837746;
			
			// aapt resource value: 2130837747
			public const int ico_sport_white_20 = 2130837747;
			
			// aapt resource value: 2130837748
			public const int ico_sport_white_21 = 2130837748;
			
			// aapt resource value: 2130837749
			public const int ico_sport_white_23 = 2130837749;
			
			// aapt resource value: 2130837750
			public const int ico_sport_white_24 = 2130837750;
			
			// aapt resource value: 2130837751
			public const int ico_sport_white_26 = 2130837751;
			
			// aapt resource value: 2130837752
			public const int ico_sport_white_3 = 2130837752;
			
			// aapt resource value: 2130837753
			public const int ico_sport_white_34 = 2130837753;
			
			// aapt resource value: 2130837754
			public const int ico_sport_white_35 = 2130837754;
			
			// aapt resource value: 2130837755
			public const int ico_sport_white_36 = 2130837755;
			
			// aapt resource value: 2130837756
			public const int ico_sport_white_37 = 2130837756;
			
			// aapt resource value: 2130837757
			public const int ico_sport_white_38 = 2130837757;
			
			// aapt resource value: 2130837758
			public const int ico_sport_white_39 = 2130837758;
			
			// aapt resource value: 2130837759
			public const int ico_sport_white_4 = 2130837759;
			
			// aapt resource value: 2130837760
			public const int ico_sport_white_40 = 2130837760;
			
			// aapt resource value: 2130837761
			public const int ico_sport_white_41 = 2130837761;
			
			// aapt resource value: 2130837762
			public const int ico_sport_white_42 = 2130837762;
			
			// aapt resource value: 2130837763
			public const int ico_sport_white_43 = 2130837763;
			
			// aapt resource value: 2130837764
			public const int ico_sport_white_44 = 2130837764;
			
			// aapt resource value: 2130837765
			public const int ico_sport_white_45 = 2130837765;
			
			// aapt resource value: 2130837766
			public const int ico_sport_white_46 = 2130837766;
			
			// aapt resource value: 2130837767
			public const int ico_sport_white_47 = 2130837767;
			
			// aapt resource value: 2130837768
			public const int ico_sport_white_48 = 2130837768;
			
			// aapt resource value: 2130837769
			public const int ico_sport_white_49 = 2130837769;
			
			// aapt resource value: 2130837770
			public const int ico_sport_white_5 = 2130837770;
			
			// aapt resource value: 2130837771
			public const int ico_sport_white_50 = 2130837771;
			
			// aapt resource value: 2130837772
			public const int ico_sport_white_51 = 2130837772;
			
			// aapt resource value: 2130837773
			public const int ico_sport_white_52 = 2130837773;
			
			// aapt resource value: 2130837774
			public const int ico_sport_white_53 = 2130837774;
			
			// aapt resource value: 2130837775
			public const int ico_sport_white_54 = 2130837775;
			
			// aapt resource value: 2130837776
			public const int ico_sport_white_55 = 2130837776;
			
			// aapt resource value: 2130837777
			public const int ico_sport_white_56 = 2130837777;
			
			// aapt resource value: 2130837778
			public const int ico_sport_white_57 = 2130837778;
			
			// aapt resource value: 2130837779
			public const int ico_sport_white_58 = 2130837779;
			
			// aapt resource value: 2130837780
			public const int ico_sport_white_59 = 2130837780;
			
			// aapt resource value: 2130837781
			public const int ico_sport_white_6 = 2130837781;
			
			// aapt resource value: 2130837782
			public const int ico_sport_white_60 = 2130837782;
			
			// aapt resource value: 2130837783
			public const int ico_sport_white_61 = 2130837783;
			
			// aapt resource value: 2130837784
			public const int ico_sport_white_62 = 2130837784;
			
			// aapt resource value: 2130837785
			public const int ico_sport_white_63 = 2130837785;
			
			// aapt resource value: 2130837786
			public const int ico_sport_white_65 = 2130837786;
			
			// aapt resource value: 2130837787
			public const int ico_sport_white_66 = 2130837787;
			
			// aapt resource value: 2130837788
			public const int ico_sport_white_67 = 2130837788;
			
			// aapt resource value: 2130837789
			public const int ico_sport_white_68 = 2130837789;
			
			// aapt resource value: 2130837790
			public const int ico_sport_white_69 = 2130837790;
			
			// aapt resource value: 2130837791
			public const int ico_sport_white_7 = 2130837791;
			
			// aapt resource value: 2130837792
			public const int ico_sport_white_70 = 2130837792;
			
			// aapt resource value: 2130837793
			public const int ico_sport_white_71 = 2130837793;
			
			// aapt resource value: 2130837794
			public const int ico_sport_white_72 = 2130837794;
			
			// aapt resource value: 2130837795
			public const int ico_sport_white_73 = 2130837795;
			
			// aapt resource value: 2130837796
			public const int ico_sport_white_74 = 2130837796;
			
			// aapt resource value: 2130837797
			public const int ico_sport_white_75 = 2130837797;
			
			// aapt resource value: 2130837798
			public const int ico_sport_white_8 = 2130837798;
			
			// aapt resource value: 2130837799
			public const int ico_sport_white_9 = 2130837799;
			
			// aapt resource value: 2130837800
			public const int items_count = 2130837800;
			
			// aapt resource value: 2130837801
			public const int launcher_logo_beltetra = 2130837801;
			
			// aapt resource value: 2130837802
			public const int launcher_logo_beltetra_no_back = 2130837802;
			
			// aapt resource value: 2130837803
			public const int left_dashes = 2130837803;
			
			// aapt resource value: 2130837804
			public const int left_stroke = 2130837804;
			
			// aapt resource value: 2130837805
			public const int lightblue_stroke = 2130837805;
			
			// aapt resource value: 2130837806
			public const int list_arrow = 2130837806;
			
			// aapt resource value: 2130837807
			public const int list_selector = 2130837807;
			
			// aapt resource value: 2130837808
			public const int list_view_dashes = 2130837808;
			
			// aapt resource value: 2130837809
			public const int lanleza = 2130837809;
			
			// aapt resource value: 2130837810
			public const int live_calendar = 2130837810;
			
			// aapt resource value: 2130837811
			public const int live_cart = 2130837811;
			
			// aapt resource value: 2130837812
			public const int live_help = 2130837812;
			
			// aapt resource value: 2130837813
			public const int live_results = 2130837813;
			
			// aapt resource value: 2130837814
			public const int live_scores_text_selector = 2130837814;
			
			// aapt resource value: 2130837815
			public const int loss_bet_bg = 2130837815;
			
			// aapt resource value: 2130837816
			public const int main_badge = 2130837816;
			
			// aapt resource value: 2130837817
			public const int main_button = 2130837817;
			
			// aapt resource value: 2130837818
			public const int main_live_badge = 2130837818;
			
			// aapt resource value: 2130837819
			public const int main_news_button = 2130837819;
			
			// aapt resource value: 2130837820
			public const int main_next_news_button = 2130837820;
			
			// aapt resource value: 2130837821
			public const int main_prev_news_button = 2130837821;
			
			// aapt resource value: 2130837822
			public const int main_sub_button = 2130837822;
			
			// aapt resource value: 2130837823
			public const int megaphone_payment_logo = 2130837823;
			
			// aapt resource value: 2130837824
			public const int messange_ico = 2130837824;
			
			// aapt resource value: 2130837825
			public const int moneyback_bet_bg = 2130837825;
			
			// aapt resource value: 2130837826
			public const int mts_payment_logo = 2130837826;
			
			// aapt resource value: 2130837866
			public const int notification_template_icon_bg = 2130837866;
			
			// aapt resource value: 2130837827
			public const int odd_clickable_row = 2130837827;
			
			// aapt resource value: 2130837828
			public const int odinars_only_bg = 2130837828;
			
			// aapt resource value: 2130837829
			public const int only_single_ico = 2130837829;
			
			// aapt resource value: 2130837830
			public const int page_buttons = 2130837830;
			
			// aapt resource value: 2130837831
			public const int payment_add = 2130837831;
			
			// aapt resource value: 2130837832
			public const int payment_out = 2130837832;
			
			// aapt resource value: 2130837833
			public const int payment_rem = 2130837833;
			
			// aapt resource value: 2130837834
			public const int pays_history = 2130837834;
			
			// aapt resource value: 2130837835
			public const int profile_menu = 2130837835;
			
			// aapt resource value: 2130837836
			public const int results = 2130837836;
			
			// aapt resource value: 2130837837
			public const int selector = 2130837837;
			
			// aapt resource value: 2130837838
			public const int settings = 2130837838;
			
			// aapt resource value: 2130837839
			public const int shadow = 2130837839;
			
			// aapt resource value: 2130837840
			public const int shadow_inverted = 2130837840;
			
			// aapt resource value: 2130837841
			public const int stat_icon = 2130837841;
			
			// aapt resource value: 2130837842
			public const int stats = 2130837842;
			
			// aapt resource value: 2130837843
			public const int tab_background_select = 2130837843;
			
			// aapt resource value: 2130837844
			public const int text_selector = 2130837844;
			
			// aapt resource value: 2130837845
			public const int text_selector_darkblue = 2130837845;
			
			// aapt resource value: 2130837846
			public const int tiled_background = 2130837846;
			
			// aapt resource value: 2130837847
			public const int top_cart_ico = 2130837847;
			
			// aapt resource value: 2130837848
			public const int top_collapseall_ico = 2130837848;
			
			// aapt resource value: 2130837849
			public const int top_dashes = 2130837849;
			
			// aapt resource value: 2130837850
			public const int top_expandall_ico = 2130837850;
			
			// aapt resource value: 2130837851
			public const int top_filter_ico = 2130837851;
			
			// aapt resource value: 2130837852
			public const int top_filter_ico_inactive = 2130837852;
			
			// aapt resource value: 2130837853
			public const int top_live_cart_ico = 2130837853;
			
			// aapt resource value: 2130837854
			public const int top_menu_lng_en = 2130837854;
			
			// aapt resource value: 2130837855
			public const int top_menu_lng_mk = 2130837855;
			
			// aapt resource value: 2130837856
			public const int top_menu_lng_ru = 2130837856;
			
			// aapt resource value: 2130837857
			public const int top_refresh_ico = 2130837857;
			
			// aapt resource value: 2130837858
			public const int top_thin_stroke = 2130837858;
			
			// aapt resource value: 2130837859
			public const int top_verticaldots_ico = 2130837859;
			
			// aapt resource value: 2130837860
			public const int toto = 2130837860;
			
			// aapt resource value: 2130837861
			public const int toto_random = 2130837861;
			
			// aapt resource value: 2130837862
			public const int up_arr = 2130837862;
			
			// aapt resource value: 2130837863
			public const int up_arr_sized = 2130837863;
			
			// aapt resource value: 2130837864
			public const int white_bg_bottom_dashes = 2130837864;
			
			// aapt resource value: 2130837865
			public const int win_bet_bg = 2130837865;
		}
	}
}
#pragma warning restore 1591
