/*
 * Offers sign-up or login through Facebook, or a switch to email sign-up or login, and reports how
 * it closed through a RegisterAndLoginCloseType result. The bool passed to Prepare is stored as
 * IsExpectingReturn and sent with the tracked events as "IsFromCheckout". When it is false, the
 * email options open RegisterViewModel or LoginViewModel themselves after closing. When it is
 * true, they only close with SwitchToRegister or SwitchToLogin and leave the next step to the
 * caller. A Facebook login closes with CreatedOrLoggedInUser only when the service returns a user.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using ObneRia.Core.Services;
using ObneRia.Core.Models;
using System.Collections.Generic;

namespace ObneRia.Core.ViewModels 
{
	public class RegisterSocialViewModel : MvxViewModelExtended<bool, RegisterAndLoginCloseType>
    {
		readonly IUserService service;
        readonly MvxSubscriptionToken token;
        /// <summary>
        /// Set once in Prepare; read only for tracking and for the email-option branches.
        /// </summary>
        bool IsExpectingReturn { get; set; }


        public IMvxAsyncCommand ShowPrivacyPolicyCommand { get; }
        public IMvxAsyncCommand AttemptRegisterCommand { get; }
        public IMvxAsyncCommand CloseCommand { get; }
        public IMvxAsyncCommand SignUpWithEmailCommand { get; }
        public IMvxAsyncCommand LoginWithEmailCommand { get; }
        public IMvxAsyncCommand<FacebookLoginPayload> FacebookLoginCommand { get; }

        public RegisterSocialViewModel(IUserService service, IMvxMessenger messenger)
        {
            this.service = service;

            ShowPrivacyPolicyCommand = new MvxAsyncCommand(ShowPrivacyPolicy);
            CloseCommand = new MvxAsyncCommand(CloseViewModel);
            SignUpWithEmailCommand = new MvxAsyncCommand(SignUpWithEmail);
            LoginWithEmailCommand = new MvxAsyncCommand(LoginWithEmail);

            FacebookLoginCommand = new MvxAsyncCommand<FacebookLoginPayload>(FacebookLogin);
        }

        /// <summary>
        /// MvvmCross calls Prepare before Initialize, so IsExpectingReturn is already set when
        /// Initialize tracks it.
        /// </summary>
        public override void Prepare(bool parameter)
        {
            IsExpectingReturn = parameter;

            base.Prepare(parameter);
        }

        public override Task Initialize()
        {
            TrackEvent("Initialized", new Dictionary<string, string> { { "IsFromCheckout", IsExpectingReturn.ToString() } });

            return base.Initialize();
        }

		async Task FacebookLogin(FacebookLoginPayload loginPayload)
        {
            TrackEvent(nameof(FacebookLogin));

            var user = await ServiceUtility.ExecuteAsync(
                true,
                "",
                "",
                "",
                null, 
                null,
                "",
                "Your facebook account was already created, please login",
                "",
                "",
                "",
                "",
                "Something went wrong, Please try again later or try to sign up with your email address",
                "",
                "",
                "",
                null, 
                null,
                "",
                "",
                "",
                "",
                "",
                "",
                null,
                () => service.ContinueWithFacebook(loginPayload)
            );

            // A null user keeps this screen open, with no close result sent.
            if (user == null)
                return;

            await navigationService.Close(this, RegisterAndLoginCloseType.CreatedOrLoggedInUser);
        }

        async Task ShowPrivacyPolicy()
        {
            TrackEvent(nameof(ShowPrivacyPolicy));

            // The screen closes with Close before the terms page opens as ModalWebViewModel, so
            // the caller receives Close rather than a login result.
            await navigationService.Close(this, RegisterAndLoginCloseType.Close);

            // The URL is built from ServiceUtility.hostBaseUrl plus "/terms".
            await navigationService.Navigate<WebViewObject>(typeof(ModalWebViewModel), new WebViewObject($"{ServiceUtility.hostBaseUrl}/terms", "Terms & Policies"), null);
        }

        async Task CloseViewModel()
        {
            TrackEvent("Close", new Dictionary<string, string> { { "IsFromCheckout", IsExpectingReturn.ToString() } });

            await navigationService.Close(this, RegisterAndLoginCloseType.Close);
        }

        async Task SignUpWithEmail()
        {
            TrackEvent("ShowSignUpWithEmail", new Dictionary<string, string> { { "IsFromCheckout", IsExpectingReturn.ToString() } });

            await navigationService.Close(this, RegisterAndLoginCloseType.SwitchToRegister);

            // Example: opened with true, this closes with SwitchToRegister and opens nothing
            // itself.
            if (!IsExpectingReturn)
                await navigationService.Navigate<bool>(typeof(RegisterViewModel), false);
        }

        async Task LoginWithEmail()
        {
            TrackEvent("ShowLoginWithEmail", new Dictionary<string, string> { { "IsFromCheckout", IsExpectingReturn.ToString() } });

            await navigationService.Close(this, RegisterAndLoginCloseType.SwitchToLogin);

            if (!IsExpectingReturn)
                await navigationService.Navigate<bool>(typeof(LoginViewModel), false);
        }
    }
}
