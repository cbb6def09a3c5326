/*
 * Builds the JSON body for a checkout order post. The constructor wraps one product line in a new
 * cart, and customer, traffic source and order settings stay null until a caller assigns them.
 * Each nested class maps its properties to camelCase or utm_ keys through JsonProperty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace ObneRia.Core.Models
{
	public class CheckoutOrderPostRequest
	{
		public CheckoutOrderPostRequest(ProductLineItemPostRequest productLine)
		{
			// Cart and its line list are created here, so Cart.LineItems starts with exactly the
			// one item passed in. CurrencyCode is left for the caller to set.
			this.Cart = new CartPostRequest();
			this.Cart.LineItems = new List<ProductLineItemPostRequest> { productLine };
		}

		[JsonProperty("customer")]
		public CustomerPostRequest Customer { get; set; }
		[JsonProperty("cart")]
		public CartPostRequest Cart { get; set; }
		[JsonProperty("trafficSource")]
		public TrafficSourcePostRequest TrafficSource { get; set; }
		[JsonProperty("checkoutOrderSettings")]
		public CheckoutOrderSettingsPostRequest CheckoutOrderSettings { get; set; }
	}

	public class CustomerPostRequest
	{
		[JsonProperty("loggedIn")]
		public bool LoggedIn { get; set; }
		[JsonProperty("ipAddress")]
		public string IpAddress { get; set; }
		[JsonProperty("preferredShippingCountries")]
		public List<string> PreferredShippingCountries { get; set; }
	}
	public class ProductChoices
	{
		/// <summary>
		/// Quantity is sent as a string, not a number.
		/// </summary>
		[JsonProperty("quantity")]
		public string Quantity { get; set; }
	}
	public class ProductLineItemPostRequest
	{
		/// <summary>
		/// Only ProductId is set here. ProductType, ProductChoices and UnitPrice keep their
		/// defaults (null, null, 0) unless assigned.
		/// </summary>
		public ProductLineItemPostRequest(int productId)
		{
			this.ProductId = productId;
		}

		[JsonProperty("productType")]
		public string ProductType { get; set; }
		[JsonProperty("productChoices")]
		public ProductChoices ProductChoices { get; set; }
		[JsonProperty("productId")]
		public int ProductId { get; set; }
		[JsonProperty("unitPrice")]
		public int UnitPrice { get; set; }
	}
	public class CartPostRequest
	{
		[JsonProperty("currencyCode")]
		public string CurrencyCode { get; set; }
		[JsonProperty("lineItems")]
		public List<ProductLineItemPostRequest> LineItems { get; set; }
	}
	public class TrafficSourcePostRequest
	{
		/// <summary>
		/// Property names follow the utm_ tracking parameter keys exactly.
		/// </summary>
		[JsonProperty("utm_source")]
		public string UtmSource { get; set; }
		[JsonProperty("utm_medium")]
		public string UtmMedium { get; set; }
		[JsonProperty("utm_campaign")]
		public string UtmCampaign { get; set; }
		[JsonProperty("utm_term")]
		public string UtmTerm { get; set; }
		[JsonProperty("utm_content")]
		public string UtmContent { get; set; }
	}

	public class CheckoutOrderSettingsPostRequest
	{
		[JsonProperty("deliveryFeeBundling")]
		public string DeliveryFeeBundling { get; set; }
	}
}
