/*
 * Supplies a country's states or provinces, reading the local repository first and calling the
 * backend only when nothing is stored.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Repositories;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public class StateProvincesService : BaseService<List<StateProvince>>, IStateProvincesService
    {
        readonly IStateProvincesRepository stateProvincesRepository;

        public StateProvincesService(IBackendService backendService, IStateProvincesRepository stateProvincesRepository)
            : base(backendService)
        {
            this.stateProvincesRepository = stateProvincesRepository;
        }

        public override string BasePath => "rpc/";
        public override string CollectionName => "stateprovince";

        /// <summary>
        /// The lookup is keyed by the country's ISO code. A non-empty stored list is returned as
        /// is. Otherwise the backend result is saved before it is returned, so an empty reply is
        /// fetched again on the next call.
        /// </summary>
        public async Task<List<StateProvince>> GetStateProvinces(Country country)
        {
            var stateProvinces = await stateProvincesRepository.GetAll(country.CountryISOCode);

            if (stateProvinces.Count > 0)
                return stateProvinces;

            stateProvinces = await PostAsync("GetStateProvinces", new StateProvincesGetRequest(country));

            await stateProvincesRepository.SaveAll(stateProvinces);

            return stateProvinces;
        }
    }
}
