/*
 * Shows the user's saved addresses, each wrapped in an AddressViewModel that points back at this
 * list. A bool passed when opening sets IsSelector. In that mode, tapping an address stores it in
 * SelectedAddress, and SelectedClose closes the list with it as the result. Initialize does the
 * first load from the server; later reappearances reload with fromServer false.
 */
using MvvmCross.Core.ViewModels;
using System;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Platform;

namespace ObneRia.Core.ViewModels
{
	public class AddressesViewModel : MvxViewModelExtended<bool, Address>
	{
		readonly IAddressService addressService;
		readonly IStateProvincesService stateProvincesService;
		readonly ICountryService countryService;

		public MvxViewModel mvxViewModel { get; set; }

		public MvxObservableCollection<AddressViewModel> Addresses { get; }

		public IMvxAsyncCommand AddNewAddressCommand { get; }
		public IMvxAsyncCommand BackCommand { get; }

		public Address SelectedAddress { get; set; }
		public AddressesViewModel(
			IAddressService addressService,
			IStateProvincesService stateProvincesService,
			ICountryService countryService)
		{
			Addresses = new MvxObservableCollection<AddressViewModel>();
			this.addressService = addressService;
			this.BackCommand = new MvxAsyncCommand(Back);

			this.stateProvincesService = stateProvincesService;
			this.countryService = countryService;

			this.AddNewAddressCommand = new MvxAsyncCommand(AddNewAddress);
		}

		public override void ViewAppearing()
		{
			HideNoAddressesLabel = true;
			// Until Initialize has finished its first load, reappearing does not reload.
			if (!HasInit)
			{
				return;
			}
			// The reload is started without being awaited.
			LoadAddresses(false).ConfigureAwait(true);
		}

		public async override Task Initialize()
		{
			IsInitializing = true;
			await LoadAddresses();
			IsInitializing = false;
			HasInit = true;
		}

		bool HasInit { get; set; }

		public async Task LoadAddresses(bool fromServer = true)
		{
			// The list is cleared before the fetch, so it is empty while loading and stays empty
			// if the fetch fails.
			Addresses.Clear();
			var addresses = await ServiceUtility.ExecuteAsync(() => addressService.GetUserAddresses(fromServer));

			if (addresses == null)
			{
				HideNoAddressesLabel = false;
				return;
			}

			// An empty result still shows the label; the loop below then adds nothing.
			if (addresses.Count == 0)
			{
				HideNoAddressesLabel = false;
			}

			foreach (var address in addresses)
			{
				var addressVM = new AddressViewModel(addressService, stateProvincesService, countryService);
				// Rows are only prepared, not initialized, so each holds its address as given,
				// without loading countries or refetching.
				addressVM.Prepare(new AddressViewModelInput { Address = address, AddressesViewModel = this });
				Addresses.Add(addressVM);
			}
		}

		async Task Back()
		{
			await navigationService.Close(this);
		}

		async Task AddNewAddress()
		{
			var addressVM = new AddressViewModel(addressService, stateProvincesService, countryService);
			// AddressViewModel.Prepare treats an Id of 0 as add mode.
			addressVM.Prepare(new AddressViewModelInput { Address = new Address(), AddressesViewModel = this });
			await navigationService.Navigate(addressVM);
		}

		public async Task SelectedClose()
		{
			// Closes the list and returns SelectedAddress as the navigation result.
			await navigationService.Close(this, SelectedAddress);
		}

		public override void Prepare(bool parameter)
		{
			IsSelector = parameter;
			base.Prepare(parameter);
		}

		public bool IsSelector { get; set; }

		private bool isInitializing;
		public bool IsInitializing
		{
			get
			{
				return isInitializing;
			}
			set
			{
				SetProperty(ref isInitializing, value);
			}
		}

		private bool hideNoAddressesLabel;
		public bool HideNoAddressesLabel
		{
			get { return hideNoAddressesLabel; }
			set
			{
				SetProperty(ref hideNoAddressesLabel, value);
			}
		}

		public string NoAddressesLabelText
		{
			get
			{
				return "No Addresses Found";
			}
		}
	}
}
