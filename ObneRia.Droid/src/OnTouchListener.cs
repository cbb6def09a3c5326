/*
 * Wraps a delegate as Android's View.IOnTouchListener. OnTouch returns the delegate's result, or
 * false (event not consumed) when no delegate is set.
 */
using System;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace ObneRia.Droid
{
    public class OnTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public OnTouchListener(Func<View, MotionEvent, bool> OnTouchEvent)
        {
            this.OnTouchEvent = OnTouchEvent;
        }

        Func<View, MotionEvent, bool> OnTouchEvent { get; set; }

        public bool OnTouch(View v, MotionEvent e)
        {
            return OnTouchEvent != null ? OnTouchEvent(v, e) : false;
        }
    }
}
