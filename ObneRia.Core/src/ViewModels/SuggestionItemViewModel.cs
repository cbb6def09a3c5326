/*
 * Turns a SuggestionItem into a tappable suggestion row: Prepare picks the row's image source, and
 * Touch records a tracking event and opens SearchViewModel with the item's underlying suggestion.
 */
namespace ObneRia.Core.ViewModels
{
    using MvvmCross.Core.ViewModels;
    using System;
    using System.Threading.Tasks;
    using ObneRia.Core.Models;
    using ObneRia.Core.Services;

    /// <summary>
    /// Plain data handed to SuggestionItemViewModel.Prepare; Item is the suggestion passed on to
    /// the search screen, and the other fields feed the row and its tracking name.
    /// </summary>
    public class SuggestionItem
    {
        public string ImageUrl { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string Link { get; set; }
        public SuggestionViewModelType Type { get; set; }
        public ISuggestionWithImage Item { get; set; }
    }

    public class SuggestionItemViewModel : MvxViewModelExtended<SuggestionItem>
    {
        private SuggestionItem suggestionItem;
        private readonly IEventImageService eventImageService;

        public IMvxAsyncCommand TouchCommand { get; }

        public SuggestionViewModelType ItemType => this.suggestionItem.Type;

        public string Name => this.suggestionItem.Name;

        public string Description => this.suggestionItem.Description;

        public bool HasDate { get; set; }

        private int linkId;
        public int LinkId
        {
            get { return linkId; }
            set { SetProperty(ref linkId, value); }
        }

        private string imageUrl;
        public string ImageUrl
        {
            get { return imageUrl; }
            set { SetProperty(ref imageUrl, value); }
        }

        public SuggestionItemViewModel(IEventImageService eventImageService)
        {
            this.eventImageService = eventImageService;
            this.TouchCommand = new MvxAsyncCommand(this.Touch);
        }

        private async Task Touch()
        {
            // The event name is built from the type, so a Type that prints as Venue gives
            // SearchVenueEvents.
            TrackEvent("Search" + this.suggestionItem.Type.ToString() + "Events");
            var suggestionItemCopy = suggestionItem.Item;
            // Item is passed as is, so SearchViewModel.Prepare uses Item's own ImageUrl or id, not
            // this row's.
            await navigationService.Navigate<SearchViewModel, ISuggestionWithImage>(suggestionItemCopy);
        }

        public override void Prepare(SuggestionItem parameter)
        {
            base.Prepare(parameter);

            this.suggestionItem = parameter;

            // A non-empty ImageUrl wins and LinkId is left untouched; otherwise Link is tried as
            // an integer, so "42" gives LinkId 42, while a null or non-numeric Link leaves LinkId
            // unchanged.
            if (!string.IsNullOrEmpty(this.suggestionItem.ImageUrl))
            {
                this.ImageUrl = this.suggestionItem.ImageUrl;
                return;
            }

            int i;
            if (int.TryParse(this.suggestionItem.Link, out i))
            {
                this.LinkId = i;
            }
        }
    }
}
