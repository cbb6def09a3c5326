/*
 * Fetches feed segments and feed types from the backend and turns mixed JSON lists into typed
 * objects. GetFeedTypes and GetFeedTypesFromSubSegment both receive loosely typed lists and pass
 * them through DeserializeFeedTypes. That method sorts each element into a FeedType or a FeedItem
 * behind the IFeedType interface. The subsegment call also keeps the response's own type string
 * alongside the converted items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObneRia.Core.ViewModels;
using System;

namespace ObneRia.Core.Services
{
    public class FeedTypeService : BaseService<List<FeedType>>, IFeedTypeService
    {
        /// <summary>
        /// Request body for GetFeedTypes. Unlike the subsegment call, it does not replace a null
        /// location with an empty one.
        /// </summary>
        private class GetFeedTypeRequest
        {
            public Location location { get; set; }
            public FeedSegment feedSegment { get; set; }
            public FeedFormat feedFormat { get; set; }
        }

        public FeedTypeService(IBackendService backendService)
            : base(backendService)
        {
        }

        public override string BasePath => "rpc/";
        public override string CollectionName => "feedtype";

        public async Task<List<FeedSegment>> GetFeedSegments()
        {
            // The body identifies the calling app and build, taken from shared static values.
            var body = new { appId = UIUtility.appId, buildId = ServiceUtility.BuildId };
            return await PostAsync<List<FeedSegment>>("GetFeedSegments", body);
        }

        public async Task<List<IFeedType>> GetFeedTypes(Location location = null, FeedSegment feedSegment = null, FeedFormat feedFormat = FeedFormat.Default)
        {
            var body = new GetFeedTypeRequest();
            body.location = location;
            body.feedSegment = feedSegment;
            body.feedFormat = feedFormat;
            // The list is read as raw objects because its elements can be either feed types or
            // feed items.
            var response = await PostAsync<List<object>>("GetFeedTypes", body);

            return DeserializeFeedTypes(response);
        }

        public async Task<FeedItemResponseAbstract> GetFeedTypesFromSubSegment(SubSegment subSegment, Location location)
        {
            if (location == null)
            {
                location = new Location();
            }
            var body = new { elementId = subSegment, geolocation = location };
            var response = await PostAsync<ItemResponse>("GetFeedItemsFromFeedSubsegmentV2", body);

            var lookupObjects = DeserializeFeedTypes(response.feedItems);

            return new FeedItemResponseAbstract()
            {
                FeedItems = lookupObjects,
                Type = response.type
            };
        }

        /// <summary>
        /// Classifies each element by whether its JSON has a "type" key. For example, {"type": ...}
        /// becomes a FeedType, and an object without that key becomes a FeedItem. Unknown members
        /// and null values are ignored during conversion, and the order is kept. Any exception is
        /// logged and rethrown, so callers never get a partly built list.
        /// </summary>
        List<IFeedType> DeserializeFeedTypes(List<object> objects)
        {
            var lookupObjects = new List<IFeedType>();
            try
            {
                foreach (var item in objects)
                {
                    JToken type;
                    if ((item as JObject).TryGetValue("type", out type))
                    {
                        FeedType fType = JsonConvert.DeserializeObject<FeedType>(item.ToString(), new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                        lookupObjects.Add(fType);
                    }
                    else
                    {
                        FeedItem feedItem = JsonConvert.DeserializeObject<FeedItem>(item.ToString(), new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore, NullValueHandling = NullValueHandling.Ignore });
                        lookupObjects.Add(feedItem);
                    }
                }
                return lookupObjects;
            }
            catch (Exception ex)
            {
                ExceptionUtility.Log(ex);
                throw;
            }
        }

        private class ItemResponse
        {
            public List<object> feedItems { get; set; }
            public string type { get; set; }
        }
    }
}
