/*
 * Caches a state or province in SQLite under its server id. The nested Country is stored as text
 * in CountryBlobbed, which is left out of JSON.
 */
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace ObneRia.Core.Models
{
    public class StateProvince
    {
		[PrimaryKey, JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("stateProvinceAbbreviation")]
        public string StateProvinceAbbreviation { get; set; }
        [JsonProperty("stateProvinceName")]
        public string StateProvinceName { get; set; }
        [JsonProperty("country")]
		[TextBlob("CountryBlobbed")]
		public Country Country { get; set; }
		[JsonIgnore]
        public string CountryBlobbed { get; set; }
    }
}
