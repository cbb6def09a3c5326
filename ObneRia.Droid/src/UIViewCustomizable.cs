/*
 * A plain view that stores its background colour, opacity, corner radius and border settings and
 * passes each one to a matching Set extension call on itself. It also maps the ClipToOutline
 * member of IUIViewCustomizable onto the view's own property. Every constructor runs Init,
 * including the one that takes a JNI handle.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace ObneRia.Droid
{
    [Register("obneria.droid.UIViewCustomizable")]
    public class UIViewCustomizable : View, IUIViewCustomizable, IUICustomizable
    {
        private string _UI_background_Color;
		/// <summary>
		/// Corner radius and border width default to 0, unlike the 14 dp and 1 dp used by the
		/// button and image views.
		/// </summary>
		private long _UI_corner_Radius = HelperClasses.SizeUtils.ConvertDpToPixel(0);
		private long _UI_border_Width = HelperClasses.SizeUtils.ConvertDpToPixel(0);
		private string _UI_border_Color = global::Android.Graphics.Color.LightGray.ToHexString();
		private double _UI_background_Color_Opacity = 1;

		/// <summary>
		/// Because this is an explicit implementation, the member can be reached only through an
		/// IUIViewCustomizable reference, and it simply reads and writes View.ClipToOutline.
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

        public UIViewCustomizable(Context context) : base(context)
        {
            this.Init();
        }

        public UIViewCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.Init();
        }

        public UIViewCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            this.Init();
        }

        public UIViewCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            this.Init();
        }

        protected UIViewCustomizable(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            this.Init();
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
				this.SetUIBackgroundColor(value);
			}
		}

		public long _UI_Corner_Radius
		{
			get
			{
				return _UI_corner_Radius;
			}
			set
			{
				// The field keeps the pixel value, while the dp argument itself is what goes to
				// SetCornerRadius; the border width works the same way.
				_UI_corner_Radius = HelperClasses.SizeUtils.ConvertDpToPixel(value);
				this.SetCornerRadius(value);
			}
		}

		public long _UI_Border_Width
		{
			get
			{
				return _UI_border_Width;
			}
			set
			{
				_UI_border_Width = HelperClasses.SizeUtils.ConvertDpToPixel(value);
				this.SetBorderWidth(value);
			}
		}

		public string _UI_Border_Color
		{
			get
			{
				return _UI_border_Color;
			}
			set
			{
				_UI_border_Color = value;
				this.SetBorderColor(value);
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
				this.SetBackgroundColorOpacity(value);
			}
		}

		/// <summary>
		/// These five values are only stored; nothing in this class reads them.
		/// </summary>
		public bool _UI_Masks_To_Bound { get; set; }

		public bool _UI_Clips_To_Bound { get; set; }

        public long _UI_Shadow_Radius { get; set; }

        public string _UI_Shadow_Color { get; set; }

        public double _UI_Shadow_Opacity { get; set; }
    }
}
