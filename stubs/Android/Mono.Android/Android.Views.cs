// Stands in for Mono.Android's Android.Views: View, ViewGroup, LayoutInflater, Window and the enums,
// events and listener interfaces the code uses. Views are plain objects that keep their state and raise
// their events when acted on (PerformClick, RequestFocus, ...); nothing is drawn or measured.
// Layouts are not inflated: LayoutInflater.Inflate returns an empty group, and a group asked with
// FindViewById<T> for an id it does not hold makes a T (constructor (Context) or (Context, IAttributeSet)),
// keeps it as its child and returns it from then on; where the app ships a layout's file
// (Resources/layout/<name>.xml), its group makes only the ids that file declares, and an activity's untyped
// FindViewById makes such an id as the type the file's tag names.
// Because a view made that way cannot know which kind of parent a layout file would have put it in, its
// default LayoutParams is an AppBarLayout.LayoutParams, and in this stand-in FrameLayout.LayoutParams <-
// LinearLayout.LayoutParams <- AppBarLayout.LayoutParams, so the casts the code makes to its parent's
// LayoutParams kind hold.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using AndroidStandIn;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum ViewFocusability { NotFocusable = 0, Focusable = 1, FocusableAuto = 16 }

    public enum DescendantFocusability { BeforeDescendants = 0x20000, AfterDescendants = 0x40000, BlockDescendants = 0x60000 }

    public enum DrawingCacheQuality { Auto = 0, Low = 0x80000, High = 0x100000 }

    [Flags]
    public enum SystemUiFlags { Visible = 0, LightStatusBar = 0x2000 }

    [Flags]
    public enum StatusBarVisibility { Visible = 0 }

    public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4 }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
        CenterVertical = 16,
        CenterHorizontal = 1,
        Center = 17,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400,
        TranslucentStatus = 0x4000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    public enum Keycode { Back = 4, Enter = 66 }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class MotionEvent : Java.Lang.Object
    {
        readonly float x;

        MotionEvent(MotionEventActions action, float x)
        {
            Action = action;
            this.x = x;
        }

        public MotionEventActions Action { get; }
        public float GetX() => x;
        public static MotionEvent Obtain(MotionEvent other) => new MotionEvent(other.Action, other.x);
    }

    public class KeyEvent : Java.Lang.Object
    {
    }

    public class ViewConfiguration : Java.Lang.Object
    {
        public static ViewConfiguration Get(Context context) => new ViewConfiguration();
        /// <summary>
        /// A fixed 24 pixels whatever the display, while Android scales its touch slop by the
        /// display density.
        /// </summary>
        public int ScaledTouchSlop => 24;
    }

    public class View : Java.Lang.Object
    {
        ViewStates visibility;
        ViewGroup.LayoutParams layoutParameters;
        IOnClickListener clickListener;
        IOnFocusChangeListener focusListener;
        IOnTouchListener touchListener;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; private set; }
        /// <summary>
        /// Starts at 0 here, while on Android a view with no id has -1 (View.NO_ID).
        /// </summary>
        public virtual int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public ViewGroup Parent { get; internal set; }
        public float Alpha { get; set; } = 1f;
        public float Elevation { get; set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float X { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool ClipToOutline { get; set; }
        public bool DrawingCacheEnabled { get; set; }
        public DrawingCacheQuality DrawingCacheQuality { get; set; }
        public string ContentDescription { get; set; }
        public Drawable Background { get; set; }
        public Content.Res.ColorStateList BackgroundTintList { get; set; }
        public Android.Animation.StateListAnimator StateListAnimator { get; set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }
        public bool IsFocused { get; private set; }
        internal int[] Padding { get; private set; } = new int[4];

        public virtual ViewStates Visibility
        {
            get => visibility;
            set => visibility = value;
        }

        public ViewGroup.LayoutParams LayoutParameters
        {
            // A view that was never given parameters gets new ones the first time they are read,
            // while Android gives null until the view is added to a parent or assigned some.
            get => layoutParameters ?? (layoutParameters = new Android.Support.Design.Widget.AppBarLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            set => layoutParameters = value;
        }

        public View RootView
        {
            get
            {
                View view = this;
                while (view.Parent != null)
                    view = view.Parent;
                return view;
            }
        }

        // Shown when it and every group above it are visible.
        public bool IsShown
        {
            // A view with no parent counts as shown here, while Android's isShown is false for a
            // view that is not attached to a window.
            get
            {
                for (View view = this; view != null; view = view.Parent)
                    if (view.Visibility != ViewStates.Visible)
                        return false;
                return true;
            }
        }

        // Nothing is measured or laid out, so a view has no size or position.
        public int Width => 0;
        public int Height => 0;
        public int Top => 0;

        public IBinder WindowToken => RootView is Window.Decor decor ? decor.Token : null;

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetOnClickListener(IOnClickListener listener) => clickListener = listener;
        public void SetOnFocusChangeListener(IOnFocusChangeListener listener) => focusListener = listener;
        // The stand-in device sends no touch events; the listener is kept.
        public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;

        // A tap: the click listener and the Click handlers run.
        public virtual bool PerformClick()
        {
            var handled = false;
            if (clickListener != null)
            {
                clickListener.OnClick(this);
                handled = true;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// Always succeeds here, even for a view that is not focusable, not enabled or not shown,
        /// while Android returns false and leaves focus where it was in those cases.
        /// </summary>
        public bool RequestFocus()
        {
            if (IsFocused)
                return true;
            (RootView as Window.Decor)?.MoveFocus(this);
            IsFocused = true;
            OnFocusChanged(true);
            return true;
        }

        public bool RequestFocusFromTouch() => RequestFocus();

        public virtual void ClearFocus()
        {
            if (!IsFocused)
                return;
            IsFocused = false;
            OnFocusChanged(false);
        }

        internal void LoseFocus() => ClearFocus();

        void OnFocusChanged(bool hasFocus)
        {
            focusListener?.OnFocusChange(this, hasFocus);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true, hasFocus));
        }

        public void SetFocusable(ViewFocusability focusable) => Focusable = focusable != ViewFocusability.NotFocusable;

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackgroundResource(int resid) => Background = new Drawable { ResourceId = resid };
        public virtual void SetPadding(int left, int top, int right, int bottom) => Padding = new[] { left, top, right, bottom };

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public virtual View FindViewById(int id) => id == Id ? this : null;

        public T FindViewById<T>(int id) where T : View => (T)FindViewByIdOrCreate(id, typeof(T));

        internal virtual View FindViewByIdOrCreate(int id, Type type) => FindViewById(id);

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        internal virtual void Describe(StringBuilder text, int depth)
        {
            text.Append(' ', depth * 2).Append(GetType().Name);
            var name = AndroidHost.NameOfId(Id);
            if (name != null)
                text.Append(" #").Append(name);
            DescribeState(text);
            if (Visibility != ViewStates.Visible)
                text.Append(" [").Append(Visibility.ToString().ToLowerInvariant()).Append(']');
            if (!Enabled)
                text.Append(" [disabled]");
            text.AppendLine();
        }

        internal virtual void DescribeState(StringBuilder text) { }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus)
            {
                Handled = handled;
                HasFocus = hasFocus;
            }
            public bool Handled { get; set; }
            public bool HasFocus { get; }
        }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public interface IOnFocusChangeListener : IJavaObject
        {
            void OnFocusChange(View v, bool hasFocus);
        }

        public interface IOnKeyListener : IJavaObject
        {
            bool OnKey(View v, [GeneratedEnum] Keycode keyCode, KeyEvent e);
        }

        public interface IOnTouchListener : IJavaObject
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public interface IBinder : IJavaObject { }

    // Animations have no frames to draw: each property jumps to its end value when the animation starts.
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        readonly List<Action> steps = new List<Action>();

        internal ViewPropertyAnimator(View view) { this.view = view; }

        public ViewPropertyAnimator Alpha(float value) { steps.Add(() => view.Alpha = value); return this; }
        public ViewPropertyAnimator TranslationY(float value) { steps.Add(() => view.TranslationY = value); return this; }
        public ViewPropertyAnimator X(float value) { steps.Add(() => view.X = value); return this; }
        public ViewPropertyAnimator SetDuration(long duration) => this;
        public ViewPropertyAnimator SetStartDelay(long delay) => this;

        /// <summary>
        /// Steps are applied only when Start is called. An Android animator also starts by itself
        /// on the next frame, so a chain with no Start call leaves the view unchanged here.
        /// </summary>
        public void Start()
        {
            foreach (var step in steps)
                step();
            steps.Clear();
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal IReadOnlyList<View> Children => children;
        public int ChildCount => children.Count;
        public DescendantFocusability DescendantFocusability { get; set; }

        public virtual View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual void AddView(View child) => AddView(child, -1, null);
        public virtual void AddView(View child, int index) => AddView(child, index, null);
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null)
                throw new Java.Lang.Exception("java.lang.IllegalStateException: The specified child already has a parent.");
            if (@params != null)
                child.LayoutParameters = @params;
            child.Parent = this;
            // An index past the end appends the child here, while Android throws
            // IndexOutOfBoundsException for it. A negative index appends on both.
            if (index < 0 || index > children.Count)
                children.Add(child);
            else
                children.Insert(index, child);
            OnViewAdded(child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        internal void RemoveAllViews()
        {
            foreach (var child in children.ToList())
                RemoveView(child);
        }

        public virtual void OnViewAdded(View child) { }

        public override View FindViewById(int id)
        {
            if (id == Id)
                return this;
            foreach (var child in children)
            {
                var found = child.FindViewById(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        // The view types being made on this thread: a view that, while it is being made, asks for a view of its own
        // type gets itself (a layout cannot hold the view that inflates it; findViewById also finds the view it
        // is called on).
        [ThreadStatic] static HashSet<Type> making;

        internal override View FindViewByIdOrCreate(int id, Type type)
        {
            var found = FindViewById(id);
            if (found != null || id == 0 || id == -1)
                return found;
            if (making != null && making.Contains(type) && type.IsInstanceOfType(this))
                return this;
            (making = making ?? new HashSet<Type>()).Add(type);
            View view;
            try
            {
                view = CreateView(type, Context);
            }
            finally
            {
                making.Remove(type);
            }
            view.Id = id;
            AddView(view);
            return view;
        }

        // Makes a view the way a layout inflater does: (Context, IAttributeSet), else (Context).
        internal static View CreateView(Type type, Context context)
        {
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var withAttrs = type.GetConstructor(flags, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
            if (withAttrs != null)
                return (View)withAttrs.Invoke(new object[] { context, null });
            var plain = type.GetConstructor(flags, null, new[] { typeof(Context) }, null)
                ?? throw new InvalidOperationException($"{type.FullName} has no (Context) constructor");
            return (View)plain.Invoke(new object[] { context });
        }

        internal override void Describe(StringBuilder text, int depth)
        {
            base.Describe(text, depth);
            foreach (var child in children)
                child.Describe(text, depth + 1);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        LayoutInflater(Context context) { Context = context; }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        // With attachToRoot the layout's views go into root (made there on demand), as a merge layout does.
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            if (root != null && attachToRoot)
                return root;
            return new Android.Widget.InflatedLayout(Context, resource);
        }
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            var m = AndroidHost.DisplayMetrics;
            outMetrics.WidthPixels = m.WidthPixels;
            outMetrics.HeightPixels = m.HeightPixels;
            outMetrics.Density = m.Density;
            outMetrics.DensityDpi = m.DensityDpi;
            outMetrics.ScaledDensity = m.ScaledDensity;
        }
    }

    public static class WindowManagerLayoutParams
    {
        public const int MatchParent = -1;
        public const int WrapContent = -2;
    }

    // A window: its decor view holds the content frame (Android.Resource.Id.Content) and the content.
    public class Window : Java.Lang.Object
    {
        readonly Decor decor;

        internal Window(Context context)
        {
            decor = new Decor(context);
            Content = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
            decor.AddView(Content);
        }

        internal Android.Widget.FrameLayout Content { get; }
        public View DecorView => decor;
        public WindowManagerFlags Flags { get; private set; }
        public GravityFlags Gravity { get; private set; }
        internal Color StatusBarColor { get; private set; }

        internal void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public View FindViewById(int id) => decor.FindViewById(id);

        // Views are made on demand inside the content, not beside it.
        public T FindViewById<T>(int id) where T : View
        {
            var root = Content.GetChildAt(0) as ViewGroup;
            return root == null ? (T)decor.FindViewById(id) : root.FindViewById<T>(id);
        }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        /// <summary>
        /// Does nothing here, while Android sets the window's width and height.
        /// </summary>
        public void SetLayout(int width, int height) { }
        public void SetStatusBarColor(Color color) => StatusBarColor = color;

        internal sealed class Decor : Android.Widget.FrameLayout
        {
            View focused;

            public Decor(Context context) : base(context) { }

            internal IBinder Token { get; } = new WindowToken();

            internal void MoveFocus(View view)
            {
                var old = focused;
                focused = view;
                if (old != null && old != view)
                    old.LoseFocus();
            }

            sealed class WindowToken : Java.Lang.Object, IBinder { }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1 }

    // The soft keyboard: the stand-in device only records whether it is up.
    public class InputMethodManager : Java.Lang.Object
    {
        internal bool KeyboardShown { get; private set; }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            var wasShown = KeyboardShown;
            KeyboardShown = false;
            return wasShown;
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, int flags) => HideSoftInputFromWindow(windowToken, (HideSoftInputFlags)flags);
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
        }
    }

    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadContacts = "android.permission.READ_CONTACTS";
        }
    }
}
