/*
 * Sets up the dependency container when the app starts. Every creatable type whose name ends in
 * Service or Repository is registered as a lazy singleton under its interfaces. The plugin
 * singletons and the dialog service are registered next, and the splash set-up view model becomes
 * the first screen. Any failure is written to the console and startup carries on.
 */
using System;
using Acr.UserDialogs;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using Plugin.ExternalMaps;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.SecureStorage;
using ObneRia.Core.ViewModels;

namespace ObneRia.Core
{
    public class App : MvvmCross.Core.ViewModels.MvxApplication
    {
        public override void Initialize()
        {
            try
            {
                MvxTypeExtensions.RegisterAsLazySingleton(
                    this.CreatableTypes().EndingWith("Service").AsInterfaces()
                );
                MvxTypeExtensions.RegisterAsLazySingleton(
                    this.CreatableTypes().EndingWith("Repository").AsInterfaces()
                );

                Mvx.RegisterSingleton(CrossSecureStorage.Current);
                Mvx.RegisterSingleton(CrossExternalMaps.Current);
                Mvx.RegisterSingleton(CrossGeolocator.Current);
                Mvx.RegisterSingleton(CrossPermissions.Current);
                // Registered through a factory, so the library's instance is looked up only when
                // IUserDialogs is first resolved.
                Mvx.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);


                RegisterNavigationServiceAppStart<SplashSetUpViewModel>();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }
}
