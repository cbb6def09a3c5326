/*
 * Builds one row of a feed screen: an optional title label, an optional horizontal strip of
 * categories, and a horizontally scrolling grid of feed items, all sized from a shared
 * MultiItemStyleConfig. The constructor finds the child views, sets their sizes, spacing and
 * adapters, and defers binding until the holder gets its view model. The view model's Name,
 * categories, items and category flag then flow into the adapters and into this holder's
 * properties. The property setters show or collapse each section by changing its visibility,
 * height and margins. ItemType has to be set before the deferred binding runs, because that is
 * when it is copied into both adapters and used in customization keys.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.Models;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    /// <summary>
    /// The view model is a FeedTypeViewModel. StyleConfig supplies every dp size, which is
    /// converted to pixels before use.
    /// </summary>
    public class FeedTypeGridViewHolder : MvxRecyclerViewHolderExtended
    {
        /// <summary>
        /// The label is read without a null check in the constructor and the deferred binding, so
        /// the inflated layout must contain Resource.Id.feedTypeName.
        /// </summary>
        private readonly LabelCustomizable feedTypeName;

        /// <summary>
        /// Stays null when the layout has no Resource.Id.feedTypeCategoryRecyclerView; every use of
        /// it or its adapter is guarded for that case.
        /// </summary>
        public MvxRecyclerViewExtended feedTypeCategoryRecyclerView;

        public MvxRecyclerViewExtended feedItemRecyclerView;

        public FeedItemAdapter feedItemAdapter;

        public FeedTypeCategoryAdapter feedTypeCategoryAdapter;

        private MainFeedCustomizableView mainFeedViewCustomizable;

        private RecyclerViewHorizontalSpacing recyclerViewHorizontalSpacing;

        private FeedItemType itemType;
        public MultiItemStyleConfig StyleConfig { get; set; }
        /// <summary>
        /// Setting any item type also runs the IsShowItems setter, which sizes the item grid.
        /// StyleConfig must already be assigned by then.
        /// </summary>
        public FeedItemType ItemType
        {
            get => itemType;
            set
            {
                itemType = value;
                IsShowItems = true;
            }
        }

        private string name;

        /// <summary>
        /// Bound one-way from the view model's Name. A null or empty name hides the header through
        /// IsShowHeader, so a feed type with no name takes no vertical space.
        /// </summary>
        public string Name
        {
            get => name;

            set
            {
                name = value;
                IsShowHeader = !string.IsNullOrEmpty(name);
            }
        }

        private bool isShowFeedTypeCategory;

        /// <summary>
        /// Bound one-way from the view model. The category view is hidden, and its height and
        /// margins are also set to zero, so it leaves no gap. Showing it restores a height of
        /// CategoryHeight dp and a top margin of ElementsSpacing dp. The cast assumes the category
        /// view sits directly inside a LinearLayout; any other parent makes the cast throw.
        /// </summary>
        public bool IsShowFeedTypeCategory
        {
            get => isShowFeedTypeCategory;

            set
            {
                isShowFeedTypeCategory = value;
                if (feedTypeCategoryRecyclerView != null)
                {
                    feedTypeCategoryRecyclerView.Visibility =
                        isShowFeedTypeCategory
                            ? ViewStates.Visible
                            : ViewStates.Gone;
                    LinearLayout.LayoutParams categoryLayoutParams;
                    if (isShowFeedTypeCategory)
                    {
                        categoryLayoutParams =
                            (LinearLayout.LayoutParams)feedTypeCategoryRecyclerView.LayoutParameters;
                        categoryLayoutParams.Height = HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.CategoryHeight);
                        categoryLayoutParams.SetMargins(0,
                                                        HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing),
                                                        0,
                                                        0);
                        feedTypeCategoryRecyclerView.LayoutParameters = categoryLayoutParams;
                    }
                    else
                    {
                        categoryLayoutParams =
                            (LinearLayout.LayoutParams)feedTypeCategoryRecyclerView.LayoutParameters;
                        categoryLayoutParams.Height = 0;
                        categoryLayoutParams.SetMargins(0, 0, 0, 0);
                        feedTypeCategoryRecyclerView.LayoutParameters = categoryLayoutParams;
                    }
                }
            }
        }

        private bool isShowHeader;

        /// <summary>
        /// Shows the label with a 20 dp left margin and an ElementsSpacing dp top margin, or hides
        /// it with zero margins. It does nothing until feedTypeName exists, so a value set earlier
        /// is only stored.
        /// </summary>
        public bool IsShowHeader
        {
            get => isShowHeader;

            set
            {
                isShowHeader = value;
                if (feedTypeName != null)
                {

                    if (isShowHeader)
                    {
                        feedTypeName.Visibility = ViewStates.Visible;
                        var headerLayoutParams =
                            (LinearLayout.LayoutParams)feedTypeName.LayoutParameters;
                        headerLayoutParams.SetMargins(HelperClasses.SizeUtils.ConvertDpToPixel(20),
                                                      HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing),
                                                      0,
                                                      0);
                        feedTypeName.LayoutParameters = headerLayoutParams;
                    }
                    else
                    {
                        feedTypeName.Visibility = ViewStates.Gone;
                        var headerLayoutParams =
                            (LinearLayout.LayoutParams)feedTypeName.LayoutParameters;
                        headerLayoutParams.SetMargins(0, 0, 0, 0);
                        feedTypeName.LayoutParameters = headerLayoutParams;
                    }
                }
            }
        }

        private bool isShowItems;

        /// <summary>
        /// Only acts when set to true and the item grid exists. It then makes the grid visible,
        /// CollectionItemHeight dp tall, with an ElementsSpacing dp top margin.
        /// </summary>
        public bool IsShowItems
        {
            get => isShowItems;

            set
            {
                isShowItems = value;
                if (feedItemRecyclerView != null && isShowItems)
                {
                    if (IsShowItems)
                    {
                        feedItemRecyclerView.Visibility = ViewStates.Visible;
                        var layoutParams =
                           (LinearLayout.LayoutParams)feedItemRecyclerView.LayoutParameters;
                        layoutParams.Height = HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.CollectionItemHeight);
                        layoutParams.SetMargins(0,
                                                HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing),
                                                0,
                                                0);
                        feedItemRecyclerView.LayoutParameters = layoutParams;
                    }
                    else
                    {
                        feedItemRecyclerView.Visibility = ViewStates.Gone;
                        var layoutParams =
                           (LinearLayout.LayoutParams)feedItemRecyclerView.LayoutParameters;
                        layoutParams.SetMargins(0, 0, 0, 0);
                        feedItemRecyclerView.LayoutParameters = layoutParams;
                    }
                }
            }
        }

        private long _UI_spacing = 20;

        public long _UI_Spacing
        {
            get => _UI_spacing;

            set => _UI_spacing = value;
        }

        /// <summary>
        /// styleConfig must be non-null, because it is read right away for sizes and span count.
        /// </summary>
        public FeedTypeGridViewHolder(
            View itemView,
            IMvxAndroidBindingContext context,
            MultiItemStyleConfig styleConfig) : base(itemView, context)
        {
            StyleConfig = styleConfig;
            feedTypeName = itemView.FindViewById<LabelCustomizable>(Resource.Id.feedTypeName);
            feedTypeCategoryRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feedTypeCategoryRecyclerView);
            if (feedTypeCategoryRecyclerView != null)
            {
                var layout = feedTypeCategoryRecyclerView.LayoutParameters;
                layout.Height = HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.CategoryHeight);
                feedTypeCategoryRecyclerView.LayoutParameters = layout;
                // The category strip scrolls sideways, with CategorySpacing dp of decoration
                // between items. Nested scrolling is off so the outer feed list handles vertical
                // scrolling.
                feedTypeCategoryRecyclerView.Layoutmanager.Orientation = (int)Android.Widget.Orientation.Horizontal;
                feedTypeCategoryRecyclerView.Layoutmanager.RecycleChildrenOnDetach = true;
                feedTypeCategoryRecyclerView.isDebug = false;
                feedTypeCategoryRecyclerView.name = "FeedTypeCategoryRecyclerView";
                feedTypeCategoryRecyclerView.HasFixedSize = true;
                feedTypeCategoryRecyclerView.NestedScrollingEnabled = false;
                var spacing = new RecyclerViewHorizontalSpacing(
                    (float)HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.CategorySpacing), true);
                feedTypeCategoryRecyclerView.AddItemDecoration(spacing);
                feedTypeCategoryRecyclerView.DrawingCacheEnabled = true;
                feedTypeCategoryRecyclerView.DrawingCacheQuality = DrawingCacheQuality.Auto;
                feedTypeCategoryAdapter = new FeedTypeCategoryAdapter(BindingContext, StyleConfig, "FeedTypeCategoryAdapter", false);
                feedTypeCategoryRecyclerView.Adapter = feedTypeCategoryAdapter;
            }
            feedItemRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feedItemRecyclerView);
            feedItemRecyclerView.Layoutmanager.Orientation = (int)Android.Widget.Orientation.Vertical;
            feedItemRecyclerView.Layoutmanager.RecycleChildrenOnDetach = true;
            feedItemRecyclerView.isDebug = false;
            feedItemRecyclerView.name = "FeedItemRecyclerView";
            feedItemRecyclerView.HasFixedSize = true;
            feedItemRecyclerView.NestedScrollingEnabled = false;
            feedItemRecyclerView.SetItemViewCacheSize(20);
            feedItemRecyclerView.DrawingCacheEnabled = true;
            feedItemRecyclerView.DrawingCacheQuality = DrawingCacheQuality.Auto;
            // Left and right insets are padding inside the grid, so items scroll under the inset
            // while the first and last items rest inside it.
            feedItemRecyclerView.SetPadding(HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.CollectionLeftInset),
                                            0,
                                            HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.CollectionRightInset),
                                            0);
            // The grid is horizontal, so the span count is the number of rows that fit in the row
            // height. For example, CollectionItemHeight 300 and ItemHeight 100 give 3 rows, and
            // 250 / 100 is truncated by the cast to 2.
            int spanCount = (int)(StyleConfig.CollectionItemHeight / StyleConfig.ItemHeight);
            // This layout manager replaces the one configured a few lines above, so the vertical
            // orientation set there does not apply to the grid.
            var feedItemLayoutManager = new GridLayoutManagerExtended(mainFeedViewCustomizable, spanCount, (int)Android.Widget.Orientation.Horizontal, false);
            feedItemRecyclerView.SetLayoutManager(feedItemLayoutManager);
            feedItemAdapter = new FeedItemAdapter(BindingContext, StyleConfig, "FeedItemAdapter", false);
            feedItemRecyclerView.Adapter = feedItemAdapter;
            var layoutParams = feedTypeName.LayoutParameters;
            layoutParams.Height = HelperClasses.SizeUtils.ConvertDpToPixel(StyleConfig.HeaderHeight);
            feedTypeName.LayoutParameters = layoutParams;
            // Runs when a view model arrives, not in the constructor, so ItemType and the bindings
            // use values set after construction.
            this.DelayBind(() =>
            {
                if (feedTypeCategoryAdapter != null)
                {
                    feedTypeCategoryAdapter.ItemType = ItemType;
                }
                feedItemAdapter.ItemType = ItemType;
                var set = this.CreateBindingSet<FeedTypeGridViewHolder, FeedTypeViewModel>();

                if (feedTypeCategoryAdapter != null)
                {
                    set.Bind(feedTypeCategoryAdapter)
                        .For(v => v.ItemsSource)
                        .To(viewModel => viewModel.FeedTypeCategories)
                        .OneWay();
                }

                if (feedTypeName != null)
                {
                    set.Bind(feedTypeName).To(viewModel => viewModel.Name);
                    // Binding the holder's own Name as well as the label's text runs the Name
                    // setter, which keeps the header's visibility in step with whether the name is
                    // empty.
                    set.Bind(this).For(v => v.Name).To(viewModel => viewModel.Name).OneWay();
                }

                set.Bind(feedItemAdapter)
                    .For(v => v.ItemsSource)
                    .To(viewModel => viewModel.FeedItems)
                    .OneWay();
                set.Bind(this).For(v => v.IsShowFeedTypeCategory).To(viewModel => viewModel.IsShowFeedTypeCategory).OneWay();
                // Apply pushes the current view model values right away, so IsShowHeader already
                // reflects the bound Name when it is checked below.
                set.Apply();

                var customizableUIObjects = new List<CustomizableUIObject>();
                // Registers the holder under the key "<ItemType>_FeedType" and, when the header
                // shows, the label under the lowercased "<itemtype>_feedtype_name". Views with the
                // same item type therefore share customization keys.
                customizableUIObjects.Add(new CustomizableUIObject(this, $"{ItemType.ToString()}_FeedType"));
                if (feedTypeName != null && IsShowHeader)
                {
                    customizableUIObjects.Add(new CustomizableUIObject(feedTypeName, $"{ItemType.ToString().ToLower()}_feedtype_name"));
                    feedTypeName.Visibility = ViewStates.Visible;
                }
                else
                {
                    feedTypeName.Visibility = ViewStates.Gone;
                }
                this.AddCustomizableUIObjects(customizableUIObjects);
            });
        }
    }
}
