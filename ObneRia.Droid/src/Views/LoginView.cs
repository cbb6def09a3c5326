/*
 * Runs an Android login screen whose fields, error labels, buttons and focus are all driven by
 * LoginViewModel through MvvmCross bindings. OnCreate first looks up the views, then wires focus
 * handlers, and only then applies the binding set. Values flow from the view model into the
 * bindable properties here, whose setters move focus, show or hide error labels, and enable the
 * login button. Field-completion and back events flow the other way, through command properties
 * that the binding fills in. Until the binding is applied, those command properties are null, so
 * every method that runs them checks for null first.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using MvvmCross.Droid.Support.V7.AppCompat;
using ObneRia.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using MvvmCross.Core.ViewModels;
using Android.Views;
using Android.Graphics;
using ObneRia.Core.HelperClasses;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Views.InputMethods;
using Android.Content;

namespace ObneRia.Droid.Views
{
    /// <summary>
    /// Slides the screen up when it opens and down when it closes.
    /// </summary>
    [MvxActivityPresentationAttributeExtended(
        EnterAnimation = Resource.Animation.SlideUp,
        ExitAnimation = Resource.Animation.SlideDown)]
    [Activity(Label = "LoginView",
              ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LoginView : MvxAppCompatActivityExtended
    {
        // Views
        ImageButton closeButton;
        Button navSignUpButton;

        EditText emailAddress;
        TextInputLayout emailAddressTextInputLayout;
        /// <summary>
        /// Shows the view model's invalid-email message; the EmailAddressStatus setter decides
        /// whether it is visible.
        /// </summary>
        TextView emailAddressDetail;

        EditText password;
        TextInputLayout passwordTextInputLayout;
        TextView passwordDetail;

        Button loginButton;
        Button forgotpasswordButton;


        // Local bais
        bool isEmailFocussed;
        bool isPasswordFocussed;
        /// <summary>
        /// These backing fields are written only by the property setters below, which also update
        /// the matching widgets.
        /// </summary>
        FormStatus emailAddressStatus;
        FormStatus passwordFormStatus;
        bool isButtonEnabled;

        protected override void OnCreate(Bundle bundle)
        {
            // Base
            base.OnCreate(bundle);
            // The layout must be inflated before any FindViewById call; otherwise every lookup
            // returns null.
            SetContentView(Resource.Layout.LoginView);

            // Make the views
            LinearLayout mainLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout1);
            closeButton = FindViewById<ImageButton>(Resource.Id.closeButton);
            emailAddress = FindViewById<EditText>(Resource.Id.emailAddress);
            emailAddressTextInputLayout = FindViewById<TextInputLayout>(Resource.Id.emailAddressTextInputLayout);
            emailAddressDetail = FindViewById<TextView>(Resource.Id.emailAddressDetail);
            password = FindViewById<EditText>(Resource.Id.password);
            passwordTextInputLayout = FindViewById<TextInputLayout>(Resource.Id.emailAddressTextInputLayout);
            passwordDetail = FindViewById<TextView>(Resource.Id.passwordDetail);
            loginButton = FindViewById<Button>(Resource.Id.loginButton);
            forgotpasswordButton = FindViewById<Button>(Resource.Id.forgotPasswordButton);

            // Set up the events on focus change
            mainLayout.FocusChange += delegate (object sender, View.FocusChangeEventArgs e) {
                // When the outer layout takes focus, for example after a tap outside the fields,
                // the soft keyboard is closed using that layout's window token.
                if (e.HasFocus)
                {
                    InputMethodManager inputMethodManager =
                        (InputMethodManager)GetSystemService(InputMethodService);
                    inputMethodManager.HideSoftInputFromWindow(
                        (sender as View).WindowToken, 0);
                }
            };
            emailAddress.FocusChange += delegate (object sender, View.FocusChangeEventArgs e) {
                // Leaving the email field counts as finishing it, so the view model validates the
                // email on blur rather than on each keystroke.
                if (!e.HasFocus)
                {
                    EmailAddress_ShouldReturn();
                }
            };
            // The email field gets the initial focus so that leaving it later fires the blur
            // handler registered just above.
            emailAddress.RequestFocus();
            password.FocusChange += delegate (object sender, View.FocusChangeEventArgs e) {
                if (!e.HasFocus)
                {
                    Password_ShouldReturn();
                }
            };

            // Databind views
            var set = this.CreateBindingSet<LoginView, LoginViewModel>();
            set.Bind(emailAddress).For(s => s.Text).To(vm => vm.EmailAddress);
            set.Bind(password).For(s => s.Text).To(vm => vm.Password);
            set.Bind(emailAddressDetail).For(s => s.Text).To(vm => vm.EmailAddressInvalidString);
            set.Bind(passwordDetail).For(s => s.Text).To(vm => vm.PasswordInvalidString);
            // Binding to properties on the activity itself lets the view model drive widget state
            // through those properties' setters.
            set.Bind(this).For(v => v.IsButtonEnabled).To(vm => vm.IsButtonEnabled);
            set.Bind(closeButton).For("Click").To(vm => vm.CloseCommand);
            set.Bind(loginButton).For("Click").To(vm => vm.AttemptLoginCommand);
            set.Bind(forgotpasswordButton).For("Click").To(vm => vm.ForgotPasswordCommand);
            set.Bind(this).For(v => v.EmailAddressStatus).To(vm => vm.EmailFormStatus);
            set.Bind(this).For(v => v.PasswordFormStatus).To(vm => vm.PasswordFormStatus);
            // Focus requests come from the view model; the setters then move the real input focus.
            set.Bind(this).For(v => v.IsEmailFocussed).To(v => v.IsEmailFocussed);
            set.Bind(this).For(v => v.IsPasswordFocussed).To(v => v.IsPasswordFocussed);
            set.Bind(this).For(v => v.EmailAddressReturnCommand).To(vm => vm.EmailAddressReturnCommand);
            set.Bind(this).For(v => v.PasswordReturnCommand).To(vm => vm.PasswordReturnCommand);
            set.Bind(this).For(v => v.BackCommand).To(vm => vm.CloseCommand);
            // Bindings take effect only here; before this call, BackCommand and both return
            // commands are still null.
            set.Apply();
        }

        // Back pressed
        public MvxAsyncCommand BackCommand { get; set; }
        /// <summary>
        /// Back handling goes only through BackCommand, which is bound to CloseCommand. The base
        /// implementation is not called, so the activity is not finished here, and a null command
        /// means back does nothing.
        /// </summary>
        public override void OnBackPressed()
        {
            if (BackCommand != null)
            {
                BackCommand.Execute();
            }
        }

        // Events
        public MvxCommand EmailAddressReturnCommand { get; set; }
        public MvxCommand PasswordReturnCommand { get; set; }
        /// <summary>
        /// Called from the email field's focus-loss handler; it forwards the event to the view
        /// model when the command is bound.
        /// </summary>
        void EmailAddress_ShouldReturn()
        {
            if (EmailAddressReturnCommand != null)
            {
                this.EmailAddressReturnCommand.Execute();
            }
        }
        /// <summary>
        /// Same as the email helper, but for the password field's focus loss.
        /// </summary>
        void Password_ShouldReturn()
        {
            if (PasswordReturnCommand != null)
            {
                this.PasswordReturnCommand.Execute();
            }
        }

        // Databinding
        #region Databinding
        public bool IsEmailFocussed
        {
            get { return isEmailFocussed; }
            // Setting true moves focus to the email field. Setting false only stores the flag and
            // leaves focus where it is.
            set
            {
                isEmailFocussed = value;

                if (isEmailFocussed)
                {
                    emailAddress.RequestFocus();
                }
            }
        }
        public bool IsPasswordFocussed
        {
            get { return isPasswordFocussed; }
            // Setting true moves focus to the password field; false changes nothing on screen.
            set
            {
                isPasswordFocussed = value;

                if (isPasswordFocussed)
                {
                    password.RequestFocus();
                }
            }
        }
        public FormStatus EmailAddressStatus
        {
            get { return emailAddressStatus; }
            // Invalid shows the message label. InProgress and Valid use Gone, so the label takes
            // no layout space. Any other value leaves the visibility unchanged.
            set
            {
                emailAddressStatus = value;
                switch (emailAddressStatus)
                {
                    case FormStatus.Invalid:
                        emailAddressDetail.Visibility = ViewStates.Visible;
                        break;
                    case FormStatus.InProgress:
                        emailAddressDetail.Visibility = ViewStates.Gone;
                        break;
                    case FormStatus.Valid:
                        emailAddressDetail.Visibility = ViewStates.Gone;
                        break;
                }
            }
        }
        public FormStatus PasswordFormStatus
        {
            get { return passwordFormStatus; }
            // Uses the same visibility mapping as EmailAddressStatus, applied to the password
            // message label.
            set
            {
                passwordFormStatus = value;

                switch (passwordFormStatus)
                {
                    case FormStatus.Invalid:
                        passwordDetail.Visibility = ViewStates.Visible;
                        break;
                    case FormStatus.InProgress:
                        passwordDetail.Visibility = ViewStates.Gone;
                        break;
                    case FormStatus.Valid:
                        passwordDetail.Visibility = ViewStates.Gone;
                        break;
                }
            }
        }

        public bool IsButtonEnabled
        {
            get { return isButtonEnabled; }
            // The button's enabled state and its tint change together, so it is blue (tnbluecolor)
            // when login is allowed and light gray when it is not.
            set
            {
                isButtonEnabled = value;
                loginButton.Enabled = value;
                if (isButtonEnabled)
                {
                    loginButton.BackgroundTintList = GetColorStateList(Resource.Color.tnbluecolor);
                }
                else
                {
                    loginButton.BackgroundTintList = GetColorStateList(Resource.Color.lightGrayColor);
                }
            }
        }
        #endregion
    }
}
