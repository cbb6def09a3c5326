/*
 * Runs the sign-up screen. OnCreate looks up the input, label and button widgets, then binds them
 * and several of this activity's own properties to RegisterViewModel through one MvvmCross binding
 * set. Typed text and button clicks reach the view model, while validation state, focus requests
 * and the sign-up button's enabled state come back through the property setters below, which
 * change widget visibility, focus and tint. Losing focus on either input field, and pressing back,
 * are turned into commands that the view model supplies through the same bindings.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views;
using ObneRia.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.Views;
using ObneRia.Core.HelperClasses;
using MvvmCross.Core.ViewModels;
using Android.Text;
using Android.Text.Style;

namespace ObneRia.Droid.Views
{
	[MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.right_to_left, ExitAnimation = Resource.Animation.left_to_right)]
	[Activity(Label = "RegisterView", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class RegisterView : MvxAppCompatActivityExtended
    {
        /// <summary>
        /// Assigned in OnCreate before the bindings are applied; the bound setters below
        /// dereference these widgets, so no binding may push a value before the lookups are done.
        /// </summary>
        private ImageButton closeButton;
        private Button navLoginButton;
        private EditText emailAddress;
        private TextInputLayout emailAddressTextInputLayout;
        private TextView emailAddressDetail;
        private EditText password;
        private TextInputLayout passwordTextInputLayout;
        private TextView passwordDetail;
        private Button signupButton;
        private Button privacypolicyButton;

        /// <summary>
        /// Backing values for the bound properties below; each setter stores its value first and
        /// then updates the matching widget.
        /// </summary>
        bool isEmailFocussed = false;
        bool isPasswordFocussed = false;

        FormStatus emailAddressStatus;
        FormStatus passwordFormStatus;

        bool isButtonEnabled = false;

        /// <summary>
        /// Order matters here: the layout must be set before FindViewById can return widgets, and
        /// the widgets must be found before bindingSet.Apply pushes values into setters that use
        /// them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.register_view);

            // The root layout is used only for the keyboard-hiding focus handler below.
            LinearLayout loginLayout = FindViewById<LinearLayout>(Resource.Id.registerLayout);
            closeButton = FindViewById<ImageButton>(Resource.Id.closeButton);
            navLoginButton = FindViewById<Button>(Resource.Id.navLoginButton);
            emailAddress = FindViewById<EditText>(Resource.Id.emailAddress);
            emailAddressTextInputLayout = FindViewById<TextInputLayout>(Resource.Id.emailAddressTextInputLayout);
            emailAddressDetail = FindViewById<TextView>(Resource.Id.emailAddressDetail);
            password = FindViewById<EditText>(Resource.Id.password);
            passwordTextInputLayout = FindViewById<TextInputLayout>(Resource.Id.emailAddressTextInputLayout);
            passwordDetail = FindViewById<TextView>(Resource.Id.passwordDetail);
            signupButton = FindViewById<Button>(Resource.Id.signupButton);
            privacypolicyButton = FindViewById<Button>(Resource.Id.privacypolicyButton);

            // When the root layout itself takes focus, the soft keyboard is closed using that
            // layout's window token.
            loginLayout.FocusChange += (sender, e) =>
            {
                if (e.HasFocus)
                {
                    var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)base.GetSystemService(Context.InputMethodService);
                    inputMethodManager.HideSoftInputFromWindow(((View)sender).WindowToken, 0);
                }
            };

            // Leaving the email field, for example by tapping into the password field, runs
            // EmailAddressReturnCommand, so the view model can act on the finished entry.
            emailAddress.FocusChange += (sender, e) =>
            {
                if (!e.HasFocus)
                {
                    EmailAddress_ShouldReturn();
                }
            };

            // Gives the email field the first focus. The password focus handler and the bindings
            // are not yet in place when this runs.
            emailAddress.RequestFocus();

            password.FocusChange += (sender, e) =>
            {
                if (!e.HasFocus)
                {
                    Password_ShouldReturn();
                }
            };


            // Nothing flows between view and view model until Apply is called at the end of this
            // method.
            var bindingSet = this.CreateBindingSet<RegisterView, RegisterViewModel>();
            bindingSet.Bind(signupButton).For("Click").To(ViewModel => ViewModel.AttemptRegisterCommand);
            bindingSet.Bind(privacypolicyButton).For("Click").To(ViewModel => ViewModel.ShowPrivacyPolicyCommand);
            bindingSet.Bind(emailAddress).For(s => s.Text).To(ViewModel => ViewModel.EmailAddress);
            bindingSet.Bind(password).For(s => s.Text).To(ViewModel => ViewModel.Password);
            bindingSet.Bind(emailAddressDetail).For(s => s.Text).To(ViewModel => ViewModel.EmailAddressInvalidString);
            bindingSet.Bind(passwordDetail).For(s => s.Text).To(ViewModel => ViewModel.PasswordInvalidString);
            bindingSet.Bind(closeButton).For("Click").To(ViewModel => ViewModel.CloseCommand);
            bindingSet.Bind(navLoginButton).For("Click").To(ViewModel => ViewModel.ShowLoginCommand);
            // The bindings from here on target this activity's own properties, so each view-model
            // change runs one of the custom setters below.
            bindingSet.Bind(this).For(v => v.IsButtonEnabled).To(ViewModel => ViewModel.IsButtonEnabled);

            bindingSet.Bind(this).For(v => v.EmailAddressStatus).To(ViewModel => ViewModel.EmailFormStatus);
            bindingSet.Bind(this).For(v => v.PasswordFormStatus).To(ViewModel => ViewModel.PasswordFormStatus);

            bindingSet.Bind(this).For(v => v.IsEmailFocussed).To(ViewModel => ViewModel.IsEmailFocussed);
            bindingSet.Bind(this).For(v => v.IsPasswordFocussed).To(ViewModel => ViewModel.IsPasswordFocussed);


            // Commands are bound as properties so that plain Android events, focus loss and the
            // back button, can run them.
            bindingSet.Bind(this).For(v => v.EmailAddressReturnCommand).To(ViewModel => ViewModel.EmailAddressReturnCommand);
            bindingSet.Bind(this).For(v => v.PasswordReturnCommand).To(ViewModel => ViewModel.PasswordReturnCommand);
            bindingSet.Bind(this).For(v => v.BackCommand).To(ViewModel => ViewModel.CloseCommand);

            bindingSet.Apply();

        }

        public MvxAsyncCommand BackCommand { get; set; }

        /// <summary>
        /// base.OnBackPressed is not called, so the back button only runs the bound close command;
        /// while BackCommand is null, pressing back does nothing.
        /// </summary>
        public override void OnBackPressed()
        {
            if (BackCommand != null)
            {
                BackCommand.Execute();
            }
        }

        public MvxCommand EmailAddressReturnCommand { get; set; }
        public MvxCommand PasswordReturnCommand { get; set; }

        /// <summary>
        /// Runs from the email focus handler. The null check covers focus changes that happen
        /// before the binding has set the command.
        /// </summary>
        private void EmailAddress_ShouldReturn()
        {
            if (EmailAddressReturnCommand != null)
            {
                EmailAddressReturnCommand.Execute();
            }
        }

        /// <summary>
        /// Same pattern as the email case, triggered when the password field loses focus.
        /// </summary>
        private void Password_ShouldReturn()
        {
            if (PasswordReturnCommand != null)
            {
                PasswordReturnCommand.Execute();
            }
        }

        /// <summary>
        /// Setting true moves focus to the email field; setting false only stores the value and
        /// leaves the current focus where it is.
        /// </summary>
        public bool IsEmailFocussed
        {
            set
            {
                isEmailFocussed = value;
                if (isEmailFocussed)
                {
                    emailAddress.RequestFocus();
                }
            }
            get
            {
                return isEmailFocussed;
            }
        }

        /// <summary>
        /// Same rule as IsEmailFocussed: true requests focus on the password field, false changes
        /// nothing on screen.
        /// </summary>
        public bool IsPasswordFocussed
        {
            set
            {
                isPasswordFocussed = value;
                if (isPasswordFocussed)
                {
                    password.RequestFocus();
                }
            }
            get
            {
                return isPasswordFocussed;
            }
        }

        /// <summary>
        /// The detail label's text is bound to EmailAddressInvalidString; this status only decides
        /// whether it shows. INVALID shows it, VALID and TYPING hide it, and NONE leaves its
        /// visibility unchanged.
        /// </summary>
        public FormStatus EmailAddressStatus
        {
            set
            {
                emailAddressStatus = value;
                switch (emailAddressStatus)
                {
                    case FormStatus.NONE:
                        break;
                    case FormStatus.INVALID:
                        emailAddressDetail.Visibility = Android.Views.ViewStates.Visible;
                        break;
                    case FormStatus.VALID:
                        emailAddressDetail.Visibility = Android.Views.ViewStates.Gone;
                        break;
                    case FormStatus.TYPING:
                        emailAddressDetail.Visibility = Android.Views.ViewStates.Gone;
                        break;
                }
            }
            get
            {
                return emailAddressStatus;
            }
        }

        /// <summary>
        /// Mirrors EmailAddressStatus for the password detail label, whose text is bound to
        /// PasswordInvalidString.
        /// </summary>
        public FormStatus PasswordFormStatus
        {
            set
            {
                passwordFormStatus = value;
                switch (passwordFormStatus)
                {
                    case FormStatus.NONE:
                        break;
                    case FormStatus.INVALID:
                        passwordDetail.Visibility = Android.Views.ViewStates.Visible;
                        break;
                    case FormStatus.VALID:
                        passwordDetail.Visibility = Android.Views.ViewStates.Gone;
                        break;
                    case FormStatus.TYPING:
                        passwordDetail.Visibility = Android.Views.ViewStates.Gone;
                        break;
                }
            }
            get
            {
                return passwordFormStatus;
            }
        }

        /// <summary>
        /// Sets both the clickable state and the tint, so a disabled button also looks disabled.
        /// For example, false gives Enabled false and the disabled color state list.
        /// </summary>
        public bool IsButtonEnabled
        {
            set
            {
                isButtonEnabled = value;
                signupButton.Enabled = value;

                if (isButtonEnabled)
                {
                    signupButton.BackgroundTintList = GetColorStateList(Resource.Color.main_action_button_enabled_color);
                }
                else
                {
                    signupButton.BackgroundTintList = GetColorStateList(Resource.Color.main_action_button_disabled_color);
                }
            }
            get
            {
                return isButtonEnabled;
            }
        }
    }
}
