/*
 * Drives one address form that either creates a new address or edits an existing one, depending on
 * whether the incoming Address has Id 0. Prepare records the mode and the parent list. Initialize
 * then loads countries and, for an existing address, fetches it and copies its fields into the
 * bindable properties through the Address setter. Changing Country reloads the state/province
 * list, which switches state entry between a picker and a free-text field. The text, country and
 * state setters re-run CheckAddressValidation to enable Done, and Done writes the form back into
 * Address and adds or updates it.
 */
using MvvmCross.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
	/// <summary>
	/// Navigation input: the address to show, whose Id picks add or edit mode, and the list the
	/// form reports back to.
	/// </summary>
	public class AddressViewModelInput
	{
		public AddressesViewModel AddressesViewModel { get; set; }
		public Address Address { get; set; }
	}

	public partial class AddressViewModel : MvxViewModelExtended<AddressViewModelInput>
	{
		Address address;
		/// <summary>
		/// Copies each field into the form properties. Their setters call CheckAddressValidation,
		/// which returns early while IsSetupComplete is false, so loading an existing address does
		/// not enable Done. IsSetupComplete is set last, so validation starts only once the form
		/// matches the loaded address.
		/// </summary>
		public Address Address
		{
			get { return address; }
			set
			{
				address = value;
				AddresseeName = address.AddresseeName;
				AddressLineOne = address.Address1;
				AddressLineTwo = address.Address2;
				City = address.City;
				StateProvince = address.StateProvince;
				StateProvinceText = address.StateProvinceText;
				Country = address.Country;
				PostalCode = address.PostalCode;
				// Countries is null when LoadCountries got no list; otherwise the picker index is
				// aligned with the loaded country, which assigns Country again from the list
				// entry.
				if (Countries != null)
				{
					SelectedCountryIndex = Countries.FindIndex((country) => country.Id == Country.Id);
				}
				IsSetupComplete = true;
			}
		}

		bool IsAddNew { get; set; }
		bool IsSetupComplete { get; set; }

		readonly IAddressService addressService;
		readonly IStateProvincesService stateProvincesService;
		readonly ICountryService countryService;

		/// <summary>
		/// Parent list; EditAddress reads its IsSelector flag and hands the chosen address back to
		/// it.
		/// </summary>
		public AddressesViewModel addressesViewModel { get; private set; }

		public IMvxAsyncCommand DoneCommand { get; }
		public IMvxAsyncCommand EditAddressCommand { get; }
		public IMvxAsyncCommand DeleteCommand { get; }
		public IMvxAsyncCommand BackCommand { get; }
		public AddressViewModel(
			IAddressService addressService,
			IStateProvincesService stateProvincesService,
			ICountryService countryService)
		{
			this.addressService = addressService;
			this.BackCommand = new MvxAsyncCommand(Back);

			this.stateProvincesService = stateProvincesService;
			this.countryService = countryService;

			this.DoneCommand = new MvxAsyncCommand(Done);
			this.EditAddressCommand = new MvxAsyncCommand(EditAddress);
			DeleteCommand = new MvxAsyncCommand(Delete);
		}

		public async override Task Initialize()
		{
			// Countries must exist before LoadAddress runs the Address setter, which looks up the
			// country's picker index.
			await LoadCountries();

			if (!IsAddNew)
			{
				await LoadAddress();
			}
		}

		public override void Prepare(AddressViewModelInput parameter)
		{
			this.addressesViewModel = parameter.AddressesViewModel;
			IsAddNew = parameter.Address.Id == 0;
			// Sets the backing field, not the Address property, so the form is not filled here;
			// for an existing address LoadAddress fills it after a fresh fetch.
			address = parameter.Address;
			// A new form validates from the start; an existing one waits until the Address setter
			// finishes.
			IsSetupComplete = IsAddNew;
			base.Prepare(parameter);
		}

		async Task Back()
		{
			await navigationService.Close(this);
		}

		async Task LoadAddress()
		{
			Address = await addressService.GetAddress(address.Id);
		}

		async Task LoadStateProvinces()
		{
			// Fetches states for the current Country; a null result leaves the previous list and
			// mode unchanged.
			var stateProvinces = await ServiceUtility.ExecuteAsync(() => stateProvincesService.GetStateProvinces(Country));

			if (stateProvinces == null)
			{
				return;
			}

			StateProvinces = stateProvinces;
			// A non-empty list means the state is picked from the list; an empty one means it is
			// typed into StateProvinceText.
			if (StateProvinces.Count > 0)
			{
				IsStateSelectedUsingField = false;

				if (StateProvince != null)
				{
					// The current state is kept only if it belongs to the newly selected country;
					// otherwise the selection and typed text are cleared so another country's
					// state is not carried over.
					if (StateProvince.Country.Id == Country.Id)
					{
						SelectedStateProvinceIndex = StateProvinces.FindIndex((stateprovince) => stateprovince.Id == StateProvince.Id);
					}
					else
					{
						SelectedStateProvinceIndex = -1;
						StateProvinceText = null;
						StateProvince = null;
					}
				}
			}
			else
			{
				IsStateSelectedUsingField = true;
				SelectedStateProvinceIndex = -1;
			}
		}

		async Task LoadCountries()
		{
			var countries = await ServiceUtility.ExecuteAsync(() => countryService.GetCountries());

			if (countries == null)
			{
				return;
			}

			Countries = countries;

			if (IsAddNew)
			{
				// New addresses preselect the country with ISO code "US"; setting the index
				// assigns Country, which loads its states.
				SelectedCountryIndex = Countries.FindIndex((c) => c.CountryISOCode == "US");
			}
		}

		void CheckAddressValidation()
		{
			if (!IsSetupComplete)
			{
				return;
			}

			if (IsAddNew)
			{
				// Address line two and the typed state text are optional. The setters store empty
				// strings as null, so these checks also catch cleared fields.
				if (string.IsNullOrEmpty(AddresseeName) ||
				  string.IsNullOrEmpty(AddressLineOne) ||
				  string.IsNullOrEmpty(City) ||
				  string.IsNullOrEmpty(PostalCode) ||
				  StateProvince == null ||
				  Country == null)
				{
					IsDoneEnabled = false;
				}
				else
				{
					IsDoneEnabled = true;
				}
			}
			else
			{
				// An existing address enables Done only while some field differs from the loaded
				// Address, with states and countries compared by Id. Example: changing City from
				// "A" to "B" enables Done, and changing it back to "A" disables it again.
				if (addresseeName != Address.AddresseeName ||
				  addressLineOne != Address.Address1 ||
				  addressLineTwo != Address.Address2 ||
				  city != Address.City ||
				  postalCode != Address.PostalCode ||
				  stateProvinceText != Address.StateProvinceText ||
				  stateProvince?.Id != Address.StateProvince?.Id ||
				  country?.Id != Address.Country?.Id)
				{
					IsDoneEnabled = true;
				}
				else
				{
					IsDoneEnabled = false;
				}
			}
		}

		async Task EditAddress()
		{
			// In selector mode, tapping an address returns it to whoever opened the list instead
			// of opening the editor.
			if (addressesViewModel.IsSelector)
			{
				addressesViewModel.SelectedAddress = address;
				await addressesViewModel.SelectedClose();
			}
			else
			{
				// Passes this same instance and a new input carrying the address and parent list
				// to the navigation service.
				await navigationService.Navigate(this, new AddressViewModelInput { Address = address, AddressesViewModel = addressesViewModel });
			}

		}

		public async Task Done()
		{
			// The form values are written into Address before the call, so on failure the
			// in-memory Address already holds the edits.
			Address.AddresseeName = AddresseeName;
			Address.StateProvinceText = StateProvinceText;
			Address.Address1 = AddressLineOne;
			Address.Address2 = AddressLineTwo;
			Address.City = City;
			Address.StateProvince = StateProvince;
			Address.Country = Country;
			Address.PostalCode = PostalCode;
			// Saved addresses are always sent as active.
			Address.IsActive = true;

			if (IsAddNew)
			{
				var addedAddress = await ServiceUtility.ExecuteAsync(true, () => addressService.AddUserAddress(Address));

				// A null result means the call failed; the form stays open with the edits kept.
				if (addedAddress == null)
				{
					return;
				}

				await navigationService.Close(this);
			}
			else
			{
				var updatedAddress = await ServiceUtility.ExecuteAsync(true, () => addressService.UpdateUserAddress(Address));

				if (updatedAddress == null)
				{
					return;
				}

				await navigationService.Close(this);
			}
		}

		public string Title
		{
			get
			{
				if (IsAddNew)
				{
					return "Add Address";
				}
				else
				{
					return "Edit Address";
				}
			}
		}

		string addressBasicInfo;
		public string AddressBasicInfo
		{
			get
			{
				// Built from the address object, not the form fields, so it shows the loaded
				// values until Done copies the edits into it.
				return this.address.ToString();
			}
			set
			{
				addressBasicInfo = string.IsNullOrEmpty(value) ? null : value;
				RaisePropertyChanged(() => AddressBasicInfo);
			}
		}

		string addresseeName;
		public string AddresseeName
		{
			get
			{
				return addresseeName;
			}

			set
			{
				// Empty input is stored as null, so it compares equal to a missing value on the
				// loaded Address in CheckAddressValidation.
				addresseeName = string.IsNullOrEmpty(value) ? null : value;
				RaisePropertyChanged(() => AddresseeName);
				CheckAddressValidation();
			}
		}

		string addressLineOne;
		public string AddressLineOne
		{
			get
			{
				return addressLineOne;
			}

			set
			{
				addressLineOne = string.IsNullOrEmpty(value) ? null : value;
				RaisePropertyChanged(() => AddressLineOne);
				CheckAddressValidation();
			}
		}

		string addressLineTwo;
		public string AddressLineTwo
		{
			get
			{
				return addressLineTwo;
			}

			set
			{
				addressLineTwo = string.IsNullOrEmpty(value) ? null : value;
				RaisePropertyChanged(() => AddressLineTwo);
				CheckAddressValidation();
			}
		}

		string city;
		public string City
		{
			get
			{
				return city;
			}

			set
			{
				city = string.IsNullOrEmpty(value) ? null : value;
				RaisePropertyChanged(() => City);
				CheckAddressValidation();
			}
		}

		Country country;
		public Country Country
		{
			get { return country; }
			set
			{
				country = value;
				RaisePropertyChanged(() => Country);
				CheckAddressValidation();
				// The reload is started but not awaited, so the setter returns before
				// StateProvinces is replaced.
				LoadStateProvinces().ConfigureAwait(true);
			}
		}

		List<Country> countries;
		public List<Country> Countries
		{
			get
			{
				return countries;
			}
			set
			{
				countries = value;
				RaisePropertyChanged(() => Countries);
			}
		}

		int selectedCountryIndex;
		public int SelectedCountryIndex
		{
			get
			{
				return selectedCountryIndex;
			}
			set
			{
				selectedCountryIndex = value;
				RaisePropertyChanged(() => SelectedCountryIndex);
				Country = Countries[selectedCountryIndex];
			}
		}

		string stateProvinceText;
		public string StateProvinceText
		{
			get
			{
				return stateProvinceText;
			}

			set
			{
				stateProvinceText = value;
				RaisePropertyChanged(() => StateProvinceText);
				CheckAddressValidation();
			}
		}

		StateProvince stateProvince;
		public StateProvince StateProvince
		{
			get { return stateProvince; }
			set
			{
				stateProvince = value;
				RaisePropertyChanged(() => StateProvince);
				CheckAddressValidation();
			}
		}

		List<StateProvince> stateProvinces;
		public List<StateProvince> StateProvinces
		{
			get
			{
				return stateProvinces;
			}
			set
			{
				stateProvinces = value;
				RaisePropertyChanged(() => StateProvinces);
			}
		}

		int selectedStateProvinceIndex;
		public int SelectedStateProvinceIndex
		{
			get
			{
				return selectedStateProvinceIndex;
			}
			set
			{
				Console.WriteLine("selectedStateProvinceIndex: " + value.ToString());
				// -1 means no selection: the picker position becomes 0, but StateProvince keeps
				// its current value, which may be null.
				if (value == -1)
				{
					selectedStateProvinceIndex = 0;
					RaisePropertyChanged(() => SelectedStateProvinceIndex);
				}
				else
				{
					selectedStateProvinceIndex = value;
					RaisePropertyChanged(() => SelectedStateProvinceIndex);
					// Any other index selects that entry as StateProvince and re-runs validation.
					StateProvince = StateProvinces[selectedStateProvinceIndex];
				}
			}
		}

		string postalCode;
		public string PostalCode
		{
			get
			{
				return postalCode;
			}

			set
			{
				postalCode = string.IsNullOrEmpty(value) ? null : value;
				RaisePropertyChanged(() => PostalCode);
				CheckAddressValidation();
			}
		}

		bool isStateSelectedUsingField;
		public bool IsStateSelectedUsingField
		{
			get
			{
				return isStateSelectedUsingField;
			}
			set
			{
				isStateSelectedUsingField = value;
				RaisePropertyChanged(() => IsStateSelectedUsingField);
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
	}
}
