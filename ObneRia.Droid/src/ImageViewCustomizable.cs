/*
 * Tints the image with a colour string and sets its layout width and height from dp values. The
 * size setters convert dp to pixels and write the layout parameters back, while the getters
 * convert the current layout size back to dp.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
	/// <summary>
	/// Plain image view whose tint and size can be themed; sizes are in dp.
	/// </summary>
	public class ImageViewCustomizable : ImageView, IUICustomizable
	{
        private string _UI_color;

        public ImageViewCustomizable(Context context) : base(context)
        {
            
        }

        public ImageViewCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        
        }

        public ImageViewCustomizable(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {

        }

        public string _UI_Color
        {
            get { return _UI_color; }
            set
            {
                _UI_color = value;
                // Clearing the old filter first means the new tint replaces it instead of adding
                // to it.
                ClearColorFilter();
                // SrcIn keeps the image's alpha shape and paints it in the given colour.
                SetColorFilter(_UI_color.ToColor(), PorterDuff.Mode.SrcIn);
            }
        }

        public long _UI_Width
        {
            get
            {
                return SizeUtils.ConvertPixelsToDp(LayoutParameters.Width);
            }
            set
            {
                // Zero or negative sizes are ignored so the layout's own size is kept.
                if (value > 0)
                {
                    var param = LayoutParameters;
                    param.Width = SizeUtils.ConvertDpToPixel(value);
                    // Assigning the parameters back makes the view request a new layout with the
                    // changed width.
                    LayoutParameters = param;
                }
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
                // As with width, zero or negative heights are ignored.
                if (value > 0)
                {
                    var param = LayoutParameters;
                    param.Height = SizeUtils.ConvertDpToPixel(value);
                    LayoutParameters = param;
                }
            }
        }

    }
}
