/*
 * Turns an HTTP response's status code into a typed exception so callers can react to specific
 * failures. Statuses it does not list, successes included, return normally. For 401 and for the
 * custom status 550, it reads the response body to choose a narrower exception. BaseService's Post
 * helpers await it right after each request and before they read the body.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ObneRia.Core.Services
{
    public static class ServiceException
    {
        /// <summary>
        /// Returns only when the status matches none of the cases below; every listed case ends in
        /// a throw.
        /// </summary>
        public static async Task ThrowServiceException(HttpResponseMessage responseMessage)
        {
            switch (responseMessage.StatusCode)
            {
                case System.Net.HttpStatusCode.NotFound:
                    throw new NotFoundServiceException();
                case System.Net.HttpStatusCode.BadRequest:
                    throw new BadRequestServiceException();
                case System.Net.HttpStatusCode.Unauthorized:

                    // Writes the response message, meaning its status line and headers, to the
                    // console before the body is read.
                    Console.WriteLine(responseMessage);

                    var unauthorizedResponse = JsonConvert.DeserializeObject<UnauthorizedHTTPErrorResponse>(
                        await responseMessage.Content.ReadAsStringAsync(),
                        new JsonSerializerSettings()
                        {
                            MissingMemberHandling = MissingMemberHandling.Ignore,
                            NullValueHandling = NullValueHandling.Ignore
                            
                        });

                    // Only an error code of exactly "AUTHORIZATION_REQUIRED" gives
                    // AuthorizationTokenErrorServiceException. An empty body, a missing error
                    // object or any other code falls through to UnAuthorizedServiceException.
                    if (unauthorizedResponse != null)
                    {
                        if (unauthorizedResponse.Error != null)
                        {
                            if (unauthorizedResponse.Error.Code == "AUTHORIZATION_REQUIRED")
                            {
                                throw new AuthorizationTokenErrorServiceException();
                            }                            
                        }
                    }

                    throw new UnAuthorizedServiceException();

                case System.Net.HttpStatusCode.Forbidden:
                    throw new ForbiddenServiceException();
                case System.Net.HttpStatusCode.MethodNotAllowed:
                    throw new MethodNotAllowedServiceException();
                case System.Net.HttpStatusCode.NotImplemented:
                    throw new NotImplementedServiceException();
                case System.Net.HttpStatusCode.Conflict:
                    throw new AlreadyCreatedServiceException();
                // 550 is not a standard status, so it is cast from an int. The body's
                // Debug.StatusCode decides between a conflict and a generic runtime error.
                case (System.Net.HttpStatusCode)550:
                    var customError = JsonConvert.DeserializeObject<CustomHttpErrorResponse>(
                       await responseMessage.Content.ReadAsStringAsync(),
                       new JsonSerializerSettings()
                       {
                           MissingMemberHandling = MissingMemberHandling.Ignore,
                           NullValueHandling = NullValueHandling.Ignore
                           
                       });

                    Console.WriteLine(customError);

                    // The catch logs whichever exception the block raises and rethrows it
                    // unchanged. A 409 inside the debug data maps to the same exception as a real
                    // 409 Conflict.
                    try
					{
                        if (customError.Debug.StatusCode == 409)
                        {
                            throw new AlreadyCreatedServiceException();
                        }
                        else
                        {
                            throw new RuntimeErrorServiceException();
                        }
                    }
					catch (Exception ex)
					{
						ExceptionUtility.Log(ex,"");
						throw;
					}

                // Success codes and any unlisted error codes end up here, so the caller goes on to
                // deserialize the body.
                default:
                    break;
            }
        }
    }
}
