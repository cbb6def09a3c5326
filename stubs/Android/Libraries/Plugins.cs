// Stands in for the Android halves of Plugin.CurrentActivity and Plugin.Permissions: the current activity
// is the stand-in device's top activity; the permissions plugin (stubs/Outside) answers its requests itself,
// so no request waits for an activity's permission result.
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidStandIn;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }
        void Init(Application application);
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    internal sealed class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity => AndroidHost.CurrentActivity;
        public void Init(Application application) { }
        public void Init(Activity activity, Bundle bundle) { }
    }
}

namespace Plugin.Permissions
{
    public sealed class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}
