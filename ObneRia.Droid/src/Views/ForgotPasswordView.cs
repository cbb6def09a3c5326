/*
 * Sets up the forgot-password screen by binding its back button, next button and email field to
 * ForgotPasswordViewModel. The typed email flows into EmailAddress, and taps run the view model's
 * commands. The hardware back key is routed through the same CloseCommand by binding that command
 * to BackCommand.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(
        EnterAnimation = Resource.Animation.zoom_in_appear,
        ExitAnimation = Resource.Animation.zoom_out_disappear)]
    [Activity(Label = "ForgotPasswordView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForgotPasswordView : MvxAppCompatActivityExtended
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_forgot_password);

            var imgViewBack = FindViewById<ImageButton>(Resource.Id.btnback);
            var btnNext = FindViewById<Button>(Resource.Id.btnnext);
            var txtEmail = FindViewById<EditText>(Resource.Id.email);

            var set = this.CreateBindingSet<ForgotPasswordView, ForgotPasswordViewModel>();

            set.Bind(imgViewBack).For("Click").To(ViewModel => ViewModel.CloseCommand);

            set.Bind(btnNext).For("Click").To(ViewModel => ViewModel.ForgotPasswordCommand);

            set.Bind(txtEmail).For(t => t.Text).To(ViewModel => ViewModel.EmailAddress);

            // Binding the activity itself makes the binding set assign CloseCommand to
            // BackCommand, which OnBackPressed then executes.
            set.Bind(this).For(v => v.BackCommand).To(ViewModel => ViewModel.CloseCommand);

            set.Apply();
        }

        public MvxAsyncCommand BackCommand { get; set; }

        /// <summary>
        /// base.OnBackPressed is never called, so leaving the screen depends on the command; with
        /// no command bound, pressing back does nothing.
        /// </summary>
        public override void OnBackPressed()
        {
            if (BackCommand != null)
            {
                BackCommand.Execute();
            }
        }
    }
}
