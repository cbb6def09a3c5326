/*
 * Describes the JSON error body a backend call can return. It holds a short error and a
 * description, plus a nested debug object with a name, a message and a numeric status code.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Services
{
    public class CustomHttpErrorResponse
    {
        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("debug")]
        public DebugModel Debug { get; set; }

        public class DebugModel
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("message")]
            public string Message { get; set; }

            [JsonProperty("statusCode")]
            public int StatusCode { get; set; }
        }
    }
}
