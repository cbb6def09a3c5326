// Stands in for Mono.Android's Android.Content (+ .PM, .Res): Context, Intent, receivers, clipboard,
// dialog interface, resources read by name from the app's Resources/values/*.xml (see AndroidHost).
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidStandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string WindowService = "window";

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Context ApplicationContext => AndroidHost.Application;
        public virtual Res.Resources Resources => AndroidHost.Resources;
        public virtual string PackageName => AndroidHost.PackageName;
        public virtual PM.PackageManager PackageManager => PM.PackageManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        public virtual Java.Lang.Object GetSystemService(string name) => AndroidHost.SystemService(name);

        public Res.TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new Res.TypedArray();
        public Res.TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new Res.TypedArray();

        public Res.ColorStateList GetColorStateList(int id) => Res.ColorStateList.ValueOf(Resources.GetColor(id));

        public virtual void StartActivity(Intent intent) => AndroidHost.StartActivity(this, intent, -1);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            AndroidHost.RegisterReceiver(this, receiver, filter);
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => AndroidHost.UnregisterReceiver(receiver);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context BaseContext => ApplicationContext;
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NoHistory = 0x40000000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
    }

    public class ComponentName : Java.Lang.Object
    {
        internal ComponentName(string className) { ClassName = className; }
        public string ClassName { get; }
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
        internal readonly List<string> Categories = new List<string>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, System.Type type) { Component = type; }

        // The activity class an explicit intent names.
        internal System.Type Component { get; }

        public string Action { get; set; }
        public Net.Uri Data { get; set; }
        public string Type { get; private set; }
        public string Package { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        public Intent PutExtra(string name, string value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { Extras[name] = value; return this; }
        public Intent PutExtra(string name, Java.IO.ISerializable value) { Extras[name] = value; return this; }
        internal Intent PutExtraObject(string name, object value) { Extras[name] = value; return this; }

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var v) ? v as string : null;
        public Java.Lang.Object GetParcelableExtra(string name) => Extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;
        public Java.IO.ISerializable GetSerializableExtra(string name) => Extras.TryGetValue(name, out var v) ? v as Java.IO.ISerializable : null;
        internal object GetExtraObject(string name) => Extras.TryGetValue(name, out var v) ? v : null;

        // An explicit intent resolves to its class; an implicit one to the device's handler for its action.
        public ComponentName ResolveActivity(PM.PackageManager pm)
            => Component != null ? new ComponentName(Component.FullName) : Action != null ? new ComponentName(Action) : null;

        public static Intent CreateChooser(Intent target, string title)
            => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);

        public int DescribeContents() => 0;
        public void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags) { }

        public override string ToString()
            => $"Intent {{ {(Component != null ? "cmp=" + Component.Name : "act=" + Action)}{(Data != null ? " dat=" + Data : "")} }}";
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        internal string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        // The stand-in device holds no contacts or other provider data: every query is empty.
        public Database.ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
            => new Database.EmptyCursor(projection);
    }

    public class ClipData : Java.Lang.Object
    {
        ClipData(string label, string text) { Label = label; Text = text; }
        public string Label { get; }
        internal string Text { get; }
        public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);
    }

    public class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip { get; set; }
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnMultiChoiceClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which, bool isChecked);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        readonly ResourceValues values;

        internal Resources(ResourceValues values) { this.values = values; }

        public static Resources System => AndroidHost.SystemResources;

        public DisplayMetrics DisplayMetrics => AndroidHost.DisplayMetrics;

        public string GetString(int id) => values.Get("string", id);

        [Obsolete("deprecated")]
        public Graphics.Color GetColor(int id) => new Graphics.Color(values.GetColor(id));

        public int GetDimensionPixelSize(int id) => (int)Math.Round(values.GetDimension(id));

        public int GetIdentifier(string name, string defType, string defPackage) => values.Identifier(defType, name);

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        ColorStateList(int color) { DefaultColor = color; }
        public int DefaultColor { get; }
        public static ColorStateList ValueOf(Graphics.Color color) => new ColorStateList(color.ToArgb());
    }

    // Attributes come from layout files, which are not inflated, so every value is its default, except that a
    // drawable attribute reads as a plain drawable (the layouts give each view that asks for one its image).
    public class TypedArray : Java.Lang.Object
    {
        public string GetString(int index) => null;
        public bool GetBoolean(int index, bool defValue) => defValue;
        public int GetInt(int index, int defValue) => defValue;
        public Graphics.Drawables.Drawable GetDrawable(int index) => new Graphics.Drawables.Drawable();
        public void Recycle() { }
    }
}
