/*
 * Asynchronous referral contract returning the links as one string and the info as a
 * ReferralObject.
 */
using System.Threading.Tasks;

namespace ObneRia.Core.Services
{
    public interface IReferralService
    {
		Task<string> GetUserReferralLinks();
        Task<ReferralObject> GetReferralInfo();
    }
}
