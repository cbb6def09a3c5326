using System.Globalization;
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
                // The numbers format with the invariant culture, so the decimal separator is always
                // a dot and the comma-separated pair stays intact.
                return string.Format(CultureInfo.InvariantCulture, "nearby({0},{1})", Latitude, Longitude);
            }
        }
    }
}
