/*
 * Drives a combined login and registration form that shares one email and password pair. Each
 * keystroke revalidates the pair and sets whether the action button is enabled. The return-key
 * commands mark each field Valid or Invalid, and AttemptLogin or AttemptRegister call the user
 * service. A successful call closes the screen with CreatedOrLoggedInUser; switching to register
 * or forgot password closes it with the matching Switch value. The bool parameter says whether a
 * caller waits for that result: if so, the caller picks the next screen, otherwise this class
 * navigates itself.
 */
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Services;
using System;

namespace ObneRia.Core.ViewModels
{
    public class LoginRegisterViewModel : MvxViewModelExtended<bool,RegisterAndLoginCloseType>
    {
        private readonly IUserService service;
        /// <summary>
        /// Set from the navigation parameter in Prepare. TicketDataViewModel passes true and loops
        /// on the close result. False makes ShowRegister and ForgotPassword open the next screen
        /// themselves.
        /// </summary>
        bool IsExpectingReturn { get; set; }
        bool IsRegister { get; set; }


        public LoginRegisterViewModel(IUserService service)
		{
			this.service = service;
			ShowRegisterCommand = new MvxAsyncCommand(ShowRegister);
            AttemptLoginCommand = new MvxAsyncCommand(AttemptLogin);
            ForgotPasswordCommand = new MvxAsyncCommand(ForgotPassword);
            CloseCommand = new MvxAsyncCommand(CloseViewModel);
            EmailAddressReturnCommand = new MvxCommand(EmailAddressReturn);
            PasswordReturnCommand = new MvxCommand(PasswordReturn);
            // The button starts disabled and both fields start NotSet, so no error state shows
            // until a return command marks a field Invalid.
            IsButtonEnabled = false;
            EmailFormStatus = FormStatus.NotSet;
            PasswordFormStatus = FormStatus.NotSet;
            ShowPrivacyPolicyCommand = new MvxAsyncCommand(ShowPrivacyPolicy);
            ShowDoNotSellMyInfoCommand = new MvxAsyncCommand(ShowDoNotSellMyInfo);
            AttemptRegisterCommand = new MvxAsyncCommand(AttemptRegister);
		}

        public override void Prepare(bool parameter)
        {
            this.IsExpectingReturn = parameter;
            base.Prepare(parameter);
        }

        public override Task Initialize()
        {
			TrackEvent("Initialized", new System.Collections.Generic.Dictionary<string, string> {
				{"IsFromCheckout", IsExpectingReturn.ToString() },
			});
			return base.Initialize();
        }

        #region models
        bool showAlertInvalidLoginCredential;
        public bool ShowAlertInvalidLoginCredential
        {
            get { return showAlertInvalidLoginCredential; }
            // Unlike SetProperty, these hand-written setters raise PropertyChanged even when the
            // value is unchanged.
            set
            {
                showAlertInvalidLoginCredential = value;
                RaisePropertyChanged(() => ShowAlertInvalidLoginCredential);
            }
        }

        string emailAddressInvalidString;
        public string EmailAddressInvalidString
		{
			get { return emailAddressInvalidString; }
			set
			{
                emailAddressInvalidString = value;
                RaisePropertyChanged(() => EmailAddressInvalidString);
			}
		}

        string emailAddress;
        public string EmailAddress
        {
            get { return emailAddress; }
            set
            {
                emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);

                // Only an Invalid status is upgraded here, so the error clears as soon as the
                // typed text becomes a valid email. A NotSet field stays NotSet until
                // EmailAddressReturn runs, and typing never downgrades the status.
                if (EmailFormStatus == FormStatus.Invalid && FormValidations.IsEmail(EmailAddress))
                {
                    EmailFormStatus = FormStatus.Valid;
                }

                // The button is enabled only when the email passes IsEmail and the password is
                // non-empty. The Password setter runs the same test, so either field can switch
                // it. For example, a valid email with password "" keeps the button disabled until
                // the first password character is typed.
                if (FormValidations.IsEmail(EmailAddress) && !string.IsNullOrEmpty(Password))
                {
                    IsButtonEnabled = true;
                }
                else
                {
                    IsButtonEnabled = false;
                }
            }
        }

        FormStatus emailFormStatus;
        public FormStatus EmailFormStatus
        {
            get { return emailFormStatus; }
            set
            {
                emailFormStatus = value;
                RaisePropertyChanged(() => EmailFormStatus);
            }
        }

        string passwordInvalidString;
        public string PasswordInvalidString
		{
			get { return passwordInvalidString; }
			set
			{
                passwordInvalidString = value;
                RaisePropertyChanged(() => PasswordInvalidString);
			}
		}

        string password;
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                RaisePropertyChanged(() => Password);

                // Mirrors the email rule: an Invalid password turns Valid once it is non-empty.
                if (PasswordFormStatus == FormStatus.Invalid && !string.IsNullOrEmpty(Password))
                {
                    PasswordFormStatus = FormStatus.Valid;
                }

                if (FormValidations.IsEmail(EmailAddress) && !string.IsNullOrEmpty(Password))
                {
                    IsButtonEnabled = true;
                }
                else
                {
                    IsButtonEnabled = false;
                }
            }
        }

        FormStatus passwordFormStatus;
        public FormStatus PasswordFormStatus
        {
            get { return passwordFormStatus; }
            set
            {
                passwordFormStatus = value;
                RaisePropertyChanged(() => PasswordFormStatus);
            }
        }

        bool isButtonEnabled;
        public bool IsButtonEnabled
        {
            get { return isButtonEnabled; }
            set
            {
                isButtonEnabled = value;
                RaisePropertyChanged(() => IsButtonEnabled);
            }
        }

        bool isEmailFocussed;
        public bool IsEmailFocussed
        {
            get { return isEmailFocussed; }
            set {
                isEmailFocussed = value;
                RaisePropertyChanged(() => IsEmailFocussed);
            }
        }

        bool isPasswordFocussed;
        public bool IsPasswordFocussed
        {
            get { return isPasswordFocussed; }
            set
            {
                isPasswordFocussed = value;
                RaisePropertyChanged(() => IsPasswordFocussed);
            }
        }
        #endregion

        #region commands
        public IMvxAsyncCommand ShowPrivacyPolicyCommand { get; private set; }
        public IMvxAsyncCommand ShowDoNotSellMyInfoCommand { get; private set; }
        public IMvxAsyncCommand ShowRegisterCommand { get; private set; }
        public IMvxAsyncCommand AttemptLoginCommand { get; private set; }
        public IMvxAsyncCommand ForgotPasswordCommand { get; private set; }
        public IMvxAsyncCommand CloseCommand { get; private set; }
        public IMvxAsyncCommand AttemptRegisterCommand { get; private set; }
        public IMvxCommand PasswordReturnCommand { get; private set; }
        public IMvxCommand EmailAddressReturnCommand { get; private set; }
        #endregion

        #region logic
        async Task AttemptLogin()
        {
			TrackEvent("AttemptLogin", new System.Collections.Generic.Dictionary<string, string> {
				{"IsFromCheckout", IsExpectingReturn.ToString() },
			});
			// Every ExecuteAsync argument is positional. The sentence about an incorrect email or
			// password fills several slots, and the last delegate performs the login with the
			// current field values.
			var user = await ServiceUtility.ExecuteAsync(true, "", "", "", null, null, "", "", "", "", "The entered email address or password is incorrect", "", "The entered email address or password is incorrect", "", "The entered email address or password is incorrect", "", null, null, "", "", "", "", "", "", null, () => {
                return service.Login(EmailAddress, Password);
            });

            // A null user means the login did not succeed. The form is reset, focus returns to the
            // email field and both statuses go back to NotSet, so no stale error remains. Clearing
            // EmailAddress and Password runs their setters, which re-evaluate the button before
            // the explicit IsButtonEnabled assignment.
            if (user == null)
            {
                EmailAddress = "";
                Password = "";
                IsEmailFocussed = true;
                EmailFormStatus = FormStatus.NotSet;
                PasswordFormStatus = FormStatus.NotSet;
                IsButtonEnabled = false;
                return;
            }
			// CreatedOrLoggedInUser is the value TicketDataViewModel checks before it opens
			// checkout.
			await navigationService.Close(this,RegisterAndLoginCloseType.CreatedOrLoggedInUser);
        }

        async Task ShowRegister()
        {
			TrackEvent("ShowRegister", new System.Collections.Generic.Dictionary<string, string> {
				{"IsFromCheckout", IsExpectingReturn.ToString() },
			});
			// Closing with SwitchToRegister hands the choice to a waiting caller. Only when no
			// caller waits does this open a fresh LoginRegisterViewModel itself.
			await navigationService.Close(this,RegisterAndLoginCloseType.SwitchToRegister);
            if (!IsExpectingReturn)
            {
                await navigationService.Navigate(typeof(LoginRegisterViewModel));
            }
        }

        async Task CloseViewModel()
        {
			TrackEvent("Close", new System.Collections.Generic.Dictionary<string, string> {
				{"IsFromCheckout", IsExpectingReturn.ToString() },
			});
			await navigationService.Close(this,RegisterAndLoginCloseType.Close);
        }

        async Task ForgotPassword()
        {
			TrackEvent("ForgotPassword", new System.Collections.Generic.Dictionary<string, string> {
				{"IsFromCheckout", IsExpectingReturn.ToString() },
			});
			// This follows the same pattern: a waiting caller reacts to SwitchToForgotPassword.
			// Otherwise ForgotPasswordViewModel is opened here with false, so its events log
			// IsFromCheckout as False.
			await navigationService.Close(this,RegisterAndLoginCloseType.SwitchToForgotPassword);

            if (!IsExpectingReturn)
            {
                await navigationService.Navigate<bool>(typeof(ForgotPasswordViewModel), false);
            }
        }

        /// <summary>
        /// Called from the email return key. This is the only place a NotSet email becomes Valid or
        /// any email becomes Invalid, and the error text is set along with Invalid.
        /// </summary>
        void EmailAddressReturn()
        {
            if (FormValidations.IsEmail(EmailAddress))
            {
                EmailFormStatus = FormStatus.Valid;
            }
            else
            {
                EmailFormStatus = FormStatus.Invalid;
                EmailAddressInvalidString = "Please enter a valid Email Address";
            }
        }

        /// <summary>
        /// Does the same for the password: empty text marks it Invalid with its prompt, and any
        /// non-empty text marks it Valid.
        /// </summary>
        void PasswordReturn()
        {
            if (!string.IsNullOrEmpty(Password))
            {
                PasswordFormStatus = FormStatus.Valid;
            }
			else
			{
                PasswordFormStatus = FormStatus.Invalid;
                PasswordInvalidString = "Please enter your password";
			}
        }

        /// <summary>
        /// Both policy commands open ModalWebViewModel with a WebViewObject that holds a web
        /// address and a title. They pass null instead of the IsFromCheckout properties.
        /// </summary>
        async Task ShowDoNotSellMyInfo()
        {
			TrackEvent("ShowDoNotSellMyInfo", null);
            WebViewObject webViewObject = new WebViewObject(ServiceUtility.DoNotSellMyInformationUrl, "Do Not Sell My Information");
            await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), webViewObject);
        }

        async Task ShowPrivacyPolicy()
        {
			TrackEvent("ShowPrivacyPolicy", null);
			WebViewObject webViewObject = new WebViewObject("https://www." + ServiceUtility.WebBaseUrl + "/policies", "Terms & Policies");
            await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), webViewObject);
        }

        async Task AttemptRegister()
        {
			TrackEvent("AttemptRegister", new System.Collections.Generic.Dictionary<string, string> {
				{"IsFromCheckout", IsExpectingReturn.ToString() },
			});
			// Register uses the same form and the same reset on a null result as login. Its
			// positional messages differ: one covers an address already in use, another an invalid
			// email or password.
			var user = await ServiceUtility.ExecuteAsync(true, "", "", "", null, null, "The account with this Email Address already exist", "", "", "", "", "", "The Email Address or the password is invalid", "", "", "", null, null, "", "", "", "", "", "", null, () => {
                return service.Register(EmailAddress, Password);
            });

            if (user == null)
            {
                EmailAddress = "";
                Password = "";
                IsEmailFocussed = true;
                EmailFormStatus = FormStatus.NotSet;
                PasswordFormStatus = FormStatus.NotSet;
                IsButtonEnabled = false;
                return;
            }
			await navigationService.Close(this,RegisterAndLoginCloseType.CreatedOrLoggedInUser);
        }
        #endregion
    }
}
