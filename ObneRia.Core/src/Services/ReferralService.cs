/*
 * Reads the user's referral link and referral info from the backend. Both calls post no body and
 * get a ReferralObject back.
 */
using System.Threading.Tasks;

namespace ObneRia.Core.Services
{
    public class ReferralService : BaseService<ReferralObject> , IReferralService
    {
        public ReferralService(IBackendService backendService)
            : base(backendService)
        {
        }

        public override string BasePath => "rpc/";
        public override string CollectionName => "referral";

        /// <summary>
        /// Only the url of the returned object is passed on; rewardPrice is dropped.
        /// </summary>
        public async Task<string> GetUserReferralLinks()
        {
            var referral = await PostAsync("GetUserReferralLink", null);
            return referral.url;
        }

        public async Task<ReferralObject> GetReferralInfo()
        {
            return await PostAsync("GetReferralInfo", null);
        }
    }

    public class ReferralObject
    {
        public string url { get; set; }
        public double rewardPrice { get; set; }
    }
}
