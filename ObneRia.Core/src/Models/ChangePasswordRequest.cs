/*
 * Carries an old and a new password for a password change, serialized under the camelCase keys
 * oldPassword and newPassword.
 */
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    public class ChangePasswordRequest
    {
        public ChangePasswordRequest(string OldPassword, string NewPassword)
        {
            this.OldPassword = OldPassword;
            this.NewPassword = NewPassword;
        }

        [JsonProperty("oldPassword")]
        public string OldPassword { get; set; }
        [JsonProperty("newPassword")]
        public string NewPassword { get; set; }
    }
}
