/*
 * Runs a combined sign-up and login screen: two tabs, each holding its own scroll view, with tab
 * clicks choosing which form is visible and restyling the tab labels and underlines. Both forms
 * bind their email and password fields two-way to the same view model properties, so text typed on
 * one tab appears on the other, and both share the same validation messages. The view model pushes
 * state into the activity through one-way bindings to the activity's own properties, and each
 * setter updates the matching widgets on both forms at once. When an email or password field loses
 * focus, the return command supplied by the view model runs. The back key runs the close command.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using System;
using MvvmCross.Droid.Support.V7.AppCompat;
using Android.Graphics.Drawables;
using ObneRia.Core;
using Android.Text;
using Android.Util;
using Android.Graphics;
using Android.Text.Style;
using ObneRia.Core.ViewModels;
using ObneRia.Core.HelperClasses;

namespace ObneRia.Droid.Views
{
    /// <summary>
    /// Opens with a slide-in-from-bottom animation, closes with a slide-out-to-bottom animation,
    /// and stays locked to portrait.
    /// </summary>
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.enter_from_bottom,
        ExitAnimation = Resource.Animation.exit_to_bottom)]
    [Activity(Label = "LoginRegisterView",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LoginRegisterView : MvxAppCompatActivityExtended
    {
        ImageButton closeButton;
        /// <summary>
        /// OtherPolicyLabel and DoNotSellLabel act as links; their clicks are bound to view model
        /// commands in OnCreate.
        /// </summary>
        LabelCustomizable SignUpTabLabel, LoginTabLabel, OtherPolicyLabel, DoNotSellLabel;
        /// <summary>
        /// Validation labels under the sign-up fields; nameDetail has no binding and is hidden once
        /// in OnCreate.
        /// </summary>
        LabelCustomizable nameDetail, emailAddressDetail, passwordDetail;
        /// <summary>
        /// Underlines beneath the tabs; the active tab's line gets the highlight color and the
        /// other gets the inactive color.
        /// </summary>
        UIViewCustomizable SignUpTabViewLine, LoginTabViewLine;
        /// <summary>
        /// After OnCreate exactly one of these is visible, and the tab click handlers swap them.
        /// </summary>
        ScrollView SignUpScrollview, LoginScrollview;

        //SignUp UI
        EditText NameEditText, EmailAddress, Password;
        /// <summary>
        /// Enabled together with loginButton through IsButtonEnabled, so both forms share one
        /// enabled state.
        /// </summary>
        UIButtonCustomizable SignUpButton;

        //login UI
        EditText LoginEmailAddress, Loginpassword;
        UIButtonCustomizable loginButton;
        /// <summary>
        /// Login-side copies of the validation labels; they show the same strings and follow the
        /// same statuses as the sign-up labels.
        /// </summary>
        LabelCustomizable ForgotPasswordLabel, loginEmailAddressDetail, loginPasswordDetail;
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            // The layout must be set before the FindViewById calls below, or every lookup returns
            // null.
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.LoginRegisterView);


            closeButton = FindViewById<ImageButton>(Resource.Id.CloseButton);
            SignUpTabLabel = FindViewById<LabelCustomizable>(Resource.Id.SignUpTab);
            LoginTabLabel = FindViewById<LabelCustomizable>(Resource.Id.LoginTab);
            SignUpTabViewLine = FindViewById<UIViewCustomizable>(Resource.Id.SignUpTabViewLine);
            LoginTabViewLine = FindViewById<UIViewCustomizable>(Resource.Id.LoginTabViewLine);
            SignUpScrollview = FindViewById<ScrollView>(Resource.Id.SignUpScrollview);
            LoginScrollview = FindViewById<ScrollView>(Resource.Id.LoginScrollview);
            // Used only to attach a focus handler, so it stays a local rather than a field.
            var signUpLayout = FindViewById<RelativeLayout>(Resource.Id.SignUpNameFormWrapper);

            //SignUp UI
            NameEditText = FindViewById<EditText>(Resource.Id.SignUpNameTextField);
            EmailAddress = FindViewById<EditText>(Resource.Id.SignUpEmailAddressTextField);
            Password = FindViewById<EditText>(Resource.Id.SignUpPasswordTextField);
            SignUpButton = FindViewById<UIButtonCustomizable>(Resource.Id.SignUpButton);
            OtherPolicyLabel = FindViewById<LabelCustomizable>(Resource.Id.OtherPolicyLabel);
            DoNotSellLabel = FindViewById<LabelCustomizable>(Resource.Id.DoNotSellLabel);
            nameDetail = FindViewById<LabelCustomizable>(Resource.Id.NameDetailLabel);
            emailAddressDetail = FindViewById<LabelCustomizable>(Resource.Id.EmailAddressDetailLabel);
            passwordDetail = FindViewById<LabelCustomizable>(Resource.Id.passwordDetailLabel);
            var loginLayout = FindViewById<RelativeLayout>(Resource.Id.LoginFormWrapper);

            //login UI
            LoginEmailAddress = FindViewById<EditText>(Resource.Id.LoginEmailAddressTextField);
            Loginpassword = FindViewById<EditText>(Resource.Id.LoginPasswordTextField);
            loginButton = FindViewById<UIButtonCustomizable>(Resource.Id.LoginButton);
            ForgotPasswordLabel = FindViewById<LabelCustomizable>(Resource.Id.ForgotPassLabel);
            loginEmailAddressDetail = FindViewById<LabelCustomizable>(Resource.Id.loginEmailAddressDetailLabel);
            loginPasswordDetail = FindViewById<LabelCustomizable>(Resource.Id.loginPasswordDetailLabel);

            SignUpTabLabel.Click += SignUpTabLabel_Click;
            LoginTabLabel.Click += LoginTabLabel_Click;

            // Both wrappers share one handler, which hides the soft keyboard when the wrapper
            // itself takes focus.
            signUpLayout.FocusChange += LoginFormWrapper_FocusChange;
            loginLayout.FocusChange += LoginFormWrapper_FocusChange;

            // Both email fields share one handler, so leaving either one runs
            // EmailAddressReturnCommand; the password fields are wired the same way just below.
            EmailAddress.FocusChange += LoginEmailAddress_FocusChange;
            LoginEmailAddress.FocusChange += LoginEmailAddress_FocusChange;

            Password.FocusChange += Loginpassword_FocusChange;
            Loginpassword.FocusChange += Loginpassword_FocusChange;

            var set = this.CreateBindingSet<LoginRegisterView, LoginRegisterViewModel>();

            // These text bindings are two-way, so typing in the fields updates EmailAddress and
            // Password, and the view model's resets clear the fields.
            set.Bind(LoginEmailAddress)
               .For(s => s.Text)
               .To(ViewModel => ViewModel.EmailAddress)
               .TwoWay();

            set.Bind(Loginpassword)
               .For(s => s.Text)
               .To(ViewModel => ViewModel.Password)
               .TwoWay();

            // The sign-up detail labels show the same invalid strings that the login detail labels
            // show further down.
            set.Bind(emailAddressDetail)
               .For(s => s.Text)
               .To(ViewModel => ViewModel.EmailAddressInvalidString)
               .OneWay();

            set.Bind(passwordDetail)
               .For(s => s.Text)
               .To(ViewModel => ViewModel.PasswordInvalidString)
               .OneWay();

            // Targets the activity's own property, whose setter enables or disables both buttons
            // and retints them.
            set.Bind(this)
               .For(v => v.IsButtonEnabled)
               .To(ViewModel => ViewModel.IsButtonEnabled)
               .OneWay();

            // Clicking the close button runs CloseCommand, the same command the back key uses.
            set.Bind(closeButton)
               .For("Click")
               .To(ViewModel => ViewModel.CloseCommand);

            set.Bind(loginButton)
               .For("Click")
               .To(ViewModel => ViewModel.AttemptLoginCommand);

            set.Bind(ForgotPasswordLabel)
               .For("Click")
               .To(ViewModel => ViewModel.ForgotPasswordCommand);

            set.Bind(OtherPolicyLabel)
               .For("Click")
               .To(ViewModel => ViewModel.ShowPrivacyPolicyCommand);

            set.Bind(DoNotSellLabel)
              .For("Click")
              .To(ViewModel => ViewModel.ShowDoNotSellMyInfoCommand);

            // Drives EmailAddressStatus, which shows or hides both email detail labels.
            set.Bind(this)
               .For(v => v.EmailAddressStatus)
               .To(ViewModel => ViewModel.EmailFormStatus)
               .OneWay();

            set.Bind(this)
               .For(v => v.PasswordFormStatus)
               .To(ViewModel => ViewModel.PasswordFormStatus)
               .OneWay();

            // The focus flags let the view model move the cursor; see the IsEmailFocussed and
            // IsPasswordFocussed setters.
            set.Bind(this)
               .For(v => v.IsEmailFocussed)
               .To(ViewModel => ViewModel.IsEmailFocussed)
               .OneWay();

            set.Bind(this)
               .For(v => v.IsPasswordFocussed)
               .To(ViewModel => ViewModel.IsPasswordFocussed)
               .OneWay();

            // The return commands are copied onto the activity so the focus-loss handlers can run
            // them. Until Apply runs, they are null and the handlers do nothing.
            set.Bind(this)
               .For(v => v.EmailAddressReturnCommand)
               .To(ViewModel => ViewModel.EmailAddressReturnCommand)
               .OneWay();

            set.Bind(this)
               .For(v => v.PasswordReturnCommand)
               .To(ViewModel => ViewModel.PasswordReturnCommand)
               .OneWay();

            // Supplies the command that OnBackPressed runs.
            set.Bind(this).
                For(v => v.BackCommand).
                To(ViewModel => ViewModel.CloseCommand);


            set.Bind(SignUpButton)
               .For("Click")
               .To(ViewModel => ViewModel.AttemptRegisterCommand);

            // The sign-up email and password bind to the same view model properties as the login
            // fields, so both tabs always show the same values.
            set.Bind(EmailAddress)
               .For(s => s.Text)
               .To(ViewModel => ViewModel.EmailAddress)
               .TwoWay();

            set.Bind(Password)
               .For(s => s.Text)
               .To(ViewModel => ViewModel.Password)
               .TwoWay();

            set.Bind(loginEmailAddressDetail)
               .For(s => s.Text)
               .To(ViewModel => ViewModel.EmailAddressInvalidString)
               .OneWay();

            set.Bind(loginPasswordDetail)
               .For(s => s.Text)
               .To(ViewModel => ViewModel.PasswordInvalidString)
               .OneWay();


            set.Bind(closeButton)
               .For("Click")
               .To(ViewModel => ViewModel.CloseCommand);

            // None of the bindings above take effect until this call.
            set.Apply();

            // Runs SignUpTabLabel_Click, so the screen opens on the sign-up tab with the name
            // field focused.
            SignUpTabLabel.PerformClick();

            // nameDetail is never bound, so it is hidden here rather than left as the layout
            // defines it.
            nameDetail.Visibility = ViewStates.Gone;

        }

        /// <summary>
        /// Shows the sign-up form, hides the login form, and gives the sign-up tab black text and
        /// the #1887F6 underline while greying the login tab. It then focuses the name field.
        /// Moving focus can make another field lose it and fire its focus-loss handler.
        /// </summary>
        void SignUpTabLabel_Click(object sender, EventArgs e)
        {
            SignUpScrollview.Visibility = ViewStates.Visible;
            LoginScrollview.Visibility = ViewStates.Gone;
            SignUpTabLabel.SetTextColor(Color.Black);
            SignUpTabViewLine.SetBackgroundColor(Android.Graphics.Color.ParseColor("#1887F6"));
            LoginTabLabel.SetTextColor(Color.ParseColor("#CACACA"));
            LoginTabViewLine.SetBackgroundColor(Color.ParseColor("#CACACA"));
            NameEditText.RequestFocus();
        }

        /// <summary>
        /// Mirror of SignUpTabLabel_Click: it makes the login form visible and active, then focuses
        /// the login email field.
        /// </summary>
        void LoginTabLabel_Click(object sender, EventArgs e)
        {
            SignUpScrollview.Visibility = ViewStates.Gone;
            LoginScrollview.Visibility = ViewStates.Visible;
            SignUpTabLabel.SetTextColor(Color.ParseColor("#CACACA"));
            SignUpTabViewLine.SetBackgroundColor(Color.ParseColor("#CACACA"));
            LoginTabLabel.SetTextColor(Color.Black);
            LoginTabViewLine.SetBackgroundColor(Color.ParseColor("#1887F6"));
            LoginEmailAddress.RequestFocus();
        }

        /// <summary>
        /// Uses the sender's window token, so one handler serves both wrapper layouts. Losing focus
        /// does nothing here.
        /// </summary>
        void LoginFormWrapper_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                var imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(((View)sender).WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Runs only when focus leaves a password field, whichever tab it is on. Gaining focus is
        /// ignored.
        /// </summary>
        void Loginpassword_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                Password_ShouldReturn();
            }
        }

        void LoginEmailAddress_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                EmailAddress_ShouldReturn();
            }
        }
        /// <summary>
        /// Set by binding to CloseCommand.
        /// </summary>
        public MvxAsyncCommand BackCommand { get; set; }
        /// <summary>
        /// base.OnBackPressed is never called, so the back key only runs BackCommand. If the
        /// command is null, pressing back does nothing.
        /// </summary>
        public override void OnBackPressed()
        {
            if (BackCommand != null)
                BackCommand.Execute();
        }
        /// <summary>
        /// Both commands come from the view model by one-way binding and are only read by the
        /// ShouldReturn methods below.
        /// </summary>
        public MvxCommand EmailAddressReturnCommand { get; set; }
        public MvxCommand PasswordReturnCommand { get; set; }
        void EmailAddress_ShouldReturn()
        {
            if (EmailAddressReturnCommand != null)
                EmailAddressReturnCommand.Execute();
        }
        void Password_ShouldReturn()
        {
            if (PasswordReturnCommand != null)
                PasswordReturnCommand.Execute();
        }

        private bool isEmailFocussed;
        /// <summary>
        /// Setting true asks the sign-up email field and then the login email field for focus.
        /// Setting false only stores the flag and leaves focus where it is.
        /// </summary>
        public bool IsEmailFocussed
        {
            get { return isEmailFocussed; }
            set
            {
                isEmailFocussed = value;
                if (isEmailFocussed == true)
                {
                    EmailAddress.RequestFocus();
                    LoginEmailAddress.RequestFocus();
                }
            }
        }

        private bool isPasswordFocussed;
        /// <summary>
        /// Works like IsEmailFocussed, but for the two password fields. The login field is again
        /// asked last.
        /// </summary>
        public bool IsPasswordFocussed
        {
            get { return isPasswordFocussed; }
            set
            {
                isPasswordFocussed = value;
                if (isPasswordFocussed == true)
                {
                    Password.RequestFocus();
                    Loginpassword.RequestFocus();
                }
            }
        }

        private FormStatus emailAddressStatus;
        /// <summary>
        /// Error shows the email detail labels on both forms. Success and Normal hide both. Any
        /// other value only stores the status and leaves visibility unchanged.
        /// </summary>
        public FormStatus EmailAddressStatus
        {
            get { return emailAddressStatus; }
            set
            {
                emailAddressStatus = value;

                switch (emailAddressStatus)
                {
                    case FormStatus.Error:
                        emailAddressDetail.Visibility = ViewStates.Visible;
                        loginEmailAddressDetail.Visibility = ViewStates.Visible;
                        break;
                    case FormStatus.Success:
                        emailAddressDetail.Visibility = ViewStates.Gone;
                        loginEmailAddressDetail.Visibility = ViewStates.Gone;
                        break;
                    case FormStatus.Normal:
                        emailAddressDetail.Visibility = ViewStates.Gone;
                        loginEmailAddressDetail.Visibility = ViewStates.Gone;
                        break;
                }
            }
        }

        private FormStatus passwordFormStatus;
        /// <summary>
        /// Same mapping as EmailAddressStatus, applied to the two password detail labels.
        /// </summary>
        public FormStatus PasswordFormStatus
        {
            get { return passwordFormStatus; }
            set
            {
                passwordFormStatus = value;
                switch (passwordFormStatus)
                {
                    case FormStatus.Error:
                        passwordDetail.Visibility = ViewStates.Visible;
                        loginPasswordDetail.Visibility = ViewStates.Visible;
                        break;
                    case FormStatus.Success:
                        passwordDetail.Visibility = ViewStates.Gone;
                        loginPasswordDetail.Visibility = ViewStates.Gone;
                        break;
                    case FormStatus.Normal:
                        passwordDetail.Visibility = ViewStates.Gone;
                        loginPasswordDetail.Visibility = ViewStates.Gone;
                        break;
                }
            }
        }

        private bool isButtonEnabled;
        /// <summary>
        /// Sets Enabled and picks the enabled or disabled tint resource for both buttons in one
        /// step, so the two forms never differ in button state.
        /// </summary>
        public bool IsButtonEnabled
        {
            get { return isButtonEnabled; }
            set
            {
                isButtonEnabled = value;
                loginButton.Enabled = value;
                SignUpButton.Enabled = value;
                if (isButtonEnabled)
                {
                    loginButton.BackgroundTintList = GetColorStateList(Resource.Color.emailTelephone_button_enabled);
                    SignUpButton.BackgroundTintList = GetColorStateList(Resource.Color.emailTelephone_button_enabled);
                }
                else
                {
                    loginButton.BackgroundTintList = GetColorStateList(Resource.Color.emailTelephone_button_disabled);
                    SignUpButton.BackgroundTintList = GetColorStateList(Resource.Color.emailTelephone_button_disabled);
                }
            }
        }
    }
}
