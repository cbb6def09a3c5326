/*
 * Adapter for a suggestion list. Each view holder gets its own binding context and is given a
 * fixed pixel size from SuggestionItemStyleConfig. Type is copied into each holder when it is
 * created.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class SuggestionItemAdapter : MvxRecyclerAdapterExtended
    {
        public SuggestionItemStyleConfig StyleConfig { get; set; }
        public SuggestionViewModelType Type { get; set; }

        public SuggestionItemAdapter(
            IMvxAndroidBindingContext bindingContext,
            SuggestionItemStyleConfig StyleConfig,
            string name = "FeedItemAdapter",
            bool isDebug = false) : base(bindingContext, name, isDebug)
        {
            this.StyleConfig = StyleConfig;
        }

        /// <summary>
        /// The position is used as the stable id, so an item's id changes when items are inserted
        /// or removed before it.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // A separate binding context per holder lets each row bind to its own item while
            // sharing the adapter's layout inflater.
            var itemBindingContext =
                new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);

            var itemView = InflateViewForHolder(parent, viewType, itemBindingContext);

            var personalDetailsViewLayoutParams = itemView.LayoutParameters;
            personalDetailsViewLayoutParams.Height = HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.ItemHeight);
            // The width is ItemWidth minus CollectionLeftInset, in dp. For example, 160 − 16 gives
            // 144 dp before the pixel conversion.
            personalDetailsViewLayoutParams.Width = HelperClasses.SizeUtils.ConvertDpToPixel(
                StyleConfig.ItemWidth - StyleConfig.CollectionLeftInset);
            itemView.LayoutParameters = personalDetailsViewLayoutParams;
            var retView =
                new SuggestionItemViewHolder(itemView, itemBindingContext, StyleConfig.ItemHeight);

            // Type is read only at creation, so holders created before Type changes keep the
            // earlier value.
            retView.ItemType = Type;
            return retView;
        }
    }
}
