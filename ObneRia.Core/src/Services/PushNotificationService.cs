/*
 * Registers the device's push token with the backend under the customer's own path,
 * "AppCustomers/" plus the customer id and "/registerPNInfo", instead of the shared RPC path.
 */
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Repositories;

namespace ObneRia.Core.Services
{
    public class PushNotificationService : BaseService<object>, IPushNotificationService
    {
        readonly IBackendCredentialRepository backendCredentialRepository;

        public PushNotificationService(IBackendService backendService, IBackendCredentialRepository backendCredentialRepository)
            : base(backendService)
        {
            this.backendCredentialRepository = backendCredentialRepository;
        }

        public override string BasePath => "AppCustomers/";
        public override string CollectionName => "pushnotification";

        /// <summary>
        /// The static PushInfo flag gates the call. Nothing is sent when the flag is clear, and an
        /// empty pushId only clears it. A post that throws leaves the flag set, so a later call
        /// retries.
        /// </summary>
        public async Task RegisterUserPushNotificationToken(string pushId)
        {
            var customerId = backendCredentialRepository.CustomerId;

            if (!PushInfo.isPushIdUpdateRequired)
                return;

            if (string.IsNullOrEmpty(pushId))
            {
                PushInfo.isPushIdUpdateRequired = false;
                return;
            }

            var body = new { deviceType = SessionInfo.CurrentOS.ToString(), deviceToken = PushInfo.PushId };
            await PostAsync(customerId + "/registerPNInfo", body);
            PushInfo.isPushIdUpdateRequired = false;
        }
    }
}
