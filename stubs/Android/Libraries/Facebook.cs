// Stands in for the Facebook SDK (Xamarin.Facebook): there is no Facebook app or account on the stand-in
// device, so a login is cancelled and the native share dialog cannot show, unless a test's own call to
// LoginManager.SignInWith gave the next login an access token.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using AndroidStandIn;

namespace Xamarin.Facebook
{
    public class FacebookException : Java.Lang.Exception
    {
        public FacebookException(string message) : base(message) { }
    }

    public interface IFacebookCallback : IJavaObject
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public interface ICallbackManager : IJavaObject
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    internal sealed class CallbackManager : Java.Lang.Object, ICallbackManager
    {
        /// <summary>
        /// Always false. No login or share answer comes through this method; answers are posted
        /// straight to the registered callbacks. Facebook's SDK delivers them from the activity
        /// result passed here.
        /// </summary>
        public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();
    }

    public class AccessToken : Java.Lang.Object
    {
        internal AccessToken(string token) { Token = token; }
        public string Token { get; }
    }
}

namespace Xamarin.Facebook.Login
{
    public enum LoginBehavior { NativeWithFallback, WebOnly }

    public class LoginResult : Java.Lang.Object
    {
        internal LoginResult(AccessToken token) { AccessToken = token; }
        public AccessToken AccessToken { get; }
    }

    public class LoginManager : Java.Lang.Object
    {
        static readonly object gate = new object();
        static string nextToken;
        IFacebookCallback callback;

        public static LoginManager Instance { get; } = new LoginManager();

        // A test's own call: the next login succeeds with this access token.
        public static void SignInWith(string accessToken)
        {
            lock (gate)
                nextToken = accessToken;
        }

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => this.callback = callback;

        /// <summary>
        /// Ignored here. In the Facebook SDK the behaviour chooses between its app and a web login.
        /// </summary>
        public void SetLoginBehavior(LoginBehavior behavior) { }

        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            string token;
            lock (gate)
            {
                token = nextToken;
                nextToken = null;
            }
            // The permissions and activity are ignored. The callback registered at the time of the
            // call gets the answer, and with none registered the answer is dropped.
            var answer = callback;
            AndroidHost.Post(() =>
            {
                if (token == null)
                    answer?.OnCancel();
                else
                    answer?.OnSuccess(new LoginResult(new AccessToken(token)));
            });
        }
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public abstract class ShareContent : Java.Lang.Object
    {
    }

    public class ShareLinkContent : ShareContent
    {
        internal Android.Net.Uri ContentUrl { get; private set; }
        internal ShareHashtag Hashtag { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly ShareLinkContent content = new ShareLinkContent();

            public Builder SetContentUrl(Android.Net.Uri contentUrl)
            {
                content.ContentUrl = contentUrl;
                return this;
            }

            public Builder SetShareHashtag(ShareHashtag hashtag)
            {
                content.Hashtag = hashtag;
                return this;
            }

            public Java.Lang.Object Build() => content;
        }
    }

    public class ShareHashtag : Java.Lang.Object
    {
        internal string Hashtag { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly ShareHashtag hashtag = new ShareHashtag();

            public Builder SetHashtag(string value)
            {
                hashtag.Hashtag = value;
                return this;
            }

            public Java.Lang.Object Build() => hashtag;
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    using Xamarin.Facebook.Share.Model;

    public class ShareDialog : Java.Lang.Object
    {
        IFacebookCallback callback;

        public ShareDialog(Activity activity) { }

        public enum Mode { Automatic, Native, Web, Feed }

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => this.callback = callback;

        // Native sharing needs the Facebook app, which the device does not have.
        public bool CanShow(ShareContent content, Mode mode) => mode != Mode.Native;

        public void Show(ShareContent content, Mode mode)
        {
            var answer = callback;
            AndroidHost.Post(() =>
            {
                if (mode == Mode.Native)
                    answer?.OnError(new FacebookException("The Facebook app is not installed"));
                else
                    answer?.OnCancel();
            });
        }
    }
}
