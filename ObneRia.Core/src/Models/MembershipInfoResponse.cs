/*
 * Deserializes membership pricing: one membership price, a list of tier prices, and template
 * strings for the membership message and the purchase and decline buttons.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObneRia.Core.Models
{
    public class MembershipInfoResponse
    {
        [JsonProperty("membershipPrice")]
        public double MembershipPrice { get; set; }
        [JsonProperty("tierPrices")]
        public List<TierPrice> TierPrices { get; set; }
        /// <summary>
        /// Templates arrive as raw text, and nothing here fills them in.
        /// </summary>
        [JsonProperty("membershipMessageTemplate")]
        public string MembershipMessageTemplate { get; set; }
        [JsonProperty("membershipPurchaseButtonTemplate")]
        public string MembershipPurchaseButtonTemplate { get; set; }
        [JsonProperty("membershipDeclineButtonTemplate")]
        public string MembershipDeclineButtonTemplate { get; set; }
    }
}
