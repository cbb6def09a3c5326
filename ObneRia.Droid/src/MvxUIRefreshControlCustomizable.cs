/*
 * A swipe-to-refresh layout that stops claiming a touch gesture once it moves sideways further
 * than the system touch slop, and that exposes its spinner colour as a hex string.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Util;
using MvvmCross.Droid.Support.V4;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid
{
    public class MvxUIRefreshControlCustomizable : MvxSwipeRefreshLayout, IUICustomizable
    {
        private int mTouchSlop;
        private float mPrevX;
        private string _tintColor;

        public MvxUIRefreshControlCustomizable(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public MvxUIRefreshControlCustomizable(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            mTouchSlop = ViewConfiguration.Get(context).ScaledTouchSlop;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
			switch (ev.Action)
			{
				case MotionEventActions.Down:
					// The starting x comes from the down event and is compared against each later
					// move.
					mPrevX = MotionEvent.Obtain(ev).GetX();
					break;

				case MotionEventActions.Move:
					float eventX = ev.GetX();
					float xDiff = Math.Abs(eventX - mPrevX);

					// For example, with a slop of 16 px, a move from x 100 to x 120 differs by 20,
					// so the gesture goes to the children instead of starting a refresh.
					if (xDiff > mTouchSlop)
					{
						return false;
					}
					break;
			}
			return base.OnInterceptTouchEvent(ev);
        }

        public string _UI_Color 
        { 
            get 
            {
                return _tintColor;
            } 
            set 
            {
                _tintColor = value;
                SetColorSchemeColors(_tintColor.ToColor());
            }
        }
	}
}
