/*
 * An image view that exposes MvvmCross's ImageUrl as a string property that never returns null. It
 * inherits the border, radius and clipping behaviour of MvxImageViewCustomizable.
 */
using System;
using Android.Content;
using Android.Util;

namespace ObneRia.Droid
{
	public class NavigationLogoImageView : MvxImageViewCustomizable
    {
        public NavigationLogoImageView(Context context) : base(context)
        {
        }

        public NavigationLogoImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public NavigationLogoImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public NavigationLogoImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected NavigationLogoImageView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string _UI_ImageUrl
        {
            get {
                if (!string.IsNullOrEmpty(ImageUrl))
                {
                    return ImageUrl;
                }
                return "";
            }
            set
            {
                // Null or empty values are ignored, so the current image stays until a real URL is
                // given; the getter turns a missing URL into an empty string.
                if (!string.IsNullOrEmpty(value))
                {
                    ImageUrl = value;
                }
            }
        }
    }
}
