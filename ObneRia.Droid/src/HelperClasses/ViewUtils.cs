/*
 * Android status bar and font helpers driven by style names given as strings. Each string is
 * compared with an enum member's name, so only the exact spellings LightContent and Default, or
 * Regular, Light, Semibold and Bold, have an effect. Other strings leave the view unchanged.
 * Status bar changes need the Activity behind a context, which ScanForActivity finds.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using ObneRia.Core.HelperClasses;

namespace ObneRia.Droid.HelperClasses
{
    public static class ViewUtils
    {
        public enum UIStatusBarStyle
        {
            LightContent,
            Default
        }

        //Font Weight
        public enum UIFontWeight
        {
            Regular,
            Light,
            Semibold,
            Bold,
        }

        /// <summary>
        /// Unwraps ContextWrapper layers recursively until it reaches an Activity; returns null
        /// when the chain ends without one.
        /// </summary>
        private static Activity ScanForActivity(Context cont)
        {
            if (cont == null)
                return null;
            else if (cont is Activity)
                return (Activity)cont;
            else if (cont is ContextWrapper)
                return ScanForActivity(((ContextWrapper)cont).BaseContext);

            return null;
        }

        public static void SetStatusBarColor(this Context context, Android.Graphics.Color color)
        {
            // The context must wrap an Activity, because the result is used without a null check.
            Activity activity = ScanForActivity(context);
            Window window = activity.Window;

            if ((int)Build.VERSION.SdkInt >= 21)
            {
                // On API 21 and later the translucent flag is cleared and system bar backgrounds
                // are enabled, so the window paints the status bar in the given color.
                window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                window.SetStatusBarColor(color);
            }
        }

        public static void SetStatusBarStyle(this Context context, string state)
        {
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                Activity activity = ScanForActivity(context);
                var flags = (int)activity.Window.DecorView.SystemUiVisibility;

                if (state == UIStatusBarStyle.LightContent.ToString())
                {
                    // Clearing LightStatusBar gives light icons, and Default below sets it for
                    // dark icons; any other string writes the flags back unchanged.
                    flags &= ~(int)SystemUiFlags.LightStatusBar;
                }
                else if (state == UIStatusBarStyle.Default.ToString())
                {
                    flags |= (int)SystemUiFlags.LightStatusBar;
                }

                activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
            }
        }

        public static void SetUIFontWeight(TextView textView, string state)
        {
            if (state == UIFontWeight.Regular.ToString() || state == UIFontWeight.Light.ToString())
            {
                // Passing a null typeface applies the style to the default font family, so Light
                // renders the same as Regular.
                textView.SetTypeface(null, TypefaceStyle.Normal);
            }
            else if (state == UIFontWeight.Semibold.ToString() || state == UIFontWeight.Bold.ToString())
            {
                textView.SetTypeface(null, TypefaceStyle.Bold);
            }
        }

    }
}
