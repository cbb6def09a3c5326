/*
 * Shows the ticket listings for one event and routes a chosen listing into checkout. Prepare
 * stores the event and Initialize copies its display fields. The public LoadTickets and
 * LoadQuantityFilterOptions fill the two observable collections with child view models that hold a
 * reference back to this one. CurrentFilterOption is shared with FiltersViewModel through
 * FiltersViewModelInput, and changes are pushed by reassigning it. Picking a ticket sets its
 * quantity from the quantity filter or the ticket's splits. When several splits are possible, the
 * user is asked to choose before CheckoutSelectedTicket runs.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Plugins.Messenger;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using System.Linq;
using Acr.UserDialogs;
using ObneRia.Core.HelperClasses;
using System.ComponentModel;

namespace ObneRia.Core.ViewModels
{
    public class EventDetailViewModel : MvxViewModelExtended<Event>
    {
        private Event currentEvent;
        private readonly IUserService userService;
        private readonly IMvxMessenger messenger;
        private readonly IExternalMaps externalMaps;
        private readonly IOrderService orderService;
        private bool isClearFilter;
        private bool isInitializing;
        private FilterOption currentFilterOption;
        private DeliveryTypeFilters deliveryTypeFilterOptions;
        private int selectedSortOptionsIndex;
        private List<SortType> sortOptions;
        private List<TicketTypeFilter> ticketTypeFilterOptions;
        private TicketDataViewModel selectedTicket;
        private List<string> selectedTicketQuantityOptions;
        private int selectedTicketQuantityIndex;
        private bool showTicketQuantitySelection;
        /// <summary>
        /// Makes the quantity popup open only on the first ViewAppearing.
        /// </summary>
        private bool hasAppeared { get; set; }

        public Event CurrentEvent { get { return currentEvent; } }
        /// <summary>
        /// -1 means no listing is highlighted yet.
        /// </summary>
        private int selectedTicketDataIndex = -1;
        /// <summary>
        /// -1 means unset. Only a load that finds either bound still at -1 writes the range, so
        /// later loads keep the first range.
        /// </summary>
        private int minPrice = -1;
        private int maxPrice = -1;
        private string dayOfTheMonth;
        private string month;
        private DateTime date;
        private string eventName;
        private string eventTimeAndLocation;
        private bool requiredLogin;
        private bool isHideMap;
        private bool shouldShowPreCheckoutPopup;
        private QuantityFilter popUpSelectedQuantityFilter;
        private bool shouldShowPopupQuantity;

        public MvxObservableCollection<TicketDataViewModel> Tickets { get; }
        public MvxObservableCollection<QuantityFilterViewModel> QuantityFilters { get; }

        public IMvxAsyncCommand CustomBackCommand { get; }
        public IMvxAsyncCommand FilterButtonCommand { get; }
        public IMvxCommand EventInfoPopupCommand { get; }
        public IMvxCommand MapButtonClickCommand { get; }

        public EventDetailViewModel(IUserService userService, IMvxMessenger messenger, IExternalMaps externalMaps, IOrderService orderService)
        {
            this.userService = userService;
            this.messenger = messenger;
            this.externalMaps = externalMaps;
            this.orderService = orderService;

            Tickets = new MvxObservableCollection<TicketDataViewModel>();
            QuantityFilters = new MvxObservableCollection<QuantityFilterViewModel>();

            CustomBackCommand = new MvxAsyncCommand(CustomBack);
            FilterButtonCommand = new MvxAsyncCommand(ShowFilterOptions);
            EventInfoPopupCommand = new MvxAsyncCommand(OpenEventInfoPopupCommand);
            MapButtonClickCommand = new MvxCommand(MapButtonClick);
        }

        /// <summary>
        /// Needs Prepare to have stored the event first, since every copied field reads from it.
        /// </summary>
        public override Task Initialize()
        {
            IsInitializing = true;

            Date = currentEvent.CurrentDate;
            DayOfTheMonth = currentEvent.DisplayDayOfTheMonth;
            Month = currentEvent.DisplayMonth;
            EventName = currentEvent.DisplayName;
            EventTimeAndLocation = currentEvent.DisplayLocation;
         
            return base.Initialize();
        }

        /// <summary>
        /// Later appearances, such as returning from another screen, do not reopen the quantity
        /// popup.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            if(!hasAppeared)
            {
                hasAppeared = true;

                if(ShouldShowPopupQuantity)
                {
                    ShowPopupQuantity();
                }
            }
        }

        public async void ShowPopupQuantity()
        {
            var input = new PopupQuantityListFilterViewModel(this);

            await navigationService.Navigate(input);
        }

        /// <summary>
        /// Closes this screen first, then shows the alert. Being async void, any failure here is
        /// not seen by the caller.
        /// </summary>
        public async void ShowNoEventAlert()
        {
            await navigationService.Close(this);
            await DialogsUtility.AlertAsync("Sorry, there are no results for this event", "try checking back later", "", null);
        }

        public async void ShowNoTicketsAlert()
        {
            await navigationService.Close(this);
            await DialogsUtility.AlertAsync("Sorry, we currently do not have tickets for this event", "try checking back later", "", null);
        }

        private void MapButtonClick()
        {
            IsHideMap = !IsHideMap;
        }

        /// <summary>
        /// Rebuilds the list from scratch and tracks the cheapest and dearest prices as it goes.
        /// For example, prices 45.5 and 120.9 give MinPrice 45 and MaxPrice 120, because the cast
        /// to int truncates.
        /// </summary>
        public void LoadTickets(List<TicketData> tickets)
        {
            Tickets.Clear();

            double minPrice = double.MaxValue;
            double maxPrice = double.MinValue;

            foreach(var ticket in tickets)
            {
                var viewModel = new TicketDataViewModel(this, userService);
                viewModel.Prepare(ticket);

                Tickets.Add(viewModel);

                if(minPrice > ticket.Price)
                {
                    minPrice = ticket.Price;
                }

                if(maxPrice < ticket.Price)
                {
                    maxPrice = ticket.Price;
                }
            }

            if(MinPrice == -1 || MaxPrice == -1)
            {
                MinPrice = (int)minPrice;
                MaxPrice = (int)maxPrice;
            }

            // Subscribers are notified before the first row is highlighted.
            messenger.Publish(new TicketDataChangedMessage(this));
            // With an empty list, the index is stored as 0 but the setter returns before touching
            // any row or raising a change.
            SelectedTicketDataIndex = 0;
        }

        public void LoadQuantityFilterOptions(List<QuantityFilter> quantityFilters)
        {
            // When filters already exist, the argument is ignored and selection is reset to the
            // first entry.
            if(QuantityFilters.Count > 0)
            {
                for(int i = 0; i < QuantityFilters.Count; i++)
                {
                    QuantityFilters[i].IsSelected = i == 0;
                }

                return;
            }

            foreach(var quantityFilter in quantityFilters)
            {
                var quantityFilterViewModel = new QuantityFilterViewModel(this);
                quantityFilterViewModel.Prepare(quantityFilter);

                // A value chosen in the popup takes precedence. Without one, the filter whose
                // value is 0 starts selected.
                if(popUpSelectedQuantityFilter != null && popUpSelectedQuantityFilter.Value == quantityFilter.Value)
                {
                    quantityFilterViewModel.IsSelected = true;
                }
                else if(popUpSelectedQuantityFilter == null && quantityFilter.Value == 0)
                {
                    quantityFilterViewModel.IsSelected = true;
                }

                QuantityFilters.Add(quantityFilterViewModel);
            }

            // CurrentFilterOption must already be set here. Reassigning the same object only
            // serves to raise its change notification.
            if(popUpSelectedQuantityFilter != null)
            {
                CurrentFilterOption.QuantityFilter = popUpSelectedQuantityFilter;
                CurrentFilterOption = currentFilterOption;
            }
        }

        /// <summary>
        /// The filter screen receives this view model and the current option object itself, so
        /// edits made there can reach this screen.
        /// </summary>
        private async Task ShowFilterOptions()
        {
            var input = new FiltersViewModel(messenger);

            input.Prepare(new FiltersViewModelInput()
            {
                ViewModel = this,
                Option = currentFilterOption
            });

            await navigationService.Navigate(input);

        }

        private async Task OpenEventInfoPopupCommand()
        {
            await navigationService.Navigate<Event>(typeof(PopupMapsInfoViewModel), currentEvent);
        }

        private async Task CustomBack()
        {
            await navigationService.Close(this);
        }

        public override void Prepare(Event parameter)
        {
            currentEvent = parameter;
            base.Prepare(parameter);
        }

        /// <summary>
        /// Built from the host base URL, the event id and UIUtility.wcid, so it needs Prepare to
        /// have run.
        /// </summary>
        public string MapWebViewUrl 
        {
            get 
            {
                var eventId = currentEvent.Id;
                return $"{ServiceUtility.hostBaseUrl}/maps?eventId={eventId}&wcid={UIUtility.wcid}";
            }
        }

        /// <summary>
        /// The new value is stored even when it is past the end of Tickets. In that case no row
        /// changes and no notification is raised. For example, moving from 2 to 0 with five rows
        /// clears row 2's highlight and sets row 0's.
        /// </summary>
        public int SelectedTicketDataIndex
        {
            get
            {
                return selectedTicketDataIndex;
            }
            set
            {
                var oldIndex = selectedTicketDataIndex;
                selectedTicketDataIndex = value;

                if(Tickets.Count <= selectedTicketDataIndex)
                {
                    return;
                }

                if(oldIndex != -1 && oldIndex < Tickets.Count)
                {
                    Tickets[oldIndex].IsSelected = false;
                }

                Tickets[selectedTicketDataIndex].IsSelected = true;

                RaisePropertyChanged(() => SelectedTicketDataIndex);
            }
        }

        public bool IsClearFilter { get { return isClearFilter; } set { SetProperty(ref isClearFilter, value); } }
        public bool IsInitializing { get { return isInitializing; } set { SetProperty(ref isInitializing, value); } }
        /// <summary>
        /// The setter always raises a change without comparing, which is what lets callers mutate
        /// the option and reassign the same object.
        /// </summary>
        public FilterOption CurrentFilterOption
        {
            get
            {
                return currentFilterOption;
            }
            set
            {
                currentFilterOption = value;

                RaisePropertyChanged(() => CurrentFilterOption);
            }
        }

        public DeliveryTypeFilters DeliveryTypeFilterOptions
        {
            get
            {
                return deliveryTypeFilterOptions;
            }
            set
            {
                deliveryTypeFilterOptions = value;

                RaisePropertyChanged(() => DeliveryTypeFilterOptions);
            }
        }

        /// <summary>
        /// Changes the sort type on the shared FilterOption object, then reassigns it to notify
        /// listeners. Both SortOptions and CurrentFilterOption must be set before this runs.
        /// </summary>
        public int SelectedSortOptionsIndex
        {
            get
            {
                return selectedSortOptionsIndex;
            }
            set
            {
                selectedSortOptionsIndex = value;

                RaisePropertyChanged(() => SelectedSortOptionsIndex);

                var oldValue = CurrentFilterOption;
                oldValue.SortType = SortOptions[selectedSortOptionsIndex];

                CurrentFilterOption = oldValue;

                TrackEvent("SelectSortOption", new Dictionary<string, string>(){{"SortType", oldValue.SortType.Name}});
            }
        }

        public List<SortType> SortOptions { get { return sortOptions; } set { SetProperty(ref sortOptions, value); } }

        public List<TicketTypeFilter> TicketTypeFilterOptions
        {
            get
            {
                return ticketTypeFilterOptions;
            }
            set
            {
                SetProperty(ref ticketTypeFilterOptions, value);
            }
        }

        /// <summary>
        /// Null clears the selection and does nothing else.
        /// </summary>
        public TicketDataViewModel SelectedTicket
        {
            get
            {
                return selectedTicket;
            }
            set
            {
                selectedTicket = value;
                RaisePropertyChanged(() => SelectedTicket);

                if(selectedTicket == null) { return; }

                // Values other than 0 and the last filter index are read as a literal count. For
                // example, with five filters, a filter of value 2 whose DisplayValue is "2" sets
                // quantity 2 and goes straight to checkout.
                if(CurrentFilterOption.QuantityFilter.Value != 0 && CurrentFilterOption.QuantityFilter.Value != QuantityFilters.Count - 1)
                {
                    selectedTicket.ticketData.QuantitySelected = int.Parse(CurrentFilterOption.QuantityFilter.DisplayValue);

                    // Checkout is started without being awaited, so this setter returns right
                    // away.
                    SelectedTicket.CheckoutSelectedTicket().ConfigureAwait(false);
                }
                else
                {
                    // A single allowed split needs no prompt.
                    if(selectedTicket.ticketData.Splits.Count == 1)
                    {
                        selectedTicket.ticketData.QuantitySelected = selectedTicket.ticketData.Splits[0];

                        SelectedTicket.CheckoutSelectedTicket().ConfigureAwait(false);
                    }
                    else
                    {
                        // Splits become labels such as "1 ticket" and "4 tickets", in the same
                        // order as Splits, so a chosen index maps straight back to a split.
                        SelectedTicketQuantityOptions = selectedTicket.ticketData.Splits.Select(s => s > 1 ? s + " tickets" : s + " ticket").ToList();
                        // Resetting to -1 keeps the index setter from starting checkout before the
                        // user picks.
                        SelectedTicketQuantityIndex = -1;
                        // Setting true then false fires two notifications each time, so a bound
                        // view sees the request even though the stored value ends up false.
                        ShowTicketQuantitySelection = true;
                        ShowTicketQuantitySelection = false;
                    }
                }
            }
        }

        public List<string> SelectedTicketQuantityOptions
        {
            get
            {
                return selectedTicketQuantityOptions;
            }
            set
            {
                SetProperty(ref selectedTicketQuantityOptions, value);
            }
        }

        /// <summary>
        /// The index points into the current ticket's Splits. -1 means nothing has been chosen yet.
        /// </summary>
        public int SelectedTicketQuantityIndex
        {
            get
            {
                return selectedTicketQuantityIndex;
            }
            set
            {
                selectedTicketQuantityIndex = value;

                RaisePropertyChanged(() => SelectedTicketQuantityIndex);

                if(selectedTicket != null && selectedTicketQuantityIndex != -1)
                {
                    selectedTicket.ticketData.QuantitySelected = selectedTicket.ticketData.Splits[selectedTicketQuantityIndex];

                    SelectedTicket.CheckoutSelectedTicket().ConfigureAwait(false);
                }
            }
        }

        public bool ShowTicketQuantitySelection { get { return showTicketQuantitySelection; } set { SetProperty(ref showTicketQuantitySelection, value); } }

        public int MinPrice { get { return minPrice; } set { SetProperty(ref minPrice, value); } }

        public int MaxPrice { get { return maxPrice; } set { SetProperty(ref maxPrice, value); } }

        public string DayOfTheMonth { get { return dayOfTheMonth; } set { SetProperty(ref dayOfTheMonth, value); }}
        public string Month { get { return month; } set { SetProperty(ref month, value); }}
        public DateTime Date { get { return date; } set { SetProperty(ref date, value); } }
        public string EventName { get { return eventName; } set {SetProperty(ref eventName, value); } }
        public string EventTimeAndLocation { get { return eventTimeAndLocation; } set { SetProperty(ref eventTimeAndLocation, value); } }
        public bool RequireLogin { get { return requiredLogin; } set { SetProperty(ref requiredLogin, value); } }
        public bool IsHideMap { get { return isHideMap; } set { SetProperty(ref isHideMap, value); } }
        public bool ShouldShowPreCheckoutPopup { get { return shouldShowPreCheckoutPopup; } set { SetProperty(ref shouldShowPreCheckoutPopup, value); } }
        /// <summary>
        /// Read by LoadQuantityFilterOptions to preselect the matching filter and copy it into
        /// CurrentFilterOption.
        /// </summary>
        public QuantityFilter PopUpSelectedQuantityFilter { get { return popUpSelectedQuantityFilter; } set { popUpSelectedQuantityFilter = value; RaisePropertyChanged(() => PopUpSelectedQuantityFilter); } }
        public bool ShouldShowPopupQuantity { get { return shouldShowPopupQuantity; } set { shouldShowPopupQuantity = value; RaisePropertyChanged(() => ShouldShowPopupQuantity); } }
    }

    /// <summary>
    /// Hands the shared filter option and this view model to the filter screen.
    /// </summary>
    public class FiltersViewModelInput
    {
        public FilterOption Option { get; set; }

        public EventDetailViewModel ViewModel { get; set; }
    }
}
