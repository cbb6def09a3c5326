/*
 * Contracts for suggestion items with an id and name, plus a variant that adds an image URL, and
 * two enums that sort main-feed sections and single feed items by kind.
 */
namespace ObneRia.Core.Models
{
    public interface ISuggestion
    {
        int id { get; set; }
        string name { get; set; }

    }

    public interface ISuggestionWithImage : ISuggestion
    {
        string ImageUrl { get; set; }

    }

    public enum MainFeedType
    {
        Blog,
        Promotion,
        Event,
        EventWithImage,
        Performer,
        Venue,
        PopularNearBy,
        SingleEvent,
        VerticalEventStack,
    }

    public enum FeedItemType
    {
        Blog,
        Event,
        Performer,
        Venue,
        Promo,
    }
}
