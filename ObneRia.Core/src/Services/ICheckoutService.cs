/*
 * Asynchronous checkout that creates an order from a line item, then updates its quantity by guid.
 */
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface ICheckoutService
    {
		Task<CheckoutOrder> CreateCheckoutOrder(ProductLineItemPostRequest productLineItem);
        Task<CheckoutOrder> UpdateCheckoutOrderQuantity(string guid, string quantity);
    }
}
