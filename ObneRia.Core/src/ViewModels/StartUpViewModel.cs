/*
 * Steps the user through a list of startup screens, each naming the commands for its primary,
 * secondary and close buttons. The three button commands pass the current screen's command text to
 * Command. Command then advances, asks for location permission, opens location selection, raises
 * the push-notification interaction, or skips to the main feed. next moves CurrentViewIndex
 * forward and, past the last screen, marks startup complete and opens the main feed. On iOS a
 * permission request does not advance by itself; the subscribed permission-changed message
 * advances once permission is granted.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;
using MvvmCross.Plugins.Location;
using ObneRia.Core.Services;
using ObneRia.Core.Repositories;
using ObneRia.Core.HelperClasses;
using MvvmCross.Plugins.Messenger;


namespace ObneRia.Core.ViewModels
{
    public class StartUpViewModel : MvxViewModelExtended<List<StartupView>>
    {
        readonly IMvxMessenger messenger;
        private readonly IBackendCredentialRepository backendCredentialRepository;
        readonly ILocationService locationService;
        readonly IPushNotificationService pushNotificationService;
        readonly IMobileLocationService mobileLocationService;
        /// <summary>
        /// Kept in a field because MvvmCross messenger subscriptions are weakly held by default and
        /// end once their token is collected.
        /// </summary>
        readonly MvxSubscriptionToken locationPermissionChangedMessageToken;

        private List<StartupView> startupViews;
        public IMvxAsyncCommand ButtonPrimaryCommand { get;  }
        public IMvxAsyncCommand ButtonSecondaryCommand { get;}
        public IMvxAsyncCommand ButtonDeclineCommand { get;  }
        public IMvxInteraction RequestPushNotification => requestPushNotification;
        /// <summary>
        /// Raised by RequestPN so a bound view can react to it.
        /// </summary>
        private MvxInteraction requestPushNotification = new MvxInteraction();
        private StartupView currentView;

        public StartUpViewModel(IBackendCredentialRepository backendCredentialRepository, ILocationService locationService,
                              IMobileLocationService mobileLocationService, IPushNotificationService pushNotificationService,
                              IMvxMessenger messenger)
        {

            this.backendCredentialRepository = backendCredentialRepository;
            this.locationService = locationService;
            this.mobileLocationService = mobileLocationService;
            this.pushNotificationService = pushNotificationService;
            this.messenger = messenger;

            ButtonPrimaryCommand = new MvxAsyncCommand(ButtonPrimaryClicked);
            ButtonSecondaryCommand = new MvxAsyncCommand(ButtonSecondaryClicked);
            ButtonDeclineCommand = new MvxAsyncCommand(Decline);

            locationPermissionChangedMessageToken = messenger.Subscribe<LocationPermissionChangedMessage>(OnLocationPermissionChangedMessage);

        }

        /// <summary>
        /// Expects a non-empty list, because the first screen is read at index 0;
        /// SplashSetUpViewModel navigates here only when Count &gt; 0.
        /// </summary>
        public override void Prepare(List<StartupView> parameter)
        {
            CurrentViewIndex = 0;
            StartupViews = parameter;
            CurrentView = StartupViews[CurrentViewIndex];
            base.Prepare(parameter);
        }

        void OnLocationPermissionChangedMessage(LocationPermissionChangedMessage locationPermissionChangedMessage)
        {
            // Only iOS grants are handled here. If no location mode was chosen yet, a grant makes
            // the device's current location the mode before the flow moves to the next screen.
            if(SessionInfo.CurrentOS == OS.iOS && locationPermissionChangedMessage.LocationPermission == MvxLocationPermission.Granted)
            {
                if(MobileLocationInfo.SelectedLocationMode == LocationMode.NotSelected)
                {
                    MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;
                }
                next().ConfigureAwait(true);
            }
        }

        private async Task<bool> ShowLocationSelection()
        {
            // Opens the selector with true as its parameter and waits for its result; null means
            // nothing was chosen, so nothing is saved and the caller stays on this screen.
            var location = await this.navigationService.Navigate<LocationSelectorViewModel, bool, Models.Location>(true);
            if (location != null)
            {
                MobileLocationInfo.SelectedLocationMode = LocationMode.SelectedLocation;
                await this.locationService.SaveLocation(location);
                return true;
            } 
            return false;
        }

        /// <summary>
        /// A reload does not resume the startup flow and goes straight to the main feed.
        /// </summary>
        public override async Task InitializeFromReload()
        {
            await navigationService.Navigate(typeof(MainFeedCustomizableViewModel));
        }

        private bool closeAfterLocationPermission { get; set; }
        private async Task Command(string commandText)
        {

            // Command strings that match no case do nothing, so the current screen stays.
            switch (commandText)
            {
                case "next":
                    await next();
                    break;
                case "request_location":
                    if (SessionInfo.CurrentOS == OS.iOS)
                    {
                        // With permission still Unknown, the iOS prompt is started and the method
                        // leaves without advancing; OnLocationPermissionChangedMessage moves on
                        // once the user grants it.
                        if (MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Unknown)
                        {
                            closeAfterLocationPermission = false;
                            mobileLocationService.setUpIOS();
                            break;
                        }

                        if (MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Granted )
                        {
                            await next();
                            break;
                        } else
                        {
                            // Permission is already decided but not granted, for example Denied,
                            // so the screen stays and the user is pointed to Settings.
                            DialogsUtility.Alert("Please go to Settings and turn on the permissions", "", "", null);
                        }
                    } else
                    {
                        // On other platforms no permission is requested at this step; it just
                        // advances.
                        await next();
                    }
 
                    break;
                case "select_location":
                    //navigate to location selection page
                    if(await ShowLocationSelection())
                    {
                        await next();
                    }
                    break;
                case "request_pushnotification":
                    // The prompt is only raised, not awaited, so the flow advances whatever the
                    // user answers.
                    RequestPN();
                    await next();
                    break;
                case "skip":
                     // Skip opens the main feed without setting StartupComplete, so
                     // SplashSetUpViewModel can show the startup screens again on the next launch.
                     await navigationService.Navigate(typeof(MainFeedCustomizableViewModel));
                    break;

            }
        }

        private async Task ButtonPrimaryClicked()
        {
            await Command(CurrentView.PrimaryButtonCommand);
        }

        private async Task ButtonSecondaryClicked()
        {
            await Command(CurrentView.SecondaryButtonCommand);
        }
        private async Task Decline()
        {
            await Command(CurrentView.CloseButtonCommand);
        }


        private async Task next()
        {
            // Example: with 3 screens at index 1, 3 > 2 holds and index 2 is shown; at index 2, 3
            // > 3 fails, so startup is marked complete and the main feed opens.
            if (StartupViews.Count > CurrentViewIndex + 1)
            {
                CurrentViewIndex += 1;
                CurrentView = StartupViews[CurrentViewIndex];
            }
            else
            {
                this.backendCredentialRepository.StartupComplete = true;
                await navigationService.Navigate(typeof(MainFeedCustomizableViewModel));
            }
        }

        public int CurrentViewIndex { get; set; }
        public void RequestPN()
        {
            requestPushNotification.Raise();
        }

        #region Properties
        public List<StartupView> StartupViews
        {
            get { return startupViews; }
            set { SetProperty(ref startupViews, value); }
        }

        public StartupView CurrentView
        {
            get { return this.currentView; }
            set { this.SetProperty(ref this.currentView, value); }
        }


        #endregion
    }
}
