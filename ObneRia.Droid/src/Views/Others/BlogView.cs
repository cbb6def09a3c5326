/*
 * OnCreate finds the views, then binds two view model values into this activity. The script is
 * only stored, while setting Url loads the page. The nested web view client reads the stored
 * script back from the activity each time a page finishes. So the script that runs is whichever
 * one was bound most recently, not the one current when loading began.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views.Others
{
    /// <summary>
    /// Shows a blog post in a web view and runs the view model's bootstrap script on every page
    /// that finishes loading. The back button closes the screen.
    /// </summary>
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.activity_fade_enter, ExitAnimation = Resource.Animation.activity_fade_exit)]
    [Activity(Label = "Blog", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BlogView : MvxAppCompatActivityExtended<BlogViewModel>
    {
        WebView webview;

        private string url;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.BlogView);

            var backButton = FindViewById<ImageButton>(Resource.Id.backButton);
            backButton.Click += (sender, e) => OnBackPressed();

            // Assigned before the bindings are applied, because Apply may set Url at once and its
            // setter uses this field.
            webview = FindViewById<WebView>(Resource.Id.blog_webview_web_view);
            // Both the page's own scripts and the bootstrap script need JavaScript turned on.
            webview.Settings.JavaScriptEnabled = true;
            webview.SetWebViewClient(new BlogWebViewClient(this));

            var set = this.CreateBindingSet<BlogView, BlogViewModel>();
            set.Bind(this).For(v => v.BootstrapScript).To(ViewModel => ViewModel.BootstrapScript);
            // Bound after the script, because the view model sets Url only once the script has loaded.
            set.Bind(this).For(v => v.Url).To(ViewModel => ViewModel.Url);
            set.Apply();
        }

        public string BootstrapScript { get; set; }

        public string Url
        {
            get
            {
                return url;
            }

            set
            {
                this.url = value;
                // A null or empty Url is stored but loads nothing, so the web view keeps its
                // current page.
                if (!string.IsNullOrEmpty(url))
                {
                    webview.LoadUrl(url);
                }
            }
        }

        private class BlogWebViewClient : WebViewClient
        {
            private readonly BlogView blogView;

            public BlogWebViewClient(BlogView blogView)
            {
                this.blogView = blogView;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // If no script is bound yet, or the script is empty, the finished page is left
                // untouched.
                if (!string.IsNullOrEmpty(blogView.BootstrapScript))
                {
                    view.EvaluateJavascript(blogView.BootstrapScript, null);
                }
            }
        }
    }
}
