/*
 * An app bar view styled through two properties. A colour string paints both this bar and the
 * status bar of the view's context. A blur strength is turned into the bar's alpha, so a stronger
 * value makes the bar more see-through.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Util;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    [Register("obneria.droid.CustomNavbarView")]
    public class CustomNavbarView : AppBarLayout, IUICustomizable
    {
        private string _UI_color;
        private double _UI_blur_Effect_Strength = 0.5;

        public CustomNavbarView(Context context) : base(context)
        {
        }

        public CustomNavbarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected CustomNavbarView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string _UI_Color
        {
            get { return _UI_color; }
            set
            {
                _UI_color = value;
                SetBackgroundColor(ColorExtensions.ToColor(_UI_color));
                ViewUtils.SetStatusBarColor(Context, ColorExtensions.ToColor(_UI_color));
            }
        }

        public double _UI_Blur_Effect_Strength
        {
            get { return _UI_blur_Effect_Strength; }
            set
            {
                // Inputs above 1 are ignored, leaving the stored value and the alpha as they were.
                // Otherwise 0.3 is stored as 0.7 and becomes the alpha, and the getter then
                // returns 0.7.
                if (value <= 1d)
                {
                    _UI_blur_Effect_Strength = 1d - value;
                    Alpha = (float)_UI_blur_Effect_Strength;
                }
            }
        }
    }
}
