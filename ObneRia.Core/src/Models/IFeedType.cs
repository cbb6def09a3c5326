namespace ObneRia.Core.Models
{
    /// <summary>
    /// Marks the entries a feed list can hold: FeedType and FeedItem.
    /// </summary>
    public interface IFeedType
    {
    }
}
