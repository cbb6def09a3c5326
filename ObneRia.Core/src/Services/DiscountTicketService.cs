/*
 * Fetches discount tickets straight from the server's "rpc/GetDiscountTickets" endpoint on every
 * call. Nothing is cached locally, and no request body is sent.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObneRia.Core.Services
{
	public class DiscountTicketService : BaseService<List<DiscountTicket>>, IDiscountTicketService
	{
		public DiscountTicketService(IBackendService backendService) : base(backendService)
		{
		}

		public override string BasePath => $"rpc/";

		public override string CollectionName => "discountTicket";

		public async Task<List<DiscountTicket>> GetDiscountTickets()
		{
			return await PostAsync<List<DiscountTicket>>("GetDiscountTickets");
		}
	}
}
