/*
 * Wraps one Location as a row of the location picker and shows its ToString text. Selecting the
 * row writes the location into the owning LocationSelectorViewModel, then asks that view model to
 * close with that value.
 */
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;
using System;

namespace ObneRia.Core.ViewModels
{
    public class LocationViewModel : MvxViewModelExtended<Location>
    {
        Location location;
        readonly LocationSelectorViewModel locationSelectorViewModel;

        public LocationViewModel(LocationSelectorViewModel locationSelectorViewModel)
        {
            this.locationSelectorViewModel = locationSelectorViewModel;
            SelectLocationCommand = new MvxAsyncCommand(SelectLocation);
        }

        public override void Prepare(Location parameter)
        {
            this.location = parameter;
            base.Prepare(parameter);
        }

        public IMvxAsyncCommand SelectLocationCommand { get; private set; }

        public string LocationText
        {
			get
			{
                return this.location.ToString();
			}
        }

        #region methods
        /// <summary>
        /// SelectedLocation must be set before Selected runs, because Selected closes with that
        /// stored value. Prepare must have supplied the location before this runs or LocationText
        /// is read.
        /// </summary>
        async Task SelectLocation()
        {
            locationSelectorViewModel.SelectedLocation = location;
            await locationSelectorViewModel.Selected();
        }
        #endregion
    }
}
