/*
 * Small JSON leaf objects: localized date, time and name strings, a distance with its units,
 * ticket count-and-flag pairs, and a formatted price string.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class LocalizedDateTimeText
	{
		[JsonProperty("date")]
		public string Date { get; set; }

		[JsonProperty("time")]
		public string Time { get; set; }

	}

	public class Distance
	{
		/// <summary>
		/// Named DistanceSpecified because a member cannot share its enclosing class's name; it is
		/// still read from the "distance" key.
		/// </summary>
		[JsonProperty("distance")]
		public double DistanceSpecified { get; set; }

		[JsonProperty("units")]
		public string Units { get; set; }

	}

	public class ETicketCountMetadata
	{
		[JsonProperty("ticketCount")]
		public int TicketCount { get; set; }

		[JsonProperty("hasTickets")]
		public bool HasTickets { get; set; }

	}

	public class ParkingTicketCountMetadata
	{
		[JsonProperty("ticketCount")]
		public int TicketCount { get; set; }

		[JsonProperty("hasTickets")]
		public bool HasTickets { get; set; }

	}

	public class LocalizedCountryText
	{
		[JsonProperty("name")]
		public string Name { get; set; }

	}

	public class LocalizedCategoryText
	{
		[JsonProperty("name")]
		public string Name { get; set; }

	}

	public class LocalizedPriceText
	{
		[JsonProperty("formatted")]
		public string Formatted { get; set; }
	}
}
