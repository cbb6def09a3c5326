using System;

using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace ObneRia.Droid.HelperClasses
{
    public class SizeUtils
    {
        /// <summary>
        /// Rounded, nonzero pixel size of a dimension resource, based on the application context.
        /// </summary>
        public static int GetResourceDimensionInPixels(int dimensionResourceId)
        {
            return Application.Context.Resources.GetDimensionPixelSize(dimensionResourceId);
        }

        /// <summary>
        /// Convert a DimensionUnit.Dp value into the equivalent DimensionUnit.Px amount.
        /// </summary>
        /// <param name="dp">value to convert, in float.</param>
        public static int ConvertDpToPixel(float dp)
        {
            // Uses system density in steps of 160 dpi; at 480 dpi, 14 dp gives 14 * 3 = 42 px.
            var pixels = dp * ((int)Resources.System.DisplayMetrics.DensityDpi / 160f);
            // Rounded up, so 0.5 dp at 160 dpi gives 1 px; zero stays zero.
            return (int)Math.Ceiling(pixels);
        }

        public static int ConvertDpToPixel(double dp) => ConvertDpToPixel((float)dp);

        /// <summary>
        /// Convert scaled DimensionUnit.Px value into unscaled DimensionUnit.DP value.
        /// </summary>
        /// <param name="px">value to convert, in float.</param>
        public static int ConvertPixelsToDp(float px)
        {
            var dp = px / ((int)Resources.System.DisplayMetrics.DensityDpi / 160f);
            // Also rounded up, so 1 px at 480 dpi gives 1 dp.
            return (int)Math.Ceiling(dp);
        }

        /// <summary>
        /// Return the screen width on the phone.
        /// </summary>

        public static int GetScreenWidthInPixels()
        {
            var windowmanager = Application.Context.GetSystemService("window").JavaCast<IWindowManager>();
            DisplayMetrics metrics = new DisplayMetrics();
            // Uses the default display metrics, which can leave out system bar areas.
            windowmanager.DefaultDisplay.GetMetrics(metrics);
            return metrics.WidthPixels;
        }

        public static int GetScreenHeightInPixels()
        {
            DisplayMetrics displayMetrics = new DisplayMetrics();
            var windowmanager = Application.Context.GetSystemService("window").JavaCast<IWindowManager>();
            windowmanager.DefaultDisplay.GetMetrics(displayMetrics);
            return displayMetrics.HeightPixels;
        }
    }
}
