/*
 * Model of a customer address that is both read from JSON and stored as a SQLite row keyed by Id.
 * The nested state, country, phone number and link list cannot be plain columns. Each TextBlob
 * attribute names a string property that holds that object's serialized text in the table. Those
 * string properties carry JsonIgnore, so they never appear in the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;


namespace ObneRia.Core.Models
{
    public class Address
	{
		[PrimaryKey]
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("addresseeName")]
		public string AddresseeName { get; set; }

		[JsonProperty("address1")]
		public string Address1 { get; set; }

		[JsonProperty("address2")]
		public string Address2 { get; set; }

		[JsonProperty("city")]
		public string City { get; set; }

		[JsonProperty("postalCode")]
		public string PostalCode { get; set; }

		[JsonProperty("postalExtended")]
		public string PostalExtended { get; set; }

		[JsonProperty("stateProvinceText")]
		public string StateProvinceText { get; set; }

		[JsonProperty("stateProvince"), TextBlob("StateProvinceBlobbed")]
		public StateProvince StateProvince { get; set; }

		[JsonIgnore]
		public string StateProvinceBlobbed { get; set; }

		[JsonProperty("country"), TextBlob("CountryBlobbed")]
		public Country Country { get; set; }

		[JsonIgnore]
		public string CountryBlobbed { get; set; }

		[JsonProperty("phoneNumber"), TextBlob("PhoneNumberBlobbed")]
		public PhoneNumber PhoneNumber { get; set; }

		[JsonIgnore]
		public string PhoneNumberBlobbed { get; set; }

		[JsonProperty("websiteCustomerAccountId")]
		public int WebsiteCustomerAccountId { get; set; }

		[JsonProperty("isActive")]
		public bool IsActive { get; set; }

		[JsonProperty("isBillingDefault")]
		public bool IsBillingDefault { get; set; }

		[JsonProperty("isShippingDefault")]
		public bool IsShippingDefault { get; set; }

		[JsonProperty("_links"), TextBlob("LinksBlobbed")]
		public List<Link> _links { get; set; }

		[JsonIgnore]
		public string LinksBlobbed { get; set; }


		/// <summary>
		/// Builds five lines: the name (or "Unspecified Name"), the street, the city, region and
		/// postal code, the country ISO code, and the phone number. Null parts print as empty, so
		/// Address1 "1 Main St" with no Address2 gives "1 Main St " with a trailing space.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}\n{1} {2}\n{3} {4} {5}\n{6}\n{7}", 
			                     string.IsNullOrEmpty(AddresseeName) ? "Unspecified Name" : AddresseeName,
				                Address1, Address2,
				                City, StateProvinceText, PostalCode,
				                Country.CountryISOCode,
								PhoneNumber == null ? "No Phonenumber" : PhoneNumber.ToString());
		}

	}
}
