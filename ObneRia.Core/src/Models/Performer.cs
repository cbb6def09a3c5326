using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// A performer listed on an event; its id links the event to the performer's other events.
    /// </summary>
    public class Performer
    {
        [JsonProperty("id")]
        public int Id { get; set; }
    }
}
