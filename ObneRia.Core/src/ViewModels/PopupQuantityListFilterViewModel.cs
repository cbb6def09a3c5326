/*
 * Builds the quantity popup's choices from a fixed JSON list and holds the popup's dismiss state.
 * Each choice becomes a PopupQuantityFilterViewModel that refers back to this list. A choice uses
 * that reference to clear the other choices and to set IsDismiss after a pick.
 */
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using Newtonsoft.Json;
using ObneRia.Core.Models;
using PCLStorage;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class PopupQuantityListFilterViewModel : MvxViewModelExtended
    {
        readonly EventDetailViewModel eventDetailViewModel;
		public MvxObservableCollection<PopupQuantityFilterViewModel> PopupQuantityFilters { get; }
        public IMvxCommand CustomCloseCommand { get; }
        public IMvxCommand CustomCloseSkip { get; }
        public PopupQuantityListFilterViewModel(EventDetailViewModel eventDetailViewModel)
		{
			this.eventDetailViewModel = eventDetailViewModel;
			// The collection must exist before LoadPopupQuantityFilterOptions runs, because that
			// method reads its Count.
			this.PopupQuantityFilters = new MvxObservableCollection<PopupQuantityFilterViewModel>();
            LoadPopupQuantityFilterOptions();
            CustomCloseCommand = new MvxCommand(CustomClose);
			CustomCloseSkip = new MvxCommand(CustomSkip);
		} 

        private bool isDismiss;

        private void CustomClose()
        {
            IsDismiss = true;
        }

		private void CustomSkip()
		{
			IsDismiss = true;
		}

        public bool IsDismiss
        {
            get
            {
                return isDismiss;
            }
            set
            {
                isDismiss = value;
                RaisePropertyChanged(() => IsDismiss);             
            }
        }

        /// <summary>
        /// On the first call, the five parsed entries (Any, 1, 2, 3, 4+) become items. On a later
        /// call, the JSON is parsed again but the list is not rebuilt; only the selection is reset
        /// to the first item, so five items give true, false, false, false, false.
        /// </summary>
        public void LoadPopupQuantityFilterOptions()
		{
            var quantityFiltersJson = "[{\"value\":null,\"maxQtySelected\":false,\"exact\":true,\"displayValue\":\"Any\"},{\"value\":1,\"isAvailable\":true,\"exact\":true,\"displayValue\":\"1\"},{\"value\":2,\"isAvailable\":true,\"exact\":true,\"displayValue\":\"2\"},{\"value\":3,\"isAvailable\":true,\"exact\":true,\"displayValue\":\"3\"},{\"value\":4,\"isAvailable\":true,\"exact\":false,\"maxQtySelected\":true,\"displayValue\":\"4+\"}]";
            
            List<QuantityFilter> quantityFilters = JsonConvert.DeserializeObject<List<QuantityFilter>>(quantityFiltersJson, new JsonSerializerSettings()
			{
				MissingMemberHandling = MissingMemberHandling.Ignore,
				NullValueHandling = NullValueHandling.Ignore
			});
			
			if (PopupQuantityFilters.Count > 0)
			{
				for (var i = 0; i < PopupQuantityFilters.Count; i++)
				{
					PopupQuantityFilters[i].IsSelected = i == 0;
				}
				
				return;
			}
            
			foreach (var quantityFilter in quantityFilters)
			{
                PopupQuantityFilterViewModel vm = new PopupQuantityFilterViewModel(eventDetailViewModel, this);
				vm.Prepare(quantityFilter);
				// The Any entry has a null value, which NullValueHandling.Ignore skips, leaving
				// Value at its default. Entries whose Value equals 0 start selected.
				if (quantityFilter.Value == 0)
				{
					vm.IsSelected = true;
				}
				PopupQuantityFilters.Add(vm);
			}
        }
    }
}
