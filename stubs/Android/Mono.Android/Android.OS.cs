// Stands in for Mono.Android's Android.OS: Bundle, Parcel/IParcelable, Build, Handler.
// The stand-in device reports API level 28. Handler runs its actions on the host's main thread.
using System;
using System.Collections.Generic;
using Android.Runtime;
using AndroidStandIn;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Bundle() { }

        public void PutString(string key, string value) => Values[key] = value;
        public void PutInt(string key, int value) => Values[key] = value;
        public void PutDouble(string key, double value) => Values[key] = value;
    }

    [Flags]
    public enum ParcelableWriteFlags { None = 0, ReturnValue = 1 }

    public interface IParcelable : IJavaObject
    {
        int DescribeContents();
        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }

    public interface IParcelableCreator : IJavaObject { }

    public sealed class Parcel : Java.Lang.Object
    {
        public Parcel(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public enum BuildVersionCodes
    {
        IceCreamSandwichMr1 = 15,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        O = 26,
        P = 28,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always 28 here, whatever the host runs on, while on a device this is the API level
            /// the device runs.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }

        public bool PostDelayed(Action action, long delayMillis)
        {
            AndroidHost.PostDelayed(action, delayMillis);
            return true;
        }
    }
}
