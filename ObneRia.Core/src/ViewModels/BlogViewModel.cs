/*
 * Shows a web page with a script injected. Prepare keeps the navigation parameter as the address
 * to load. Initialize then loads the "Blog" bootstrap script from the webview service and only
 * after that publishes the address. Url, IsInitializing and both script properties go through
 * SetProperty, so a bound view is told of each change.
 */
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using MvvmCross.Plugins.Messenger;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Plugins.PhoneCall;
using ObneRia.Core.HelperClasses;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace ObneRia.Core.ViewModels
{
    public class BlogViewModel : MvxViewModelExtended<string>
    {
        public string urlToLoad;

        private string url;
        private bool isInitializing = false;
        private string mainFrameOnlyBootstrapScript;
        private string bootstrapScript;
        private readonly IWebviewService webviewService;

        public BlogViewModel(IWebviewService webviewService)
        {
            this.webviewService = webviewService;
        }

        public override async Task Initialize()
        {
            IsInitializing = true;
            // The script is awaited before Url is assigned, so a view bound to both has
            // BootstrapScript before the page address changes.
            await LoadBootstrapScript();
            Url = urlToLoad;
        }

        public override void Prepare(string parameter)
        {
            // MvvmCross calls Prepare before Initialize, so urlToLoad is set by the time
            // Initialize copies it into Url.
            urlToLoad = parameter;
            base.Prepare(parameter);
        }

        private async Task LoadBootstrapScript()
        {
            // The page name "Blog" selects the script; only the Script member of the result is
            // kept.
            BootstrapScript = (await ServiceUtility.ExecuteAsync(
                false, "", "", "", null, null,
                "", "", "", "", "", "", "", "", "", "",
                null, null,
                "", "", "", "", "", "",
                null,
                () => webviewService.GetBootstrapScript("Blog", -1))).Script;
        }

        public string Url
        {
            get { return url; }
            set { SetProperty(ref url, value); }
        }

        public bool IsInitializing
        {
            get { return isInitializing; }
            set { SetProperty(ref isInitializing, value); }
        }

        public string MainFrameOnlyBootstrapScript
        {
            get { return mainFrameOnlyBootstrapScript; }
            set { SetProperty(ref mainFrameOnlyBootstrapScript, value); }
        }

        public string BootstrapScript
        {
            get { return bootstrapScript; }
            set { SetProperty(ref bootstrapScript, value); }
        }
    }
}
