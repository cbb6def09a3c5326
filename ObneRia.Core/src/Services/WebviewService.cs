/*
 * Fetches a page's webview bootstrap script by posting the page name, UIUtility.appId and
 * ServiceUtility.BuildId to the GetBootstrapScript RPC under rpc/.
 */
using System;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public class WebviewService : BaseService<WebviewScriptResponse>, IWebviewService
    {
        public WebviewService(IBackendService backendService) : base(backendService)
        {
        }

        public override string BasePath
        {
            get
            {
                return "rpc/";
            }
        }
        public override string CollectionName
        {
            get
            {
                return "webviewscript";
            }
        }

        /// <summary>
        /// The server's reply is returned as is; nothing is cached or stored locally, so each call
        /// makes a new request.
        /// </summary>
        public async Task<WebviewScriptResponse> GetBootstrapScript(string pageName, int appId = -1) {
            return await PostAsync<WebviewScriptResponse>(nameof(GetBootstrapScript), new
            {
                pageName = pageName,
                appId = ObneRia.Core.HelperClasses.UIUtility.appId,
			    buildId = ServiceUtility.BuildId,
            });
        }
    }
}
