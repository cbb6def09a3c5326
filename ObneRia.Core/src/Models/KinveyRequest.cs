/*
 * Wraps any parameter object in a request that has a fresh call id. A reply is modeled as an HTTP
 * status code, a typed body and optional error details.
 */
using System;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    public class KinveyRequest
    {
        public KinveyRequest(object param) {
            this.Param = param;
            // Format "N" yields 32 hex digits without hyphens, new for every instance.
            this.CallId = Guid.NewGuid().ToString("N");
        }
        [JsonProperty("callId")]
        public string CallId { get; set; }
        [JsonProperty("param")]
        public object Param { get; set; }
    }

    public class KinveyResponse<T>
    {       
        public System.Net.HttpStatusCode StatusCode { get; set; }
        public T Body { get; set; }
        public KinveyError Error { get; set; }
    }

    public class KinveyError
    {
        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("debug")]
        public string Debug { get; set; }
    }
}
