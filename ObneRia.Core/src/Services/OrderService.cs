/*
 * Fetches the user's orders, one order's full detail and a single event through the backend's RPC
 * methods.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public class OrderService : BaseService<List<Order>>, IOrderService
    {
        public OrderService(IBackendService backendService)
            : base(backendService)
        {
        }

        public override string BasePath => "rpc/";
        public override string CollectionName => "order";

        /// <summary>
        /// Picks the RPC method from the order filter. PastOrder calls GetUserPastOrders,
        /// OngoingOrder calls GetUserUpcomingOrders, and All or any other value calls
        /// GetUserOrders. Every branch sends the same OrderGetRequests built from LoadCount, so
        /// only the method name differs.
        /// </summary>
        public async Task<List<Order>> GetUserOrders(int LoadCount, ProfileOrderType profileOrderType = ProfileOrderType.All)
        {
            switch (profileOrderType)
            {
                case ProfileOrderType.All:
                    {
                        return await PostAsync("GetUserOrders", new OrderGetRequests(LoadCount)); ;
                    }
                case ProfileOrderType.PastOrder:
                    {
                        return await PostAsync("GetUserPastOrders", new OrderGetRequests(LoadCount)); ;
                    }
                case ProfileOrderType.OngoingOrder:
                    {
                        return await PostAsync("GetUserUpcomingOrders", new OrderGetRequests(LoadCount)); ;
                    }
                default:
                    {
                        return await PostAsync("GetUserOrders", new OrderGetRequests(LoadCount)); ;
                    }
            }
        }

        public async Task<Order> GetFullOrderDetail(int orderId)
        {
            // The detail calls post one id, under orderId or eventId, and read the reply as a
            // single object instead of the service's default list type.
            var body = new { orderId = orderId };
            return await PostAsync<Order>("GetUserFullOrderDetail", body);
        }

        public async Task<Event> GetEventById(int eventId)
        {
            var body = new { eventId = eventId };
            return await PostAsync<Event>("GetEventById", body);
        }
    }
}
