/*
 * Turns a performer result set into bindable child view models: Prepare walks the results, builds
 * one PerformerSuggestionViewModel per result with the shared image service, prepares it and
 * appends it to Performers before calling the base Prepare. Type is preset to Performers so a
 * parent holding mixed ISuggestionViewModel rows can tell this group apart.
 */
using MvvmCross.Platform;
using System.Collections.Generic;
using System.Linq;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Core.ViewModels;

namespace ObneRia.Core.ViewModels
{
    public class PerformersSuggestionViewModel : MvxViewModelExtended<SuggestionResults<PerformerSuggest>>, ISuggestionViewModel
    {
        private readonly IEventImageService eventImageService;

        public SuggestionViewModelType Type { get; set; } = SuggestionViewModelType.Performers;
        public MvxObservableCollection<PerformerSuggestionViewModel> Performers { get; } // Item converted to MvxObservableCollection from List<PerformerSuggestionViewModel> 
        public PerformersSuggestionViewModel(IEventImageService eventImageService)
        {
            this.eventImageService = eventImageService;
            Performers = new MvxObservableCollection<PerformerSuggestionViewModel>();
        }

        public override void Prepare(SuggestionResults<PerformerSuggest> parameter)
        {
            // Rows are appended in result order, and Performers is not cleared here, so a second
            // call adds its rows after the first batch.
            foreach (PerformerSuggest performerSuggest in parameter.Results)
            {
                var performerSuggestionViewModel = new PerformerSuggestionViewModel(eventImageService);
                performerSuggestionViewModel.Prepare(performerSuggest);
                Performers.Add(performerSuggestionViewModel);
            }
            base.Prepare(parameter);
        }
    }
}
