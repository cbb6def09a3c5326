/*
 * Decides which screen follows app launch. Initialize opens a backend session, reloads the UI
 * definition from JSON when the stored build id is missing or differs from the current one, and
 * then runs UI setup. After that it goes straight to the main feed if startup was already
 * completed. Otherwise it shows the startup screens if any are defined, or marks startup complete
 * and opens the main feed.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Plugins.Location;
using ObneRia.Core;
using ObneRia.Core.Repositories;
using ObneRia.Core.Services;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using System.Collections.Generic;

namespace ObneRia.Core.ViewModels
{
    public class SplashSetUpViewModel : MvxViewModelExtended
    {
        readonly IBackendService backendService;
        readonly IBackendCredentialRepository backendCredentialRepository;
        readonly IUIService uIService;


        public SplashSetUpViewModel(IBackendCredentialRepository backendCredentialRepository, IBackendService backendService, IUIService uIService)
        {
            this.backendCredentialRepository = backendCredentialRepository;
            this.backendService = backendService;
            this.uIService = uIService;
        }

        public override async Task Initialize()
        {

            // The session is awaited before anything else and sits outside both try blocks, so an
            // exception here ends Initialize without any navigation.
            await backendService.Session();

            //If build id changes, reset ui
            var storedBuildId = ServiceUtility.StoredBuildId;
            var buildId = ServiceUtility.BuildId;

            // A first install has no stored id, so the JSON is loaded; storing the new id
            // afterwards means a later launch of the same build skips the reload.
            if (string.IsNullOrEmpty(storedBuildId) || buildId != storedBuildId)
            {
                await UIUtility.LoadFromJson();
                ServiceUtility.StoredBuildId = buildId;
            }
            try
            {
                // A failed setup is only logged, so the navigation below still runs.
                await UIUtility.SetUp();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            try
            {
                if(backendCredentialRepository.StartupComplete)
                {
                    await navigationService.Navigate(typeof(MainFeedCustomizableViewModel));
                    return;
                }
                var startupViews = await uIService.GetStartupViewsFromJson();
                if (startupViews.Count > 0)
                {
                    await navigationService.Navigate<StartUpViewModel, List<StartupView>> (startupViews);
                } else 
                {
                    backendCredentialRepository.StartupComplete = true;
                    await navigationService.Navigate(typeof(MainFeedCustomizableViewModel));
                }
            }
            catch (Exception)
            {
                // Any failure while reading or opening the startup views marks startup complete,
                // so this and later launches go to the main feed instead of retrying the startup
                // flow.
                backendCredentialRepository.StartupComplete = true;
                await navigationService.Navigate(typeof(MainFeedCustomizableViewModel));
            }

        }

    }
}
