/*
 * Shows the splash setup screen in full screen. OnCreate inflates the layout and sets the window's
 * fullscreen flag. OnStop clears that flag so the status bar returns once the activity is no
 * longer visible.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V4.App;
using Android.Content;
using ObneRia.Core.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Binding.BindingContext;
using Android.Widget;
using Android.Views;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = 2130771968, ExitAnimation = 2130771969)]
    [Activity(Label = "SplashSetUpView",ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SplashSetUpView : MvxAppCompatActivityExtended
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SplashSetUpView);
            LinearLayout splash_layout_container = FindViewById<LinearLayout>(Resource.Id.splash_layout_container);

            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);


            var set = this.CreateBindingSet<SplashSetUpView, SplashSetUpViewModel>();
            // No bindings are declared, so Apply links no view to SplashSetUpViewModel.
            set.Apply();
        }

        protected override void OnStop()
        {
            base.OnStop();
            this.Window.ClearFlags(WindowManagerFlags.Fullscreen);
        }
    }
}
