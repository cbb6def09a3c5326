/*
 * JSON shape of a backend session credential; AuthToken is bound to the "sessionToken" key, so the
 * C# and JSON names differ.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    public class BackendSessionCredential
    {
        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("sessionToken")]
        public string AuthToken { get; set; }

        [JsonProperty("customerId")]
        public string CustomerId { get; set; }
    }
}
