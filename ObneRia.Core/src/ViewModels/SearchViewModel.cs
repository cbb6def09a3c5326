/*
 * Lists the events for a chosen performer or venue, and can order a performer's events by distance
 * from the user's location. Prepare takes the suggestion, Initialize resolves the location
 * according to MobileLocationInfo.SelectedLocationMode and runs the first search, and
 * ShowLocationSelection lets the user change the location and runs the search again. Every run
 * goes through StartEventSearch, which fills Events with SearchEventResultViewModel rows, and a
 * run whose token was cancelled stops before adding rows. IsLoading and
 * HideNoSearchResultsIndicator are shared state that each path sets before searching and
 * StartEventSearch updates at its end.
 */
namespace ObneRia.Core.ViewModels
{
    using MvvmCross.Core.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using ObneRia.Core.HelperClasses;
    using ObneRia.Core.Models;
    using ObneRia.Core.Services;
    using MvvmCross.Plugins.Location;

    public class SearchViewModel : MvxViewModelExtended<ISuggestionWithImage>
    {
        private readonly IEventService eventService;
        private readonly ILocationService locationService;
        private readonly IEventImageService eventImageService;
        private readonly IMobileLocationService mobileLocationService;
        /// <summary>
        /// Set by Prepare; SearchText, the item type and the service call in StartEventSearch all
        /// read it, so it must be set before Initialize.
        /// </summary>
        private ISuggestionWithImage suggestion;

        public MvxObservableCollection<SearchEventResultViewModel> Events { get; }

        /// <summary>
        /// Source for the token of the current search; ShowLocationSelection cancels it and
        /// installs a fresh one while a search is still loading, so the old run sees cancellation
        /// once its service call returns.
        /// </summary>
        private CancellationTokenSource TokenSource { get; set; }

        public IMvxAsyncCommand BackCommand { get; }
        public IMvxAsyncCommand ShowLocationSelectionCommand { get; }

        public string SearchText => suggestion.name;
        private bool hideNoSearchResultsIndicator;
        /// <summary>
        /// Set to true before each search; StartEventSearch sets it to false only when a finished
        /// search leaves Events empty, which shows the no-results text.
        /// </summary>
        public bool HideNoSearchResultsIndicator
        {
            get { return hideNoSearchResultsIndicator; }
            set { SetProperty(ref hideNoSearchResultsIndicator, value); }
        }

        public string NoSearchResultsIndicatorText => "No results found";

        private int linkId;
        public int LinkId
        {
            get { return linkId; }
            set { SetProperty(ref linkId, value); }
        }

        private string imageUrl;
        public string ImageUrl
        {
            get { return imageUrl; }
            set { SetProperty(ref imageUrl, value); }
        }
        private bool hasImage;
        public bool HasImage
        {
            get { return hasImage; }
            set { SetProperty(ref hasImage, value); }
        }

        private int numberOfEventResults;
        public int NumberOfEventResults
        {
            get { return numberOfEventResults; }
            set { SetProperty(ref numberOfEventResults, value); }
        }

        public int LoadCount { get; set; }

        private bool isLoading;
        public bool IsLoading
        {
            get { return isLoading; }
            set { SetProperty(ref isLoading, value); }
        }
        private string locationText;
        public string LocationText
        {
            get { return locationText; }
            set { SetProperty(ref locationText, value); }
        }
        public ObneRia.Core.Models.Location SelectedLocation { get; set; }

        public FeedItemType ItemType { get; set; }

        /// <summary>
        /// Distance limit for the nearby split; it must be set, together with ShowIsNearby and a
        /// non-null SelectedLocation, for performer results to be grouped into nearby and other
        /// events.
        /// </summary>
        public double? SelectedIsNearbyMaxDistance { get; set; }
        public bool ShowIsNearby { get; set; }
        public SearchViewModel(
            IEventImageService eventImageService,
            IEventService eventService,
            ILocationService locationService,
            IMobileLocationService mobileLocationService)
        {
            this.eventService = eventService;
            this.eventImageService = eventImageService;
            this.locationService = locationService;
            this.mobileLocationService = mobileLocationService;
            this.Events = new MvxObservableCollection<SearchEventResultViewModel>();
            this.BackCommand = new MvxAsyncCommand(this.Back);
            this.ShowLocationSelectionCommand = new MvxAsyncCommand(this.ShowLocationSelection);
            this.TokenSource = new CancellationTokenSource();
        }

        public override async Task Initialize()
        {
            var cancellationToken = this.TokenSource.Token;
            this.IsLoading = true;
            this.HideNoSearchResultsIndicator = true;
            // NotSelected only blanks the location text; the other two modes differ only in the
            // fromCurrentLocation flag passed to the location service.
            switch (MobileLocationInfo.SelectedLocationMode)
            {
                case LocationMode.CurrentLocation:
                    await this.GetUserLocation(showLoading: false, fromCurrentLocation: true);
                    break;
                case LocationMode.NotSelected:
                    this.LocationText = "";
                    break;
                case LocationMode.SelectedLocation:
                    await this.GetUserLocation(showLoading: false, fromCurrentLocation: false);
                    break;
            }
            this.HasImage = true;
            // This search uses the token taken before the location lookup; a later location change
            // cancels it and starts a new one.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            await this.StartEventSearch(cancellationToken);
            this.IsLoading = false;
        }

        public override void Prepare(ISuggestionWithImage parameter)
        {
            this.suggestion = parameter;

            // A non-empty ImageUrl from the suggestion is shown as is; otherwise the suggestion's
            // id goes into LinkId.
            if (!string.IsNullOrEmpty(this.suggestion.ImageUrl))
            {
                this.ImageUrl = this.suggestion.ImageUrl;
            }
            else
            {
                this.LinkId = this.suggestion.id;
            }

            // Any suggestion that is not a PerformerSuggest is treated as a venue, here and in
            // StartEventSearch.
            this.ItemType = this.suggestion is PerformerSuggest ? FeedItemType.Performer : FeedItemType.Venue;
            base.Prepare(parameter);
        }

        private async Task ShowLocationSelection()
        {
            var typesOfLocation = new[]
            {
                "Use Current Location",//0
                "Pick A Location"//1
            };

            var selectedLocationAction = await DialogsUtility.ShowActionSheetAsync(title: null, options: typesOfLocation);
            // A null choice ends the method with no change.
            if (selectedLocationAction == null)
            {
                return;
            }

            // The cases match the option strings exactly, so an option's text and its case label
            // must change together; any other string falls to default and does nothing.
            switch (selectedLocationAction)
            {
                //Use Current Location
                case "Use Current Location":
                    // A denied permission only shows an alert; an unknown permission on iOS
                    // records the mode and hands off to mobileLocationService.setUpIOS without
                    // searching here.
                    if (MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Denied)
                    {
                        await DialogsUtility.AlertAsync("Please Allow the app to use your current location");
                        return;
                    }
                    else if (MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Unknown && SessionInfo.CurrentOS == OS.iOS)
                    {
                        MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;
                        this.mobileLocationService.setUpIOS();
                        return;
                    }
                    else
                    {
                        MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;
                        // The location is fetched before any running search is cancelled; if the
                        // lookup returns null, the search runs again with the previous
                        // SelectedLocation.
                        await this.GetUserLocation(fromCurrentLocation: true);
                        if (this.IsLoading)
                        {
                            // Cancelling the old source makes a search still waiting on its
                            // service call return without adding rows, and the new source gives
                            // the next search a token that is not cancelled.
                            this.TokenSource.Cancel();
                            this.TokenSource = new CancellationTokenSource();
                        }
                        this.Events.Clear();
                        // With an empty SearchText the list stays empty and no search starts.
                        if (string.IsNullOrEmpty(this.SearchText))
                        {
                            return;
                        }
                        this.HideNoSearchResultsIndicator = true;
                        this.IsLoading = true;
                        await this.StartEventSearch(TokenSource.Token);
                    }
                    break;
                //Pick A Location
                case "Pick A Location":
                    //Go to pick a location
                    var ret_location = await navigationService.Navigate<LocationSelectorViewModel, bool, ObneRia.Core.Models.Location>(true);
                    if (ret_location != null)
                    {
                        // Switching the mode makes a later Initialize ask the location service
                        // with fromCurrentLocation false, and the pick is saved through that
                        // service before it becomes SelectedLocation.
                        MobileLocationInfo.SelectedLocationMode = LocationMode.SelectedLocation;
                        await this.locationService.SaveLocation(ret_location);
                        this.SelectedLocation = ret_location;
                        this.LocationText = ret_location.ToString();
                        this.Events.Clear();
                        if (this.IsLoading)
                        {
                            this.TokenSource.Cancel();
                            this.TokenSource = new CancellationTokenSource();
                        }
                        if (string.IsNullOrEmpty(this.SearchText))
                        {
                            return;
                        }
                        this.HideNoSearchResultsIndicator = true;
                        this.IsLoading = true;
                        await this.StartEventSearch(TokenSource.Token);
                    }

                    break;
                default:
                    break;
            }
        }

        public async Task StartEventSearch(CancellationToken cancellationToken)
        {
            // Clearing first means a run that is cancelled or gets a null list leaves Events
            // empty.
            this.Events.Clear();

            var events = new List<Event>();
            if (this.suggestion is PerformerSuggest)
            {
                events = await ServiceUtility.ExecuteAsync(() => this.eventService.GetPerformersEvents(((PerformerSuggest)this.suggestion).id));
            }
            else
            {
                events = await ServiceUtility.ExecuteAsync(() => this.eventService.GetVenuesEvents(((VenueSuggest)this.suggestion).id));
            }

            //This means we stopped the search so return
            if (cancellationToken.IsCancellationRequested)
            { return; }


            // A null list ends the run before any rows are added.
            if (events == null)
            { return; }

            if (this.suggestion is PerformerSuggest)
            {
                 // Any exception in the grouping is caught and ignored, leaving events in service
                 // order; events already visited keep the IsNearby and CalculatedDistance values
                 // written on them.
                 try
                {
                    var nearbyEvents = new List<Event>();
                    var notNearbyEvents = new List<Event>();
                    // Grouping runs only for performers, and only when a location, ShowIsNearby
                    // and a distance limit are all set; otherwise the service order is kept.
                    if (this.SelectedLocation != null && this.ShowIsNearby)
                    {
                        if (this.SelectedIsNearbyMaxDistance != null)
                        {
                            foreach (var eachEvent in events)
                            {
                                // DistanceTo takes the user's latitude and longitude first, then
                                // the event's.
                                double distance = DistanceUtility.DistanceTo(
                                    this.SelectedLocation.latitude,
                                    this.SelectedLocation.longitude,
                                    eachEvent.GeoLocation.Latitude,
                                    eachEvent.GeoLocation.Longitude);
                                // Comparing with the nullable limit yields a bool? that cannot be
                                // null here because the limit was checked above; the same
                                // comparison decides the event's group.
                                eachEvent.IsNearby = (distance <= this.SelectedIsNearbyMaxDistance);
                                eachEvent.CalculatedDistance = distance;
                                if (distance <= this.SelectedIsNearbyMaxDistance)
                                {
                                    nearbyEvents.Add(eachEvent);
                                }
                                else
                                {
                                    notNearbyEvents.Add(eachEvent);
                                }
                            }
                            // Concat puts nearby events first and keeps each group in service
                            // order: with a limit of 10 and distances 25, 3, 12 and 8, the order
                            // becomes 3, 8, 25, 12.
                            events = nearbyEvents.Concat(notNearbyEvents).ToList();
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            // These flags let only the first row of each group be marked IsFirst.
            bool nearbyIndicatorAdded = false;
            bool notNearbyIndicatorAdded = false;

            foreach (var result in events)
            {
                var resultViewModel = new SearchEventResultViewModel();
                resultViewModel.Prepare(result);

                if (this.SelectedLocation != null && this.ShowIsNearby && this.SelectedIsNearbyMaxDistance != null && this.suggestion is PerformerSuggest)
                {

                    // An event counts only when the grouping above set both IsNearby and
                    // CalculatedDistance; in the 3, 8, 25, 12 example, the rows for 3 and 25 are
                    // marked.
                    if (!nearbyIndicatorAdded && result.IsNearby != null && result.CalculatedDistance != null && (bool)result.IsNearby)
                    {
                        resultViewModel.IsFirst = true;
                        resultViewModel.IsNearby = true;
                        nearbyIndicatorAdded = true;
                    }

                    if (!notNearbyIndicatorAdded && result.IsNearby != null && result.CalculatedDistance != null && !(bool)result.IsNearby)
                    {
                        resultViewModel.IsFirst = true;
                        resultViewModel.IsNearby = false;
                        notNearbyIndicatorAdded = true;
                    }
                }
                this.Events.Add(resultViewModel);
            }
            // Reaching here with no rows, including from an empty service list, shows the
            // no-results text by setting the hide flag to false.
            this.IsLoading = false;
            if (Events.Count == 0)
            {
                this.HideNoSearchResultsIndicator = false;
            }
            // The tracked count is the number of rows actually added.
            TrackEvent("Initialized", new Dictionary<string, string>() { { "NumberOfResults", this.Events.Count.ToString() } });
        }

        private async Task GetUserLocation(bool showLoading = false, bool fromCurrentLocation = false)
        {
            // A null location leaves SelectedLocation and LocationText unchanged, so the previous
            // location stays in use.
            var result = await ServiceUtility.ExecuteAsync(() => this.locationService.GetLocation(fromCurrentLocation));

            if (result == null)
            {
                return;
            }

            this.SelectedLocation = result;
            this.LocationText = result.ToString();
        }

        private async Task Back()
        {
            await navigationService.Close(this);
        }
    }
}
