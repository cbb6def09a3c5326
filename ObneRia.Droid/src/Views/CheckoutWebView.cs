/*
 * Hosts a checkout page in an Android WebView and links it to the view model through MvvmCross
 * bindings and a JavaScript bridge. OnCreate sets up a custom WebViewClient that filters
 * navigation by host, sends tel: links to the support command, and sends known outside hosts to
 * prompt or back commands. It also reinjects the bound bootstrap script after every page load.
 * When a login or SSO request is seen before login, a second, invisible WebView loads it with its
 * own bridge. Bridge messages post SAML data into the main page, update login and initialization
 * state, and pass finished orders to the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Com.Airbnb.Lottie;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;
using Uri = Android.Net.Uri;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = 2130771993, ExitAnimation = 2130771994)]
    [Activity(Label = "CheckoutWebView")]
    public class CheckoutWebView : MvxAppCompatActivityExtended<CheckoutWebViewModel>
    {
        /// <summary>
        /// Main checkout WebView. URL loads, injected script and the touch lock during
        /// initialization all target it.
        /// </summary>
        public WebView webview;
        /// <summary>
        /// Stays invisible; it only gets a client and a bridge once a login or SSO request is
        /// intercepted on the main view.
        /// </summary>
        public WebView loginWebView;
        /// <summary>
        /// Plays the lock animation from OnCreate until IsLoggingUserIn switches it to the login
        /// animation.
        /// </summary>
        private LottieAnimationView animationView;
        private LabelCustomizable animationViewLabel;

        private UIButtonCustomizable membershipButton;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout must be set before the FindViewById calls below, which otherwise find
            // nothing.
            SetContentView(Resource.Layout.WebViewControllerV2);

            //Initialize Controls
            var back = FindViewById<ImageButton>(Resource.Id.backbutton);

            membershipButton = FindViewById<UIButtonCustomizable>(Resource.Id.userPanelButton);
            membershipButton.Text = "";
            webview = FindViewById<WebView>(Resource.Id.webview);

            animationView = FindViewById<LottieAnimationView>(Resource.Id.animation_view);
            animationViewLabel = FindViewById<LabelCustomizable>(Resource.Id.animationViewLabel);

            loginWebView = FindViewById<WebView>(Resource.Id.loginWebView);

            //Animation
            animationView.SetAnimation("animation_lock.json");
            animationView.PlayAnimation();
            animationViewLabel.Text = "Securing your tickets...";

            // Invisible rather than Gone keeps the login view in the layout while it loads pages
            // nobody sees.
            loginWebView.Visibility = ViewStates.Invisible;

            checkoutClient = new CheckoutWebViewClient();
            // ShouldInterceptRequest runs on a WebView worker thread, so the login view is
            // configured inside RunOnUiThread. Returning null lets the main view load the request
            // normally, so the login page loads in both views.
            checkoutClient.ShouldInterceptRequestEvent += (webView, request) =>
            {
                // Contains matches the SSO or login prefix anywhere in the URL, including when
                // query parameters follow it.
                if (request.Url.ToString().Contains(ObneRia.Core.ServiceUtility.CheckoutBaseUrl + "/Checkout/InitiateSso?") || request.Url.ToString().Contains("https://accounts.checkout-login.example/login?"))
                {
                    // IsLoggedIn becomes true through SendIframeMessageToParent or the "ready"
                    // initialize status. After that, further login requests no longer restart the
                    // hidden login view.
                    if (!IsLoggedIn)
                        RunOnUiThread(() =>
                        {
                            loginWebView.Settings.JavaScriptEnabled = true;
                            loginWebView.AddJavascriptInterface(new CheckoutWebAppInterface(this, ViewModel), "android");
                            // Each interception installs a new client, and that client's
                            // page-finished callback injects the same BootstrapScript into every
                            // page the login view finishes.
                            loginWebView.SetWebViewClient(new CheckoutWebViewClient((_webview, _url) =>
                            {
                                loginWebView.EvaluateJavascript(BootstrapScript, null);
                            }));
                            loginWebView.LoadUrl(request.Url.ToString());
                        });
                }
                return null;
            };

            // A page load discards earlier injected script, so the bootstrap is evaluated again
            // after every navigation in the main view.
            checkoutClient.OnPageFinishedEvent += (webView, url) =>
            {
                webview.EvaluateJavascript(BootstrapScript, null);
            };

            // The client is attached before the bindings apply, so the first URL load from the Url
            // setter already passes through its filtering.
            webview.SetWebViewClient(checkoutClient);
            webview.Settings.JavaScriptEnabled = true;
            // Exposes the bridge to page script as the global object named "android".
            webview.AddJavascriptInterface(new CheckoutWebAppInterface(this, ViewModel), "android");

            this.AddCustomizableUIObjects(new List<CustomizableUIObject>()
            {
                new CustomizableUIObject(this, "general_setting")
            });

            var set = this.CreateBindingSet<CheckoutWebView, CheckoutWebViewModel>();
            set.Bind(back).For("Click").To(vm => vm.BackCommand);

            set.Bind(membershipButton).For("Click").To(vm => vm.ShowMembershipPromptCommand);
            set.Bind(membershipButton).For(b => b.Text).To(vm => vm.MembershipPromptButtonText);
            // Binding to the view property runs its setter, which switches visibility and Enabled
            // together.
            set.Bind(this).For(v => v.IsShowMembershipPromptButton).To(vm => vm.IsShowMembershipPromptButton);

            //Binding
            set.Bind(this).For(v => v.Url).To(vm => vm.WebViewUrl);
            set.Bind(this).For(v => v.BootstrapScript).To(vm => vm.BootstrapScript);
            // These three command bindings land in setters that copy the command into
            // checkoutClient.
            set.Bind(this).For(v => v.ContactSupportCommand).To(vm => vm.ContactSupportCommand);
            set.Bind(this).For(v => v.IsInitializing).To(vm => vm.IsInitializing);
            set.Bind(this).For(v => v.ShowWebViewPromptCommand).To(vm => vm.ShowWebViewPromptCommand);
            set.Bind(this).For(v => v.BackCommand).To(vm => vm.BackCommand);

            // Apply pushes the current view-model values, so every setter above first runs here,
            // after checkoutClient exists.
            set.Apply();
        }

        MvxAsyncCommand backCommand;
        /// <summary>
        /// The setter forwards only non-null commands; a null leaves the client holding whatever
        /// command it had before.
        /// </summary>
        public MvxAsyncCommand BackCommand
        {
            get
            {
                return backCommand;
            }
            set
            {
                backCommand = value;
                if (checkoutClient != null && backCommand != null)
                {
                    checkoutClient.BackCommand = backCommand;
                }
            }
        }

        MvxAsyncCommand<string> showWebViewPromptCommand;
        public MvxAsyncCommand<string> ShowWebViewPromptCommand
        {
            get
            {
                return showWebViewPromptCommand;
            }
            set
            {
                showWebViewPromptCommand = value;
                if (checkoutClient != null && showWebViewPromptCommand != null)
                {
                    checkoutClient.ShowWebViewPromptCommand = showWebViewPromptCommand;
                }
            }
        }

        MvxCommand contactSupportCommand;
        public MvxCommand ContactSupportCommand
        {
            get
            {
                return contactSupportCommand;
            }
            set
            {
                contactSupportCommand = value;
                if (checkoutClient != null && contactSupportCommand != null)
                {
                    checkoutClient.ContactSupportCommand = contactSupportCommand;
                }
            }
        }

        /// <summary>
        /// Releases the main WebView's native resources after the base activity teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            webview.Destroy();
        }

        bool isShowMembershipPromptButton;
        public bool IsShowMembershipPromptButton
        {
            get { return isShowMembershipPromptButton; }
            set
            {
                isShowMembershipPromptButton = value;
                // Gone removes the button from the layout. Enabled is cleared as well, so a hidden
                // button also refuses clicks.
                membershipButton.Visibility = isShowMembershipPromptButton ? ViewStates.Visible : ViewStates.Gone;
                membershipButton.Enabled = isShowMembershipPromptButton;
            }
        }

        /// <summary>
        /// Called from the bridge thread. SerializeObject turns data into an escaped JS string
        /// literal, which JSON.parse turns back into object n. For example, data
        /// {"url":"u","samlResponse":"s"} becomes var n =
        /// JSON.parse("{\"url\":\"u\",\"samlResponse\":\"s\"}"). IsLoggedIn is set first, so later
        /// login requests stop reloading the hidden view.
        /// </summary>
        public void SendIframeMessageToParent(string data, string urlFrom)
        {
            RunOnUiThread(() =>
            {
                IsLoggedIn = true;

                string firstPart = $"var n = JSON.parse({JsonConvert.SerializeObject(data)});";
                // Uses jQuery on the page to POST samlResponse to n.url with cookies (!0 is true).
                // On success it runs the page's login callback once the order script reports
                // ready.
                string secondPart = "$.ajax({ type: 'POST', url: n.url, data: n.samlResponse, xhrFields: { withCredentials: !0 }, success: function(doc) { tnCheckoutScripts.order.ready(function () { tnCheckoutLogin.onLoggedIn(); }); }});";
                string script = firstPart + secondPart;
                webview.EvaluateJavascript(script, null);
            });
        }

        /// <summary>
        /// JavaScript bridge calls arrive off the UI thread, and WebView methods must be called on
        /// it, hence RunOnUiThread.
        /// </summary>
        public void SendRequest(string javascriptCall)
        {
            RunOnUiThread(() =>
            {
                webview.EvaluateJavascript(javascriptCall, null);
            });
        }

        /// <summary>
        /// Read at every page finish, so a newly bound script applies from the next load onward.
        /// </summary>
        public string BootstrapScript { get; set; }

        string url;
        public string Url
        {
            get { return url; }
            set
            {
                url = value;
                // Null or empty values are stored but not loaded, so an unset view-model URL does
                // not navigate the view.
                if (!String.IsNullOrEmpty(url))
                {
                    webview.LoadUrl(url);
                }
            }
        }

        public bool IsLoggedIn { get; set; }

        bool isInitializing;
        public bool IsInitializing
        {
            get
            {
                return isInitializing;
            }
            set
            {
                isInitializing = value;
                Console.WriteLine("IsInitializing: " + isInitializing);
                // A touch listener returning true consumes every touch, so the page cannot be used
                // during initialization. Returning false hands touches back to the WebView.
                if (isInitializing)
                {
                    webview.SetOnTouchListener(new OnTouchListener((v, e) =>
                    {
                        return true;
                    }));
                }
                else {
                    webview.SetOnTouchListener(new OnTouchListener((v, e) =>
                    {
                        return false;
                    }));
                }
                // With the custom loading screen on (the default), the WebView stays invisible
                // while initializing so the loading animation is seen instead. With it off, the
                // WebView is always shown.
                if (_UI_Show_Custom_Loading_Screen)
                {
                    webview.Visibility = isInitializing ? ViewStates.Invisible : ViewStates.Visible;
                }
                else {
                    webview.Visibility = ViewStates.Visible;
                }
            }
        }

        bool isLoggingUserIn;
        public bool IsLoggingUserIn {
            get {
                return isLoggingUserIn;
            }
            set {
                isLoggingUserIn = value;
                // Only a true value acts. Setting it false leaves the login animation and label in
                // place.
                if (isLoggingUserIn)
                {
                    RunOnUiThread(() =>
                    {
                        animationView.SetAnimation("animation_login.json");
                        animationView.PlayAnimation();
                        animationViewLabel.Text = "Logging in...";
                    });

                }
            }
        }

        /// <summary>
        /// Defaults to true. Nothing in this class changes it, so IsInitializing hides the WebView
        /// unless another caller sets it false.
        /// </summary>
        private bool _UI_show_Custom_Loading_Screen = true;
        public bool _UI_Show_Custom_Loading_Screen {
            get
            {
                return _UI_show_Custom_Loading_Screen;
            }
            set { _UI_show_Custom_Loading_Screen = value; }
        }

        CheckoutWebViewClient checkoutClient;
        /// <summary>
        /// Filters main-view navigation into three groups: inline hosts, hosts passed to commands,
        /// and hosts blocked outright. It also lets the activity intercept requests and react to
        /// finished pages through delegate properties.
        /// </summary>
        class CheckoutWebViewClient : WebViewClient
        {
            List<string> AllowedHost;
            List<string> AllowedPromptUrl;

            public CheckoutWebViewClient()
            {
                // Entries may be bare hosts or full URLs; HostMatches reduces URL entries to their
                // host before comparing.
                AllowedHost = new List<string> { ObneRia.Core.ServiceUtility.HostDomain, ObneRia.Core.ServiceUtility.CheckoutBaseUrl, "accounts.checkout-login.example" };

                // Hosts that are never loaded inline. Their URLs either close checkout through
                // BackCommand or open through ShowWebViewPromptCommand.
                AllowedPromptUrl = new List<string> { "www." + ObneRia.Core.ServiceUtility.WebBaseUrl,
                                                      ObneRia.Core.ServiceUtility.WebBaseUrl,
                                                      "www.allianzworldwidepartners.com",
                                                      "www.eventticketprotection.com"};
            }


            /// <summary>
            /// Used for the login view. No intercept delegate is set, so its requests load normally
            /// and only page finishes are reported.
            /// </summary>
            public CheckoutWebViewClient(Action<WebView, string> OnPageFinishedEvent)
            {
                AllowedHost = new List<string> { ObneRia.Core.ServiceUtility.HostDomain, ObneRia.Core.ServiceUtility.CheckoutBaseUrl, "accounts.checkout-login.example" };

                AllowedPromptUrl = new List<string> { "www." + ObneRia.Core.ServiceUtility.WebBaseUrl,
                                                      ObneRia.Core.ServiceUtility.WebBaseUrl,
                                                      "www.allianzworldwidepartners.com",
                                                      "www.eventticketprotection.com"};

                this.OnPageFinishedEvent = OnPageFinishedEvent;
            }

            public Action<WebView, string> OnPageFinishedEvent { get; set; }

            public override void OnPageFinished(WebView view, string url)
            {
                Console.WriteLine($"OnPageFinished({view},{url}");
                OnPageFinishedEvent?.Invoke(view, url);
            }

            public Func<WebView, IWebResourceRequest, WebResourceResponse> ShouldInterceptRequestEvent { get; set; }
            /// <summary>
            /// A null result, including when no delegate is set, falls back to the base
            /// WebViewClient behaviour of loading from the network.
            /// </summary>
            public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
            {
                var _result = ShouldInterceptRequestEvent?.Invoke(view, request);
                if (_result == null)
                    return base.ShouldInterceptRequest(view, request);
                return _result;
            }

            public MvxCommand ContactSupportCommand { get; set; }

            public MvxAsyncCommand<string> ShowWebViewPromptCommand { get; set; }
            public MvxAsyncCommand BackCommand { get; set; }

            /// <summary>
            /// Android calls this string overload on versions before the request-based overload was
            /// added. Both overloads apply the same rules.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // System.Uri needs an absolute URL; a malformed one throws here before any check
                // runs.
                var _url = new System.Uri(url);

                // tel: links are always consumed and never navigated; the support command runs in
                // place of dialing.
                if (url.StartsWith("tel:", StringComparison.OrdinalIgnoreCase))
                {
                    if(ContactSupportCommand != null)
                    {
                        ContactSupportCommand.Execute();
                    }
                    return true;
                }

                // Returning false lets the WebView load allowed hosts itself.
                if (AllowedHost.Any(hostname => HostMatches(_url.Host, hostname)))
                {
                    return false;
                }

                if (AllowedPromptUrl.Any(hostname => HostMatches(_url.Host, hostname)))
                {
                    if (url.Contains("https://www." + ObneRia.Core.ServiceUtility.WebBaseUrl + "/tickets/"))
                    {
                        if (BackCommand != null)
                        {
                            BackCommand.Execute();
                        }
                    }
                    else {
                        if (ShowWebViewPromptCommand != null)
                            ShowWebViewPromptCommand.Execute(url);
                    }
                }

                // Every URL not loaded inline is cancelled, including unknown hosts, which do
                // nothing at all.
                return true;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
            {
                var _url = request.Url;

                if (_url.ToString().StartsWith("tel:", StringComparison.OrdinalIgnoreCase))
                {
                    if (ContactSupportCommand != null)
                    {
                        ContactSupportCommand.Execute();
                    }
                    return true;
                }

                // An empty host, such as with about:blank, skips both lists and falls through to a
                // blocked navigation.
                if (!String.IsNullOrEmpty(request.Url.Host))
                {
                    if (AllowedHost.Any(hostname => HostMatches(request.Url.Host, hostname)))
                    {
                        return false;
                    }

                    if (AllowedPromptUrl.Any(hostname => HostMatches(request.Url.Host, hostname)))
                    {
                        if (request.Url.ToString().Contains("https://www." + ObneRia.Core.ServiceUtility.WebBaseUrl + "/tickets/"))
                        {
                            if (BackCommand != null)
                            {

                                BackCommand.Execute();
                            }
                        }
                        else {
                            if (ShowWebViewPromptCommand != null)
                                ShowWebViewPromptCommand.Execute(request.Url.ToString());
                        }
                    }
                }

                return true;
            }

            private static bool HostMatches(string host, string entry)
            {
                if (String.IsNullOrEmpty(host) || String.IsNullOrEmpty(entry))
                    return false;
                System.Uri entryUri;
                if (entry.Contains("://") && System.Uri.TryCreate(entry, UriKind.Absolute, out entryUri))
                    entry = entryUri.Host;
                return host.Equals(entry, StringComparison.OrdinalIgnoreCase)
                    || host.EndsWith("." + entry, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// JavaScript bridge object. Each message is a JObject dispatched on its "cmd" field to a
        /// handler that updates the view, the view model or the main page.
        /// </summary>
        class CheckoutWebAppInterface : BaseWebAppInterface
        {

            readonly CheckoutWebView View;
            readonly CheckoutWebViewModel ViewModel;

            public CheckoutWebAppInterface(CheckoutWebView view, CheckoutWebViewModel viewmodel)
            {
                View = view;
                ViewModel = viewmodel;
            }

            public override void MethodCaller(JObject data)
            {
                // Unknown commands are ignored. A message without "cmd" throws on ToString because
                // the indexer yields null.
                switch (data["cmd"].ToString())
                {
                    case "initialize":
                        Initialize(data);
                        break;
                    case "debug":
                        Debug(data);
                        break;
                    case "finish":
                        Finish(data);
                        break;
                    case "loginStatus":
                        LoginStatusHandler(data);
                        break;
                    case "loggingin":
                        LoggingInHandler();
                        break;
                    case "iframe_message":
                        IFrameMessageHandler(data);
                        break;
                }
            }

            /// <summary>
            /// Only swaps the loading animation and label; no login state changes here.
            /// </summary>
            private void LoggingInHandler()
            {
                View.IsLoggingUserIn = true;
            }


            /// <summary>
            /// Expects "data" and "urlFrom" fields and passes them to the view, which posts the
            /// SAML data into the main page.
            /// </summary>
            private void IFrameMessageHandler(JObject data)
            {
                var d = data["data"].ToString();
                var urlFrom = data["urlFrom"].ToString();

                View.SendIframeMessageToParent(d, urlFrom);
            }

            private void LoginStatusHandler(JObject data)
            {
                var status = data["status"].ToString();

                // "success" only logs. "recaptcha" and "fail" act the same: they mark the login
                // failed, end initialization and set window.failLogin in the main page. They
                // differ only in the tracked event name.
                switch (status)
                {
                    case "success":
                        Console.WriteLine("Login Successful");
                        break;
                    case "recaptcha":
                        View.TrackEvent("Initialized_LoggedInFailed_RecaptchaShown");
                        ViewModel.LoginFailed = true;
                        ViewModel.IsInitializing = false;
                        SendRequest("window.failLogin = true;");
                        break;
                    case "fail":
                        View.TrackEvent("Initialized_LoggedInFailed_UnknownError");
                        ViewModel.LoginFailed = true;
                        ViewModel.IsInitializing = false;
                        SendRequest("window.failLogin = true;");
                        break;
                }
            }

            private void Debug(JObject data)
            {
                Console.WriteLine("Debug " + data["info"].ToString());
            }

            /// <summary>
            /// Three statuses are handled and any other is ignored. "requireLogIn" only logs, so
            /// initialization continues until a later status arrives.
            /// </summary>
            private void Initialize(JObject data)
            {
                var status = (string)data["status"].ToString();
                if (status == "requireLogIn")
                {
                    Console.WriteLine("Require log in");
                }
                else if (status == "ready")
                {
                    // The event is tracked only while still initializing, so a repeated "ready"
                    // after initialization is not counted again.
                    if (ViewModel.IsInitializing)
                    {
                        View.TrackEvent("Initialized_LoggedIn");
                    }
                    ViewModel.IsLoggedInWebview = true;
                    ViewModel.IsInitializing = false;
                    View.IsLoggedIn = true;
                    // Appends the mobile-app UTM text to the main page's document.cookie.
                    SendRequest("document.cookie = document.cookie + 'tn_Utm_Source = mobile_app; tn_Utm_Medium = mobile_app;'");
                }
                else if (status == "readySkipLoggedIn")
                {
                    // The page is usable without a login, so initialization ends but the login is
                    // marked failed and the page gets the same window.failLogin flag as a failed
                    // login.
                    View.TrackEvent("Initialized_Skip_LoggedIn");
                    ViewModel.LoginFailed = true;
                    ViewModel.IsInitializing = false;
                    View.IsLoggedIn = false;
                    SendRequest("window.failLogin = true;");
                    SendRequest("document.cookie = document.cookie + 'tn_Utm_Source = mobile_app; tn_Utm_Medium = mobile_app;'");
                }
            }

            /// <summary>
            /// Requires an integer "orderNumber". If it fails to parse, the outer catch logs the
            /// error and ShowOrder is never called.
            /// </summary>
            void Finish(JObject data)
            {
                try
                {
                    var orderNumber = int.Parse(data["orderNumber"].ToString());
                    var orderTotal = data["orderTotal"].ToString();

                    try
                    {
                        double convertedOrderTotal;

                        // TryParse uses the current culture. A total that does not parse is
                        // tracked as a purchase of 0, so the order still opens.
                        if (Double.TryParse(orderTotal, out convertedOrderTotal))
                        {
                            View.TrackPurchase(convertedOrderTotal);
                        }
                        else
                        {
                            View.TrackPurchase(0);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }

                    // ShowOrder runs on the thread pool and is not awaited, so Finish returns at
                    // once and errors inside the task do not reach the catch below.
                    Task.Run(async () =>
                    {
                        await ViewModel.ShowOrder(orderNumber, orderTotal);
                    });
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            /// <summary>
            /// Goes through the view so the script runs on the UI thread.
            /// </summary>
            void SendRequest(string javascriptCall)
            {
                View.SendRequest(javascriptCall);
            }
        }
    }
}
