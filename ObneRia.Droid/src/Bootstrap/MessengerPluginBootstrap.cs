/*
 * Registers the MvvmCross Messenger plugin's loader through an empty bootstrap action subclass.
 */
using MvvmCross.Platform.Plugins;
using MvvmCross.Plugins.Messenger;


namespace ObneRia.Droid.Bootstrap
{
    public class MessengerPluginBootstrap
        : MvxPluginBootstrapAction<PluginLoader>
    {
    }
}
