/*
 * Asynchronous Country store that reads everything or writes a whole list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public interface ICountryRepository
    {
		Task<List<Country>> GetAll();
		Task SaveAll(List<Country> countries);
    }
}
