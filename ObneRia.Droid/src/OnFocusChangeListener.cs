/*
 * Adapts a delegate taking the view and its new focus state to Android's Java focus-change
 * listener; the delegate can be swapped at any time, and a focus change is ignored while none is
 * set.
 */
using System;
using Android.Views;
using Java.Lang;

namespace ObneRia.Droid
{
    public class OnFocusChangeListener : Java.Lang.Object, View.IOnFocusChangeListener
    {
        public OnFocusChangeListener() : base() { }
        public OnFocusChangeListener(Action<View, bool> onFocusChangeEvent) : base()
        {
            OnFocusChangeEvent = onFocusChangeEvent;
		}

		public Action<View, bool> OnFocusChangeEvent
		{
			get;
			set;
		}
        public void OnFocusChange(View v, bool hasFocus)
		{
			OnFocusChangeEvent?.Invoke(v, hasFocus);
		}
	}
}
