/*
 * Asynchronous source of the Country list, with no parameters to filter it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface ICountryService
    {
        Task<List<Country>> GetCountries();
    }
}
