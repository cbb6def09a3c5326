// Stands in for the analytics and push services the app reports to: Firebase (FirebaseApp, FirebaseAnalytics)
// and App Center (AppCenter, Analytics, Crashes, Push). Nothing leaves the device; events are kept in order.
// App Center receives a push only through Push.Deliver, which the device stand-in or a test calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        static FirebaseApp instance;

        public static FirebaseApp InitializeApp(Context context) => instance ?? (instance = new FirebaseApp());
    }
}

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        static readonly FirebaseAnalytics instance = new FirebaseAnalytics();
        internal readonly List<(string Name, Bundle Parameters)> Events = new List<(string, Bundle)>();

        public static FirebaseAnalytics GetInstance(Context context) => instance;

        public void LogEvent(string name, Bundle parameters)
        {
            lock (Events)
                Events.Add((name, parameters));
        }
    }
}

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly Guid installId = Guid.NewGuid();

        public static bool Configured { get; private set; }

        public static void Start(string appSecret, params Type[] services) => Configured = true;

        public static void Start(params Type[] services) { }

        public static Task<Guid?> GetInstallIdAsync() => Task.FromResult<Guid?>(installId);
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        internal static readonly List<(string Name, IDictionary<string, string> Properties)> Events = new List<(string, IDictionary<string, string>)>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (Events)
                Events.Add((name, properties));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}

namespace Microsoft.AppCenter.Push
{
    public class PushNotificationReceivedEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public IDictionary<string, string> CustomData { get; set; } = new Dictionary<string, string>();
    }

    public static class Push
    {
        public static event EventHandler<PushNotificationReceivedEventArgs> PushNotificationReceived;

        public static void EnableFirebaseAnalytics() { }

        // An intent the app was opened with from a notification carries no push here (pushes come through Deliver).
        public static void CheckLaunchedFromNotification(Activity activity, Intent intent) { }

        // A push arriving at the device while the app runs.
        public static void Deliver(PushNotificationReceivedEventArgs push) => PushNotificationReceived?.Invoke(null, push);
    }
}
