/*
 * Backs one venue suggestion row: Prepare stores the VenueSuggest and starts an image lookup by
 * venue name and id, and the image found is exposed through EventImage for binding. The search
 * command copies that image into the suggestion's ImageUrl and navigates to SearchViewModel with
 * it. Prepare must run first, since LoadImage, SearchVenueEvents and VenueName all read the stored
 * suggestion.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using System.Threading.Tasks;

namespace ObneRia.Core.ViewModels
{
    public class VenueSuggestionViewModel : MvxViewModelExtended<VenueSuggest>
    {
        private VenueSuggest venueSuggest;
        private readonly IEventImageService eventImageService;
        private string eventImage;

        public IMvxAsyncCommand SearchVenueEventsCommand { get; }
        public VenueSuggestionViewModel(IEventImageService eventImageService)
        {
            this.eventImageService = eventImageService;
            SearchVenueEventsCommand =   new MvxAsyncCommand(SearchVenueEvents);
        }

        public override async Task Initialize() { await LoadImage(); }

        private async Task LoadImage()
        {
            EventImage eventImageRequest = new EventImage
            {
                Name = venueSuggest.name,
                VenueId = venueSuggest.id

            };
            EventImage eventImageResponse = await ServiceUtility.ExecuteAsync(() => eventImageService.GetEventImage(eventImageRequest));
            // A null response or an empty Image leaves EventImage unchanged, so the row keeps
            // whatever image it already had.
            if (eventImageResponse == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(eventImageResponse.Image))
            {
                this.EventImage = eventImageResponse.Image;
            }
        }

        private async Task SearchVenueEvents()
        {
            TrackEvent(nameof(this.SearchVenueEvents));
            VenueSuggest venueSuggestWithImageUrl = venueSuggest;
            venueSuggestWithImageUrl.ImageUrl = this.EventImage;
            await navigationService.Navigate<SearchViewModel, ISuggestionWithImage>(venueSuggestWithImageUrl);
        }

        public override void Prepare(VenueSuggest parameter)
        {
            base.Prepare(parameter);
            venueSuggest = parameter;
            // The lookup is started but not awaited, so Prepare returns before the image arrives
            // and EventImage raises its change later.
            LoadImage().ConfigureAwait(false);
        }

        public string EventImage
        {
            get { return eventImage; }
            set
            {
                eventImage = value;
                RaisePropertyChanged(() => EventImage);
            }
        }
        public string VenueName { get { return venueSuggest.name;} }
    }
}
