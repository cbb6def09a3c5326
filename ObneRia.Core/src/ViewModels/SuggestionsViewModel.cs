/*
 * Drives the suggestion search screen. Each change to SearchText cancels any search still loading,
 * then hands a debounced LoadSearchSuggestions call to the debouncer. That call fetches the first
 * page for the current text and SelectedLocation, saves the query to recent history and fills
 * SearchSuggestions with a performer group, a venue group and event rows, while an empty text
 * shows recent history instead. LoadCount and NumberOfEventResults are shared by that first load
 * and LoadMore, which appends later event pages, and a CancellationTokenSource that is replaced
 * after each cancellation lets newer searches make older results be dropped.
 */
using MvvmCross.Plugins.Location;
using MvvmCross.Platform;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using ObneRia.Core.HelperClasses;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Repositories;



namespace ObneRia.Core.ViewModels
{
	public class SuggestionsViewModel : MvxViewModelExtended
	{
	    #region Private Members
	    private readonly ISearchSuggestionService searchSuggestionService;
        private readonly IEventImageService eventImageService;
        private readonly ILocationService locationService;
        private readonly IMobileLocationService mobileLocationService;
        private readonly IRecentSearchHistoryRepository recentSearchHistory;
        /// <summary>
        /// A non-empty change of SearchText hands its search to this debouncer instead of starting
        /// it directly, so the delay given here sits between typing and the request.
        /// </summary>
        private Debouncer IsTypingDebouncer = new Debouncer(500);

        private string searchText;
        private bool isLoading;
        private int numberOfEventResults;
        private bool hideNoSearchResultsIndicator;
        private bool isLoadingMore;
        private bool dismissKeyboard;
        private bool showPerformers = true;
        private bool showVenues = true;
        private bool showSearchHistory = true;

        private bool showRecentSearchHistory = true;
        private string locationText;
	    #endregion

	    #region Constructor
        public SuggestionsViewModel(ISearchSuggestionService searchSuggestionService, IEventImageService eventImageService, ILocationService locationService, IRecentSearchHistoryRepository recentSearchHistory, IMobileLocationService mobileLocationService)
	    {
            this.searchSuggestionService = searchSuggestionService;
            this.eventImageService = eventImageService;
            this.locationService = locationService;
            this.mobileLocationService = mobileLocationService;
            this.recentSearchHistory = recentSearchHistory;
            SearchSuggestions = new MvxObservableCollection<ISuggestionViewModel>();    
            SearchHistories = new MvxObservableCollection<IRecentSearchHistoryViewModel>();
            ShowLocationSelectionCommand = new MvxAsyncCommand(ShowLocationSelection);
            CancelCommand = new MvxAsyncCommand(Cancel);
            LoadMoreCommand = new MvxAsyncCommand(LoadMore);
            TokenSource = new CancellationTokenSource();

	    }
	    #endregion

        public MvxObservableCollection<ISuggestionViewModel> SearchSuggestions { get; }
        public MvxObservableCollection<IRecentSearchHistoryViewModel> SearchHistories { get; }

        public override  void ViewDisappeared()
        {
            // Rather than unregistering events, etc. in ViewDisappearing,
            // it is better to destroy/close all the child viewmodels, since they store events/io, etc.
            foreach(ISuggestionViewModel item in SearchSuggestions) {
                (item as MvxViewModel).ViewDisappeared();
            }
            foreach(IRecentSearchHistoryViewModel item in SearchHistories) {
                (item as MvxViewModel).ViewDisappeared();
            }

            base.ViewDisappeared();
        }

        /// <summary>
        /// Setting DismissKeyboard gives the bound view a signal to close the keyboard as the
        /// screen leaves; this class only ever sets it to true.
        /// </summary>
        public override void ViewDisappearing()
        {
            DismissKeyboard = true;
        }


	    /// <summary>
	    /// Loads recent history first, then resolves the location text: GetUserLocation is called
	    /// with fromCurrentLocation true for CurrentLocation and false for SelectedLocation, and
	    /// NotSelected leaves LocationText empty. IsLoading stays true while the location is
	    /// fetched.
	    /// </summary>
	    public async override Task Initialize()
	    {
            ShowRecentSearchHistory = true;
            SetRecentSearchHistoryData();

	        HideNoSearchResultsIndicator = true;
	        IsLoading = true;
            switch (MobileLocationInfo.SelectedLocationMode)
            {
                case LocationMode.CurrentLocation:
                    await GetUserLocation(false, true);
                    break;
                case LocationMode.NotSelected:
                    LocationText = ""; 
                    break;
                case LocationMode.SelectedLocation:
                    await GetUserLocation(false, false);
                    break;
            }
                IsLoading = false;
	    }
        #region Properties
        /// <summary>
        /// Source for the token of the search in progress; each Cancel in this class is followed by
        /// a new source, so the next search gets a token that is not already cancelled.
        /// </summary>
        private CancellationTokenSource TokenSource { get; set; }

        public string SearchText
        {
            get { return searchText; }
            set
            {
                // Setting the same text again does nothing, so a rebind with an unchanged value
                // neither clears the list nor restarts the search.
                if (searchText == value)
                {
                    return;
                }
                // Old results are cleared before anything else, so rows of the previous query
                // disappear as soon as the text changes.
                SearchSuggestions.Clear();
                searchText = value;
                RaisePropertyChanged(() => SearchText);

                if (string.IsNullOrEmpty(searchText))
                {
                    // Only a search still loading is cancelled; its token then reports
                    // cancellation, and LoadSearchSuggestions drops its results when its request
                    // returns.
                    if (IsLoading)
                    {
                        TokenSource.Cancel();
                        TokenSource = new CancellationTokenSource();
                    }
                    // Clearing the text returns to the history view: no spinner, no empty-results
                    // message, and the history list is reloaded from storage.
                    HideNoSearchResultsIndicator = true;
                    IsLoading = false;

                    SetRecentSearchHistoryData();
                    ShowRecentSearchHistory = true;
                }
                else
                {

                    ShowRecentSearchHistory = false;
                    if (IsLoading)
                    {
                        TokenSource.Cancel();
                        TokenSource = new CancellationTokenSource();
                    }
                    HideNoSearchResultsIndicator = true;
                    IsLoading = true;

                    // The debounced action uses the token of this keystroke, so a search cancelled by
                    // a later keystroke or by clearing the text returns early once its call completes.
                    var token = TokenSource.Token;
                    IsTypingDebouncer.Debouce(new Action(async () =>
                    {
                        await LoadSearchSuggestions(token);
                    }));
                }
            }

        }

        

        /// <summary>
        /// Fetches the next page of events for the current text and appends them as plain Event
        /// rows. It runs only when the list is not empty, fewer event rows are shown than
        /// NumberOfEventResults, that total is above 10 and no other load-more is running. For
        /// example, with a total of 25 and 10 event rows shown, it requests page LoadCount, which
        /// is 1 after the first load, and then raises LoadCount to 2.
        /// </summary>
        public async Task LoadMore(CancellationToken cancellationToken)
        {
            if (SearchSuggestions.Count == 0)
            {
                return;
            }
            List<ISuggestionViewModel> eventResults = SearchSuggestions.Where(s => s.Type == SuggestionViewModelType.Event || s.Type == SuggestionViewModelType.EventWithHeader).ToList();

            if (NumberOfEventResults <= eventResults.Count)
            {
                return;
            }
            if (NumberOfEventResults <= 10)
            {
                return;
            }
            if (IsLoadingMore)
            {
                return;
            }
            else
            {
                IsLoadingMore = true;
            }
            string query = SearchText;
            SuggestionsResultSet searchSuggestions = await ServiceUtility.ExecuteAsync(() => searchSuggestionService.GetSuggestions(query, LoadCount, SelectedLocation, true, true));
            // Results are dropped if the call failed, had no events, or the text changed while
            // waiting, since appending them would mix pages of two queries.
            if(searchSuggestions==null || searchSuggestions.Events == null || query != SearchText)
            {
                IsLoadingMore = false;
                return;
            }
            // The total is refreshed from every page, so the stop condition above follows the
            // service's latest count.
            NumberOfEventResults = searchSuggestions.Events.TotalCount;
            if (searchSuggestions.Events != null)
            {
                if (searchSuggestions.Events.Results == null)
                {
                    IsLoadingMore = false;
                    return;
                }
                foreach (Event eventResult in searchSuggestions.Events.Results)
                {
                    var eventSuggestionViewModel = new EventSuggestionViewModel(navigationService);
                    eventSuggestionViewModel.Prepare(eventResult);
                    eventSuggestionViewModel.Type = SuggestionViewModelType.Event;
                    SearchSuggestions.Add(eventSuggestionViewModel);
                }
                LoadCount++;
                IsLoadingMore = false;
            }
        }

        public bool IsLoading
	    {
	        get { return isLoading; }
	        set { SetProperty(ref isLoading, value); }
	    }

        /// <summary>
        /// Runs a new search from page 0 with the current text, location and performer and venue
        /// flags. A cancelled token makes it return before touching any state, because the newer
        /// search that cancelled it owns IsLoading and the list. A null result ends loading without
        /// saving history or showing the empty message; otherwise the query is saved, rows are
        /// built, and the empty message appears only when no row was added.
        /// </summary>
        public async Task LoadSearchSuggestions(CancellationToken cancellationToken)
        {
            LoadCount = 0;
            var searchSuggestions = await ServiceUtility.ExecuteAsync(() => searchSuggestionService.GetSuggestions(SearchText, LoadCount, SelectedLocation, showPerformers, showVenues));
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            if (searchSuggestions == null)
            {
                IsLoading = false;
                return;
            }
            // History is saved for every search that returned a result set, even one that produced
            // no rows.
            await SaveRecentSearchHistory(SearchText);
            SetSuggestionData(searchSuggestions);

            if (SearchSuggestions.Count == 0)
            {
                this.HideNoSearchResultsIndicator = false;
            }
            IsLoading = false;
            ShowRecentSearchHistory = false;
            TrackEvent("LoadSearchSuggestions", new Dictionary<string, string> { { "NumberOfResults", SearchSuggestions.Count.ToString() } });
        }

        /// <summary>
        /// Adds the text to stored history unless an entry with exactly the same text exists; the
        /// comparison is case-sensitive, so "Jazz" and "jazz" are stored as two entries. The
        /// parameter shadows the SearchText property, so every use inside refers to the argument.
        /// </summary>
        public async Task SaveRecentSearchHistory(string SearchText)
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                RecentSearchHistory recentSearchHistoryItem = new RecentSearchHistory();
                recentSearchHistoryItem.RecentSearchText = SearchText;
                var SearchHistoryTable = await this.recentSearchHistory.GetAll();

                if (SearchHistoryTable.Count(x => x.RecentSearchText.Equals(SearchText)) == 0)
                {
                    await this.recentSearchHistory.Save(recentSearchHistoryItem);
                }
            }

        }

        /// <summary>
        /// Appends, in this order, one performer group row, one venue group row and then one row
        /// per event, skipping any part that is null or empty. Each group row is a
        /// SuggestionsItemViewModel whose results are flattened into SuggestionItem entries with a
        /// display description. Event rows also set NumberOfEventResults and advance LoadCount,
        /// which LoadMore then uses as the next page index.
        /// </summary>
        public void SetSuggestionData(SuggestionsResultSet searchSuggestions)
        {
            //Populate Performers
            if (searchSuggestions.Performers != null && searchSuggestions.Performers.Results != null && searchSuggestions.Performers.Results.Count > 0)
            {
                try
                {
                    SuggestionsItemViewModel suggestionsItemViewModel = new SuggestionsItemViewModel(eventImageService);
                    suggestionsItemViewModel.Type = SuggestionViewModelType.Performers;
                    List<SuggestionItem> suggestionItem = new List<SuggestionItem>();
                    foreach (var item in searchSuggestions.Performers.Results)
                    {
                        // Description shows the event count, e.g. an eventCount of 12 gives "12
                        // Events"; Link carries the id as text.
                        suggestionItem.Add(new SuggestionItem { Item = item, Description = $"{item.eventCount} Events", ImageUrl = item.ImageUrl, Link = item.id.ToString(), Name = item.name });
                    }
                    suggestionsItemViewModel.Prepare(suggestionItem);
                    SearchSuggestions.Add(suggestionsItemViewModel);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }

            //Populate Venues
            if (searchSuggestions.Venues != null && searchSuggestions.Venues.Results != null && searchSuggestions.Venues.Results.Count > 0)
            {
                try
                {
                    SuggestionsItemViewModel suggestionsItemViewModel = new SuggestionsItemViewModel(eventImageService);
                    suggestionsItemViewModel.Type = SuggestionViewModelType.Venues;
                    List<SuggestionItem> suggestionItem = new List<SuggestionItem>();
                    foreach (var item in searchSuggestions.Venues.Results)
                    {
                        // Description joins city and state with a comma, e.g. Austin and TX give
                        // "Austin, TX".
                        suggestionItem.Add(new SuggestionItem { Item = item, Description = item.city + ", " + item.state, ImageUrl = item.ImageUrl, Link = item.id.ToString(), Name = item.name });
                    }
                    suggestionsItemViewModel.Prepare(suggestionItem);
                    SearchSuggestions.Add(suggestionsItemViewModel);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);

                }
            }

            //Populate Events
            if (searchSuggestions.Events != null && searchSuggestions.Events.Results != null && searchSuggestions.Events.Results.Count > 0)
            {
                NumberOfEventResults = searchSuggestions.Events.TotalCount;
                int i = 0;
                foreach (Event eventResult in searchSuggestions.Events.Results)
                {
                    var eventSuggestionViewModel = new EventSuggestionViewModel(navigationService);
                    eventSuggestionViewModel.Prepare(eventResult);
                    // Only the first event of the first page gets the header type: with three
                    // events and LoadCount 0 the types are EventWithHeader, Event, Event, and on
                    // later pages all are Event.
                    eventSuggestionViewModel.Type = i == 0 && LoadCount == 0 ? SuggestionViewModelType.EventWithHeader : SuggestionViewModelType.Event;
                    SearchSuggestions.Add(eventSuggestionViewModel);
                    i++;
                }
                LoadCount++;
            }
        }
        /// <summary>
        /// Fetches a location and, when one comes back, stores it as SelectedLocation and shows its
        /// text; a null result keeps the previous location and text. showLoading is passed through
        /// to ServiceUtility.ExecuteAsync.
        /// </summary>
        private async Task GetUserLocation(bool showLoading = false, bool fromCurrentLocation = false)
        {
            Location returnLocation = await ServiceUtility.ExecuteAsync(() => locationService.GetLocation(fromCurrentLocation), showLoading);

            if (returnLocation == null)
            {
                return;
            }
            SelectedLocation = returnLocation;
            LocationText = returnLocation.ToString();
        }

        /// <summary>
        /// Offers two ways to set the search location and re-runs the current search after a
        /// change. The switch matches the returned label text, so the case strings must equal the
        /// options array entries exactly; any other result falls through without action.
        /// </summary>
        private async Task ShowLocationSelection()
        {
            string[] options = new string[] { "Use Current Location", "Pick A Location"};
            string selection = await DialogsUtility.ShowActionSheetAsync(null, options);
            switch (selection)
            {
                case "Use Current Location":
                    // With permission denied the user is only alerted, and the mode and location
                    // stay as they were.
                    if (MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Denied)
                    {
                        await DialogsUtility.AlertAsync("Please Allow the app to use your current location", "", "");
                        return;
                    }
                    else if (MobileLocationInfo.CurrentLocationPermission == MvxLocationPermission.Unknown && SessionInfo.CurrentOS == OS.iOS)
                    {
                        MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;
                        this.mobileLocationService.setUpIOS();
                    }
                    else
                    {
                        MobileLocationInfo.SelectedLocationMode = LocationMode.CurrentLocation;
                        await GetUserLocation(false, true);
                        // Any search still loading is cancelled so its results, computed for the
                        // old location, are dropped.
                        if (IsLoading)
                        {
                            TokenSource.Cancel();
                            TokenSource = new CancellationTokenSource();
                        }
                        SearchSuggestions.Clear();
                        if (string.IsNullOrEmpty(SearchText))
                        {
                            return;
                        }

                        HideNoSearchResultsIndicator = true;
                        IsLoading = true;
                        await LoadSearchSuggestions(TokenSource.Token);
                    }
                    break;
                case "Pick A Location":
                    Location ret_location = await this.navigationService.Navigate<LocationSelectorViewModel, bool, Location>(true);
                    if (ret_location != null)
                    {
                        MobileLocationInfo.SelectedLocationMode = LocationMode.SelectedLocation;
                        await this.locationService.SaveLocation(ret_location);
                        this.SelectedLocation = ret_location;
                        LocationText = ret_location.ToString();
                        SearchSuggestions.Clear();
                        if (IsLoading)
                        {
                            TokenSource.Cancel();
                            TokenSource = new CancellationTokenSource();
                        }
                        if (string.IsNullOrEmpty(SearchText))
                        {
                            return;
                        }
                        HideNoSearchResultsIndicator = true;
                        IsLoading = true;
                        await LoadSearchSuggestions(TokenSource.Token);
                    }
                    break;
            }
        }

        private async Task Cancel()
        {
            await navigationService.Navigate<MainFeedCustomizableViewModel>();
        }
        /// <summary>
        /// Rebuilds SearchHistories from storage: the list is cleared first so repeated calls don't
        /// duplicate rows, and IsFirst is true only for the first row added. Each row gets this
        /// view model as its constructor argument.
        /// </summary>
        private async Task SetRecentSearchHistoryData()
        {
            this.SearchHistories.Clear();
            var SearchHistoryTable = await this.recentSearchHistory.GetAll();
            SearchHistoryTable.Reverse();
            var i = 0;
            foreach (RecentSearchHistory recentSearch in SearchHistoryTable)
            {
                var RecentSearchHistoryViewModel = new RecentSearchHistoryViewModel(this);
                RecentSearchHistoryViewModel.Prepare(recentSearch);
                RecentSearchHistoryViewModel.IsFirst = (i == 0);
                this.SearchHistories.Add(RecentSearchHistoryViewModel);
                i++;
            }

        }

        /// <summary>
        /// The shown history is cleared before the stored entries are deleted, so the list empties
        /// even while the delete is in progress.
        /// </summary>
        public async Task RemoveRecentSearchHistoryData()
        {
            this.SearchHistories.Clear();
            await this.recentSearchHistory.DeleteAll();
        }

        /// <summary>
        /// Total event count reported by the last page received; LoadMore stops once the event rows
        /// shown reach it.
        /// </summary>
        public int NumberOfEventResults
        {
            get { return numberOfEventResults; }
            set
            {
                SetProperty(ref numberOfEventResults, value);
            }
        }

        /// <summary>
        /// Index of the next event page to request: reset to 0 by each new search and advanced as
        /// event pages arrive.
        /// </summary>
        public int LoadCount { get; set; }

        public bool HideNoSearchResultsIndicator
        {
            get { return hideNoSearchResultsIndicator; }
            set { SetProperty(ref hideNoSearchResultsIndicator, value); }
        }

        public bool IsLoadingMore
        {
            get { return isLoadingMore; }
            set { SetProperty(ref isLoadingMore, value); }
        }

        public bool DismissKeyboard
        {
            get { return dismissKeyboard; }
            set { SetProperty(ref dismissKeyboard, value); }
        }
        public string NoSuggestionsIndicatorText
        {
            get
            {
                return "No results found";
            }
        }
        public Location SelectedLocation { get; set; }
        public string LocationText
        {
            get { return locationText; }
            set { SetProperty(ref locationText, value); }
        }
        public bool ShowPerformers
        {
            get { return showPerformers; }
            set { SetProperty(ref showPerformers, value); }
        }
        public bool ShowVenues
        {
            get { return showVenues; }
            set { SetProperty(ref showVenues, value); }
        }
        public bool ShowSearchHistory
        {
            get { return showSearchHistory; }
            set { SetProperty(ref showSearchHistory, value); }
        }

        public bool ShowRecentSearchHistory
        {
            get { return showRecentSearchHistory; }
            set { SetProperty(ref showRecentSearchHistory, value); }
        }
        #endregion

        #region Commands
        public IMvxAsyncCommand CancelCommand { get; }
        public IMvxAsyncCommand LoadMoreCommand { get; }
        public IMvxAsyncCommand ShowLocationSelectionCommand { get; }    
        #endregion
    }
}
