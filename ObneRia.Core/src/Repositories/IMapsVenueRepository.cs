/*
 * Asynchronous MapVenue store with bulk save, full listing, and a query by Location and an integer
 * withinMeters distance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
	public interface IMapsVenueRepository
	{
		Task<List<MapVenue>> GetAll();
		Task SaveAll(List<MapVenue> mapVenues);
        Task<List<MapVenue>> GetVenuesByLocation(Location location, int withinMeters);
    }
}
