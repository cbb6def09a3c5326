/*
 * Models an order as read from JSON, with nested price, event, ticket, delivery, payment and
 * seller details. Most classes carry no JsonProperty attributes, so the lowercase property names
 * are the JSON keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class Order
	{
		public int websiteCustomerAccountId { get; set;}
		public int orderId { get; set;}
		public int refilledId { get; set;}
		/// <summary>
		/// orderDate and eventDate are parsed into DateTime, whereas OrderEvent keeps its eventDate
		/// as a plain string.
		/// </summary>
		public DateTime orderDate { get; set;}
		public string orderStatus { get; set;}
		public string orderNotes { get; set;}
		public string statusDescription { get; set;}
		public OrderPrice price { get; set; }
		/// <summary>
		/// orderTotal sits beside price.total, and each is read from the response on its own.
		/// </summary>
		public double orderTotal { get; set;}
		public string section { get; set;}
		public string row { get; set;}
		/// <summary>
		/// The key event is a C# keyword, so the attribute maps it onto a property named Event.
		/// </summary>
		[JsonProperty("event")]
		public OrderEvent Event { get; set;}
		public Tickets tickets { get; set;}
		public string eventName { get; set;}
		public DateTime eventDate { get; set;} 
		public string venueName { get; set;}
		public string venueAddress { get; set;}
		/// <summary>
		/// ticketQuantity also appears inside OrderPrice, and the two are separate fields.
		/// </summary>
		public int ticketQuantity { get; set;}
		public Delivery delivery { get; set;}
		public string deliveryMethod { get; set;}
		public Payment payment { get; set;}
		public Seller seller { get; set;}
		public int billingAddressId { get; set;}
		public int shippingAddressId { get; set;}
		/// <summary>
		/// _links keeps its leading underscore so that it matches the _links key by name.
		/// </summary>
		public List<Link> _links { get; set;}
	}

	public class OrderPrice
	{
		public double total { get; set;}
		public double ticketPrice{ get; set;}
		public int ticketQuantity { get; set;}
		public double serviceFee { get; set;}
		public string serviceFeeBreakdown { get; set;}
		public double deliveryFee { get; set;}
		public double discount { get; set;}
		public string currencyCode { get; set;}
		/// <summary>
		/// disclaimers is a list of text lines, and it stays null when the key is absent.
		/// </summary>
		public List<string> disclaimers { get; set;}
	}

	public class OrderEvent
	{
		public int eventId { get; set;}
		public string eventName { get; set;}
		public string eventDate { get; set;}
		public string venueName { get; set;}
		public string venueAddress { get; set;}
		public string notes { get; set; }
	}

	public class Tickets
	{
		public string actualSection { get; set;}
		public string standardSection { get; set;}
		public string row { get; set;}
		public string seats { get; set;}
		public string notes { get; set;}
	}

	/// <summary>
	/// Tracking is nested under Delivery.tracking.
	/// </summary>
	public class Tracking
	{
		public string shippingCompany { get; set;}
		public string trackingNumber { get; set;}
		public string deliveryDate { get; set;}
		public bool wasDelivered { get; set;}
	}

	public class Delivery
	{
		public string method { get; set;}
		public string disclaimer { get; set;}
		public string onHandDate { get; set;}
		public bool eticketUploaded { get; set;}
		public bool barcodesUploaded { get; set;}
		public string specialInstructions { get; set;}
		public Address shippingAddress { get; set;}
		public Tracking tracking { get; set;}
	}

	public class Payment
	{
		public string type { get; set;}
		public string method { get; set;}
		/// <summary>
		/// Only the last four card digits are held, as a string.
		/// </summary>
		public string cardLastFour { get; set;}
		public Address billingAddress { get; set; }
	}
	public class Seller
	{
		public int brokerId { get; set; }
		public string brokerName { get; set; }
		public string brokerPhone { get; set; }
		public string brokerEmail { get; set; }
	}
}
