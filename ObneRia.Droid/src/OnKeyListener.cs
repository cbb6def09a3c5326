/*
 * Adapts a delegate to Android's View.IOnKeyListener. OnKey forwards each key event to OnKeyEvent
 * and returns its result, which tells Android whether the event was consumed.
 */
using System;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace ObneRia.Droid
{
    public class OnKeyListener : Java.Lang.Object, View.IOnKeyListener
    {
        public Func<View, Keycode, KeyEvent, bool> OnKeyEvent { get; set; }

        public OnKeyListener(Func<View, Keycode, KeyEvent, bool> onKeyEvent)
        {
            OnKeyEvent = onKeyEvent;
        }

        public bool OnKey(View v, Keycode keyCode, KeyEvent e)
        {
            return OnKeyEvent(v, keyCode, e);
        }
    }
}
