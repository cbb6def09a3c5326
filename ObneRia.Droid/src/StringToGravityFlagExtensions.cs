/*
 * Converts between Android gravity flags and the alignment names Left, Right and Center. Any other
 * flag value, including combinations such as Left with Top, becomes "Natural", and any other
 * string becomes NoGravity. So "Natural" maps to NoGravity and back to "Natural".
 */
using Android.Views;
using ObneRia.Core;

namespace ObneRia.Droid
{
    public static class StringToGravityFlagExtensions
    {
        public static string ToTextAlignmentString(this GravityFlags alignment)
        {
            switch (alignment)
            {
                case GravityFlags.Left:
                    return "Left";
                case GravityFlags.Right:
                    return "Right";
                case GravityFlags.Center:
                    return "Center";
                default:
                    return "Natural";
            }
        }

        public static GravityFlags ToGravity(this string input)
        {
            switch (input)
            {
                case "Left":
                    return GravityFlags.Left;
                case "Right":
                    return GravityFlags.Right;
                case "Center":
                    return GravityFlags.Center;
                default:
                    return GravityFlags.NoGravity;
            }
        }
    }
}
