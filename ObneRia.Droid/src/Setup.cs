/*
 * Bootstraps the MvvmCross Android app. It creates the core App, CustomPresenter and the silent
 * DebugTrace. It registers the Droid implementations of the Location, PhoneCall, File,
 * DownloadCache and Network plugins and then asks for each of them to be loaded. It also adds a
 * target binding for the SelectedIndex of DialogSpinnerSelector. Each loader is paired with its
 * Android plugin in AddPluginsLoaders, which is what lets LoadPlugins and InitializeLastChance
 * load it.
 */
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Core.ViewModels;

using Android.Content;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Droid.Views;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Plugins.File.Droid;
using MvvmCross.Plugins.Location.Droid;
using MvvmCross.Plugins.Network.Droid;
using MvvmCross.Plugins.PhoneCall.Droid;

namespace ObneRia.Droid
{
    public class Setup : MvxAppCompatSetup
    {

        public Setup(Context applicationContext)
            : base(applicationContext)
        {
            
        }

        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            // Passes the base's AndroidViewAssemblies on to the presenter, which takes it as its
            // view assembly list.
            return new CustomPresenter(AndroidViewAssemblies);
        }

        protected override IMvxApplication CreateApp()
        {
            return new ObneRia.Core.App();
        }

		protected override IMvxTrace CreateDebugTrace()
		{
			return new DebugTrace();
		}

        protected override void InitializeLastChance()
        {
            base.InitializeLastChance();

            // Runs after base.InitializeLastChance and touches the same five loaders that
            // LoadPlugins requests from the plugin manager.
            MvvmCross.Plugins.Location.PluginLoader.Instance.EnsureLoaded();
            MvvmCross.Plugins.PhoneCall.PluginLoader.Instance.EnsureLoaded();
            MvvmCross.Plugins.File.PluginLoader.Instance.EnsureLoaded();
            MvvmCross.Plugins.DownloadCache.PluginLoader.Instance.EnsureLoaded();
            MvvmCross.Plugins.Network.PluginLoader.Instance.EnsureLoaded();
        }

        protected override void AddPluginsLoaders(MvvmCross.Platform.Plugins.MvxLoaderPluginRegistry registry)
        {
            // Each call pairs a core loader type with its Droid plugin type. These registrations
            // are added before the base class adds its own.
            registry.Register<MvvmCross.Plugins.Location.PluginLoader, MvvmCross.Plugins.Location.Droid.Plugin>();
            registry.Register<MvvmCross.Plugins.PhoneCall.PluginLoader, MvvmCross.Plugins.PhoneCall.Droid.Plugin>();
            registry.Register<MvvmCross.Plugins.File.PluginLoader, MvvmCross.Plugins.File.Droid.Plugin>();
            registry.Register<MvvmCross.Plugins.DownloadCache.PluginLoader, MvvmCross.Plugins.DownloadCache.Droid.Plugin>();
            registry.Register<MvvmCross.Plugins.Network.PluginLoader, MvvmCross.Plugins.Network.Droid.Plugin>();

			base.AddPluginsLoaders(registry);
        }

		public override void LoadPlugins(MvvmCross.Platform.Plugins.IMvxPluginManager pluginManager)
		{
			pluginManager.EnsurePluginLoaded<MvvmCross.Plugins.Location.PluginLoader>();
			pluginManager.EnsurePluginLoaded<MvvmCross.Plugins.PhoneCall.PluginLoader>();
			pluginManager.EnsurePluginLoaded<MvvmCross.Plugins.File.PluginLoader>();
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugins.DownloadCache.PluginLoader>();
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugins.Network.PluginLoader>();
			base.LoadPlugins(pluginManager);
		}

		protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
		{
			// Binds DialogSpinnerSelector.SelectedIndex through
			// DialogSpinnerSelectorTargetBinding. Because this runs before the base call, it is
			// registered ahead of the default factories.
			registry.RegisterPropertyInfoBindingFactory(typeof(Bindings.DialogSpinnerSelectorTargetBinding), typeof(HelperClasses.DialogSpinnerSelector), "SelectedIndex");

			base.FillTargetFactories(registry);
		}

    }
}
