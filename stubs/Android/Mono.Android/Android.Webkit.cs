// Stands in for Mono.Android's Android.Webkit. The WebView loads a page for real over HTTP (cookies kept
// by CookieManager) and tells its client as Android does (OnPageStarted, ShouldInterceptRequest off the
// main thread, OnPageFinished); it runs no script: EvaluateJavascript answers null. What a page's script
// would send to the app goes through AndroidHost.CallJavascriptInterface, and a link the user follows in
// the page through AndroidHost.FollowLink.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidStandIn;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public interface IWebResourceRequest : IJavaObject
    {
        Net.Uri Url { get; }
    }

    internal sealed class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
    {
        public WebResourceRequest(string url) { Url = Net.Uri.Parse(url); }
        public Net.Uri Url { get; }
    }

    public class WebResourceResponse : Java.Lang.Object
    {
        /// <summary>
        /// The encoding argument is dropped and not kept, unlike Android, which stores it for
        /// GetEncoding; a page given by ShouldInterceptRequest is read as UTF-8 by the StreamReader
        /// in Fetch.
        /// </summary>
        public WebResourceResponse(string mimeType, string encoding, System.IO.Stream data)
        {
            MimeType = mimeType;
            Data = data;
        }
        public string MimeType { get; }
        public System.IO.Stream Data { get; }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url.ToString());
    }

    public class WebView : ViewGroup
    {
        WebViewClient client = new WebViewClient();
        int loads;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        internal string PageText { get; private set; }
        internal readonly Dictionary<string, Java.Lang.Object> Interfaces = new Dictionary<string, Java.Lang.Object>();
        internal WebViewClient Client => client;

        public void SetWebViewClient(WebViewClient client) => this.client = client ?? new WebViewClient();

        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => Interfaces[interfaceName] = obj;

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
            => AndroidHost.Post(() => resultCallback?.OnReceiveValue(null));

        public void LoadUrl(string url)
        {
            var load = ++loads;
            Url = url;
            PageText = null;
            AndroidHost.Post(() =>
            {
                if (load != loads)
                    return;
                client.OnPageStarted(this, url, null);
                Task.Run(() => Fetch(url)).ContinueWith(t => AndroidHost.Post(() =>
                {
                    if (load != loads)
                        return;
                    PageText = t.Result;
                    client.OnPageFinished(this, url);
                }));
            });
        }

        string Fetch(string url)
        {
            var intercepted = client.ShouldInterceptRequest(this, new WebResourceRequest(url));
            if (intercepted?.Data != null)
                using (var reader = new System.IO.StreamReader(intercepted.Data))
                    return reader.ReadToEnd();
            try
            {
                using (var handler = new HttpClientHandler { CookieContainer = CookieManager.Instance.Cookies })
                using (var http = new HttpClient(handler))
                    return http.GetStringAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                return "Webpage not available: " + e.Message;
            }
        }

        public void Destroy()
        {
            loads++;
            Interfaces.Clear();
        }

        internal override void DescribeState(System.Text.StringBuilder text)
        {
            if (Url != null)
                text.Append(" <").Append(Url).Append('>');
        }
    }

    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();

        internal CookieContainer Cookies { get; private set; } = new CookieContainer();

        public void RemoveAllCookies(IValueCallback callback)
        {
            Cookies = new CookieContainer();
            // This always reports true, even when there were no cookies, unlike Android, which
            // passes whether any cookies were removed.
            callback?.OnReceiveValue(new Java.Lang.Boolean(true));
        }

        public void RemoveAllCookie() => Cookies = new CookieContainer();

        // Session cookies are not told apart here; they go with the rest.
        public void RemoveSessionCookie() => Cookies = new CookieContainer();

        /// <summary>
        /// This does nothing, unlike Android, where Flush writes cookies to lasting storage;
        /// cookies here live only in memory.
        /// </summary>
        public void Flush() { }
    }

    public class CookieSyncManager : Java.Lang.Object
    {
        public static CookieSyncManager CreateInstance(Context context) => new CookieSyncManager();
        public void StartSync() { }
        public void StopSync() { }
        public void Sync() { }
    }
}
