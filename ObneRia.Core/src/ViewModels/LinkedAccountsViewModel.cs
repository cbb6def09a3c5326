/*
 * Shows a summary of the user's linked accounts, here only the Facebook name, and opens the
 * Facebook detail screen. Initialize shows "Loading...", raises IsInitializing and loads the
 * accounts through ServiceUtility.ExecuteAsync. FacebookCommand waits for that load to finish
 * before navigating to FacebookLinkedAccountViewModel.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Services;
using ObneRia.Core.Models;

namespace ObneRia.Core.ViewModels 
{
	public class LinkedAccountsViewModel : MvxViewModelExtended
    {
		private readonly IUserService userService;

        private bool isInitializing;
        private ConnectedAccount facebookConnectedAccount;
        private string facebookLinkedAccountName;

        public IMvxAsyncCommand BackCommand { get; }
        public IMvxAsyncCommand FacebookCommand { get; set; }

        public LinkedAccountsViewModel(
            IUserService userService
        )
        {
            this.userService = userService;

            BackCommand = new MvxAsyncCommand(Back);
            FacebookCommand = new MvxAsyncCommand(Facebook);
        }

        public override async Task Initialize()
        {
            FacebookLinkedAccountName = "Loading...";
            IsInitializing = true;

            await LoadLinkedAccounts();
            
            IsInitializing = false;
        }

		private async Task LoadLinkedAccounts()
        {
            var connectedAccounts = await ServiceUtility.ExecuteAsync(
                false,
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
            
            // A null result returns early and leaves "Loading..." as the displayed name.
            if (connectedAccounts == null)
                return;

            // If several Facebook entries exist, the last one's account and name win.
            foreach(var account in connectedAccounts)
            {
                if (account.IdentityProvider == "facebook")
                {
                    FacebookConnectedAccount = account;
                    FacebookLinkedAccountName = account.IdentityName;
                }
            }
            // Clears the placeholder when no Facebook entry replaced it, or when the entry's name
            // was null or empty, so the view shows an empty string.
            if (string.IsNullOrEmpty(FacebookLinkedAccountName) || FacebookLinkedAccountName == "Loading...")
                FacebookLinkedAccountName = "";
        }

		/// <summary>
		/// A tap during loading shows a loading dialog and polls IsInitializing every 100 ms until
		/// Initialize clears it, then hides the dialog and navigates.
		/// </summary>
		async Task Facebook()
        {
            if (IsInitializing)
            {
                await DialogsUtility.ShowLoadingAsync();

                // ConfigureAwait(true) resumes on the captured context, so the dialog is hidden
                // from the same context it was shown on.
                while (IsInitializing)
                    await Task.Delay(100).ConfigureAwait(true);

                await DialogsUtility.HideLoadingAsync();
            }

            // No parameter is passed; the detail screen loads its own account data.
            await navigationService.Navigate(typeof(FacebookLinkedAccountViewModel));
        }

        async Task Back()
        {
            await navigationService.Close(this);
        }


        #region Properties
        public bool IsInitializing
        {
            get => isInitializing;
            set => SetProperty(ref isInitializing, value);
        }
        
        public ConnectedAccount FacebookConnectedAccount
        {
            get => facebookConnectedAccount;
            set => SetProperty(ref facebookConnectedAccount, value);
        }
        public string FacebookLinkedAccountName
        {
            get => facebookLinkedAccountName;
            set
            {
                facebookLinkedAccountName = value;
                RaisePropertyChanged(() => FacebookLinkedAccountName);
            }
        }
        #endregion
    }
}
