// Stands in for MvvmCross 5's MvvmCross.Droid.Support.V7.RecyclerView: MvxRecyclerView, MvxRecyclerAdapter
// and MvxRecyclerViewHolder. The adapter shows ItemsSource (following its collection changes), makes a
// view holder per item from the item template (ItemTemplateId, the view type) with its own binding context
// whose DataContext is the item, and runs ItemClick with the item when a row is tapped.
// With no layout file to name a layout manager, an MvxRecyclerView starts with a vertical
// LinearLayoutManager.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidStandIn;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    using RecyclerView = Android.Support.V7.Widget.RecyclerView;

    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }
        int ItemTemplateId { get; set; }
        ICommand ItemClick { get; set; }
        ICommand ItemLongClick { get; set; }
        object GetItem(int position);
    }

    public class MvxRecyclerView : RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0, null) { }
        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs, defStyle, null) { }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle)
        {
            SetLayoutManager(new Android.Support.V7.Widget.LinearLayoutManager(context));
            Adapter = adapter ?? new MvxRecyclerAdapter(new MvxAndroidBindingContext(context, new MvxLayoutInflaterHolder(() => context)));
        }

        protected MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set
            {
                var old = Adapter;
                if (old != null && value != null)
                {
                    value.ItemsSource = value.ItemsSource ?? old.ItemsSource;
                    value.ItemTemplateId = value.ItemTemplateId == 0 ? old.ItemTemplateId : value.ItemTemplateId;
                    value.ItemClick = value.ItemClick ?? old.ItemClick;
                    value.ItemLongClick = value.ItemLongClick ?? old.ItemLongClick;
                }
                SetAdapter((RecyclerView.Adapter)value);
            }
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateId ?? 0;
            set => Adapter.ItemTemplateId = value;
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set => Adapter.ItemClick = value;
        }

        public ICommand ItemLongClick
        {
            get => Adapter?.ItemLongClick;
            set => Adapter.ItemLongClick = value;
        }
    }

    public class MvxRecyclerAdapter : RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        IEnumerable itemsSource;

        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext ?? new MvxAndroidBindingContext(AndroidHost.Application, new MvxLayoutInflaterHolder(() => AndroidHost.Application));
        }

        protected MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxAndroidBindingContext BindingContext { get; }
        public int ItemTemplateId { get; set; }
        public ICommand ItemClick { get; set; }
        public ICommand ItemLongClick { get; set; }

        public virtual IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (ReferenceEquals(itemsSource, value))
                    return;
                if (itemsSource is INotifyCollectionChanged oldCollection)
                    oldCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
                itemsSource = value;
                if (itemsSource is INotifyCollectionChanged newCollection)
                    newCollection.CollectionChanged += OnItemsSourceCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        public override int ItemCount => itemsSource?.Cast<object>().Count() ?? 0;

        public virtual object GetItem(int position) => itemsSource?.Cast<object>().ElementAtOrDefault(position);

        public override int GetItemViewType(int position) => ItemTemplateId;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext)
            {
                Click = ItemClick,
                LongClick = ItemLongClick,
            };
        }

        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
            => bindingContext.BindingInflate(viewType, parent, false);

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is MvxRecyclerViewHolder viewHolder)
                viewHolder.DataContext = GetItem(position);
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            if (holder is MvxRecyclerViewHolder viewHolder)
                viewHolder.DataContext = null;
        }

        protected virtual void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged(e);

        /// <summary>
        /// In this stub every collection change, whatever its action, redraws the whole list, while
        /// the MvvmCross adapter notifies only the inserted, removed, moved or replaced range and
        /// does a full refresh only on a reset.
        /// </summary>
        public virtual void NotifyDataSetChanged(NotifyCollectionChangedEventArgs e) => NotifyDataSetChanged();
    }

    public class MvxRecyclerViewHolder : RecyclerView.ViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
            // Only a tap is wired here, so a long press runs nothing and LongClick is just stored,
            // whereas the MvvmCross view holder also runs LongClick with the item on a long press.
            itemView.Click += (s, e) => Execute(Click);
        }

        protected MvxRecyclerViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxAndroidBindingContext BindingContext { get; set; }

        IMvxBindingContext IMvxBindingContextOwner.BindingContext
        {
            get => BindingContext;
            set => BindingContext = (IMvxAndroidBindingContext)value;
        }

        public ICommand Click { get; set; }
        public ICommand LongClick { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public void DelayBind(Action action) => BindingContext.DelayBind(action);

        void Execute(ICommand command)
        {
            var item = DataContext;
            if (command != null && command.CanExecute(item))
                command.Execute(item);
        }
    }
}
