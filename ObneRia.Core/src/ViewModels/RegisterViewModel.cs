/*
 * Backs a registration form that validates an email and password, enables its submit button only
 * when both pass, and closes with a result telling the caller what happened. The return-key
 * commands run a full check and show an error message, while the property setters only clear an
 * existing error as the user types and recompute the button state on every change. A boolean
 * passed to Prepare marks whether a caller expects a result, which decides whether switching to
 * login opens the login screen from here.
 */
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using System.Threading.Tasks;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace ObneRia.Core.ViewModels
{
    public class RegisterViewModel : MvxViewModelExtended<bool, RegisterAndLoginCloseType>
    {
        readonly IUserService service;
        readonly MvxSubscriptionToken token;

        /// <summary>
        /// Set from the Prepare parameter and tracked under the key IsFromCheckout.
        /// </summary>
        bool IsExpectingReturn { get; set; }
        public IMvxAsyncCommand ShowPrivacyPolicyCommand { get; }
        public IMvxAsyncCommand ShowLoginCommand { get; }
        public IMvxAsyncCommand AttemptRegisterCommand { get; }
        public IMvxAsyncCommand CloseCommand { get; }
        public IMvxCommand PasswordReturnCommand { get; }
        public IMvxCommand EmailAddressReturnCommand { get; }

        public RegisterViewModel(IUserService service, IMvxMessenger messenger)
        {
            this.service = service;
            ShowLoginCommand = new MvxAsyncCommand(ShowLogin);
            AttemptRegisterCommand = new MvxAsyncCommand(AttemptRegister);
            ShowPrivacyPolicyCommand = new MvxAsyncCommand(ShowPrivacyPolicy);
            CloseCommand = new MvxAsyncCommand(CloseViewModel);
            EmailAddressReturnCommand = new MvxCommand(EmailAddressReturn);
            PasswordReturnCommand = new MvxCommand(PasswordReturn);

            // The form starts with the button disabled and both fields unchecked, so no error
            // shows before the user presses return.
            IsLoading = false;
            IsButtonEnabled = false;
            EmailFormStatus = FormStatus.NotSet;
            PasswordFormStatus = FormStatus.NotSet;
        }

        public override void Prepare(bool parameter)
        {
            IsExpectingReturn = parameter;
            base.Prepare(parameter);
        }

        public override Task Initialize()
        {
            TrackEvent("Initialized", new Dictionary<string, string>()
            {
                { "IsFromCheckout", IsExpectingReturn.ToString() }
            });
            return base.Initialize();
        }

        async Task ShowPrivacyPolicy()
        {
            TrackEvent("ShowPrivacyPolicy");
            // This screen closes with the Close result before the policy page opens as a modal.
            await navigationService.Close(this, RegisterAndLoginCloseType.Close);
            await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), new WebViewObject("https://www."+ServiceUtility.WebBaseUrl+"/policies", "Terms & Policies"));
        }

        async Task CloseViewModel()
        {
            TrackEvent("Close", new Dictionary<string, string>()
            {
                { "IsFromCheckout", IsExpectingReturn.ToString() }
            });
	        await navigationService.Close(this, RegisterAndLoginCloseType.Close);
        }

        async Task AttemptRegister()
		{
            TrackEvent("AttemptRegister", new Dictionary<string, string>()
            {
                { "IsFromCheckout", IsExpectingReturn.ToString() }
            });

            // The true first argument and the two message strings differ from other ExecuteAsync
            // calls; a null user is treated as a failed registration.
            var user = await ServiceUtility.ExecuteAsync<User>(true, "", "", "", null, null,
                                                               "The account with this Email Address already exist", "", "", "", "", "",
                                                               "The Email Address or the password is invalid", "", "", "", null, null,
                                                               "", "", "", "", "", "", null, () => service.Register(EmailAddress, Password)
            );

            if(user == null)
            {
                // Clearing the fields runs their setters, and the explicit resets after them
                // override whatever status and button state those setters computed.
                EmailAddress = "";
                Password = "";
                IsEmailFocussed = true;
				EmailFormStatus = FormStatus.NotSet;
                PasswordFormStatus = FormStatus.NotSet;
                IsButtonEnabled = false;
                return;
            }

            // Only a successful registration closes with CreatedOrLoggedInUser.
            await navigationService.Close(this, RegisterAndLoginCloseType.CreatedOrLoggedInUser);
		}

        async Task ShowLogin()
        {
            TrackEvent("ShowLogin", new Dictionary<string, string>()
            {
                { "IsFromCheckout", IsExpectingReturn.ToString() }
            });
			// The caller always receives SwitchToLogin; only when no result is expected does this
			// method open LoginRegisterViewModel itself, with false.
			await navigationService.Close(this, RegisterAndLoginCloseType.SwitchToLogin);
            if (!IsExpectingReturn)
            {
	            await navigationService.Navigate<bool>(typeof(LoginRegisterViewModel), false);
            }
        }

        /// <summary>
        /// Runs when the user presses return in the email field; it is the only place shown that
        /// marks the email Invalid and sets its message.
        /// </summary>
        private void EmailAddressReturn()
        {
            if (FormValidations.IsEmail(EmailAddress))
                EmailFormStatus = FormStatus.Valid;
            else
            {
                EmailFormStatus = FormStatus.Invalid;
                EmailAddressInvalidString = "Please enter a valid Email Address";
            }
        }

        /// <summary>
        /// Same pattern as EmailAddressReturn, for the password field.
        /// </summary>
        private void PasswordReturn()
        {
            if (FormValidations.IsValidPassword(Password))
                PasswordFormStatus = FormStatus.Valid;
            else
            {
                PasswordFormStatus = FormStatus.Invalid;
                PasswordInvalidString = "Password must be between 8-24 characters, contain at least one letter and one number";
            }
        }

        string emailAddressInvalidString;
        public string EmailAddressInvalidString
        {
            get { return emailAddressInvalidString; }
            set
            {
                this.emailAddressInvalidString = value;
                RaisePropertyChanged(() => EmailAddressInvalidString);
            }
        }

        string emailAddress;
        public string EmailAddress
        {
            get { return emailAddress; }
            set
            {
                this.emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);

                // Typing can turn an Invalid status into Valid but never the reverse, so an error
                // appears only after return and clears once the input passes.
                if (EmailFormStatus == FormStatus.Invalid && FormValidations.IsEmail(EmailAddress))
                    EmailFormStatus = FormStatus.Valid;

                // Checked on every change to either field, so the button reflects both fields at
                // once.
                if (FormValidations.IsEmail(EmailAddress) && FormValidations.IsValidPassword(Password))
                    IsButtonEnabled = true;
                else
                    IsButtonEnabled = false;
            }
        }

        FormStatus emailFormStatus;
        public FormStatus EmailFormStatus
        {
            get { return emailFormStatus; }
            set
            {
                this.emailFormStatus = value;
                RaisePropertyChanged(() => EmailFormStatus);
            }
        }

        string passwordInvalidString;
        public string PasswordInvalidString
        {
            get { return passwordInvalidString; }
            set
            {
                this.passwordInvalidString = value;
                RaisePropertyChanged(() => PasswordInvalidString);
            }
        }

        string password;
        public string Password
        {
            get { return password; }
            set
            {
                this.password = value;
                RaisePropertyChanged(() => Password);

                // Mirrors the email setter: only an existing Invalid status is cleared while
                // typing.
                if (PasswordFormStatus == FormStatus.Invalid && FormValidations.IsValidPassword(Password))
                    PasswordFormStatus = FormStatus.Valid;


                if (FormValidations.IsEmail(EmailAddress) && FormValidations.IsValidPassword(Password))
                    IsButtonEnabled = true;
                else
                    IsButtonEnabled = false;
            }
        }

        FormStatus passwordFormStatus;
        public FormStatus PasswordFormStatus
        {
            get { return passwordFormStatus; }
            set
            {
                this.passwordFormStatus = value;
                RaisePropertyChanged(() => PasswordFormStatus);
            }
        }

        bool isLoading;
        public bool IsLoading
        {
            get { return isLoading; }
            set { SetProperty(ref isLoading, value); }
        }

        bool isButtonEnabled;
        public bool IsButtonEnabled
        {
            get { return isButtonEnabled; }
            set { SetProperty(ref isButtonEnabled, value); }
        }

        bool isEmailFocussed;
        public bool IsEmailFocussed
        {
            get { return isEmailFocussed; }
            set
            {
				// Raises a change even when the value is unchanged, so setting true again still
				// notifies the view.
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
    }
}
