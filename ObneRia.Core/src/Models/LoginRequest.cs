/*
 * Holds login credentials. With no JsonProperty attributes, the lowercase property names
 * themselves become the serialized keys.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    public class LoginRequest
    {
        public LoginRequest(string username, string password)
        {
            this.username = username;
            this.password = password;
        }

        public string username { get; set; }
        public string password { get; set; }
    }
}
