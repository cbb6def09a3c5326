/*
 * A label view that adds one text property on top of LabelCustomizable. The property keeps no copy
 * of its own and reads and writes the inherited Text directly, so text set by any other route
 * shows up through it too.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace ObneRia.Droid
{
    [Register("obneria.droid.LabelTextCustomizable")]
    public class LabelTextCustomizable : LabelCustomizable, IUICustomizable
    {
        public LabelTextCustomizable(Context context) : base(context)
        {
        }

        public LabelTextCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public LabelTextCustomizable(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public LabelTextCustomizable(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected LabelTextCustomizable(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// No conversion or trimming takes place in either direction.
        /// </summary>
        public string _UI_Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
    }
}
