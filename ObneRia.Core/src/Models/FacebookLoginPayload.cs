using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// What a Facebook sign-in hands to the backend: the access token it returned.
    /// </summary>
    public class FacebookLoginPayload
    {
        [JsonProperty("accessToken")]
        public string AccessToken { get; set; }
    }
}
