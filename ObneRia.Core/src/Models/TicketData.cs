/*
 * Maps a ticket listing from JSON, translating the short tg-prefixed keys into readable property
 * names, plus a nested section name. QuantitySelected is client-side state that is never
 * serialized.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace ObneRia.Core.Models
{
	public class TicketData
	{
		[JsonProperty("tgID")]
		public int Id { get; set; }
		[JsonProperty("tgUserSec")]
		public string UserSection { get; set; }
		[JsonProperty("section")]
		public TicketDataSection Section { get; set; }
		[JsonProperty("tgUserRow")]
		public string UserRow { get; set; }
		[JsonProperty("tgUserSeats")]
		public string UserSeats { get; set; }
		[JsonProperty("quantityText")]
		public string QuantityText { get; set; }
		[JsonProperty("tgQty")]
		public int Quantity { get; set; }
		/// <summary>
		/// Range and Splits are integer lists taken as sent, and nothing here checks them against
		/// Quantity.
		/// </summary>
		[JsonProperty("tgRange")]
		public List<int> Range { get; set; }
		[JsonProperty("tgPrice")]
		public double Price { get; set; }
		[JsonProperty("tgNotes")]
		public string Notes { get; set; }
		[JsonProperty("tgMark")]
		public bool Mark { get; set; }
		[JsonProperty("tgType")]
		public int Type { get; set; }
		[JsonProperty("tgDlvOpt")]
		public DeliveryOptions DeliveryOptions { get; set; }
		/// <summary>
		/// PriceSlash and FaceValue are separate doubles alongside Price.
		/// </summary>
		[JsonProperty("tgPriceSlash")]
		public double PriceSlash { get; set; }
		[JsonProperty("splits")]
		public List<int> Splits { get; set; }
		[JsonProperty("tgSplitRuleId")]
		public int SplitRuleId { get; set; }
		[JsonProperty("tgClientData")]
		public string ClientData { get; set; }
		[JsonProperty("tgCType")]
		public string CType { get; set; }
		[JsonProperty("tgIsZoneTicket")]
		public bool IsZoneTicket { get; set; }
		[JsonProperty("tgCustomerRating")]
		public int CustomerRating { get; set; }
		/// <summary>
		/// Json.NET parses CustomerCreateDate into a DateTime, so the key must hold a date it can
		/// parse.
		/// </summary>
		[JsonProperty("tgCustomerCreateDate")]
		public DateTime CustomerCreateDate { get; set; }
		[JsonProperty("tgFaceValue")]
		public double FaceValue { get; set; }
		[JsonProperty("tgOnMap")]
		public bool OnMap { get; set; }
		[JsonProperty("tgColor")]
		public string Color { get; set; }
		[JsonProperty("processed")]
		public bool Processed { get; set; }
		/// <summary>
		/// Starts at -1 until a caller assigns a value. JsonIgnore keeps it out of both parsing and
		/// output.
		/// </summary>
		[JsonIgnore]
		int quantitySelected = -1;
		[JsonIgnore]
		public int QuantitySelected { get {
				return quantitySelected;
			}
			set {
				quantitySelected = value;
			}
		}
    }

	public class TicketDataSection
	{
		[JsonProperty("name")]
		public string Name { get; set; }
	}
}
