/*
 * Asynchronous membership contract: read membership info, get a payment client token, and check
 * out with a nonce string.
 */
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IMembershipService
    {
        Task<MembershipInfoResponse> GetMembershipInfo();
        Task CheckoutMembership(string nonce);
        Task<PurchaseTokenResponse> GetPaymentClientToken();
    }
}
