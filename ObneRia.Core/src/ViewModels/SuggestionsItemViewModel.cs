/*
 * Wraps a list of SuggestionItem entries as one suggestion group: Prepare keeps the list, builds a
 * SuggestionItemViewModel for each entry and adds it to SuggestionItems. Unlike the performer and
 * venue groups, Type has no default, so whoever creates it must set it, as SuggestionsViewModel
 * does with Performers or Venues.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using System.Collections.Generic;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class SuggestionsItemViewModel : MvxViewModelExtended<List<SuggestionItem>>,ISuggestionViewModel
    {
        private readonly IEventImageService eventImageService;
         public SuggestionViewModelType Type { get; set; }

        public SuggestionsItemViewModel(IEventImageService eventImageService)
        {
            this.eventImageService = eventImageService;
            SuggestionItems = new MvxObservableCollection<SuggestionItemViewModel>();
        }

        public override void Prepare(List<SuggestionItem> parameter)
        {
            Items = parameter;
            // SuggestionItems follows the order of the input list, and an empty list leaves it
            // empty.
            foreach (SuggestionItem item in parameter)
            {
                var suggestionItemViewModel = new SuggestionItemViewModel(eventImageService);
                suggestionItemViewModel.Prepare(item);
                SuggestionItems.Add(suggestionItemViewModel);
            }
            base.Prepare(parameter);
        }
        public MvxObservableCollection<SuggestionItemViewModel> SuggestionItems { get; } // Item converted to MvxObservableCollection from List<SuggesttionItem> 
        private List<SuggestionItem> Items { get; set; }
    }
}
