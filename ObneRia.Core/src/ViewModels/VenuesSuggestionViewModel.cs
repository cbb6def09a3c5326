/*
 * Turns a venue result set into bindable child view models: Prepare builds one
 * VenueSuggestionViewModel per result, prepares it, which starts its image lookup, and appends it
 * to Venues before calling the base Prepare. Type is preset to Venues to identify the group among
 * mixed ISuggestionViewModel rows.
 */
using MvvmCross.Platform;
using System.Collections.Generic;
using System.Linq;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Core.ViewModels;

namespace ObneRia.Core.ViewModels
{
    public class VenuesSuggestionViewModel : MvxViewModelExtended<SuggestionResults<VenueSuggest>>, ISuggestionViewModel
    {
        private readonly IEventImageService eventImageService;

        public SuggestionViewModelType Type { get; set; } = SuggestionViewModelType.Venues;
        public MvxObservableCollection<VenueSuggestionViewModel> Venues { get; } // Item converted to MvxObservableCollection from List<VenueSuggestionViewModel> 
        public VenuesSuggestionViewModel(IEventImageService eventImageService)
        {
            this.eventImageService = eventImageService;
            Venues = new MvxObservableCollection<VenueSuggestionViewModel>();
        }

        public override void Prepare(SuggestionResults<VenueSuggest> parameter)
        {
            // Venues is not cleared here, so calling Prepare again appends another batch after the
            // existing rows.
            foreach (VenueSuggest venueSuggest in parameter.Results)
            {
                var venueSuggestionViewModel = new VenueSuggestionViewModel(eventImageService);
                venueSuggestionViewModel.Prepare(venueSuggest);
                Venues.Add(venueSuggestionViewModel);
            }
            base.Prepare(parameter);
        }
    }
}
