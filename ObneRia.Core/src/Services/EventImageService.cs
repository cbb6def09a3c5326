/*
 * Looks up an event image by posting the caller's EventImage as the request to "rpc/GetImage" and
 * returning the server's EventImage reply. Nothing is cached.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;


namespace ObneRia.Core.Services
{
    public class EventImageService : BaseService<EventImage>, IEventImageService
    {
        public EventImageService(IBackendService backendService) : base(backendService)
        {

        }

        public override string BasePath => "rpc/";

        public override string CollectionName => "eventimages";

        public async Task<EventImage> GetEventImage(EventImage eventImageRequest)
        {
            return await PostAsync<EventImage>("GetImage", eventImageRequest);
        }
    }
}
