using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// The signed-in customer as the account calls return it; one row per user, with the
    /// membership kept as JSON text in MembershipBlobbed. A null Membership means not a member.
    /// </summary>
    public class User
    {
        [PrimaryKey]
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("emailVerified")]
        public bool EmailVerified { get; set; }

        /// <summary>
        /// Only compared with null; its content is kept as it came.
        /// </summary>
        [JsonProperty("membership"), TextBlob("MembershipBlobbed")]
        public object Membership { get; set; }

        [JsonIgnore]
        public string MembershipBlobbed { get; set; }
    }
}
