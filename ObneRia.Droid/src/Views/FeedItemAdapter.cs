/*
 * Builds RecyclerView item views for a feed list, sizing each one from a shared style config. Each
 * new holder gets its own binding context, a view whose layout size comes from the config's dp
 * values converted to pixels, and the adapter's current ItemType.
 */
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using ObneRia.Droid.HelperClasses;
using static Android.Support.V7.Widget.RecyclerView;

namespace ObneRia.Droid.Views
{
    public class FeedItemAdapter
        : MvxRecyclerAdapterExtended
    {
        public MultiItemStyleConfig StyleConfig { get; set; }
        public ObneRia.Core.Models.FeedItemType ItemType { get; set; }
        public FeedItemAdapter(IMvxAndroidBindingContext bindingContext, MultiItemStyleConfig StyleConfig, string name = "FeedItemAdapter", bool isDebug = false)
            : base(bindingContext, name, isDebug)
        {
            this.StyleConfig = StyleConfig;
        }
        /// <summary>
        /// Ids are positions, so an item's id changes when it moves.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            // Each holder gets a fresh binding context that shares the adapter's layout inflater
            // holder.
            var bindingContext = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);
            var itemView = this.InflateViewForHolder(parent, viewType, bindingContext);
            var layoutParams = itemView.LayoutParameters;
            // The config sizes are in dp and become pixels here, but the holder receives the
            // unconverted dp height.
            layoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.ItemHeight);
            layoutParams.Width = SizeUtils.ConvertDpToPixel(StyleConfig.ItemWidth);
            itemView.LayoutParameters = layoutParams;
            FeedItemViewHolder viewHolder = new FeedItemViewHolder(itemView, bindingContext, StyleConfig.ItemHeight);
            // ItemType is copied when the holder is created, so later changes affect only holders
            // created afterward.
            viewHolder.ItemType = ItemType;
            viewHolder.IsMultiItem = true;
            return viewHolder;
        }
    }
}
