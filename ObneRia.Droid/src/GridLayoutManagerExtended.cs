/*
 * Grid layout manager that turns off predictive item animations and stops a failed layout pass
 * from crashing the app. Any exception thrown by the base GridLayoutManager during
 * OnLayoutChildren is written to the console and swallowed.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using Android.Graphics;
using static Android.Support.V7.Widget.RecyclerView;

namespace ObneRia.Droid
{
    public class GridLayoutManagerExtended : GridLayoutManager
    {
        public GridLayoutManagerExtended(Context context, int spanCount) : base(context, spanCount) { }

        public GridLayoutManagerExtended(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        public GridLayoutManagerExtended(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, spanCount, orientation, reverseLayout) { }

        protected GridLayoutManagerExtended(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override bool SupportsPredictiveItemAnimations()
        {
            // Returning false makes RecyclerView lay out without the extra pre-layout pass that
            // predictive item animations need.
            return false;
        }

        public override void OnLayoutChildren(Recycler recycler, State state)
        {
            try
            {
                base.OnLayoutChildren(recycler, state);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
