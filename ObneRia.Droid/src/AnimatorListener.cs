using System;
using Android.Animation;

namespace ObneRia.Droid
{
    /// <summary>
    /// Adapts a .NET delegate to an animator listener; only the end of the animation is reported.
    /// </summary>
    public class AnimatorListener : Java.Lang.Object, Animator.IAnimatorListener
    {
        private readonly Action<Animator> onEnd;

        public AnimatorListener(Action<Animator> onEnd)
        {
            this.onEnd = onEnd;
        }

        public void OnAnimationCancel(Animator animation) { }

        public void OnAnimationEnd(Animator animation)
        {
            onEnd?.Invoke(animation);
        }

        public void OnAnimationRepeat(Animator animation) { }

        public void OnAnimationStart(Animator animation) { }
    }
}
