/*
 * Two MvvmCross activities for linked social accounts. LinkedAccountsView lists the linked
 * accounts and binds its Facebook row to view-model commands and text. FacebookLinkedAccountView
 * runs the Facebook SDK login when the link button is clicked and receives the outcome through its
 * IFacebookCallback methods. It then passes the access token to a view-model command that is bound
 * onto the activity. The view model drives the screen's state through binding targets on the
 * activity itself: connection state, profile picture and the link command.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Runtime;
using MvvmCross.Binding.BindingContext;
using ObneRia.Core.ViewModels;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Microsoft.AppCenter.Analytics;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.Widget;
using Android.Support.V4.Content;
using Android.Views;
using ObneRia.Core.Models;
using MvvmCross.Core.ViewModels;
using Android.Support.V4.App;
using MvvmCross.Droid.Support.V7.AppCompat;

namespace ObneRia.Droid.Views
{
	[MvxActivityPresentationAttributeExtended(
		EnterAnimation = Resource.Animation.slide_left,
		ExitAnimation = Resource.Animation.slide_right)]
	[Activity(Label = "LinkAccountsView", ScreenOrientation = ScreenOrientation.Portrait)]
	public class LinkedAccountsView : MvxAppCompatActivityExtended
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.LinkedAccountsView);

			var backButton = FindViewById<ImageButton>(Resource.Id.backButton);
			var facebookItem = FindViewById<SettingSelectorTab>(Resource.Id.facebookItem);

			var bindingSet = this.CreateBindingSet<LinkedAccountsView, LinkedAccountsViewModel>();

			bindingSet.Bind(backButton)
					  .For("Click")
					  .To(viewModel => viewModel.BackCommand);

			bindingSet.Bind(facebookItem)
					  .For("Click")
					  .To(viewModel => viewModel.FacebookCommand);

			// The row's right-hand text shows the linked account name coming from the view model.
			bindingSet.Bind(facebookItem)
					  .For(v => v.SettingRightText)
					  .To(viewModel => viewModel.FacebookLinkedAccountName);

			bindingSet.Apply();
		}
	}

	[MvxActivityPresentationAttributeExtended(
		EnterAnimation = Resource.Animation.slide_left,
		ExitAnimation = Resource.Animation.slide_right)]
	[Activity(Label = "FacebookLinkedAccountView")]
	public class FacebookLinkedAccountView : MvxAppCompatActivityExtended, IFacebookCallback
	{
		Button unLinkButton;
		LinearLayout linkButton;
		MvxImageViewCustomizable profilePicture;
		TextView profileEmail; 
		TextView profileName; 
		/// <summary>
		/// Created on each link-button click, and read again in OnActivityResult to route the login
		/// result.
		/// </summary>
		ICallbackManager facebookCallback;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Fb_Linked_Account_Information_View);

			var backButton = FindViewById<ImageButton>(Resource.Id.backButton);
			unLinkButton = FindViewById<Button>(Resource.Id.unLinkButton);
			linkButton = FindViewById<LinearLayout>(Resource.Id.facebookButton);
			profilePicture = FindViewById<MvxImageViewCustomizable>(Resource.Id.profileImage);
			profileEmail = FindViewById<TextView>(Resource.Id.profileEmail);
			profileName = FindViewById<TextView>(Resource.Id.profileName);

			linkButton.Click += (sender, e) =>
			{
				this.TrackEvent("FacebookButton Clicked");

				// A fresh callback manager is registered with this activity as the callback, so
				// the SDK's result comes back to OnSuccess, OnCancel or OnError.
				facebookCallback = CallbackManagerFactory.Create();
				LoginManager.Instance.RegisterCallback(facebookCallback, this);
				LoginManager.Instance.SetLoginBehavior(LoginBehavior.NativeWithFallback);
				// The SDK opens its login flow from this activity, and its result returns through
				// OnActivityResult.
				LoginManager.Instance.LogInWithReadPermissions(this, new[] { "email", "public_profile", "user_likes" });
			};

			LoadingIndicator loader = new LoadingIndicator(this);

			var bindingSet = this.CreateBindingSet<FacebookLinkedAccountView, FacebookLinkedAccountViewModel>();

			bindingSet.Bind(backButton)
					  .For("Click")
					  .To(viewModel => viewModel.BackCommand);

			bindingSet.Bind(profileEmail)
					  .For(v => v.Text)
					  .To(viewModel => viewModel.LinkedAccountEmail);

			bindingSet.Bind(profileName)
					  .For(v => v.Text)
					  .To(viewModel => viewModel.LinkedAccountName);

			bindingSet.Bind(unLinkButton)
					  .For("Click")
					  .To(viewModel => viewModel.UnLinkAccountCommand);

			// The activity itself is the binding target for these three properties; their setters
			// change views, so the fields above must be assigned before Apply pushes the first
			// values.
			bindingSet.Bind(this)
					  .For(v => v.LinkAccountCommand)
					  .To(viewModel => viewModel.LinkAccountCommand);

			bindingSet.Bind(this)
					  .For(v => v.ConnectedAccountProfilePicture)
					  .To(viewModel => viewModel.LinkedAccountPicture);

			bindingSet.Bind(this)
					  .For(v => v.IsConnected)
					  .To(viewModel => viewModel.IsConnected);

			bindingSet.Bind(loader)
					  .For(v => v.IsLoading)
					  .To(viewModel => viewModel.IsInitializing);

			bindingSet.Apply();
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Hands the returned login result to the SDK callback manager, which then calls one of
			// the callback methods below.
			facebookCallback.OnActivityResult(requestCode, (int)resultCode, data);
		}

		/// <summary>
		/// Set only through binding; OnSuccess runs it with the token from the login.
		/// </summary>
		public IMvxAsyncCommand<FacebookLoginPayload> LinkAccountCommand { get; set; }

		public string ConnectedAccountProfilePicture
		{
			get { return connectedAccountProfilePicture; }
			set
			{
				connectedAccountProfilePicture = value;

				// A null or empty URL shows a local person icon, not round, tinted grey with
				// SrcAtop so the placeholder takes the theme colour.
				if (string.IsNullOrEmpty(connectedAccountProfilePicture))
				{
					profilePicture.ImageUrl = "";
					profilePicture.IsRound = false;
					profilePicture.SetImageResource(Resource.Drawable.ic_person_icon);

					ImageViewCompat.SetImageTintMode(profilePicture, PorterDuff.Mode.SrcAtop);
					ImageViewCompat.SetImageTintList(profilePicture, GetColorStateList(Resource.Color.primaryGrey65));
				}
				else
				{
					profilePicture.IsRound = true;
					profilePicture.ImageUrl = connectedAccountProfilePicture;
					// Clears the tint so the downloaded photo is not coloured by the placeholder's
					// grey.
					ImageViewCompat.SetImageTintList(profilePicture, null);
				}
			}
		}

		bool isConnected;
		public bool IsConnected
		{
			get { return isConnected; }
			set
			{
				isConnected = value;
				// When connected, the link button is hidden and the unlink button, name and email
				// are shown; when not connected, the reverse.
				if (isConnected)
				{
					linkButton.Visibility = ViewStates.Gone;
					unLinkButton.Visibility = ViewStates.Visible;
					profileName.Visibility = ViewStates.Visible;
					profileEmail.Visibility = ViewStates.Visible;
				}
				else
				{
					linkButton.Visibility = ViewStates.Visible;
					unLinkButton.Visibility = ViewStates.Gone;
					profileName.Visibility = ViewStates.Gone;
					profileEmail.Visibility = ViewStates.Gone;
				}
			}
		}

		string connectedAccountProfilePicture;

		#region Facebook callback
		public void OnCancel()
		{
			this.TrackEvent("FacebookButton Cancelled");
		}

		public void OnError(FacebookException error)
		{
			this.TrackEvent("FacebookButton Error");
		}

		/// <summary>
		/// Login succeeded: only the access token string goes to the view model, which does the
		/// linking.
		/// </summary>
		public void OnSuccess(Java.Lang.Object result)
		{
			LoginResult loginResult = (LoginResult)result;
			LinkAccountCommand.ExecuteAsync(new FacebookLoginPayload()
			{
				AccessToken = loginResult.AccessToken.Token
			});
		}
		#endregion
	}
}
