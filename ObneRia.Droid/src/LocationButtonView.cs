/*
 * A rounded, raised location button built from an inflated layout, whose label text, icon tint,
 * colours, border and corner radius are set through string, number and opacity properties. Init
 * inflates the layout into this view, caches its child views and starts the button hidden; when
 * the view comes from XML, the viewPosition attribute is read afterwards. Setting LocationText
 * updates the label and slides the button vertically by its height plus margin, and viewPosition
 * picks the direction. The colour, border and radius setters all edit the same GradientDrawable
 * background, and each border setter reapplies the stroke using both the stored width and the
 * stored colour.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
	[Register("obneria.droid.LocationButtonView")]
    public class LocationButtonView : LinearLayout, IUICustomizable
    {
		public TextView locationLabel;
		public LinearLayout locationButton;
		private ImageView location_image;
		private TextView nearLabel;

		private int viewPosition = 0;
        private string locationText;

		private string _UI_background_Color;
		/// <summary>
		/// Border and radius defaults are kept in pixels: 14 dp and 1 dp converted at the current
		/// density, with a light grey border.
		/// </summary>
		private long _UI_corner_Radius = SizeUtils.ConvertDpToPixel(14);
		private long _UI_border_Width = SizeUtils.ConvertDpToPixel(1);
		private string _UI_border_Color = global::Android.Graphics.Color.LightGray.ToHexString();
		private double _UI_background_Color_Opacity = 1;

		public LocationButtonView(Context context) : base(context)
        {
			Init(context);
        }

		public LocationButtonView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
            GetAttributeSet(attrs);
        }

		public LocationButtonView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
            GetAttributeSet(attrs, defStyleAttr);

        }

		protected LocationButtonView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

		public void Init(Context context)
        {
			// Inflate attaches the layout to this view; the background drawable set below is what
			// the appearance setters later cast to GradientDrawable.
			locationButton = (LinearLayout)Inflate(context, Resource.Layout.newLocation_layout, this);

			locationLabel = locationButton.FindViewById<TextView>(Resource.Id.locationLabel);
            location_image = locationButton.FindViewById<ImageView>(Resource.Id.location_image);
			nearLabel = locationButton.FindViewById<TextView>(Resource.Id.nearLabel);
			locationButton.SetBackgroundResource(Resource.Drawable.newbutton_with_corners);
			locationButton.Elevation = SizeUtils.ConvertDpToPixel(4);
			locationButton.Visibility = ViewStates.Gone;
        }

		private void GetAttributeSet(IAttributeSet attrs, int defStyle = 0)
        {
			// Reads the CustomView styleable, and uses defStyle for any value the XML does not
			// set.
			var typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomView, defStyle, 0);

			SetTypeArray(typedArray);
        }

		private void SetTypeArray(global::Android.Content.Res.TypedArray typedArray)
        {
			//Get your defined params from xml 
			viewPosition = typedArray.GetInt(Resource.Styleable.CustomView_viewPosition,0);
			// The TypedArray is recycled once viewPosition has been read and must not be used
			// afterwards.
			typedArray.Recycle();
        }

		public string LocationText
        {
            get { return locationText; }
            set
            {
                locationText = value;

                // A null value is stored but leaves the label and position unchanged; an empty
                // string shows the Select Address placeholder instead.
                if (locationText == null)
                    return;

				locationLabel.Text = !string.IsNullOrEmpty(locationText) ? locationText : "Select Address";


				int buttonHeight = SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.address_height);
				int buttonMargin = SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.address_margin);
				int totalHeight = buttonHeight + buttonMargin;

				// A viewPosition of 0 moves the button down and any other value moves it up; with
				// a 48 px height and an 8 px margin it ends at TranslationY 56 or -56. The
				// translation is absolute, so setting the text again does not add to it.
				if (viewPosition == 0)
				{
					locationButton.Animate().TranslationY(totalHeight).Start();
				}
				else
				{
					locationButton.Animate().TranslationY(-totalHeight).Start();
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
				var drawable = (GradientDrawable)locationButton.Background;
				drawable.SetColor(_UI_background_Color.ToColor());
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
				// The setter takes dp, but the field and the getter hold pixels.
				_UI_corner_Radius = SizeUtils.ConvertDpToPixel(value);
				if (Background is GradientDrawable)
				{
					var drawable = (GradientDrawable)locationButton.Background;
					drawable.SetCornerRadius(_UI_corner_Radius);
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
				if (Background is GradientDrawable)
				{
					var drawable = (GradientDrawable)locationButton.Background;
					drawable.SetStroke((int)_UI_border_Width, _UI_border_Color.ToColor());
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
				if (Background is GradientDrawable && !string.IsNullOrEmpty(_UI_border_Color))
				{
					var drawable = (GradientDrawable)locationButton.Background;
					drawable.SetStroke((int)_UI_border_Width, _UI_border_Color.ToColor());
				}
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
				// The opacity is combined with the colour string last stored by
				// _UI_Background_Color, so set that colour first.
				_UI_background_Color_Opacity = value;
				var drawable = (GradientDrawable)locationButton.Background;
				drawable.SetColor(_UI_background_Color.FromHexString(_UI_Background_Color_Opacity));
			}
		}

		public string _UI_Location_Icon_Color
		{
			get
			{
				return location_image.ImageTintList.DefaultColor.ToHexString();
			}
			set
			{
				location_image.ImageTintList = value.ToColorStateList();
			}
		}

		public string _UI_Near_Text_Color
		{
			get
			{
                return nearLabel.CurrentTextColor.ToHexString();
			}
			set
			{
				nearLabel.SetTextColor(value.ToColor());
			}
		}

		public string _UI_Location_Text_Color
		{
			get
			{
				return locationLabel.CurrentTextColor.ToHexString(); 
			}
			set
			{
				locationLabel.SetTextColor(value.ToColor());
			}
		}

		public long _UI_Shadow_Radius
		{
			get
			{
				return (long)Elevation;
			}
			set
			{
				locationLabel.Elevation = value;
			}
		}

		/// <summary>
		/// These four values are only stored; nothing in this class reads them.
		/// </summary>
		public bool _UI_Masks_To_Bound { get; set; }
		public bool _UI_Clips_To_Bound { get; set; }
		public string _UI_Shadow_Color { get; set; }
		public double _UI_Shadow_Opacity { get; set; }
	}
}
