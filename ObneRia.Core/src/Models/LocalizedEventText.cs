using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// Localized name of an event and of the venue, city and state embedded in it.
    /// </summary>
    public class LocalizedEventText
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
