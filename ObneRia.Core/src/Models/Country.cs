/*
 * Country as a SQLite row keyed by Id and as JSON. Address embeds it as blob text, while
 * CountryRepository keeps it in its own table.
 */
using SQLite;
using Newtonsoft.Json;
namespace ObneRia.Core.Models
{
    public class Country
	{
		[PrimaryKey]
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("countryISOCode")]
		public string CountryISOCode { get; set; }

		[JsonProperty("countryName")]
		public string CountryName { get; set; }

		[JsonProperty("phoneCode")]
		public string PhoneCode { get; set; }

		[JsonProperty("postalSignificantChars")]
		public int PostalSignificantChars { get; set; }
	}
}
