/*
 * Ticket summary nested in an event: an overall count and flag, separate count-and-flag pairs for
 * e-tickets and parking, and one further count.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class EventMetadata
	{
		[JsonProperty("ticketCount")]
		public int TicketCount { get; set; }

		[JsonProperty("hasTickets")]
		public bool HasTickets { get; set; }

		[JsonProperty("eTickets")]
		public ETicketCountMetadata ETickets { get; set; }

		[JsonProperty("parkingTickets")]
		public ParkingTicketCountMetadata ParkingTickets { get; set; }

		[JsonProperty("mercuryEligibleTicketCount")]
		public int MercuryEligibleTicketCount { get; set; }

	}
}
