/*
 * A button that adds one text property on top of UIButtonCustomizable. Reads and writes go
 * straight to the inherited Text, so no separate copy can drift from what the button shows.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ObneRia.Droid
{
    public class UIButtonTextCustomizable : UIButtonCustomizable, IUICustomizable
    {
        public UIButtonTextCustomizable(Context context) : base(context)
        {
        }

        public UIButtonTextCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public UIButtonTextCustomizable(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public string _UI_Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
    }
}
