/*
 * Asynchronous event queries: by search text with a load count and GeoLocation, by a Location and
 * radius, or by performer or venue id with an optional Location; also map venue lookup and
 * recording a viewed event.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IEventService
    {
        Task<List<Event>> GetEvents(string SearchText, int LoadCount, GeoLocation Location);
        Task<PagedResponse<CatalogLink, Event>> GetEventsAsPagedResponse(string SearchText, int LoadCount, GeoLocation Location);
		Task StoreViewedEvent(Event viewed_event);
        Task<List<Event>> GetEventsFromLocation(Location SelectedLocation, int withinKM);
        Task<List<MapVenue>> GetMapsVenues(Location location, int withinMeters);
        Task<List<Event>> GetPerformersEvents(int PerformerId, Location location = null);
        Task<List<Event>> GetVenuesEvents(int VenueId, Location location = null); 
    }
}
