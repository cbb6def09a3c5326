/*
 * A switch whose thumb is tinted by a stored colour string. The colour is multiplied into the
 * current thumb drawable, so it darkens the thumb's own colours instead of replacing them. It
 * applies whether the switch is on or off.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace ObneRia.Droid
{
    [Register("obneria.droid.SwitchCustomizable")]
    public class SwitchCustomizable : Switch, IUICustomizable
    {
        private string _UI_on_Color;

        public SwitchCustomizable(Context context) : base(context)
        {
        }

        public SwitchCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SwitchCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public SwitchCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected SwitchCustomizable(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string _UI_On_Color
        {
            get { return _UI_on_Color; }
            set
            {
                _UI_on_Color = value;
                // With no thumb drawable yet, the string is still stored but nothing is painted,
                // and nothing in this class applies it later.
                if (ThumbDrawable != null)
                {
                    ThumbDrawable.SetColorFilter(ColorExtensions.ToColor(_UI_on_Color), PorterDuff.Mode.Multiply);
                }
            }
        }
    }
}
