/*
 * Shows a portrait form for changing a password, with old and new password inputs, a back button
 * and a done button. These are bound to ChangePasswordViewModel. The view model's IsDoneEnabled
 * reaches the done button through the IsDoneEnabled property below, which toggles both its enabled
 * state and its text color. OnCreate must store the done button in its field before the bindings
 * are applied, because the setter uses it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.enter_from_right,
                                        ExitAnimation = Resource.Animation.exit_from_left)]
    [Activity(Label = "ChangePasswordView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ChangePasswordView : MvxAppCompatActivityExtended
    {
        Button doneButton;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.change_password_layout);

            // Kept as a field rather than a local because the IsDoneEnabled setter needs it after
            // OnCreate returns.
            doneButton = FindViewById<Button>(Resource.Id.DoneButton);
            ImageButton backButton = FindViewById<ImageButton>(Resource.Id.BackButton);
            SettingSelectorTextInput oldPassword = FindViewById<SettingSelectorTextInput>(Resource.Id.OldPasswordEditText);
            SettingSelectorTextInput newPassword = FindViewById<SettingSelectorTextInput>(Resource.Id.NewPasswordEditText);

            var set = this.CreateBindingSet<ChangePasswordView, ChangePasswordViewModel>();

            set.Bind(backButton).For("Click").To(viewModel => viewModel.BackCommand);
            set.Bind(doneButton).For("Click").To(viewModel => viewModel.DoneCommand);
            set.Bind(this).For(v => v.IsDoneEnabled).To(viewModel => viewModel.IsDoneEnabled);
            // Binds the edit text inside the custom input control, not the control itself.
            set.Bind(oldPassword.SettingTextInputEditText).For(i => i.Text).To(viewModel => viewModel.OldPassword);
            set.Bind(newPassword.SettingTextInputEditText).For(i => i.Text).To(viewModel => viewModel.NewPassword);

            set.Apply();
        }

        public bool IsDoneEnabled
        {
            get { return isDoneEnabled; }
            set
            {
                isDoneEnabled = value;
                // For example, true enables the button and colors its text blue, while false
                // disables it and colors it gray.
                doneButton.Enabled = value;
                if (isDoneEnabled)
                    doneButton.SetTextColor(GetColorStateList(Resource.Color.blueHexColor));
                else
                    doneButton.SetTextColor(GetColorStateList(Resource.Color.grayTopColor));
            }
        }

        bool isDoneEnabled;
    }
}
