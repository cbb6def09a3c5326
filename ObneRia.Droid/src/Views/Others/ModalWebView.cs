/*
 * Shows a web page inside the app under a header whose back button and title are bound to
 * ModalWebViewModel. The binding pushes the view model's Url into the Url property. Its setter
 * either hands the address to another app through an ACTION_VIEW intent and closes this screen, or
 * loads it into the WebView. The nested client shows a loading dialog while each page loads and
 * keeps followed links inside the same view. The WebView must be found and configured before the
 * binding set is applied, because applying it can run the Url setter at once.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using ObneRia.Core;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views.Others
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.activity_fade_enter, ExitAnimation = Resource.Animation.activity_fade_exit)]
    [Activity(Label = "WebView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ModalWebView : MvxAppCompatActivityExtended
    {
        WebView webview;
        ImageButton backButton;
        public static bool flag;

        private string url;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ModalWebView);

            backButton = FindViewById<ImageButton>(Resource.Id.backButton);
            var feedTypeName = FindViewById<TextView>(Resource.Id.feedTypeName);

            webview = FindViewById<WebView>(Resource.Id.modal_webview_web_view);
            webview.Settings.JavaScriptEnabled = true;
            webview.SetWebViewClient(new MywebViewClient());

            var set = this.CreateBindingSet<ModalWebView, ModalWebViewModel>();
            set.Bind(backButton).For("Click").To(ViewModel => ViewModel.BackCommand);
            set.Bind(feedTypeName).For(t => t.Text).To(ViewModel => ViewModel.Title);
            // Applying the set can push the current Url straight into the setter, which calls
            // webview.LoadUrl, so this comes after webview is assigned.
            set.Bind(this).For(v => v.Url).To(ViewModel => ViewModel.Url);
            set.Apply();
        }

        public string Url
        {
            get
            {
                return url;
            }

            set
            {                
                this.url = value;
                // A null or empty address is still stored, but the page currently shown stays as
                // it is.
                if (!string.IsNullOrEmpty(url))
                {
                    // A '#' anywhere in the address, such as a fragment in "page#top", sends it to
                    // an external viewer instead of this WebView. Finish then closes this screen.
                    if (url.Contains("#"))
                    {
                        var uri = Uri.Parse(url);
                        Intent intent = new Intent(Intent.ActionView, uri);
                        StartActivity(intent);
                        this.Finish();
                    }
                    else
                    {
                        webview.LoadUrl(url);
                    }
                }
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // The base call already runs the default back handling. The click then triggers
            // BackCommand through the binding on the back button.
            backButton.PerformClick();
        }

        /// <summary>
        /// Wraps every page load in the shared loading dialog. An exception from the dialog helpers
        /// is written to the console, so a page load does not fail because of it.
        /// </summary>
        private class MywebViewClient : WebViewClient
        {
            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                try
                {
                    base.OnPageStarted(view, url, favicon);
                    DialogsUtility.ShowLoading();
                }
                catch(System.Exception e)
                {
                    System.Console.WriteLine(e);
                }
            }

            public override void OnPageFinished(WebView view, string url)
            {
                try
                {
                    base.OnPageFinished(view, url);
                    DialogsUtility.HideLoading();
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine(e);
                }
            }

            public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
            {
                // Returning true tells the WebView the request was handled here, so each tapped
                // link opens in this same view rather than in another app.
                view.LoadUrl(request.Url.ToString());

                return true;
            }
        }
    }
}
