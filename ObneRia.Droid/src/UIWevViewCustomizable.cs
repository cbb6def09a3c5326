/*
 * A web view styled with the same property set as the customizable layouts. Every constructor, the
 * Java-wrapping one included, runs the shared Init from IUIViewCustomizableExtensions. The corner,
 * border and opacity setters store a value and forward the input to the matching extension method.
 * The background colour is parsed and applied here directly.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    [Register("obneria.droid.UIWevViewCustomizable")]
    public class UIWevViewCustomizable : WebView, IUIViewCustomizable, IUICustomizable
    {
        private string _UI_background_Color;
        /// <summary>
        /// Corner and border sizes are held in pixels, starting at the pixel size of 0 dp.
        /// </summary>
        private long _UI_corner_Radius = SizeUtils.ConvertDpToPixel(0f);
        private long _UI_border_Width = SizeUtils.ConvertDpToPixel(0f);
        private string _UI_border_Color = ColorExtensions.ToHexString(Color.LightGray);
        private double _UI_background_Color_Opacity = 1d;

        public UIWevViewCustomizable(Context context) : base(context)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public UIWevViewCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public UIWevViewCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public UIWevViewCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        protected UIWevViewCustomizable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            IUIViewCustomizableExtensions.Init(this);
        }

        public string _UI_Background_Color
        {
            get { return _UI_background_Color; }
            set
            {
                _UI_background_Color = value;
                // Color.ParseColor takes strings such as #RRGGBB or #AARRGGBB and some colour
                // names and throws on anything else. By then the field has already changed.
                SetBackgroundColor(Color.ParseColor(_UI_background_Color));
            }
        }

        public long _UI_Corner_Radius
        {
            get { return _UI_corner_Radius; }
            set
            {
                // The field keeps pixels while the raw dp value goes to the extension, so after
                // setting 6 the getter returns ConvertDpToPixel(6).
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
                // No range check happens here; the value reaches the extension as given.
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
        /// Forwards the interface member to WebView's own ClipToOutline, so the shared extension
        /// code can change it through the interface.
        /// </summary>
        bool IUIViewCustomizable.ClipToOutline
        {
            get { return base.ClipToOutline; }
            set { base.ClipToOutline = value; }
        }
    }
}
