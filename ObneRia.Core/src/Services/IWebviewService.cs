/*
 * Fetches the bootstrap script for a page; appId defaults to -1 when omitted.
 */
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IWebviewService
    {
        Task<WebviewScriptResponse> GetBootstrapScript(string pageName, int appId = -1);
    }
}
