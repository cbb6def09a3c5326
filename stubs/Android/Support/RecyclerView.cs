// Stands in for the Android support RecyclerView (Android.Support.V7.Widget): adapter, view holders,
// layout managers, item decorations, scroll listeners and the recycled view pool.
// Nothing is measured or scrolled by a finger, so a layout pass (run on the main thread after the
// adapter or its data change) makes and binds a holder for every item, recycling the previous ones
// through the pool. AndroidHost.ScrollTo moves the first visible item and tells the scroll listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidStandIn;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;

        Adapter adapter;
        LayoutManager layoutManager;
        RecycledViewPool pool = new RecycledViewPool();
        readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        readonly List<ViewHolder> attached = new List<ViewHolder>();
        bool layoutPending;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool HasFixedSize { get; set; }
        public bool NestedScrollingEnabled { get; set; }
        internal int ItemViewCacheSize { get; private set; }

        public event EventHandler<ChildViewAttachedToWindowEventArgs> ChildViewAttachedToWindow;
        public event EventHandler<ChildViewDetachedFromWindowEventArgs> ChildViewDetachedFromWindow;
        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;
        public event EventHandler<ChildViewRemovedEventArgs> ChildViewRemoved;

        public virtual Adapter GetAdapter() => adapter;

        public virtual void SetAdapter(Adapter value)
        {
            if (adapter == value)
                return;
            adapter?.Detach(this);
            Clear();
            adapter = value;
            adapter?.Attach(this);
            RequestLayout();
        }

        public LayoutManager GetLayoutManager() => layoutManager;

        public void SetLayoutManager(LayoutManager layout)
        {
            layoutManager = layout;
            if (layout != null)
                layout.RecyclerView = this;
            RequestLayout();
        }

        public void SetRecycledViewPool(RecycledViewPool value) => pool = value ?? new RecycledViewPool();
        public void SetItemViewCacheSize(int size) => ItemViewCacheSize = size;
        public void AddItemDecoration(ItemDecoration decor) => decorations.Add(decor);
        public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);

        /// <summary>
        /// A view that is not an attached item gives null here, whereas the support library throws
        /// IllegalArgumentException for a view that is not its direct child.
        /// </summary>
        public virtual ViewHolder GetChildViewHolder(View child) => attached.FirstOrDefault(h => h.ItemView == child);

        public int GetChildLayoutPosition(View child) => GetChildViewHolder(child)?.LayoutPosition ?? -1;

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
        }

        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

        public override void RemoveView(View view)
        {
            base.RemoveView(view);
            ChildViewRemoved?.Invoke(this, new ChildViewRemovedEventArgs(this, view));
        }

        internal void RequestLayout()
        {
            if (layoutPending)
                return;
            layoutPending = true;
            AndroidHost.Post(() =>
            {
                layoutPending = false;
                layoutManager?.OnLayoutChildren(new Recycler(this), new State(adapter?.ItemCount ?? 0));
            });
        }

        // The layout pass: every item gets a bound holder, in order.
        internal void Populate()
        {
            var old = attached.ToList();
            Clear();
            for (int position = 0; adapter != null && position < adapter.ItemCount; position++)
            {
                var viewType = adapter.GetItemViewType(position);
                // Previous holders are reused directly only for matching stable ids and are pooled
                // only after the loop, so without stable ids every pass creates or pools holders
                // anew rather than taking the previous ones back from scrap.
                var holder = old.FirstOrDefault(h => h.ItemViewType == viewType && adapter.HasStableIds && h.ItemId == adapter.GetItemId(position))
                    ?? pool.GetRecycledView(viewType)
                    ?? adapter.CreateViewHolder(this, viewType);
                old.Remove(holder);
                holder.Bind(position, viewType, adapter.HasStableIds ? adapter.GetItemId(position) : -1);
                adapter.OnBindViewHolder(holder, position);
                foreach (var decor in decorations)
                    decor.GetItemOffsets(new Rect(), holder.ItemView, this, new State(adapter.ItemCount));
                attached.Add(holder);
                if (holder.ItemView.Parent is ViewGroup parent)
                    parent.RemoveView(holder.ItemView);
                AddView(holder.ItemView);
                adapter.OnViewAttachedToWindow(holder);
                ChildViewAttachedToWindow?.Invoke(this, new ChildViewAttachedToWindowEventArgs(holder.ItemView));
            }
            foreach (var holder in old)
            {
                adapter?.OnViewRecycled(holder);
                pool.PutRecycledView(holder);
            }
        }

        void Clear()
        {
            foreach (var holder in attached.ToList())
            {
                adapter?.OnViewDetachedFromWindow(holder);
                ChildViewDetachedFromWindow?.Invoke(this, new ChildViewDetachedFromWindowEventArgs(holder.ItemView));
                RemoveView(holder.ItemView);
            }
            attached.Clear();
        }

        // The device's scroll: the first visible item moves to position.
        internal void ScrollTo(int position)
        {
            var lm = layoutManager as LinearLayoutManager;
            var old = lm?.FirstVisible ?? 0;
            if (lm != null)
                lm.FirstVisible = Math.Max(0, Math.Min(position, (adapter?.ItemCount ?? 1) - 1));
            foreach (var l in scrollListeners.ToList())
                l.OnScrollStateChanged(this, ScrollStateDragging);
            foreach (var l in scrollListeners.ToList())
                l.OnScrolled(this, 0, (lm?.FirstVisible ?? 0) - old);
            foreach (var l in scrollListeners.ToList())
                l.OnScrollStateChanged(this, ScrollStateIdle);
        }

        public class ChildViewAttachedToWindowEventArgs : EventArgs
        {
            public ChildViewAttachedToWindowEventArgs(View view) { View = view; }
            public View View { get; }
        }

        public class ChildViewDetachedFromWindowEventArgs : EventArgs
        {
            public ChildViewDetachedFromWindowEventArgs(View view) { View = view; }
            public View View { get; }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }
            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public View ItemView { get; }
            public int LayoutPosition { get; private set; } = -1;
            /// <summary>
            /// Always equal to LayoutPosition here; the support library can report a different
            /// position, or none, while adapter changes are pending.
            /// </summary>
            public int AdapterPosition => LayoutPosition;
            public int ItemViewType { get; private set; }
            public long ItemId { get; private set; } = -1;

            internal void Bind(int position, int viewType, long itemId)
            {
                LayoutPosition = position;
                ItemViewType = viewType;
                ItemId = itemId;
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            readonly List<RecyclerView> views = new List<RecyclerView>();

            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }
            public virtual bool HasStableIds { get; set; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;

            public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }
            public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
            public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }
            public virtual void OnViewRecycled(Java.Lang.Object holder) { }

            public ViewHolder CreateViewHolder(ViewGroup parent, int viewType) => OnCreateViewHolder(parent, viewType);

            public void NotifyDataSetChanged()
            {
                foreach (var view in views)
                    view.RequestLayout();
            }

            internal void Attach(RecyclerView view)
            {
                views.Add(view);
                OnAttachedToRecyclerView(view);
            }

            internal void Detach(RecyclerView view)
            {
                views.Remove(view);
                OnDetachedFromRecyclerView(view);
            }
        }

        public class LayoutManager : Java.Lang.Object
        {
            public LayoutManager() { }
            protected LayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            internal RecyclerView RecyclerView { get; set; }

            public int ChildCount => RecyclerView?.ChildCount ?? 0;
            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;
            public bool ItemPrefetchEnabled { get; set; } = true;

            public virtual bool SupportsPredictiveItemAnimations() => false;

            public virtual void OnLayoutChildren(Recycler recycler, State state) => recycler.Owner.Populate();

            public View FindViewByPosition(int position) => RecyclerView?.attached.FirstOrDefault(h => h.LayoutPosition == position)?.ItemView;
        }

        public sealed class Recycler : Java.Lang.Object
        {
            internal Recycler(RecyclerView owner) { Owner = owner; }
            internal RecyclerView Owner { get; }
        }

        public sealed class State : Java.Lang.Object
        {
            internal State(int itemCount) { ItemCount = itemCount; }
            public int ItemCount { get; }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }

        public class RecycledViewPool : Java.Lang.Object
        {
            readonly Dictionary<int, Stack<ViewHolder>> scrap = new Dictionary<int, Stack<ViewHolder>>();
            readonly Dictionary<int, int> max = new Dictionary<int, int>();

            public virtual ViewHolder GetRecycledView(int viewType)
                => scrap.TryGetValue(viewType, out var stack) && stack.Count > 0 ? stack.Pop() : null;

            public virtual int GetRecycledViewCount(int viewType) => scrap.TryGetValue(viewType, out var stack) ? stack.Count : 0;

            public virtual void PutRecycledView(ViewHolder holder)
            {
                if (!scrap.TryGetValue(holder.ItemViewType, out var stack))
                    scrap[holder.ItemViewType] = stack = new Stack<ViewHolder>();
                if (stack.Count < (max.TryGetValue(holder.ItemViewType, out var limit) ? limit : 5))
                    stack.Push(holder);
            }

            public virtual void SetMaxRecycledViews(int viewType, int max) => this.max[viewType] = max;
        }

        /// <summary>
        /// Never consulted by a layout pass, whereas the support library asks it before the pool.
        /// </summary>
        public abstract class ViewCacheExtension : Java.Lang.Object
        {
            protected ViewCacheExtension() { }
            protected ViewCacheExtension(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract View GetViewForPositionAndType(Recycler recycler, int position, int type);
        }
    }

    public class ChildViewAddedEventArgs : EventArgs
    {
        public ChildViewAddedEventArgs(View parent, View child)
        {
            Parent = parent;
            Child = child;
        }
        public View Parent { get; }
        public View Child { get; }
    }

    public class ChildViewRemovedEventArgs : EventArgs
    {
        public ChildViewRemovedEventArgs(View parent, View child)
        {
            Parent = parent;
            Child = child;
        }
        public View Parent { get; }
        public View Child { get; }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false) { }
        /// <summary>
        /// reverseLayout is ignored, so items are always laid out from the start.
        /// </summary>
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; }
        public LinearLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
        protected LinearLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int Orientation { get; set; }
        public bool RecycleChildrenOnDetach { get; set; }
        internal int FirstVisible { get; set; }

        public int FindFirstVisibleItemPosition() => ItemCount == 0 ? -1 : FirstVisible;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
        /// <summary>
        /// The attributes are ignored and SpanCount stays 0, whereas the support library reads the
        /// span count from them.
        /// </summary>
        public GridLayoutManager(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context) { }
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }
        protected GridLayoutManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int SpanCount { get; set; }
    }

    public static class OrientationHelper
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
    }
}
