/*
 * Registers the user's push notification token, passed as a string, asynchronously.
 */
using System.Threading.Tasks;

namespace ObneRia.Core.Services
{
    public interface IPushNotificationService
    {
		Task RegisterUserPushNotificationToken(string pushId);
    }
}
