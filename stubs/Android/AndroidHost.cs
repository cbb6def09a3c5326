// Stands in for the Android device's system side (the activity manager, the main looper, the window and
// notification services): it starts the app's Application and launcher activity, runs the activity back
// stack and the dialogs, and lets a test or the device stand-in act on the screen and read it.
// Everything the app does on its "main thread" runs on one host thread, in order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidStandIn
{
    public static class AndroidHost
    {
        static readonly object gate = new object();
        static Thread mainThread;
        static BlockingCollection<Action> queue;
        static readonly List<Exception> errors = new List<Exception>();
        static readonly List<Activity> stack = new List<Activity>();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly List<string> toasts = new List<string>();
        static readonly List<Intent> sentIntents = new List<Intent>();
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => AndroidHost.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        // ---- the main thread ----

        public static bool IsMainThread => Thread.CurrentThread == mainThread;

        static void EnsureMainThread()
        {
            lock (gate)
            {
                if (mainThread != null)
                    return;
                queue = new BlockingCollection<Action>();
                mainThread = new Thread(Loop) { IsBackground = true, Name = "main" };
                mainThread.Start();
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    lock (errors)
                        errors.Add(e);
                    Console.Error.WriteLine("Uncaught exception on the main thread: " + e);
                }
            }
        }

        // Exceptions the app let escape on its main thread (a device would have shown a crash).
        public static IReadOnlyList<Exception> Errors
        {
            get { lock (errors) return errors.ToList(); }
        }

        public static void Post(Action action)
        {
            EnsureMainThread();
            queue.Add(action);
        }

        public static void PostDelayed(Action action, long delayMillis)
            => Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => Post(action));

        public static void RunOnUiThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Post(action);
        }

        // Runs the action on the main thread and waits for it.
        public static void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        public static T Invoke<T>(Func<T> func)
        {
            if (IsMainThread)
                return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        // Polls the condition on the main thread until it holds or the time is up.
        public static bool WaitUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (true)
            {
                if (Invoke(condition))
                    return true;
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(10);
            }
        }

        // ---- starting the app ----

        public static Application Application { get; private set; }
        static Assembly appAssembly;
        public static ISet<string> GrantedPermissions { get; } = new HashSet<string>();
        internal static ResourceValues Values { get; private set; }
        internal static Resources Resources { get; private set; }
        internal static Resources SystemResources { get; } = new Resources(ResourceValues.Empty);
        internal static string PackageName { get; private set; }

        internal static DisplayMetrics DisplayMetrics => new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f, DensityDpi = DisplayMetricsDensity.Xxhigh, ScaledDensity = 3f };

        // Starts the app as the launcher does: its Application (OnCreate), then its MainLauncher activity.
        // resourceType is the app's Resource class; values are read from valuesDirectory (default: the
        // Resources/values folder beside the app assembly).
        public static void Launch(Type resourceType, string valuesDirectory = null)
        {
            Invoke(() =>
            {
                Reset();
                var app = appAssembly = resourceType.Assembly;
                Values = new ResourceValues(resourceType, valuesDirectory ?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(app.Location), "Resources", "values"));
                Resources = new Resources(Values);
                PackageName = resourceType.Namespace.ToLowerInvariant();
                var appType = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
                Application = appType == null ? new Application() : (Application)Create(appType);
                Application.OnCreate();
                var launcher = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                    ?? throw new InvalidOperationException("The app has no MainLauncher activity");
                var intent = new Intent(Application, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
                StartActivity(Application, intent, -1);
            });
        }

        // A link opened on the device (tapped elsewhere, or typed): the app's activity whose intent filter
        // takes the VIEW action with the link's scheme and host starts with it; else another app gets it.
        public static void OpenLink(string url)
        {
            var uri = Android.Net.Uri.Parse(url);
            var target = appAssembly?.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(Intent.ActionView) && f.DataScheme == uri.Scheme && (f.DataHost == null || f.DataHost == uri.Host)));
            var intent = target != null ? new Intent(Application, target) : new Intent();
            intent.SetAction(Intent.ActionView).AddCategory(Intent.CategoryBrowsable).Data = uri;
            StartActivity(Application, intent, -1);
        }

        // Ends the app process: every activity and dialog goes, and the device's records are cleared.
        public static void Reset()
        {
            Invoke(() =>
            {
                lock (stack)
                {
                    foreach (var activity in stack)
                        activity.State = ActivityState.Destroyed;
                    stack.Clear();
                    dialogs.Clear();
                    toasts.Clear();
                    sentIntents.Clear();
                }
                receivers.Clear();
                services.Clear();
                lock (errors)
                    errors.Clear();
                Application = null;
                MvvmCross.Droid.Platform.MvxAndroidSetupSingleton.Reset();
                BranchXamarinSDK.BranchAndroid.EndSession();
            });
        }

        // Android makes app components through their JNI constructor when they have no default one.
        internal static object Create(Type type)
        {
            var ctor = type.GetConstructor(Type.EmptyTypes);
            if (ctor != null)
                return ctor.Invoke(null);
            var handle = JNIEnv.HandleOf(new JavaInstance(JavaClass.ForName(type.FullName.Replace('.', '/'))));
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { handle, JniHandleOwnership.DoNotTransfer }, null);
        }

        // ---- activities ----

        // The lists below are changed on the main thread only and may be read from any thread.
        public static IReadOnlyList<Activity> Activities
        {
            get { lock (stack) return stack.ToList(); }
        }

        public static Activity CurrentActivity
        {
            get { lock (stack) return Top; }
        }

        static Activity Top => stack.LastOrDefault(a => a.State < ActivityState.Finishing);

        public static IReadOnlyList<Intent> SentIntents
        {
            get { lock (stack) return sentIntents.ToList(); }
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            var caller = from as Activity;
            Post(() =>
            {
                if (intent.Component == null)
                {
                    // Another app on the device handles it (browser, SMS, share sheet); none answers a result.
                    lock (stack)
                        sentIntents.Add(intent);
                    if (requestCode >= 0 && caller != null)
                        caller.PerformActivityResult(requestCode, Result.Canceled, null);
                    return;
                }
                var previous = Top;
                var activity = (Activity)Create(intent.Component);
                activity.Intent = intent;
                if (requestCode >= 0)
                {
                    activity.RequestCode = requestCode;
                    activity.Caller = caller;
                }
                if (previous != null && previous.State == ActivityState.Resumed)
                {
                    previous.PerformPause();
                    previous.State = ActivityState.Paused;
                }
                lock (stack)
                    stack.Add(activity);
                activity.PerformCreate(null);
                if (activity.State == ActivityState.New)
                    activity.State = ActivityState.Created;
                if (activity.State < ActivityState.Finishing)
                {
                    activity.PerformStart();
                    activity.State = ActivityState.Started;
                    activity.PerformResume();
                    activity.State = ActivityState.Resumed;
                }
                if (previous != null && previous.State == ActivityState.Paused)
                {
                    previous.PerformStop();
                    previous.State = ActivityState.Stopped;
                    if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                        previous.Finish();
                }
            });
        }

        internal static void Finish(Activity activity)
        {
            if (activity.State >= ActivityState.Finishing)
                return;
            var state = activity.State;
            activity.State = ActivityState.Finishing;
            Post(() =>
            {
                bool wasTop = stack.LastOrDefault(a => a.State < ActivityState.Finishing || a == activity) == activity;
                if (state == ActivityState.Resumed)
                    activity.PerformPause();
                lock (stack)
                {
                    stack.Remove(activity);
                    dialogs.RemoveAll(d => OwnerOf(d) == activity);
                }
                if (activity.Caller != null && activity.RequestCode >= 0)
                    activity.Caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                var next = Top;
                if (wasTop && next != null && next.State != ActivityState.Resumed)
                {
                    if (next.State == ActivityState.Stopped)
                    {
                        next.PerformRestart();
                        next.PerformStart();
                    }
                    next.PerformResume();
                    next.State = ActivityState.Resumed;
                }
                if (state >= ActivityState.Started && state <= ActivityState.Paused)
                    activity.PerformStop();
                activity.PerformDestroy();
                activity.State = ActivityState.Destroyed;
            });
        }

        static Activity OwnerOf(Dialog dialog)
        {
            var context = dialog.Context;
            while (context is ContextWrapper wrapper && !(context is Activity) && wrapper.BaseContext != context)
                context = wrapper.BaseContext;
            return context as Activity;
        }

        // The device's back key: the top dialog is cancelled, else the top activity handles it.
        public static void Back()
        {
            Invoke(() =>
            {
                var dialog = dialogs.LastOrDefault();
                if (dialog != null)
                    dialog.Cancel();
                else
                    Top?.OnBackPressed();
            });
        }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => GrantedPermissions.Contains(p) ? Permission.Granted : Permission.Denied).ToArray();
            Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }

        // ---- dialogs, toasts, receivers, services ----

        public static IReadOnlyList<Dialog> Dialogs
        {
            get { lock (stack) return dialogs.ToList(); }
        }

        public static IReadOnlyList<string> Toasts
        {
            get { lock (stack) return toasts.ToList(); }
        }

        internal static void ShowDialog(Dialog dialog)
        {
            lock (stack)
                dialogs.Add(dialog);
        }

        internal static void HideDialog(Dialog dialog)
        {
            lock (stack)
                dialogs.Remove(dialog);
        }

        internal static void ShowToast(string text)
        {
            lock (stack)
                toasts.Add(text);
        }

        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter) => receivers.Add((receiver, filter, context));

        internal static void UnregisterReceiver(BroadcastReceiver receiver) => receivers.RemoveAll(r => r.Receiver == receiver);

        // Delivers a broadcast to the receivers registered for its action.
        public static void SendBroadcast(Intent intent)
        {
            Invoke(() =>
            {
                foreach (var r in receivers.Where(r => r.Filter.Action == intent.Action).ToList())
                    r.Receiver.OnReceive(r.Context, intent);
            });
        }

        internal static Java.Lang.Object SystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    switch (name)
                    {
                        case Context.ClipboardService: service = new ClipboardManager(); break;
                        case Context.InputMethodService: service = new Android.Views.InputMethods.InputMethodManager(); break;
                        case Context.NotificationService: service = new NotificationManager(); break;
                        case Context.WindowService: service = new WindowManager(); break;
                        default: return null;
                    }
                    services[name] = service;
                }
                return service;
            }
        }

        // ---- reading and acting on the screen ----

        // The window on top: the last shown dialog, else the current activity's.
        static Window TopWindow => dialogs.LastOrDefault()?.Window ?? Top?.Window;

        public static int IdOf(string idName) => Values?.Identifier("id", idName) ?? 0;

        public static string NameOfId(int id) => Values?.Name("id", id);

        // The view with that id name on the top window (a shown one first); "outer/inner" names the inner
        // view inside the outer one, where an id is used more than once.
        public static View FindView(string idName)
        {
            return Invoke(() =>
            {
                var found = TopWindow?.DecorView;
                foreach (var name in idName.Split('/'))
                {
                    var id = IdOf(name);
                    var views = FindAll(found, v => id != 0 && v.Id == id).ToList();
                    found = views.FirstOrDefault(v => v.IsShown) ?? views.FirstOrDefault();
                }
                return found;
            });
        }

        // The first shown view whose text is exactly that text (a button, a label, a list row).
        public static View FindViewByText(string text)
            => Invoke(() => FindAll(TopWindow?.DecorView, v => v is TextView t && t.Text == text && v.IsShown).FirstOrDefault());

        static IEnumerable<View> FindAll(View root, Func<View, bool> match)
        {
            if (root == null)
                yield break;
            if (match(root))
                yield return root;
            if (root is ViewGroup group)
                foreach (var child in group.Children.ToList())
                    foreach (var v in FindAll(child, match))
                        yield return v;
        }

        // A tap on the view; false when it is hidden or disabled, as a finger would find it then.
        public static bool Click(string idName) => Tap(FindView(idName) ?? throw new InvalidOperationException("No view " + idName));

        public static bool ClickText(string text) => Tap(FindViewByText(text) ?? throw new InvalidOperationException("Nothing shows " + text));

        // A view that takes no click passes the tap to the one around it (a list row's text to its list).
        static bool Tap(View view) => Invoke(() =>
        {
            if (!view.IsShown || !view.Enabled)
                return false;
            if (view is EditText && !view.IsFocused)
                return view.RequestFocus();   // the first tap on a text field focuses it
            for (var v = view; v != null; v = v.Parent)
            {
                if (v.Parent is AdapterView list)
                    return list.PerformItemClick(Enumerable.Range(0, list.ChildCount).First(i => list.GetChildAt(i) == v)) || true;
                if (v.PerformClick() || v.Clickable)
                    return true;
            }
            return true;
        });

        public static void EnterText(string idName, string text)
            => Invoke(() => ((TextView)(FindView(idName) ?? throw new InvalidOperationException("No view " + idName))).Text = text);

        // A tap on a row of a list (e.g. a choice dialog's, or a recycler view's item at that position).
        public static bool ClickListItem(string idName, int position)
            => Invoke(() => (FindView(idName) ?? throw new InvalidOperationException("No view " + idName)) is Android.Support.V7.Widget.RecyclerView list
                ? Tap(list.GetChildAt(position) ?? throw new InvalidOperationException(idName + " has no item " + position))
                : ((AdapterView)FindView(idName)).PerformItemClick(position));

        // Scrolls a list so that the item at position is the first shown.
        public static void ScrollTo(string idName, int position)
            => Invoke(() => ((Android.Support.V7.Widget.RecyclerView)(FindView(idName) ?? throw new InvalidOperationException("No view " + idName))).ScrollTo(position));

        public static void PullToRefresh(string idName)
            => Invoke(() => ((Android.Support.V4.Widget.SwipeRefreshLayout)(FindView(idName) ?? throw new InvalidOperationException("No view " + idName))).PullToRefresh());

        // What a page's script sends the app: calls the method the object added under interfaceName exports.
        public static void CallJavascriptInterface(string webViewIdName, string interfaceName, string method, params object[] args)
        {
            Invoke(() =>
            {
                var web = (Android.Webkit.WebView)(FindView(webViewIdName) ?? throw new InvalidOperationException("No view " + webViewIdName));
                var target = web.Interfaces.TryGetValue(interfaceName, out var o) ? o : throw new InvalidOperationException("No interface " + interfaceName);
                var member = target.GetType().GetMethods().FirstOrDefault(m =>
                    m.GetCustomAttribute<Java.Interop.ExportAttribute>()?.Name == method
                    || m.Name == method && m.GetCustomAttribute<Android.Webkit.JavascriptInterfaceAttribute>() != null)
                    ?? throw new InvalidOperationException(interfaceName + " exports no " + method);
                member.Invoke(target, args);
            });
        }

        // The user follows a link in the page: the app's client may take the navigation, else the page loads.
        public static void FollowLink(string webViewIdName, string url)
        {
            Invoke(() =>
            {
                var web = (Android.Webkit.WebView)(FindView(webViewIdName) ?? throw new InvalidOperationException("No view " + webViewIdName));
                if (!web.Client.ShouldOverrideUrlLoading(web, new Android.Webkit.WebResourceRequest(url)))
                    web.LoadUrl(url);
            });
        }

        // What the screen shows: the top activity's views and each shown dialog, one view per line.
        public static string Describe()
        {
            return Invoke(() =>
            {
                var text = new StringBuilder();
                var top = Top;
                if (top != null)
                {
                    text.AppendLine($"[{top.GetType().Name}]");
                    top.Window.DecorView.Describe(text, 1);
                }
                foreach (var dialog in dialogs)
                {
                    text.AppendLine($"[dialog {dialog.GetType().Name}{(dialog.TitleText != null ? " \"" + dialog.TitleText + "\"" : "")}]");
                    dialog.Window.DecorView.Describe(text, 1);
                }
                foreach (var toast in toasts)
                    text.AppendLine($"[toast \"{toast}\"]");
                return text.ToString();
            });
        }
    }
}
