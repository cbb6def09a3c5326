/*
 * Runs event searches and lookups against the "rpc/" endpoints and returns server results without
 * caching them. Three search methods share the "SearchEvent" endpoint. They differ in whether the
 * request is built from search text or a feed category, and in whether the caller gets the whole
 * paged response or only its Results list. Map venues come only from a local repository, and
 * viewed events are saved locally.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;
using System.Collections.Generic;
using MvvmCross.Plugins.Messenger;

namespace ObneRia.Core.Services
{
    public class EventService : BaseService<PagedResponse<CatalogLink, Event>>, IEventService
    {
        private readonly IEventRepository repository;
        private readonly IMvxMessenger messenger;
        private readonly IMapsVenueRepository mapsVenueRepository;

        public EventService(
            IBackendService backendService,
            IEventRepository repository,
            IMapsVenueRepository mapsVenueRepository,
            IMvxMessenger messenger
            ) : base(backendService)
        {
            this.repository = repository;
            this.mapsVenueRepository = mapsVenueRepository;
            this.messenger = messenger;
        }

        public override string BasePath => "rpc/";

        public override string CollectionName => "event";

        public async Task<List<Event>> GetEvents(string SearchText, int LoadCount, GeoLocation Location)
        {
            var eventsPagedResponse = await PostAsync<PagedResponse<CatalogLink, Event>>("SearchEvent", new EventGetRequest(SearchText, LoadCount, null));
            return eventsPagedResponse.Results;
        }

        /// <summary>
        /// Returns the envelope intact, so callers can read paging data beyond Results.
        /// </summary>
        public async Task<PagedResponse<CatalogLink, Event>> GetEventsAsPagedResponse(string SearchText, int LoadCount, GeoLocation Location)
        {
            var eventsPagedResponse = await PostAsync<PagedResponse<CatalogLink, Event>>("SearchEvent", new EventGetRequest(SearchText, LoadCount, null));
            return eventsPagedResponse;
        }

        public async Task<List<Event>> GetEventsByCategory(FeedTypeCategory FeedCategory, int LoadCount, GeoLocation Location)
        {
            var eventsPagedResponse = await PostAsync<PagedResponse<CatalogLink, Event>>("SearchEvent", new EventGetRequest(FeedCategory, LoadCount, null));
            return eventsPagedResponse.Results;
        }

        /// <summary>
        /// Posts {"location": ..., "withinKM": ...}. The distance here is in kilometres, while
        /// GetMapsVenues takes metres.
        /// </summary>
        public async Task<List<Event>> GetEventsFromLocation(Location location, int withinKM)
        {
            var locationRequest = new { location, withinKM };

            return await PostAsync<List<Event>>("GetEventsFromLocation", locationRequest);
        }

        /// <summary>
        /// Makes no network request: venues come from mapsVenueRepository alone.
        /// </summary>
        public async Task<List<MapVenue>> GetMapsVenues(Location location, int withinMeters)
        {
            return await mapsVenueRepository.GetVenuesByLocation(location, withinMeters);
        }

        public async Task<List<Event>> GetPerformersEvents(int PerformerId, Location Location = null)
        {
            var request = new { PerformerId };
            return await PostAsync<List<Event>>("GetPerformersEventsV2", request);
        }

        public async Task<List<Event>> GetVenuesEvents(int VenueId, Location Location = null)
        {
            // When Location is null it is left out of the JSON entirely, because PostAsync ignores
            // null values.
            var request = new { VenueId, Location };
            return await PostAsync<List<Event>>("GetVenuesEventsV2", request);
        }

        /// <summary>
        /// Returns the repository's task directly instead of awaiting it, so any failure surfaces
        /// to whoever awaits the result.
        /// </summary>
        public Task StoreViewedEvent(Event viewed_event)
        {
            return repository.Save(viewed_event);
        }
    }
}
