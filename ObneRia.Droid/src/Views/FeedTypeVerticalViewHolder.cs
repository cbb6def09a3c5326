/*
 * Builds the view for one feed section: an optional header label, an optional horizontal strip of
 * categories and a vertical list of items, each sized from a MultiItemStyleConfig whose dp values
 * are turned into pixels. The constructor finds the child views, sets up their layout managers and
 * adapters, and defers the rest to DelayBind. Once the binding context arrives, the delayed block
 * binds both adapters' ItemsSource to the FeedTypeViewModel and pushes its Name and
 * IsShowFeedTypeCategory into the visibility properties. Those property setters change visibility,
 * height and margins, so StyleConfig has to be set before any of them runs with a view present.
 */
using System;
using System.Collections.Generic;

using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.BindingContext;

using ObneRia.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.Models;
using ObneRia.Droid.HelperClasses;
using MvvmCross.Binding.Droid.BindingContext;

namespace ObneRia.Droid.Views
{
    public class FeedTypeVerticalViewHolder : MvxRecyclerViewHolderExtended
    {
        private readonly LabelCustomizable feedTypeName;
        /// <summary>
        /// Null when the inflated layout has no category strip; every later use checks for that.
        /// </summary>
        public MvxRecyclerViewExtended feedTypeCategoryRecyclerView;
        public MvxRecyclerViewExtended feedItemRecyclerView;
        public FeedItemAdapter feedItemAdapter;
        public FeedTypeCategoryAdapter feedTypeCategoryAdapter;

        public MultiItemStyleConfig StyleConfig { get; set; }

        private MainFeedCustomizableView mainFeedViewCustomizable;
        private RecyclerViewHorizontalSpacing recyclerViewHorizontalSpacing;

        private FeedItemType itemType;
        /// <summary>
        /// Setting any value also sets IsShowItems to true, so the item list is shown and sized
        /// whenever a type is assigned.
        /// </summary>
        public FeedItemType ItemType
        {
            get => itemType;
            set
            {
                itemType = value;
                this.IsShowItems = true;

            }
        }

        private string name;
        /// <summary>
        /// An empty or null name hides the header. For example, "" makes IsShowHeader false, and
        /// the label becomes Gone with zero margins.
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
        /// Hiding the strip sets its height to 0 and clears its margins, so it takes no space.
        /// Showing it sets the height to CategoryHeight dp and adds ElementsSpacing dp above it.
        /// </summary>
        public bool IsShowFeedTypeCategory
        {
            get => isShowFeedTypeCategory;
            set
            {
                isShowFeedTypeCategory = value;
                if (feedTypeCategoryRecyclerView != null)
                {
                    feedTypeCategoryRecyclerView.Visibility = isShowFeedTypeCategory ? ViewStates.Visible : ViewStates.Gone;
                    if (isShowFeedTypeCategory)
                    {
                        // The cast assumes the strip's parent is a LinearLayout. Any other parent
                        // throws InvalidCastException here.
                        var layoutParameters = (LinearLayout.LayoutParams)feedTypeCategoryRecyclerView.LayoutParameters;
                        layoutParameters.Height = SizeUtils.ConvertDpToPixel(StyleConfig.CategoryHeight);
                        layoutParameters.SetMargins(0, SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing), 0, 0);
                        // The layout params are assigned back so that the changed height and
                        // margins take effect.
                        feedTypeCategoryRecyclerView.LayoutParameters = layoutParameters;
                    }
                    else
                    {

                        var layoutParameters = (LinearLayout.LayoutParams)feedTypeCategoryRecyclerView.LayoutParameters;
                        layoutParameters.Height = 0;
                        layoutParameters.SetMargins(0, 0, 0, 0);
                        feedTypeCategoryRecyclerView.LayoutParameters = layoutParameters;
                    }
                }
            }
        }

        private bool isShowHeader;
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
                        var feedTypeNameLayoutParameter = (LinearLayout.LayoutParams)feedTypeName.LayoutParameters;
                        // The left margin is a fixed 20 dp and does not come from StyleConfig. The
                        // top margin is ElementsSpacing dp.
                        feedTypeNameLayoutParameter.SetMargins(SizeUtils.ConvertDpToPixel(20), SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing), 0, 0);
                        feedTypeName.LayoutParameters = feedTypeNameLayoutParameter;
                    }
                    else
                    {
                        feedTypeName.Visibility = ViewStates.Gone;
                        var feedTypeNameLayoutParameter = (LinearLayout.LayoutParams)feedTypeName.LayoutParameters;
                        feedTypeNameLayoutParameter.SetMargins(0, 0, 0, 0);
                        feedTypeName.LayoutParameters = feedTypeNameLayoutParameter;
                    }
                }
            }
        }

        private bool isShowItems;


        /// <summary>
        /// Only true has an effect: it shows the list at CollectionItemHeight dp with
        /// ElementsSpacing dp above it. Assigning false just stores the flag.
        /// </summary>
        public bool IsShowItems
        {
            get => isShowItems;
            set
            {
                isShowItems = value;
                if (!(feedItemRecyclerView is null) && isShowItems)
                {
                    if (IsShowItems)
                    {
                        feedItemRecyclerView.Visibility = ViewStates.Visible;
                        var layoutParameters = (LinearLayout.LayoutParams)feedItemRecyclerView.LayoutParameters;
                        layoutParameters.Height = SizeUtils.ConvertDpToPixel(StyleConfig.CollectionItemHeight);
                        layoutParameters.SetMargins(0, SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing), 0, 0);
                        feedItemRecyclerView.LayoutParameters = layoutParameters;
                    }
                    else
                    {
                        feedItemRecyclerView.Visibility = ViewStates.Gone;
                        var layoutParameters = (LinearLayout.LayoutParams)feedItemRecyclerView.LayoutParameters;
                        layoutParameters.SetMargins(0, 0, 0, 0);
                        feedItemRecyclerView.LayoutParameters = layoutParameters;
                    }
                }
            }
        }

        private long _UI_spacing = 20;
        public long _UI_Spacing
        {
            get => _UI_spacing;
            set
            {
                _UI_spacing = value;
            }
        }

        public FeedTypeVerticalViewHolder(View itemView, IMvxAndroidBindingContext context, MultiItemStyleConfig styleConfig)
            : base(itemView, context)
        {
            // Assigned first, because the sizing code below and the property setters read
            // StyleConfig.
            this.StyleConfig = styleConfig;
            feedTypeName = itemView.FindViewById<LabelCustomizable>(Resource.Id.feedtype_name);
            feedTypeCategoryRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feedtype_category_recycler_view);



            // The layout may leave out the category strip. Its adapter then stays null, and the
            // binding block skips it.
            if (!(feedTypeCategoryRecyclerView is null))
            {
                var feedTypeCategoryRecyclerViewLayoutParams = feedTypeCategoryRecyclerView.LayoutParameters;
                feedTypeCategoryRecyclerViewLayoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.CategoryHeight);
                feedTypeCategoryRecyclerView.LayoutParameters = feedTypeCategoryRecyclerViewLayoutParams;


                var feedTypeCategoryLayoutManager = feedTypeCategoryRecyclerView.Layoutmanager;
                // The categories scroll sideways. With nested scrolling turned off, the strip does
                // not pass scroll events up to an enclosing scrolling parent.
                feedTypeCategoryLayoutManager.Orientation = LinearLayoutManager.Horizontal;
                feedTypeCategoryLayoutManager.RecycleChildrenOnDetach = true;
                feedTypeCategoryRecyclerView.isDebug = false;
                feedTypeCategoryRecyclerView.name = "FeedTypeCategoryRecyclerView";
                feedTypeCategoryRecyclerView.HasFixedSize = true;
                feedTypeCategoryRecyclerView.NestedScrollingEnabled = false;

                // Adds CategorySpacing dp of horizontal space between category cells.
                RecyclerViewHorizontalSpacing recyclerViewHorizontalSpacing = new RecyclerViewHorizontalSpacing((float)SizeUtils.ConvertDpToPixel(StyleConfig.CategorySpacing), true);
                feedTypeCategoryRecyclerView.AddItemDecoration(recyclerViewHorizontalSpacing);

                feedTypeCategoryRecyclerView.DrawingCacheEnabled = true;
                feedTypeCategoryRecyclerView.DrawingCacheQuality = DrawingCacheQuality.Auto;

                // The adapter shares this holder's binding context, so its bindings follow the
                // holder's data context.
                feedTypeCategoryAdapter = new FeedTypeCategoryAdapter((IMvxAndroidBindingContext)this.BindingContext, StyleConfig, "FeedTypeCategoryAdapter", false);
                feedTypeCategoryRecyclerView.Adapter = feedTypeCategoryAdapter;


            }

            // The item list is required. No null check is made, so a layout without this id throws
            // on the next line.
            feedItemRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feed_item_recyclerview);
            var feedItemLayoutManager = feedItemRecyclerView.Layoutmanager;
            feedItemLayoutManager.Orientation = LinearLayoutManager.Vertical;
            feedItemLayoutManager.RecycleChildrenOnDetach = true;
            feedItemRecyclerView.isDebug = false;
            feedItemRecyclerView.name = "FeedItemRecyclerView";
            feedItemRecyclerView.HasFixedSize = true;
            feedItemRecyclerView.NestedScrollingEnabled = false;
            // Keeps up to 20 off-screen item views ready for reuse, which avoids rebinding them.
            feedItemRecyclerView.SetItemViewCacheSize(20);
            feedItemRecyclerView.DrawingCacheEnabled = true;
            feedItemRecyclerView.DrawingCacheQuality = DrawingCacheQuality.Auto;
            // The left and right insets become padding, so items are drawn inside those margins.
            feedItemRecyclerView.SetPadding(SizeUtils.ConvertDpToPixel(StyleConfig.CollectionLeftInset), 0, SizeUtils.ConvertDpToPixel(StyleConfig.CollectionRightInset), 0);
            feedItemAdapter = new FeedItemAdapter((IMvxAndroidBindingContext)this.BindingContext, StyleConfig, "FeedItemAdapter", false);
            feedItemRecyclerView.Adapter = feedItemAdapter;

            // The header height is set even when the header will later be hidden. Hiding it is
            // done through Visibility and margins.
            var feedTypeNameLayoutParams = feedTypeName.LayoutParameters;
            feedTypeNameLayoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.HeaderHeight);
            feedTypeName.LayoutParameters = feedTypeNameLayoutParams;
            // DelayBind runs this block when a data context is available. ItemType is read here,
            // so it has to be assigned before then.
            this.DelayBind(() =>
            {
                if (!(feedTypeCategoryAdapter is null))
                {
                    // ItemType is copied to the adapters before set.Apply, so the adapters already
                    // know it when the ItemsSource bindings deliver their first items.
                    feedTypeCategoryAdapter.ItemType = this.ItemType;
                }
                feedItemAdapter.ItemType = this.ItemType;

                // ViewModel to View Bindings
                var set = this.CreateBindingSet<FeedTypeVerticalViewHolder, FeedTypeViewModel>();
                if (!(feedTypeCategoryAdapter is null))
                {
                    set.Bind(feedTypeCategoryAdapter).For(v => v.ItemsSource).To(vm => vm.FeedTypeCategories).OneWay();
                }
                if (!(feedTypeName is null))
                {
                    // The first binding sets the label text. The second feeds the same Name into
                    // this holder's Name setter, which decides whether the header is shown.
                    set.Bind(feedTypeName).To(viewModel => viewModel.Name);
                    set.Bind(this).For(v => v.Name).To(viewModel => viewModel.Name).OneWay();
                }

                set.Bind(feedItemAdapter).For(v => v.ItemsSource).To(vm => vm.FeedItems).OneWay();
                // This is one-way, so the view model's flag drives the strip's visibility and size
                // through the property setter.
                set.Bind(this).For(v => v.IsShowFeedTypeCategory).To(vm => vm.IsShowFeedTypeCategory).OneWay();
                set.Apply();

                List<CustomizableUIObject> views = new List<CustomizableUIObject>();

                // The customization key uses the enum name as it is. For a value named Abc, the
                // key is "Abc_FeedType".
                views.Add(new CustomizableUIObject(this, $"{ItemType.ToString()}_FeedType"));

                // After Apply, IsShowHeader reflects the bound Name. A header with text is
                // registered as "abc_feedtype_name" (lowercased) for the same value, and a header
                // without text is hidden.
                if (!(feedTypeName is null) && IsShowHeader)
                {
                    views.Add(new CustomizableUIObject(feedTypeName, $"{ItemType.ToString().ToLower()}_feedtype_name"));
                    feedTypeName.Visibility = ViewStates.Visible;

                }
                else
                {
                    feedTypeName.Visibility = ViewStates.Gone;
                }
                this.AddCustomizableUIObjects(views);

            });

        }
    }
}
