/*
 * View holder for one feed-type row in an MvvmCross recycler list. The row holds a header label,
 * an optional horizontal strip of categories and a horizontal strip of feed items, and each strip
 * has its own adapter. The constructor finds the child views, configures both nested recycler
 * views and attaches their adapters. It then defers data binding until a view model is present:
 * both adapters' ItemsSource and the header text are bound to the view model. Property setters
 * such as Name, ItemType and the IsShow flags change visibility and layout parameters as a side
 * effect, and _UI_BottomBorder_Width appends a border view while growing the container's height.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.Models;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class FeedTypeViewHolder : MvxRecyclerViewHolderExtended
    {
        readonly LabelCustomizable feedTypeName;
        public MvxRecyclerViewExtended feedTypeCategoryRecyclerView;
        public MvxRecyclerViewExtended feedItemRecyclerView;
        public FeedItemAdapter feedItemAdapter;
        public FeedTypeCategoryAdapter feedTypeCategoryAdapter;
        LinearLayout EventFeedType;

        public FeedTypeViewHolder(View itemView, IMvxAndroidBindingContext context,MultiItemStyleConfig styleConfig) : base(itemView, context)
        {

            // Setting the colour here only stores it, because BottomView is still null and the
            // setter recolours only an existing border.
            _UI_Spacing = 20;
            _UI_BottomBorder_Color = "#ededed";
            // StyleConfig must be assigned before the recycler setup below, which reads its sizes
            // and spacings.
            this.StyleConfig = styleConfig;
            EventFeedType = itemView.FindViewById<LinearLayout>(Resource.Id.EventFeedType);
            feedTypeName = itemView.FindViewById<LabelCustomizable>(Resource.Id.feedTypeName);
            feedTypeCategoryRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feedTypeCategoryRecyclerView);
            // The category strip is optional in the layout; when it is missing,
            // feedTypeCategoryAdapter stays null and the binding block skips category binding.
            if (feedTypeCategoryRecyclerView != null)
            {
                var layoutParams = feedTypeCategoryRecyclerView.LayoutParameters;
                // CategoryHeight is given in dp and converted to pixels before being stored in the
                // layout parameters.
                layoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.CategoryHeight);
                feedTypeCategoryRecyclerView.LayoutParameters = layoutParams;
                feedTypeCategoryRecyclerView.Layoutmanager.Orientation = LinearLayoutManager.Horizontal;
                feedTypeCategoryRecyclerView.Layoutmanager.RecycleChildrenOnDetach = true;
                feedTypeCategoryRecyclerView.isDebug = false;
                feedTypeCategoryRecyclerView.name = "FeedTypeCategoryRecyclerView";
                feedTypeCategoryRecyclerView.HasFixedSize = true;
                feedTypeCategoryRecyclerView.NestedScrollingEnabled = false;
                RecyclerViewHorizontalSpacing itemDecoration = new RecyclerViewHorizontalSpacing((float)SizeUtils.ConvertDpToPixel(StyleConfig.CategorySpacing), true);
                feedTypeCategoryRecyclerView.AddItemDecoration(itemDecoration);
                feedTypeCategoryRecyclerView.DrawingCacheEnabled = true;
                feedTypeCategoryRecyclerView.DrawingCacheQuality = DrawingCacheQuality.Auto;
                feedTypeCategoryAdapter = new FeedTypeCategoryAdapter(BindingContext,StyleConfig,"FeedTypeCategoryAdapter", false);
                feedTypeCategoryRecyclerView.Adapter = feedTypeCategoryAdapter;
            }

            // The constructor dereferences this view without a null check, so the inflated layout
            // must contain feedItemRecyclerView.
            feedItemRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feedItemRecyclerView);
            feedItemRecyclerView.Layoutmanager.ItemPrefetchEnabled = true;
            feedItemRecyclerView.Layoutmanager.Orientation = LinearLayoutManager.Horizontal;
            feedItemRecyclerView.Layoutmanager.RecycleChildrenOnDetach = true;
            feedItemRecyclerView.isDebug = false;
            feedItemRecyclerView.name = "FeedItemRecyclerView";
            feedItemRecyclerView.HasFixedSize = true;
            feedItemRecyclerView.NestedScrollingEnabled = false;
            // Keeps up to 20 off-screen item views attached to this recycler before they go back
            // to the shared pool.
            feedItemRecyclerView.SetItemViewCacheSize(20);
            feedItemRecyclerView.DrawingCacheEnabled = true;
            feedItemRecyclerView.DrawingCacheQuality = DrawingCacheQuality.Auto;
            // Left and right insets from StyleConfig become horizontal padding in pixels, with no
            // vertical padding.
            feedItemRecyclerView.SetPadding ( SizeUtils.ConvertDpToPixel(StyleConfig.CollectionLeftInset), 0, SizeUtils.ConvertDpToPixel(StyleConfig.CollectionRightInset), 0);
            RecyclerViewHorizontalSpacing itemDecoration2 = new RecyclerViewHorizontalSpacing(Resource.Dimension.puree_feed_item_space, false);
            feedItemRecyclerView.AddItemDecoration(itemDecoration2);
            feedItemAdapter = new FeedItemAdapter(BindingContext,StyleConfig,"FeedItemAdapter", false);
            feedItemRecyclerView.Adapter = feedItemAdapter;
            // The block runs once the binding context receives its data, so ItemType and
            // IsShowHeader are read at that moment, not during construction.
            this.DelayBind(() =>
            {
                // Customization keys are derived from ItemType's text; for example, a value whose
                // ToString() is "Abc" gives "Abc_FeedType" here and "abc_feedtype_name" for the
                // header.
                List<CustomizableUIObject> customizableUIObjects = new List<CustomizableUIObject> { new CustomizableUIObject(this, ItemType.ToString() + "_FeedType") };
                
				// IsShowHeader reflects the Name set before this block runs, since the Name
				// binding below takes effect only at set.Apply().
				if (feedTypeName!=null && IsShowHeader)
                {
                    customizableUIObjects.Add(new CustomizableUIObject(feedTypeName,ItemType.ToString().ToLower() + "_feedtype_name"));
                }
                this.AddCustomizableUIObjects(customizableUIObjects);
				var set = this.CreateBindingSet<FeedTypeViewHolder,FeedTypeViewModel>();
                // Category items are bound only when the strip exists and IsShowFeedTypeCategory
                // is already true at this point.
                if (feedTypeCategoryAdapter != null && IsShowFeedTypeCategory)
                {
                    set.Bind(feedTypeCategoryAdapter).For(v => v.ItemsSource).To(vm => vm.FeedTypeCategories).OneWay();
                    feedTypeCategoryAdapter.ItemType = ItemType;
				}

				// The adapter's ItemType is set before set.Apply() pushes FeedItems into
				// ItemsSource.
				feedItemAdapter.ItemType = ItemType;
				set.Bind(feedItemAdapter).For(v => v.ItemsSource).To(vm => vm.FeedItems).OneWay();
                if (feedTypeName != null)
                {
                    set.Bind(feedTypeName).To(viewModel => viewModel.Name);
                    // Binding the holder's own Name routes every view-model name change through
                    // the Name setter, which shows or hides the header.
                    set.Bind(this).For(v => v.Name).To(viewModel => viewModel.Name).OneWay();
                }
                set.Apply();
            });
        }

        public MultiItemStyleConfig StyleConfig { get; set; }

        FeedItemType itemType;
        public FeedItemType ItemType
        {
            get
            {
                return itemType;
            }
            set
            {
                // Any assignment of ItemType also sets IsShowItems to true, which makes the item
                // strip visible and sizes it from StyleConfig.ItemHeight.
                itemType = value;
                IsShowItems = true;
            }
        }
        string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                // A null or empty name hides the header; any other value shows it.
                IsShowHeader = !string.IsNullOrEmpty(name);
            }
        }

        bool isShowFeedTypeCategory;
        public bool IsShowFeedTypeCategory
        {
            get
            {
                return isShowFeedTypeCategory;
            }
            set
            {
                // These casts to LinearLayout.LayoutParams require the strip's parent to be a
                // LinearLayout, otherwise they throw InvalidCastException.
                isShowFeedTypeCategory = value;
                if (feedTypeCategoryRecyclerView != null)
                {
                    feedTypeCategoryRecyclerView.Visibility = isShowFeedTypeCategory ? ViewStates.Visible : ViewStates.Gone;
                    if (isShowFeedTypeCategory)
                    {
                        LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)feedTypeCategoryRecyclerView.LayoutParameters;
                        layoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.CategoryHeight);
                        layoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing), 0, 0);
                        feedTypeCategoryRecyclerView.LayoutParameters = layoutParams;
                    }
                    else
                    {
                        // Hiding sets the strip to Gone and also zeroes its height and margins, so
                        // it takes no space in the row.
                        LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)feedTypeCategoryRecyclerView.LayoutParameters;
                        layoutParams.Height = 0;
                        layoutParams.SetMargins(0, 0, 0, 0);
                        feedTypeCategoryRecyclerView.LayoutParameters = layoutParams;
                    }
                }
            }
        }
        bool isShowHeader;
        public bool IsShowHeader
        {
            get
            {
                return isShowHeader;
            }

            set
            {
                isShowHeader = value;
                if (this.feedTypeName != null)
                {
                    if (isShowHeader)
                    {
                        feedTypeName.Visibility = ViewStates.Visible;
                        LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)this.feedTypeName.LayoutParameters;
                        // The header gets a fixed 20 dp left margin and a top margin of
                        // ElementsSpacing.
                        layoutParams.SetMargins(SizeUtils.ConvertDpToPixel(20), SizeUtils.ConvertDpToPixel(this.StyleConfig.ElementsSpacing), 0, 0);
                        feedTypeName.LayoutParameters = layoutParams;
                    }
                    else
                    {
                        feedTypeName.Visibility = ViewStates.Gone;
                        LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)this.feedTypeName.LayoutParameters;
                        layoutParams.SetMargins(0, 0, 0, 0);
                        feedTypeName.LayoutParameters = layoutParams;
                    }
                }
            }
        }
        bool isShowItems;
        public bool IsShowItems
        {
            get
            {
                return isShowItems;
            }
            set
            {
                isShowItems = value;
                // Setting false does nothing here; only true changes visibility and layout.
                if (feedItemRecyclerView != null && isShowItems)
                {
                    feedItemRecyclerView.Visibility = ViewStates.Visible;

                    LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)feedItemRecyclerView.LayoutParameters;
                    layoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.ItemHeight);
                    layoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing), 0, 0);
                    feedItemRecyclerView.LayoutParameters = layoutParams;
                }
            }
        }

        private long _UI_spacing;
        /// <summary>
        /// The value is only stored; nothing in this class reads it.
        /// </summary>
        public long _UI_Spacing
        {
            get
            {
                return _UI_spacing;
            }
            set
            {
                _UI_spacing = value;
            }
        }

        /// <summary>
        /// BottomView is the border view appended to EventFeedType, and mainHeight holds the
        /// container height from before the first border was added.
        /// </summary>
        private View BottomView;
        int mainHeight;
        private long _UI_bottomBorder_Width;
        public long _UI_BottomBorder_Width
        {
            get
            {
                return _UI_bottomBorder_Width;
            }
            set
            {
                // Zero or negative widths are ignored and leave any existing border unchanged.
                if (value > 0)
                {
                    _UI_bottomBorder_Width = value;
                    // On a repeat call, the old border is removed and the original height
                    // restored, so the added height does not accumulate.
                    if (BottomView != null)
                    {
                        EventFeedType.RemoveView(BottomView);
						var layoutParams = EventFeedType.LayoutParameters;
                        layoutParams.Height =mainHeight;
						EventFeedType.LayoutParameters = layoutParams;
                    }
                    else
                    {
                        // On the first call, the current height is remembered as the base for
                        // later calls.
                        mainHeight = EventFeedType.LayoutParameters.Height;
                    }
                    var _Layoutparams = EventFeedType.LayoutParameters;
                    // Height grows by the border width plus twice ElementsSpacing; for example, a
                    // base of 300 px with width 1 and spacing 10 becomes 300 + 1 + 20 = 321 if one
                    // dp equals one pixel.
                    _Layoutparams.Height = _Layoutparams.Height + SizeUtils.ConvertDpToPixel(value) + SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing * 2);
                    EventFeedType.LayoutParameters = _Layoutparams;

                    BottomView = new View(EventFeedType.Context);
                    // Width -1 is MATCH_PARENT, so the border spans the container; its height is
                    // the converted border width.
                    var bottomVIewLayoutParams = new LinearLayout.LayoutParams(-1, SizeUtils.ConvertDpToPixel(value));
                    bottomVIewLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing), 0, 0);
					BottomView.LayoutParameters = bottomVIewLayoutParams;
                    // A new border starts black; a stored colour is applied only when
                    // _UI_BottomBorder_Color is set after the border exists.
                    BottomView.SetBackgroundColor("#000000".ToColor());
                    BottomView.Id = 1;
                    EventFeedType.AddView(BottomView);

                }
            }
        }

        private string _UI_bottomBorder_Color;
        public string _UI_BottomBorder_Color
        {
            get
            {
                return _UI_bottomBorder_Color;
            }
            set
            {
                _UI_bottomBorder_Color = value;
                // Without a border the colour is only stored.
                if (BottomView != null)
                {
                    BottomView.SetBackgroundColor(_UI_bottomBorder_Color.ToColor());
                }
            }
        }
    }
}
