/*
 * An MvvmCross image view whose corner radius, border, background colour and round shape are all
 * drawn by one GradientDrawable that it installs as its background. Init sets up that drawable and
 * turns on clipping to the outline and to the padding, so the image is cut to the drawable's shape
 * and kept inside the border. Each appearance setter updates a stored value and then edits the
 * drawable in place. If the background has been replaced by something other than a
 * GradientDrawable, the setter skips that edit.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using MvvmCross.Binding.Droid.Views;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    public class MvxImageViewCustomizable : MvxImageView, IUICustomizable
    {
        
        private string _UI_background_Color;
        /// <summary>
        /// These defaults are pixel values for 14 dp and 1 dp, with a light grey border. They reach
        /// the drawable only when a setter runs, so a new view shows the 4 px black stroke from
        /// Init.
        /// </summary>
        private long _UI_corner_Radius = SizeUtils.ConvertDpToPixel(14);
        private long _UI_border_Width = SizeUtils.ConvertDpToPixel(1);
        private string _UI_border_Color = global::Android.Graphics.Color.LightGray.ToHexString();

        public MvxImageViewCustomizable(Context context) : base(context)
        {
            Init();
        }

        public MvxImageViewCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public MvxImageViewCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        public MvxImageViewCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        protected MvxImageViewCustomizable(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        private void Init()
        {
            var border = new global::Android.Graphics.Drawables.GradientDrawable();
            border.SetShape(global::Android.Graphics.Drawables.ShapeType.Rectangle);
            border.SetCornerRadius(0);
            border.SetColor("#000000".ToColor());
            border.SetStroke(4, "#000000".ToColor());
            Background = border;
            // Removing the state animator means the view gets no press or state elevation
            // animation.
            StateListAnimator = null;
            // CropToPadding draws the image only inside the padding, and ClipToOutline cuts it to
            // the background's rounded or oval outline.
            CropToPadding = true;
            ClipToOutline = true;
        }

        public long _UI_Corner_Radius
        {
            get
            {
                return _UI_corner_Radius;
            }
            set
            {
                // Takes dp and stores pixels, so the getter returns the converted value.
                _UI_corner_Radius = SizeUtils.ConvertDpToPixel(value);
                var drawable = Background as GradientDrawable;
                if (drawable != null)
                {
                    drawable.SetCornerRadius(_UI_corner_Radius);
                }
            }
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
                var drawable = Background as GradientDrawable;
                if (drawable != null)
                {
                    drawable.SetColor(_UI_background_Color.ToColor());
                }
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
                _UI_border_Width = SizeUtils.ConvertDpToPixel(value);
                var drawable = Background as GradientDrawable;
                if (drawable != null)
                {
                    drawable.SetStroke((int)_UI_border_Width, _UI_border_Color.ToColor());
                    // Padding equals the stroke width, so the image, which is cropped to the
                    // padding, never draws over the border. For example, 2 dp at density 2 gives a
                    // 4 px stroke and 4 px of padding on each side.
                    int pading = (int)_UI_border_Width;
                    SetPadding(pading, pading, pading, pading);
                }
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
                var drawable = Background as GradientDrawable;
                if (drawable != null)
                {
                    // Uses the stored width, so the colour can change without resetting the width.
                    drawable.SetStroke((int)_UI_border_Width, _UI_border_Color.ToColor());
                }
            }
        }

        public bool _UI_Masks_To_Bound { get; set; }

        private bool isRound;
        /// <summary>
        /// A round image is clipped to an oval instead of the rounded rectangle.
        /// </summary>
        public bool IsRound
        {
            get
            {
                return isRound;
            }
            set
            {
                isRound = value;
                var drawable = Background as GradientDrawable;
                if (drawable != null)
                {
                    drawable.SetShape(isRound ? ShapeType.Oval : ShapeType.Rectangle);
                }
            }
        }
    }
}
