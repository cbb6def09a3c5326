/*
 * Stored and JSON-mapped payment card. The billing address and links are kept as serialized text
 * in the *Blobbed columns, and ToString formats a masked summary for display.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace ObneRia.Core.Models
{
    public class CreditCard
	{
		[PrimaryKey]
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("cardHolderName")]
		public string CardHolderName { get; set; }

		[JsonProperty("cardNumber")]
		public string CardNumber { get; set; }

		[JsonProperty("maskedCardNumber")]
		public string MaskedCardNumber { get; set; }

		[JsonProperty("expirationYear")]
		public int ExpirationYear { get; set; }

		[JsonProperty("expirationMonth")]
		public int ExpirationMonth { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("isActive")]
		public bool IsActive { get; set; }

		[JsonProperty("isDefault")]
		public bool IsDefault { get; set; }

		[JsonProperty("billingAddress"), TextBlob("BillingAddressBlobbed")]
		public Address BillingAddress { get; set; }

		[JsonIgnore]
		public string BillingAddressBlobbed { get; set; }

		[JsonProperty("_links"), TextBlob("LinksBlobbed")]
		public List<Link> _links { get; set; }

		[JsonIgnore]
		public string LinksBlobbed { get; set; }

		/// <summary>
		/// Needs an expiration year of at least two digits and a masked number of at least four
		/// characters, else Substring throws. Year 2027 and month 3 become "03/27", giving for
		/// example "Type\n**** **** **** 1234\n03/27\nCardHolderName".
		/// </summary>
		public override string ToString()
		{
			string strYear = ExpirationYear.ToString();
			strYear = strYear.Substring(strYear.Length - 2);
			string strMonth = ExpirationMonth.ToString();
			strMonth = (strMonth.Length == 1) ? "0" + strMonth : strMonth;
			return string.Format("{0}\n**** **** **** {1}\n{2}\n{3}",
								 Type,
								 MaskedCardNumber.Substring(MaskedCardNumber.Length-4), 
								 strMonth + "/" + strYear,
								 CardHolderName); ;
		}

	}
}
