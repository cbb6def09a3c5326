/*
 * Filters state provinces by the ISO code of their embedded country.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PCLStorage;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public class StateProvincesRepository : BaseRepository<StateProvince>, IStateProvincesRepository
    {
        public async Task<List<StateProvince>> GetAll(string countryIso)
        {
            // Loads every row with its Country blob restored, then compares ISO codes in memory
            // with exact, case-sensitive equality.
            return (await GetAll()).Where(StateProvince => StateProvince.Country.CountryISOCode == countryIso).ToList();
        }
	}
}
