/*
 * Builds the suggestion list's rows from each item's suggestion type. The view type is the item's
 * ISuggestionViewModel.Type cast to int, and OnCreateViewHolder casts it back. From that type it
 * gets a pixel size, a style config from the owning SuggestionsView, and a layout resource. It
 * then chooses a single-item holder or a grid holder by how many item heights fit in the
 * collection height. Every holder is given its type, a header flag and IsShowItems set to true.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using ObneRia.Core;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class SuggestionsAdapter : MvxRecyclerAdapterExtended
    {
        private class ItemSize
        {
            public int Width { get; set; }
            public int Height { get; set; }
        }

        private SuggestionsView suggestionsView;

        public SuggestionsAdapter(IMvxAndroidBindingContext bindingContext, SuggestionsView suggestionsView, string name = "SuggestionsAdapter", bool isDebug = true) 
            : base(bindingContext, name, isDebug)
        {
            this.suggestionsView = suggestionsView;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each holder gets its own binding context, built on the parent's context and the
            // adapter's shared layout inflater holder.
            var context = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            var type = (SuggestionViewModelType) viewType;
            // GetItemSizeFromType runs first and throws "Cell not specified" for an unknown type,
            // before the null config that GetSuggestionItemStyleConfig would return can be used.
            var size = GetItemSizeFromType(type);
            var styleConfig = GetSuggestionItemStyleConfig(type);
            var layoutId = GetSuggestionItemLayoutFromCustomViewType(type);
            // Integer truncation of the ratio: 300/100 gives 3 and takes the grid branch, 150/100
            // gives 1 and takes the single branch, and 80/100 gives 0, which also takes the grid
            // branch.
            int grid_cell_number = (int) (styleConfig.CollectionItemHeight / styleConfig.ItemHeight);
            if (grid_cell_number == 1)
            {
                // Inflating against the parent without attaching gives the view layout parameters
                // that can be overwritten. RecyclerView attaches the view itself.
                var view = LayoutInflater.From(parent.Context).Inflate(layoutId, parent, false);
                var layoutParams = view.LayoutParameters;
                layoutParams.Height = size.Height;
                layoutParams.Width = size.Width;
                view.LayoutParameters = layoutParams;
                var singleViewHolder = new SuggestionViewHolder(view, context, styleConfig);
                singleViewHolder.Type = type;
                // EventGrid rows show no header, which matches the zero header height that
                // GetItemSizeFromType gives that type.
                if (type == SuggestionViewModelType.EventGrid)
                {
                    singleViewHolder.IsShowHeader = false;
                }
                else
                {
                    singleViewHolder.IsShowHeader = true;
                }
                singleViewHolder.IsShowItems = true;
                return singleViewHolder;
            }
            else
            {
                var view = LayoutInflater.From(parent.Context).Inflate(layoutId, parent, false);
                var layoutParams = view.LayoutParameters;
                layoutParams.Height = size.Height;
                layoutParams.Width = size.Width;
                view.LayoutParameters = layoutParams;
                var multipleViewHolder = new SuggestionGridIViewHolder(view, context, styleConfig);
                multipleViewHolder.Type = type;
                if (type == SuggestionViewModelType.EventGrid)
                {
                    multipleViewHolder.IsShowHeader = false;
                }
                else
                {
                    multipleViewHolder.IsShowHeader = true;
                }

                multipleViewHolder.IsShowItems = true;
                return multipleViewHolder;
            }
        }

        /// <summary>
        /// Width is always the full screen width. Height is the header (except for EventGrid), plus
        /// the collection item height, plus extra element spacing. That spacing is added once for
        /// EventWithHeader, twice for Performer and Venue, and not at all for EventGrid. For
        /// example, a Performer whose header, collection height and spacing convert to 80, 400 and
        /// 16 pixels gets 80+400+32=512.
        /// </summary>
        private ItemSize GetItemSizeFromType(SuggestionViewModelType type)
        {
            SuggestionItemStyleConfig itemStyleConfig;
            var additionSpace = 0.0;

            switch (type)
            {
                case SuggestionViewModelType.EventWithHeader:
                    itemStyleConfig = suggestionsView.EventStyleConfig;
                    additionSpace += SizeUtils.ConvertDpToPixel((float) itemStyleConfig.ElementsSpacing);
                    break;
                case SuggestionViewModelType.EventGrid:
                    itemStyleConfig = suggestionsView.EventStyleConfig;
                    break;
                case SuggestionViewModelType.Performer:
                    itemStyleConfig = suggestionsView.PerformerStyleConfig;
                    additionSpace += SizeUtils.ConvertDpToPixel((float) itemStyleConfig.ElementsSpacing)*2;
                    break;
                case SuggestionViewModelType.Venue:
                    itemStyleConfig = suggestionsView.VenueStyleConfig;
                    additionSpace += SizeUtils.ConvertDpToPixel((float) itemStyleConfig.ElementsSpacing)*2;
                    break;
                default:
                    throw new Exception("Cell not specified");
            }

            var absoluteHeaderHeight = type != SuggestionViewModelType.EventGrid
                ? SizeUtils.ConvertDpToPixel((float) itemStyleConfig.HeaderHeight)
                : 0;
            var itemSize = new ItemSize()
            {
                Width = SizeUtils.GetScreenWidthInPixels(),
                Height =
                    (int)
                    (absoluteHeaderHeight + SizeUtils.ConvertDpToPixel((float) itemStyleConfig.CollectionItemHeight) +
                     additionSpace)
            };
            return itemSize;
        }

        /// <summary>
        /// The view type is used directly as the layout resource id to inflate with bindings.
        /// </summary>
        protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            return bindingContext.BindingInflate(viewType, parent, false);
        }

        private SuggestionItemStyleConfig GetSuggestionItemStyleConfig(SuggestionViewModelType customViewType)
        {
            switch (customViewType)
            {
                case SuggestionViewModelType.EventWithHeader:
                    return suggestionsView.EventStyleConfig;
                case SuggestionViewModelType.EventGrid:
                    return suggestionsView.EventStyleConfig;
                case SuggestionViewModelType.Performer:
                    return suggestionsView.PerformerStyleConfig;
                case SuggestionViewModelType.Venue:
                    return suggestionsView.VenueStyleConfig;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Both event types map to fixed layouts. Performer and Venue build a resource name from
        /// the style, so _UI_Style "Card" looks up "mainfeed_card_nocategories".
        /// </summary>
        private int GetSuggestionItemLayoutFromCustomViewType(SuggestionViewModelType viewType)
        {
            SuggestionItemStyleConfig styleConfig;
            switch (viewType)
            {
                case SuggestionViewModelType.EventWithHeader:
                    return Resource.Layout.search_textv1_header;
                case SuggestionViewModelType.EventGrid:
                    return Resource.Layout.search_textv1;
                case SuggestionViewModelType.Performer:
                    styleConfig = suggestionsView.PerformerStyleConfig;
                    break;
                case SuggestionViewModelType.Venue:
                    styleConfig = suggestionsView.VenueStyleConfig;
                    break;
                default:
                    throw new Exception("Cell not specified");
            }
            var value = string.Format("mainfeed_{0}_nocategories", styleConfig._UI_Style);
            var id = GetResId(value.ToLower());
            return id;
        }

        /// <summary>
        /// GetIdentifier returns 0 when no layout has that name; -1 is returned only when the
        /// lookup throws.
        /// </summary>
        public int GetResId(string resName)
        {
            try
            {
                var id = suggestionsView.Resources.GetIdentifier(resName.ToLower(), "layout",
                    suggestionsView.PackageName);
                return id;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public override int GetItemViewType(int position)
        {
            var dataContext = GetItem(position) as ISuggestionViewModel;
            return (int) dataContext.Type;
        }
    }
}
