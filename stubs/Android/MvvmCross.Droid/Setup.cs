// Stands in for MvvmCross 5's Android setup (MvvmCross.Droid.Platform): MvxAndroidSetup runs the app's
// Setup steps in order on top of the core bootstrap (MvvmCross.Core.MvxSimpleSetup: fresh IoC, core
// services, the presenter, CreateApp().Initialize()), then registers the Android services (presenter,
// view dispatcher, plugin manager, trace), runs the bootstrap actions, plugin loaders and plugins, the value
// converters and target binding factories, InitializeFirstChance and InitializeLastChance.
// MvxAndroidSetupSingleton makes the app's Setup (the class named "Setup" beside the splash screen) once
// per process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Droid.Platform
{
    public abstract class MvxAndroidSetup
    {
        /// <summary>
        /// Start the remaining setup on a background thread and call back on the UI thread.
        /// </summary>
        protected MvxAndroidSetup(Context applicationContext) { ApplicationContext = applicationContext; }

        public Context ApplicationContext { get; }

        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        protected virtual IMvxTrace CreateDebugTrace() => null;
        protected abstract IMvxApplication CreateApp();
        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);
        protected virtual void InitializeFirstChance() { }
        protected virtual void InitializeLastChance() { }
        protected virtual void AddPluginsLoaders(MvxLoaderPluginRegistry registry) { }
        public virtual void LoadPlugins(IMvxPluginManager pluginManager) { }
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry) { }

        public virtual void Initialize()
        {
            var trace = CreateDebugTrace();
            var presenter = CreateViewPresenter();
            var app = CreateApp();
            MvxSimpleSetup.Initialize((MvxApplication)app, presenter);
            Mvx.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(new MvxAndroidViewDispatcher(presenter));
            if (trace != null)
                Mvx.RegisterSingleton(trace);
            var pluginManager = new MvxPluginManager();
            Mvx.RegisterSingleton<IMvxPluginManager>(pluginManager);
            InitializeFirstChance();

            foreach (var type in GetType().Assembly.GetTypes().Where(t => typeof(IMvxBootstrapAction).IsAssignableFrom(t) && !t.IsAbstract))
                ((IMvxBootstrapAction)Activator.CreateInstance(type)).Run();
            AddPluginsLoaders(new MvxLoaderPluginRegistry());
            LoadPlugins(pluginManager);

            MvxValueConverterRegistry.Fill(new[] { GetType().Assembly, app.GetType().Assembly });
            var registry = new MvxTargetBindingFactoryRegistry();
            Mvx.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(registry);
            FillTargetFactories(registry);
            InitializeLastChance();
        }
    }

    public sealed class MvxAndroidSetupSingleton
    {
        static readonly object gate = new object();
        static MvxAndroidSetupSingleton instance;
        readonly MvxAndroidSetup setup;
        bool initialized;

        MvxAndroidSetupSingleton(MvxAndroidSetup setup) { this.setup = setup; }

        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context splash)
        {
            lock (gate)
            {
                if (instance == null)
                {
                    var setupType = splash.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == "Setup" && typeof(MvxAndroidSetup).IsAssignableFrom(t))
                        ?? throw new InvalidOperationException("Could not find the app's Setup class");
                    instance = new MvxAndroidSetupSingleton((MvxAndroidSetup)Activator.CreateInstance(setupType, splash.ApplicationContext));
                }
                return instance;
            }
        }

        /// <summary>
        /// Runs Initialize synchronously on the calling thread, then calls InitializationComplete
        /// directly, whereas MvvmCross starts the remaining setup on a background thread and
        /// reports back to the splash screen on the UI thread; later calls skip setup and only
        /// complete.
        /// </summary>
        public void InitializeFromSplashScreen(MvxSplashScreenActivity splashScreen)
        {
            if (!initialized)
            {
                initialized = true;
                setup.Initialize();
            }
            splashScreen.InitializationComplete();
        }

        // A new app process: nothing is set up or started.
        internal static void Reset()
        {
            lock (gate)
            {
                instance = null;
            }
            MvxPluginLoader.Reset();
            MvxLoaderPluginRegistry.Clear();
            MvxTargetBindingFactoryRegistry.Clear();
            MvxValueConverterRegistry.Clear();
        }
    }
}
