/*
 * Lets the user search for and pick a location. On start it lists the stored locations. After
 * that, each change of SearchText clears the list, cancels a search still in flight and schedules
 * a debounced search through the location service. Each result is wrapped in a LocationViewModel
 * that points back here; picking one sets SelectedLocation and closes this screen with it as the
 * result, while Cancel closes with null. IsLoading, IsTableHidden and HideNoSearchResultsIndicator
 * are set together to switch the view between list, loading and no-results states.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class LocationSelectorViewModel : MvxViewModelExtended<bool,Location>
    {
        bool Selector;
        readonly ILocationService locationService;

        public LocationSelectorViewModel(ILocationService locationService)
        {
            this.locationService = locationService;
            this.Locations = new MvxObservableCollection<LocationViewModel>();
            this.CancelCommand = new MvxAsyncCommand(Cancel);
            TokenSource = new CancellationTokenSource();
            // Locations and TokenSource must already exist here, since the SearchText setter
            // clears Locations and may touch TokenSource. Setting "" over the initial null passes
            // the equality check, so the empty-text branch runs once: the table is shown, the
            // no-results indicator is hidden and IsLoading stays false.
            SearchText = "";
        }

        public override void Prepare(bool parameter)
        {
            this.Selector = parameter;
            base.Prepare(parameter);
        }

        public override void ViewDisappearing()
        {
            DismissKeyboard = true;
        }

        #region models
        public MvxObservableCollection<LocationViewModel> Locations { get; private set; }

        Debouncer IsTypingDebouncer = new Debouncer(500);
        #endregion

        #region commands
        public IMvxAsyncCommand CancelCommand { get; private set; }
        #endregion

        #region viewModel bindables
        /// <summary>
        /// Fills Locations with the stored locations before any search, with the no-results
        /// indicator hidden.
        /// </summary>
        public override async Task Initialize()
        {
            HideNoSearchResultsIndicator = true;
            var locations = await locationService.GetAllStoredLocations();

            foreach (Location item in locations)
            {
                LocationViewModel locationViewModel = new LocationViewModel(this);
                locationViewModel.Prepare(item);
                Locations.Add(locationViewModel);
            }
        }

        async Task Cancel()
        {
            await navigationService.Close(this,null);
        }

        /// <summary>
        /// Closes with the selectedLocation field, so a caller must set SelectedLocation first, as
        /// LocationViewModel does.
        /// </summary>
        public async Task Selected()
        {
            await navigationService.Close(this, selectedLocation);
        }

        CancellationTokenSource TokenSource { get; set; }

        string searchText;
        public string SearchText
        {
            get { return searchText; }
            set
            {
                if(searchText == value) { return; } // No double set

                // Old results are cleared on every real change, whichever branch follows.
                Locations.Clear();
                searchText = value;
                RaisePropertyChanged(() => SearchText);

                if (string.IsNullOrEmpty(searchText))
                {
                    // A search still loading is cancelled through its token and replaced by a
                    // fresh source, so the next search gets a token that is not already cancelled.
                    if (IsLoading)
                    {
                        TokenSource.Cancel();
                        TokenSource = new CancellationTokenSource();
                    }
                    HideNoSearchResultsIndicator = true;
                    IsTableHidden = false;
                    IsLoading = false;
                }
                else
                {
                    if (IsLoading)
                    {
                        TokenSource.Cancel();
                        TokenSource = new CancellationTokenSource();
                    }
                    HideNoSearchResultsIndicator = true;
                    IsTableHidden = true;
                    IsLoading = true;

                    // TokenSource.Token is read when the debounced action runs, not at this point,
                    // so it uses whichever source is current at that moment.
                    IsTypingDebouncer.Debouce(async () =>
                    {
                        await LoadLocations(TokenSource.Token);
                    });    
                }
            }
        }

        /// <summary>
        /// Searches with the current searchText field, not the text at scheduling time, and fills
        /// Locations with wrapped results.
        /// </summary>
        async Task LoadLocations(CancellationToken cancellationToken)
		{
            Locations.Clear();
            List<Location> locations = await ServiceUtility.ExecuteAsync(false, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null, () => {
                return locationService.SearchLocation(searchText);
            });

            // A token cancelled during the awaited fetch means the text changed meanwhile; the
            // results are dropped and the flags are left to the newer change.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            if (locations == null)
            {
                return;
            }

            // For example, three matches fill three rows and show the table, while zero matches
            // hide the table and show the no-results indicator.
            if (locations.Count > 0)
            {
                foreach (Location location in locations)
                {
                    LocationViewModel locationViewModel = new LocationViewModel(this);
                    locationViewModel.Prepare(location);
                    Locations.Add(locationViewModel);
                }

                IsTableHidden = false;
            }
            else
            {
                HideNoSearchResultsIndicator = false;
                IsTableHidden = true;
            }

            IsLoading = false;
        }

        Location selectedLocation;
        public Location SelectedLocation
        {
            get { return this.selectedLocation; }
            set { SetProperty(ref this.selectedLocation, value, nameof(SelectedLocation)); }
        }

        bool hideNoSearchResultsIndicator;
        public bool HideNoSearchResultsIndicator
        {
            get { return this.hideNoSearchResultsIndicator; }
            set { SetProperty(ref this.hideNoSearchResultsIndicator, value, nameof(HideNoSearchResultsIndicator)); }
        }

        bool isLoading;
        public bool IsLoading
        {
            get { return this.isLoading; }
            set { SetProperty(ref this.isLoading, value, nameof(IsLoading)); }
        }

        bool isTableHidden;
        public bool IsTableHidden
        {
            get { return this.isTableHidden; }
            set { SetProperty(ref this.isTableHidden, value, nameof(IsTableHidden)); }
        }

        bool dismissKeyboard;
        public bool DismissKeyboard
        {
            get { return this.dismissKeyboard; }
            set { SetProperty(ref this.dismissKeyboard, value, nameof(DismissKeyboard)); }
        }

        public string NoLocationIndicatorText
        {
			get
			{
                return "No results found";
			}
        }
        #endregion
    }
}
