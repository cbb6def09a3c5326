/*
 * Drives an email and password login form. The field setters keep IsButtonEnabled in step with
 * whether the email passes FormValidations.IsEmail and the password is non-empty, while the
 * return-key commands mark each field Valid or Invalid and set its error text. AttemptLogin calls
 * the user service through ServiceUtility, resetting the form on a null result and otherwise
 * closing with CreatedOrLoggedInUser. The other async commands close with a
 * RegisterAndLoginCloseType and, when Prepare received false, navigate onward themselves.
 * Initialize and the four async commands log an event carrying IsExpectingReturn as
 * "IsFromCheckout".
 */
using System;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using System.Threading.Tasks;

namespace ObneRia.Core.ViewModels
{
    public class LoginViewModel : MvxViewModelExtended<bool, RegisterAndLoginCloseType>
    {
        private readonly IUserService service;

        /// <summary>
        /// Like the other properties here, its setter raises PropertyChanged on every assignment,
        /// even for an unchanged value.
        /// </summary>
        bool showAlertInvalidLoginCredential;
        public bool ShowAlertInvalidLoginCredential
        {
            get => showAlertInvalidLoginCredential;
            set
            {
                showAlertInvalidLoginCredential = value;
                RaisePropertyChanged(() => ShowAlertInvalidLoginCredential);
            }
        }

        string emailAddressInvalidString;
        public string EmailAddressInvalidString
        {
            get => emailAddressInvalidString;
            set
            {
                emailAddressInvalidString = value;
                RaisePropertyChanged(() => EmailAddressInvalidString);
            }
        }

        string emailAddress;
        public string EmailAddress
        {
            get => emailAddress;
            set
            {
                emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
                // Typing can only lift an Invalid status to Valid once the address passes; it
                // never sets Invalid, which only EmailAddressReturn does.
                if (EmailFormStatus == FormStatus.Invalid && FormValidations.IsEmail(EmailAddress))
                    EmailFormStatus = FormStatus.Valid;
                // Recomputed from both fields on every change, with the same rule as the Password
                // setter: a valid address with an empty password leaves the button disabled.
                if (FormValidations.IsEmail(EmailAddress) && !string.IsNullOrEmpty(Password))
                    IsButtonEnabled = true;
                else
                    IsButtonEnabled = false;
            }
        }

        FormStatus emailFormStatus;
        public FormStatus EmailFormStatus
        {
            get => emailFormStatus;
            set
            {
                emailFormStatus = value;
                RaisePropertyChanged(() => EmailFormStatus);
            }
        }

        string passwordInvalidString;
        public string PasswordInvalidString
        {
            get => passwordInvalidString;
            set
            {
                passwordInvalidString = value;
                RaisePropertyChanged(() => PasswordInvalidString);
            }
        }

        string password;
        public string Password
        {
            get => password;
            set
            {
                password = value;
                RaisePropertyChanged(() => Password);
                // Mirrors the email rule: any non-empty password lifts an Invalid status, while
                // only PasswordReturn sets Invalid.
                if (PasswordFormStatus == FormStatus.Invalid && !string.IsNullOrEmpty(Password))
                    PasswordFormStatus = FormStatus.Valid;
                if (FormValidations.IsEmail(EmailAddress) && !string.IsNullOrEmpty(Password))
                    IsButtonEnabled = true;
                else
                    IsButtonEnabled = false;
            }
        }

        FormStatus passwordFormStatus;
        public FormStatus PasswordFormStatus
        {
            get => passwordFormStatus;
            set
            {
                passwordFormStatus = value;
                RaisePropertyChanged(() => PasswordFormStatus);
            }
        }

        bool isButtonEnabled;
        public bool IsButtonEnabled
        {
            get => isButtonEnabled;
            set
            {
                isButtonEnabled = value;
                RaisePropertyChanged(() => IsButtonEnabled);
            }
        }

        bool isEmailFocussed;
        /// <summary>
        /// Because the setter raises the change even for an equal value, assigning true again, as a
        /// failed login does, notifies bindings anew.
        /// </summary>
        public bool IsEmailFocussed
        {
            get => isEmailFocussed;
            set
            {
                isEmailFocussed = value;
                RaisePropertyChanged(() => IsEmailFocussed);
            }
        }

        bool isPasswordFocussed;
        public bool IsPasswordFocussed
        {
            get => isPasswordFocussed;
            set
            {
                isPasswordFocussed = value;
                RaisePropertyChanged(() => IsPasswordFocussed);
            }
        }


        /// <summary>
        /// Set from the Prepare parameter; when false, ShowRegister and ForgotPassword navigate to
        /// the next screen themselves after closing.
        /// </summary>
        bool IsExpectingReturn { get; set; }

        public IMvxAsyncCommand ShowRegisterCommand { get; }
        public IMvxAsyncCommand AttemptLoginCommand { get; }
        public IMvxAsyncCommand ForgotPasswordCommand { get; }
        public IMvxAsyncCommand CloseCommand { get; }
        public IMvxCommand PasswordReturnCommand { get; }
        public IMvxCommand EmailAddressReturnCommand { get; }

        public LoginViewModel(IUserService service)
        {
            this.service = service;

            ShowRegisterCommand = new MvxAsyncCommand(ShowRegister);
            AttemptLoginCommand = new MvxAsyncCommand(AttemptLogin);
            ForgotPasswordCommand = new MvxAsyncCommand(ForgotPassword);
            CloseCommand = new MvxAsyncCommand(CloseViewModel);
            EmailAddressReturnCommand = new MvxCommand(EmailAddressReturn);
            PasswordReturnCommand = new MvxCommand(PasswordReturn);

            // The form starts with the button disabled and both fields NotSet, neither valid nor
            // invalid.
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
            TrackEvent("Initialized", new System.Collections.Generic.Dictionary<string, string>() { { "IsFromCheckout", IsExpectingReturn.ToString() } });
            return base.Initialize();
        }

        async Task AttemptLogin()
        {
            TrackEvent("AttemptLogin", new System.Collections.Generic.Dictionary<string, string>() { { "IsFromCheckout", IsExpectingReturn.ToString() } });
            // The same error text goes into three of the argument slots; a null result counts as a
            // failed login.
            var result = await ServiceUtility.ExecuteAsync<User>(
                true, "", "", "", null, null,
                "", "", "", "",
                "The entered email address or password is incorrect", "",
                "The entered email address or password is incorrect", "",
                "The entered email address or password is incorrect", "",
                null, null,
                "", "", "", "", "", "",
                null,
                () => service.Login(EmailAddress, Password));
            if (result == null)
            {
                // Clearing the fields runs their setters, which disable the button. The statuses
                // are then reset explicitly because those setters never move a status back to
                // NotSet.
                EmailAddress = "";
                Password = "";
                IsEmailFocussed = true;
                EmailFormStatus = FormStatus.NotSet;
                PasswordFormStatus = FormStatus.NotSet;
                IsButtonEnabled = false;
                return;
            }

            // Only reached with a non-null user, so the caller receives CreatedOrLoggedInUser
            // solely after a successful login.
            await navigationService.Close(this, RegisterAndLoginCloseType.CreatedOrLoggedInUser);
        }

        async Task ShowRegister()
        {
            TrackEvent("ShowRegister", new System.Collections.Generic.Dictionary<string, string>() { { "IsFromCheckout", IsExpectingReturn.ToString() } });
            // This view model is closed before any follow-up navigation. When IsExpectingReturn is
            // true, the SwitchToRegister result handed back is the only effect beyond the event.
            await navigationService.Close(this, RegisterAndLoginCloseType.SwitchToRegister);

            if (!IsExpectingReturn)
                await navigationService.Navigate<LoginRegisterViewModel>();
        }

        async Task CloseViewModel()
        {
            TrackEvent("Close", new System.Collections.Generic.Dictionary<string, string>() { { "IsFromCheckout", IsExpectingReturn.ToString() } });
            // Reports Close, which is distinct from the result a successful login returns.
            await navigationService.Close(this, RegisterAndLoginCloseType.Close);
        }

        async Task ForgotPassword()
        {
            TrackEvent("ForgotPassword", new System.Collections.Generic.Dictionary<string, string>() { { "IsFromCheckout", IsExpectingReturn.ToString() } });
            // Same pattern as ShowRegister, with false passed as ForgotPasswordViewModel's
            // parameter.
            await navigationService.Close(this, RegisterAndLoginCloseType.SwitchToForgotPassword);

            if (!IsExpectingReturn)
                await navigationService.Navigate<ForgotPasswordViewModel, bool>(false);
        }

        void EmailAddressReturn()
        {
            // Unlike typing, this can turn Valid back into Invalid, for example after a once-valid
            // address is edited so it no longer passes.
            if (FormValidations.IsEmail(EmailAddress))
                EmailFormStatus = FormStatus.Valid;
            else
            {
                EmailFormStatus = FormStatus.Invalid;
                EmailAddressInvalidString = "Please enter a valid Email Address";
            }
        }

        void PasswordReturn()
        {
            // Only null or empty is rejected, so a password of a single space counts as Valid.
            if (string.IsNullOrEmpty(Password))
            {
                PasswordFormStatus = FormStatus.Invalid;
                PasswordInvalidString = "Please enter your password";
            }
            else
                PasswordFormStatus = FormStatus.Valid;
        }
    }
}
