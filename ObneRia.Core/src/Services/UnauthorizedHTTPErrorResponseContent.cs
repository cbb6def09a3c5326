/*
 * Maps the JSON body of an unauthorized response: a numeric status code, an error name, a message
 * and a string code.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Services
{
    public class UnauthorizedHTTPErrorResponseContent
    {
        [JsonProperty("statusCode")]
        public int StatusCode { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
