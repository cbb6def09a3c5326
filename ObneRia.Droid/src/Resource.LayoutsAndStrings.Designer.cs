#pragma warning disable 1591

namespace ObneRia.Droid {
    public partial class Resource {
        
        public partial class String {
            
            public const int ApplicationName = 2131755008;
            
            public const int Hello = 2131755009;
            
            public const int PackageName = 2131755010;
            
            public const int VersionName = 2131755011;
            
            public const int abc_action_bar_home_description = 2131755012;
            
            public const int abc_action_bar_home_description_format = 2131755013;
            
            public const int abc_action_bar_home_subtitle_description_format = 2131755014;
            
            public const int abc_action_bar_up_description = 2131755015;
            
            public const int abc_action_menu_overflow_description = 2131755016;
            
            public const int abc_action_mode_done = 2131755017;
            
            public const int abc_activity_chooser_view_see_all = 2131755018;
            
            public const int abc_activitychooserview_choose_application = 2131755019;
            
            public const int abc_capital_off = 2131755020;
            
            public const int abc_capital_on = 2131755021;
            
            public const int abc_font_family_body_1_material = 2131755022;
            
            public const int abc_font_family_body_2_material = 2131755023;
            
            public const int abc_font_family_button_material = 2131755024;
            
            public const int abc_font_family_caption_material = 2131755025;
            
            public const int abc_font_family_display_1_material = 2131755026;
            
            public const int abc_font_family_display_2_material = 2131755027;
            
            public const int abc_font_family_display_3_material = 2131755028;
            
            public const int abc_font_family_display_4_material = 2131755029;
            
            public const int abc_font_family_headline_material = 2131755030;
            
            public const int abc_font_family_menu_material = 2131755031;
            
            public const int abc_font_family_subhead_material = 2131755032;
            
            public const int abc_font_family_title_material = 2131755033;
            
            public const int abc_search_hint = 2131755034;
            
            public const int abc_searchview_description_clear = 2131755035;
            
            public const int abc_searchview_description_query = 2131755036;
            
            public const int abc_searchview_description_search = 2131755037;
            
            public const int abc_searchview_description_submit = 2131755038;
            
            public const int abc_searchview_description_voice = 2131755039;
            
            public const int abc_shareactionprovider_share_with = 2131755040;
            
            public const int abc_shareactionprovider_share_with_application = 2131755041;
            
            public const int abc_toolbar_collapse_description = 2131755042;
            
            public const int app_name = 2131755043;
            
            public const int appbar_scrolling_view_behavior = 2131755044;
            
            public const int bottom_sheet_behavior = 2131755045;
            
            public const int bt_add_card = 2131755046;
            
            public const int bt_card_details = 2131755047;
            
            public const int bt_card_not_accepted = 2131755048;
            
            public const int bt_card_number_invalid = 2131755049;
            
            public const int bt_card_number_required = 2131755050;
            
            public const int bt_cid = 2131755051;
            
            public const int bt_confirm = 2131755052;
            
            public const int bt_confirm_enrollment = 2131755053;
            
            public const int bt_country_code_invalid = 2131755054;
            
            public const int bt_country_code_required = 2131755055;
            
            public const int bt_cvc = 2131755056;
            
            public const int bt_cvn = 2131755057;
            
            public const int bt_cvv = 2131755058;
            
            public const int bt_cvv_invalid = 2131755059;
            
            public const int bt_cvv_required = 2131755060;
            
            public const int bt_descriptor_amex = 2131755061;
            
            public const int bt_descriptor_android_pay = 2131755062;
            
            public const int bt_descriptor_diners = 2131755063;
            
            public const int bt_descriptor_discover = 2131755064;
            
            public const int bt_descriptor_google_pay = 2131755065;
            
            public const int bt_descriptor_jcb = 2131755066;
            
            public const int bt_descriptor_maestro = 2131755067;
            
            public const int bt_descriptor_mastercard = 2131755068;
            
            public const int bt_descriptor_pay_with_venmo = 2131755069;
            
            public const int bt_descriptor_paypal = 2131755070;
            
            public const int bt_descriptor_unionpay = 2131755071;
            
            public const int bt_descriptor_unknown = 2131755072;
            
            public const int bt_descriptor_visa = 2131755073;
            
            public const int bt_expiration_invalid = 2131755074;
            
            public const int bt_expiration_required = 2131755075;
            
            public const int bt_form_hint_card_number = 2131755076;
            
            public const int bt_form_hint_country_code = 2131755077;
            
            public const int bt_form_hint_cvv = 2131755078;
            
            public const int bt_form_hint_expiration = 2131755079;
            
            public const int bt_form_hint_mobile_number = 2131755080;
            
            public const int bt_form_hint_postal_code = 2131755081;
            
            public const int bt_mobile_number_invalid = 2131755082;
            
            public const int bt_mobile_number_required = 2131755083;
            
            public const int bt_month = 2131755084;
            
            public const int bt_next = 2131755085;
            
            public const int bt_other = 2131755086;
            
            public const int bt_postal_code_invalid = 2131755087;
            
            public const int bt_postal_code_required = 2131755088;
            
            public const int bt_recent = 2131755089;
            
            public const int bt_scan_with_card_io = 2131755090;
            
            public const int bt_select_payment_method = 2131755091;
            
            public const int bt_sms_code = 2131755092;
            
            public const int bt_sms_code_required = 2131755093;
            
            public const int bt_sms_code_sent_to = 2131755094;
            
            public const int bt_unionpay_mobile_number_explanation = 2131755095;
            
            public const int bt_unionpay_sms_code_invalid = 2131755096;
            
            public const int bt_use_a_different_phone_number = 2131755097;
            
            public const int bt_year = 2131755098;
            
            public const int character_counter_pattern = 2131755099;
            
            public const int common_google_play_services_enable_button = 2131755100;
            
            public const int common_google_play_services_enable_text = 2131755101;
            
            public const int common_google_play_services_enable_title = 2131755102;
            
            public const int common_google_play_services_install_button = 2131755103;
            
            public const int common_google_play_services_install_text = 2131755104;
            
            public const int common_google_play_services_install_title = 2131755105;
            
            public const int common_google_play_services_notification_ticker = 2131755106;
            
            public const int common_google_play_services_unknown_issue = 2131755107;
            
            public const int common_google_play_services_unsupported_text = 2131755108;
            
            public const int common_google_play_services_update_button = 2131755109;
            
            public const int common_google_play_services_update_text = 2131755110;
            
            public const int common_google_play_services_update_title = 2131755111;
            
            public const int common_google_play_services_updating_text = 2131755112;
            
            public const int common_google_play_services_wear_update_text = 2131755113;
            
            public const int common_open_on_phone = 2131755114;
            
            public const int common_signin_button_text = 2131755115;
            
            public const int common_signin_button_text_long = 2131755116;
            
            public const int default_web_client_id = 2131755117;
            
            public const int demo_max_label = 2131755118;
            
            public const int demo_min_label = 2131755119;
            
            public const int fcm_fallback_notification_channel_label = 2131755120;
            
            public const int firebase_database_url = 2131755121;
            
            public const int gcm_defaultSenderId = 2131755122;
            
            public const int google_api_key = 2131755123;
            
            public const int google_app_id = 2131755124;
            
            public const int google_crash_reporting_api_key = 2131755125;
            
            public const int google_storage_bucket = 2131755126;
            
            public const int library_name = 2131755127;
            
            public const int mr_button_content_description = 2131755128;
            
            public const int mr_cast_button_connected = 2131755129;
            
            public const int mr_cast_button_connecting = 2131755130;
            
            public const int mr_cast_button_disconnected = 2131755131;
            
            public const int mr_chooser_searching = 2131755132;
            
            public const int mr_chooser_title = 2131755133;
            
            public const int mr_controller_album_art = 2131755134;
            
            public const int mr_controller_casting_screen = 2131755135;
            
            public const int mr_controller_close_description = 2131755136;
            
            public const int mr_controller_collapse_group = 2131755137;
            
            public const int mr_controller_disconnect = 2131755138;
            
            public const int mr_controller_expand_group = 2131755139;
            
            public const int mr_controller_no_info_available = 2131755140;
            
            public const int mr_controller_no_media_selected = 2131755141;
            
            public const int mr_controller_pause = 2131755142;
            
            public const int mr_controller_play = 2131755143;
            
            public const int mr_controller_stop = 2131755144;
            
            public const int mr_controller_stop_casting = 2131755145;
            
            public const int mr_controller_volume_slider = 2131755146;
            
            public const int mr_system_route_name = 2131755147;
            
            public const int mr_user_route_category_name = 2131755148;
            
            public const int password_toggle_content_description = 2131755149;
            
            public const int path_password_eye = 2131755150;
            
            public const int path_password_eye_mask_strike_through = 2131755151;
            
            public const int path_password_eye_mask_visible = 2131755152;
            
            public const int path_password_strike_through = 2131755153;
            
            public const int search_menu_title = 2131755154;
            
            public const int status_bar_notification_info_overflow = 2131755155;
            
            public const int str_continue = 2131755156;
            
            public const int str_delivery = 2131755157;
            
            public const int str_do_not_sell = 2131755158;
            
            public const int str_estimated_subtotal = 2131755159;
            
            public const int str_excludes_fees = 2131755160;
            
            public const int str_hide = 2131755161;
            
            public const int str_quantity = 2131755162;
            
            public const int str_section = 2131755163;
            
            public const int str_show = 2131755164;
            
            public const int unicode_down_arrow = 2131755165;
            
            public const int wallet_buy_button_place_holder = 2131755166;
            
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
        
        public partial class Raw {
            
            public const int tokenize_credit_card_mutation = 2131689472;
            
            static Raw() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Raw() {
            }
        }
        
        public partial class Mipmap {
            
            public const int ic_launcher = 2131623936;
            
            public const int ic_round_launcher = 2131623937;
            
            static Mipmap() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        
        public partial class Menu {
            
            public const int bt_card_io = 2131558400;
            
            public const int new_counter_menu = 2131558401;
            
            static Menu() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        public partial class Layout {
            
            public const int abc_action_bar_title_item = 2131492864;
            
            public const int abc_action_bar_up_container = 2131492865;
            
            public const int abc_action_bar_view_list_nav_layout = 2131492866;
            
            public const int abc_action_menu_item_layout = 2131492867;
            
            public const int abc_action_menu_layout = 2131492868;
            
            public const int abc_action_mode_bar = 2131492869;
            
            public const int abc_action_mode_close_item_material = 2131492870;
            
            public const int abc_activity_chooser_view = 2131492871;
            
            public const int abc_activity_chooser_view_list_item = 2131492872;
            
            public const int abc_alert_dialog_button_bar_material = 2131492873;
            
            public const int abc_alert_dialog_material = 2131492874;
            
            public const int abc_alert_dialog_title_material = 2131492875;
            
            public const int abc_dialog_title_material = 2131492876;
            
            public const int abc_expanded_menu_layout = 2131492877;
            
            public const int abc_list_menu_item_checkbox = 2131492878;
            
            public const int abc_list_menu_item_icon = 2131492879;
            
            public const int abc_list_menu_item_layout = 2131492880;
            
            public const int abc_list_menu_item_radio = 2131492881;
            
            public const int abc_popup_menu_header_item_layout = 2131492882;
            
            public const int abc_popup_menu_item_layout = 2131492883;
            
            public const int abc_screen_content_include = 2131492884;
            
            public const int abc_screen_simple = 2131492885;
            
            public const int abc_screen_simple_overlay_action_mode = 2131492886;
            
            public const int abc_screen_toolbar = 2131492887;
            
            public const int abc_search_dropdown_item_icons_2line = 2131492888;
            
            public const int abc_search_view = 2131492889;
            
            public const int abc_select_dialog_material = 2131492890;
            
            public const int address_appbar = 2131492891;
            
            public const int address_recyclerview = 2131492892;
            
            public const int address_view = 2131492893;
            
            public const int addresses_appbar = 2131492894;
            
            public const int addresses_view = 2131492895;
            
            public const int basicinfo_appbar = 2131492896;
            
            public const int basicinfo_view = 2131492897;
            
            public const int bt_add_card = 2131492898;
            
            public const int bt_add_card_activity = 2131492899;
            
            public const int bt_animated_button_view = 2131492900;
            
            public const int bt_card_form_fields = 2131492901;
            
            public const int bt_drop_in_activity = 2131492902;
            
            public const int bt_edit_card = 2131492903;
            
            public const int bt_enrollment_card = 2131492904;
            
            public const int bt_expiration_date_item = 2131492905;
            
            public const int bt_expiration_date_sheet = 2131492906;
            
            public const int bt_payment_method_list_item = 2131492907;
            
            public const int bt_section_divider = 2131492908;
            
            public const int bt_vaulted_payment_method_card = 2131492909;
            
            public const int changepassword_appbar = 2131492910;
            
            public const int changepassword_view = 2131492911;
            
            public const int checkout_appbar = 2131492912;
            
            public const int checkout_view = 2131492913;
            
            public const int design_bottom_navigation_item = 2131492914;
            
            public const int design_bottom_sheet_dialog = 2131492915;
            
            public const int design_layout_snackbar = 2131492916;
            
            public const int design_layout_snackbar_include = 2131492917;
            
            public const int design_layout_tab_icon = 2131492918;
            
            public const int design_layout_tab_text = 2131492919;
            
            public const int design_menu_item_action_area = 2131492920;
            
            public const int design_navigation_item = 2131492921;
            
            public const int design_navigation_item_header = 2131492922;
            
            public const int design_navigation_item_separator = 2131492923;
            
            public const int design_navigation_item_subheader = 2131492924;
            
            public const int design_navigation_menu = 2131492925;
            
            public const int design_navigation_menu_item = 2131492926;
            
            public const int design_text_input_password_icon = 2131492927;
            
            public const int eventdetail_appbar = 2131492928;
            
            public const int eventdetail_membership_view = 2131492929;
            
            public const int eventdetail_pre_checkout_popup = 2131492930;
            
            public const int eventdetail_quantityfilter_recyclerview = 2131492931;
            
            public const int eventdetail_quantityfilter_recyclerview_dialog = 2131492932;
            
            public const int eventdetail_ticket_quantity_selection = 2131492933;
            
            public const int eventdetail_ticket_recyclerview = 2131492934;
            
            public const int eventdetail_view = 2131492935;
            
            public const int eventInfo_dialog = 2131492936;
            
            public const int filters_appbar = 2131492937;
            
            public const int filters_view = 2131492938;
            
            public const int forgotpassword_appbar = 2131492939;
            
            public const int forgotpassword_view = 2131492940;
            
            public const int loading = 2131492941;
            
            public const int loading_indicator_view = 2131492942;
            
            public const int loadingimage = 2131492943;
            
            public const int loadingprogress = 2131492944;
            
            public const int location_item_view = 2131492945;
            
            public const int location_selector_view = 2131492946;
            
            public const int locationbutton_navbar_view = 2131492947;
            
            public const int locationbutton_view = 2131492948;
            
            public const int login_appbar = 2131492949;
            
            public const int login_register_view = 2131492950;
            
            public const int login_view = 2131492951;
            
            public const int main_appbar = 2131492952;
            
            public const int main_feedsegment_recyclerview = 2131492953;
            
            public const int main_feedtypecategory_recyclerview = 2131492954;
            
            public const int main_mainfeed_view = 2131492955;
            
            public const int main_searchbar_toolbar = 2131492956;
            
            public const int main_toolbar = 2131492957;
            
            public const int mainfeed_imageandtextv1 = 2131492958;
            
            public const int mainfeed_imageandtextv1_nocategories = 2131492959;
            
            public const int mainfeed_imageandtextv1_singleitem = 2131492960;
            
            public const int mainfeed_imageandtextv1_singleitem_recyclerview = 2131492961;
            
            public const int mainfeed_imageandtextv2 = 2131492962;
            
            public const int mainfeed_imageandtextv2_nocategories = 2131492963;
            
            public const int mainfeed_imageandtextv2_singleitem = 2131492964;
            
            public const int mainfeed_imageandtextv2_singleitem_recyclerview = 2131492965;
            
            public const int mainfeed_imageandtextv3 = 2131492966;
            
            public const int mainfeed_imageandtextv3_nocategories = 2131492967;
            
            public const int mainfeed_imageandtextv3_singleitem = 2131492968;
            
            public const int mainfeed_imageandtextv3_singleitem_recyclerview = 2131492969;
            
            public const int mainfeed_imageandtextv4 = 2131492970;
            
            public const int mainfeed_imageandtextv4_nocategories = 2131492971;
            
            public const int mainfeed_imageandtextv4_singleitem = 2131492972;
            
            public const int mainfeed_imageandtextv4_singleitem_recyclerview = 2131492973;
            
            public const int mainfeed_textv1 = 2131492974;
            
            public const int mainfeed_textv1_nocategories = 2131492975;
            
            public const int mainfeed_textv1_singleitem = 2131492976;
            
            public const int mainfeed_textv1_singleitem_recyclerview = 2131492977;
            
            public const int mainfeed_textv2 = 2131492978;
            
            public const int mainfeed_textv2_nocategories = 2131492979;
            
            public const int mainfeed_textv2_singleitem = 2131492980;
            
            public const int mainfeed_textv2_singleitem_recyclerview = 2131492981;
            
            public const int membership_appbar = 2131492982;
            
            public const int membership_ticket_recyclerview = 2131492983;
            
            public const int membership_view = 2131492984;
            
            public const int mr_chooser_dialog = 2131492985;
            
            public const int mr_chooser_list_item = 2131492986;
            
            public const int mr_controller_material_dialog_b = 2131492987;
            
            public const int mr_controller_volume_item = 2131492988;
            
            public const int mr_playback_control = 2131492989;
            
            public const int mr_volume_control = 2131492990;
            
            public const int navbar_toolbar = 2131492991;
            
            public const int navbutton_view = 2131492992;
            
            public const int notification_action = 2131492993;
            
            public const int notification_action_tombstone = 2131492994;
            
            public const int notification_media_action = 2131492995;
            
            public const int notification_media_cancel_action = 2131492996;
            
            public const int notification_template_big_media = 2131492997;
            
            public const int notification_template_big_media_custom = 2131492998;
            
            public const int notification_template_big_media_narrow = 2131492999;
            
            public const int notification_template_big_media_narrow_custom = 2131493000;
            
            public const int notification_template_custom_big = 2131493001;
            
            public const int notification_template_icon_group = 2131493002;
            
            public const int notification_template_lines_media = 2131493003;
            
            public const int notification_template_media = 2131493004;
            
            public const int notification_template_media_custom = 2131493005;
            
            public const int notification_template_part_chronometer = 2131493006;
            
            public const int notification_template_part_time = 2131493007;
            
            public const int orderitem_appbar = 2131493008;
            
            public const int orderitem_recyclerview = 2131493009;
            
            public const int orderitem_view = 2131493010;
            
            public const int profile_appbar = 2131493011;
            
            public const int profile_view = 2131493012;
            
            public const int recent_search_history_recyclerview = 2131493013;
            
            public const int referral_appbar = 2131493014;
            
            public const int referral_view = 2131493015;
            
            public const int register_appbar = 2131493016;
            
            public const int register_view = 2131493017;
            
            public const int search_appbar = 2131493018;
            
            public const int search_eventresult_view = 2131493019;
            
            public const int search_header_eventresult_view = 2131493020;
            
            public const int search_searchbar_toolbar = 2131493021;
            
            public const int search_suggestion_event_view = 2131493022;
            
            public const int search_suggestion_eventwithheader_view = 2131493023;
            
            public const int search_suggestion_performer_view = 2131493024;
            
            public const int search_suggestion_performers_view = 2131493025;
            
            public const int search_suggestion_venue_view = 2131493026;
            
            public const int search_suggestion_venues_view = 2131493027;
            
            public const int search_suggestions_view = 2131493028;
            
            public const int search_textv1 = 2131493029;
            
            public const int search_textv1_header = 2131493030;
            
            public const int search_view = 2131493031;
            
            public const int searchbar = 2131493032;
            
            public const int searchresult_appbar = 2131493033;
            
            public const int searchresult_toolbar = 2131493034;
            
            public const int select_dialog_item_material = 2131493035;
            
            public const int select_dialog_multichoice_material = 2131493036;
            
            public const int select_dialog_singlechoice_material = 2131493037;
            
            public const int setting_appbar = 2131493038;
            
            public const int setting_selector_tab = 2131493039;
            
            public const int setting_selector_tabwithheader = 2131493040;
            
            public const int setting_selector_textinput = 2131493041;
            
            public const int setting_view = 2131493042;
            
            public const int spinner_dialog = 2131493043;
            
            public const int spinner_dialog_row = 2131493044;
            
            public const int splash_intro_view = 2131493045;
            
            public const int splash_setup_view = 2131493046;
            
            public const int SplashScreen = 2131493047;
            
            public const int support_simple_spinner_dropdown_item = 2131493048;
            
            public const int verifyemail_appbar = 2131493049;
            
            public const int verifyemail_view = 2131493050;
            
            public const int wallet_test_layout = 2131493051;
            
            public const int web_appbar = 2131493052;
            
            public const int web_view = 2131493053;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Layout() {
            }
        }

        public partial class Interpolator {

            private Interpolator() {
            }
        }
    }
}

#pragma warning restore 1591
