/*
 * Maps the snake_case JSON key client_token onto ClientToken.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class PaymentToken
	{
		[JsonProperty("client_token")]
		public string ClientToken {get; set;}
	}
}
