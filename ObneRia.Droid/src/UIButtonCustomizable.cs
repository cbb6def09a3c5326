/*
 * A button whose background, border and corner radius are drawn by a GradientDrawable that it
 * installs itself, with text colour, size and weight exposed as strings and numbers. Each setter
 * stores its value and edits that drawable in place. If the background has been replaced, the
 * border and radius setters do nothing, and the background colour setter swaps in a plain colour
 * background.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
	public class UIButtonCustomizable : Button, IUICustomizable
    {
        
        private string _UI_background_Color;
        /// <summary>
        /// These are pixel defaults for 14 dp and 1 dp with a light grey border; each takes effect
        /// only when its matching setter runs.
        /// </summary>
        private long _UI_corner_Radius = SizeUtils.ConvertDpToPixel(14);
        private long _UI_border_Width = SizeUtils.ConvertDpToPixel(1);
		private string _UI_border_Color = global::Android.Graphics.Color.LightGray.ToHexString();

        public UIButtonCustomizable(Context context) : base(context)
        {
            Init();
        }

        public UIButtonCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public UIButtonCustomizable(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init();
        }

        private void Init()
        {
            var border = new GradientDrawable();
			border.SetShape(ShapeType.Rectangle);
            border.SetCornerRadius(0);
            border.SetColor("#000000".ToColor());
			// A zero-width stroke means no border shows until _UI_Border_Width is set.
			border.SetStroke(0, "#ffffff".ToColor());
            Background = border;
			// This removes the raised press animation that platform buttons have by default, and
			// SetAllCaps(false) keeps the text case as given.
			StateListAnimator = null;
			SetAllCaps(false);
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
                    return;
				}

				// Color.ParseColor expects a form such as #RRGGBB or #AARRGGBB and throws on text
				// it cannot parse.
				SetBackgroundColor(global::Android.Graphics.Color.ParseColor(_UI_background_Color));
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
				_UI_corner_Radius = SizeUtils.ConvertDpToPixel(value);
				var drawable = Background as GradientDrawable;
				if (drawable != null)
				{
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
				var drawable = Background as GradientDrawable;
				if (drawable != null)
				{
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
				var drawable = Background as GradientDrawable;
				if (drawable != null)
				{
					drawable.SetStroke((int)_UI_border_Width, _UI_border_Color.ToColor());
				}
			}
		}

		public string _UI_Text_Color 
        {
            get
            {
                return CurrentTextColor.ToHexString();
            }
            set 
            {
                SetTextColor(value.ToColor());
            }
        }
        
		public long _UI_Text_Size 
        {
            get
            {
                return (long)TextSize;
            }
            set 
            {
                // The size is set in sp but read back from TextSize in pixels, so 16 at a scaled
                // density of 2 returns 32.
                SetTextSize(global::Android.Util.ComplexUnitType.Sp, (float)value);
            }
        }

		public string _UI_Text_Weight 
        {
			get
			{
				return Typeface.Style.ToTextWeightString();
			}
            set 
            {
                // With a null family, Android picks its default typeface in the requested style,
                // so any custom family is dropped.
                SetTypeface(null, value.ToTypefaceStyle());
            }
        }

        public bool _UI_Masks_To_Bound { get; set; }
    }
}
