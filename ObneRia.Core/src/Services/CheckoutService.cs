/*
 * Creates checkout orders and changes their quantities through the "rpc/" endpoints. Creation is a
 * two-step exchange: the line item is posted to create the order, then only the new order's Guid
 * is posted to the update endpoint, and the caller receives that second reply.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;


namespace ObneRia.Core.Services
{
    public class CheckoutService : BaseService<CheckoutOrder>, ICheckoutService
    {

        public CheckoutService(IBackendService backendService) : base(backendService)
        {

        }

        public override string BasePath => $"rpc/";

        public override string CollectionName => "checkout";

        public async Task<CheckoutOrder> CreateCheckoutOrder(ProductLineItemPostRequest productLineItem)
        {
            var checkoutOrder = await PostAsync<CheckoutOrder>("CreateCheckoutOrder", productLineItem);

            // The anonymous type serializes as {"Guid": ...}, with the name taken from the member.
            var checkoutProductRequest = new { checkoutOrder.Guid };

            return await PostAsync<CheckoutOrder>("UpdateCheckoutOrder", checkoutProductRequest);
        }

        public async Task<CheckoutOrder> UpdateCheckoutOrderQuantity(string guid, string quantity)
        {
            // The quantity is sent as a string, under the JSON names "guid" and "quantity".
            var checkoutOrderLineItemQuantityRequest = new { guid, quantity };

            return await PostAsync<CheckoutOrder>("UpdateCheckoutOrderQuantity", checkoutOrderLineItemQuantityRequest);
        }

    }
}
