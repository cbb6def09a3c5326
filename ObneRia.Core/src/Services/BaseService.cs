/*
 * Provides the shared HTTP plumbing that each service subclass uses to reach the backend through
 * IBackendService's single HttpClient. Every request method first awaits backendService.Session()
 * so the Authorization header is set, then builds a path relative to the client's base address.
 * The collection methods use "appdata/{appId}/{CollectionName}/" and wrap replies in a typed
 * response envelope, while the Post and Get helpers combine BasePath with an endpoint name.
 * Payloads go out as UTF-8 JSON with null members left out, and query strings are built from an
 * object's non-null properties by reflection. The Post helpers pass each response through
 * ServiceException so listed error statuses surface as typed exceptions; the other methods
 * deserialize whatever body comes back.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using Newtonsoft.Json;
using System.Net;

namespace ObneRia.Core.Services
{
    /// <summary>
    /// Request body shape with a single identifier field, serialized under the lowercase JSON name
    /// "uuid".
    /// </summary>
    public class KinveyClientCredentials
    {
        [JsonProperty(PropertyName = "uuid")]
        public string UUID { get; set; }
    }

    /// <summary>
    /// Shape of the body read on 401 replies; ServiceException checks Error.Code to tell a
    /// missing-authorization failure apart from other unauthorized ones.
    /// </summary>
    public class UnauthorizedHTTPErrorResponse
    {
        [JsonProperty(PropertyName = "error")]
        public UnauthorizedHTTPErrorResponseContent Error { get; set; }
    }


    /// <summary>
    /// T is the type that each subclass's default calls deserialize into, such as
    /// List&lt;Address&gt;. The generic PostAsync&lt;J&gt; and GetAsync&lt;J&gt; let a subclass
    /// read other shapes from the same endpoints.
    /// </summary>
    public abstract class BaseService<T> : IBaseService<T>
    {

        public abstract string BasePath { get; }

        public abstract string CollectionName { get; }

        public IBackendService backendService { get; }

        /// <summary>
        /// Example: with CollectionName "address" this is "appdata/{appId}/address/". It has no
        /// leading slash, so it resolves under the client's "/api/" base.
        /// </summary>
        private string CollectionPath => $"appdata/{backendService.appId}/{CollectionName}/";
        public BaseService(IBackendService backendService)
        {
            this.backendService = backendService;
        }

        /// <summary>
        /// NullValueHandling.Ignore drops null properties from the JSON. MissingMemberHandling only
        /// affects deserialization, so it has no effect when serializing.
        /// </summary>
        static StringContent ConvertToStringContent(object payload)
        {
            return new StringContent(JsonConvert.SerializeObject(payload,
                 new JsonSerializerSettings()
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore

                    }),
                 System.Text.Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Reads the whole body as a string and maps it onto the envelope type; JSON members with
        /// no matching property are skipped instead of raising an error.
        /// </summary>
        static async Task<KinveyResponse<T>> ConvertToKinveyResponseAsync(HttpResponseMessage responseMessage)
        {

            return JsonConvert.DeserializeObject<KinveyResponse<T>>(
                await responseMessage.Content.ReadAsStringAsync(),
                new JsonSerializerSettings()
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore
                    
                });
        }

        /// <summary>
        /// The entity is serialized before the session call, so a payload that cannot be serialized
        /// fails without any network traffic.
        /// </summary>
        public async Task<KinveyResponse<T>> CreateAsync(T entity)
        {
            var httpContent = ConvertToStringContent(entity);
            await backendService.Session();
            return await ConvertToKinveyResponseAsync(await backendService.Client.PostAsync(CollectionPath, httpContent));
        }

        /// <summary>
        /// The PUT goes to the collection path itself, with no entity identifier in the URL.
        /// </summary>
        public async Task<KinveyResponse<T>> UpdateAsync(T entity)
        {
            var httpContent = ConvertToStringContent(entity);
            await backendService.Session();
            return await ConvertToKinveyResponseAsync(await backendService.Client.PutAsync(CollectionPath, httpContent));
        }

        /// <summary>
        /// A null requestParam sends the DELETE to the bare collection path; otherwise the object's
        /// non-null properties become the query string.
        /// </summary>
        public async Task<KinveyResponse<T>> DeleteAsync(object requestParam)
        {
            await backendService.Session();
            string requestUrl;
            if (requestParam != null)
                requestUrl = $"{CollectionPath}?{GetQueryString(requestParam)}";
            else
                requestUrl = $"{CollectionPath}";
            return await ConvertToKinveyResponseAsync(await backendService.Client.DeleteAsync(requestUrl));
        }

        public async Task<KinveyResponse<T>> ReadAsync(object requestParam = default(object))
        {
            await backendService.Session();
            var requestUrl = requestParam == null
                                ? $"{CollectionPath}"
                                : $"{CollectionPath}?{GetQueryString(requestParam)}";
            return await ConvertToKinveyResponseAsync(await backendService.Client.GetAsync(requestUrl));
        }


        /// <summary>
        /// Deserializes into the service's own T and otherwise runs the same steps as
        /// PostAsync&lt;J&gt; with J equal to T.
        /// </summary>
        public async Task<T> PostAsync(string urlPath = "", object payload = null)
        {
            try
            {
                // Awaited inside the try, so reachability and session failures are also logged
                // before they are rethrown.
                await backendService.Session();

                var requestUrl = BasePath + urlPath;

                StringContent httpContent = null;
                // A null payload posts no body at all; parameterless endpoints such as
                // "GetUserAddresses" are called this way.
                if (payload != null)
                {
                    httpContent = new StringContent(JsonConvert.SerializeObject(payload,
                         new JsonSerializerSettings()
                        {
                            MissingMemberHandling = MissingMemberHandling.Ignore,
                            NullValueHandling = NullValueHandling.Ignore
                            
                        }),
                         System.Text.Encoding.UTF8, "application/json");
                }

                var response = await backendService.Client.PostAsync(requestUrl, httpContent);

                // Throws a typed exception for the statuses ServiceException lists; any other
                // status falls through to deserialization of the body.
                await ServiceException.ThrowServiceException(response);

                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(),
                    new JsonSerializerSettings()
                    {
                        MissingMemberHandling = MissingMemberHandling.Ignore,
                        NullValueHandling = NullValueHandling.Ignore
                        
                    });
            }
            catch (Exception ex)
            {
                // Logs with an empty message, and the bare throw rethrows the same exception with
                // its original stack trace intact.
                ExceptionUtility.Log(ex, "");
                throw;
            }
        }


        public async Task<J> PostAsync<J>(string urlPath = "", object payload = null)
        {            
            try
            {
                await backendService.Session();

                var requestUrl = BasePath + urlPath;

                StringContent httpContent = null;
                if (payload != null)
                {
                    httpContent = new StringContent(JsonConvert.SerializeObject(payload,
                         new JsonSerializerSettings()
                         {
                             MissingMemberHandling = MissingMemberHandling.Ignore,
                             NullValueHandling = NullValueHandling.Ignore

                         }),
                         System.Text.Encoding.UTF8, "application/json");
                }

                var response = await backendService.Client.PostAsync(requestUrl, httpContent);

                await ServiceException.ThrowServiceException(response);

                return JsonConvert.DeserializeObject<J>(await response.Content.ReadAsStringAsync(),
                    new JsonSerializerSettings()
                    {
                        MissingMemberHandling = MissingMemberHandling.Ignore,
                        NullValueHandling = NullValueHandling.Ignore
                        
                    });
            }
            catch (Exception ex)
            {
                ExceptionUtility.Log(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same steps as PostAsync&lt;J&gt;, except that noBasePath true posts to urlPath exactly
        /// as given, still relative to the client's base address.
        /// </summary>
        public async Task<J> PostAsyncCustomToken<J>(string urlPath = "", object payload = null, bool noBasePath = false)
        {
            try
            {
                await backendService.Session();

                var requestUrl = noBasePath == false ? BasePath + urlPath : urlPath;

                StringContent httpContent = null;
                if (payload != null)
                {
                    httpContent = new StringContent(JsonConvert.SerializeObject(payload,
                         new JsonSerializerSettings()
                         {
                             MissingMemberHandling = MissingMemberHandling.Ignore,
                             NullValueHandling = NullValueHandling.Ignore

                         }),
                         System.Text.Encoding.UTF8, "application/json");
                }

                var response = await backendService.Client.PostAsync(requestUrl, httpContent);

                await ServiceException.ThrowServiceException(response);

                return JsonConvert.DeserializeObject<J>(await response.Content.ReadAsStringAsync(),
                    new JsonSerializerSettings()
                    {
                        MissingMemberHandling = MissingMemberHandling.Ignore,
                        NullValueHandling = NullValueHandling.Ignore
                        
                    });
            }
            catch (Exception ex)
            {
                ExceptionUtility.Log(ex, "");
                throw;
            }
        }


        /// <summary>
        /// ConfigureAwait(false) means the code after each await in this method does not resume on
        /// the caller's synchronization context.
        /// </summary>
        public async Task<T> GetAsync(string urlPath = "", object payload = null)
        {
            await backendService.Session();

            var requestUrl = BasePath + urlPath;
            // A null payload leaves the URL unchanged. Example: urlPath "X" with payload new { Id
            // = 5 } on an "rpc/" service gives "rpc/X?Id=5".
            if (payload == null)
                requestUrl = $"{requestUrl}";
            else
                requestUrl = $"{requestUrl}?{GetQueryString(payload)}";
            HttpResponseMessage response = await backendService.Client.GetAsync(requestUrl).ConfigureAwait(false);
            string responseData = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return JsonConvert.DeserializeObject<T>(responseData,
                new JsonSerializerSettings()
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore

                });
        }

        /// <summary>
        /// noBasePath works as in PostAsyncCustomToken, so a subclass can reach paths outside its
        /// own BasePath.
        /// </summary>
        public async Task<J> GetAsync<J>(string urlPath = "", object payload = null, bool noBasePath = false)
        {
            await backendService.Session();

            var requestUrl = noBasePath == false ? BasePath + urlPath : urlPath;
            if (payload == null)
                requestUrl = $"{requestUrl}";
            else
                requestUrl = $"{requestUrl}?{GetQueryString(payload)}";
            HttpResponseMessage response = await backendService.Client.GetAsync(requestUrl).ConfigureAwait(false);
            string responseData = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return JsonConvert.DeserializeObject<J>(responseData,
                new JsonSerializerSettings()
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore

                });
        }


        /// <summary>
        /// Skips properties whose value is null and URL-encodes only the values, joining pairs with
        /// "&amp;". Example: new { Id = 5, Name = "a b" } gives "Id=5&amp;Name=a+b". An object
        /// whose properties are all null gives an empty string, so the caller's URL ends in "?".
        /// </summary>
        private static string GetQueryString(object obj)
        {
            var properties = from p in obj.GetType().GetRuntimeProperties()
                             where p.GetValue(obj, null) != null
                             select p.Name + "=" + WebUtility.UrlEncode(p.GetValue(obj, null).ToString());

            return string.Join("&", properties.ToArray());
        }

    }
}
