/*
 * Deletes all WebView cookies. On API 22 and later it removes them through CookieManager and
 * flushes the store to disk. Older devices wrap the removal of all cookies and session cookies in
 * a CookieSyncManager sync session.
 */
using Android.Content;
using Android.OS;
using Android.Webkit;


namespace ObneRia.Droid.HelperClasses
{
    public static class WebAppInterfaceCookieUtils
    {
        public static void clearCookies(Android.Content.Context context)
        {
            if ((int)Build.VERSION.SdkInt >= 22)
            {
                CookieManager.Instance.RemoveAllCookies(null);
                CookieManager.Instance.Flush();
            }
            else
            {
                CookieSyncManager cookieSyncMngr = CookieSyncManager.CreateInstance(context);
                cookieSyncMngr.StartSync();
                CookieManager cookieManager = CookieManager.Instance;
                cookieManager.RemoveAllCookie();
                cookieManager.RemoveSessionCookie();
                cookieSyncMngr.StopSync();
                cookieSyncMngr.Sync();
            }
        }
    }
}
