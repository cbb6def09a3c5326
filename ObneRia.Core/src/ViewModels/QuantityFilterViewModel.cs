/*
 * Represents one quantity choice shown on the event detail screen and applies it to the detail's
 * filter when tapped. It keeps a single selected item across the detail's QuantityFilters.
 */
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json;
using ObneRia.Core.Models;
using PCLStorage;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class QuantityFilterViewModel : MvxViewModelExtended<QuantityFilter>
    {
        public QuantityFilter quantityFilter;
        readonly EventDetailViewModel eventDetailViewModel;
        public IMvxCommand SelectQuantityCommand { get; }
        public QuantityFilterViewModel(EventDetailViewModel eventDetailViewModel)
        {
            this.eventDetailViewModel = eventDetailViewModel;
            SelectQuantityCommand = new MvxCommand(SelectQuantity);
        }

        public override void Prepare(QuantityFilter parameter)
        {
            quantityFilter = parameter;
            base.Prepare(parameter);
        }

        /// <summary>
        /// Unlike the popup version, this method requires the detail's CurrentFilterOption to be
        /// non-null, and it does not update the popup's list.
        /// </summary>
        private void SelectQuantity()
        {
            TrackEvent("SelectQuantity", new Dictionary<string, string> { { "Value", quantityFilter.DisplayValue } });
            foreach (var quentityFilter in eventDetailViewModel.QuantityFilters)
            {
                quentityFilter.IsSelected = false;
            }
            this.IsSelected = true;
            FilterOption opt = eventDetailViewModel.CurrentFilterOption;
            opt.QuantityFilter = quantityFilter;
            eventDetailViewModel.CurrentFilterOption = opt;
        }

		public string Value
		{
			get
			{
                // Pads the display value with six spaces on each side, so 2 appears with six
                // spaces before and after it.
                return $"      {quantityFilter.DisplayValue}      ";
			}
		}

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }
    }
}
