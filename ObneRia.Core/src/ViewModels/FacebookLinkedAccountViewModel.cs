/*
 * Drives a screen that shows whether the user's account is linked to Facebook and lets them link
 * or unlink it. Initialize sets placeholder text and IsInitializing, then LoadLinkedAccounts
 * fetches the connected accounts through ServiceUtility.ExecuteAsync and copies the Facebook
 * entry's name, email and picture into bindable properties. LinkAccountCommand and
 * UnLinkAccountCommand each call the user service the same way. When that call returns a non-null
 * result, they rerun LoadLinkedAccounts so the displayed state follows the server. BackCommand
 * closes the view model.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Services;
using ObneRia.Core.Models;

namespace ObneRia.Core.ViewModels 
{
	public class FacebookLinkedAccountViewModel : MvxViewModelExtended
    {
		/// <summary>
		/// Supplies the account list and the link and unlink calls.
		/// </summary>
		private readonly IUserService userService;

        private bool isInitializing;
        private ConnectedAccount connectedAccount;
        private string linkedAccountName;
        private string linkedAccountEmail;
        private string linkedAccountPicture;
        private bool isConnected;

        public IMvxAsyncCommand BackCommand { get; }
        public IMvxAsyncCommand<FacebookLoginPayload> LinkAccountCommand { get; }
        public IMvxAsyncCommand UnLinkAccountCommand { get; }

        public FacebookLinkedAccountViewModel(
            IUserService userService
        )
        {
            this.userService = userService;

            BackCommand = new MvxAsyncCommand(Back);
            LinkAccountCommand = new MvxAsyncCommand<FacebookLoginPayload>(LinkAccount);
            UnLinkAccountCommand = new MvxAsyncCommand(UnLinkAccount);
        }

        public override async Task Initialize()
        {
            // These placeholders stay visible if the account fetch returns null, since
            // LoadLinkedAccounts then returns without touching them.
            LinkedAccountName = "Loading..";
            LinkedAccountEmail = "Loading..";
            IsInitializing = true;

            await LoadLinkedAccounts();
            
            IsInitializing = false;
        }

		private async Task LoadLinkedAccounts()
        {
            var connectedAccounts = await ServiceUtility.ExecuteAsync(
                true,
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
                "",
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
                () => userService.GetConnectedAccounts()
            );
            
            // A null result ends the load with all properties unchanged.
            if (connectedAccounts == null)
                return;

            var foundFacebookAccount = false;
            // Every entry is checked, so if more than one has provider "facebook" the last one's
            // details are what remain.
            foreach(var account in connectedAccounts)
            {
                // Exact, case-sensitive match on the lowercase provider string.
                if (account.IdentityProvider == "facebook")
                {
                    IsConnected = true;
                    ConnectedAccount = account;
                    LinkedAccountName = account.IdentityName;
                    LinkedAccountEmail = account.IdentityEmail;
                    LinkedAccountPicture = account.IdentityPicture;
                    foundFacebookAccount = true;
                }
            }
            // With no Facebook entry, the name, email and picture are cleared and IsConnected is
            // set false, replacing the loading placeholders.
            if (foundFacebookAccount == false)
            {
                LinkedAccountName = "";
                LinkedAccountEmail = "";
                LinkedAccountPicture = "";
                IsConnected = false;
            }
        }

		/// <summary>
		/// loginPayload comes from the view through LinkAccountCommand and is handed unchanged to
		/// LinkAccountWithFacebook.
		/// </summary>
		private async Task LinkAccount(FacebookLoginPayload loginPayload)
        {
            TrackEvent(nameof(LinkAccount));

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
                () => userService.LinkAccountWithFacebook(loginPayload)
            );

            // Only a non-null result triggers a reload; otherwise the shown account data stays as
            // it was.
            if (user != null)
                await LoadLinkedAccounts();
        }

        private async Task UnLinkAccount()
        {
            TrackEvent(nameof(UnLinkAccount));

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
                () => userService.UnLinkAccountWithFacebook()
            );

            // Same rule as linking: the reload runs only on a non-null result, so IsConnected and
            // the details update after a successful unlink.
            if (user != null)
                await LoadLinkedAccounts();
        }


        async Task Back()
        {
            // Closes through navigationService without a result value.
            await navigationService.Close(this);
        }

        #region Properties
        /// <summary>
        /// True only while Initialize awaits the first load; link, unlink and the reloads after
        /// them do not set it.
        /// </summary>
        public bool IsInitializing
        {
            get => isInitializing;
            set => SetProperty(ref isInitializing, value);
        }

        public ConnectedAccount ConnectedAccount
        {
            get => connectedAccount;
            set => SetProperty(ref connectedAccount, value);
        }
        /// <summary>
        /// Unlike the SetProperty-based properties, these setters raise PropertyChanged on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public string LinkedAccountName
        {
            get => linkedAccountName;
            set
            {
                linkedAccountName = value;
                RaisePropertyChanged(() => LinkedAccountName);
            }
        }
        public string LinkedAccountEmail
        {
            get => linkedAccountEmail;
            set
            {
                linkedAccountEmail = value;
                RaisePropertyChanged(() => LinkedAccountEmail);
            }
        }
        public string LinkedAccountPicture
        {
            get => linkedAccountPicture;
            set
            {
                linkedAccountPicture = value;
                RaisePropertyChanged(() => LinkedAccountPicture);
            }
        }
        public bool IsConnected
        {
            get => isConnected;
            set
            {
                isConnected = value;
                RaisePropertyChanged(() => IsConnected);
            }
        }
        #endregion
    }
}
