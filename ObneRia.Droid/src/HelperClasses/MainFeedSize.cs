/*
 * Static sizes shared app-wide: fixed image heights for event, blog and promo feed items, plus a
 * settable width and height.
 */
using ObneRia.Core.HelperClasses;

namespace ObneRia.Droid.HelperClasses
{
    public class MainFeedSize
    {
        public static float EventFeedItemImageHeight = 176;
        public static float BlogFeedTypeImageHeight = 157.5f;
        public static float PromoFeedTypeImageHeight = 192;
        public static float Width { get; set; }
        public static float Height { get; set; }

        
    }
}
