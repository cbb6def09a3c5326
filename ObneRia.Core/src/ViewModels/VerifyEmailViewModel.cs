/*
 * Backs a screen that asks the user to verify their email address, with commands to close it,
 * request a verification email, or log out. Each command first records an analytics event through
 * TrackEvent. It then either closes the screen or hands a user-service call to
 * ServiceUtility.ExecuteAsync.
 */
using System;
using System.Threading.Tasks;

using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Core;
using ObneRia.Core.Services;
using ObneRia.Core.HelperClasses;

namespace ObneRia.Core.ViewModels
{
    public class VerifyEmailViewModel : MvxViewModelExtended
    {
        readonly IUserService userService;

        public IMvxAsyncCommand CloseCommand { get;  }
        public IMvxAsyncCommand VerifyEmailCommand { get;  }
        public IMvxAsyncCommand LogoutCommand { get;  }

        public VerifyEmailViewModel(IUserService userService)
        {
            this.userService = userService;
            this.CloseCommand = new MvxAsyncCommand(Close);
            this.VerifyEmailCommand = new MvxAsyncCommand(VerifyEmail);
            this.LogoutCommand = new MvxAsyncCommand(Logout);
        }

        private async Task Close()
        {
            TrackEvent("Close");
            await navigationService.Close(this);
        }

        private async Task VerifyEmail()
        {
            TrackEvent("VerifyEmail");
            // The last delegate sends the verification request; the delegate that closes this
            // screen is passed along with the "Email Verification Sent" notice text.
            await ServiceUtility.ExecuteAsync(true, "Email Verification Sent", "Please check your email address", "", null, () => {
                return navigationService.Close(this); }, "", "", "", "", "", "", "",
                       "", "", "", null, null, "", "", "", "", "", "", null,
                () => { return userService.VerifyEmail(); }

            );
        }

        private async Task Logout()
        {
            TrackEvent("Logout");
            await ServiceUtility.ExecuteAsync(
            true, "", "", "", null, null, "", "", "", "", "", "", "","", "",
            "", null, null, "", "", "", "", "", "", null,
            () => { return userService.Logout(); }
            );
            // The screen is closed only after the logout call has completed.
            await navigationService.Close(this);
            
        }


    }
}
