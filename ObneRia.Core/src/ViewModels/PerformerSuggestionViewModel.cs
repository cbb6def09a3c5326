/*
 * Backs one performer row in the suggestions list: it fetches an image for the performer through
 * IEventImageService and, when the row is tapped, opens SearchViewModel with the suggestion.
 * Prepare stores the suggestion and starts an image load without awaiting it, and Initialize
 * awaits a second load, so both loads need performerSuggest set first.
 */
namespace ObneRia.Core.ViewModels
{
    using MvvmCross.Core.ViewModels;
    using ObneRia.Core.Models;
    using ObneRia.Core.Services;
    using System.Threading.Tasks;

    public class PerformerSuggestionViewModel : MvxViewModelExtended<PerformerSuggest>
    {
        private PerformerSuggest performerSuggest;
        private readonly IEventImageService eventImageService;

        public string PerformerName => performerSuggest.name;

        public IMvxAsyncCommand SearchPerformerEventsCommand { get; }

        private string eventImage;
        public string EventImage
        {
            get { return eventImage; }
            set { SetProperty(ref eventImage, value); }
        }

        public PerformerSuggestionViewModel(IEventImageService eventImageService)
        {
            this.eventImageService = eventImageService;
            this.SearchPerformerEventsCommand = new MvxAsyncCommand(this.SearchPerformerEvents);
        }

        public override async Task Initialize()
        {
            await LoadImage();
        }

        private async Task LoadImage()
        {
            var eventImageRequest = new EventImage { Name = performerSuggest.name, PerformerId = performerSuggest.id };
            // The request carries both the performer's name and id; a null reply, or one with an
            // empty Image, leaves EventImage as it was.
            var e = await ServiceUtility.ExecuteAsync(() => eventImageService.GetEventImage(eventImageRequest));

            //If we can't find the image using the prerforemrname, then nothing else to do
            if (e == null)
            { return; }

            //If we find the image
            if (!string.IsNullOrEmpty(e.Image))
            {
                this.EventImage = e.Image;
            }
            //Otherwise do nothing
        }

        private async Task SearchPerformerEvents()
        {
            TrackEvent(nameof(SearchPerformerEvents));
            var suggestionItemCopy = this.performerSuggest;
            // Writing the loaded image onto the suggestion lets SearchViewModel.Prepare show it
            // directly instead of falling back to the id as LinkId.
            suggestionItemCopy.ImageUrl = this.EventImage;
            await navigationService.Navigate<SearchViewModel, ISuggestionWithImage>(suggestionItemCopy);
        }

        public override void Prepare(PerformerSuggest parameter)
        {
            base.Prepare(parameter);
            this.performerSuggest = parameter;

            LoadImage().ConfigureAwait(false);
        }
    }
}
