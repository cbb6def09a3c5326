/*
 * Wraps one FeedItem for display and for opening its detail screen. Prepare stores the item and
 * derives HasDate, LinkId and ImageUrl from it; Date, Description and Name read through that
 * stored item, so touching them before Prepare throws a NullReferenceException. The detail command
 * switches on ItemType to build the target screen's parameter from the item's Link, Name and
 * ImageUrl, then tracks the tap. Type and isSingleEventType depend only on whether an owning
 * FeedTypeViewModel was passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;

namespace ObneRia.Core.ViewModels
{
    /// <summary>
    /// One feed entry; built with no FeedTypeViewModel it stands alone and reports
    /// MainFeedType.SingleEvent.
    /// </summary>
    public class FeedItemViewModel : MvxViewModelExtended<FeedItem>, IFeedTypeViewModel
    {
        /// <summary>
        /// Assigned only in Prepare; every read-through property and the detail command use this
        /// field.
        /// </summary>
        FeedItem feedItem;
        private readonly FeedTypeViewModel feedTypeViewModel;

        bool isInitializing;
        public bool IsInitializing
        {
            get => isInitializing;
            set => SetProperty(ref isInitializing, value);
        }

        /// <summary>
        /// Stays 0 when neither ImageUrl nor Link parses as an int; for example ImageUrl "17" gives
        /// LinkId 17 and leaves ImageUrl null.
        /// </summary>
        int linkId;
        public int LinkId
        {
            get => linkId;
            set => SetProperty(ref linkId, value);
        }

        /// <summary>
        /// Tracking reports this property rather than feedItem.ImageUrl, so it is null when the
        /// item's image value is numeric or empty.
        /// </summary>
        string imageUrl;
        public string ImageUrl
        {
            get => imageUrl;
            set => SetProperty(ref imageUrl, value);
        }

        public DateTime Date
        {
            get => feedItem.Date;
        }

        public string Description
        {
            get => feedItem.Description;
        }

        /// <summary>
        /// Set by Prepare and publicly writable, so a later assignment can override the derived
        /// value.
        /// </summary>
        public bool HasDate { get; set; }

        public IMvxAsyncCommand ShowFeedItemDetailCommand { get; }
        public IMvxAsyncCommand ShowBlogItemCommand { get; }

        /// <summary>
        /// Only the detail command is created here; the owner is read only by Type and
        /// isSingleEventType.
        /// </summary>
        public FeedItemViewModel(FeedTypeViewModel feedTypeViewModel = null)
        {
            this.feedTypeViewModel = feedTypeViewModel;

            ShowFeedItemDetailCommand = new MvxAsyncCommand(ShowFeedItemDetail);
        }

        public override void Prepare(FeedItem parameter)
        {
            feedItem = parameter;
            // A default DateTime means the item carries no date.
            HasDate = feedItem.Date != default(DateTime);
            // A numeric ImageUrl is read as an id into LinkId instead of an image address; with no
            // ImageUrl, a numeric Link is used as the id.
            if (!string.IsNullOrEmpty(feedItem.ImageUrl))
            {
                // Worked cases: ImageUrl "abc" sets ImageUrl to "abc" and leaves LinkId at 0; an
                // empty ImageUrl with Link "305" sets LinkId to 305.
                if (int.TryParse(feedItem.ImageUrl, out int value))
                    LinkId = value;
                else
                    ImageUrl = feedItem.ImageUrl;
            }
            else if (int.TryParse(feedItem.Link, out int value))
                LinkId = value;

            base.Prepare(parameter);
        }

        async Task ShowFeedItemDetail()
        {

            // ItemType must be set by the creator after Prepare; a value not listed here throws.
            switch (ItemType)
            {
                case FeedItemType.Blog:
                    // Blog items hand the raw Link string to the blog screen unchanged.
                    await navigationService.Navigate<BlogViewModel, string>(feedItem.Link);
                    break;
                case FeedItemType.Event:
                    // Event items build the Event from the whole FeedItem, with Link as it stands.
                    await navigationService.Navigate<EventDetailViewModel, Event>(new Event(feedItem));
                    break;
                case FeedItemType.Promo:
                    try
                    {
                        // Promo links have the form "kind|id", e.g. "venue|42" opens the venue
                        // with id 42; other kinds do nothing.
                        if (!string.IsNullOrEmpty(feedItem.Link) && feedItem.Link.Contains("|"))
                        {
                            // Split cuts at every '|', so "venue|42|x" gives three parts and only
                            // the first two are read; "venue|" gives an empty id.
                            string[] promoLink = feedItem.Link.Split('|');
                            if (promoLink[0] == "event")
                            {
                                // Link on the shared FeedItem holds the bare id only while the Event
                                // is built, then gets its original value back.
                                feedItem.Link = promoLink[1];
                                var promoEvent = new Event(feedItem);
                                feedItem.Link = string.Join("|", promoLink);
                                await navigationService.Navigate<EventDetailViewModel, Event>(promoEvent);
                            }
                            else if (promoLink[0] == "performer")
                            {
                                feedItem.Link = promoLink[1];
                                var suggestion = new PerformerSuggest();
                                // A non-numeric or empty id makes Convert.ToInt32 throw
                                // FormatException; the empty catch below swallows it and any
                                // navigation error, so nothing opens but the tap is still tracked.
                                suggestion.id = Convert.ToInt32(feedItem.Link);
                                feedItem.Link = string.Join("|", promoLink);
                                // Name and ImageUrl come from the feed item itself, not from
                                // anything looked up by the parsed id.
                                suggestion.name = feedItem.Name;
                                suggestion.ImageUrl = feedItem.ImageUrl;
                                await navigationService.Navigate<SearchViewModel, ISuggestionWithImage>(suggestion);
                            }
                            else if (promoLink[0] == "venue")
                            {
                                feedItem.Link = promoLink[1];
                                var suggestion = new VenueSuggest();
                                suggestion.id = Convert.ToInt32(feedItem.Link);
                                feedItem.Link = string.Join("|", promoLink);
                                suggestion.name = feedItem.Name;
                                suggestion.ImageUrl = feedItem.ImageUrl;
                                await navigationService.Navigate<SearchViewModel, ISuggestionWithImage>(suggestion);
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                    break;
                case FeedItemType.Performer:
                    // Performer and Venue items expect Link to hold only a numeric id, such as
                    // "42", with no "kind|" prefix.
                    var performer = new PerformerSuggest();
                    // Convert.ToInt32 throws on a non-numeric Link; unlike the promo case this is
                    // not caught.
                    performer.id = Convert.ToInt32(feedItem.Link);
                    performer.name = feedItem.Name;
                    performer.ImageUrl = feedItem.ImageUrl;
                    await navigationService.Navigate<SearchViewModel, ISuggestionWithImage>(performer);
                    break;
                case FeedItemType.Venue:
                    var venue = new VenueSuggest();
                    // As with performers, a non-numeric Link throws here and escapes the command.
                    venue.id = Convert.ToInt32(feedItem.Link);
                    venue.name = feedItem.Name;
                    venue.ImageUrl = feedItem.ImageUrl;
                    await navigationService.Navigate<SearchViewModel, ISuggestionWithImage>(venue);
                    break;
                default:
                    // Any ItemType not matched above ends the command here, so no tracking event
                    // is sent.
                    throw new ArgumentException("Type can not be null");
            }

            // Sent only after navigation returns without throwing.
            TrackEvent("ShowFeedItemDetail", new Dictionary<string, string> {
                { "Type", ItemType.ToString() },
                { "Name", Name },
                { "Description", Description },
                { "ImageUrl", ImageUrl },
            });
        }

        /// <summary>
        /// True only for items built without an owning FeedTypeViewModel.
        /// </summary>
        public bool isSingleEventType { get => (feedTypeViewModel == null); }

        public MainFeedType Type
        {
            // Items created by FeedTypeViewModel report its Type, which is always EventWithImage.
            get => feedTypeViewModel != null ? feedTypeViewModel.Type : MainFeedType.SingleEvent;
        }

        /// <summary>
        /// Prepare does not set this; FeedTypeViewModel assigns it from the response's Type string,
        /// and when that fails to parse the enum's default value decides the switch.
        /// </summary>
        public FeedItemType ItemType { get; set; }

        public string Name
        {
            get => feedItem.Name;
        }
    }
}
