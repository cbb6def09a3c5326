/*
 * Lets Android call back through its Java listener interface into a C# delegate, which can be
 * swapped at any time through the property.
 */
using System;
using Android.Widget;

namespace ObneRia.Droid
{
    /// <summary>
    /// Adapts a .NET delegate to a compound button's checked-change listener.
    /// </summary>
    public class OnCheckedChangeListener : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener
    {
        public Action<CompoundButton, bool> OnCheckedChangedEvent { get; set; }

        public OnCheckedChangeListener(Action<CompoundButton, bool> onCheckedChangedEvent)
        {
            OnCheckedChangedEvent = onCheckedChangedEvent;
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            // A null delegate turns the callback into a no-op.
            OnCheckedChangedEvent?.Invoke(buttonView, isChecked);
        }
    }
}
