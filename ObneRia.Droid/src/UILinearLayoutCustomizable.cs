/*
 * A linear layout styled through string, size and opacity properties. Each constructor, the
 * Java-wrapping one included, runs the shared Init from IUIViewCustomizableExtensions. Every
 * styling setter stores its value and then forwards it to the matching extension method, so
 * background, corners, border and opacity are all drawn by that shared code.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    [Register("obneria.droid.UILinearLayoutCustomizable")]
    public class UILinearLayoutCustomizable : LinearLayout, IUIViewCustomizable, IUICustomizable
    {
        private string _UI_background_Color;
        /// <summary>
        /// Size fields hold pixels; the defaults are the pixel size of 0 dp.
        /// </summary>
        private long _UI_corner_Radius = SizeUtils.ConvertDpToPixel(0f);
        private long _UI_border_Width = SizeUtils.ConvertDpToPixel(0f);
        private string _UI_border_Color = ColorExtensions.ToHexString(Color.LightGray);
        private double _UI_background_Color_Opacity = 1d;

        public UILinearLayoutCustomizable(Context context) : base(context)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public UILinearLayoutCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public UILinearLayoutCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public UILinearLayoutCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        protected UILinearLayoutCustomizable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public string _UI_Background_Color
        {
            get { return _UI_background_Color; }
            set
            {
                _UI_background_Color = value;
                // Unlike in the frame layout and web view, the background colour string goes
                // through the extension helper here instead of Color.ParseColor.
                IUIViewCustomizableExtensions.SetUIBackgroundColor(this, value);
            }
        }

        public long _UI_Corner_Radius
        {
            get { return _UI_corner_Radius; }
            set
            {
                // The field keeps pixels while the extension receives the dp value as given, so
                // after setting 4 the getter returns ConvertDpToPixel(4).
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
                // The default is LightGray as a hex string. This setter replaces it and passes the
                // new string on unchanged.
                _UI_border_Color = value;
                IUIViewCustomizableExtensions.SetBorderColor(this, value);
            }
        }

        public double _UI_Background_Color_Opacity
        {
            get { return _UI_background_Color_Opacity; }
            set
            {
                // Stored exactly as given; no range check happens here.
                _UI_background_Color_Opacity = value;
                IUIViewCustomizableExtensions.SetBackgroundColorOpacity(this, value);
            }
        }

        public bool _UI_Masks_To_Bound { get; set; }

        public bool _UI_Clips_To_Bound { get; set; }

        public long _UI_Shadow_Radius { get; set; }

        public string _UI_Shadow_Color { get; set; }

        public double _UI_Shadow_Opacity { get; set; }

        /// <summary>
        /// Forwards the interface member to the view's own ClipToOutline, so the shared extension
        /// code reaches the real setting through the interface.
        /// </summary>
        bool IUIViewCustomizable.ClipToOutline
        {
            get { return base.ClipToOutline; }
            set { base.ClipToOutline = value; }
        }
    }
}
