// Stands in for the Android support libraries the code uses: V4 (compat helpers, SwipeRefreshLayout), V7 AppCompat (AppCompatActivity, Toolbar, SearchView), CardView and
// Design (AppBarLayout, CollapsingToolbarLayout, TabLayout, TextInputLayout). RecyclerView is in
// RecyclerView.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidStandIn;

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id).ToArgb();

        /// <summary>
        /// Only a plain colour value from the values files is read and wrapped as a one-colour
        /// list; a selector in a res/color file, which the support library would load with its
        /// states, is not read.
        /// </summary>
        public static ColorStateList GetColorStateList(Context context, int id) => ColorStateList.ValueOf(context.Resources.GetColor(id));

        /// <summary>
        /// Nothing is loaded and an unknown id still gives a Drawable, whereas the support library
        /// loads the drawable and throws Resources.NotFoundException for an id it does not have.
        /// </summary>
        public static Drawable GetDrawable(Context context, int id) => new Drawable { ResourceId = id };

        public static Permission CheckSelfPermission(Context context, string permission)
            => AndroidHost.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace Android.Support.V4.Graphics
{
    public static class ColorUtils
    {
        // Mixes the two colours channel by channel: ratio 0 gives color1, 1 gives color2.
        public static int BlendARGB(int color1, int color2, float ratio)
        {
            var c1 = new Color(color1);
            var c2 = new Color(color2);
            int Mix(byte a, byte b) => (int)(a * (1 - ratio) + b * ratio);
            return Color.Argb(Mix(c1.A, c2.A), Mix(c1.R, c2.R), Mix(c1.G, c2.G), Mix(c1.B, c2.B)).ToArgb();
        }
    }
}

namespace Android.Support.V4.Widget
{
    public static class ImageViewCompat
    {
        public static void SetImageTintList(ImageView view, ColorStateList tintList) => view.ImageTintList = tintList;
        public static void SetImageTintMode(ImageView view, PorterDuff.Mode mode) => view.ImageTintMode = mode;
    }

    public class SwipeRefreshLayout : ViewGroup
    {
        bool refreshing;

        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected SwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler Refresh;

        public bool Refreshing
        {
            get => refreshing;
            set => refreshing = value;
        }

        // The user's pull-down: the spinner shows and Refresh is raised.
        internal void PullToRefresh()
        {
            refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Both colour setters drop their colours; the support library tints the spinner with them.
        /// </summary>
        public void SetColorSchemeColors(params int[] colors) { }
        public void SetColorSchemeResources(params int[] colorResIds) { }
        /// <summary>
        /// Always false, so this layout never takes a touch from its children, unlike the support
        /// library, which intercepts a downward pull.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
    }
}

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
    }

}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    // The query is the text of the search field inside it (support id search_src_text).
    public class SearchView : LinearLayoutCompat
    {
        readonly EditText query;

        public SearchView(Context context) : this(context, null) { }

        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Background = new Drawable();
            query = new EditText(context) { Id = AndroidHost.IdOf("search_src_text") };
            AddView(new ImageView(context) { Id = AndroidHost.IdOf("search_button") });
            AddView(query);
            query.TextChanged += (s, e) => QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(true, query.Text));
            query.FocusChange += (s, e) => queryFocusListener?.OnFocusChange(this, e.HasFocus);
        }

        View.IOnFocusChangeListener queryFocusListener;

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public string Query => query.Text;
        public string QueryHint
        {
            get => query.Hint;
            set => query.Hint = value;
        }
        public bool Iconified { get; set; } = true;
        internal bool IconifiedByDefault { get; private set; } = true;

        /// <summary>
        /// The submit flag is ignored: the text is set, but the query is never submitted, unlike
        /// the support library, which submits a non-empty query when it is true.
        /// </summary>
        public void SetQuery(string text, bool submit) => query.Text = text;

        public void SetIconifiedByDefault(bool iconified) => IconifiedByDefault = iconified;
        public void OnActionViewExpanded() => Iconified = false;
        public void SetOnQueryTextFocusChangeListener(View.IOnFocusChangeListener listener) => queryFocusListener = listener;

        public override void ClearFocus()
        {
            query.ClearFocus();
            base.ClearFocus();
        }

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(bool handled, string newText)
            {
                Handled = handled;
                NewText = newText;
            }
            public bool Handled { get; set; }
            public string NewText { get; }
        }
    }

    public class LinearLayoutCompat : ViewGroup
    {
        public LinearLayoutCompat(Context context) : base(context) { }
        public LinearLayoutCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected CardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public float CardElevation { get; set; }
        public float Radius { get; set; }
        public bool UseCompatPadding { get; set; }
        internal Color CardBackgroundColor { get; private set; }

        public void SetCardBackgroundColor(Color color) => CardBackgroundColor = color;
    }
}

namespace Android.Support.Design.Widget
{
    public class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context) : base(context) { }
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppBarLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public const int ScrollFlagScroll = 1;
            public const int ScrollFlagExitUntilCollapsed = 2;
            public const int ScrollFlagEnterAlways = 4;
            public const int ScrollFlagSnap = 16;

            public LayoutParams(int width, int height) : base(width, height) { }

            public int ScrollFlags { get; set; }
        }
    }

    public class CollapsingToolbarLayout : FrameLayout
    {
        public CollapsingToolbarLayout(Context context) : base(context) { }
        public CollapsingToolbarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TabLayout : ViewGroup
    {
        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
