/*
 * Asynchronous source of the DiscountTicket list, with no filter parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IDiscountTicketService
    {
        Task<List<DiscountTicket>> GetDiscountTickets();
    }
}
