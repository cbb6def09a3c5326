/*
 * Serves the country list from the local repository and calls the server's "GetCountries" endpoint
 * only when the cache is empty. The fetched list is saved, so later calls stay local.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;
using System.Collections.Generic;


namespace ObneRia.Core.Services
{
    public class CountryService : BaseService<List<Country>>, ICountryService
    {
		private readonly ICountryRepository countryRepository;

        public CountryService(IBackendService backendService, ICountryRepository countryRepository) : base(backendService)
        {
			this.countryRepository = countryRepository;
        }

        public override string BasePath => $"rpc/";

        public override string CollectionName => "country";

		public async Task<List<Country>> GetCountries()
		{
			List<Country> countries = await countryRepository.GetAll();

			// A non-empty cache is returned as it is and is never refreshed from the server.
			if (countries.Count > 0)
			{
				return countries;
			}

			countries = await PostAsync<List<Country>>("GetCountries");
			await countryRepository.SaveAll(countries);
			return countries;
		}
    }
}
