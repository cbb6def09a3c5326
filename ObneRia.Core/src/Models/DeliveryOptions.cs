using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// The ways a ticket listing can be delivered, one flag per delivery type.
    /// </summary>
    public class DeliveryOptions
    {
        [JsonProperty("eTickets")]
        public bool ETickets { get; set; }

        [JsonProperty("instantDownload")]
        public bool InstantDownload { get; set; }

        [JsonProperty("localPickup")]
        public bool LocalPickup { get; set; }

        [JsonProperty("mobileEntry")]
        public bool MobileEntry { get; set; }

        /// <summary>
        /// Display text of the set flags joined by ", ", e.g. "Mobile"; empty when none is set.
        /// </summary>
        public string GetOption()
        {
            var options = new List<string>();
            if (ETickets) options.Add("E-Tickets");
            if (InstantDownload) options.Add("Instant Download");
            if (LocalPickup) options.Add("Local Pickup");
            if (MobileEntry) options.Add("Mobile");
            return string.Join(", ", options);
        }
    }
}
