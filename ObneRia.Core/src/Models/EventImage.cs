/*
 * Maps a snake_case JSON record: a name, an image string, and a performer id and a venue id.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    public class EventImage
    {

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }

        [JsonProperty("performer_id")]
        public int PerformerId { get; set; }

        [JsonProperty("venue_id")]
        public int VenueId { get; set; }
    }
}
