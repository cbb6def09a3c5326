/*
 * Keeps one default Location among the stored ones. GetDefault returns the first row flagged
 * isDefault, or null, and SaveDefault moves that flag.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
	public class LocationRepository : BaseRepository<Location>, ILocationRepository
	{
		public async Task<Location> GetDefault()
		{
			var allLocations = await GetAll();
			allLocations = allLocations.Where(location => location.isDefault).ToList();
			if (allLocations.Count > 0)
			{
				return allLocations[0];
			}

			return null;
		}

		public async Task SaveDefault(Location location)
		{
			if (location == null)
			{
				return;
			}

			// A latitude or longitude of exactly 0 counts as no position, so nothing is saved.
			if (location.latitude.CompareTo(0.0d) == 0 || location.longitude.CompareTo(0.0d) == 0)
			{
				return;
			}

			bool hasRowAlready = false;
			var allLocations = await GetAll();
			// Only rows already flagged default, or sharing city, region and country with the new
			// location, are rewritten. Matches get the flag and the rest lose it.
			allLocations = allLocations.Where(local => (local.isDefault || (local.region_code == location.region_code && local.city == location.city && local.country_code == location.country_code))).ToList();
			foreach (var loc in allLocations)
			{
				if (loc.city == location.city && loc.region_code == location.region_code && loc.country_code == location.country_code)
				{
					loc.isDefault = true;
					hasRowAlready = true;
				}
				else
				{
					loc.isDefault = false;
				}
				await Update(loc);
			}

			// Without a match, the new location is inserted as the default. A matching row keeps
			// its stored coordinates.
			if (!hasRowAlready)
			{
				location.isDefault = true;
				await Save(location);
			}
		}
	}
}
