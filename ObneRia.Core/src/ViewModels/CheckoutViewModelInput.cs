/*
 * Carries the chosen ticket data, its event and the login requirement into both checkout view
 * models through Prepare.
 */
using ObneRia.Core.Models;

namespace ObneRia.Core.ViewModels {
    public class CheckoutViewModelInput {
        public CheckoutViewModelInput(TicketData ticketData, Event ticketEvent, bool requireLogin) {
            TicketData = ticketData;
            TicketEvent = ticketEvent;
            RequireLogin = requireLogin;
        }

        public TicketData TicketData { get; set; }
        public Event TicketEvent { get; set; }
        public bool RequireLogin { get; set; }
    }
}
