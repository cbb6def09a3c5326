/*
 * Country table store; saving, loading and deleting all come from BaseRepository<Country>.
 */
using PCLStorage;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public class CountryRepository : BaseRepository<Country>, ICountryRepository
    {
        public CountryRepository()
        {


        }
	}
}
