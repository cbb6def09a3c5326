/*
 * Represents one quantity choice in the quantity popup and applies it when tapped. Each instance
 * is tied to two owners. From the owning PopupQuantityListFilterViewModel, it clears the items and
 * dismisses the popup. On the EventDetailViewModel, it updates the quantity list and filter
 * option, so both quantity selectors agree.
 */
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json;
using ObneRia.Core.Models;
using PCLStorage;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class PopupQuantityFilterViewModel : MvxViewModelExtended<QuantityFilter>
    {
		public QuantityFilter quantityFilter;
        readonly EventDetailViewModel eventDetailViewModel;
        private readonly PopupQuantityListFilterViewModel popupQuantityListFilterViewModel;
        public IMvxCommand SelectQuantityCommand { get; }
        public PopupQuantityFilterViewModel(EventDetailViewModel eventDetailViewModel, PopupQuantityListFilterViewModel popupQuantityListFilterViewModel)
        {
            this.eventDetailViewModel = eventDetailViewModel;
            this.popupQuantityListFilterViewModel = popupQuantityListFilterViewModel;
            SelectQuantityCommand = new MvxCommand(SelectQuantity);
        }

		public override void Prepare(QuantityFilter parameter)
		{
			quantityFilter = parameter;
		}

        /// <summary>
        /// Clears every popup item before selecting itself, so only one stays selected. The
        /// detail's QuantityFilters items are matched by Value, so choosing 2 here also selects the
        /// detail's 2 item. That mirroring and the filter update are skipped when the detail has no
        /// filter option or quantity list. PopUpSelectedQuantityFilter is still set and the popup
        /// is still dismissed.
        /// </summary>
        private void SelectQuantity()
        {
            TrackEvent("SelectPopUpQuantity", new Dictionary<string, string> { { "Value", quantityFilter.DisplayValue } });
            foreach (var popupQuantity in popupQuantityListFilterViewModel.PopupQuantityFilters)
            {
                popupQuantity.IsSelected = false;
            }
            this.IsSelected = true;
            eventDetailViewModel.PopUpSelectedQuantityFilter = quantityFilter;
            if (eventDetailViewModel.CurrentFilterOption != null && eventDetailViewModel.QuantityFilters != null)
            {
                foreach (var item in eventDetailViewModel.QuantityFilters)
                {
                    if (quantityFilter.Value == item.quantityFilter.Value)
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                FilterOption opt = eventDetailViewModel.CurrentFilterOption;
                opt.QuantityFilter = quantityFilter;
                eventDetailViewModel.CurrentFilterOption = opt;
            }
            popupQuantityListFilterViewModel.IsDismiss = true;
        }

		public string Value
		{
			get
			{
				return quantityFilter.DisplayValue;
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
