/*
 * Shows the email-verification screen in portrait, sliding in from right to left, and wires its
 * three buttons. Close, verify and logout clicks reach view model commands through MvvmCross
 * bindings, and logout also clears cookies.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;
using Android.Content;

namespace ObneRia.Droid.Views
{
	[MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.Righttoleft, ExitAnimation = Resource.Animation.Nothing)]
	[Activity(Label = "VerifyEmailView", ScreenOrientation = ScreenOrientation.Portrait)]
	public class VerifyEmailView : MvxAppCompatActivityExtended
	{
		private Button logoutButton, verifyEmailButton;
		private ImageButton closeButton;
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// The layout must be set before the FindViewById lookups, or they find no views.
			SetContentView(Resource.Layout.view_verifyEmail);
			closeButton = FindViewById<ImageButton>(Resource.Id.closeButton);
			verifyEmailButton = FindViewById<Button>(Resource.Id.verifyEmailButton);
			logoutButton = FindViewById<Button>(Resource.Id.logoutButton);

			// The bound LogoutCommand and this handler both respond to the same logout click.
			logoutButton.Click += (object sender, EventArgs e) => {
				WebAppInterfaceCookieUtils.clearCookies(this);
			};

			var set = this.CreateBindingSet<VerifyEmailView, VerifyEmailViewModel>();
			set.Bind(closeButton).For("Click").To(ViewModel => ViewModel.CloseCommand);
			set.Bind(verifyEmailButton).For("Click").To(ViewModel => ViewModel.VerifyEmailCommand);
			set.Bind(logoutButton).For("Click").To(ViewModel => ViewModel.LogoutCommand);
			// The bindings take effect only after Apply.
			set.Apply();
		}
	}
}
