/*
 * An image button styled by two colour strings and a visibility flag. One colour is applied as a
 * colour filter on the image and the other as the image tint list. Each setter stores its string,
 * so the getter returns exactly what was set. The flag switches between visible and gone.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ObneRia.Droid
{
    [Register("obneria.droid.ImageButtonCustomizable")]
    public class ImageButtonCustomizable : ImageButton, IUICustomizable
    {
        private string _UI_button_Icon_Color;
        private string _UI_color;

        public ImageButtonCustomizable(Context context) : base(context)
        {
        }

        public ImageButtonCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImageButtonCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ImageButtonCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ImageButtonCustomizable(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string _UI_Button_Icon_Color
        {
            get { return _UI_button_Icon_Color; }
            set
            {
                _UI_button_Icon_Color = value;
                // Acts on the image drawable only; the button's background is left as it is.
                base.SetColorFilter(ColorExtensions.ToColor(_UI_button_Icon_Color));
            }
        }

        public string _UI_Color
        {
            get { return _UI_color; }
            set
            {
                _UI_color = value;
                // Replaces any tint list set from XML or by earlier code.
                ImageTintList = ColorExtensions.ToColorStateList(_UI_color);
            }
        }

        public bool _UI_Show_Button
        {
            // Reads the live visibility, so an invisible state set elsewhere reads as false.
            // Hiding uses Gone, which also frees the button's space in the layout.
            get { return Visibility == ViewStates.Visible; }
            set
            {
                if (value)
                {
                    Visibility = ViewStates.Visible;
                    return;
                }
                Visibility = ViewStates.Gone;
            }
        }
    }
}
