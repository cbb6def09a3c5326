/*
 * Changes the current user's password from an old and a new password field. Each field setter
 * enables Done only while both fields hold text. Done first checks the new password with
 * FormValidations.IsValidPassword. If the check fails, it shows an alert, clears the new password
 * and asks its field to take focus. Otherwise it runs the change call through
 * ServiceUtility.ExecuteAsync, along with handlers for closing the page and for a rejected old
 * password.
 */
using MvvmCross.Core.ViewModels;
using System;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class ChangePasswordViewModel : MvxViewModelExtended
    {
        readonly IUserService userService;

        public IMvxAsyncCommand DoneCommand { get; }
        public IMvxAsyncCommand BackCommand { get; }

        public ChangePasswordViewModel(IUserService userService)
        {
            this.userService = userService;
            this.BackCommand = new MvxAsyncCommand(Back);
            this.DoneCommand = new MvxAsyncCommand(Done);
        }

        async Task Back()
        {
            await navigationService.Close(this);
        }

        public async Task Done()
		{
			if (FormValidations.IsValidPassword(NewPassword))
            {
                // Along with the ChangeCurrentUserPassword call as the last argument, ExecuteAsync
                // receives an "Invalid Password" title and message, a delegate that clears
                // OldPassword and focuses its field, and a delegate that closes the page.
                // ExecuteAsync decides which of these runs on which outcome.
                await ServiceUtility.ExecuteAsync(true, "", "", "", null, null,
                    "", "", "", "", "", "", "", "",
                    "Invalid Password", "Please check that your old password is correct",
                    null,
                    () => Task.Run(() =>
                    {
                        OldPassword = "";
                        IsOldPasswordFocussed = true;
                    }),
                    "", "", "", "", "", "",
                    () => navigationService.Close(this),
                    () => userService.ChangeCurrentUserPassword(OldPassword, NewPassword));
            }
            else
            {
                await DialogsUtility.AlertAsync("Invalid New Password", 
					"Password must be between 8-24 characters, contain at least one letter and one number");
                // Clearing the field also disables Done through the NewPassword setter.
                NewPassword = "";
                IsNewPasswordFocussed = true;
            }
        }

        string oldPassword;
        public string OldPassword
        {
            get
            {
                return oldPassword;
            }

            set
            {
                oldPassword = value;
                RaisePropertyChanged(() => OldPassword);

                // Done needs text in both fields; the password rules are checked only when Done
                // runs.
                IsDoneEnabled = !(string.IsNullOrEmpty(newPassword) || string.IsNullOrEmpty(oldPassword));
            }
        }

        string newPassword;
        public string NewPassword
        {
            get
            {
                return newPassword;
            }

            set
            {
                newPassword = value;
                RaisePropertyChanged(() => NewPassword);

                IsDoneEnabled = !(string.IsNullOrEmpty(newPassword) || string.IsNullOrEmpty(oldPassword));
            }
        }

        private bool isDoneEnabled;
        public bool IsDoneEnabled
        {
            get
            {
                return isDoneEnabled;
            }
            set
            {
                if (this.isDoneEnabled != value)
                {
                    this.isDoneEnabled = value;
                    this.RaisePropertyChanged(() => IsDoneEnabled);
                }
            }
        }


        private bool isOldPasswordFocussed;
        public bool IsOldPasswordFocussed
        {
            get
            {
                return isOldPasswordFocussed;
            }
            set
            {
                // Notifies on every assignment, even when the value is unchanged, so setting true
                // again still reaches the view.
                isOldPasswordFocussed = value;
                RaisePropertyChanged(() => IsOldPasswordFocussed);
            }
        }


        private bool isNewPasswordFocussed;
        public bool IsNewPasswordFocussed
        {
            get
            {
                return isNewPasswordFocussed;
            }
            set
            {
                // Raised every time like the old-password flag, so each failed validation can
                // request focus again.
                isNewPasswordFocussed = value;
                RaisePropertyChanged(() => IsNewPasswordFocussed);
            }
        }
    }
}
