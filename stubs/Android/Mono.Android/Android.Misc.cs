// Stands in for the smaller Mono.Android namespaces the code uses: Android.Util, Android.Net.Uri,
// Android.Database (cursors), Android.Provider (contacts), Android.Telephony.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject { }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public enum DisplayMetricsDensity { Medium = 160, High = 240, Xhigh = 320, Xxhigh = 480 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        public DisplayMetricsDensity DensityDpi { get; set; }
        public float ScaledDensity { get; set; }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Scheme
        {
            get
            {
                var colon = text.IndexOf(':');
                return colon > 0 ? text.Substring(0, colon) : null;
            }
        }

        public string Host => System.Uri.TryCreate(text, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host) ? uri.Host : null;

        public override string ToString() => text;

        /// <summary>
        /// Empty here, while Android's Uri.Builder has methods that set the scheme, authority, path
        /// and query and build a Uri.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
        }
    }
}

namespace Android.Database
{
    public interface ICursor : IJavaObject
    {
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }

    internal sealed class EmptyCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        public EmptyCursor(string[] columns) { this.columns = columns ?? new string[0]; }
        public bool MoveToFirst() => false;
        public bool MoveToNext() => false;
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        public string GetString(int columnIndex) => throw new Java.Lang.Exception("android.database.CursorIndexOutOfBoundsException: Index 0 requested, with a size of 0");
        public void Close() { }
        public override void Dispose() => Close();
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class Profile
        {
            public static class InterfaceConsts
            {
                public const string DisplayName = "display_name";
            }
        }

        public static class CommonDataKinds
        {
            public static class Phone
            {
                public static Net.Uri ContentUri => Net.Uri.Parse("content://com.android.contacts/data/phones");

                public static class InterfaceConsts
                {
                    public const string Number = "data1";
                }
            }
        }
    }

    public static class Telephony
    {
        /// <summary>
        /// GetDefaultSmsPackage here returns one fixed package name and ignores the context, while
        /// Android returns the package the user has set as the default SMS app, or null when none
        /// is set.
        /// </summary>
        public static class Sms
        {
            // The device's default SMS app.
            public static string GetDefaultSmsPackage(Context context) => "com.android.messaging";
        }
    }
}
