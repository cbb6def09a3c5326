using System.Threading.Tasks;
using ObneRia.Core.Repositories;
using ObneRia.Core.Services;
using MvvmCross.Platform;

namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// The device's push id, kept as PNToken in the credential repository. Setting a different id
    /// flags it for registration with the backend, which UpdatePushInfo then does.
    /// </summary>
    public static class PushInfo
    {
        static IBackendCredentialRepository CredentialRepository => Mvx.Resolve<IBackendCredentialRepository>();

        /// <summary>
        /// Set by the push service once the id has been registered, or when there is none.
        /// </summary>
        public static bool isPushIdUpdateRequired { get; set; }

        public static string PushId
        {
            get => CredentialRepository.PNToken;
            set
            {
                if (value != CredentialRepository.PNToken)
                {
                    CredentialRepository.PNToken = value;
                    isPushIdUpdateRequired = true;
                }
            }
        }

        /// <summary>
        /// Registers the push id with the backend when it is flagged; does nothing otherwise.
        /// </summary>
        public static async Task UpdatePushInfo()
        {
            await Mvx.Resolve<IPushNotificationService>().RegisterUserPushNotificationToken(PushId);
        }
    }
}
