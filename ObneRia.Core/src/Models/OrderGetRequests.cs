/*
 * Pages through orders 25 at a time, with past orders included: LoadCount 2 gives offset 50.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class OrderGetRequests
	{
		public OrderGetRequests(int LoadCount)
		{
			this.limit = 25;
			this.includePastOrders = true;
			this.offset = LoadCount * this.limit;
		}
		public bool includePastOrders { get; set; }
		public int offset { get; set; }
		public int limit { get; set; }
	}
}
