/*
 * A support-library CardView whose background colour, opacity, corner radius and elevation are set
 * through string and number properties.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
	[Register("obneria.droid.UICardViewCustomizable")]
    public class UICardViewCustomizable : CardView, IUICustomizable
    {
        private string _UI_background_Color;
        private double _UI_background_Color_Opacity = 1;

        public UICardViewCustomizable(Context context) : base(context)
        {
            
        }

        public UICardViewCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public UICardViewCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected UICardViewCustomizable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string _UI_Background_Color
        {
            get
            {
                return _UI_background_Color;
            }
            set
            {
                _UI_background_Color = value;
                SetCardBackgroundColor(_UI_background_Color.ToColor());
            }
        }

        public long _UI_Corner_Radius
        {
            get
            {
                return (long)Radius;
            }
            set
            {
                // Unlike the other customizable views, this value is used as pixels, with no dp
                // conversion.
                Radius = (float)value;
            }
        }

        public double _UI_Background_Color_Opacity
        {
            get
            {
                return _UI_background_Color_Opacity;
			}
			set
			{
				_UI_background_Color_Opacity = value;
				// The opacity is combined with the colour string last stored by
				// _UI_Background_Color, so set that colour first.
				SetCardBackgroundColor(_UI_background_Color.FromHexString(_UI_Background_Color_Opacity));
			}
        }

        public long _UI_Shadow_Radius
        {
            get
            {
                return (long)CardElevation;
            }
            set
            {
                CardElevation = (float)value;
				// Compat padding makes the card reserve room for its shadow on every API level, so
				// a raised card's shadow is not clipped by its own bounds.
				UseCompatPadding = true;
            }
        }

    }
}
