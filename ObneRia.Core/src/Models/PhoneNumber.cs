/*
 * Holds a stored phone number for a customer account and formats it for display.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    public class PhoneNumber
    {
        [JsonProperty("_links")]
        public List<Link> _links { get; set; }
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("countryCallingCode")]
        public int CountryCallingCode { get; set; }
        [JsonProperty("phoneNumber")]
        public string PhoneNumberText { get; set; }
        [JsonProperty("isActive")]
        public bool IsActive { get; set; }
        [JsonProperty("websiteCustomerAccountId")]
        public int WebsiteCustomerAccountId { get; set; }
		/// <summary>
		/// Splits the text into a three-digit area code, a three-digit prefix and the rest, so
		/// "5551234567" becomes "(555) 123-4567". Text that is null or shorter than six characters
		/// makes Substring throw.
		/// </summary>
		public override string ToString()
		{
			string phoneString = PhoneNumberText;
			string areaCode = phoneString.Substring(0, 3);
			string prefix = phoneString.Substring(3, 3);
			string suffix = phoneString.Substring(6);
			return string.Format("({0}) {1}-{2}", areaCode, prefix, suffix);
		}
    }	
}
