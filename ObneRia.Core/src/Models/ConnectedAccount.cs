using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// A sign-in account linked to the customer; IdentityProvider names the provider, e.g.
    /// "facebook".
    /// </summary>
    public class ConnectedAccount
    {
        [JsonProperty("identityProvider")]
        public string IdentityProvider { get; set; }

        [JsonProperty("identityName")]
        public string IdentityName { get; set; }

        [JsonProperty("identityEmail")]
        public string IdentityEmail { get; set; }

        [JsonProperty("identityPicture")]
        public string IdentityPicture { get; set; }
    }
}
