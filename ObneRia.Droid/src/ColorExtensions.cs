/*
 * Converts between Android colors, packed int colors, hex strings and single-color ColorStateList
 * values, mapping Color.Transparent to an empty string and a null or empty string back to
 * Color.Transparent.
 */
using System;
using Android.Content.Res;
using Android.App;
using Android.Graphics;
using Java.Lang;

namespace ObneRia.Droid
{
    public static class ColorExtensions
    {
        public static string ToHexString(this Color color)
        {
            // Transparent has no hex form here, so it round-trips through ToColor as the empty
            // string.
            if (color == Color.Transparent)
            {
                return "";
            }
            var red = (int)(color.R);
            var green = (int)(color.G);
            var blue = (int)(color.B);
            var alpha = (int)(color.A);

            // Only red, green and blue are written, two uppercase digits each: R=255, G=128, B=0
            // gives "#FF8000".
            var hex = $"#{red:X2}{green:X2}{blue:X2}";
            return hex;
        }

        public static Color FromHexString(this string hexValue, double alpha = 1)
        {
            if (string.IsNullOrEmpty(hexValue))
            {
                return Color.Transparent;
            }
            var rgbString = hexValue.Replace("#", "");
            if (alpha > 1)
            {
                alpha = 1;
            }
            else if (alpha < 0)
            {
                alpha = 0;
            }
            // The clamped alpha is truncated, so 0.5 gives 127 and 1 gives 255; this replaces the
            // parsed color's own alpha.
            var intAlpha = (int)(255 * alpha);
            var rgb = hexValue.ToColor();

            var argb = Color.Argb(intAlpha, (int)rgb.R, (int)rgb.G, (int)rgb.B);
            return argb;
        }

        public static Color ToColor(this string hexColor)
        {
            if (string.IsNullOrEmpty(hexColor))
            {
                return Color.Transparent;
            }
            return Color.ParseColor(hexColor);
        }

        public static string ToHexString(this int intColor)
        {
            if (intColor == (int)Color.Transparent)
            {
                return "";
            }
            // Integer.ToHexString drops leading zeros, so 0x00FF0000 yields "#ff0000" while opaque
            // white (-1) yields "#ffffffff".
            return "#" + Integer.ToHexString(intColor);
        }

        public static ColorStateList ToColorStateList(this string hexColor)
        {
            if (string.IsNullOrEmpty(hexColor))
            {
                return ColorStateList.ValueOf(Color.Transparent);
            }

            return ColorStateList.ValueOf(hexColor.ToColor());
        }
    }
}
