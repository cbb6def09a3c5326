/*
 * Requests feed items from the backend's RPC methods and builds their request bodies.
 * FeedItemService hands the "rpc/" base path and the "feeditem" collection to BaseService, whose
 * PostAsync sends each named method. GetFeedItems wraps its arguments in a FeedItemRequest, while
 * the subsegment call sends an anonymous body. Both methods replace a missing location with an
 * empty Location first, so the body always carries a location object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public class FeedItemService : BaseService<List<FeedItem>>, IFeedItemService
    {
        public FeedItemService(IBackendService backendService)
            : base(backendService)
        {
        }

        public override string BasePath => "rpc/";
        public override string CollectionName => "feeditem";

        public async Task<List<FeedItem>> GetFeedItems(FeedTypeCategory feedTypeCategory, MainFeedType type, string queryMethod, Location location = null)
        {
            if (location == null)
            {
                location = new Location();
            }

            return await PostAsync("GetFeedItems", new FeedItemRequest(feedTypeCategory, type, queryMethod, location));
        }

        public async Task<FeedItemResponse> GetFeedItemsFromFeedSubsegment(SubSegment subSegment, Location location = null)
        {
            if (location == null)
            {
                location = new Location();
            }

            // The anonymous type's property names become the keys elementId and geolocation.
            var body = new { elementId = subSegment, geolocation = location };
            return await PostAsync<FeedItemResponse>("GetFeedItemsFromFeedSubsegmentV2", body);
        }
    }

    /// <summary>
    /// Flattens a feed category into the request by copying only its Name and ItemQueryPath. These
    /// are sent under the keys name and path, beside queryMethod, type and location.
    /// </summary>
    public class FeedItemRequest
    {
        public FeedItemRequest(FeedTypeCategory feedTypeCategory, MainFeedType type, string queryMethod, Location location)
        {
            this.Name = feedTypeCategory.Name;
            this.ItemQueryPath = feedTypeCategory.ItemQueryPath;
            this.QueryMethod = queryMethod;
            this.Type = type;
            this.Location = location;
        }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("path")]
        public string ItemQueryPath { get; set; }

        [Newtonsoft.Json.JsonProperty("queryMethod")]
        public string QueryMethod { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        public MainFeedType Type { get; set; }

        [Newtonsoft.Json.JsonProperty("location")]
        public Location Location { get; set; }
    }
}
