/*
 * An image button whose tint is set either from a colour resource or from a hex string, and whose
 * width and height are read and written in dp through its layout parameters. The text and image
 * URL properties accept values but do not change the button.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Util;
using Android.Widget;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
	public class NavButtonCustomizable : ImageButton, IUICustomizable
    {
		private string _UI_color;
		private string _UI_imageUrl = "";

        public NavButtonCustomizable(Context context) : base(context)
        {

        }

        public NavButtonCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {

        }

        public NavButtonCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {

        }

        public NavButtonCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected NavButtonCustomizable(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void SetTintColor(int resourceId)
        {
			// The resource is resolved against the application context, and its hex form is stored
			// so that _UI_Color reports the resource colour.
			var color = new Color(ContextCompat.GetColor(Application.Context, resourceId));
			_UI_color = color.ToHexString();
            SetColorFilter(color);
        }

        public string _UI_Color 
        {
            get { return _UI_color; }
            set
            {
                _UI_color = value;
                // SrcIn keeps the image's alpha and replaces its colour, so the icon's shape shows
                // in the single given colour.
                ClearColorFilter();
                SetColorFilter(_UI_color.ToColor(), PorterDuff.Mode.SrcIn);
            }
        }

        public string _UI_Text { 
            get { return ""; }
            // The setter only writes a console line and discards the value; the getter always
            // returns an empty string.
            set { Console.WriteLine("ignore"); }
        }

        public string _UI_Text_Color
        {
            get { return ""; }
            set { Console.WriteLine("ignore"); }
        }

        public string _UI_ImageUrl
        {
            get { return _UI_imageUrl; }
            set { 
                _UI_imageUrl = value;
                if(!string.IsNullOrEmpty(_UI_imageUrl)){
					Console.WriteLine("Something");
                }
            }
        }

		public long _UI_Width
        {
            get { 
                // LayoutParameters holds pixels, so the value is converted back to dp. The
                // parameters must already exist, as they do once the button is inside a layout.
                return SizeUtils.ConvertPixelsToDp(LayoutParameters.Width);
            }
            set {
                var param = LayoutParameters;
                param.Width = SizeUtils.ConvertDpToPixel(value);
                // Assigning the parameters back, rather than only changing their field, makes the
                // view lay itself out again.
                LayoutParameters = param;
            }
        }

        public long _UI_Height
        {
            get
            {
                return SizeUtils.ConvertPixelsToDp(LayoutParameters.Height);
            }
            set
            {
				var param = LayoutParameters;
                param.Height = SizeUtils.ConvertDpToPixel(value);
                LayoutParameters = param;
            }
        }

    }
}
