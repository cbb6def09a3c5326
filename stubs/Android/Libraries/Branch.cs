// Stands in for the Branch deep-link SDK (BranchXamarinSDK). There is no Branch server: the first Init of
// a process opens the session and its answer reaches the callback's InitSessionComplete on the main thread
// afterwards (no link clicked; the first session since install on the first launch); later Inits join the
// open session without a callback, unless the activity was opened by a link (AndroidHost.OpenLink): that
// opens a session with the link and its query parameters as the link's data.
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace BranchXamarinSDK
{
    public static class Branch
    {
        public static bool Debug { get; set; }
    }

    public interface IBranchSessionInterface
    {
        void InitSessionComplete(Dictionary<string, object> data);
        void SessionRequestError(BranchError error);
    }

    public class BranchError
    {
        public BranchError(string errorMessage, int errorCode)
        {
            ErrorMessage = errorMessage;
            ErrorCode = errorCode;
        }
        public string ErrorMessage { get; }
        public int ErrorCode { get; }
    }

    public class BranchAndroid
    {
        static readonly object gate = new object();
        static bool sessionOpen;
        static bool installed;

        public static BranchAndroid GetAutoInstance(Context context) => new BranchAndroid();

        public static void Init(Activity activity, string branchKey, IBranchSessionInterface callback)
        {
            bool firstSession;
            // An activity opened by a link not yet read opens a session for it; Branch marks the intent used.
            var link = activity.Intent?.GetExtraObject("branch_used") == null ? activity.Intent?.Data : null;
            lock (gate)
            {
                if (sessionOpen && link == null)
                    return;
                sessionOpen = true;
                firstSession = !installed;
                installed = true;
            }
            var data = new Dictionary<string, object>
            {
                { "+clicked_branch_link", link != null },
                { "+is_first_session", firstSession },
            };
            if (link != null)
            {
                activity.Intent.PutExtra("branch_used", true);
                data["~referring_link"] = link.ToString();
                // The link's data: its query parameters (there is no Branch server keeping more).
                var query = new System.Uri(link.ToString()).Query.TrimStart('?');
                foreach (var pair in query.Split(new[] { '&' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = pair.Split(new[] { '=' }, 2);
                    data[System.Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? System.Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : "";
                }
            }
            AndroidStandIn.AndroidHost.Post(() => callback.InitSessionComplete(data));
        }

        // The app process ended: the next Init opens a new session.
        internal static void EndSession()
        {
            lock (gate)
                sessionOpen = false;
        }
    }
}
