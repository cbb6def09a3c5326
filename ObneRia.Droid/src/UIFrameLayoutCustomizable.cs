/*
 * A frame layout styled through string, size and opacity properties. Every constructor, including
 * the one that wraps an existing Java object, runs the shared Init from
 * IUIViewCustomizableExtensions. The corner, border and opacity setters store their value and then
 * hand it to the matching extension method, which does the drawing work. The background colour is
 * the exception: it is parsed and set here directly.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    [Register("obneria.droid.UIFrameLayoutCustomizable")]
    public class UIFrameLayoutCustomizable : FrameLayout, IUIViewCustomizable, IUICustomizable
    {
        private string _UI_background_Color;
        /// <summary>
        /// Corner radius and border width are kept in pixels, so both defaults start as the pixel
        /// size of 0 dp.
        /// </summary>
        private long _UI_corner_Radius = SizeUtils.ConvertDpToPixel(0f);
        private long _UI_border_Width = SizeUtils.ConvertDpToPixel(0f);
        private string _UI_border_Color = ColorExtensions.ToHexString(Color.LightGray);
        private double _UI_background_Color_Opacity = 1d;

        public UIFrameLayoutCustomizable(Context context) : base(context)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public UIFrameLayoutCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public UIFrameLayoutCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public UIFrameLayoutCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        protected UIFrameLayoutCustomizable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public string _UI_Background_Color
        {
            get { return _UI_background_Color; }
            set
            {
                _UI_background_Color = value;
                // Color.ParseColor accepts forms such as #RRGGBB or #AARRGGBB and a few colour
                // names and throws on anything else. By then the field has already been updated.
                SetBackgroundColor(Color.ParseColor(_UI_background_Color));
            }
        }

        public long _UI_Corner_Radius
        {
            get { return _UI_corner_Radius; }
            set
            {
                // Stores pixels but passes the raw dp value on, so setting 8 makes the getter
                // return ConvertDpToPixel(8), not 8.
                _UI_corner_Radius = SizeUtils.ConvertDpToPixel(value);
                IUIViewCustomizableExtensions.SetCornerRadius(this, value);
            }
        }

        public long _UI_Border_Width
        {
            get { return _UI_border_Width; }
            set
            {
                // Same split as the corner radius: pixels are stored and dp is forwarded.
                _UI_border_Width = SizeUtils.ConvertDpToPixel(value);
                IUIViewCustomizableExtensions.SetBorderWidth(this, value);
            }
        }

        public string _UI_Border_Color
        {
            get { return _UI_border_Color; }
            set
            {
                _UI_border_Color = value;
                IUIViewCustomizableExtensions.SetBorderColor(this, value);
            }
        }

        public double _UI_Background_Color_Opacity
        {
            get { return _UI_background_Color_Opacity; }
            set
            {
                _UI_background_Color_Opacity = value;
                // Stored exactly as given; no range check happens here.
                IUIViewCustomizableExtensions.SetBackgroundColorOpacity(this, value);
            }
        }

        public bool _UI_Masks_To_Bound { get; set; }

        public bool _UI_Clips_To_Bound { get; set; }

        public long _UI_Shadow_Radius { get; set; }

        public string _UI_Shadow_Color { get; set; }

        public double _UI_Shadow_Opacity { get; set; }

        /// <summary>
        /// Explicitly implemented so the interface member forwards to the view's own ClipToOutline.
        /// Code that holds only the interface reaches the real view setting.
        /// </summary>
        bool IUIViewCustomizable.ClipToOutline
        {
            get { return base.ClipToOutline; }
            set { base.ClipToOutline = value; }
        }
    }
}
