/*
 * Asynchronous Location store that also holds a default Location, written by SaveDefault and read
 * by GetDefault.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public interface ILocationRepository
    {
		Task Save(Location location);
		Task<List<Location>> GetAll();
		Task<Location> GetDefault();
		Task SaveDefault(Location location);
		Task Delete(Location location);
	}
}
