/*
 * Fetches feed items by category, feed type, query method string and Location, or from a
 * SubSegment with an optional Location.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IFeedItemService
    {
		Task<List<FeedItem>> GetFeedItems(FeedTypeCategory feedTypeCategory, MainFeedType type, string queryMethod, Location location);
        Task<FeedItemResponse> GetFeedItemsFromFeedSubsegment(SubSegment subSegment, Location location = null);
    }
}
