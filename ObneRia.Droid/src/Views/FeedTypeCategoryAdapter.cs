/*
 * Gives every row of a RecyclerView a fixed height taken from the style config. Each holder gets
 * its own Android binding context. Its inflated view is sized from CategoryHeight in dp, converted
 * to pixels, and it is tagged with the adapter's current ItemType.
 */
using Android.Support.V7.Widget;
using Android.Views;
using ObneRia.Core.Models;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class FeedTypeCategoryAdapter : MvxRecyclerAdapterExtended
    {
        public MultiItemStyleConfig StyleConfig  { get; set; }
        /// <summary>
        /// Read only when a holder is created, so set it before rows are built; holders created
        /// earlier keep the old value.
        /// </summary>
        public FeedItemType ItemType { get; set; }

        public FeedTypeCategoryAdapter(MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext bindingContext, MultiItemStyleConfig StyleConfig, string name = nameof(FeedTypeCategoryAdapter), bool isDebug = false) : base(bindingContext, name, isDebug)
        {
            this.StyleConfig = StyleConfig;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            MvvmCross.Binding.Droid.BindingContext.MvxAndroidBindingContext context = new MvvmCross.Binding.Droid.BindingContext.MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            var itemView = this.InflateViewForHolder(parent, viewType, context);
            var layoutParams = itemView.LayoutParameters;
            layoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.CategoryHeight);
            itemView.LayoutParameters = layoutParams;
            FeedTypeCategoryViewHolder feedTypeCategoryViewHolder = new FeedTypeCategoryViewHolder(itemView, context);
            feedTypeCategoryViewHolder.ItemType = ItemType;
            return feedTypeCategoryViewHolder;
        }
    }
}
