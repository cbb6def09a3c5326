/*
 * Carries a single script string read from the JSON key script.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    public class WebviewScriptResponse
    {
        [JsonProperty("script")]
        public string Script { get; set; }
    }
}
