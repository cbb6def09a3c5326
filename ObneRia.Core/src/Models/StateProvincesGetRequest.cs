/*
 * A query for the states or provinces of one country, built from an ISO code or from a Country
 * object.
 */
using Newtonsoft.Json;
using ObneRia.Core.Models;

namespace ObneRia.Core.Models
{
    public class StateProvincesGetRequest
    {
		public StateProvincesGetRequest(string CountryISO)
		{
			this.CountryISO = CountryISO;
		}
		/// <summary>
		/// A null country throws NullReferenceException here.
		/// </summary>
		public StateProvincesGetRequest(Country country) {
			this.CountryISO = country.CountryISOCode;
		}
        [JsonProperty("countryISO")]
        public string CountryISO { get; set; }
    }
}
