/*
 * Acts as the launcher activity: it shows the splash layout while it starts the SDKs, wires deep
 * link and push handling, and records the screen size. OnCreate initializes Branch, the
 * current-activity plugin, a notification channel on API 26 and above, Firebase analytics and App
 * Center, then stores the screen size in dp. Branch reports back through InitSessionComplete,
 * which records install and session attribution before starting the activity's current intent, or
 * through SessionRequestError. A push that carries a page key either opens a URL after a delay or
 * builds the named view model, prepares it from JSON, and has the view dispatcher show it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using BranchXamarinSDK;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views;
using Firebase.Analytics;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using System;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Push;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;
using ObneRia.Core.Models;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.ViewModels;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ObneRia.Droid
{
    /// <summary>
    /// MainLauncher makes this the entry activity, and NoHistory keeps it off the back stack. The
    /// intent filters let browsable VIEW links with the custom scheme and the two https hosts start
    /// it as well.
    /// </summary>
    [Activity(
        Label = "@string/ApplicationName",
        MainLauncher = true,
        Icon = "@mipmap/ic_launcher",
        RoundIcon = "@mipmap/ic_round_launcher",
		Theme = "@style/Theme.Splash",
        NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait
    )]
    [IntentFilter(new[] { Intent.ActionView },
                 Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
                 DataScheme = "caltador",
                 DataHost = "open")]
    [IntentFilter(new[] { Intent.ActionView },
                 Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
                 DataScheme = "https",
                 DataHost = "caltador.app.link")]
    [IntentFilter(new[] { Intent.ActionView },
                 Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
                 DataScheme = "https",
                 DataHost = "caltador-alternate.app.link")]

    public class SplashScreen : MvxSplashScreenActivity, IBranchSessionInterface
    {

        #region Push Notification

        // Records the page named by the last push, or "none" when the push had no page key.
        class PushNotificationSessionObject
        {
            public string Page { get; set; }
        }

        bool isFromPush;
        PushNotificationSessionObject pnSessionObject { get; set; }
        // Hands the splash layout to MvxSplashScreenActivity, which shows it while setup runs.
        public SplashScreen()
           : base(Resource.Layout.SplashScreen)
        { }

        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);
            // This activity is passed as the session callback, so Branch later calls
            // InitSessionComplete or SessionRequestError on it.
            Branch.Debug = false;
            if (!string.IsNullOrEmpty("YOUR_BRANCH_KEY"))
            {
                BranchAndroid.Init(this, "YOUR_BRANCH_KEY", this);
            }

            CrossCurrentActivity.Current.Init(this, bundle);

            // The push handler is attached only while App Center is not yet configured. Once Start
            // below has run, a later OnCreate in the same process does not add a second
            // subscription.
            if (!AppCenter.Configured)
            {
                Microsoft.AppCenter.Push.Push.PushNotificationReceived += Push_PushNotificationReceived;
            }

            // Notification channels exist only from API level 26, so older devices skip channel
            // creation.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                CreateNotificationChannel();
            }

            // Firebase is initialized before its analytics instance is stored in the shared
            // extension class and before App Center Push is told to use Firebase analytics.
            Firebase.FirebaseApp.InitializeApp(this);
            IViewControllerExtendedExtensions.MFirebaseAnalytics = FirebaseAnalytics.GetInstance(this);
            Microsoft.AppCenter.Push.Push.EnableFirebaseAnalytics();

            if (!string.IsNullOrEmpty("YOUR_APPCENTER_SECRET"))
            {
                // Starts Analytics, Crashes and Push together; TrackEvent depends on the Analytics
                // service started here.
                AppCenter.Start("YOUR_APPCENTER_SECRET", typeof(Analytics), typeof(Crashes), typeof(Microsoft.AppCenter.Push.Push));
            }
            BasicSizeAssignments();
        }

        // Lets App Center handle a notification tap that reuses this activity. Intent is then
        // replaced so that the later StartActivity(Intent) uses the newest intent.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Microsoft.AppCenter.Push.Push.CheckLaunchedFromNotification(this, intent);
            this.Intent = intent;
        }

        // Handles each received push. It logs an analytics event naming the page, marks the launch
        // as coming from a push, and then routes by page. For example, page "Web" opens the data's
        // Url, while any other page is looked up as a view model type and shown. A push without a
        // page key is only logged as "none".
        private void Push_PushNotificationReceived(object sender, PushNotificationReceivedEventArgs e)
        {
            // The page key names a view model class in ObneRia.Core.ViewModels, or Web to open a
            // URL.
            if (e.CustomData.TryGetValue("page", out string page))
            {
                TrackEvent("PushNotificationReceived", new Dictionary<string, string>() { { "page", page } });

                isFromPush = true;
                pnSessionObject = new PushNotificationSessionObject()
                {
                    Page = page
                };
                if (page == "Web")
                {
                    if (e.CustomData.TryGetValue("data", out string data))
                    {
                        // The data value is itself a JSON object of string pairs, and only its Url
                        // entry is used.
                        Dictionary<string, string> ln = JsonConvert.DeserializeObject<Dictionary<string, string>>(data, new JsonSerializerSettings
                        {
                            MissingMemberHandling = MissingMemberHandling.Ignore,
                            NullValueHandling = NullValueHandling.Ignore
                        });
                        if (ln.TryGetValue("Url", out string value))
                        {
                            Android.Net.Uri uri = Android.Net.Uri.Parse(value);
                            Intent i = new Intent(Intent.ActionView, uri);

                            // The VIEW intent is started two seconds later rather than at once.
                            Task.Delay(2000).ContinueWith((arg) =>
                            {
                                StartActivity(i);
                            });
                            
                        }
                    }
                    // Web pushes never fall through to the view model lookup, even when data or
                    // Url is missing.
                    return;
                }
                // The page is joined to the core namespace and assembly name. Type.GetType returns
                // null for a name that matches no type, so such a push shows nothing.
                var aTypes = Type.GetType("ObneRia.Core.ViewModels." + page + ", ObneRia.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
                if (aTypes != null)
                {
                    if (e.CustomData.TryGetValue("data", out string data))
                    {
                        ShowViewModel(aTypes, data);
                    }
                    else
                    {
                        ShowViewModel(aTypes);
                    }
                }

            }
            else
            {
                TrackEvent("PushNotificationReceived", new Dictionary<string, string>() { { "page", "none" } });

                isFromPush = true;
                pnSessionObject = new PushNotificationSessionObject()
                {
                    Page = "none"
                };
                
            }
        }
        // Builds a view model outside normal navigation. IoC constructs the type, and if it
        // exposes a parameter type, the JSON parameter is deserialized to that type and passed to
        // a public Prepare method. The prepared instance is then wrapped in an instance request
        // and handed to the view dispatcher. Any exception, such as a JSON parse error, is written
        // to the console and nothing is shown.
        private static void ShowViewModel(Type page, string parameter = null)
        {
            try
            {
                var viewDispatcher = Mvx.Resolve<IMvxViewDispatcher>();
                var instance = Mvx.IocConstruct(page);
                var miVM = instance as IMvxViewModelExtended;
                MvxViewModelInstanceRequest request;
                if (miVM.ViewModelParameterType != null)
                {
                    object deserilizedObject = JsonConvert.DeserializeObject(parameter, miVM.ViewModelParameterType, new JsonSerializerSettings
                    {
                        MissingMemberHandling = MissingMemberHandling.Ignore,
                        NullValueHandling = NullValueHandling.Ignore
                    });
                    // Prepare is found by name through reflection, counting only overloads that
                    // take at least one parameter. The deserialized object is passed as the single
                    // argument to the first match.
                    IEnumerable<MethodInfo> matinfo = instance.GetType().GetMethods().Where(method => method.Name == "Prepare").Where(method => method.GetParameters().Count() > 0);
                    if (matinfo.Count() > 0)
                    {
                        var methodMeta = matinfo.FirstOrDefault();
                        if (methodMeta != null)
                        {
                            methodMeta.Invoke(instance, new object[] { deserilizedObject });
                        }
                    }
                }
                // An instance request makes the dispatcher show this already prepared object
                // instead of constructing a new one.
                request = new MvxViewModelInstanceRequest((miVM as IMvxViewModel))
                {
                };

                viewDispatcher.ShowViewModel(request);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }
        #endregion

        #region Branch Session Interface

        // Branch session parameters are round-tripped through JSON into DeepLink. Attribution goes
        // to the link's Source only when FromLink is set and both ReferralLink and Source are
        // non-empty; otherwise it is "Organic". That attribution is used for InstallInfo on the
        // first session and for SessionInfo on every session. A Session event with the common
        // analytics parameters follows.
        public void InitSessionComplete(Dictionary<string, object> data)
        {
            try
            {
                string value = JsonConvert.SerializeObject(data);
                DeepLink retParams = JsonConvert.DeserializeObject<DeepLink>(value, new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore
                });
                if (retParams.IsFirstSession)
                {
                    if (retParams.FromLink && !string.IsNullOrEmpty(retParams.ReferralLink) && !string.IsNullOrEmpty(retParams.Source))
                    {
                        InstallInfo.Source = retParams.Source;
                        InstallInfo.SourceLink = retParams.ReferralLink;
                        TrackEvent("Install", new Dictionary<string, string>() { { "Source", retParams.Source } });
                    }
                    else
                    {
                        InstallInfo.Source = "Organic";
                        InstallInfo.SourceLink = "Organic";
                        TrackEvent("Install", new Dictionary<string, string>() { { "Source", "Organic" } });
                    }
                }

                if (retParams.FromLink && !string.IsNullOrEmpty(retParams.ReferralLink) && !string.IsNullOrEmpty(retParams.Source))
                {
                    SessionInfo.Source = retParams.Source;
                    SessionInfo.SourceLink = retParams.ReferralLink;
                    // Here IsFirstSession marks a link-attributed session, not Branch's
                    // first-session flag.
                    SessionInfo.IsFirstSession = true;
                }
                else
                {
                    SessionInfo.Source = "Organic";
                    SessionInfo.SourceLink = "Organic";
                    SessionInfo.IsFirstSession = false;
                }

                Dictionary<string, string> prop = AnalyticsUtility.AddCommonAnalyticsParameters(new Dictionary<string, string>());
                TrackEvent("Session", prop);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
			}

            // Runs outside the try block, so the app moves on even when parsing or tracking fails.
            StartActivity(Intent);

        }

        // Logs the Branch error code and then starts the activity's current Intent, so the launch
        // continues after a failed session.
        public void SessionRequestError(BranchError error)
        {
            System.Console.WriteLine($"Branch session initialization error: {error.ErrorCode}");

            Intent errorIntent = new Intent(this, typeof(BranchActivity));
            errorIntent.PutExtra("ErrorCode", error.ErrorCode);
            errorIntent.PutExtra("ErrorMessage", error.ErrorMessage);
            StartActivity(Intent);

        }


        #endregion

        #region Event Analytics

        // Prefixes every event name, so TrackEvent("Install") is sent as "App Install".
        public void TrackEvent(string eventName, Dictionary<string, string> eventProperties = null)
        {
            Analytics.TrackEvent($"App {eventName}", eventProperties);
        }

        #endregion

        #region Push Notification
        // Creates the "General" channel with maximum importance, a badge and public lockscreen
        // visibility. Failures are only written to the console.
        public void CreateNotificationChannel()
        {
            try
            {
                NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);

                var name = "General";
                var id = "General";
                var description = "General notification about the app";
                var importance = NotificationImportance.Max;

                var notificationChannel = new NotificationChannel(id, name, importance) { Description = description, LockscreenVisibility = NotificationVisibility.Public };
                notificationChannel.SetShowBadge(true);

                notificationManager.CreateNotificationChannel(notificationChannel);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        // Posts a notification whose tap reopens SplashScreen with ClearTop, and which
        // auto-cancels once tapped. Every call uses notification id 1, so a new notification
        // replaces the previous one.
        public void ShowNotification(string body, string Header)
        {
            try
            {
                NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);


                Android.App.Notification.Builder builder = new Android.App.Notification.Builder(this);
                Intent notificationIntent = new Intent(this, typeof(SplashScreen));
                notificationIntent.AddFlags(ActivityFlags.ClearTop);
                PendingIntent contentIntent = PendingIntent.GetActivity(this,
                       0, notificationIntent, 0);

                builder.SetContentIntent(contentIntent);


                builder.SetSmallIcon(Resource.Drawable.default_notification_icon);
                builder.SetLargeIcon(BitmapFactory.DecodeResource(Resources, Resource.Drawable.default_notification_icon));

                builder.SetContentTitle(Header);
                builder.SetContentText(body);
                builder.SetAutoCancel(true);

                notificationManager.Notify(1, builder.Build());
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        #endregion

        #region Basic Assignments
        // Stores the screen width and height, converted from pixels to dp, in MainFeedSize.
        void BasicSizeAssignments()
        {
			HelperClasses.MainFeedSize.Width = HelperClasses.SizeUtils.ConvertPixelsToDp(HelperClasses.SizeUtils.GetScreenWidthInPixels());
            HelperClasses.MainFeedSize.Height = HelperClasses.SizeUtils.ConvertPixelsToDp(HelperClasses.SizeUtils.GetScreenHeightInPixels());
        }
        #endregion

    }
}
