// Stand-in for the MvvmCross 5.5 setup sequence (which Setup/MvxSetup runs on a device): the bootstrap
// that tests and the Android stand-in call.
//
//   var appStart = MvxSimpleSetup.Initialize(new ObneRia.Core.App(), presenter);  // presenter may be null
//   appStart.Start();                                                              // navigates to the start view model
//
// It gives Mvx a fresh IoC container, registers the navigation service, the messenger, the location
// watcher, the phone call task, the reachability check and (when given) the view presenter, then runs
// app.Initialize() and returns the IMvxAppStart the app registered (null if it registered none).
// Without a presenter, shown requests are kept in ((MvxNavigationService)Mvx.Resolve<IMvxNavigationService>()).Requests.
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Location;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Plugins.Network.Reachability;
using MvvmCross.Plugins.PhoneCall;

namespace MvvmCross.Core
{
    public static class MvxSimpleSetup
    {
        public static IMvxAppStart Initialize(MvxApplication app, IMvxViewPresenter presenter = null)
        {
            Mvx.IoCProvider = new MvxSimpleIoCContainer();
            Mvx.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            Mvx.RegisterSingleton<IMvxLocationWatcher>(() => new MvxLocationWatcher());
            Mvx.RegisterSingleton<IMvxPhoneCallTask>(new MvxPhoneCallTask());
            Mvx.RegisterSingleton<IMvxReachability>(new MvxReachability());
            if (presenter != null)
                Mvx.RegisterSingleton(presenter);

            app.Initialize();
            return Mvx.CanResolve<IMvxAppStart>() ? Mvx.Resolve<IMvxAppStart>() : null;
        }
    }
}
