/*
 * Order list filters and an asynchronous contract for a user's orders and events.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
	public enum ProfileOrderType
	{
		OngoingOrder,
		PastOrder,
		All,
		// The names the Droid profile view uses.
		Past = PastOrder,
		/// <summary>
		/// The aliases share values with the original members, so a switch cannot list both names
		/// and ToString may return either one.
		/// </summary>
		Upcoming = OngoingOrder
	}

    public interface IOrderService
    {
        Task<List<Order>> GetUserOrders(int LoadCount, ProfileOrderType profileOrderType);
        Task<Order> GetFullOrderDetail(int orderId);
        Task<Event> GetEventById(int eventId);
    }
}
