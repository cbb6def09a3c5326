/*
 * Splash screen shown during app setup: it sets the layout and gives its root a white background.
 * It then creates a binding set for SplashSetUpViewModel and applies it without adding any
 * bindings.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Support.V4.App;
using MvvmCross.Binding.BindingContext;
using Android.Widget;
using ObneRia.Core.ViewModels;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform;
using Android.Graphics;
using Android.Views;
using Android.Text;

namespace ObneRia.Droid.Views
{
	[MvxActivityPresentationAttributeExtended(
		EnterAnimation = Resource.Animation.fadein,
		ExitAnimation = Resource.Animation.fadeout)]
	[Activity(Label = "SplashInitializationView", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashInitializationView : MvxAppCompatActivityExtended
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.SplashInitializationView);

			var root = FindViewById<LinearLayout>(Resource.Id.splashView);
			root.SetBackgroundColor(Color.White);

			var bindingSet = this.CreateBindingSet<SplashInitializationView, SplashSetUpViewModel>();
			// No bindings are added, so Apply links nothing to the view model.
			bindingSet.Apply();
		}
	}
}
