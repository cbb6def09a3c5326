// Stands in for Mono.Android's Android.App: Application, Activity, Dialog/AlertDialog, notifications,
// PendingIntent and the manifest attributes. AndroidHost (AndroidHost.cs) runs the lifecycles; the
// notification manager records what the app posts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.App
{
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool AllowBackup { get; set; }
        public string Icon { get; set; }
        public bool Debuggable { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Value { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    public class Application : ContextWrapper
    {
        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public static Context Context => AndroidStandIn.AndroidHost.Application;

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
    }

    public class Activity : ContextThemeWrapper
    {
        Window window;

        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // Host bookkeeping.
        internal int RequestCode = -1;
        internal Activity Caller;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal ActivityState State;

        public Intent Intent { get; set; }
        public Window Window => window ?? (window = new Window(this));
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public string Title { get; set; }
        public bool IsFinishing => State >= ActivityState.Finishing;
        public Application Application => AndroidHost.Application;
        public FragmentManager FragmentManager => fragments ?? (fragments = new FragmentManager(this));
        FragmentManager fragments;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();

        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        public virtual void SetContentView(int layoutResID) => Window.SetContentView(LayoutInflater.Inflate(layoutResID, null));
        public virtual void SetContentView(View view) => Window.SetContentView(view);

        // Layouts are not inflated: where the content's layout file declares id, the view is made as the type its
        // tag names, as FindViewById<T> does; any other id not yet made is not found.
        public View FindViewById(int id)
        {
            var layout = Window.Content.GetChildAt(0) as Android.Widget.InflatedLayout;
            var type = layout?.DeclaredType(id);
            return type == null ? Window.FindViewById(id) : layout.FindViewByIdOrCreate(id, type);
        }

        public T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);

        public virtual void Finish() => AndroidHost.Finish(this);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.StartActivity(this, intent, requestCode);

        public void RunOnUiThread(Action action) => AndroidHost.RunOnUiThread(action);

        // Transitions are drawing only.
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        public void RequestPermissions(string[] permissions, int requestCode) => AndroidHost.RequestPermissions(this, permissions, requestCode);
    }

    public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity) { Activity = activity; }
        internal Activity Activity { get; }
        internal readonly List<Fragment> Fragments = new List<Fragment>();

    }

    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public string Tag { get; internal set; }
        public View View { get; internal set; }
        public Android.Content.Res.Resources Resources => Activity?.Resources ?? AndroidHost.Resources;

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroy() { }
    }

    // Shown through Show(manager, tag): OnCreate, OnCreateDialog, OnCreateView into the dialog,
    // OnViewCreated, OnStart, OnResume; dismissed or cancelled: OnPause, OnStop, OnDestroyView, OnDestroy.
    public class DialogFragment : Fragment
    {
        FragmentManager manager;
        bool dismissed;

        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }
        /// <summary>
        /// Only stored; nothing here reads it. On Android, false keeps the back key and outside
        /// taps from cancelling the dialog.
        /// </summary>
        public bool Cancelable { get; set; } = true;
        internal DialogFragmentStyle Style { get; private set; }

        /// <summary>
        /// The theme is ignored and the style is only recorded. Android applies both to the dialog
        /// it creates.
        /// </summary>
        public void SetStyle(DialogFragmentStyle style, int theme) => Style = style;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public virtual void OnCancel(IDialogInterface dialog) { }
        public virtual void OnDismiss(IDialogInterface dialog) { }

        public virtual void Show(FragmentManager manager, string tag)
        {
            this.manager = manager;
            Activity = manager.Activity;
            Tag = tag;
            dismissed = false;
            manager.Fragments.Add(this);
            AndroidHost.Post(Attach);
        }

        void Attach()
        {
            if (dismissed)
                return;
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            var inflater = LayoutInflater.From(Activity);
            var view = OnCreateView(inflater, null, null);
            if (view != null)
            {
                View = view;
                Dialog.SetContentView(view);
                OnViewCreated(view, null);
            }
            Dialog.Canceled += (s, e) => OnCancel(Dialog);
            Dialog.Dismissed += (s, e) => Detach();
            Dialog.Show();
            OnStart();
            OnResume();
        }

        public virtual void Dismiss() => DismissInternal();

        public virtual void DismissAllowingStateLoss() => DismissInternal();

        void DismissInternal()
        {
            if (dismissed)
                return;
            dismissed = true;
            if (Dialog != null && Dialog.IsShowing)
                Dialog.Dismiss();
            else
                manager?.Fragments.Remove(this);
        }

        void Detach()
        {
            dismissed = true;
            OnDismiss(Dialog);
            OnPause();
            OnStop();
            OnDestroy();
            manager?.Fragments.Remove(this);
        }
    }

    internal enum ActivityState { New, Created, Started, Resumed, Paused, Stopped, Finishing, Destroyed }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        Window window;
        bool created;

        public Dialog(Context context) : this(context, 0) { }
        public Dialog(Context context, int themeResId) { Context = context; }

        public Context Context { get; }
        public Window Window => window ?? (window = new Window(Context));
        public bool IsShowing { get; private set; }
        internal string TitleText { get; private set; }
        internal event EventHandler Dismissed;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }

        public void SetContentView(int layoutResID) => Window.SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, null));
        public void SetContentView(View view) => Window.SetContentView(view);
        public virtual void SetTitle(string title) => TitleText = title;
        public View FindViewById(int id) => Window.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);

        public void Show()
        {
            if (IsShowing)
                return;
            if (!created)
            {
                created = true;
                OnCreate(null);
            }
            IsShowing = true;
            AndroidHost.ShowDialog(this);
            OnStart();
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            AndroidHost.HideDialog(this);
            OnStop();
            Dismissed?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            Canceled?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        internal event EventHandler Canceled;
    }

    public class AlertDialog : Dialog
    {
        internal AlertDialog(Context context) : base(context) { }

        public ListView ListView { get; internal set; }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title;
            View customTitle;
            Java.Lang.ICharSequence[] items;
            bool[] checkedItems;
            IDialogInterfaceOnMultiChoiceClickListener multiChoice;
            readonly List<(string Text, int Which, Action<AlertDialog> Click)> buttons = new List<(string, int, Action<AlertDialog>)>();

            public Builder(Context context) { this.context = context; }

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetCustomTitle(View customTitleView) { customTitle = customTitleView; return this; }

            public Builder SetMultiChoiceItems(Java.Lang.ICharSequence[] items, bool[] checkedItems, IDialogInterfaceOnMultiChoiceClickListener listener)
            {
                this.items = items;
                this.checkedItems = checkedItems;
                multiChoice = listener;
                return this;
            }

            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(text, -1, d => listener?.OnClick(d, -1));
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(text, -2, d => listener?.OnClick(d, -2));
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, -1, d => handler?.Invoke(d, new DialogClickEventArgs(-1)));
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, -2, d => handler?.Invoke(d, new DialogClickEventArgs(-2)));

            Builder Button(string text, int which, Action<AlertDialog> click)
            {
                buttons.Add((text, which, click));
                return this;
            }

            // The dialog's screen: title, the choice list, then the buttons; a button answers and closes.
            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                var root = new LinearLayout(context) { Orientation = Orientation.Vertical };
                if (customTitle != null)
                    root.AddView(customTitle);
                else if (title != null)
                    dialog.SetTitle(title);
                if (items != null)
                {
                    var list = new ListView(context) { ChoiceMode = ChoiceMode.Multiple };
                    list.Adapter = new ArrayAdapter<string>(context, 0, items.Select(i => i?.ToString()).ToArray());
                    for (int i = 0; checkedItems != null && i < checkedItems.Length; i++)
                        list.SetItemChecked(i, checkedItems[i]);
                    var listener = multiChoice;
                    list.ItemClick += (s, e) => listener?.OnClick(dialog, e.Position, list.IsItemChecked(e.Position));
                    dialog.ListView = list;
                    root.AddView(list);
                }
                foreach (var b in buttons)
                {
                    var button = new Button(context) { Text = b.Text };
                    var click = b.Click;
                    button.Click += (s, e) =>
                    {
                        click(dialog);
                        dialog.Dismiss();
                    };
                    root.AddView(button);
                }
                dialog.SetContentView(root);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    public class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }
        internal Intent Intent { get; }
        /// <summary>
        /// The requestCode and flags are ignored, and each call makes a new PendingIntent. Android
        /// returns the same token for an equal intent and request code, and it honours the flags.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [GeneratedEnum] int flags) => new PendingIntent(intent);
    }

    public enum NotificationImportance { Default = 3, High = 4, Max = 5 }

    public enum NotificationVisibility { Private = 0, Public = 1 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        internal bool ShowBadge { get; private set; }
        public void SetShowBadge(bool showBadge) => ShowBadge = showBadge;
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
        internal PendingIntent ContentIntent;

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            public Builder(Context context) { }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            /// <summary>
            /// The icon is dropped, and Notify accepts a notification without one. Android rejects
            /// a notification that has no small icon.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetLargeIcon(Graphics.Bitmap icon) => this;
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Notification Build() => notification;
        }
    }

    // Keeps the channels and the notifications on the status bar of the stand-in device.
    public class NotificationManager : Java.Lang.Object
    {
        internal readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        internal readonly Dictionary<int, Notification> Posted = new Dictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // An existing id keeps its first channel unchanged. Android updates the stored
            // channel's name and description from a repeated call.
            if (!Channels.ContainsKey(channel.Id))
                Channels[channel.Id] = channel;
        }

        /// <summary>
        /// Posted under its id, replacing any with the same id, as Android does. No channel is
        /// looked up, so a notification posts even when no channel exists. Android does not show a
        /// notification on a channel that was never created.
        /// </summary>
        public void Notify(int id, Notification notification) => Posted[id] = notification;
    }
}
