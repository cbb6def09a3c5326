/*
 * Maps between font weight names and Android typeface styles in both directions. Both directions
 * drop italics, and any value not listed falls back to the regular or normal choice.
 */
using Android.Graphics;

namespace ObneRia.Droid
{
    public static class StringToTypeFaceExtensions
    {
        public static string ToTextWeightString(this TypefaceStyle style)
        {
            switch (style)
            {
                case TypefaceStyle.Bold:
                case TypefaceStyle.BoldItalic:
                    return "Bold";
                case TypefaceStyle.Normal:
                case TypefaceStyle.Italic:
                    return "Regular";
                default: return "Regular";
            }
        }

        public static TypefaceStyle ToTypefaceStyle(this string input)
        {
            // Null, empty and unknown names all give Normal because the match is exact. That
            // includes different casing, so "bold" also gives Normal.
            if (string.IsNullOrEmpty(input)) return TypefaceStyle.Normal;

            switch (input)
            {
                case "Black":
                case "Bold":
                case "Heavy":
                case "Semibold":
                    return TypefaceStyle.Bold;

                case "Light":
                case "Medium":
                case "Regular":
                case "Thin":
                case "UltraLight":
                    return TypefaceStyle.Normal;
            }

            return TypefaceStyle.Normal;
        }
    }
}
