// Stands in for Lottie (Com.Airbnb.Lottie): the animation view keeps which animation it shows, whether it
// plays and the colour filters set on it; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Com.Airbnb.Lottie
{
    public class LottieAnimationView : ImageView
    {
        public LottieAnimationView(Context context) : base(context) { }
        public LottieAnimationView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected LottieAnimationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal string Animation { get; private set; }
        public bool IsAnimating { get; private set; }
        internal readonly List<(Model.KeyPath Path, Java.Lang.Object Property, Java.Lang.Object Callback)> ValueCallbacks = new List<(Model.KeyPath, Java.Lang.Object, Java.Lang.Object)>();

        public void SetAnimation(string assetName) => Animation = assetName;
        /// <summary>
        /// IsAnimating stays true until CancelAnimation. In Lottie, a non-repeating animation stops
        /// animating when it ends.
        /// </summary>
        public void PlayAnimation() => IsAnimating = true;
        public void CancelAnimation() => IsAnimating = false;
        public void AddValueCallback(Model.KeyPath keyPath, Java.Lang.Object property, Java.Lang.Object callback) => ValueCallbacks.Add((keyPath, property, callback));
    }

    public class SimpleColorFilter : Java.Lang.Object
    {
        public SimpleColorFilter(int color) { Color = color; }
        internal int Color { get; }
    }

    public static class LottieProperty
    {
        public static Java.Lang.Object ColorFilter { get; } = new Java.Lang.Object();
    }
}

namespace Com.Airbnb.Lottie.Model
{
    public class KeyPath : Java.Lang.Object
    {
        public KeyPath(params string[] keys) { Keys = keys; }
        internal string[] Keys { get; }
    }
}

namespace Com.Airbnb.Lottie.Value
{
    public class LottieValueCallback : Java.Lang.Object
    {
        public LottieValueCallback(Java.Lang.Object staticValue) { Value = staticValue; }
        internal Java.Lang.Object Value { get; }
    }
}
