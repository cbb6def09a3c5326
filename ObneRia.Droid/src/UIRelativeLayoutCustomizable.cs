/*
 * RelativeLayout that can be restyled at runtime through the IUIViewCustomizable extension
 * methods. Every constructor calls Init, which replaces the background with a GradientDrawable.
 * Each styling setter then stores its value and forwards it to the matching extension, which edits
 * that drawable. The shadow and mask properties only store values and change nothing on screen.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;

using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    [Register("obneria.droid.UIRelativeLayoutCustomizable")]
    public class UIRelativeLayoutCustomizable : RelativeLayout, IUIViewCustomizable, IUICustomizable
    {
        string _UI_background_Color;
        /// <summary>
        /// Defaults are zero corner radius and zero border width in pixels; the border color
        /// defaults to light gray and the opacity to fully opaque.
        /// </summary>
        long _UI_corner_Radius = SizeUtils.ConvertDpToPixel(0);
        long _UI_border_Width = SizeUtils.ConvertDpToPixel(0);
        string _UI_border_Color = Color.LightGray.ToHexString();
        double _UI_background_Color_Opacity = 1.0;

        public UIRelativeLayoutCustomizable(Context context) : base(context)
        {
            this.Init();
        }

        public UIRelativeLayoutCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.Init();
        }

        public UIRelativeLayoutCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            this.Init();
        }

        public UIRelativeLayoutCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            this.Init();
        }

        protected UIRelativeLayoutCustomizable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            this.Init();
        }

        #region IUIViewCustomizable

        public string _UI_Background_Color 
        { 
            set
            {
                _UI_background_Color = value;
                this.SetUIBackgroundColor(value); 
            } 
            get => _UI_background_Color; 
        }

        public long _UI_Corner_Radius 
        { 
            set 
            {
                // The field keeps the pixel value while the extension receives the raw dp value
                // and converts it itself: on a 480 dpi screen, 2 dp stores 6 and the drawable also
                // gets 6.
                _UI_corner_Radius = SizeUtils.ConvertDpToPixel(value);
                this.SetCornerRadius(value); 
            } 
            get => _UI_corner_Radius; 
        }

        public long _UI_Border_Width
        {
            set 
            {
                _UI_border_Width = SizeUtils.ConvertDpToPixel(value);
                // Besides redrawing the stroke, the extension pads this layout by the same pixel
                // width on every side.
                this.SetBorderWidth(value); 
            }
            get => _UI_border_Width;
        }
        public string _UI_Border_Color 
        {
            set 
            {
                _UI_border_Color = value;
                // The stroke is redrawn using the stored pixel width from _UI_Border_Width and the
                // new color.
                this.SetBorderColor(value); 
            }
            get => _UI_border_Color;

        }
        public double _UI_Background_Color_Opacity 
        {
            set 
            {
                _UI_background_Color_Opacity = value;
                this.SetBackgroundColorOpacity(value); 
            }
            get => _UI_background_Color_Opacity; 
        }
        public bool _UI_Masks_To_Bound { get; set; }
        public bool _UI_Clips_To_Bound { get; set; }
        public long _UI_Shadow_Radius { get; set; }
        public string _UI_Shadow_Color { get; set; }
        public double _UI_Shadow_Opacity { get; set; }
        /// <summary>
        /// Explicit interface member that forwards to the View's ClipToOutline, which Init sets to
        /// true.
        /// </summary>
        bool IUIViewCustomizable.ClipToOutline
        {
            get
            {
                return this.ClipToOutline;
            }

            set
            {
                this.ClipToOutline = value;
            }
        }
        #endregion IUIViewCustomizable
    }
}
