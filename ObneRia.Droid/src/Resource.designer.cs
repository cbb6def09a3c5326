#pragma warning disable 1591

namespace ObneRia.Droid {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		public partial class Id {
			
			public const int AboutUs = 2131296256;
			
			public const int BasicInfo = 2131296257;
			
			public const int ChangePassword = 2131296258;
			
			public const int CheckoutView = 2131296259;
			
			public const int ContactSupport = 2131296260;
			
			public const int DoNotSell = 2131296261;
			
			public const int EventDetailMembershipView = 2131296262;
			
			public const int EventDetailView = 2131296263;
			
			public const int EventFeedItem = 2131296264;
			
			public const int EventFeedItemMain = 2131296265;
			
			public const int EventFeedItemText = 2131296266;
			
			public const int EventFeedType = 2131296267;
			
			public const int EventSuggestionsItem = 2131296268;
			
			public const int FeedTypeCategory = 2131296269;
			
			public const int FiltersView = 2131296270;
			
			public const int ForgotPasswordView = 2131296271;
			
			public const int Location = 2131296272;
			
			public const int LocationItemWrapper = 2131296273;
			
			public const int LocationSelectorView = 2131296274;
			
			public const int LoginView = 2131296275;
			
			public const int Logout = 2131296276;
			
			public const int MainFeedView = 2131296277;
			
			public const int MainFeedWrapper = 2131296278;
			
			public const int MembershipView = 2131296279;
			
			public const int MvvmCrossTagId = 2131296280;
			
			public const int MvxBindingTagUnique = 2131296281;
			
			public const int OrderItem = 2131296282;
			
			public const int OrderItemView = 2131296283;
			
			public const int PerformerSuggestionsItem = 2131296284;
			
			public const int PerformerSuggestionsType = 2131296285;
			
			public const int Price_lable = 2131296286;
			
			public const int PrivacyPolicy = 2131296287;
			
			public const int ProfileView = 2131296288;
			
			public const int QuantityFiltersWrapper = 2131296289;
			
			public const int Quantity_lable = 2131296290;
			
			public const int RateApp = 2131296291;
			
			public const int RecentSearchHistoryItem = 2131296292;
			
			public const int RecentSearchHistoryItemRecyclerView = 2131296293;
			
			public const int RecentSearchHistoryItemWrapper = 2131296294;
			
			public const int ReferralView = 2131296295;
			
			public const int RegisterView = 2131296296;
			
			public const int SearchResultItem = 2131296297;
			
			public const int SearchResultsWrapper = 2131296298;
			
			public const int SearchView = 2131296299;
			
			public const int SettingView = 2131296300;
			
			public const int ShippingAddress = 2131296301;
			
			public const int SingleFeedItem = 2131296302;
			
			public const int SplashSetUpView = 2131296303;
			
			public const int SuggestionsItemWrapper = 2131296304;
			
			public const int SuggestionsView = 2131296305;
			
			public const int TermsPolicy = 2131296306;
			
			public const int TicketItem = 2131296307;
			
			public const int TicketNotes = 2131296308;
			
			public const int TicketsWrapper = 2131296309;
			
			public const int VenueSuggestionsItem = 2131296310;
			
			public const int VenueSuggestionsType = 2131296311;
			
			public const int VerifyEmailView = 2131296312;
			
			public const int action0 = 2131296313;
			
			public const int action_bar = 2131296314;
			
			public const int action_bar_activity_content = 2131296315;
			
			public const int action_bar_container = 2131296316;
			
			public const int action_bar_root = 2131296317;
			
			public const int action_bar_spinner = 2131296318;
			
			public const int action_bar_subtitle = 2131296319;
			
			public const int action_bar_title = 2131296320;
			
			public const int action_container = 2131296321;
			
			public const int action_context_bar = 2131296322;
			
			public const int action_divider = 2131296323;
			
			public const int action_image = 2131296324;
			
			public const int action_menu_divider = 2131296325;
			
			public const int action_menu_presenter = 2131296326;
			
			public const int action_mode_bar = 2131296327;
			
			public const int action_mode_bar_stub = 2131296328;
			
			public const int action_mode_close_button = 2131296329;
			
			public const int action_save_counter = 2131296330;
			
			public const int action_text = 2131296331;
			
			public const int actions = 2131296332;
			
			public const int activity_chooser_view_content = 2131296333;
			
			public const int add = 2131296334;
			
			public const int add_button = 2131296335;
			
			public const int address_addresslineone = 2131296336;
			
			public const int address_addresslinetwo = 2131296337;
			
			public const int address_appbar = 2131296338;
			
			public const int address_city = 2131296339;
			
			public const int address_country = 2131296340;
			
			public const int address_info = 2131296341;
			
			public const int address_name = 2131296342;
			
			public const int address_postalcode = 2131296343;
			
			public const int address_scrollview = 2131296344;
			
			public const int address_stateandprovince_selector = 2131296345;
			
			public const int address_stateandprovince_textinput = 2131296346;
			
			public const int address_title = 2131296347;
			
			public const int address_topborder = 2131296348;
			
			public const int addresses_appbar = 2131296349;
			
			public const int addresses_noaddresslabel = 2131296350;
			
			public const int addresses_recyclerview = 2131296351;
			
			public const int adjust_height = 2131296352;
			
			public const int adjust_width = 2131296353;
			
			public const int alertTitle = 2131296354;
			
			public const int all = 2131296355;
			
			public const int always = 2131296356;
			
			public const int android_pay = 2131296357;
			
			public const int android_pay_dark = 2131296358;
			
			public const int android_pay_light = 2131296359;
			
			public const int android_pay_light_with_border = 2131296360;
			
			public const int appbar = 2131296361;
			
			public const int auto = 2131296362;
			
			public const int basicinfo_appbar = 2131296363;
			
			public const int basicinfo_firstname = 2131296364;
			
			public const int basicinfo_label = 2131296365;
			
			public const int basicinfo_lastname = 2131296366;
			
			public const int beginning = 2131296367;
			
			public const int bg_view = 2131296368;
			
			public const int big_label = 2131296369;
			
			public const int book_now = 2131296370;
			
			public const int bottom = 2131296371;
			
			public const int bottom_view = 2131296372;
			
			public const int bt_add_card_view = 2131296373;
			
			public const int bt_animated_button_loading_indicator = 2131296374;
			
			public const int bt_animated_button_view = 2131296375;
			
			public const int bt_button = 2131296376;
			
			public const int bt_card_form = 2131296377;
			
			public const int bt_card_form_card_number = 2131296378;
			
			public const int bt_card_form_card_number_icon = 2131296379;
			
			public const int bt_card_form_country_code = 2131296380;
			
			public const int bt_card_form_cvv = 2131296381;
			
			public const int bt_card_form_expiration = 2131296382;
			
			public const int bt_card_form_mobile_number = 2131296383;
			
			public const int bt_card_form_mobile_number_explanation = 2131296384;
			
			public const int bt_card_form_mobile_number_icon = 2131296385;
			
			public const int bt_card_form_postal_code = 2131296386;
			
			public const int bt_card_form_postal_code_icon = 2131296387;
			
			public const int bt_card_io_button = 2131296388;
			
			public const int bt_dropin_bottom_sheet = 2131296389;
			
			public const int bt_edit_card_view = 2131296390;
			
			public const int bt_enrollment_card_view = 2131296391;
			
			public const int bt_expiration_date_sheet = 2131296392;
			
			public const int bt_expiration_month_grid_view = 2131296393;
			
			public const int bt_expiration_year_grid_view = 2131296394;
			
			public const int bt_loading_view_switcher = 2131296395;
			
			public const int bt_payment_method_description = 2131296396;
			
			public const int bt_payment_method_icon = 2131296397;
			
			public const int bt_payment_method_title = 2131296398;
			
			public const int bt_payment_method_type = 2131296399;
			
			public const int bt_sms_code = 2131296400;
			
			public const int bt_sms_code_icon = 2131296401;
			
			public const int bt_sms_help_button = 2131296402;
			
			public const int bt_sms_sent_text = 2131296403;
			
			public const int bt_supported_card_types = 2131296404;
			
			public const int bt_supported_payment_methods = 2131296405;
			
			public const int bt_supported_payment_methods_header = 2131296406;
			
			public const int bt_toolbar = 2131296407;
			
			public const int bt_vaulted_payment_methods = 2131296408;
			
			public const int bt_vaulted_payment_methods_wrapper = 2131296409;
			
			public const int bt_view_animator = 2131296410;
			
			public const int buttonPanel = 2131296411;
			
			public const int button_Hide_map = 2131296412;
			
			public const int button_filter_ImageView = 2131296413;
			
			public const int button_filter_Label = 2131296414;
			
			public const int button_show_map = 2131296415;
			
			public const int button_sort_ImageView = 2131296416;
			
			public const int button_sort_Label = 2131296417;
			
			public const int buyButton = 2131296418;
			
			public const int buy_now = 2131296419;
			
			public const int buy_with = 2131296420;
			
			public const int buy_with_google = 2131296421;
			
			public const int cancel_action = 2131296422;
			
			public const int center = 2131296423;
			
			public const int center_horizontal = 2131296424;
			
			public const int center_nav_image = 2131296425;
			
			public const int center_vertical = 2131296426;
			
			public const int changepassword_appbar = 2131296427;
			
			public const int changepassword_newpassword = 2131296428;
			
			public const int changepassword_oldpassword = 2131296429;
			
			public const int checkbox = 2131296430;
			
			public const int checkout_animationlabel = 2131296431;
			
			public const int checkout_animationview = 2131296432;
			
			public const int checkout_appbar = 2131296433;
			
			public const int checkout_loading_layout = 2131296434;
			
			public const int checkout_webview = 2131296435;
			
			public const int checkout_webviewlogin = 2131296436;
			
			public const int chronometer = 2131296437;
			
			public const int classic = 2131296438;
			
			public const int clearfilter_button = 2131296439;
			
			public const int clip_horizontal = 2131296440;
			
			public const int clip_vertical = 2131296441;
			
			public const int close_button = 2131296442;
			
			public const int close_label = 2131296443;
			
			public const int collapseActionView = 2131296444;
			
			public const int collapsing_toolbar = 2131296445;
			
			public const int container = 2131296446;
			
			public const int contentPanel = 2131296447;
			
			public const int continue_button = 2131296448;
			
			public const int coordinator = 2131296449;
			
			public const int copylink_button = 2131296450;
			
			public const int custom = 2131296451;
			
			public const int customPanel = 2131296452;
			
			public const int dark = 2131296453;
			
			public const int dayofthemonth_label = 2131296454;
			
			public const int decline_button = 2131296455;
			
			public const int decor_content_parent = 2131296456;
			
			public const int default_activity_button = 2131296457;
			
			public const int delivertype_label = 2131296458;
			
			public const int deliveryemailaddress_label = 2131296459;
			
			public const int deliverymethod_label = 2131296460;
			
			public const int deliveryshippingaddress_label = 2131296461;
			
			public const int design_bottom_sheet = 2131296462;
			
			public const int design_menu_item_action_area = 2131296463;
			
			public const int design_menu_item_action_area_stub = 2131296464;
			
			public const int design_menu_item_text = 2131296465;
			
			public const int design_navigation_view = 2131296466;
			
			public const int disableHome = 2131296467;
			
			public const int do_not_sell_label = 2131296468;
			
			public const int donate_with = 2131296469;
			
			public const int donate_with_google = 2131296470;
			
			public const int done_button = 2131296471;
			
			public const int down_label = 2131296472;
			
			public const int edit_query = 2131296473;
			
			public const int email_view_line = 2131296474;
			
			public const int emailaddress_View = 2131296475;
			
			public const int emailaddress_label = 2131296476;
			
			public const int emailaddress_login_label = 2131296477;
			
			public const int emailaddress_login_textfield = 2131296478;
			
			public const int emailaddress_login_view_line = 2131296479;
			
			public const int emailaddress_textfield = 2131296480;
			
			public const int emailaddress_view = 2131296481;
			
			public const int end = 2131296482;
			
			public const int end_padder = 2131296483;
			
			public const int enterAlways = 2131296484;
			
			public const int enterAlwaysCollapsed = 2131296485;
			
			public const int etickets_label = 2131296486;
			
			public const int etickets_switch = 2131296487;
			
			public const int event_detail_info_image = 2131296488;
			
			public const int event_discription_label = 2131296489;
			
			public const int event_discription_view = 2131296490;
			
			public const int event_name_label = 2131296491;
			
			public const int event_time_label = 2131296492;
			
			public const int eventdescription_label = 2131296493;
			
			public const int eventdetail_appbar = 2131296494;
			
			public const int eventdetail_tickets_colorlabelindicator = 2131296495;
			
			public const int eventdetail_webview = 2131296496;
			
			public const int eventname_label = 2131296497;
			
			public const int eventtime_label = 2131296498;
			
			public const int exitUntilCollapsed = 2131296499;
			
			public const int expand_activities_button = 2131296500;
			
			public const int expanded_menu = 2131296501;
			
			public const int feedSegment_bottomborder_view = 2131296502;
			
			public const int fill = 2131296503;
			
			public const int fill_horizontal = 2131296504;
			
			public const int fill_vertical = 2131296505;
			
			public const int filter_and_sort_view = 2131296506;
			
			public const int filter_button = 2131296507;
			
			public const int filter_divider_view = 2131296508;
			
			public const int filters_appbar = 2131296509;
			
			public const int filters_etickets_layout = 2131296510;
			
			public const int filters_instantdownload_layout = 2131296511;
			
			public const int filters_layout = 2131296512;
			
			public const int filters_localpickup_layout = 2131296513;
			
			public const int filters_maxprice = 2131296514;
			
			public const int filters_minprice = 2131296515;
			
			public const int filters_mobiledelivery_layout = 2131296516;
			
			public const int filters_ticketscount = 2131296517;
			
			public const int @fixed = 2131296518;
			
			public const int forgotpassword_appbar = 2131296519;
			
			public const int forgotpassword_button = 2131296520;
			
			public const int forgotpassword_emailaddress = 2131296521;
			
			public const int forgotpassword_label = 2131296522;
			
			public const int forgotpassword_toolbar = 2131296523;
			
			public const int form_wrapper = 2131296524;
			
			public const int get_direction_button = 2131296525;
			
			public const int google_wallet_classic = 2131296526;
			
			public const int google_wallet_grayscale = 2131296527;
			
			public const int google_wallet_monochrome = 2131296528;
			
			public const int grayscale = 2131296529;
			
			public const int header_name_textview = 2131296530;
			
			public const int highlighted_button = 2131296531;
			
			public const int holo_dark = 2131296532;
			
			public const int holo_light = 2131296533;
			
			public const int home = 2131296534;
			
			public const int homeAsUp = 2131296535;
			
			public const int hybrid = 2131296536;
			
			public const int icon = 2131296537;
			
			public const int icon_group = 2131296538;
			
			public const int icon_only = 2131296539;
			
			public const int ifRoom = 2131296540;
			
			public const int image = 2131296541;
			
			public const int image_text_spacing_view = 2131296542;
			
			public const int info = 2131296543;
			
			public const int instantdownload_label = 2131296544;
			
			public const int instantdownload_switch = 2131296545;
			
			public const int invite_button = 2131296546;
			
			public const int item_monthDate_linearlayout = 2131296547;
			
			public const int item_touch_helper_previous_elevation = 2131296548;
			
			public const int join_button = 2131296549;
			
			public const int largeLabel = 2131296550;
			
			public const int left = 2131296551;
			
			public const int left_nav_item = 2131296552;
			
			public const int left_nav_location_item = 2131296553;
			
			public const int light = 2131296554;
			
			public const int line1 = 2131296555;
			
			public const int line3 = 2131296556;
			
			public const int listMode = 2131296557;
			
			public const int list_item = 2131296558;
			
			public const int loadingImage = 2131296559;
			
			public const int loadingProgressBar = 2131296560;
			
			public const int loadingProgressWheel = 2131296561;
			
			public const int loadingindicator_animation_view = 2131296562;
			
			public const int loadingindicator_wrapper = 2131296563;
			
			public const int localpickup_label = 2131296564;
			
			public const int localpickup_switch = 2131296565;
			
			public const int locationView = 2131296566;
			
			public const int location_Frame = 2131296567;
			
			public const int location_Item = 2131296568;
			
			public const int location_image = 2131296569;
			
			public const int location_label = 2131296570;
			
			public const int location_llview = 2131296571;
			
			public const int location_near = 2131296572;
			
			public const int log_in_label = 2131296573;
			
			public const int log_in_linearlayout = 2131296574;
			
			public const int log_in_view_line = 2131296575;
			
			public const int login_appbar = 2131296576;
			
			public const int login_button = 2131296577;
			
			public const int login_emailaddress_detail = 2131296578;
			
			public const int login_emailaddress_textinputlayout = 2131296579;
			
			public const int login_form_wrapper = 2131296580;
			
			public const int login_password_detail = 2131296581;
			
			public const int login_password_textinputlayout = 2131296582;
			
			public const int login_scrollview = 2131296583;
			
			public const int login_toolbar = 2131296584;
			
			public const int logo_nav = 2131296585;
			
			public const int logo_only = 2131296586;
			
			public const int logout_button = 2131296587;
			
			public const int lottie_layer_name = 2131296588;
			
			public const int main_feedSegment_textview = 2131296589;
			
			public const int main_feedSelectedSegment_linearlayout = 2131296590;
			
			public const int main_feedSelectedSegment_view = 2131296591;
			
			public const int main_feeditem_dateofthemonth_textview = 2131296592;
			
			public const int main_feeditem_description_textview = 2131296593;
			
			public const int main_feeditem_imageview = 2131296594;
			
			public const int main_feeditem_imageview_view = 2131296595;
			
			public const int main_feeditem_monthDate_linearlayout = 2131296596;
			
			public const int main_feeditem_month_textview = 2131296597;
			
			public const int main_feeditem_name_linearlayout = 2131296598;
			
			public const int main_feeditem_name_textview = 2131296599;
			
			public const int main_feeditem_recyclerview = 2131296600;
			
			public const int main_feedtype_name_text = 2131296601;
			
			public const int main_feedtypecategory_name_text = 2131296602;
			
			public const int main_feedtypecategory_recyclerview = 2131296603;
			
			public const int main_feedtypecategory_toolbar = 2131296604;
			
			public const int main_navbar_toolbar = 2131296605;
			
			public const int main_search_button = 2131296606;
			
			public const int main_searchbar_toolbar = 2131296607;
			
			public const int main_toolbar = 2131296608;
			
			public const int map_hidden_wrapper_alpha = 2131296609;
			
			public const int map_hide_image = 2131296610;
			
			public const int map_hide_label = 2131296611;
			
			public const int map_show_image = 2131296612;
			
			public const int map_show_label = 2131296613;
			
			public const int map_wrapper_alpha = 2131296614;
			
			public const int masked = 2131296615;
			
			public const int match_parent = 2131296616;
			
			public const int media_actions = 2131296617;
			
			public const int membership_appbar = 2131296618;
			
			public const int membership_button = 2131296619;
			
			public const int membership_ticket_dayofthemonth = 2131296620;
			
			public const int membership_ticket_eventname = 2131296621;
			
			public const int membership_ticket_eventtimeandlocation = 2131296622;
			
			public const int membership_ticket_month = 2131296623;
			
			public const int membership_ticket_price = 2131296624;
			
			public const int membership_ticket_seatdetail = 2131296625;
			
			public const int membership_ticket_slashedprice = 2131296626;
			
			public const int membership_tickets_recyclerview = 2131296627;
			
			public const int membership_toolbar = 2131296628;
			
			public const int middle = 2131296629;
			
			public const int mini = 2131296630;
			
			public const int mobiledelivery_lable = 2131296631;
			
			public const int mobiledelivery_switch = 2131296632;
			
			public const int monochrome = 2131296633;
			
			public const int month_date_view = 2131296634;
			
			public const int month_label = 2131296635;
			
			public const int mr_art = 2131296636;
			
			public const int mr_chooser_list = 2131296637;
			
			public const int mr_chooser_route_desc = 2131296638;
			
			public const int mr_chooser_route_icon = 2131296639;
			
			public const int mr_chooser_route_name = 2131296640;
			
			public const int mr_chooser_title = 2131296641;
			
			public const int mr_close = 2131296642;
			
			public const int mr_control_divider = 2131296643;
			
			public const int mr_control_playback_ctrl = 2131296644;
			
			public const int mr_control_subtitle = 2131296645;
			
			public const int mr_control_title = 2131296646;
			
			public const int mr_control_title_container = 2131296647;
			
			public const int mr_custom_control = 2131296648;
			
			public const int mr_default_control = 2131296649;
			
			public const int mr_dialog_area = 2131296650;
			
			public const int mr_expandable_area = 2131296651;
			
			public const int mr_group_expand_collapse = 2131296652;
			
			public const int mr_media_main_control = 2131296653;
			
			public const int mr_name = 2131296654;
			
			public const int mr_playback_control = 2131296655;
			
			public const int mr_title_bar = 2131296656;
			
			public const int mr_volume_control = 2131296657;
			
			public const int mr_volume_group_list = 2131296658;
			
			public const int mr_volume_item_icon = 2131296659;
			
			public const int mr_volume_slider = 2131296660;
			
			public const int multiply = 2131296661;
			
			public const int name_label = 2131296662;
			
			public const int name_textfield = 2131296663;
			
			public const int name_view = 2131296664;
			
			public const int name_view_line = 2131296665;
			
			public const int nav_center_Frame = 2131296666;
			
			public const int nav_center_text = 2131296667;
			
			public const int nav_frame = 2131296668;
			
			public const int nav_image = 2131296669;
			
			public const int nav_label = 2131296670;
			
			public const int nav_login_button = 2131296671;
			
			public const int nav_text = 2131296672;
			
			public const int navbar_toolbar = 2131296673;
			
			public const int navigation_header_container = 2131296674;
			
			public const int never = 2131296675;
			
			public const int nolocations_label = 2131296676;
			
			public const int none = 2131296677;
			
			public const int normal = 2131296678;
			
			public const int noservicefeeprice_label = 2131296679;
			
			public const int notification_background = 2131296680;
			
			public const int notification_main_column = 2131296681;
			
			public const int notification_main_column_container = 2131296682;
			
			public const int order_details_title_Label = 2131296683;
			
			public const int orderitem_appbar = 2131296684;
			
			public const int orderitem_dayofthemonth = 2131296685;
			
			public const int orderitem_eventname = 2131296686;
			
			public const int orderitem_eventtimeandlocation = 2131296687;
			
			public const int orderitem_month = 2131296688;
			
			public const int orderpurchasedate_label = 2131296689;
			
			public const int orderpurchaseid_label = 2131296690;
			
			public const int orderpurchasestatus_label = 2131296691;
			
			public const int orderpurchasetotal_label = 2131296692;
			
			public const int other_policy_label = 2131296693;
			
			public const int parallax = 2131296694;
			
			public const int parentPanel = 2131296695;
			
			public const int password_View = 2131296696;
			
			public const int password_label = 2131296697;
			
			public const int password_login_label = 2131296698;
			
			public const int password_login_textfield = 2131296699;
			
			public const int password_login_view_line = 2131296700;
			
			public const int password_textfield = 2131296701;
			
			public const int password_view = 2131296702;
			
			public const int password_view_line = 2131296703;
			
			public const int paymentmethod_label = 2131296704;
			
			public const int performer_label = 2131296705;
			
			public const int pin = 2131296706;
			
			public const int precheckout_popupWwapper_view = 2131296707;
			
			public const int price_button = 2131296708;
			
			public const int price_label = 2131296709;
			
			public const int pricerange_slider = 2131296710;
			
			public const int pricesavingtext_label = 2131296711;
			
			public const int privacypolicy_button = 2131296712;
			
			public const int production = 2131296713;
			
			public const int profile_appbar = 2131296714;
			
			public const int profile_button = 2131296715;
			
			public const int profile_circularshape_text = 2131296716;
			
			public const int profile_name = 2131296717;
			
			public const int profile_noordertext = 2131296718;
			
			public const int profile_orders_recyclerview = 2131296719;
			
			public const int profile_segmentedcontrol_pastorder = 2131296720;
			
			public const int profile_segmentedcontrol_upcomingorder = 2131296721;
			
			public const int profile_toolbar = 2131296722;
			
			public const int progress_circular = 2131296723;
			
			public const int progress_horizontal = 2131296724;
			
			public const int quantity_button = 2131296725;
			
			public const int quantity_label = 2131296726;
			
			public const int quantity_question_label = 2131296727;
			
			public const int quantity_skip_button = 2131296728;
			
			public const int quantity_title_label = 2131296729;
			
			public const int radio = 2131296730;
			
			public const int recent_search_history_arrow_label = 2131296731;
			
			public const int recent_search_history_clear_label = 2131296732;
			
			public const int recent_search_history_label = 2131296733;
			
			public const int recent_search_history_title_label = 2131296734;
			
			public const int referral_appbar = 2131296735;
			
			public const int referral_button = 2131296736;
			
			public const int referral_toolbar = 2131296737;
			
			public const int referralinfo_label = 2131296738;
			
			public const int refresh_indicator = 2131296739;
			
			public const int register_appbar = 2131296740;
			
			public const int register_emailaddress_detail = 2131296741;
			
			public const int register_emailaddress_textinputlayout = 2131296742;
			
			public const int register_name_detail = 2131296743;
			
			public const int register_password_detail = 2131296744;
			
			public const int register_password_textinputlayout = 2131296745;
			
			public const int register_toolbar = 2131296746;
			
			public const int resetpassword_button = 2131296747;
			
			public const int restart = 2131296748;
			
			public const int reverse = 2131296749;
			
			public const int right = 2131296750;
			
			public const int right_icon = 2131296751;
			
			public const int right_nav_item = 2131296752;
			
			public const int right_side = 2131296753;
			
			public const int rowdescription_label = 2131296754;
			
			public const int sandbox = 2131296755;
			
			public const int satellite = 2131296756;
			
			public const int screen = 2131296757;
			
			public const int scroll = 2131296758;
			
			public const int scrollIndicatorDown = 2131296759;
			
			public const int scrollIndicatorUp = 2131296760;
			
			public const int scrollView = 2131296761;
			
			public const int scrollable = 2131296762;
			
			public const int search_appbar = 2131296763;
			
			public const int search_badge = 2131296764;
			
			public const int search_bar = 2131296765;
			
			public const int search_button = 2131296766;
			
			public const int search_close_btn = 2131296767;
			
			public const int search_edit_frame = 2131296768;
			
			public const int search_go_btn = 2131296769;
			
			public const int search_mag_icon = 2131296770;
			
			public const int search_noresultslabel = 2131296771;
			
			public const int search_plate = 2131296772;
			
			public const int search_searchbar_toolbar = 2131296773;
			
			public const int search_src_text = 2131296774;
			
			public const int search_suggestion_event_Imageview = 2131296775;
			
			public const int search_suggestion_event_view_Daymonth = 2131296776;
			
			public const int search_suggestion_event_view_EventTitle = 2131296777;
			
			public const int search_suggestion_event_view_dayofthemonth = 2131296778;
			
			public const int search_suggestion_event_view_eventname = 2131296779;
			
			public const int search_suggestion_event_view_eventtimeandlocation = 2131296780;
			
			public const int search_suggestion_event_view_month = 2131296781;
			
			public const int search_suggestion_performer_TitleLabel = 2131296782;
			
			public const int search_suggestion_performer_image = 2131296783;
			
			public const int search_suggestion_performer_name = 2131296784;
			
			public const int search_suggestion_performer_view = 2131296785;
			
			public const int search_suggestion_venue_TitleLabel = 2131296786;
			
			public const int search_suggestion_venue_image = 2131296787;
			
			public const int search_suggestion_venue_name = 2131296788;
			
			public const int search_suggestion_venue_view = 2131296789;
			
			public const int search_suggestions_noresultslabel = 2131296790;
			
			public const int search_voice_btn = 2131296791;
			
			public const int searchbar_search_view = 2131296792;
			
			public const int searchresult_appbar = 2131296793;
			
			public const int searchresult_image = 2131296794;
			
			public const int searchresult_toolbar = 2131296795;
			
			public const int secondary_button = 2131296796;
			
			public const int section_label = 2131296797;
			
			public const int select_dialog_listview = 2131296798;
			
			public const int selectionDetails = 2131296799;
			
			public const int setting_appbar = 2131296800;
			
			public const int setting_button = 2131296801;
			
			public const int setting_selector_tab_arrowright = 2131296802;
			
			public const int setting_selector_tab_bottomborder = 2131296803;
			
			public const int setting_selector_tab_righttext = 2131296804;
			
			public const int setting_selector_tab_text = 2131296805;
			
			public const int setting_selector_tab_text_detail = 2131296806;
			
			public const int setting_selector_tab_topborder = 2131296807;
			
			public const int setting_selector_tabwithheader_tab = 2131296808;
			
			public const int setting_selector_tabwithheader_title = 2131296809;
			
			public const int setting_selector_textinput_bottomborder = 2131296810;
			
			public const int setting_selector_textinput_edittext = 2131296811;
			
			public const int setting_selector_textinput_layout = 2131296812;
			
			public const int setting_selector_textinput_title = 2131296813;
			
			public const int setting_selector_textinput_topborder = 2131296814;
			
			public const int setting_toolbar = 2131296815;
			
			public const int share_button = 2131296816;
			
			public const int shortcut = 2131296817;
			
			public const int showCustom = 2131296818;
			
			public const int showHome = 2131296819;
			
			public const int showTitle = 2131296820;
			
			public const int sign_up_button = 2131296821;
			
			public const int sign_up_label = 2131296822;
			
			public const int sign_up_linearlayout = 2131296823;
			
			public const int sign_up_scrollview = 2131296824;
			
			public const int sign_up_view_line = 2131296825;
			
			public const int signup_button = 2131296826;
			
			public const int signup_form_wrapper = 2131296827;
			
			public const int slide = 2131296828;
			
			public const int smallLabel = 2131296829;
			
			public const int small_label = 2131296830;
			
			public const int snackbar_action = 2131296831;
			
			public const int snackbar_text = 2131296832;
			
			public const int snap = 2131296833;
			
			public const int sort_button = 2131296834;
			
			public const int spacer = 2131296835;
			
			public const int spinner_dialog_listview = 2131296836;
			
			public const int spinner_dialog_row_image = 2131296837;
			
			public const int spinner_dialog_row_text = 2131296838;
			
			public const int split_action_bar = 2131296839;
			
			public const int src_atop = 2131296840;
			
			public const int src_in = 2131296841;
			
			public const int src_over = 2131296842;
			
			public const int standard = 2131296843;
			
			public const int start = 2131296844;
			
			public const int startup_imageview = 2131296845;
			
			public const int status_bar_latest_event_content = 2131296846;
			
			public const int strict_sandbox = 2131296847;
			
			public const int strong = 2131296848;
			
			public const int submenuarrow = 2131296849;
			
			public const int submit_area = 2131296850;
			
			public const int tabMode = 2131296851;
			
			public const int terms_button = 2131296852;
			
			public const int terrain = 2131296853;
			
			public const int test = 2131296854;
			
			public const int text = 2131296855;
			
			public const int text2 = 2131296856;
			
			public const int textSpacerNoButtons = 2131296857;
			
			public const int textSpacerNoTitle = 2131296858;
			
			public const int textViewStatus = 2131296859;
			
			public const int text_input_password_toggle = 2131296860;
			
			public const int textinput_counter = 2131296861;
			
			public const int textinput_error = 2131296862;
			
			public const int ticket_delivery_label = 2131296863;
			
			public const int ticket_delivery_view = 2131296864;
			
			public const int ticket_excludes_fees_label = 2131296865;
			
			public const int ticket_fees_estimated_label = 2131296866;
			
			public const int ticket_fees_estimated_relativelayout = 2131296867;
			
			public const int ticket_fees_label = 2131296868;
			
			public const int ticket_fees_view = 2131296869;
			
			public const int ticket_quantity_full_wrapper_view = 2131296870;
			
			public const int ticket_quantity_popup_wrapper_view = 2131296871;
			
			public const int ticket_quantity_relativelayout = 2131296872;
			
			public const int ticket_quantity_view = 2131296873;
			
			public const int ticket_section_label = 2131296874;
			
			public const int ticket_section_relativelayout = 2131296875;
			
			public const int ticket_section_row_label = 2131296876;
			
			public const int ticket_section_title_label = 2131296877;
			
			public const int ticket_section_view = 2131296878;
			
			public const int ticket_title_delivery_label = 2131296879;
			
			public const int ticketcount_frame = 2131296880;
			
			public const int ticketquantity_label = 2131296881;
			
			public const int ticketrow_label = 2131296882;
			
			public const int ticketsection_label = 2131296883;
			
			public const int time = 2131296884;
			
			public const int title = 2131296885;
			
			public const int titleDividerNoCustom = 2131296886;
			
			public const int title_label = 2131296887;
			
			public const int title_template = 2131296888;
			
			public const int toolbar = 2131296889;
			
			public const int top = 2131296890;
			
			public const int topPanel = 2131296891;
			
			public const int touch_outside = 2131296892;
			
			public const int transition_current_scene = 2131296893;
			
			public const int transition_scene_layoutid_cache = 2131296894;
			
			public const int up = 2131296895;
			
			public const int useLogo = 2131296896;
			
			public const int verifyemail_appbar = 2131296897;
			
			public const int verifyemail_btn_verifyemail = 2131296898;
			
			public const int verifyemail_toolbar = 2131296899;
			
			public const int view_framelayout = 2131296900;
			
			public const int view_offset_helper = 2131296901;
			
			public const int visible = 2131296902;
			
			public const int volume_item_container = 2131296903;
			
			public const int weak = 2131296904;
			
			public const int web_appbar = 2131296905;
			
			public const int web_appbar_title = 2131296906;
			
			public const int web_toolbar = 2131296907;
			
			public const int web_webview = 2131296908;
			
			public const int wide = 2131296909;
			
			public const int withText = 2131296910;
			
			public const int wrap_content = 2131296911;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			public const int abc_config_activityDefaultDur = 2131361792;
			
			public const int abc_config_activityShortDur = 2131361793;
			
			public const int app_bar_elevation_anim_duration = 2131361794;
			
			public const int bottom_sheet_slide_duration = 2131361795;
			
			public const int bt_match_parent = 2131361796;
			
			public const int cancel_button_image_alpha = 2131361797;
			
			public const int design_snackbar_text_max_lines = 2131361798;
			
			public const int google_play_services_version = 2131361799;
			
			public const int hide_password_duration = 2131361800;
			
			public const int item_columns = 2131361801;
			
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131361802;
			
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131361803;
			
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131361804;
			
			public const int show_password_duration = 2131361805;
			
			public const int status_bar_notification_info_maxnum = 2131361806;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Interpolator {
			
			public const int mr_fast_out_slow_in = 2131427328;
			
			public const int mr_linear_out_slow_in = 2131427329;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
	}
}
#pragma warning restore 1591
