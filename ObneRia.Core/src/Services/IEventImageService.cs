/*
 * Fetches an EventImage asynchronously, using another EventImage instance as the request.
 */
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IEventImageService
    {
        Task<EventImage> GetEventImage(EventImage eventImageRequest);
    }
}
