using System;
using Android.Animation;

namespace ObneRia.Droid
{
    /// <summary>
    /// Adapts a .NET delegate to a value animator's update listener, called on every frame.
    /// </summary>
    public class ValueAnimatorUpdateListener : Java.Lang.Object, ValueAnimator.IAnimatorUpdateListener
    {
        private readonly Action<ValueAnimator> onUpdate;

        public ValueAnimatorUpdateListener(Action<ValueAnimator> onUpdate)
        {
            this.onUpdate = onUpdate;
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            onUpdate?.Invoke(animation);
        }
    }
}
