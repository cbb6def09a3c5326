/*
 * Owns the HttpClient that every service sends through and makes sure it carries an Authorization
 * header before each request. The base service calls Session ahead of each request. Session checks
 * reachability, and when no auth token is stored it gets one by posting a fresh random identifier
 * to the app's session endpoint, then stores the returned credentials in the credential
 * repository. The client is built lazily with a JSON Accept header and a base address ending in
 * "/api/", which relative paths such as "rpc/GetCountries" are resolved against.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;
using MvvmCross.Plugins.Network.Reachability;

namespace ObneRia.Core.Services
{
    public class BackendService : IBackendService
    {

        private readonly IBackendCredentialRepository credentialRepository;
        private readonly IMvxReachability reachability;

       
        // create HTTPClient instance (reusable)
        private HttpClient _httpClient;
        
        public string appId => "YOUR_KINVEY_APP_ID";
        public string baseUrl
        {
            get
            {
                return ServiceUtility.hostBaseUrl + "/api";
            }
        }
        public string token => ServiceUtility.hostAppToken;
        /// <summary>
        /// Built on first access and reused afterwards; BaseAddress must end in "/" so relative
        /// paths are appended after "/api" instead of replacing that last segment.
        /// </summary>
        public HttpClient Client
        {
            get
            {
                if (_httpClient == null)
                {
                    _httpClient = new HttpClient();
                    
                    _httpClient.DefaultRequestHeaders.Accept.Add(
                        new MediaTypeWithQualityHeaderValue("application/json"));
                        
                    _httpClient.BaseAddress = new Uri(baseUrl + "/");
                }

                return _httpClient;
            }
        }

        public BackendService(IBackendCredentialRepository credentialRepository, IMvxReachability reachability)
        {
            this.credentialRepository = credentialRepository;
            this.reachability = reachability;
        }

        /// <summary>
        /// Throws before any request if the host is unreachable. When a token is already stored,
        /// this only resets the Authorization header, so repeated calls make no extra network round
        /// trip.
        /// </summary>
        public async Task Session()
        {
            var authToken = credentialRepository.AuthToken;

            if (!reachability.IsHostReachable(baseUrl))
            {
                throw new ReachabilityErrorServiceException();
            }

            if (string.IsNullOrEmpty(authToken))
            {
                // The app token authorises the session request itself; it is replaced by the user
                // token at the end of this method.
                Client.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue(token);
                string requestUrl = $"Apps/{ServiceUtility.AppId}/session";

                // The "N" format gives 32 hex digits with no hyphens, and a new value is generated
                // each time a session is created.
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]
                {
                        new KeyValuePair<string, string>("uuid", System.Guid.NewGuid().ToString("N")),
                    });
                var response = await Client.PostAsync(requestUrl, content);
                response.EnsureSuccessStatusCode();
                var responseContent = await response.Content.ReadAsStringAsync();
                var sessionCredential = JsonConvert.DeserializeObject<BackendSessionCredential>(responseContent);
                // Rejects a successful reply that has no token; storing an empty one would make
                // every later call request a new session.
                if (sessionCredential == null || string.IsNullOrEmpty(sessionCredential.AuthToken))
                {
                    throw new HttpRequestException("Session response did not contain an auth token.");
                }

                credentialRepository.Username = sessionCredential.Username;
                credentialRepository.Password = sessionCredential.Password;
                authToken = sessionCredential.AuthToken;
                credentialRepository.AuthToken = authToken;
                credentialRepository.CustomerId = sessionCredential.CustomerId;
            }

            // Reached on both paths, so once Session returns normally the header holds either the
            // stored token or the newly issued one.
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(authToken);
        }
    }
}
