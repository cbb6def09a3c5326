// Stands in for the Branch deep-link SDK (BranchXamarinSDK). There is no Branch server: the first Init of
// a process opens the session and its answer reaches the callback's InitSessionComplete on the main thread
// afterwards (no link clicked; the first session since install on the first launch); later Inits join the
// open session without a callback.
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
            lock (gate)
            {
                if (sessionOpen)
                    return;
                sessionOpen = true;
                firstSession = !installed;
                installed = true;
            }
            AndroidStandIn.AndroidHost.Post(() => callback.InitSessionComplete(new Dictionary<string, object>
            {
                { "+clicked_branch_link", false },
                { "+is_first_session", firstSession },
            }));
        }

        // The app process ended: the next Init opens a new session.
        internal static void EndSession()
        {
            lock (gate)
                sessionOpen = false;
        }
    }
}
