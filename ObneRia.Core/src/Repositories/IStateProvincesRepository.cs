/*
 * Asynchronous StateProvince store; reads are filtered by a country ISO string, while writes take
 * a whole list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public interface IStateProvincesRepository
    {
        Task<List<StateProvince>> GetAll(string countryIso);
		Task SaveAll(List<StateProvince> stateProvinces);
    }
}
