/*
 * Formats one DiscountTicket for display as a ticket card, with a day, a month, the event, the
 * venue, the seat and price strings.
 */
using System;
using ObneRia.Core.Models;
using MvvmCross.Core.ViewModels;

using System.Globalization;

namespace ObneRia.Core.ViewModels
{
	public class MembershipTicketViewModel : MvxViewModelExtended<DiscountTicket>
	{
		private DiscountTicket ticket;
		public MembershipTicketViewModel()
		{
		}

		/// <summary>
		/// Every property reads the stored ticket, so Prepare must run before any of them is read;
		/// MembershipViewModel calls it directly.
		/// </summary>
		public override void Prepare(DiscountTicket parameter)
		{
			this.ticket = parameter;
			base.Prepare(parameter);
		}

		public string DayOfTheMonth { get { return ticket.Date.Day.ToString(); } }
		/// <summary>
		/// The invariant culture keeps the abbreviation in English, so a March date gives "MAR".
		/// </summary>
		public string Month { get { return ticket.Date.ToString("MMM", CultureInfo.InvariantCulture).ToUpper(); } }
		public string EventName { get { return ticket.EventName; } }
		public string EventDescription { get { return String.Format("{0}, {1}, {2}", ticket.VenueName, ticket.CityName, ticket.StateName); } }
		public string SeatDetail { get { return String.Format("Sec: {0} | Row: {1}", ticket.UserSection, ticket.UserRow);} }
		public string MembershipPriceDetail { get { return String.Format("  ${0}  ", ticket.Price); } }
		public string SlashedPriceDetail { get { return String.Format("${0}", ticket.PriceSlash); } }
	}
}
