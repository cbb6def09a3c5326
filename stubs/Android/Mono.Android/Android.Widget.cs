// Stands in for Mono.Android's Android.Widget: text views, buttons, compound buttons, images, layouts,
// lists and adapters, toasts. Each keeps its state and raises its events (TextChanged/AfterTextChanged,
// CheckedChange, ItemClick, ...) when the app or the device changes it; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using AndroidStandIn;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public enum ToastLength { Short = 0, Long = 1 }

    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

    public enum LayoutRules { AlignParentBottom = 12, AlignParentTop = 10, CenterHorizontal = 14 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Orientation Orientation { get; set; }

        // Derives from FrameLayout.LayoutParams in this stand-in only (see Android.Views.cs).
        public new class LayoutParams : FrameLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public float Weight { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new class LayoutParams : MarginLayoutParams
        {
            readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();
            public LayoutParams(int width, int height) : base(width, height) { }
            public void AddRule(LayoutRules verb) => rules[verb] = -1;
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    // The group LayoutInflater gives for a layout file; it remembers which layout it stands for. Where the
    // app ships that layout's file, only the ids the file declares are made on lookup; others are not found.
    internal sealed class InflatedLayout : FrameLayout
    {
        public InflatedLayout(Context context, int layoutId) : base(context) { LayoutId = layoutId; }
        public int LayoutId { get; }

        internal override View FindViewByIdOrCreate(int id, Type type)
            => AndroidHost.Values?.LayoutIds(LayoutId)?.ContainsKey(id) == false ? FindViewById(id) : base.FindViewByIdOrCreate(id, type);

        // The type the layout's file declares id as: its tag is a full type name, or a name in Android.Widget or
        // Android.Views; null when the file does not declare id or the layout has no file.
        internal Type DeclaredType(int id)
        {
            string tag = null;
            if (AndroidHost.Values?.LayoutIds(LayoutId)?.TryGetValue(id, out tag) != true)
                return null;
            return new[] { tag, "Android.Widget." + tag, "Android.Views." + tag }
                .SelectMany(name => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name))).FirstOrDefault(t => t != null);
        }

        internal override void DescribeState(StringBuilder text)
        {
            var name = AndroidHost.Values?.Name("layout", LayoutId);
            if (name != null)
                text.Append(" (layout ").Append(name).Append(')');
        }
    }

    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public string Text
        {
            get => text;
            set => SetTextValue(value ?? "");
        }

        public ISpanned TextFormatted
        {
            get => new SpannableString(text);
            set => SetTextValue(value?.ToString() ?? "");
        }

        void SetTextValue(string value)
        {
            var before = text;
            text = value;
            TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, before.Length, value.Length));
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(value)));
        }

        public void Append(Java.Lang.ICharSequence more) => Text = text + more;
        public void Append(string more) => Text = text + more;

        public string Hint { get; set; }
        public Color CurrentTextColor { get; private set; } = Color.Black;
        internal Color HintTextColor { get; private set; }
        public GravityFlags Gravity { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public InputTypes InputType { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Typeface Typeface { get; private set; } = Typeface.Default;
        internal bool AllCaps { get; private set; }

        // In pixels; the setter takes scaled pixels, as on Android.
        float textSize = 14 * AndroidHost.DisplayMetrics.ScaledDensity;
        public float TextSize
        {
            get => textSize;
            set => textSize = value * AndroidHost.DisplayMetrics.ScaledDensity;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
            => textSize = unit == ComplexUnitType.Px ? size : unit == ComplexUnitType.Dip ? size * AndroidHost.DisplayMetrics.Density : size * AndroidHost.DisplayMetrics.ScaledDensity;

        public void SetTextColor(Color color) => CurrentTextColor = color;
        /// <summary>
        /// Only the list's default color is kept, unlike Android, which keeps the whole list and
        /// changes the color with the view's state (pressed, disabled, ...).
        /// </summary>
        public void SetTextColor(ColorStateList colors) => CurrentTextColor = new Color(colors.DefaultColor);
        public void SetHintTextColor(Color color) => HintTextColor = color;
        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;

        public virtual void SetTypeface(Typeface tf, [GeneratedEnum] TypefaceStyle style) => Typeface = Typeface.Create(tf, style);
        public virtual void SetTypeface(Typeface tf) => Typeface = tf ?? Typeface.Default;

        internal override void DescribeState(StringBuilder text)
        {
            if (!string.IsNullOrEmpty(Text))
                text.Append(" \"").Append(Text).Append('"');
            else if (!string.IsNullOrEmpty(Hint))
                text.Append(" (hint \"").Append(Hint).Append("\")");
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Init(); }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(); }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Init(); }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Init(); }

        void Init()
        {
            Clickable = true;
            Background = new Drawable();
        }
    }

    public class CompoundButton : Button
    {
        bool isChecked;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        IOnCheckedChangeListener listener;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                listener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        internal override void DescribeState(StringBuilder text)
        {
            base.DescribeState(text);
            text.Append(Checked ? " [checked]" : " [unchecked]");
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }

        public interface IOnCheckedChangeListener : IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        // A radio button is only checked by a tap, never unchecked.
        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Switch(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public Switch(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected Switch(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable ThumbDrawable { get; set; } = new Drawable();
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Checked { get; set; }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        int checkedId = -1;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// In this stub, only Check moves the group's selection and raises CheckedChange. A tap on
        /// a child RadioButton checks that button without unchecking the others or telling the
        /// group, unlike Android, where the group tracks its buttons. Only direct children are
        /// walked.
        /// </summary>
        public void Check(int id)
        {
            if (id == checkedId)
                return;
            foreach (var button in Children.OfType<RadioButton>())
                button.Checked = button.Id == id;
            checkedId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }

    public class ProgressBar : View
    {
        int progress;

        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Lowering Max leaves a larger Progress as it is, unlike Android, which cuts Progress down
        /// to the new Max. For example, Progress 80 followed by Max = 50 still reads 80 here, where
        /// Android gives 50.
        /// </summary>
        public int Max { get; set; } = 100;

        public int Progress
        {
            get => progress;
            set
            {
                var clamped = Math.Max(0, Math.Min(Max, value));
                if (clamped == progress)
                    return;
                progress = clamped;
                OnProgressChanged(clamped);
            }
        }

        internal virtual void OnProgressChanged(int value) { }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        internal override void OnProgressChanged(int value) => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, false));

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }
            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }
    }

    public class RatingBar : ProgressBar
    {
        float rating;

        public RatingBar(Context context) : base(context) { }
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<RatingBarChangeEventArgs> RatingBarChange;

        public float Rating
        {
            get => rating;
            // The value is stored as given, unlike Android, which clamps the rating to the number
            // of stars and rounds it to the step size through the underlying progress. Progress is
            // not changed here.
            set
            {
                if (rating == value)
                    return;
                rating = value;
                RatingBarChange?.Invoke(this, new RatingBarChangeEventArgs(this, value, false));
            }
        }

        public class RatingBarChangeEventArgs : EventArgs
        {
            public RatingBarChangeEventArgs(RatingBar ratingBar, float rating, bool fromUser)
            {
                RatingBar = ratingBar;
                Rating = rating;
                FromUser = fromUser;
            }
            public RatingBar RatingBar { get; }
            public float Rating { get; }
            public bool FromUser { get; }
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable Drawable { get; private set; }
        // A layout's android:tint; black until the app sets one.
        public ColorStateList ImageTintList { get; set; } = ColorStateList.ValueOf(Color.Black);
        public bool CropToPadding { get; set; }
        internal Color? ColorFilter { get; private set; }
        internal PorterDuff.Mode ImageTintMode { get; set; }
        internal Net.Uri ImageUri { get; private set; }

        public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        public virtual void SetImageResource(int resId) => Drawable = new Drawable { ResourceId = resId };
        public virtual void SetImageURI(Net.Uri uri)
        {
            ImageUri = uri;
            Drawable = uri == null ? null : new Drawable();
        }

        public void SetColorFilter(Color color) => ColorFilter = color;
        /// <summary>
        /// The mode is ignored, so only the color is kept, unlike Android, where the Porter-Duff
        /// mode decides how the color is blended.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color;
        public void ClearColorFilter() => ColorFilter = null;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Init(); }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(); }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Init(); }
        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Init(); }

        void Init()
        {
            Clickable = true;
            Focusable = true;
            Background = new Drawable();
        }
    }

    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event EventHandler Changed;

        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public void NotifyDataSetChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly IList<T> objects;

        /// <summary>
        /// The resource id is ignored. GetView ignores convertView and makes a fresh
        /// CheckedTextView for every row, unlike Android, which inflates the given layout and
        /// reuses views.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            this.objects = objects;
        }

        public override T this[int position] => objects[position];
        public override int Count => objects.Count;
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
            => new CheckedTextView(context) { Text = objects[position]?.ToString() };
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IOnItemClickListener OnItemClickListener { get; set; }
        public IOnItemSelectedListener OnItemSelectedListener { get; set; }
        public event EventHandler<ItemClickEventArgs> ItemClick;

        // A tap on the row at position.
        public bool PerformItemClick(int position)
        {
            var view = GetChildAt(position);
            OnItemTapped(position);
            // The id passed here is the position, unlike Android, which passes the adapter's
            // GetItemId for that position. Android also reports a click only when there is a
            // listener to call.
            OnItemClickListener?.OnItemClick(this, view, position, position);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, position));
            return OnItemClickListener != null || ItemClick != null;
        }

        internal virtual void OnItemTapped(int position) { }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public interface IOnItemClickListener : IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public interface IOnItemSelectedListener : IJavaObject
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
        }
    }

    // All rows are made at once (no scrolling here), again when the adapter's data change.
    public class ListView : AdapterView
    {
        IListAdapter adapter;
        readonly HashSet<int> checkedPositions = new HashSet<int>();

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ChoiceMode ChoiceMode { get; set; }
        internal int SelectedItemPosition { get; private set; }

        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old)
                    old.Changed -= OnChanged;
                adapter = value;
                if (adapter is BaseAdapter added)
                    added.Changed += OnChanged;
                Populate();
            }
        }

        void OnChanged(object sender, EventArgs e) => Populate();

        void Populate()
        {
            RemoveAllViews();
            for (int i = 0; adapter != null && i < adapter.Count; i++)
                AddView(adapter.GetView(i, null, this));
            foreach (var position in checkedPositions)
                MarkChecked(position, true);
        }

        public void SetSelection(int position) => SelectedItemPosition = position;

        public bool IsItemChecked(int position) => checkedPositions.Contains(position);

        public void SetItemChecked(int position, bool value)
        {
            if (value)
                checkedPositions.Add(position);
            else
                checkedPositions.Remove(position);
            MarkChecked(position, value);
        }

        void MarkChecked(int position, bool value)
        {
            if (GetChildAt(position) is CheckedTextView row)
                row.Checked = value;
        }

        internal override void OnItemTapped(int position)
        {
            // Only Multiple mode changes the checks here. A tap in Single mode checks nothing,
            // unlike Android, where a tap in Single mode checks that row and unchecks the one
            // checked before.
            if (ChoiceMode == ChoiceMode.Multiple)
                SetItemChecked(position, !IsItemChecked(position));
        }
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        /// <summary>
        /// The duration and the context are ignored, unlike Android, where the duration sets how
        /// long the toast stays shown.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => AndroidHost.ShowToast(text);
    }
}
