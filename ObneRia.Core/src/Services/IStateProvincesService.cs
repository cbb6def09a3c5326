/*
 * Asynchronously lists the StateProvince entries for a given Country.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IStateProvincesService
    {
        Task<List<StateProvince>> GetStateProvinces(Country country);
    }
}
