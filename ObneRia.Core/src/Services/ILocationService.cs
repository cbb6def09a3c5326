/*
 * Asynchronous Location contract: get one (fromCurrentLocation defaults to false), search by text,
 * save, list the stored ones, and resolve a Location from another Location.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface ILocationService
    {
		Task<Location> GetLocation(bool fromCurrentLocation = false);
        Task<List<Location>> SearchLocation(string searchText);
		Task SaveLocation(Location location);
		Task<List<Location>> GetAllStoredLocations();
        Task<Location> GetLocationFromCoordinates(Location location);
    }
}
