/*
 * Holds the app's fixed configuration values and the wrappers through which callers run service
 * calls. Most properties return constants. The host base URL comes from an environment variable
 * with a fixed fallback, and the domain, web and policy URLs are derived from it or from the
 * checkout host by string replacement. The build id and UI version are read lazily from the
 * backend credential repository and cached in static fields. The ExecuteAsync overloads run a
 * caller's function, hide the loading mask, show a per-error alert when a title is given, and
 * retry once after clearing stored credentials when the token is rejected.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using ObneRia.Core.Repositories;
using ObneRia.Core.Services;

namespace ObneRia.Core
{
    public static class ServiceUtility
    {
        /// <summary>
        /// Empty means the value has not been read yet; the StoredBuildId getter fills it from the
        /// repository.
        /// </summary>
        static string storedBuildId = "";
        /// <summary>
        /// Marker for "not read yet"; see the CustomizableUIVersion getter.
        /// </summary>
        static int customizableUIVersion = -1;

        public static bool isSandbox
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Fixed to Production; the getter returns none of the enum's other values.
        /// </summary>
        public static Environment currentEnvironment
        {
            get
            {
                return Environment.Production;
            }
        }

        public enum Environment
        {
            Sandbox,
            Production,
            Development
        }

		public static string hostBaseUrl
		{
			get{
				// Written out in full because the nested Environment enum hides System.Environment
				// inside this class. The fallback applies only when the variable is unset; a
				// variable set to an empty string is returned as empty, and HostDomain then
				// returns empty too.
				var url = System.Environment.GetEnvironmentVariable("OBNERIA_HOST_BASE_URL") ?? "https://appmaker.eventtix.example";
				return url;
			}
		}

		public static string HostDomain
		{
			get{
                
                if(!string.IsNullOrEmpty(hostBaseUrl))
                {
                    return hostBaseUrl.Replace("https://", "");
                }

				return "";
			}
		}

        public static string BuildId
        {
            get
            {
				return "YOUR_BUILD_ID";
            }
        }

		public static string AppId
        {
			get
			{
				return "YOUR_APP_ID";
			}
        }

        public static string hostAppToken
		{
            get
			{
				return "YOUR_HOST_APP_TOKEN";
			}
		}

		/// <summary>
		/// A bare host name without a scheme; WebBaseUrl derives the site domain from it.
		/// </summary>
		public static string CheckoutBaseUrl
		{
			get{
				return "checkout.eventtix.example";
			}
		}

		public static string SupportPhoneNumber
		{
			get
			{
				return "+15555550100";
			}
		}

		public static string AppName
		{
			get
			{
				return "EventTix";
			}
		}

        public static string StoredBuildId
        {
            get
            {
                // The repository is read only while the cached field is empty, so if the
                // repository itself holds an empty build id, every get reads it again.
                if (string.IsNullOrEmpty(storedBuildId))
                {
                    storedBuildId = credentialRepository.BuildId;
                }
                return storedBuildId;
            }
            set
            {
                credentialRepository.BuildId = value;
            }
        }

        public static int CustomizableUIVersion
        {
            get
            {
                // The repository is read only while the field holds -1, so a stored version of -1
                // is read again on every get; any other value is cached after the first read.
                if (customizableUIVersion == -1)
                {
                    customizableUIVersion = credentialRepository.CustomizableUIVersion;
                }
                return customizableUIVersion;
            }
            set
            {
                credentialRepository.CustomizableUIVersion = value;
            }
        }

		public static string WebBaseUrl
		{
			get
			{
                if(!string.IsNullOrEmpty(CheckoutBaseUrl))
                {
                    // Removes the "checkout." label, so a host of the form checkout.<domain>
                    // becomes <domain>; every occurrence of that text is replaced.
                    return CheckoutBaseUrl.Replace("checkout.", "");
                }

				return "";
			}
		}


		public static string PrivacyPolicyUrl
		{
			get
			{
                if (!string.IsNullOrEmpty(WebBaseUrl))
                {
                    if (AppName.ToLower().Equals("eventtix"))
                    {
                        return $"https://www.{WebBaseUrl}/en/policies#privacy-policy";
                    }
                    else
                    {
                        return $"https://www.{WebBaseUrl}/policies#privacy";
                    }
                }

                return "";
			}
		}

        public static string DoNotSellMyInformationUrl
		{
			get
			{
				// Chosen the same way as PrivacyPolicyUrl, with its own pair of page paths.
				if (!string.IsNullOrEmpty(WebBaseUrl))
				{
					if (AppName.ToLower().Equals("eventtix"))
					{
						return $"https://www.{WebBaseUrl}/en/policies#california-privacy";
					}
					else
					{
                        return $"https://www.{WebBaseUrl}/policies#california";
					}
				}

				return "";
			}
		}


        private static IBackendCredentialRepository _credentialRepository;
        /// <summary>
        /// Resolved from the MvvmCross container on first access and then cached, so StoredBuildId,
        /// CustomizableUIVersion and the token handling in ExecuteAsync all need the container set
        /// up first.
        /// </summary>
        private static IBackendCredentialRepository credentialRepository
        {
            get
            {
				if (_credentialRepository == null)
				{
					_credentialRepository = Mvx.Resolve<IBackendCredentialRepository>();
				}
                return _credentialRepository;
            }
        }

		/// <summary>
		/// Runs func synchronously. Any exception is logged and shown in an alert with an empty
		/// title and message, and default(T) is returned, for example null for a reference type or
		/// 0 for int.
		/// </summary>
		public static T Execute<T>(bool showLoading = false, string alertSuccessTitle = "", string alertSuccessMessage = "", Func<T> func = null)
		{
			try
			{
				return func.Invoke();
			}
			catch(Exception e)
			{
                e.Log().Display();
                return default(T);
			}
		}

		/// <summary>
		/// Same handling as the generic Execute, for an action with no result: a failure is logged
		/// and alerted, and the call returns normally.
		/// </summary>
		public static void Execute(bool showLoading = false, string alertSuccessTitle = "", string alertSuccessMessage = "", Action func = null)
		{
            try
			{
				func.Invoke();
			}
			catch(Exception e)
			{
				e.Log().Display();
			}
		}

        /// <summary>
        /// The short forms the view models use: the call alone, or with showLoading.
        /// </summary>
        public static Task<T> ExecuteAsync<T>(Func<Task<T>> execute, bool showLoading = false) => ExecuteAsync<T>(showLoading, func: execute);
        /// <summary>
        /// Both short forms forward to the full overload with only showLoading and the function
        /// set. Success and per-error alerts therefore stay off and most failures are only logged.
        /// A reachability failure still shows its fixed alert, and a rejected token still triggers
        /// the single retry.
        /// </summary>
        public static Task<T> ExecuteAsync<T>(bool showLoading, Func<Task<T>> exec) => ExecuteAsync<T>(showLoading, func: exec);

        /// <summary>
        /// Runs func and routes the outcome. On success it hides the mask, awaits the success alert
        /// if a title is set, then runs at most one follow-up action. On one of the listed
        /// exceptions it logs, hides the mask and alerts only if that error's title is non-empty.
        /// Exception types not listed in the catch blocks propagate to the caller, and so does any
        /// exception thrown inside a catch block.
        /// </summary>
        public async static Task<T> ExecuteAsync<T>(
			bool showLoading = false
			, string alertSuccessTitle = ""
			, string alertSuccessMessage = ""
            , string alertSuccessOkText = ""
            , Action alertSuccessOkAction = null
            , Func<Task> alertSuccessOkActionAsync = null
			, string alertAlreadyCreatedExceptionTitle = ""
			, string alertAlreadyCreatedExceptionMessage = ""
			, string alertRuntimeErrorExceptionTitle = ""
			, string alertRuntimeErrorExceptionMessage = ""
			, string alertNotFoundExceptionTitle = ""
			, string alertNotFoundExceptionMessage = ""
			, string alertBadRequestExceptionTitle = ""
			, string alertBadRequestExceptionMessage = ""
			, string alertUnAuthorizedExceptionTitle = ""
			, string alertUnAuthorizedExceptionMessage = ""
            , Action alertUnAuthorizedExceptionAction = null
            , Func<Task> alertUnAuthorizedExceptionActionAsync = null
			, string alertForbiddenExceptionTitle = ""
			, string alertForbiddenExceptionMessage = ""
			, string alertMethodNotAllowedExceptionTitle = ""
			, string alertMethodNotAllowedExceptionMessage = ""
			, string alertMethodNotImplementedExceptionTitle = ""
			, string alertMethodNotImplementedExceptionMessage = ""
            , Func<Task> serviceCompletedActionAsync = null
			, Func<Task<T>> func = null
			, bool isRetry = false
		)
        {
            // Set only by func or by the retry. If func throws, it stays default(T) and is
            // returned after the catch block runs.
            T ret = default(T);
			try
            {
				// The mask is hidden again in every catch block, because the HideLoading after the
				// await is skipped when func throws.
				if (showLoading)
				{
					DialogsUtility.ShowLoading();
				}
                ret = await func.Invoke();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}

				// Only the title decides whether the success alert is shown; a message with an
				// empty title never appears. The alert is awaited before any action below runs.
				if (!string.IsNullOrEmpty(alertSuccessTitle))
				{
					await DialogsUtility.AlertAsync(alertSuccessTitle, alertSuccessMessage, alertSuccessOkText);
				}

                // Only the first non-null of the three runs. For example, with both
                // alertSuccessOkAction and serviceCompletedActionAsync set, only the sync action
                // runs. An exception thrown by the alert or these actions is handled by the catch
                // blocks below, and the result already returned by func is kept.
                if (alertSuccessOkAction != null)
                {
                    alertSuccessOkAction.Invoke();
                }
                else if (alertSuccessOkActionAsync != null)
                {
                    await alertSuccessOkActionAsync.Invoke();
                }
                else if (serviceCompletedActionAsync != null)
                {
                    await serviceCompletedActionAsync.Invoke();
                }
            }
            catch (NotFoundServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertNotFoundExceptionTitle))
				{
					await e.DisplayAsync(alertNotFoundExceptionTitle, alertNotFoundExceptionMessage);
				}
			}
			catch (BadRequestServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertBadRequestExceptionTitle))
				{
					await e.DisplayAsync(alertBadRequestExceptionTitle, alertBadRequestExceptionMessage);
				}

			}
			catch (UnAuthorizedServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertUnAuthorizedExceptionTitle))
				{
					await e.DisplayAsync(alertUnAuthorizedExceptionTitle, alertUnAuthorizedExceptionMessage);
				}
               

                // After the optional alert is dismissed, at most one follow-up runs, and the sync
                // action takes precedence over the async one.
                if (alertUnAuthorizedExceptionAction != null)
                {
                    alertUnAuthorizedExceptionAction.Invoke();
                }
                else if (alertUnAuthorizedExceptionActionAsync != null)
                {
                    await alertUnAuthorizedExceptionActionAsync.Invoke();
                }
			}
			catch (ForbiddenServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertForbiddenExceptionTitle))
				{
					await e.DisplayAsync(alertForbiddenExceptionTitle, alertForbiddenExceptionMessage);
				}
			}
			catch (MethodNotAllowedServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertMethodNotAllowedExceptionTitle))
				{
					await e.DisplayAsync(alertMethodNotAllowedExceptionTitle, alertMethodNotAllowedExceptionMessage);
				}
			}
			catch (NotImplementedException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertMethodNotImplementedExceptionTitle))
				{
					await e.DisplayAsync(alertMethodNotImplementedExceptionTitle, alertMethodNotImplementedExceptionMessage);
				}
			}
			catch (AlreadyCreatedServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertAlreadyCreatedExceptionTitle))
				{
					await e.DisplayAsync(alertAlreadyCreatedExceptionTitle, alertAlreadyCreatedExceptionMessage);
				}
			}
			catch (RuntimeErrorServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertRuntimeErrorExceptionTitle))
				{
					await e.DisplayAsync(alertRuntimeErrorExceptionTitle, alertRuntimeErrorExceptionMessage);
				}
			}
			catch (ReachabilityErrorServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
                // Shown whatever titles the caller passed: the fixed text becomes the alert title
                // and the message is empty.
                await e.DisplayAsync("Please check your internet connection");
			}
            catch (AuthorizationTokenErrorServiceException e)
            {
                e.Log();
                if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
                // Both stored credentials are emptied before the retry, so the repository holds
                // empty values when func runs again.
                credentialRepository.AuthToken = "";
                credentialRepository.TNUserId = "";
                // The retry passes every argument unchanged and runs once: if the new session is
                // refused too, the call ends here with the default result.
                if (!isRetry)
                    ret = await ExecuteAsync<T>(showLoading, alertSuccessTitle, alertSuccessMessage, alertSuccessOkText 
                                            , alertSuccessOkAction, alertSuccessOkActionAsync, alertAlreadyCreatedExceptionTitle, alertAlreadyCreatedExceptionMessage, alertRuntimeErrorExceptionTitle
                                            , alertRuntimeErrorExceptionMessage, alertNotFoundExceptionTitle, alertNotFoundExceptionMessage
                                            , alertBadRequestExceptionTitle, alertBadRequestExceptionMessage, alertUnAuthorizedExceptionTitle
                                            , alertUnAuthorizedExceptionMessage, alertUnAuthorizedExceptionAction, alertUnAuthorizedExceptionActionAsync, alertForbiddenExceptionTitle
                                            , alertForbiddenExceptionMessage, alertMethodNotAllowedExceptionTitle, alertMethodNotAllowedExceptionMessage, alertMethodNotImplementedExceptionTitle
                                            , alertMethodNotImplementedExceptionMessage, serviceCompletedActionAsync, func, true);
            }
			return ret;
		}

		/// <summary>
		/// The same flow as the generic version, for calls with no result. The catch order, alerts,
		/// follow-up actions and single token retry are the same, and exception types not listed
		/// propagate to the caller.
		/// </summary>
		public async static Task ExecuteAsync(
			bool showLoading = false
			, string alertSuccessTitle = ""
			, string alertSuccessMessage = ""
			, string alertSuccessOkText = ""
			, Action alertSuccessOkAction = null
			, Func<Task> alertSuccessOkActionAsync = null
			, string alertAlreadyCreatedExceptionTitle = ""
			, string alertAlreadyCreatedExceptionMessage = ""
			, string alertRuntimeErrorExceptionTitle = ""
			, string alertRuntimeErrorExceptionMessage = ""
			, string alertNotFoundExceptionTitle = ""
			, string alertNotFoundExceptionMessage = ""
			, string alertBadRequestExceptionTitle = ""
			, string alertBadRequestExceptionMessage = ""
			, string alertUnAuthorizedExceptionTitle = ""
			, string alertUnAuthorizedExceptionMessage = ""
			, Action alertUnAuthorizedExceptionAction = null
			, Func<Task> alertUnAuthorizedExceptionActionAsync = null
			, string alertForbiddenExceptionTitle = ""
			, string alertForbiddenExceptionMessage = ""
			, string alertMethodNotAllowedExceptionTitle = ""
			, string alertMethodNotAllowedExceptionMessage = ""
			, string alertMethodNotImplementedExceptionTitle = ""
			, string alertMethodNotImplementedExceptionMessage = ""
			, Func<Task> serviceCompletedActionAsync = null
			, Func<Task> func = null
			, bool isRetry = false
		)
        {       
			try
			{
				if (showLoading)
				{
					DialogsUtility.ShowLoading();
				}
				await func.Invoke();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}

				if (!string.IsNullOrEmpty(alertSuccessTitle))
				{
					await DialogsUtility.AlertAsync(alertSuccessTitle, alertSuccessMessage, alertSuccessOkText);
				}

                if (alertSuccessOkAction != null)
				{
					alertSuccessOkAction.Invoke();
				}
				else if (alertSuccessOkActionAsync != null)
				{
					await alertSuccessOkActionAsync.Invoke();
				}
                else if (serviceCompletedActionAsync != null)
                {
                    await serviceCompletedActionAsync.Invoke();
                }
			}
			catch (NotFoundServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertNotFoundExceptionTitle))
				{
					await e.DisplayAsync(alertNotFoundExceptionTitle, alertNotFoundExceptionMessage);
				}
			}
			catch (BadRequestServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertBadRequestExceptionTitle))
				{
					await e.DisplayAsync(alertBadRequestExceptionTitle, alertBadRequestExceptionMessage);
				}

			}
			catch (UnAuthorizedServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertUnAuthorizedExceptionTitle))
				{
					await e.DisplayAsync(alertUnAuthorizedExceptionTitle, alertUnAuthorizedExceptionMessage);
				}

				if (alertUnAuthorizedExceptionAction != null)
				{
					alertUnAuthorizedExceptionAction.Invoke();
				}
				else if (alertUnAuthorizedExceptionActionAsync != null)
				{
					await alertUnAuthorizedExceptionActionAsync.Invoke();
				}
			}
			catch (ForbiddenServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertForbiddenExceptionTitle))
				{
					await e.DisplayAsync(alertForbiddenExceptionTitle, alertForbiddenExceptionMessage);
				}
			}
			catch (MethodNotAllowedServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertMethodNotAllowedExceptionTitle))
				{
					await e.DisplayAsync(alertMethodNotAllowedExceptionTitle, alertMethodNotAllowedExceptionMessage);
				}
			}
			catch (NotImplementedException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertMethodNotImplementedExceptionTitle))
				{
					await e.DisplayAsync(alertMethodNotImplementedExceptionTitle, alertMethodNotImplementedExceptionMessage);
				}
			}
			catch (AlreadyCreatedServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertAlreadyCreatedExceptionTitle))
				{
					await e.DisplayAsync(alertAlreadyCreatedExceptionTitle, alertAlreadyCreatedExceptionMessage);
				}
			}
			catch (RuntimeErrorServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				if (!string.IsNullOrEmpty(alertRuntimeErrorExceptionTitle))
				{
					await e.DisplayAsync(alertRuntimeErrorExceptionTitle, alertRuntimeErrorExceptionMessage);
				}
			}
			catch (ReachabilityErrorServiceException e)
			{
				e.Log();
				if (showLoading)
				{
					DialogsUtility.HideLoading();
				}
				await e.DisplayAsync("Please check your internet connection");
			}
            catch (AuthorizationTokenErrorServiceException e)
            {
                e.Log();
                if (showLoading)
                {
                    DialogsUtility.HideLoading();
                }
                credentialRepository.AuthToken = "";
                credentialRepository.TNUserId = "";
                // One retry with identical arguments, after clearing the token, as in the generic
                // version.
                if (!isRetry)
                    await ExecuteAsync(showLoading, alertSuccessTitle, alertSuccessMessage, alertSuccessOkText
                                            , alertSuccessOkAction, alertSuccessOkActionAsync, alertAlreadyCreatedExceptionTitle, alertAlreadyCreatedExceptionMessage, alertRuntimeErrorExceptionTitle
                                            , alertRuntimeErrorExceptionMessage, alertNotFoundExceptionTitle, alertNotFoundExceptionMessage
                                            , alertBadRequestExceptionTitle, alertBadRequestExceptionMessage, alertUnAuthorizedExceptionTitle
                                            , alertUnAuthorizedExceptionMessage, alertUnAuthorizedExceptionAction, alertUnAuthorizedExceptionActionAsync, alertForbiddenExceptionTitle
                                            , alertForbiddenExceptionMessage, alertMethodNotAllowedExceptionTitle, alertMethodNotAllowedExceptionMessage, alertMethodNotImplementedExceptionTitle
                                            , alertMethodNotImplementedExceptionMessage, serviceCompletedActionAsync, func, true);
            }
		}
    }
}
