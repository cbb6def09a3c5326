/*
 * A TextView that exposes its text colour, alignment, size and weight as string and number
 * properties, each converted to and from platform types through extension methods such as ToColor,
 * ToGravity and ToTypefaceStyle. Every constructor, including the one taking a JNI handle, runs
 * Init, so alignment works the same however the view is created.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
	[Register("obneria.droid.LabelCustomizable")]
    public class LabelCustomizable : TextView, IUICustomizable
    {
        public LabelCustomizable (Context context) : base (context)
        {
            Init();
        }
        public LabelCustomizable (Context context, IAttributeSet attrs) : base (context, attrs)
        {
            Init();
        }
        public LabelCustomizable (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr)
        {
            Init();
        }
        public LabelCustomizable (Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base (context, attrs, defStyleAttr, defStyleRes)
        {
            Init();
        }

        protected LabelCustomizable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
            Init();
        }

        private void Init() 
        {
            // Makes horizontal alignment follow Gravity, so the value written by
            // _UI_Text_Alignment is the one that takes effect.
            TextAlignment = TextAlignment.Gravity;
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

		public string _UI_Text_Alignment 
        {
            get
            {
                return Gravity.ToTextAlignmentString();
            }
            set 
            {
                // A value that maps to NoGravity is ignored, which keeps the current gravity
                // instead of clearing it.
                if (value.ToGravity() != GravityFlags.NoGravity)
                {
					Gravity = value.ToGravity();    
                }
            }
        }

		public long _UI_Text_Size 
        {
            get
            {
                // The getter returns TextSize in pixels, but the setter's value is taken as sp, so
                // at a scaled density of 2 a value of 16 reads back as 32.
                return (long)TextSize;
            }
            set 
            {
                TextSize = (float)value;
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
                // With a null family, Android uses its default typeface in the requested style, so
                // any custom family is dropped.
                SetTypeface(null, value.ToTypefaceStyle());
            }
        }
    }
}
