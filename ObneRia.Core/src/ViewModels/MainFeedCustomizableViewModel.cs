/*
 * Drives the main feed screen: it loads feed segments, then the feed types of the selected
 * segment, filtered by a location chosen from the shared MobileLocationInfo mode and permission.
 * Initialize loads at once when permission is known or a location is stored; otherwise
 * IsInitializing stays true and the geolocation and permission message handlers finish the first
 * load. Changing segments, reloading and changing location all go through LoadFeedTypes, which a
 * one-slot semaphore serializes so that clearing and refilling FeedTypes never interleave. IsBusy
 * drives the busy indicator for loads after initialization.
 */
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using System.Collections.Generic;
using ObneRia.Core.HelperClasses;
using MvvmCross.Plugins.Location;
using System;

namespace ObneRia.Core.ViewModels
{
	public class MainFeedCustomizableViewModel : MvxViewModelExtended
	{
		/// <summary>
		/// Refilled by LoadFeedSegments; each element is built with a reference back to this view
		/// model.
		/// </summary>
		public MvxObservableCollection<FeedSegmentViewModel> FeedSegments { get; }
		/// <summary>
		/// Holds FeedItemViewModel entries when the selected segment has one Segment and
		/// FeedTypeViewModel entries when it has several.
		/// </summary>
		public MvxObservableCollection<IFeedTypeViewModel> FeedTypes { get; }

		/// <summary>
		/// Passed to the feed type service as a filter; a failed lookup in GetUserLocation leaves
		/// the previous value in place.
		/// </summary>
		public Location SelectedLocation { get; set; }

		string locationText;
		public string LocationText
		{
			get { return locationText; }
			set { SetProperty(ref locationText, value); }
		}

		/// <summary>
		/// Stays true from Initialize until the first feed load finishes;
		/// OnGeoLocationChangedMessage does work only while it is true.
		/// </summary>
		bool isInitializing;
		public bool IsInitializing
		{
			get { return isInitializing; }
			set { SetProperty(ref isInitializing, value); }
		}

		/// <summary>
		/// Raised only by LoadFeedSegments and never reset to false here.
		/// </summary>
		bool isFeedSegmentLoaded;
		public bool IsFeedSegmentLoaded
		{
			get { return isFeedSegmentLoaded; }
			set { SetProperty(ref isFeedSegmentLoaded, value); }
		}

		bool isBusy;
		public bool IsBusy
		{
			get { return isBusy; }
			set { SetProperty(ref isBusy, value); }
		}

		public string BusyMessage
		{
			get { return ""; }
		}

		readonly IFeedTypeService feedTypeService;
		readonly IFeedItemService feedItemService;
		readonly IUserService userService;
		readonly ILocationService locationService;
		readonly IPushNotificationService pushNotificationService;
		readonly IMvxMessenger messenger;
        public readonly IMobileLocationService mobileLocationService;
        /// <summary>
        /// MvvmCross messenger subscriptions stay alive only while their token is referenced, so
        /// these fields keep both handlers subscribed.
        /// </summary>
        readonly MvxSubscriptionToken geoLocationChangedMessageToken;
		readonly MvxSubscriptionToken locationPermissionChangedMessageToken;
		public IMvxAsyncCommand ShowReferralPageCommand { get; }
		public IMvxAsyncCommand ShowProfilePageCommand { get; }
		public IMvxAsyncCommand ReloadCommand { get; }
		public IMvxAsyncCommand ShowSearchPageCommand { get; }
		public IMvxAsyncCommand ShowLocationSelectionCommand { get; }

		public MainFeedCustomizableViewModel(
			IFeedTypeService feedTypeService,
			IFeedItemService feedItemService,
			ILocationService locationService,
			IUserService userService,
			IPushNotificationService pushNotificationService,
			IMvxMessenger messenger,
            IMobileLocationService mobileLocationService
		)
		{
			this.feedTypeService = feedTypeService;
			this.feedItemService = feedItemService;
			this.userService = userService;
			this.locationService = locationService;
			this.pushNotificationService = pushNotificationService;
            this.mobileLocationService = mobileLocationService;

            this.messenger = messenger;
			this.geoLocationChangedMessageToken = messenger.Subscribe<GeoLocationChangedMessage>(OnGeoLocationChangedMessage);
			this.locationPermissionChangedMessageToken = messenger.Subscribe<LocationPermissionChangedMessage>(OnLocationPermissionChangedMessage);

			ShowReferralPageCommand = new MvxAsyncCommand(ShowReferralPage);
			ShowSearchPageCommand = new MvxAsyncCommand(ShowSearchPage);
			ReloadCommand = new MvxAsyncCommand(Reload);
			ShowProfilePageCommand = new MvxAsyncCommand(ShowProfilePage);
			ShowLocationSelectionCommand = new MvxAsyncCommand(ShowLocationSelection);

			FeedSegments = new MvxObservableCollection<FeedSegmentViewModel>();
			FeedTypes = new MvxObservableCollection<IFeedTypeViewModel>();
		}

		private readonly object _GeoLocationChangedMessageLock = new object();
		/// <summary>
		/// A SemaphoreSlim is used rather than a lock because LoadFeedTypes awaits inside its
		/// critical section.
		/// </summary>
		private readonly SemaphoreSlim feedTypesLock = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Keeps repeated geolocation messages from starting a second background load while one is
		/// running.
		/// </summary>
		bool isFindingGeoLocation;
		public override void ViewDisappeared()
		{
			foreach(FeedSegmentViewModel fsvm in FeedSegments)
			{
				fsvm.ViewDisappeared();
			}
			foreach(IFeedTypeViewModel ftvm in FeedTypes)
			{
				(ftvm as IMvxViewModel).ViewDisappeared();
			}
			base.ViewDisappeared();
		}

		FeedSegmentViewModel selectedFeedSegmentViewModel;
		public FeedSegmentViewModel SelectedFeedSegmentViewModel
		{
			get { return selectedFeedSegmentViewModel; }
			// The first assignment, made while nothing is selected, only stores the value and does
			// not load; LoadFeedSegments sets IsSelected itself. Assigning null while a segment is
			// selected clears its IsSelected but leaves the field unchanged.
			set
			{
				if (selectedFeedSegmentViewModel == value)
					return;

				if (selectedFeedSegmentViewModel != null)
				{
					selectedFeedSegmentViewModel.IsSelected = false;

					if (value != null)
					{
						selectedFeedSegmentViewModel = value;
						selectedFeedSegmentViewModel.IsSelected = true;
						// Runs in the background, so the setter returns before the feed types are
						// reloaded.
						Task.Run(async () =>
						{
							if (!IsInitializing)
							{
								IsBusy = true;
							}
							await LoadFeedTypes();
							IsBusy = false;
						});
					}
				}
				else
				{
					selectedFeedSegmentViewModel = value;
				}
			}
		}

		FeedFormat format;
		public FeedFormat Format
		{
			get { return format; }
			set { SetProperty(ref format, value); }
		}
			
        public async override Task Initialize()
		{
			IsInitializing = true;
			Dictionary<string, object> feedUISetting;
			object feedFormatValue;
			FeedFormat feedFormat;
			// Reads general_setting → FeedFormat from the customized UI objects; for example, the
			// string "SingleEvent" parses to FeedFormat.SingleEvent. A missing key or a value that
			// does not parse leaves Format at its default.
			if (CustomizedUIObjects != null && CustomizedUIObjects.TryGet("general_setting", out feedUISetting) && feedUISetting.TryGetValue("FeedFormat", out feedFormatValue) && Enum.TryParse(feedFormatValue.ToString(), out feedFormat))
			{
				Format = feedFormat;
			}

			if (MobileLocationInfo.SelectedLocationMode == LocationMode.CurrentLocation || MobileLocationInfo.SelectedLocationMode == LocationMode.NotSelected)
			{
				switch (MobileLocationInfo.CurrentLocationPermission)
				{
					// Nothing is loaded here, and IsInitializing stays true until a location or
					// permission message arrives.
					case MvxLocationPermission.Unknown:
                        Console.WriteLine("Should wait to load feed in OnLocationChanged / OnPermissionChanged");
						break;

					case MvxLocationPermission.Denied:
                        LocationText = "";
                        await LoadFeedSegments();
						await LoadFeedTypes();
						IsInitializing = false;
						break;

					case MvxLocationPermission.Granted:
						// Reads the device location without a loading dialog; the text is set on
						// the next line.
						await GetUserLocation(false, true, false);
						LocationText = SelectedLocation != null ? SelectedLocation.ToString() : "";
						await LoadFeedSegments();
						await LoadFeedTypes();
						IsInitializing = false;
						break;
				}
			}
			else
			{
				// In SelectedLocation mode, reads the stored location instead of the device
				// position.
				await GetUserLocation(false, false, false);
				// With no stored location and permission not yet known, the mode falls back to
				// NotSelected and loading waits for the permission message.
				if (SelectedLocation == null && MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Unknown)
				{
					MobileLocationInfo.SelectedLocationMode = LocationMode.NotSelected;
				}
				else
				{
					LocationText = SelectedLocation != null ? SelectedLocation.ToString() : "";
					await LoadFeedSegments();
					await LoadFeedTypes();
					IsInitializing = false;
				}
			}

			TrackEvent("Initialized");
		}

		/// <summary>
		/// Segment selection is not reset here, so after the first load an existing selection is
		/// kept and none of the new segments is marked selected.
		/// </summary>
		async Task LoadFeedSegments()
		{
			FeedSegments.Clear();
			var feedSegments = await ServiceUtility.ExecuteAsync(
				execute: () =>
				{
					return feedTypeService.GetFeedSegments();
				});

			// A null result leaves FeedSegments empty and the selection untouched.
			if (feedSegments == null)
				return;

			foreach (FeedSegment feedSegment in feedSegments)
			{
				var FSVM = new FeedSegmentViewModel(this);
				FSVM.Prepare(feedSegment);
				FeedSegments.Add(FSVM);

				if (SelectedFeedSegmentViewModel == null)
				{
					FSVM.IsSelected = true;
					// The field is null here, so the setter only stores the value; callers must
					// call LoadFeedTypes themselves afterwards.
					SelectedFeedSegmentViewModel = FSVM;
				}
			}
			// For example, two segments with Format left at its default keep the flag false, as
			// does a single segment in any format.
			if (feedSegments.Count > 1 && Format != default(FeedFormat) && Format != FeedFormat.SingleEvent)
			{
				IsFeedSegmentLoaded = true;
			}
		}

		public async Task LoadFeedTypes()
		{
			await feedTypesLock.WaitAsync();
			try
			{
			// The list is cleared before the null check, so having no selection leaves FeedTypes
			// empty.
			FeedTypes.Clear();

			if (SelectedFeedSegmentViewModel == null)
			{
				return;
			}

			// Fetches the items of the first sub-segment of the only Segment for SelectedLocation;
			// that Segment must have at least one SubSegment.
			if (SelectedFeedSegmentViewModel.feedSegment.Segments.Count == 1)
			{
				var feedItemResponseAbstract = await ServiceUtility.ExecuteAsync(
					execute: () =>
					{
						return feedTypeService.GetFeedTypesFromSubSegment(SelectedFeedSegmentViewModel.feedSegment.Segments[0].SubSegments[0], SelectedLocation);
					});
				if (feedItemResponseAbstract == null || feedItemResponseAbstract.FeedItems == null)
					return;
				foreach (IFeedType feedType in feedItemResponseAbstract.FeedItems)
				{
					var FIVM = new FeedItemViewModel(null);
					// Each returned IFeedType must be a FeedItem for this cast.
					FIVM.Prepare((FeedItem)feedType);
					FeedItemType feedItemType;
					// The response's single Type string applies to every item; if it does not
					// parse, ItemType keeps its default.
					if (Enum.TryParse(feedItemResponseAbstract.Type, out feedItemType))
					{
						FIVM.ItemType = feedItemType;
					}
					FeedTypes.Add(FIVM);
				}
			}
			else if (SelectedFeedSegmentViewModel.feedSegment.Segments.Count > 1)
			{
				foreach (Segment segment in SelectedFeedSegmentViewModel.feedSegment.Segments)
				{
					var FTVM = new FeedTypeViewModel(this, feedItemService);
					FTVM.Prepare(segment);
					FeedItemType feedItemType;
					if (segment.SubSegments.Count > 0 && Enum.TryParse(segment.SubSegments[0].Type, out feedItemType))
					{
						FTVM.ItemType = feedItemType;
					}
					FeedTypes.Add(FTVM);
				}
			}
			}
			finally
			{
				// Releasing in finally also frees the semaphore after the early returns and after
				// exceptions.
				feedTypesLock.Release();
			}
		}



		/// <summary>
		/// showLoading controls the service dialog, fromCurrentLocation chooses the device position
		/// over the stored one, and updateLocationText decides whether LocationText follows the
		/// result.
		/// </summary>
		async Task GetUserLocation(bool showLoading = false, bool fromCurrentLocation = false, bool updateLocationText = true)
		{
			var location = await ServiceUtility.ExecuteAsync(
				        showLoading: showLoading,
				execute: () =>
				{
					return locationService.GetLocation(fromCurrentLocation);
				});

			if (location == null)
			{
				if (updateLocationText)
				{
					LocationText = "";
				}
				return;
			}
			SelectedLocation = location;
			if (updateLocationText)
			{
				LocationText = location.ToString();
			}
		}

		async Task ShowLocationSelection()
		{
			// The button labels are also the switch cases below, so they must match exactly; any
			// other result does nothing.
			string[] buttons = new string[] { "Use Current Location", "Pick A Location" };
			var actionString = await DialogsUtility.ShowActionSheetAsync(null, buttons);
			switch (actionString)
			{
				case "Use Current Location":
					if (MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Denied)
					{
						await DialogsUtility.AlertAsync("Please Allow the app to use your current location", "");
					}
					else if (MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Unknown && SessionInfo.CurrentOS == OS.iOS)
					{
						MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;
						mobileLocationService.setUpIOS();
					}
					else
					{
						// Covers granted permission, and unknown permission on platforms other
						// than iOS.
						IsBusy = true;
						MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;
						await GetUserLocation(false, true, true);
						await LoadFeedTypes();
						IsBusy = false;
					}
					break;
				case "Pick A Location":
					// A null result means no location was chosen, and nothing changes.
					var ret_location = await navigationService.Navigate<LocationSelectorViewModel, bool, Location>(true);
					if (ret_location != null)
					{
						IsBusy = true;
						MobileLocationInfo.SelectedLocationMode = LocationMode.SelectedLocation;
						// The location is saved and applied before LoadFeedTypes so that the
						// reload filters by it.
						await	locationService.SaveLocation(ret_location);
						SelectedLocation = ret_location;
						LocationText = ret_location.ToString();
						await LoadFeedTypes();
						IsBusy = false;
					}
					break;
			}
		}

		/// <summary>
		/// Trusts the cached verified flag first; otherwise it refetches the user with a loading
		/// dialog and gives up silently if that fetch returns null.
		/// </summary>
		async Task ShowReferralPage()
		{
			if (UserUtility.IsLoggedIn)
			{
				if (UserUtility.IsEmailVerified)
				{
					await navigationService.Navigate(typeof(ReferralViewModel));
				}
				else
				{
					var user = await ServiceUtility.ExecuteAsync(
						        showLoading: true,
						execute: () =>
						{
							return userService.GetCurrentUser(true);
						});

					if (user == null)
					{
						return;
					}

					if (user.EmailVerified)
					{
						await navigationService.Navigate(typeof(ReferralViewModel));
					}
					else
					{
						await navigationService.Navigate(typeof(VerifyEmailViewModel));
					}
				}

			}
			else
			{
				await navigationService.Navigate<bool>(typeof(LoginRegisterViewModel), false);
			}
		}

		/// <summary>
		/// Same login and email-verification gate as ShowReferralPage, leading to the profile page.
		/// </summary>
		async Task ShowProfilePage()
		{
			if (UserUtility.IsLoggedIn)
			{
				if (UserUtility.IsEmailVerified)
				{
					await navigationService.Navigate(typeof(ProfileViewModel));
				}
				else
				{
					var user = await ServiceUtility.ExecuteAsync(
						        showLoading: true,
						execute: () =>
						{
							return userService.GetCurrentUser(true);
						});

					if (user == null)
					{
						return;
					}

					if (user.EmailVerified)
					{
						await navigationService.Navigate(typeof(ProfileViewModel));
					}
					else
					{
						await navigationService.Navigate(typeof(VerifyEmailViewModel));
					}
				}

			}
			else
			{
				await navigationService.Navigate<bool>(typeof(LoginRegisterViewModel), false);
			}
		}

		async Task ShowSearchPage()
		{
			await navigationService.Navigate(typeof(SuggestionsViewModel));
		}

		/// <summary>
		/// Reloads only the feed types; segments and location are kept.
		/// </summary>
		public async Task Reload()
		{
			TrackEvent("Reload");
			IsBusy = true;
			await LoadFeedTypes();
			IsBusy = false;
		}

		private void OnGeoLocationChangedMessage(GeoLocationChangedMessage geoLocationChangedMessage)
		{
			// Device position updates matter only in CurrentLocation mode.
			if (MobileLocationInfo.SelectedLocationMode != LocationMode.CurrentLocation)
			{
				return;
			}
			if (isFindingGeoLocation)
			{
				return;
			}
			isFindingGeoLocation = true;
			// After the first load, later position updates are ignored and the flag is cleared at
			// once.
			if (!IsInitializing)
			{
				isFindingGeoLocation = false;
				return;
			}
			// Runs the deferred first load in the background; the flag blocks duplicate messages
			// until it finishes.
			Task.Run(async () =>
			{
				await GetUserLocation(false, true, false);
				await LoadFeedSegments();
				await LoadFeedTypes();
				IsInitializing = false;
				LocationText = SelectedLocation != null ? SelectedLocation.ToString() : "";
				isFindingGeoLocation = false;
			});
		}

		private void OnLocationPermissionChangedMessage(LocationPermissionChangedMessage locationPermissionChangedMessage)
		{
			// Without permission, the feed loads with no device location; each ContinueWith starts
			// the next step after the previous task ends, whatever its outcome.
			if (locationPermissionChangedMessage.LocationPermission == MvxLocationPermission.Denied || locationPermissionChangedMessage.LocationPermission == MvxLocationPermission.Unknown)
			{
				LoadFeedSegments().ContinueWith((argOuter) => {
					LoadFeedTypes().ContinueWith((arg) => {
						// Current-location mode cannot work without permission, so the mode drops
						// back to NotSelected.
						if (MobileLocationInfo.SelectedLocationMode == LocationMode.CurrentLocation)
						{
							MobileLocationInfo.SelectedLocationMode = LocationMode.NotSelected;
						}
						if (SessionInfo.CurrentOS == OS.Android)
						{
							// On Android a user-picked location keeps initialization pending; on
							// other platforms the flag is always cleared.
							if (MobileLocationInfo.SelectedLocationMode != LocationMode.SelectedLocation)
							{
								IsInitializing = false;
								LocationText = "";
							}
						}
						else
						{
							IsInitializing = false;
							LocationText = "";
						}
					});
				});
			}
			else
			{
				// Once permission is granted, an unset mode becomes CurrentLocation so that the
				// next geolocation message performs the first load.
				if (MobileLocationInfo.SelectedLocationMode == LocationMode.NotSelected)
				{
					MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;
				}
			}
		}
	}
}
