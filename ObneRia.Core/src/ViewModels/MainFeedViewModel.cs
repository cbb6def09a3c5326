/*
 * Drives the main feed screen. It resolves a location, either the device's current position or one
 * the user picked and saved, then asks the feed type service for feed types for that location,
 * keeping LocationText, IsBusy and IsInitializing in step for the view. Initialize does the first
 * load, but while location permission is still unknown it leaves IsInitializing true and hands the
 * load over to the messenger handlers for geo-location and permission changes.
 * ShowLocationSelection switches between the current and a picked location and reloads afterwards.
 * The remaining commands navigate to the referral, profile, search and login screens, checking
 * login and email verification first.
 */
using System;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using System.Linq.Expressions;
using MvvmCross.Plugins.Location;


using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Converters;
using MvvmCross.Plugins.Messenger;

using ObneRia.Core.HelperClasses;

using ObneRia.Core.Services;


namespace ObneRia.Core.ViewModels
{
	public class MainFeedViewModel : MvxViewModelExtended
	{
		private readonly IFeedTypeService feedTypeService;
		private readonly IFeedItemService feedItemService;
		private readonly IUserService userService;
		private readonly ILocationService locationService;
		private readonly IPushNotificationService pushNotificationService;
		private readonly IMvxMessenger messenger;
		private readonly IBackendService backendService;
		public readonly IMobileLocationService mobileLocationService;

		/// <summary>
		/// MvxMessenger holds subscriptions weakly, so these tokens must stay referenced for the
		/// two handlers to keep receiving messages.
		/// </summary>
		private readonly MvxSubscriptionToken geoLocationChangedMessageToken;
		private readonly MvxSubscriptionToken locationPermissionChangedMessageToken;
		/// <summary>
		/// Raised while a load triggered by a geo-location message is running, so repeated messages
		/// don't start overlapping location and feed loads; it is cleared only after the feed types
		/// have loaded.
		/// </summary>
		private bool isFindingGeoLocation = false;

		private readonly object _GeoLocationChangedMessageLock = new object();

		public MvxObservableCollection<FeedTypeViewModel> FeedTypes { get; private set; }



		public IMvxAsyncCommand ShowReferralPageCommand { get; private set; }
		public IMvxAsyncCommand ShowProfilePageCommand { get; private set; }
		public IMvxAsyncCommand ReloadCommand { get; private set; }
		public IMvxAsyncCommand ShowSearchPageCommand { get; private set; }
		public IMvxAsyncCommand ShowLocationSelectionCommand { get; private set; }


		public MainFeedViewModel(IFeedTypeService feedTypeService, IFeedItemService feedItemService, ILocationService locationService, IUserService userService, IPushNotificationService pushNotificationService, IMvxMessenger messenger, IMobileLocationService mobileLocationService, IBackendService backendService)
		{
			this.feedTypeService = feedTypeService;
			this.feedItemService = feedItemService;
			this.userService = userService;
			this.locationService = locationService;
			this.pushNotificationService = pushNotificationService;
			this.mobileLocationService = mobileLocationService;
			this.backendService = backendService;

			this.messenger = messenger;

			geoLocationChangedMessageToken = messenger.Subscribe<GeoLocationChangedMessage>(OnGeoLocationChangedMessage);
			locationPermissionChangedMessageToken = messenger.Subscribe<LocationPermissionChangedMessage>(OnLocationPermissionChangedMessage);

			ShowReferralPageCommand = new MvxAsyncCommand(ShowReferralPage);
			ShowSearchPageCommand = new MvxAsyncCommand(ShowSearchPage);
			ReloadCommand = new MvxAsyncCommand(Reload);
			ShowProfilePageCommand = new MvxAsyncCommand(ShowProfilePage);
			ShowLocationSelectionCommand = new MvxAsyncCommand(ShowLocationSelection);

			FeedTypes = new MvxObservableCollection<FeedTypeViewModel>();
		}

		public async override Task Initialize()
        {
			// Stays true until some path has loaded feed types; OnGeoLocationChangedMessage acts
			// only while it is true, which is how a deferred first load gets finished later.
			IsInitializing = true;
			await backendService.Session();

			if (MobileLocationInfo.SelectedLocationMode == LocationMode.CurrentLocation || MobileLocationInfo.SelectedLocationMode == LocationMode.NotSelected)
			{
				switch (MobileLocationInfo.CurrentLocationPermission)
				{
					// With permission undecided nothing loads here, and IsInitializing stays true
					// until a permission or geo-location message arrives.
					case MvxLocationPermission.Unknown:
						Console.WriteLine("Should wait to load feed in OnLocationChanged / OnPermissionChanged");
						break;
					case MvxLocationPermission.Denied:
						// Without permission, feed types are requested with whatever
						// SelectedLocation already holds, which is null on a fresh instance.
						await LoadFeedTypes();
						IsInitializing = false;
						LocationText = "";
						break;
					case MvxLocationPermission.Granted:
						await GetUserLocation(fromCurrentLocation: true, updateLocationText: false);
						await LoadFeedTypes();
						IsInitializing = false;
						LocationText = SelectedLocation != null ? SelectedLocation.ToString() : "";
						break;
					default:
						break;
				}
			}
			else
			{
				await GetUserLocation();
				// Trace: the saved location can't be read and permission is Unknown, so the mode
				// drops to NotSelected and IsInitializing stays true. A later Granted permission
				// message turns NotSelected into CurrentLocation, which lets the next geo-location
				// message finish the load, while Denied or Unknown loads feed types without a
				// location.
				if(SelectedLocation == null && MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Unknown)
				{
					// failed to get Location
					MobileLocationInfo.SelectedLocationMode = LocationMode.NotSelected;
				}
				else
				{
					await LoadFeedTypes();
					IsInitializing = false;
					LocationText = SelectedLocation != null ? SelectedLocation.ToString() : "";
				}
			}

			
			TrackEvent("Initialized");
		}

		public async Task LoadFeedTypes()
		{
			// Cleared first, so entries for a previous location are dropped before the request for
			// SelectedLocation is made.
			FeedTypes.Clear();

            await ServiceUtility.ExecuteAsync(false, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null,
                                              () => feedTypeService.GetFeedTypes(SelectedLocation));
		}

		/// <summary>
		/// Asks the location service for a location, taken from the device when fromCurrentLocation
		/// is true, and stores it in SelectedLocation; updateLocationText lets callers hold back
		/// the label until after the feed has loaded.
		/// </summary>
		private async Task GetUserLocation(bool showLoading = false, bool fromCurrentLocation = false, bool updateLocationText = true)
		{
			var location = await ServiceUtility.ExecuteAsync(showLoading, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null,
                                        () => locationService.GetLocation(fromCurrentLocation:fromCurrentLocation));

            // On a null result SelectedLocation keeps its earlier value, and the label is cleared
            // only if the caller asked for label updates.
            if (location == null)
            {
				if (updateLocationText)
				{
					LocationText = "";
				}
                return;
            }

			this.SelectedLocation = location;

			if (updateLocationText)
			{
				LocationText = location.ToString();
			}
        }

		/// <summary>
		/// Finishes a deferred first load. It acts only in CurrentLocation mode, when no such load
		/// is already running, and while IsInitializing is still true, so position updates that
		/// arrive after the feed has loaded are ignored.
		/// </summary>
		private void OnGeoLocationChangedMessage(GeoLocationChangedMessage geoLocationChangedMessage)
		{
			
			if (MobileLocationInfo.SelectedLocationMode != LocationMode.CurrentLocation)
				return;

			if (isFindingGeoLocation)
				return;
			
			// The flag is raised before the IsInitializing check, so the early exit below has to
			// lower it again.
			isFindingGeoLocation = true;

			if (!IsInitializing)
			{
				isFindingGeoLocation = false;
				return;
			}

			// The feed load is chained after the location fetch so feed types are requested only
			// once SelectedLocation has been updated; the label and both flags are reset in the
			// innermost continuation.
			GetUserLocation(fromCurrentLocation:true, updateLocationText:false).ContinueWith(arg => {
				LoadFeedTypes().ContinueWith(argInner => {
					IsInitializing = false;
					LocationText = SelectedLocation != null ? SelectedLocation.ToString() : "";
					isFindingGeoLocation = false;
				});
			});
		}

		/// <summary>
		/// A Denied or Unknown permission loads feed types at once and drops CurrentLocation mode
		/// to NotSelected. A grant switches NotSelected to CurrentLocation so that the next
		/// geo-location message can complete the load.
		/// </summary>
		private void OnLocationPermissionChangedMessage(LocationPermissionChangedMessage locationPermissionChangedMessage)
		{
			if(locationPermissionChangedMessage.LocationPermission == MvxLocationPermission.Denied ||
			   locationPermissionChangedMessage.LocationPermission == MvxLocationPermission.Unknown)
			{
				LoadFeedTypes().ContinueWith(arg => {
					if (MobileLocationInfo.SelectedLocationMode == LocationMode.CurrentLocation)
						MobileLocationInfo.SelectedLocationMode = LocationMode.NotSelected;
					IsInitializing = false;
					LocationText = "";
				});
			}
			else
			{
				if (MobileLocationInfo.SelectedLocationMode == LocationMode.NotSelected)
				{
					// update current location
					MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;
				}
			}
		}


		#region Location Settings


		/// <summary>
		/// The option strings must match the case labels below exactly, because the selection is
		/// compared as text; a dismissed sheet returns null and changes nothing.
		/// </summary>
		private async Task ShowLocationSelection()
		{
			var actions = new string[] { "Use Current Location", "Pick A Location" };
			var selection = await DialogsUtility.ShowActionSheetAsync(title: null, options: actions);

			if (selection == null)
				return;

			switch (selection)
			{
				case "Use Current Location":

					// Only an explicit Denied is blocked; with Unknown the device position is
					// still requested.
					if (MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Denied)
					{
						await DialogsUtility.AlertAsync("Please Allow the app to use your current location");
						break;
					}

					IsBusy = true;
					MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;

					await GetUserLocation(fromCurrentLocation:true);
					await LoadFeedTypes();

					IsBusy = false;

					break;
				case "Pick A Location":

					// The selector returns the chosen location, or null when the user backs out,
					// in which case the mode and saved location stay as they were.
					var ret_location = await navigationService.Navigate<LocationSelectorViewModel, bool, Models.Location>(true);

					if (ret_location == null)
						return;

					IsBusy = true;

					MobileLocationInfo.SelectedLocationMode = LocationMode.SelectedLocation;
					await locationService.SaveLocation(ret_location);

					SelectedLocation = ret_location;
					LocationText = ret_location.ToString();

					await LoadFeedTypes();

					IsBusy = false;

					break;
				default:
					break;
			}
		}
		#endregion

		/// <summary>
		/// Logged-in users whose email is already known to be verified go straight to the referral
		/// screen. Otherwise the current user is fetched again to check verification: unverified
		/// users go to email verification, and a null fetch leaves the user where they are.
		/// Logged-out users are sent to login or registration with false as the parameter.
		/// </summary>
		private async Task ShowReferralPage()
		{
			if (UserUtility.IsLoggedIn) {
				if (UserUtility.IsEmailVerified) {
					await navigationService.Navigate(typeof(ReferralViewModel));
				} else {
                    var currentUser = await ServiceUtility.ExecuteAsync(true, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null,
                                                                        () => userService.GetCurrentUser(true));
                    if (currentUser == null) {
                        return;
                    }

                    if (currentUser.EmailVerified) {
                        await navigationService.Navigate(typeof(ReferralViewModel));
                    } else {
                        await navigationService.Navigate(typeof(VerifyEmailViewModel));
                    }

                }
			} else {
				await navigationService.Navigate<bool>(typeof(LoginRegisterViewModel), false);
			}
		}

		/// <summary>
		/// Uses the same login and verification checks as ShowReferralPage, ending on the profile
		/// screen.
		/// </summary>
		private async Task ShowProfilePage()
		{
            if (UserUtility.IsLoggedIn) {
                if (UserUtility.IsEmailVerified) {
                    await navigationService.Navigate(typeof(ProfileViewModel));
                } else {
                    var currentUser = await ServiceUtility.ExecuteAsync(true, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null,
                                                        () => userService.GetCurrentUser(true));
                    if (currentUser == null)
                    {
                        return;
                    }

                    if (currentUser.EmailVerified)
                    {
                        await navigationService.Navigate(typeof(ProfileViewModel));
                    }
                    else
                    {
                        await navigationService.Navigate(typeof(VerifyEmailViewModel));
                    }
                }
            } else {
                await navigationService.Navigate<bool>(typeof(LoginRegisterViewModel), false);
            }
		}

		private async Task ShowSearchPage()
		{
			await navigationService.Navigate(typeof(SuggestionsViewModel));
		}

		/// <summary>
		/// Raises no change notification; LocationText is the bindable text kept in step with it.
		/// </summary>
		public ObneRia.Core.Models.Location SelectedLocation { get; set; }

		private string locationText;
		public string LocationText
		{
			get { return locationText; }
			set { SetProperty(ref locationText, value); }
		}

		private bool isInitializing = false;
		public bool IsInitializing
		{
			get { return isInitializing; }
			set { SetProperty(ref isInitializing, value); }
		}

        private bool isBusy = false;
		public bool IsBusy
        {
            get { return isBusy; }
			set { SetProperty(ref isBusy, value); }
        }

		public string BusyMessage
		{
			get { return ""; }
		}

		/// <summary>
		/// Keeps the current location and only requests feed types again, with IsBusy raised around
		/// the request.
		/// </summary>
		public async Task Reload()
		{
			TrackEvent("Reload");
			IsBusy = true;
			await LoadFeedTypes();
			IsBusy = false;
		}

	}
}
