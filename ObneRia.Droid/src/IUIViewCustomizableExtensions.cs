/*
 * Extension methods that style any IUIViewCustomizable view through a GradientDrawable background.
 * Init installs a rectangle drawable with no corner radius and no stroke, clears the
 * StateListAnimator and turns on outline clipping. Every other method edits that drawable and does
 * nothing if the background has since been replaced by another drawable type.
 */
using Android.Graphics.Drawables;

using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    public static class IUIViewCustomizableExtensions
    {
        internal static void Init(this IUIViewCustomizable self)
        {
            var gradientDrawable = new GradientDrawable();
            gradientDrawable.SetShape(ShapeType.Rectangle);
            gradientDrawable.SetCornerRadius(0);
            gradientDrawable.SetColor(((string)"").ToColor());
            gradientDrawable.SetStroke(0, ((string)"").ToColor());
            self.Background = gradientDrawable;
            self.StateListAnimator = null;
            self.ClipToOutline = true;
        }

        internal static void SetUIBackgroundColor(this IUIViewCustomizable self, string value)
        {
            if (self.Background is GradientDrawable gradientDrawable)
            {
                gradientDrawable.SetColor(value.FromHexString(self._UI_Background_Color_Opacity));
            }
        }

        internal static void SetCornerRadius(this IUIViewCustomizable self, long value)
        {
            if (self.Background is GradientDrawable gradientDrawable)
            {
                // The radius arrives in dp and is converted here, so on a 480 dpi screen a value
                // of 4 becomes 12 pixels.
                var v = SizeUtils.ConvertDpToPixel(value);
                gradientDrawable.SetCornerRadius(v);
            }
        }

        internal static void SetBorderWidth(this IUIViewCustomizable self, long value)
        {
            var v = SizeUtils.ConvertDpToPixel(value);
            if (self.Background is GradientDrawable gradientDrawable)
            {
                gradientDrawable.SetStroke(v, self._UI_Border_Color.ToColor());
                // Padding is set to the stroke width on every side, so children are laid out
                // inside the border.
                self.SetPadding(v, v, v, v);
            }
        }

        internal static void SetBorderColor(this IUIViewCustomizable self, string value)
        {
            if (self.Background is GradientDrawable gradientDrawable)
            {
                gradientDrawable.SetStroke((int)self._UI_Border_Width, value.ToColor());
            }
        }

        internal static void SetBackgroundColorOpacity(this IUIViewCustomizable self, double value)
        {
            if (self.Background is GradientDrawable gradientDrawable)
            {
                // Recomputes the fill from the view's stored hex color with the new opacity.
                gradientDrawable.SetColor(self._UI_Background_Color.FromHexString(value));
            }
        }
    }
}
