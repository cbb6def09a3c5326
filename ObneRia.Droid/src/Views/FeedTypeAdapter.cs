/*
 * Feeds a vertical RecyclerView whose rows are either single feed items or multi-item sections,
 * each built with a layout and view holder chosen by item type and style. GetItemViewType turns
 * each view model into a CustomViewType value. OnCreateViewHolder turns that value back into a
 * name and reads substrings of it to pick a style config from mainFeedViewCustomizable, then a
 * layout, a row height and a holder class. Multi-item holders have their nested RecyclerViews
 * wired to recycled view pools shared by all rows: one pool per item type, plus one for category
 * strips. This lets nested views be reused between rows of the same type.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using System;
using System.Linq;
using System.Collections.Generic;
using ObneRia.Core.Models;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    /// <summary>
    /// Implements IUICustomizable through _UI_Spacing, whose value is held by the spacing
    /// decoration rather than by the adapter.
    /// </summary>
    public class FeedTypeAdapter : MvxRecyclerAdapterExtended, IUICustomizable
    {
        /// <summary>
        /// GetItemViewType returns the integer values of these members, and OnCreateViewHolder
        /// receives them. OnCreateViewHolder also reads member names as text: Single, Multi,
        /// NoCategories, NoHeader and the type word. Renaming a member therefore changes which
        /// layout, pool and holder are used. None is returned for anything the adapter cannot
        /// classify.
        /// </summary>
        public enum CustomViewType
        {
            SingleEvent,
            SinglePromo,
            SingleBlog,
            SinglePerformer,
            SingleVenue,
            MultiEvent,
            MultiPromo,
            MultiBlog,
            MultiPerformer,
            MultiVenue,
            MultiEventNoCategories,
            MultiPromoNoCategories,
            MultiBlogNoCategories,
            MultiPerformerNoCategories,
            MultiVenueNoCategories,
            MultiEventNoHeader,
            MultiPromoNoHeader,
            MultiBlogNoHeader,
            MultiPerformerNoHeader,
            MultiVenueNoHeader,
            MultiEventNoCategoriesNoHeader,
            MultiPromoNoCategoriesNoHeader,
            MultiBlogNoCategoriesNoHeader,
            MultiPerformerNoCategoriesNoHeader,
            MultiVenueNoCategoriesNoHeader,
            None
        }
        /// <summary>
        /// Pool given to the category RecyclerView of every multi-item holder, so category buttons
        /// are recycled across sections.
        /// </summary>
        public RecycledViewPoolExtended feedTypeCategoryViewPool;

        /// <summary>
        /// Keyed by FeedItemType names. OnCreateViewHolder looks pools up using the type word left
        /// after stripping a view type name, so each item type that can appear in a Multi row needs
        /// an entry here.
        /// </summary>
        public Dictionary<string, RecycledViewPoolExtended> feedItemRecyclerViewPool;
        public RecycledViewPoolExtended eventFeedItemRecyclerViewPool;
        public RecycledViewPoolExtended blogFeedItemRecyclerViewPool;
        public RecycledViewPoolExtended promoFeedItemRecyclerViewPool;
        public RecycledViewPoolExtended performerFeedItemRecyclerViewPool;
        public RecycledViewPoolExtended venueFeedItemRecyclerViewPool;

        /// <summary>
        /// Horizontal scroll offsets per int key, kept in key order.
        /// </summary>
        public SortedDictionary<int, FeedTypeScrollState> feedTypeScrollStates;

        /// <summary>
        /// Decoration that owns the spacing value exposed through _UI_Spacing.
        /// </summary>
        private RecyclerViewVerticalSpacing _feedTypeDecoration;
        private MainFeedCustomizableView mainFeedViewCustomizable;

        /// <summary>
        /// Creates one item pool for each of the five item types up front. This way every key
        /// OnCreateViewHolder can build from a Multi view type exists before the first row is
        /// created.
        /// </summary>
        public FeedTypeAdapter(MainFeedCustomizableView mainFeedViewCustomizable, IMvxAndroidBindingContext bindingContext, RecyclerViewVerticalSpacing feedTypeDecoration, string name = "FeedTypeAdapter", bool isDebug = true) : base(bindingContext, name, isDebug)
        {
            this.mainFeedViewCustomizable = mainFeedViewCustomizable;
            _feedTypeDecoration = feedTypeDecoration;

            feedItemRecyclerViewPool = new Dictionary<string, RecycledViewPoolExtended>();

            feedItemRecyclerViewPool.Add("Event", new RecycledViewPoolExtended("eventfeeditem"));
            feedItemRecyclerViewPool.Add("Blog", new RecycledViewPoolExtended("blogfeeditem"));
            feedItemRecyclerViewPool.Add("Promo", new RecycledViewPoolExtended("promofeeditem"));
            feedItemRecyclerViewPool.Add("Performer", new RecycledViewPoolExtended("performerfeeditem"));
            feedItemRecyclerViewPool.Add("Venue", new RecycledViewPoolExtended("venuefeeditem"));

            feedTypeScrollStates = new SortedDictionary<int, FeedTypeScrollState>();
        }

        /// <summary>
        /// Reads and writes straight through to the decoration, so a new value changes row spacing
        /// without the adapter keeping its own copy.
        /// </summary>
        public long _UI_Spacing
        {
            get => _feedTypeDecoration._UI_Spacing;
            set => _feedTypeDecoration._UI_Spacing = value;
        }

        /// <summary>
        /// Single rows come from FeedItemViewModel and multi rows from FeedTypeViewModel. For multi
        /// rows, IsShowFeedTypeCategory decides whether the category strip is shown, and a
        /// non-empty Name decides whether the header is shown, giving four variants per type. For
        /// example, a Promo section with categories and a null Name yields MultiPromoNoHeader. Any
        /// other item, or an item type outside the five handled, yields None.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (GetItem(position) is FeedItemViewModel)
            {
                FeedItemViewModel item = (FeedItemViewModel)GetItem(position);

                switch (item.ItemType)
                {
                    case FeedItemType.Event:
                        return (int)CustomViewType.SingleEvent;
                    case FeedItemType.Venue:
                        return (int)CustomViewType.SingleVenue;
                    case FeedItemType.Promo:
                        return (int)CustomViewType.SinglePromo;
                    case FeedItemType.Performer:
                        return (int)CustomViewType.SinglePerformer;
                    case FeedItemType.Blog:
                        return (int)CustomViewType.SingleBlog;
                    default:
                        break;
                }
            }
            else if (GetItem(position) is FeedTypeViewModel)
            {
                FeedTypeViewModel item = (FeedTypeViewModel)GetItem(position);

                switch (item.ItemType)
                {
                    case FeedItemType.Event:
                        if (item.IsShowFeedTypeCategory)
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiEvent;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiEventNoHeader;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiEventNoCategories;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiEventNoCategoriesNoHeader;
                            }
                        }
                    case FeedItemType.Venue:
                        if (item.IsShowFeedTypeCategory)
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiVenue;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiVenueNoHeader;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiVenueNoCategories;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiVenueNoCategoriesNoHeader;
                            }
                        }
                    case FeedItemType.Promo:
                        if (item.IsShowFeedTypeCategory)
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiPromo;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiPromoNoHeader;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiPromoNoCategories;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiPromoNoCategoriesNoHeader;
                            }
                        }
                    case FeedItemType.Performer:
                        if (item.IsShowFeedTypeCategory)
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiPerformer;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiPerformerNoHeader;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiPerformerNoCategories;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiPerformerNoCategoriesNoHeader;
                            }
                        }
                    case FeedItemType.Blog:
                        if (item.IsShowFeedTypeCategory)
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiBlog;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiBlogNoHeader;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(item.Name))
                            {
                                return (int)CustomViewType.MultiBlogNoCategories;
                            }
                            else
                            {
                                return (int)CustomViewType.MultiBlogNoCategoriesNoHeader;
                            }
                        }
                    default:
                        break;
                }
            }

            return (int)CustomViewType.None;
        }

        /// <summary>
        /// Builds a name of the form mainfeed_&lt;style&gt;_singleitem from the single-item style,
        /// lowercases it and resolves it as a layout. It expects a Single view type, the only kind
        /// GetSingleItemStyleConfig maps to a style.
        /// </summary>
        private int GetSingleItemLayoutFromCustomViewType(CustomViewType viewType)
        {
            var style = GetSingleItemStyleConfig(viewType);
            string resString = string.Format("mainfeed_{0}_singleitem", style._UI_Style);

            int resId = GetResId(resString.ToLower());

            return resId;
        }

        /// <summary>
        /// Picks the layout by style name and by whether the view type hides categories; the header
        /// flag does not change the layout. For MultiEventNoCategoriesNoHeader with style
        /// ImageAndTextV4, the name is mainfeed_ImageAndTextV4_nocategories, which GetResId
        /// lowercases before lookup.
        /// </summary>
        private int GetMultiItemLayoutFromCustomViewType(CustomViewType viewType)
        {
            var style = GetMultiItemStyleConfig(viewType);

            string resString = viewType.ToString();
            string styleString = style._UI_Style;

            styleString = styleString.Replace("NoHeader", "");

            string resName = resString.Contains("NoCategories") ? "mainfeed_" + style._UI_Style + "_nocategories" : "mainfeed_" + style._UI_Style;

            int resId = GetResId(resName);

            return resId;
        }

        /// <summary>
        /// Resolves a layout resource by name in the host's package. GetIdentifier returns 0 when
        /// no layout has that name, while -1 comes only from an exception, so callers can see two
        /// different failure values.
        /// </summary>
        public int GetResId(string resName)
        {
            try
            {
                var resId = mainFeedViewCustomizable.Resources.GetIdentifier(resName.ToLower(), "layout", mainFeedViewCustomizable.PackageName);
                return resId;
            }
            catch (System.Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Maps each Single view type to its style config; any other value gives null.
        /// </summary>
        private SingleItemStyleConfig GetSingleItemStyleConfig(CustomViewType customViewType)
        {
            switch (customViewType)
            {
                case CustomViewType.SingleBlog:
                    return mainFeedViewCustomizable.SingleBlogStyleConfig;
                case CustomViewType.SingleEvent:
                    return mainFeedViewCustomizable.SingleEventStyleConfig;
                case CustomViewType.SinglePerformer:
                    return mainFeedViewCustomizable.SinglePerformerStyleConfig;
                case CustomViewType.SingleVenue:
                    return mainFeedViewCustomizable.SingleVenueStyleConfig;
                case CustomViewType.SinglePromo:
                    return mainFeedViewCustomizable.SinglePromoStyleConfig;
                default:
                    return null;
            }
        }

        /// <summary>
        /// All four variants of a type share one style config, so the category and header choices
        /// come from the view type name, not from the config.
        /// </summary>
        private MultiItemStyleConfig GetMultiItemStyleConfig(CustomViewType customViewType)
        {
            switch (customViewType)
            {
                case CustomViewType.MultiBlog:
                case CustomViewType.MultiBlogNoCategories:
                case CustomViewType.MultiBlogNoHeader:
                case CustomViewType.MultiBlogNoCategoriesNoHeader:
                    return mainFeedViewCustomizable.MultiBlogStyleConfig;
                case CustomViewType.MultiEvent:
                case CustomViewType.MultiEventNoCategories:
                case CustomViewType.MultiEventNoHeader:
                case CustomViewType.MultiEventNoCategoriesNoHeader:
                    return mainFeedViewCustomizable.MultiEventStyleConfig;
                case CustomViewType.MultiPerformer:
                case CustomViewType.MultiPerformerNoCategories:
                case CustomViewType.MultiPerformerNoHeader:
                case CustomViewType.MultiPerformerNoCategoriesNoHeader:
                    return mainFeedViewCustomizable.MultiPerformerStyleConfig;
                case CustomViewType.MultiVenue:
                case CustomViewType.MultiVenueNoCategories:
                case CustomViewType.MultiVenueNoHeader:
                case CustomViewType.MultiVenueNoCategoriesNoHeader:
                    return mainFeedViewCustomizable.MultiVenueStyleConfig;
                case CustomViewType.MultiPromo:
                case CustomViewType.MultiPromoNoCategories:
                case CustomViewType.MultiPromoNoHeader:
                case CustomViewType.MultiPromoNoCategoriesNoHeader:
                    return mainFeedViewCustomizable.MultiPromoStyleConfig;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rebuilds the choices GetItemViewType encoded by reading the view type's name. Each
        /// holder gets its own binding context on the parent's context, sharing the adapter's
        /// layout inflater holder.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            MvxAndroidBindingContext itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder, null);

            CustomViewType viewCustomType = (CustomViewType)viewType;
            string viewTypeName = viewCustomType.ToString();

            // Every single row uses the same layout; the style only supplies the item height
            // passed to the holder.
            if (viewTypeName.Contains("Single"))
            {
                var style = GetSingleItemStyleConfig(viewCustomType);
                var itemView = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.singlefeeditemview_layout, parent, false);
                var viewHolder = new FeedItemViewHolder(itemView, itemBindingContext, style.ItemHeight);

                // Stripping Single leaves the type word; for example, SingleVenue gives Venue,
                // which parses to FeedItemType.Venue.
                string str = viewTypeName.Replace("Single", "");
                FeedItemType itemType;
                if (Enum.TryParse(str, out itemType))
                {
                    viewHolder.ItemType = itemType;
                    viewHolder.IsMultiItem = false;
                }

                return viewHolder;
            }
            else
            {
                var style = GetMultiItemStyleConfig(viewCustomType);
                // The layout comes from the style and the category flag. The row is then sized
                // explicitly below rather than left to the inflated layout.
                int resId = GetMultiItemLayoutFromCustomViewType(viewCustomType);
                var itemView = Android.Views.LayoutInflater.From(parent.Context).Inflate(resId, parent, false);

                // One spacing gap is always added, plus one more when categories are shown and one
                // more when the header is shown. With spacing 8, category 40, header 30 and
                // collection height 200 (all dp), MultiEvent gets three gaps and 294 dp.
                // MultiEventNoCategoriesNoHeader gets one gap and 208 dp. Each term is converted
                // to pixels separately.
                double additionalHeight = SizeUtils.ConvertDpToPixel((float)style.ElementsSpacing);

                if (!viewTypeName.Contains("NoCategories"))
                {
                    additionalHeight += SizeUtils.ConvertDpToPixel((float)style.ElementsSpacing);
                }

                int categoryHeight = !viewTypeName.Contains("NoCategories") ? SizeUtils.ConvertDpToPixel((float)style.CategoryHeight) : 0;
                // Category and header heights are zero when their flag is in the name, so hidden
                // parts take no space in the row.
                int headerHeight = !viewTypeName.Contains("NoHeader") ? SizeUtils.ConvertDpToPixel((float)style.HeaderHeight) : 0;

                if (!viewTypeName.Contains("NoHeader"))
                {
                    additionalHeight += SizeUtils.ConvertDpToPixel((float)style.ElementsSpacing);
                }

                var layoutParams = itemView.LayoutParameters;
                layoutParams.Height = (int)(categoryHeight + headerHeight + SizeUtils.ConvertDpToPixel((float)style.CollectionItemHeight) + additionalHeight);
                // Rows span the full screen width whatever the parent's width.
                layoutParams.Width = SizeUtils.GetScreenWidthInPixels();

                itemView.LayoutParameters = layoutParams;

                // The truncated ratio is the number of whole item heights that fit in the
                // collection height. Exactly one, as with 200 over 180, gives the single-row
                // FeedTypeViewHolder. Two or more, as with 360 over 180, gives a grid or vertical
                // holder.
                if ((int)(style.CollectionItemHeight / style.ItemHeight) == 1)
                {
                    var viewHolder = new FeedTypeViewHolder(itemView, itemBindingContext, style);

                    // The flags read back from the name decide what the holder shows; items are
                    // always shown.
                    viewHolder.IsShowFeedTypeCategory = !viewTypeName.Contains("NoCategories");
                    viewHolder.IsShowHeader = !viewTypeName.Contains("NoHeader");
                    viewHolder.IsShowItems = true;

                    // Removing the prefix and both flags leaves the type word; for example,
                    // MultiBlogNoCategoriesNoHeader gives Blog. This word is both the pool key and
                    // the FeedItemType name. Replacing Single has no effect, since Multi names
                    // never contain it.
                    string str = viewTypeName.Replace("Multi", "");
                    str = str.Replace("Single", "");
                    str = str.Replace("NoCategories", "");
                    str = str.Replace("NoHeader", "");

                    // A nested list exists only when the layout contains it, so each pool is set
                    // only if its view was found. The dictionary lookup throws if the type word
                    // has no pool.
                    if (viewHolder.feedTypeCategoryRecyclerView != null)
                    {
                        viewHolder.feedTypeCategoryRecyclerView.SetRecycledViewPool(feedTypeCategoryViewPool);
                    }
                    if (viewHolder.feedItemRecyclerView != null)
                    {
                        viewHolder.feedItemRecyclerView.SetRecycledViewPool(feedItemRecyclerViewPool[str]);
                    }

                    FeedItemType itemType;
                    if (Enum.TryParse(str, out itemType))
                    {
                        viewHolder.ItemType = itemType;
                    }

                    return viewHolder;
                }
                else
                {
                    // Among multi-row styles, only those whose style name contains ImageAndTextV4
                    // get the grid holder; all others get the vertical one.
                    if (style._UI_Style.Contains("ImageAndTextV4"))
                    {
                        var viewHolder = new FeedTypeGridViewHolder(itemView, itemBindingContext, style);

                        viewHolder.IsShowFeedTypeCategory = !viewTypeName.Contains("NoCategories");
                        viewHolder.IsShowHeader = !viewTypeName.Contains("NoHeader");
                        viewHolder.IsShowItems = true;

                        // Same type-word extraction, pool wiring and item type parsing as the
                        // single-row branch.
                        string str = viewTypeName.Replace("Multi", "");
                        str = str.Replace("Single", "");
                        str = str.Replace("NoCategories", "");
                        str = str.Replace("NoHeader", "");

                        if (viewHolder.feedTypeCategoryRecyclerView != null)
                        {
                            viewHolder.feedTypeCategoryRecyclerView.SetRecycledViewPool(feedTypeCategoryViewPool);
                        }
                        if (viewHolder.feedItemRecyclerView != null)
                        {
                            viewHolder.feedItemRecyclerView.SetRecycledViewPool(feedItemRecyclerViewPool[str]);
                        }

                        FeedItemType itemType;
                        if (Enum.TryParse(str, out itemType))
                        {
                            viewHolder.ItemType = itemType;
                        }

                        return viewHolder;
                    }
                    else
                    {
                        var viewHolder = new FeedTypeVerticalViewHolder(itemView, itemBindingContext, style);

                        viewHolder.IsShowFeedTypeCategory = !viewTypeName.Contains("NoCategories");
                        viewHolder.IsShowHeader = !viewTypeName.Contains("NoHeader");
                        viewHolder.IsShowItems = true;

                        // Same type-word extraction, pool wiring and item type parsing as the
                        // single-row branch.
                        string str = viewTypeName.Replace("Multi", "");
                        str = str.Replace("Single", "");
                        str = str.Replace("NoCategories", "");
                        str = str.Replace("NoHeader", "");

                        if (viewHolder.feedTypeCategoryRecyclerView != null)
                        {
                            viewHolder.feedTypeCategoryRecyclerView.SetRecycledViewPool(feedTypeCategoryViewPool);
                        }
                        if (viewHolder.feedItemRecyclerView != null)
                        {
                            viewHolder.feedItemRecyclerView.SetRecycledViewPool(feedItemRecyclerViewPool[str]);
                        }

                        FeedItemType itemType;
                        if (Enum.TryParse(str, out itemType))
                        {
                            viewHolder.ItemType = itemType;
                        }

                        return viewHolder;
                    }
                }
            }
        }

        /// <summary>
        /// Treats viewType as a layout resource id and inflates it through the MvvmCross binding
        /// inflater without attaching it to the parent.
        /// </summary>
        protected override View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            return bindingContext.BindingInflate(viewType, parent, false);
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            base.OnViewDetachedFromWindow(holder);
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            base.OnViewAttachedToWindow(holder);
        }
    }

    /// <summary>
    /// Pair of horizontal scroll offsets, one for a section's item list and one for its category
    /// strip, stored in feedTypeScrollStates.
    /// </summary>
    public class FeedTypeScrollState
    {
        public int FeedItemRecyclerViewScrollX { get; set; }
        public int FeedItemCategoryRecyclerViewScrollX { get; set; }
    }
}
