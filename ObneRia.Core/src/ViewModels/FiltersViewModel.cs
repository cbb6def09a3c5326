/*
 * Edits the price range and delivery-type choices of an event detail screen's filter, and exposes
 * that screen's quantity list. Prepare must run first, because it stores the filter option and the
 * EventDetailViewModel that every other member reads through. Initialize seeds the price fields
 * and delivery flags from the passed option. After that, each price or delivery setter changes the
 * detail view model's CurrentFilterOption in place and assigns it back, so edits are written as
 * the user makes them rather than on Done. The ticket-count text is re-announced whenever a
 * TicketDataChangedMessage arrives.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObneRia.Core.ViewModels;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;
using MvvmCross.Plugins.Messenger;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class FiltersViewModel : MvxViewModelExtended<FiltersViewModelInput>
    {
        private FilterOption currentFilterOption;
        /// <summary>
        /// Holds the option passed in through Prepare, which Initialize reads, while the setters
        /// below write to the detail view model's CurrentFilterOption instead. Setting this
        /// property raises no change notification.
        /// </summary>
        public FilterOption CurrentFilterOption
        {
            get { return currentFilterOption; }
            set { currentFilterOption = value; }
        } 
        /// <summary>
        /// Set only in Prepare, and every property below dereferences it, so none of them may be
        /// read before Prepare runs.
        /// </summary>
        private EventDetailViewModel eventDetailViewModel { get; set; }
		public IMvxAsyncCommand CloseCommand { get; }
        public IMvxAsyncCommand DoneCommand { get; }
        public IMvxAsyncCommand ClearFilterCommand { get; }
		/// <summary>
		/// Kept in a field because an MvvmCross messenger subscription lasts only while its token
		/// is referenced. Without it, TicketsCount would stop updating.
		/// </summary>
		private readonly MvxSubscriptionToken token;
		public FiltersViewModel(IMvxMessenger messenger)
		{
			this.token = messenger.SubscribeOnMainThread<TicketDataChangedMessage>(ChangeTicketsCount);
            CloseCommand = new MvxAsyncCommand(Close);
            DoneCommand = new MvxAsyncCommand(Done);
            ClearFilterCommand = new MvxAsyncCommand(ClearFilter);
		}

        /// <summary>
        /// Only re-announces TicketsCount; the number itself is read from the detail view model's
        /// Tickets on the next get.
        /// </summary>
        void ChangeTicketsCount(TicketDataChangedMessage obj)
		{
			RaisePropertyChanged(() => TicketsCount);
		}

        private async Task Close()
        {
            await navigationService.Close(this);
        }

        /// <summary>
        /// Closes the same way as Close: the setters have already written every edit to the detail
        /// view model, so there is nothing to commit here.
        /// </summary>
        private async Task Done()
        {
            await this.navigationService.Close(this);
        }
   
        /// <summary>
        /// Stores the option and the detail view model before base.Prepare, so both are in place
        /// for Initialize and for any binding that reads the pass-through properties.
        /// </summary>
        public override void Prepare(FiltersViewModelInput parameter)
        {
            CurrentFilterOption = parameter.Option;
            eventDetailViewModel = parameter.ViewModel;
            base.Prepare(parameter);
        }
        public override async Task Initialize()
		{
            // A stored price of 0 is treated as unset, and the detail's overall bound is used
            // instead. For example, option MinPrice 0 with detail MinPrice 35 gives 35. Assigning
            // through the setter also writes the value back into the detail's CurrentFilterOption.
            FilterOptionMinPrice = currentFilterOption.MinPrice == 0 ? eventDetailViewModel.MinPrice : currentFilterOption.MinPrice;
            FilterOptionMaxPrice = currentFilterOption.MaxPrice == 0 ? eventDetailViewModel.MaxPrice : currentFilterOption.MaxPrice;

            // The backing fields are set directly, bypassing the setters, so loading the flags
            // neither edits DeliveryTypeFilters nor raises notifications. E-tickets count as
            // selected when either the ETickets or the InstantDownload value is present, which
            // matches the setter that adds and removes both.
            isETicketsNotFiltered = currentFilterOption.DeliveryTypeFilters.Contains(eventDetailViewModel.DeliveryTypeFilterOptions.ETickets.value) ||
                                    currentFilterOption.DeliveryTypeFilters.Contains(eventDetailViewModel.DeliveryTypeFilterOptions.InstantDownload.value );

            isLocalPickupNotFiltered = currentFilterOption.DeliveryTypeFilters.Contains(eventDetailViewModel.DeliveryTypeFilterOptions.LocalPickup.value);

            isMobileEntryNotFiltered = currentFilterOption.DeliveryTypeFilters.Contains(eventDetailViewModel.DeliveryTypeFilterOptions.MobileEntry.value);
		}
        /// <summary>
        /// Closes instead of rebuilding state, because the detail view model reference is only
        /// supplied through Prepare's parameter.
        /// </summary>
        public override async Task InitializeFromReload()
		{
			await this.navigationService.Close(this);
		}
        private async Task ClearFilter()
        {
            // The flag is set on the detail view model before the close is awaited, so it is
            // already in place when this screen goes away.
            eventDetailViewModel.IsClearFilter = true;
            await this.navigationService.Close(this);
        }
        /// <summary>
        /// MinPrice and MaxPrice give the detail's full price range, read live; the user's chosen
        /// bounds are held in FilterOptionMinPrice and FilterOptionMaxPrice.
        /// </summary>
        public int MinPrice
        {
            get { return eventDetailViewModel.MinPrice; }
        }
        public int MaxPrice
        {
            get { return eventDetailViewModel.MaxPrice; }
        }
        /// <summary>
        /// Returns the detail view model's own collection, so a selection made here changes the
        /// same items the detail screen shows.
        /// </summary>
        public MvxObservableCollection<QuantityFilterViewModel> QuantityFilters
        {
            get { return eventDetailViewModel.QuantityFilters; }
        }
        private int filterOptionMinPrice;
        public int FilterOptionMinPrice
        {
            get { return filterOptionMinPrice; }
            // Raises the change, then changes the detail's CurrentFilterOption in place and
            // assigns the same object back. The value is stored as given, without clamping to
            // MinPrice or MaxPrice.
            set
            {
                filterOptionMinPrice = value;
                RaisePropertyChanged(() => FilterOptionMinPrice);
                FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                opt.MinPrice = filterOptionMinPrice;
                eventDetailViewModel.CurrentFilterOption = opt;
            }
        }

        private int filterOptionMaxPrice;
        public int FilterOptionMaxPrice
        {
            get { return filterOptionMaxPrice; }
            set
            {
                filterOptionMaxPrice = value;
                RaisePropertyChanged(() => FilterOptionMaxPrice);
                FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                opt.MaxPrice = filterOptionMaxPrice;
                eventDetailViewModel.CurrentFilterOption = opt;
            }
        }
        public string TicketsCount
        {
            get
            {
                // For example, 12 entries in the detail's Tickets give "12 Tickets".
                return string.Format("{0} Tickets", eventDetailViewModel.Tickets.Count);
            }
        }
        public bool IsETicketsAvailable
        {
            get
            {
                return eventDetailViewModel.DeliveryTypeFilterOptions.ETickets.IsAvailable;
            }
        }
        public bool IsInstantDownloadAvailable
        {
            get
            {
                return false;
            }
        }
        public bool IsLocalPickupAvaliable
        {
            get
            {
                return eventDetailViewModel.DeliveryTypeFilterOptions.LocalPickup.IsAvailable;
            }
        }
        public bool IsMobileEntryAvaliable
        {
            get
            {
                return eventDetailViewModel.DeliveryTypeFilterOptions.MobileEntry.IsAvailable;
            }
        }

        private bool isETicketsNotFiltered;
        public bool IsETicketsNotFiltered
        {
            get { return isETicketsNotFiltered; }
            // Checking adds both the ETickets and the InstantDownload values, so this one switch
            // covers both types. Add does not look for existing entries, so repeated checks can
            // leave duplicates, but unchecking uses RemoveAll, which removes every copy.
            set
            {
                isETicketsNotFiltered = value;
                RaisePropertyChanged(() => IsETicketsNotFiltered);
                if (isETicketsNotFiltered)
                {
                    FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                    opt.DeliveryTypeFilters.Add(eventDetailViewModel.DeliveryTypeFilterOptions.ETickets.value);
                    opt.DeliveryTypeFilters.Add(eventDetailViewModel.DeliveryTypeFilterOptions.InstantDownload.value);
                    eventDetailViewModel.CurrentFilterOption = opt;
                }
                else
                {
                    FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                    opt.DeliveryTypeFilters.RemoveAll(delivery_type => delivery_type == eventDetailViewModel.DeliveryTypeFilterOptions.ETickets.value);
                    opt.DeliveryTypeFilters.RemoveAll(delivery_type => delivery_type == eventDetailViewModel.DeliveryTypeFilterOptions.InstantDownload.value);
                    eventDetailViewModel.CurrentFilterOption = opt;
                }
            }
        }

        private bool isInstantDownloadNotFiltered;
        public bool IsInstantDownloadNotFiltered
        {
            get { return isInstantDownloadNotFiltered; }
            // Adds or removes only the InstantDownload value. Unchecking it also removes the copy
            // that the e-tickets switch added, because both use the same value.
            set
            {
                isInstantDownloadNotFiltered = value;
                RaisePropertyChanged(() => IsInstantDownloadNotFiltered);
                if (isInstantDownloadNotFiltered)
                {
                    FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                    opt.DeliveryTypeFilters.Add(eventDetailViewModel.DeliveryTypeFilterOptions.InstantDownload.value);
                    eventDetailViewModel.CurrentFilterOption = opt;
                }
                else
                {
                    FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                    opt.DeliveryTypeFilters.RemoveAll(delivery_type => delivery_type == eventDetailViewModel.DeliveryTypeFilterOptions.InstantDownload.value);
                    eventDetailViewModel.CurrentFilterOption = opt;
                }
            }
        }

        private bool isLocalPickupNotFiltered;
        public bool IsLocalPickupNotFiltered
        {
            get { return isLocalPickupNotFiltered; }
            // Uses the same add-or-remove pattern for the single LocalPickup value, and Initialize
            // loads this flag from whether that value is present.
            set
            {
                isLocalPickupNotFiltered = value;
                RaisePropertyChanged(() => IsLocalPickupNotFiltered);
                if (isLocalPickupNotFiltered)
                {
                    FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                    opt.DeliveryTypeFilters.Add(eventDetailViewModel.DeliveryTypeFilterOptions.LocalPickup.value);
                    eventDetailViewModel.CurrentFilterOption = opt;
                }
                else
                {
                    FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                    opt.DeliveryTypeFilters.RemoveAll(delivery_type => delivery_type == eventDetailViewModel.DeliveryTypeFilterOptions.LocalPickup.value);
                    eventDetailViewModel.CurrentFilterOption = opt;
                }
            }
        }

        private bool isMobileEntryNotFiltered;
        public bool IsMobileEntryNotFiltered
        {
            get { return isMobileEntryNotFiltered; }
            set
            {
                isMobileEntryNotFiltered = value;
                RaisePropertyChanged(() => IsMobileEntryNotFiltered);
                if (isMobileEntryNotFiltered)
                {
                    FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                    opt.DeliveryTypeFilters.Add(eventDetailViewModel.DeliveryTypeFilterOptions.MobileEntry.value);
                    eventDetailViewModel.CurrentFilterOption = opt;
                }
                else
                {
                    FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                    opt.DeliveryTypeFilters.RemoveAll(delivery_type => delivery_type == eventDetailViewModel.DeliveryTypeFilterOptions.MobileEntry.value);
                    eventDetailViewModel.CurrentFilterOption = opt;
                }
            }
        } 
    }
}
