/*
 * Calls the backend's membership methods to read membership info, get a payment client token and
 * check out a membership with a payment nonce.
 */
using ObneRia.Core.Models;
using System;
using System.Threading.Tasks;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;
using ObneRia.Core.HelperClasses;

namespace ObneRia.Core.Services
{
    public class MembershipService : BaseService<User>, IMembershipService
    {
        public MembershipService(IBackendService backendService)
            : base(backendService)
        {
        }

        public override string BasePath => "rpc/";
        public override string CollectionName => "member";

        public async Task<MembershipInfoResponse> GetMembershipInfo()
        {
            return await PostAsync<MembershipInfoResponse>("GetMembershipInfo");
        }

        public async Task<PurchaseTokenResponse> GetPaymentClientToken()
        {
            return await PostAsync<PurchaseTokenResponse>("GetPaymentClientToken");
        }

        public async Task CheckoutMembership(string nonce)
        {
            // The referral link is sent only when the install was referred and has a non-empty
            // source link; otherwise an empty string goes in its place.
            var body = new { paymentMethodNonce = nonce, referralLink = InstallInfo.IsReferred && !string.IsNullOrEmpty(InstallInfo.SourceLink) ? InstallInfo.SourceLink : "" };
            await PostAsync("CheckoutMembership", body);
        }
    }

    /// <summary>
    /// Token data returned by GetPaymentClientToken, read from the clientToken and
    /// applepayMerchantIdentifier keys.
    /// </summary>
    public class PurchaseTokenResponse
    {
        public PurchaseTokenResponse()
        {
        }

        [JsonProperty("clientToken")]
        public string ClientToken { get; set; }

        [JsonProperty("applepayMerchantIdentifier")]
        public string ApplepayMerchantIdentifier { get; set; }
    }
}
