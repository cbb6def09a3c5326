/*
 * String helpers: After returns the text following the last occurrence of a marker, and the case
 * helpers normalize a word to lowercase with an uppercase first letter.
 */
using System;
using System.Linq;

namespace ObneRia.Droid
{
    public static class StringExtensions
    {
        public static string After(this string value, string a)
        {
            // The last match is used, so "_UI_a_UI_b".After("_UI_") is "b"; a missing marker or
            // nothing after it gives "".
            var posA = value.LastIndexOf(a, StringComparison.Ordinal);
            if (posA == -1)
            {
                return "";
            }
            var adjustedPosA = posA + a.Length;
            if (adjustedPosA >= value.Length)
            {
                return "";
            }
            return value.Substring(adjustedPosA);
        }

        public static string ToLowerWithFirstCharUpper(this string value)
        {
            if(value == null)
            {
                return null;
            }
            // Uses the current culture: "hELLO" becomes "Hello", and an empty string makes
            // FirstCharToUpper throw ArgumentException.
            string lowerString = value.ToLower();
            lowerString = lowerString.FirstCharToUpper();
            return lowerString;
        }

        public static string FirstCharToUpper(this string input)
            =>
            string.IsNullOrEmpty(input)
                ? throw new ArgumentException("ARGH!")
                : input.First().ToString().ToUpper() + String.Join("", input.Skip(1));
    }
}
