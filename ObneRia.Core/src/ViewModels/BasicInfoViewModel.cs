/*
 * Lets the user edit their first and last name. Initialize disables Done and loads the current
 * user, whose setter copies the names into the bindable fields. Each name setter enables Done only
 * while either name differs from CurrentUser. Done writes the names into CurrentUser, sends it
 * through IUserService, and closes the page on a non-null result.
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using System.Threading.Tasks;

namespace ObneRia.Core.ViewModels
{
    public class BasicInfoViewModel : MvxViewModelExtended
    {
        #region Constructors
        readonly IUserService userService;

        public IMvxAsyncCommand DoneCommand { get; }
        public IMvxAsyncCommand BackCommand { get; }

        User currentUser;
        public User CurrentUser
        {
            get
            {
                return currentUser;
            }
            set
            {
                // currentUser is assigned before the names, so the name setters compare against
                // the new user. Example: right after FirstName is copied, lastName still holds its
                // earlier value, so Done may turn on briefly until LastName is copied and both
                // match.
                currentUser = value;
                FirstName = currentUser.FirstName;
                LastName = currentUser.LastName;
            }
        }

        public BasicInfoViewModel(IUserService userService)
        {
            this.userService = userService;
            this.BackCommand = new MvxAsyncCommand(Back);
            this.DoneCommand = new MvxAsyncCommand(Done);
        }

        public async override Task Initialize()
        {
            // Starts disabled; the name setters run during LoadCurrentUser and leave it off when
            // both names match.
            IsDoneEnabled = false;
            await LoadCurrentUser();
        }
        #endregion

        #region Methods
        public async Task LoadCurrentUser()
        {
            CurrentUser = await userService.GetCurrentUser(false);
        }

        async Task Back()
        {
            await navigationService.Close(this);
        }

        public async Task Done()
        {
            // The edits go into CurrentUser before the call, so they stay there in memory if the
            // update fails.
            CurrentUser.FirstName = FirstName;
            CurrentUser.LastName = LastName;
            var result = await ServiceUtility.ExecuteAsync(true, () => userService.UpdateCurrentUser(CurrentUser));
            // A null result means the update failed; the page stays open.
            if (result == null)
            {
                return;
            }
            await navigationService.Close(this);
        }
        #endregion

        #region BindableProperties
        string firstName;
        public string FirstName
        {
            get
            {
                return firstName;
            }

            set
            {
                firstName = value;
                RaisePropertyChanged(() => FirstName);

                // Reads CurrentUser, so this setter needs the user to be loaded first.
                IsDoneEnabled = (firstName != CurrentUser.FirstName || lastName != CurrentUser.LastName);
            }
        }

        string lastName;
        public string LastName
        {
            get
            {
                return lastName;
            }

            set
            {
                lastName = value;
                RaisePropertyChanged(() => LastName);

                IsDoneEnabled = (firstName != CurrentUser.FirstName || lastName != CurrentUser.LastName);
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
        #endregion
    }
}
