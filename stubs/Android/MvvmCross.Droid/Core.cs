// Stands in for the MvvmCross 5 core and platform pieces only the Android side uses (MvvmCross.Core.Views,
// MvvmCross.Core.ViewModels, MvvmCross.Platform.Platform/.IoC/.Plugins and the plugin loaders): the view
// and dispatcher interfaces, instance requests, presentation attributes and actions, the trace interface,
// and the plugin framework in which a plugin loader, once loaded, runs its platform plugin's Load; the
// phone-call task that hands a number to the dialer.
using System;
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Core.Views
{
    public interface IMvxView
    {
        IMvxViewModel ViewModel { get; set; }
    }

    public interface IMvxViewDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
    }

    public abstract class MvxBasePresentationAttribute : Attribute
    {
    }

    public class MvxPresentationAttributeAction
    {
        public Action<Type, MvxBasePresentationAttribute, MvxViewModelRequest> ShowAction { get; set; }
        public Func<IMvxViewModel, MvxBasePresentationAttribute, bool> CloseAction { get; set; }
    }
}

namespace MvvmCross.Core.ViewModels
{
    // A request to show a view model that already exists.
    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(IMvxViewModel viewModelInstance) : base(viewModelInstance.GetType(), viewModelInstance) { }
    }
}

namespace MvvmCross.Platform.Platform
{
    public enum MvxTraceLevel { Diagnostic, Warning, Error }

    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, Func<string> message);
        void Trace(MvxTraceLevel level, string tag, string message);
        void Trace(MvxTraceLevel level, string tag, string message, params object[] args);
    }
}

namespace MvvmCross.Platform.IoC
{
    // Fills the IoC-resolvable public properties of an object built by the container.
    public class MvxPropertyInjector
    {
    }
}

namespace MvvmCross.Platform.Plugins
{
    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    public interface IMvxBootstrapAction
    {
        void Run();
    }

    public interface IMvxPluginManager
    {
        void EnsurePluginLoaded<TPluginLoader>() where TPluginLoader : IMvxPluginLoader;
    }

    // Which platform plugin each plugin loader loads.
    public class MvxLoaderPluginRegistry
    {
        static readonly Dictionary<Type, Type> plugins = new Dictionary<Type, Type>();

        public void Register<TPluginLoader, TPlugin>() where TPluginLoader : IMvxPluginLoader where TPlugin : IMvxPlugin, new()
        {
            lock (plugins)
                plugins[typeof(TPluginLoader)] = typeof(TPlugin);
        }

        internal static IMvxPlugin PluginFor(Type loader)
        {
            lock (plugins)
                return plugins.TryGetValue(loader, out var plugin) ? (IMvxPlugin)Activator.CreateInstance(plugin) : null;
        }

        internal static void Clear()
        {
            lock (plugins)
                plugins.Clear();
        }
    }

    public class MvxPluginManager : IMvxPluginManager
    {
        public void EnsurePluginLoaded<TPluginLoader>() where TPluginLoader : IMvxPluginLoader
            => ((IMvxPluginLoader)typeof(TPluginLoader).GetProperty("Instance").GetValue(null)).EnsureLoaded();
    }

    // Loads a plugin when the app's setup runs the bootstrap actions.
    public class MvxPluginBootstrapAction<TPluginLoader> : IMvxBootstrapAction where TPluginLoader : IMvxPluginLoader
    {
        public virtual void Run() => Mvx.Resolve<IMvxPluginManager>().EnsurePluginLoaded<TPluginLoader>();
    }

    // A plugin loader loads its registered platform plugin once per setup.
    public abstract class MvxPluginLoader : IMvxPluginLoader
    {
        static readonly HashSet<Type> loaded = new HashSet<Type>();

        public void EnsureLoaded()
        {
            lock (loaded)
            {
                if (!loaded.Add(GetType()))
                    return;
            }
            MvxLoaderPluginRegistry.PluginFor(GetType())?.Load();
        }

        internal static void Reset()
        {
            lock (loaded)
                loaded.Clear();
        }
    }
}

namespace MvvmCross.Plugins.Messenger
{
    public sealed class PluginLoader : MvxPluginLoader
    {
        public static PluginLoader Instance { get; } = new PluginLoader();
    }
}

namespace MvvmCross.Plugins.Location
{
    public sealed class PluginLoader : MvxPluginLoader
    {
        public static PluginLoader Instance { get; } = new PluginLoader();
    }
}

namespace MvvmCross.Plugins.Location.Droid
{
    public sealed class Plugin : IMvxPlugin
    {
        public void Load() => Mvx.RegisterSingleton<IMvxLocationWatcher>(() => new MvxLocationWatcher());
    }
}

namespace MvvmCross.Plugins.PhoneCall
{
    public sealed class PluginLoader : MvxPluginLoader
    {
        public static PluginLoader Instance { get; } = new PluginLoader();
    }
}

namespace MvvmCross.Plugins.PhoneCall.Droid
{
    public sealed class Plugin : IMvxPlugin
    {
        public void Load() => Mvx.RegisterSingleton<IMvxPhoneCallTask>(new MvxPhoneCallTask());
    }

    // Hands the number to the phone's dialer: ACTION_DIAL with a tel: URI, started from the current activity.
    public class MvxPhoneCallTask : IMvxPhoneCallTask
    {
        public void MakePhoneCall(string name, string number)
            => AndroidStandIn.AndroidHost.CurrentActivity.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionDial, Android.Net.Uri.Parse("tel:" + number)));
    }
}

namespace MvvmCross.Plugins.Network
{
    public sealed class PluginLoader : MvxPluginLoader
    {
        public static PluginLoader Instance { get; } = new PluginLoader();
    }
}

namespace MvvmCross.Plugins.Network.Droid
{
    public sealed class Plugin : IMvxPlugin
    {
        public void Load() => Mvx.RegisterSingleton<Reachability.IMvxReachability>(new Reachability.MvxReachability());
    }
}

// The file store and the download cache: the app resolves none of their services.
namespace MvvmCross.Plugins.File
{
    public sealed class PluginLoader : MvxPluginLoader
    {
        public static PluginLoader Instance { get; } = new PluginLoader();
    }
}

namespace MvvmCross.Plugins.File.Droid
{
    public sealed class Plugin : IMvxPlugin
    {
        public void Load() { }
    }
}

namespace MvvmCross.Plugins.DownloadCache
{
    public sealed class PluginLoader : MvxPluginLoader
    {
        public static PluginLoader Instance { get; } = new PluginLoader();
    }
}

namespace MvvmCross.Plugins.DownloadCache.Droid
{
    public sealed class Plugin : IMvxPlugin
    {
        public void Load() { }
    }
}
