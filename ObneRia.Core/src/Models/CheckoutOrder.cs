/*
 * Newtonsoft.Json models for a checkout order as JSON. The CheckoutOrder root holds the customer,
 * payment methods, a cart of line items, notifications, promo limits, settings and links. Classes
 * whose properties lack JsonProperty rely on the JSON keys matching their lowercase C# names,
 * which Newtonsoft also matches case-insensitively when reading. Customer.ShippingAddress reuses
 * the Address model, whose SQLite blob properties stay out of the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{

    /// <summary>
    /// Root object; Guid is kept as the string the JSON carries, not parsed into System.Guid.
    /// </summary>
    public class CheckoutOrder
    {
        [JsonProperty("guid")]
        public string Guid { get; set; }

        [JsonProperty("customer")]
        public Customer Customer { get; set; }

        [JsonProperty("paymentMethods")]
        public List<CheckoutOrderPaymentMethod> PaymentMethods { get; set; }

        [JsonProperty("cart")]
        public Cart Cart { get; set; }

        [JsonProperty("notifications")]
        public List<Notification> Notifications { get; set; }

        [JsonProperty("placementStatus")]
        public string PlacementStatus { get; set; }

        [JsonProperty("promoAttemptLimitation")]
        public PromoAttemptLimitation PromoAttemptLimitation { get; set; }

        [JsonProperty("checkoutSettings")]
        public CheckoutSettings CheckoutSettings { get; set; }

        [JsonProperty("_links")]
        public List<Link> Links { get; set; }
    }

    /// <summary>
    /// The ordering customer; the last three properties have no JsonProperty, so they are written
    /// under their exact C# names such as "ipAddress".
    /// </summary>
    public class Customer
    {
        [JsonProperty("websiteCustomerId")]
        public int WebsiteCustomerId { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("loggedIn")]
        public bool LoggedIn { get; set; }

        [JsonProperty("billingCountryCode")]
        public string BillingCountryCode { get; set; }

        /// <summary>
        /// Reuses the SQLite Address model; its *Blobbed strings carry JsonIgnore, so only the
        /// nested objects appear in this JSON.
        /// </summary>
        [JsonProperty("shippingAddress")]
        public Address ShippingAddress { get; set; }

        public string ipAddress { get; set; }

        public string trafficType { get; set; }

        public string deviceFingerprint { get; set; }
    }

    public class CheckoutOrderPaymentMethod
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }

    public class DeliveryTypeInfo
    {
        public string type { get; set; }

        public string description { get; set; }
    }

    /// <summary>
    /// DeliveryCheckout, ShippingCountry and Quantity share one pattern. Each has a selected
    /// option, with its value, display text and type as strings, plus links.
    /// </summary>
    public class DeliveryCheckout
    {
        public DeliveryCheckoutSelected selected { get; set; }

        public List<Link> _links { get; set; }
    }

    public class DeliveryCheckoutSelected
    {
        public string disclaimer { get; set; }

        public string optionValue { get; set; }

        public string optionText { get; set; }

        public string optionType { get; set; }

        public DeliveryTypeInfo deliveryTypeInfo { get; set; }

        public string deliveryHelpText { get; set; }

        public bool requiresShipping { get; set; }

        /// <summary>
        /// A DateTime absent from the JSON stays at its default, DateTime.MinValue, since the type
        /// cannot hold null.
        /// </summary>
        public System.DateTime expectedShipDate { get; set; }

        public bool shipsToday { get; set; }
    }

    public class ShippingCountry
    {
        public ShippingCountrySelected selected { get; set; }

        public List<Link> _links { get; set; }
    }

    /// <summary>
    /// Besides the common option fields, carries the chosen country, a price and a flag for
    /// international shipping.
    /// </summary>
    public class ShippingCountrySelected
    {
        public CheckoutOrderCountry country { get; set; }

        public string optionType { get; set; }

        public Price price { get; set; }

        public bool isInternationalShipping { get; set; }

        public string optionValue { get; set; }

        public string optionText { get; set; }
    }

    public class Quantity
    {
        public QuantitySelected selected { get; set; }

        public List<Link> _links { get; set; }
    }

    public class QuantitySelected
    {
        /// <summary>
        /// The selected quantity is a string, not an int, so it must be parsed before any
        /// arithmetic.
        /// </summary>
        public string optionValue { get; set; }

        public string optionText { get; set; }

        public string optionType { get; set; }
    }

    public class CheckoutOrderCountry
    {
        public string code { get; set; }

        public string name { get; set; }
    }

    /// <summary>
    /// Per-line-item choices; any of the three that the JSON omits stays null.
    /// </summary>
    public class CheckoutProductChoices
    {
        public DeliveryCheckout delivery { get; set; }

        public ShippingCountry shippingCountry { get; set; }

        public Quantity quantity { get; set; }
    }

    /// <summary>
    /// Ticket details of a line item; Row and Section are strings, so values with letters fit.
    /// </summary>
    public class ProductAttributes
    {
        [JsonProperty("date")]
        public System.DateTime Date { get; set; }

        [JsonProperty("event")]
        public string Event { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("row")]
        public string Row { get; set; }

        [JsonProperty("section")]
        public string Section { get; set; }

        [JsonProperty("venue")]
        public string Venue { get; set; }
    }

    public class Note
    {
        public string content { get; set; }

        public string type { get; set; }
    }

    /// <summary>
    /// One cart entry; productId and productType have the same names and types as in Product, which
    /// notifications refer to.
    /// </summary>
    public class LineItem
    {
        public Price preSlashTotalAmount { get; set; }

        public Price preSlashUnitPrice { get; set; }

        public CheckoutProductChoices productChoices { get; set; }

        public ProductAttributes productAttributes { get; set; }

        public int productId { get; set; }

        public string productType { get; set; }

        public bool isReadyToShip { get; set; }

        public int remainingQuantity { get; set; }

        public Price unitPrice { get; set; }

        public List<Note> notes { get; set; }

        public System.DateTime expectedShipDate { get; set; }

        public string type { get; set; }

        public string name { get; set; }

        public Price totalAmount { get; set; }

        public List<Link> _links { get; set; }
    }

    /// <summary>
    /// Cart total, with the amount as a double and the currency code as a separate string.
    /// </summary>
    public class TotalPrice
    {
        public double value { get; set; }

        public string currencyCode { get; set; }
    }

    public class Cart
    {
        [JsonProperty("lineItems")]
        public List<LineItem> LineItems { get; set; }

        [JsonProperty("totalPrice")]
        public TotalPrice TotalPrice { get; set; }
    }

    public class Product
    {
        public int productId { get; set; }

        public string productType { get; set; }
    }

    /// <summary>
    /// Ties a message and a reason to a product, identified by id and type.
    /// </summary>
    public class Notification
    {
        public Product product { get; set; }

        public string reason { get; set; }

        public string message { get; set; }
    }

    /// <summary>
    /// Promo code limits as three plain ints, taken from the JSON without units or checks.
    /// </summary>
    public class PromoAttemptLimitation
    {
        public int lockoutPeriod { get; set; }

        public int attemptLifetime { get; set; }

        public int allowedAttempts { get; set; }
    }

    public class CheckoutSettings
    {
        public string manualLockClientTiming { get; set; }

        public string deliveryFeeBundling { get; set; }
    }
}
