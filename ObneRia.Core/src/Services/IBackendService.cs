/*
 * Service outcome statuses and a backend contract exposing an app id, base URL, HttpClient and
 * Session.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace ObneRia.Core.Services
{
    /// <summary>
    /// Conflict is the first member, so the enum's default value is Conflict, not Success.
    /// </summary>
    public enum ServiceReturnStatus
	{
		Conflict,
		ValidationError,
		Success,
		UnknownError
	}
    public interface IBackendService
    {
        string appId { get; }
        string baseUrl { get; }
		Task Session();
        HttpClient Client { get;}
    }
}
