/*
 * Shows search results for a view model as an Android activity, with a collapsing image header, a
 * title and location buttons in the toolbar, and a list of result rows. OnCreate finds the views,
 * wires a recycler adapter and a scroll listener that both hold a reference back to the activity,
 * and sets defaults through the _UI_ properties. It then registers the views under customization
 * keys and binds them to the view model. The property setters on the activity show or hide views
 * and resize the header as values arrive. The adapter reads the activity's StyleConfig each time
 * it builds a row holder, and the scroll listener moves the location button by reading the
 * activity's public field.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Newtonsoft.Json;
using ObneRia.Core.Models;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    /// <summary>
    /// Opens with a slide-in-left animation, leaves with slide-out-left, and is locked to portrait
    /// orientation.
    /// </summary>
    [MvxActivityPresentationAttributeExtended(
    EnterAnimation = Resource.Animation.slide_in_left,
    ExitAnimation = Resource.Animation.slide_out_left)]
    [Activity(Label = "SearchView", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SearchView : MvxAppCompatActivityExtended<SearchViewModel>, IUICustomizable
    {
        private CollapsingToolbarLayout collapsingToolbarLayout;
        private LabelCustomizable noResultsIndicator;
        /// <summary>
        /// Public because SearchEventScrollListener reaches through the activity to animate the
        /// location button inside locationButtonView.
        /// </summary>
        public LocationButtonNavbarView locationButtonNavbarView;
        public LocationButtonView locationButtonView;
        private MvxRecyclerViewExtended searchEventResult;
        private MvxImageViewCustomizable SearchImage;
        private LabelCustomizable CustomNavTitle, PerformerLabel;

        /// <summary>
        /// Order matters here: every view lookup must come before the _UI_ property assignments,
        /// because those setters change the visibility and padding of these fields right away.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SearchView);

            noResultsIndicator = FindViewById<LabelCustomizable>(Resource.Id.NoSearchResultsTextView);
            locationButtonView = FindViewById<LocationButtonView>(Resource.Id.incLocationButtonView);
            locationButtonNavbarView = FindViewById<LocationButtonNavbarView>(Resource.Id.incLocationButtonNavbarView);
            CustomNavTitle = FindViewById<LabelCustomizable>(Resource.Id.SearchViewTitle);
            PerformerLabel = FindViewById<LabelCustomizable>(Resource.Id.SearchViewPerformerLabel);
            collapsingToolbarLayout = FindViewById<CollapsingToolbarLayout>(Resource.Id.toolbar_layout);
            SearchImage = FindViewById<MvxImageViewCustomizable>(Resource.Id.SearchImage);
            var backBtn = FindViewById<ImageButton>(Resource.Id.cancel_toolbar_button);
            searchEventResult = FindViewById<MvxRecyclerViewExtended>(Resource.Id.searchEventResultRecyclerView);
            searchEventResult.name = "SearchEventResultRecyclerView";
            searchEventResult.isDebug = false;
            searchEventResult.HasFixedSize = true;
            // The listener gets the activity so it can reach locationButtonView when a scroll
            // settles.
            searchEventResult.AddOnScrollListener(new SearchEventScrollListener(this));
            // Passing this lets the adapter read StyleConfig whenever it creates a row holder.
            var adapter = new SearchEventResultAdapter((IMvxAndroidBindingContext)BindingContext, this, "SearchEventResultAdapter", false);
            searchEventResult.Adapter = adapter;

            // Must be assigned before the binding set feeds Events to the adapter, since each
            // holder the adapter creates takes this object.
            StyleConfig = new SuggestionItemStyleConfig()
            {
                _UI_Style = "TextV1",
                _UI_Item_Width = 1,
                _UI_Item_Height = 80,
                _UI_Header_Height = 40,
                _UI_Collection_Item_Height = 80,
                _UI_Collection_Item_Spacing = 0,
                _UI_Spacing_Between_Elements = 0,
                _UI_Collection_Item_Left_Inset = 0,
                _UI_Collection_Item_Right_Inset = 0
            };

            // Each assignment runs its property setter immediately: the navbar location button and
            // PerformerLabel become visible and CustomNavTitle is hidden, the in-page location
            // button is hidden, and the nearby flag and a maximum distance of 50 are written to
            // the view model.
            _UI_Show_Location_Navbar_Button = true;
            _UI_Show_Location_Button = false;
            _UI_Show_Nearby_Events = true;
            _UI_Nearby_Max_Distance = 50;
            // The backing field starts at 10, so assigning 0 gets past the unchanged-value check
            // and sets the list's top padding to 0 px.
            _UI_Top_Margin = 0;

            var loadingView = new LoadingIndicator(this);

            // The first key is built from the view model's item type in lower case. For an item
            // type named Event, the key would be event_general_setting.
            this.AddCustomizableUIObjects(new List<CustomizableUIObject>
            {
                new CustomizableUIObject(this, $"{ViewModel.ItemType.ToString().ToLower()}_general_setting"),
                new CustomizableUIObject(CustomNavTitle, "navbar_title"),
                new CustomizableUIObject(PerformerLabel, "not_in_navbar_title"),
                new CustomizableUIObject(loadingView, "loading_indicator"),
                new CustomizableUIObject(noResultsIndicator, "no_results_text_indicator"),
                new CustomizableUIObject(locationButtonView, "location_button"),
                new CustomizableUIObject(locationButtonNavbarView, "location_navbar_button"),
                new CustomizableUIObject(SearchImage, "image"),
                new CustomizableUIObject(StyleConfig, "style")
            });

            // PerformerLabel and CustomNavTitle both show SearchText, and only one of them is
            // visible at a time. The activity's own properties such as HasImage, LinkId and
            // ImageUrl are bound as targets, so their setters run when the view model changes
            // them.
            var set = this.CreateBindingSet<SearchView, SearchViewModel>();
            set.Bind(PerformerLabel).To(viewModel => viewModel.SearchText);
            set.Bind(CustomNavTitle).To(viewModel => viewModel.SearchText);
            set.Bind(this).For(v => v.HasImage).To(viewModel => viewModel.HasImage);
            set.Bind(loadingView).For(v => v.IsLoading).To(viewModel => viewModel.IsLoading);
            set.Bind(noResultsIndicator).To(viewModel => viewModel.NoSearchResultsIndicatorText);
            set.Bind(this).For(v => v.IsNoResultsIndicatorHidden).To(viewModel => viewModel.HideNoSearchResultsIndicator);
            set.Bind(this).For(v => v.ImageUrl).To(viewModel => viewModel.ImageUrl);
            set.Bind(this).For(v => v.LinkId).To(viewModel => viewModel.LinkId);
            set.Bind(adapter).For(v => v.ItemsSource).To(viewModel => viewModel.Events);
            set.Bind(backBtn).For("Click").To(viewModel => viewModel.BackCommand);
            set.Bind(locationButtonNavbarView.locationView).For("Click").To(viewModel => viewModel.ShowLocationSelectionCommand);
            set.Bind(locationButtonNavbarView).For(v => v.LocationText).To(viewModel => viewModel.LocationText);
            set.Bind(locationButtonView.locationButton).For("Click").To(viewModel => viewModel.ShowLocationSelectionCommand);
            set.Bind(locationButtonView).For(v => v.LocationText).To(viewModel => viewModel.LocationText);
            set.Apply();
        }

        public SuggestionItemStyleConfig StyleConfig { get; set; }

        #region UI Customization

        private bool isNoResultsIndicatorHidden;
        /// <summary>
        /// The setter maps true to Gone rather than Invisible, so the hidden indicator takes up no
        /// layout space.
        /// </summary>
        public bool IsNoResultsIndicatorHidden
        {
            get { return isNoResultsIndicatorHidden; }
            set
            {
                isNoResultsIndicatorHidden = value;
                noResultsIndicator.Visibility = isNoResultsIndicatorHidden ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        private int linkId;
        /// <summary>
        /// Builds the header image URL from the id. Every "{{id}}" in the template is replaced, so
        /// an id of 42 fills both placeholders with 42. An id of 0 or an empty template leaves
        /// ImageUrl unchanged.
        /// </summary>
        public int LinkId
        {
            get { return linkId; }
            set
            {
                linkId = value;
                if (linkId != 0 && !String.IsNullOrEmpty(_UI_image_Template))
                {
                    var newStr = _UI_image_Template.Replace("{{id}}", linkId.ToString());
                    ImageUrl = newStr;
                }
            }
        }

        private string imageUrl;
        /// <summary>
        /// The value is stored in all cases, but it is passed to SearchImage only when it is
        /// non-empty and the image view exists. An empty value therefore leaves the image that was
        /// shown before.
        /// </summary>
        public string ImageUrl
        {
            get { return imageUrl; }
            set
            {
                imageUrl = value;
                if (!String.IsNullOrEmpty(imageUrl) && SearchImage != null)
                {
                    SearchImage.ImageUrl = imageUrl;
                }
            }
        }

        private bool hasImage;
        /// <summary>
        /// Toggles the header image and resizes the CollapsingToolbarLayout to fit. With an image,
        /// the layout spans the screen width and has the image_header_height dimension. Without
        /// one, it matches the parent's width and wraps its content. Both cases use scroll,
        /// exit-until-collapsed and snap, so the toolbar collapses the same way either way.
        /// </summary>
        public bool HasImage
        {
            get { return hasImage; }
            set
            {
                hasImage = value;
                SearchImage.Visibility = hasImage ? ViewStates.Visible : ViewStates.Gone;
                if (hasImage)
                {
                    var param = new AppBarLayout.LayoutParams(SizeUtils.GetScreenWidthInPixels(), SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.image_header_height));
                    param.ScrollFlags = AppBarLayout.LayoutParams.ScrollFlagScroll | AppBarLayout.LayoutParams.ScrollFlagExitUntilCollapsed | AppBarLayout.LayoutParams.ScrollFlagSnap;
                    collapsingToolbarLayout.LayoutParameters = param;
                }
                else
                {
                    var param = new AppBarLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                    param.ScrollFlags = AppBarLayout.LayoutParams.ScrollFlagScroll | AppBarLayout.LayoutParams.ScrollFlagExitUntilCollapsed | AppBarLayout.LayoutParams.ScrollFlagSnap;
                    collapsingToolbarLayout.LayoutParameters = param;
                }
            }
        }


        /// <summary>
        /// Setting an empty or null template also turns HasImage off, because LinkId cannot build a
        /// URL without a template. Setting a non-empty template does not turn the image back on.
        /// </summary>
        public string _UI_Image_Template
        {
            get { return _UI_image_Template; }
            set
            {
                _UI_image_Template = value;
                if (String.IsNullOrEmpty(_UI_image_Template))
                {
                    HasImage = false;
                }
            }
        }

        private long _UI_top_Margin = 10;
        /// <summary>
        /// The value is in dp. It is converted to pixels and applied as top padding on the result
        /// list only, and assigning the current value does nothing.
        /// </summary>
        public long _UI_Top_Margin
        {
            get { return _UI_top_Margin; }
            set
            {
                if (_UI_top_Margin == value) return;
                else _UI_top_Margin = value;
                searchEventResult.SetPadding(0, SizeUtils.ConvertDpToPixel(_UI_Top_Margin), 0, 0);
            }
        }

        private bool _UI_show_Location_Button = true;
        /// <summary>
        /// This is the floating location button in the page body. SearchEventScrollListener slides
        /// it when a scroll ends.
        /// </summary>
        public bool _UI_Show_Location_Button
        {
            get { return _UI_show_Location_Button; }
            set
            {
                _UI_show_Location_Button = value;
                if (_UI_show_Location_Button)
                {
                    locationButtonView.Visibility = ViewStates.Visible;
                }
                else
                {
                    locationButtonView.Visibility = ViewStates.Gone;
                }
            }
        }

        private bool _UI_show_Location_Navbar_Button;
        /// <summary>
        /// The toolbar holds either the location button with PerformerLabel or CustomNavTitle
        /// alone. Each branch makes the matching pair visible and hides the other.
        /// </summary>
        public bool _UI_Show_Location_Navbar_Button
        {
            get { return _UI_show_Location_Navbar_Button; }
            set
            {
                _UI_show_Location_Navbar_Button = value;
                if (_UI_show_Location_Navbar_Button)
                {
                    locationButtonNavbarView.Visibility = ViewStates.Visible;
                    CustomNavTitle.Visibility = ViewStates.Gone;
                    PerformerLabel.Visibility = ViewStates.Visible;
                }
                else
                {
                    locationButtonNavbarView.Visibility = ViewStates.Gone;
                    CustomNavTitle.Visibility = ViewStates.Visible;
                    PerformerLabel.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// There is no local state, so reads and writes go straight to the view model's
        /// ShowIsNearby. ViewModel must therefore already exist when the property is used.
        /// </summary>
        public bool _UI_Show_Nearby_Events
        {
            get { return ViewModel.ShowIsNearby; }
            set
            {
                ViewModel.ShowIsNearby = value;
            }
        }

        /// <summary>
        /// The getter reads the view model's nullable distance through Value and casts it to long.
        /// </summary>
        public long _UI_Nearby_Max_Distance
        {
            get { return (long)ViewModel.SelectedIsNearbyMaxDistance.Value; }
            set
            {
                ViewModel.SelectedIsNearbyMaxDistance = value;
            }
        }
        string _UI_image_Template = "https://images.example/auto-resized/responsive-images/performer/{{id}}/{{id}}-285x215.jpg";

        #endregion
    }

    /// <summary>
    /// Shows the bound Events as SearchEventResultViewModel rows. The first row uses a header
    /// layout.
    /// </summary>
    public class SearchEventResultAdapter : MvxRecyclerAdapterExtended
    {
        public enum ViewType
        {
            Header,
            Item
        };
        
        private SearchView searchView;
        public SearchEventResultAdapter(IMvxAndroidBindingContext bindingContext, SearchView searchView, string name="SearchEventResultAdapter",  bool isDebug = true ) : base (bindingContext, name, isDebug)
        {
            this.searchView = searchView;
        }

        /// <summary>
        /// Every item in ItemsSource has to be a SearchEventResultViewModel, because the cast is
        /// unchecked. An item whose IsFirst is true becomes a Header, and every other item becomes
        /// an Item.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            var item = (SearchEventResultViewModel)GetItem(position);

            if (item.IsFirst)
            {
                return (int)ViewType.Header;
            }

            return (int)ViewType.Item;
        }
        
        /// <summary>
        /// The two view types inflate different layouts, and both use SearchEventResultViewHolder
        /// with IsShowHeader set to match the type. Each holder takes the activity's current
        /// StyleConfig, so replacing StyleConfig later only affects holders created after that.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            
            switch (viewType)
            {
                case (int)ViewType.Header:
                        var headerItemView = context.BindingInflate(Resource.Layout.SearchEventResultItem, parent, false);
                        var headerItemResult = new SearchEventResultViewHolder(headerItemView, context, searchView.StyleConfig) { IsShowHeader = true };
                        return headerItemResult;

                case (int)ViewType.Item:
                        var itemView = context.BindingInflate(Resource.Layout.SearchEventResult, parent, false);
                        var itemResult = new SearchEventResultViewHolder(itemView, context, searchView.StyleConfig) { IsShowHeader = false };
                        return itemResult;
            }

            // This is reached only when viewType is neither Header nor Item.
            throw new ArgumentException("Type can not be null");
        }
    }

    /// <summary>
    /// Slides the activity's location button up or down when a scroll comes to rest, based on the
    /// direction of the last scroll movement.
    /// </summary>
    public class SearchEventScrollListener : RecyclerView.OnScrollListener
    {
        private SearchView view;
        private bool isHidden = false;
        /// <summary>
        /// Holds the dy of the most recent OnScrolled call, so it records only the direction of the
        /// last step and not a running total.
        /// </summary>
        private int y = 0;
        public SearchEventScrollListener(SearchView view)
        {
            this.view = view;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            y = dy;
        }

        /// <summary>
        /// A newState of 0 is RecyclerView's idle state, so the button moves only once scrolling
        /// stops. For example, with btn_height 48 px and card_bottom_margin 16 px, the offset is
        /// 64. A downward last step (dy &gt; 0) sets TranslationY to -64, and an upward or zero
        /// step sets it to +64. Because isHidden is checked first, repeated stops in the same
        /// direction do not animate again.
        /// </summary>
        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
            if (newState == 0)
            {
                if (y <= 0)
                {
                    if (isHidden)
                    {
                        isHidden = false;
                        var value = SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.btn_height) + SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.card_bottom_margin);
                        view.locationButtonView.locationButton.Animate().TranslationY(value).Start();
                    }
                }
                else
                {
                    if (!isHidden)
                    {
                        isHidden = true;
                        // The stored dy is reset only when hiding, so an idle event without any
                        // further movement is then read as upward.
                        y = 0;
                        var value = SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.btn_height) + SizeUtils.GetResourceDimensionInPixels(Resource.Dimension.card_bottom_margin);
                        view.locationButtonView.locationButton.Animate().TranslationY(-value).Start();
                    }
                }
            }
        }
    }

}
