// Stands in for Mono.Android's Android.Animation. Nothing is drawn, so an animation has no frames:
// started, it reports its end value once (update listeners) and ends on the next turn of the main thread
// (end listeners and AnimationEnd), in that order, as a zero-length animation would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using AndroidStandIn;

namespace Android.Animation
{
    public interface ITypeEvaluator : IJavaObject { }

    public class ArgbEvaluator : Java.Lang.Object, ITypeEvaluator { }

    public class FloatEvaluator : Java.Lang.Object, ITypeEvaluator { }

    public class StateListAnimator : Java.Lang.Object { }

    public abstract class Animator : Java.Lang.Object
    {
        readonly List<IAnimatorListener> listeners = new List<IAnimatorListener>();

        public long StartDelay { get; set; }
        public long Duration { get; private set; } = 300;
        public event EventHandler AnimationEnd;

        public virtual Animator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public void AddListener(IAnimatorListener listener) => listeners.Add(listener);

        /// <summary>
        /// Neither StartDelay nor Duration is waited for. The end value is applied before Start
        /// returns, and the end comes one main-thread turn later. Android waits out the delay and
        /// runs frames for the whole duration.
        /// </summary>
        public virtual void Start()
        {
            foreach (var l in listeners.ToList())
                l.OnAnimationStart(this);
            Run();
            AndroidHost.Post(End);
        }

        internal abstract void Run();

        internal void End()
        {
            foreach (var l in listeners.ToList())
                l.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        public interface IAnimatorListener : IJavaObject
        {
            void OnAnimationCancel(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationRepeat(Animator animation);
            void OnAnimationStart(Animator animation);
        }
    }

    public class ValueAnimator : Animator
    {
        readonly List<IAnimatorUpdateListener> updateListeners = new List<IAnimatorUpdateListener>();
        readonly Java.Lang.Object[] values;

        protected ValueAnimator(Java.Lang.Object[] values) { this.values = values; }

        public Java.Lang.Object AnimatedValue { get; private set; }
        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator(values.Select(v => (Java.Lang.Object)v).ToArray());
        public static ValueAnimator OfObject(ITypeEvaluator evaluator, params Java.Lang.Object[] values) => new ValueAnimator(values);

        public new ValueAnimator SetDuration(long duration)
        {
            base.SetDuration(duration);
            return this;
        }

        public void AddUpdateListener(IAnimatorUpdateListener listener) => updateListeners.Add(listener);

        internal override void Run()
        {
            AnimatedValue = values.LastOrDefault();
            Apply(AnimatedValue);
            foreach (var l in updateListeners.ToList())
                l.OnAnimationUpdate(this);
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        internal virtual void Apply(Java.Lang.Object value) { }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
            public ValueAnimator Animation { get; }
        }

        public interface IAnimatorUpdateListener : IJavaObject
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        readonly Java.Lang.Object target;
        readonly string propertyName;

        ObjectAnimator(Java.Lang.Object target, string propertyName, float[] values)
            : base(values.Select(v => (Java.Lang.Object)v).ToArray())
        {
            this.target = target;
            this.propertyName = propertyName;
        }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values) => new ObjectAnimator(target, propertyName, values);

        // The property is set through its setter, found by name as Android does (alpha -> Alpha).
        internal override void Apply(Java.Lang.Object value)
        {
            var property = target.GetType().GetProperty(char.ToUpperInvariant(propertyName[0]) + propertyName.Substring(1), BindingFlags.Public | BindingFlags.Instance);
            property?.SetValue(target, (float)value);
        }
    }

    public sealed class AnimatorSet : Animator
    {
        readonly List<Animator> children = new List<Animator>();

        public Builder Play(Animator anim)
        {
            children.Add(anim);
            return new Builder(this);
        }

        public void PlayTogether(params Animator[] items) => children.AddRange(items);

        /// <summary>
        /// Children are not started, so their own start listeners are never called, unlike
        /// Android's set, which starts each child. Each child's end value is applied in StartDelay
        /// order, and its end is posted.
        /// </summary>
        internal override void Run()
        {
            foreach (var child in children.OrderBy(c => c.StartDelay))
            {
                child.Run();
                AndroidHost.Post(child.End);
            }
        }

        public sealed class Builder : Java.Lang.Object
        {
            readonly AnimatorSet set;
            internal Builder(AnimatorSet set) { this.set = set; }
            public Builder With(Animator anim)
            {
                set.children.Add(anim);
                return this;
            }
            /// <summary>
            /// Before and After only add the animator, so nothing plays in sequence, unlike
            /// Android, where they order the animations.
            /// </summary>
            public Builder Before(Animator anim) => With(anim);
            public Builder After(Animator anim) => With(anim);
        }
    }
}
