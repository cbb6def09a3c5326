/*
 * Backs the account settings screen. Each row command records TrackEvent with its own name and
 * then does one of three things: navigates to a sub-screen, opens a page in ModalWebViewModel, or
 * dials support. ViewAppearing reloads the current user every time the screen appears, so
 * BasicInfo reflects changes made on the sub-screens. Logout runs userService.Logout through
 * ServiceUtility.ExecuteAsync and then navigates to the main feed.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.PhoneCall;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class SettingViewModel : MvxViewModelExtended
    {
        readonly IMvxPhoneCallTask phoneCallTask;
        readonly IUserService userService;

        User currentUser;
        string basicInfo;

        public IMvxAsyncCommand BasicInfoCommand { get; }
        public IMvxAsyncCommand ChangeEmailAddressCommand { get; }
        public IMvxAsyncCommand ChangePasswordCommand { get; }
        public IMvxAsyncCommand PaymentInfoCommand { get; }
        public IMvxAsyncCommand ShippingAddressCommand { get; }
        public IMvxCommand ContactSupportCommand { get; }
        public IMvxAsyncCommand RateAppCommand { get; }
        public IMvxAsyncCommand AboutUsCommand { get; }
        public IMvxAsyncCommand TermsPolicyCommand { get; }
        public IMvxAsyncCommand PrivacyPolicyCommand { get; }
        public IMvxAsyncCommand DoNotSellMyInfoCommand { get; }
        public IMvxAsyncCommand LogoutCommand { get; }
        public IMvxAsyncCommand BackCommand { get; }

        /// <summary>
        /// Setting the user rebuilds BasicInfo, so binding to BasicInfo is enough to show user
        /// changes.
        /// </summary>
        public User CurrentUser
        {
            get
            {
                return currentUser;
            }
            set
            {
                currentUser = value;
                // With both names empty only the email is shown. Otherwise the email is followed
                // by a new line and then first and last name joined by a space, so a user with
                // only a first name gets a trailing space.
                if(string.IsNullOrEmpty(currentUser.FirstName) && string.IsNullOrEmpty(currentUser.LastName))
                    BasicInfo = currentUser.EmailAddress;
                else
                    BasicInfo = string.Format("{0}\n{1} {2}", currentUser.EmailAddress, currentUser.FirstName, currentUser.LastName);
            }
        }

        public SettingViewModel(IUserService userService, IMvxPhoneCallTask phoneCallTask)
        {
            this.userService = userService;
            this.phoneCallTask = phoneCallTask;
            BasicInfoCommand = new MvxAsyncCommand(ShowBasicInfo);
            ChangePasswordCommand = new MvxAsyncCommand(ChangePassword);
            ChangeEmailAddressCommand = new MvxAsyncCommand(ChangeEmailAddress);
            PaymentInfoCommand = new MvxAsyncCommand(PaymentInfo);
            ShippingAddressCommand = new MvxAsyncCommand(ShippingAddress);
            ContactSupportCommand = new MvxCommand(ContactSupport);
            RateAppCommand = new MvxAsyncCommand(RateApp);
            AboutUsCommand = new MvxAsyncCommand(AboutUs);
            TermsPolicyCommand = new MvxAsyncCommand(TermsPolicy);
            PrivacyPolicyCommand = new MvxAsyncCommand(PrivacyPolicy);
            DoNotSellMyInfoCommand = new MvxAsyncCommand(DoNotSellMyInfo);
            LogoutCommand = new MvxAsyncCommand(Logout);
            BackCommand = new MvxAsyncCommand(Back);
        }

        public override void ViewAppearing()
        {
            // The load starts without being awaited and runs again on each appearance.
            LoadCurrentUser().ConfigureAwait(true);
        }

        public async Task LoadCurrentUser()
        {
            CurrentUser = await userService.GetCurrentUser(false);
        }

        private async Task Back()
        {
            await navigationService.Close(this);
        }
        public async Task ShowBasicInfo()
        {
            TrackEvent("ShowBasicInfo");
            await navigationService.Navigate(typeof(BasicInfoViewModel));
        }
        public async Task ChangeEmailAddress()
        {
            TrackEvent("ChangeEmailAddress");
            Console.WriteLine("ChangeEmailAddress");
        }
        public async Task ChangePassword()
        {
            TrackEvent("ChangePassword");
            await navigationService.Navigate(typeof(ChangePasswordViewModel));
        }
        public async Task PaymentInfo()
        {
            TrackEvent("PaymentInfo");
            await navigationService.Navigate(typeof(CreditCardsViewModel));
        }
        public async Task ShippingAddress()
        {
            TrackEvent("ShippingAddress");
            // Opens the address list with false, where CreditCardViewModel passes true to pick a
            // billing address.
            await navigationService.Navigate<bool>(typeof(AddressesViewModel), false);
        }

        public void ContactSupport()
        {
            TrackEvent("ContactSupport");
            // The call is placed only when a support number is configured; otherwise the command
            // does nothing beyond tracking.
            if(!string.IsNullOrEmpty(ServiceUtility.SupportPhoneNumber))
            {
                phoneCallTask.MakePhoneCall("Support", ServiceUtility.SupportPhoneNumber);
            }
        }
        public async Task RateApp()
        {
            TrackEvent("RateApp");
            Console.WriteLine("RateApp");
        }
        public async Task AboutUs()
        {
            TrackEvent("AboutUs");
            await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), new WebViewObject($"https://www.{ServiceUtility.WebBaseUrl}/about-us", "About Us"));
        }
        public async Task TermsPolicy()
        {
            TrackEvent("TermsPolicy");
            // An exception from the navigation is written to the console and goes no further, so
            // the settings screen stays where it is.
            try{
                await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), new WebViewObject($"https://www.{ServiceUtility.WebBaseUrl}/policies", "Terms & Policies"));
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
            }
        }
        public async Task PrivacyPolicy()
        {
            TrackEvent("PrivacyPolicy");
            try{
                await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), new WebViewObject(ServiceUtility.PrivacyPolicyUrl, "Privacy Policy"));
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
            }
        }
        public async Task DoNotSellMyInfo()
        {
            TrackEvent("DoNotSellMyInfo");
            try{
                await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), new WebViewObject(ServiceUtility.DoNotSellMyInformationUrl, "Do Not Sell My Information"));
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public async Task Logout()
        {
            TrackEvent("Logout");
            // The result of the call is not checked; the main feed opens once the call completes.
            await ServiceUtility.ExecuteAsync(true, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null, () => userService.Logout());
            await navigationService.Navigate(typeof(MainFeedCustomizableViewModel));
        }

        public string BasicInfo
        {
            get
            {
                return basicInfo;
            }
            set
            {
                basicInfo = value;
                RaisePropertyChanged(() => BasicInfo);
            }
        }

    }
}
