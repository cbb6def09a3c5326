/*
 * Navigation-bar control that shows a location label, a location icon and a down label, inflated
 * from a merge layout into this LinearLayout. Init hides the control. LocationText updates the
 * label and makes it visible only when the value is non-null and the view is not Gone. The
 * IUICustomizable properties restyle it: colors, corner radius and border go into the
 * GradientDrawable background, and the icon and label colors into their own views. Sizes arrive in
 * dp and are kept in pixels.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    [Register("obneria.droid.LocationButtonNavbarView")]
    public class LocationButtonNavbarView : LinearLayout, IUICustomizable
    {
        public TextView locationLabel;
        public View locationButton;
        private ImageView location_image;
        private TextView downLabel;
        private int viewPosition;
        public LinearLayout locationView;
        private string locationText;
        string _UI_background_Color;
        string _UI_location_Icon_Color;
        /// <summary>
        /// Defaults are converted to pixels when the view is created: 14 dp and 1 dp give 42 and 3
        /// pixels on a 480 dpi screen.
        /// </summary>
        long _UI_corner_Radius = SizeUtils.ConvertDpToPixel(14);
        long _UI_border_Width = SizeUtils.ConvertDpToPixel(1);
        string _UI_border_Color = Color.LightGray.ToHexString();
        double _UI_background_Color_Opacity = 1.0;

        public LocationButtonNavbarView(Context context) : base(context) => Init(context);

        public LocationButtonNavbarView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
            GetAttributeSet(attrs);
        }

        public LocationButtonNavbarView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
            GetAttributeSet(attrs, defStyleAttr);
        }
        
        protected LocationButtonNavbarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}

        public void Init(Context context)
        {
            // With this view as root, the merge layout's children are attached here and Inflate
            // returns this view, so locationButton refers to this LinearLayout itself.
            locationButton = Inflate(context, Resource.Layout.location_button_for_nav_bar_merge, this);
            locationView = locationButton.FindViewById<LinearLayout>(Resource.Id.location_layout);
            locationLabel = locationButton.FindViewById<TextView>(Resource.Id.location_label);
            location_image = locationButton.FindViewById<ImageView>(Resource.Id.location_image);
            downLabel = locationButton.FindViewById<TextView>(Resource.Id.down_label);
            // Because locationButton is this view, the whole control starts Gone.
            locationButton.Visibility = ViewStates.Gone;
            downLabel.SetTextColor(Android.Graphics.Color.ParseColor("#32a4a4"));
            locationLabel.SetTextColor(Android.Graphics.Color.Black);
        }

        private void GetAttributeSet(IAttributeSet attrs, int defStyle = 0)
        {
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomView, defStyle, 0);
            SetTypeArray(a);
        }

        private void SetTypeArray(Android.Content.Res.TypedArray typedArray)
        {
            // Reads the first attribute of the CustomView styleable, defaulting to 0, then
            // recycles the TypedArray, which must not be used afterwards.
            viewPosition = typedArray.GetInt(0, 0);
            typedArray.Recycle();
        }

        public string LocationText
        {
            get => locationText;
            set
            {
                locationText = value;
                // A null value is stored but leaves the label and visibility unchanged; an empty
                // string shows the placeholder text.
                if (locationText == null || this.Visibility == ViewStates.Gone) return;
                locationButton.Visibility = ViewStates.Visible;

                locationLabel.Text = (!String.IsNullOrEmpty(locationText)) ? locationText : "Select Address";
            }
        }

        #region IUICustomizable

        public string _UI_Background_Color 
        {
            set 
            {
                _UI_background_Color = value;
                // The cast has no type check, so the background must already be a GradientDrawable
                // or this setter throws.
                GradientDrawable gradientDrawable = (GradientDrawable)locationButton.Background;
                gradientDrawable.SetColor((ColorExtensions.ToColor(_UI_background_Color)));
            }
            get => _UI_background_Color;
        }

        public long _UI_Corner_Radius 
        { 
            set 
            {
                // Stores the pixel value; the drawable is updated only when the background is a
                // GradientDrawable.
                _UI_corner_Radius = SizeUtils.ConvertDpToPixel(value); 
                if (this.Background is GradientDrawable)
                {
                    GradientDrawable gradientDrawable = (GradientDrawable)locationButton.Background;
                    gradientDrawable.SetCornerRadius(_UI_corner_Radius);
                }
            } 
            get => _UI_corner_Radius; 
        }
        public long _UI_Border_Width
        {
            set 
            {
                _UI_border_Width = SizeUtils.ConvertDpToPixel(value);
                if (this.Background is GradientDrawable)
                {
                    GradientDrawable gradientDrawable = (GradientDrawable)locationButton.Background;
                    // The stroke keeps the current border color, so changing the width alone does
                    // not reset it.
                    gradientDrawable.SetStroke((int)_UI_border_Width, ColorExtensions.ToColor(_UI_border_Color));
                }
            } 
            get => _UI_border_Width;
        }

        public string _UI_Border_Color 
        { 
            set 
            {
                _UI_border_Color = value;
                // A null or empty color is stored but not applied to the stroke.
                if (this.Background is GradientDrawable && !String.IsNullOrEmpty(_UI_border_Color))
                {
                    GradientDrawable gradientDrawable = (GradientDrawable)locationButton.Background;
                    gradientDrawable.SetStroke((int)_UI_border_Width, ColorExtensions.ToColor(_UI_border_Color));
                }
            } 
            get => _UI_border_Color;
        }

        public double _UI_Background_Color_Opacity 
        { 
            set 
            {
                _UI_background_Color_Opacity = value;
                GradientDrawable gradientDrawable = (GradientDrawable)locationButton.Background;
                // Recombines the stored hex background color with the new opacity, so setting the
                // color first and the opacity afterwards keeps both.
                gradientDrawable.SetColor(_UI_background_Color.FromHexString(_UI_Background_Color_Opacity));
            } 
            get => _UI_background_Color_Opacity;
        }

        public string _UI_Location_Icon_Color 
        {
            set 
            {
                _UI_location_Icon_Color = value;
                // The icon is tinted through a color state list built from the hex string.
                location_image.ImageTintList = value.ToColorStateList();
            } 
            get => _UI_location_Icon_Color;
        }

        public string _UI_Location_Text_Color 
        { 
            // Has no backing field: the value is read from and written to the label's current text
            // color.
            get => locationLabel.CurrentTextColor.ToHexString();
            set => locationLabel.SetTextColor(value.ToColor()); 
        }

        public long _UI_Shadow_Radius 
        { 
            get => (long)Elevation;
            set => locationLabel.Elevation = value; 
        }

        public string _UI_Location_Down_Icon_Color 
        { 
            get => downLabel.CurrentTextColor.ToHexString();
            set => downLabel.SetTextColor(value.ToColor());
            
        }

        public bool _UI_Masks_To_Bound { get; set; }
        public bool _UI_Clips_To_Bound { get; set; }
        public string _UI_Shadow_Color { get; set; }
        public double _UI_Shadow_Opacity { get; set; }

        #endregion
    }
}
