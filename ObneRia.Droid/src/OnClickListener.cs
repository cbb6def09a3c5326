/*
 * Adapts a managed delegate to Android's Java click-listener interface, so a lambda can go
 * wherever a View.IOnClickListener is required; if no delegate is set, a click does nothing.
 */
using System;
using Android.Views;
using Java.Lang;

namespace ObneRia.Droid
{
    public class OnClickListener : Java.Lang.Object, View.IOnClickListener
    {
        public OnClickListener() : base() { }
        public OnClickListener(Action<View> onClickEvent) : base()
        {
            this.OnClickEvent = onClickEvent;
		}

		public Action<View> OnClickEvent
		{
			get;
			set;
		}
        public void OnClick(View v)
		{
			OnClickEvent?.Invoke(v);
		}
	}
}
