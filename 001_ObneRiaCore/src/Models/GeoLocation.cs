using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// Query gives the nearby() filter, e.g. "nearby(30.27,-97.74)".
    /// </summary>
    public class GeoLocation
    {
        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }

        [JsonProperty("distance")]
        public Distance Distance { get; set; }

        [JsonIgnore]
        public string Query
        {
            get {
                // The numbers format with the current culture, so a comma decimal separator gives
                // "30,27" and breaks the comma-separated pair.
                return string.Format("nearby({0},{1})", Latitude, Longitude);
            }
        }
    }
}
