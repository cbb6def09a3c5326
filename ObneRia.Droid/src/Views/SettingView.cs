/*
 * Builds the settings screen: OnCreate inflates the layout, finds each settings row and binds its
 * click to a matching command on SettingViewModel through one MvvmCross binding set. The
 * basic-info row is a plain LinearLayout whose click runs BasicInfoCommand and whose label shows
 * the view model's BasicInfo text. The logout row is the only one that also gets a direct click
 * handler, which clears cookies alongside its bound LogoutCommand. The rate-app row is hidden yet
 * still bound, so showing it again only needs its visibility changed.
 */
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Text;
using Java.IO;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using Object = Java.Lang.Object;
using ObneRia.Core;
using ObneRia.Core.ViewModels;
using ObneRia.Core.HelperClasses;
using ObneRia.Droid.HelperClasses;
using Newtonsoft.Json.Linq;
using Android.Webkit;
using Android.Runtime;
using Android.Content.PM;
using Android.Graphics;
using MvvmCross.Droid.Support.V4;
using System;
using Com.Braintreepayments.Api;


namespace ObneRia.Droid.Views
{
	[MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.slide_in_left, ExitAnimation = Resource.Animation.fade_out)]
	[Activity(Label = "SettingView",
	ScreenOrientation = ScreenOrientation.Portrait
	)]
	public class SettingView : MvxAppCompatActivityExtended
	{

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.SettingView);
			ImageButton backButton = (ImageButton)FindViewById(Resource.Id.topAppBarBackButton);
			// Each cast throws if the layout holds a different view type under that id, while a
			// missing id yields null and fails at the first use further down.
			SettingSelectorTab ShippingAddressbutton = (SettingSelectorTab)FindViewById(Resource.Id.setting_shipping_add_);
			SettingSelectorTab changePasswordButton = (SettingSelectorTab)FindViewById(Resource.Id.setting_change_password_);
			SettingSelectorTab ContactSupportButton = (SettingSelectorTab)FindViewById(Resource.Id.setting_contact_supp_);
			SettingSelectorTab rateAppButton = (SettingSelectorTab)FindViewById(Resource.Id.setting_rate_app_);
			SettingSelectorTab aboutUsButton = (SettingSelectorTab)FindViewById(Resource.Id.setting_about_us_);
			SettingSelectorTab termsPolicyButton = (SettingSelectorTab)FindViewById(Resource.Id.setting_terms_policy_);
			SettingSelectorTab privacyPolicyButton = (SettingSelectorTab)FindViewById(Resource.Id.setting_privacy_policy_);
			SettingSelectorTab doNotSellMyInfoButton = (SettingSelectorTab)FindViewById(Resource.Id.setting_do_not_sell_);
			LinearLayout basicInfoButton = (LinearLayout)FindViewById(Resource.Id.setting_basic_info_);
			TextView basicInfo = (TextView)FindViewById(Resource.Id.setting_basic_info_name);
			SettingSelectorTab logoutButton = (SettingSelectorTab)FindViewById(Resource.Id.setting_logout_);

			// hide rate app button
			rateAppButton.Visibility = ViewStates.Gone;
			// Subscribed before bindingSet1.Apply, so this handler is attached to the same Click
			// ahead of the LogoutCommand binding; a single tap runs both, clearing cookies through
			// WebAppInterfaceCookieUtils with this activity as the context and invoking the
			// command.
			logoutButton.Click += delegate (object sender, System.EventArgs e)
			{
				HelperClasses.WebAppInterfaceCookieUtils.clearCookies(this);
			};

			var bindingSet1 = this.CreateBindingSet<SettingView, SettingViewModel>();
			bindingSet1.Bind(backButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.BackCommand);
			bindingSet1.Bind(ShippingAddressbutton).For("Click").To((SettingViewModel ViewModel) => ViewModel.ShippingAddressCommand);
			bindingSet1.Bind(changePasswordButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.ChangePasswordCommand);
			bindingSet1.Bind(ContactSupportButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.ContactSupportCommand);
			// The row is bound even though it was set to Gone above, so its command is ready if
			// the row is made visible again.
			bindingSet1.Bind(rateAppButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.RateAppCommand);
			bindingSet1.Bind(aboutUsButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.AboutUsCommand);
			bindingSet1.Bind(termsPolicyButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.TermsPolicyCommand);
			bindingSet1.Bind(privacyPolicyButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.PrivacyPolicyCommand);
			bindingSet1.Bind(doNotSellMyInfoButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.DoNotSellMyInfoCommand);
			bindingSet1.Bind(logoutButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.LogoutCommand);
			bindingSet1.Bind(basicInfoButton).For("Click").To((SettingViewModel ViewModel) => ViewModel.BasicInfoCommand);
			// Unlike the click bindings this one targets the label's Text, so the shown name
			// follows the view model whenever it reports a change to BasicInfo.
			bindingSet1.Bind(basicInfo).For(t => t.Text).To((SettingViewModel ViewModel) => ViewModel.BasicInfo);

			// All bindings above take effect together here, after every view has been looked up
			// and the logout handler attached.
			bindingSet1.Apply();
		}


	}
}
