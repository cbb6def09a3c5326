/*
 * An Android activity that shows search suggestions and a recent search history list for a
 * SuggestionsViewModel. OnCreate inflates the layout, finds the views, sets up the search bar and
 * three item style configs, and attaches adapters to two recycler views. It then registers these
 * objects with the customization system under string keys and binds view properties and commands
 * to the view model. The property setters further down turn bound or customized values into
 * visibility, padding, scroll flags and background colour on the views that OnCreate found. Those
 * setters dereference those views, so they can only run once OnCreate has assigned them.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.OS;

using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;
using MvvmCross.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    /// <summary>
    /// The extended presentation attribute takes the enter and exit animations as animation
    /// resources, and the Activity attribute locks the screen to portrait.
    /// </summary>
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.searchview_right_to_left_trans, ExitAnimation = Resource.Animation.searchview_left_to_right_trans)]
    [Activity(Label = "SuggestionsView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SuggestionsView : MvxAppCompatActivityExtended<SuggestionsViewModel>, IUICustomizable
    {
        /// <summary>
        /// These view fields stay null until OnCreate looks them up in the inflated layout.
        /// </summary>
        private LabelCustomizable noResultsIndicator;
        private EditText SearchEditText;
        private Android.Support.V7.Widget.SearchView searchbar;
        public LocationButtonView locationButtonView;
        private UISearchBarCustomizable search_bar_toolbar;

        private MvxRecyclerViewExtended searchSuggestionRecyclerView;
        private MvxRecyclerViewExtended RecentSearchHistoryRecyclerView;
        public LocationButtonNavbarView locationButtonNavbarView;
        private LinearLayout RecentSearchHistoryItemWrapper;
        private LabelCustomizable RecentSearchHistoryTitle;
        private LabelCustomizable RecentSearchHistoryClear;

        /// <summary>
        /// Backing fields for the bound state properties below; they start false, so the change
        /// checks in IsNavbarHidden and IsSearchBarHidden compare against false on first
        /// assignment.
        /// </summary>
        private bool isNoResultsIndicatorHidden;
        private bool isNavbarHidden;
        private bool isSearchbarHidden;

        private bool showRecentSearchHistory = true;

        /// <summary>
        /// Backing fields for the customizable _UI_ properties; _UI_top_Margin starts at 10, so
        /// assigning 10 through _UI_Top_Margin returns early and applies no padding.
        /// </summary>
        private bool _UI_hide_NavigationBar;
        private bool _UI_hide_NavigationBar_OnSwipe;
        private bool _UI_hide_SearchBar_OnSwipe;
        private string _UI_background_Color;
        private long _UI_top_Margin = 10;
        private bool _UI_show_Location_Button = true;
        private bool _UI_show_Location_Navbar_Button;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout must be set before any FindViewById call, or each lookup returns null.
            SetContentView(Resource.Layout.SuggestionsView);

            locationButtonView = FindViewById<LocationButtonView>(Resource.Id.search_suggestionsLocationButtonView);
            locationButtonNavbarView = FindViewById<LocationButtonNavbarView>(Resource.Id.search_suggestionsLocationButtonNavbarView);
            search_bar_toolbar = FindViewById<UISearchBarCustomizable>(Resource.Id.search_suggestionsSearchbarCustomizable);
            // The close button is kept in a local so the binding set below can route its Click to
            // CancelCommand.
            var cancelButton = search_bar_toolbar.CloseButton;
            noResultsIndicator = FindViewById<LabelCustomizable>(Resource.Id.search_suggestionsNoResultsTextIndicator);
            searchbar = search_bar_toolbar.SearchView;
            SearchEditText = search_bar_toolbar.SearchEditText;

            // Elevation is set to zero here and again whenever the text field gains focus.
            searchbar.Elevation = 0;
            search_bar_toolbar._UI_Search_Icon_Color = Color.LightGray.ToHexString();
            search_bar_toolbar._UI_Show_Cancel_Button = true;
            search_bar_toolbar._UI_Text_Color = Color.LightGray.ToHexString();
            search_bar_toolbar._UI_Background_Color = Color.White.ToHexString();
            search_bar_toolbar._UI_Cursor_Color = Color.White.ToHexString();
            searchbar.QueryHint = "Search for events...";
            // Expanding the action view and clearing Iconified opens the search field straight
            // away instead of showing only the search icon.
            searchbar.OnActionViewExpanded();
            searchbar.Iconified = false;

            // The three configs are built before AddCustomizableUIObjects, so the performer_style,
            // venue_style and event_style entries receive these instances.
            PerformerStyleConfig = new SuggestionItemStyleConfig
            {
                _UI_Style = "ImageAndTextV4",
                _UI_Item_Width = .8,
                _UI_Item_Height = 80,
                _UI_Header_Height = 30,
                _UI_Collection_Item_Height = 240,
                _UI_Collection_Item_Spacing = 0,
                _UI_Spacing_Between_Elements = 15,
                _UI_Collection_Item_Left_Inset = 20,
                _UI_Collection_Item_Right_Inset = .15
            };
            VenueStyleConfig = new SuggestionItemStyleConfig
            {
                _UI_Style = "TextV2",
                _UI_Item_Width = 1,
                _UI_Item_Height = 60,
                _UI_Header_Height = 25,
                _UI_Collection_Item_Height = 60,
                _UI_Collection_Item_Spacing = 0,
                _UI_Spacing_Between_Elements = 10,
                _UI_Collection_Item_Left_Inset = 20,
                _UI_Collection_Item_Right_Inset = 20
            };
            EventStyleConfig = new SuggestionItemStyleConfig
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

            searchSuggestionRecyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.search_suggestionsSearchSuggestionRecyclerView);
            searchSuggestionRecyclerView.name = "SearchSuggestionRecyclerView";
            searchSuggestionRecyclerView.isDebug = false;

            searchSuggestionRecyclerView.HasFixedSize = true;

            // The scroll listener is given this activity; LoadMoreCommand, which the binding set
            // fills in later, is exposed on the activity.
            searchSuggestionRecyclerView.AddOnScrollListener(new SuggestionsDataScrollListener(this));
            // The binding context is cast so the adapter can create bound item views from it.
            var searchSuggestionsAdapter = new SuggestionsAdapter((IMvxAndroidBindingContext)this.BindingContext, this, "SuggestionsAdapter", false);
            searchSuggestionRecyclerView.Adapter = searchSuggestionsAdapter;

            // The loading indicator is created in code rather than found in the layout, and its
            // top margin is set to 60 dp, converted to pixels.
            var loadingIndicator = new LoadingIndicator(this);
            var param = loadingIndicator.LayoutParameters as FrameLayout.LayoutParams;
            param.TopMargin = SizeUtils.ConvertDpToPixel(60);

            RecentSearchHistoryTitle = FindViewById<LabelCustomizable>(Resource.Id.search_suggestionsRecentSearchHistoryTitle);
            RecentSearchHistoryClear = FindViewById<LabelCustomizable>(Resource.Id.search_suggestionsRecentSearchHistoryClear);
            RecentSearchHistoryItemWrapper = FindViewById<LinearLayout>(Resource.Id.search_suggestionsRecentSearchHistoryItemWrapper);

            RecentSearchHistoryRecyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.search_suggestionsRecentSearchHistoryItemRecyclerView);
            RecentSearchHistoryRecyclerView.name = "RecentSearchHistoryItemRecyclerView";
            RecentSearchHistoryRecyclerView.isDebug = false;

            RecentSearchHistoryRecyclerView.HasFixedSize = true;
            // History entries are stacked vertically by the recycler view's layout manager.
            RecentSearchHistoryRecyclerView.Layoutmanager.Orientation = LinearLayoutManager.Vertical;

            // The adapter receives the history title and clear labels as well as the binding
            // context.
            var recentSearchHistoryAdapter = new RecentSearchHistoryAdapter((IMvxAndroidBindingContext)this.BindingContext, "RecentSearchHistoryAdapter", false, RecentSearchHistoryTitle, RecentSearchHistoryClear);
            RecentSearchHistoryRecyclerView.Adapter = recentSearchHistoryAdapter;

            // Initial state is applied only now because these setters touch views found above.
            // IsNavbarHidden = false matches its default false, so nothing changes. The two
            // OnSwipe setters write AppBarLayout scroll flags.
            IsNavbarHidden = false;
            IsSearchBarHidden = false;
            _UI_Hide_NavigationBar_OnSwipe = true;
            _UI_Hide_SearchBar_OnSwipe = true;

            // Registering the activity itself as general_setting lets customization set its _UI_
            // properties, whose setters then update the views.
            this.AddCustomizableUIObjects(new List<CustomizableUIObject>
            {
                new CustomizableUIObject(search_bar_toolbar, "search_bar"),
                new CustomizableUIObject(locationButtonView, "location_button"),
                new CustomizableUIObject(locationButtonNavbarView, "location_navbar_button"),
                new CustomizableUIObject(loadingIndicator, "loading_indicator"),
                new CustomizableUIObject(noResultsIndicator, "no_suggestions_text_indicator"),
                new CustomizableUIObject(PerformerStyleConfig, "performer_style"),
                new CustomizableUIObject(VenueStyleConfig, "venue_style"),
                new CustomizableUIObject(EventStyleConfig, "event_style"),
                new CustomizableUIObject(this, "general_setting")
            });

            // The bindings take effect only when Apply runs at the end of OnCreate.
            var set = this.CreateBindingSet<SuggestionsView, SuggestionsViewModel>();
            set.Bind(cancelButton).For("Click").To(ViewModel => ViewModel.CancelCommand);
            set.Bind(searchbar).For(s => s.Query).To(ViewModel => ViewModel.SearchText);
            set.Bind(searchSuggestionsAdapter).For(v => v.ItemsSource).To(ViewModel => ViewModel.SearchSuggestions);
            set.Bind(loadingIndicator).For(v => v.IsLoading).To(ViewModel => ViewModel.IsLoading);
            set.Bind(noResultsIndicator).For(v => v.Text).To(ViewModel => ViewModel.NoSuggestionsIndicatorText);
            // The view model's HideNoSearchResultsIndicator drives IsNoResultsIndicatorHidden,
            // which switches the indicator against both lists.
            set.Bind(this).For(v => v.IsNoResultsIndicatorHidden).To(ViewModel => ViewModel.HideNoSearchResultsIndicator);
            set.Bind(this).For(v => v.LoadMoreCommand).To(ViewModel => ViewModel.LoadMoreCommand);
            set.Bind(locationButtonView.locationButton).For("Click").To(ViewModel => ViewModel.ShowLocationSelectionCommand);
            set.Bind(locationButtonView).For(v => v.LocationText).To(ViewModel => ViewModel.LocationText);
            set.Bind(locationButtonNavbarView.locationView).For("Click").To(ViewModel => ViewModel.ShowLocationSelectionCommand);
            set.Bind(locationButtonNavbarView).For(v => v.LocationText).To(ViewModel => ViewModel.LocationText);
            set.Bind(recentSearchHistoryAdapter).For(v => v.ItemsSource).To(ViewModel => ViewModel.SearchHistories);
            // ShowRecentSearchHistory switches between the history list and the suggestions list,
            // but only while search history is enabled.
            set.Bind(this).For(v => v.ShowRecentSearchHistory).To(ViewModel => ViewModel.ShowRecentSearchHistory);

            set.Apply();
        }

        /// <summary>
        /// The focus handler is added on resume and removed on pause, so only one subscription
        /// exists while the activity is resumed. Without the removal, each resume would attach
        /// another handler.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            SearchEditText.FocusChange += SearchEditText_FocusChange;
        }

        protected override void OnPause()
        {
            base.OnPause();

            SearchEditText.FocusChange -= SearchEditText_FocusChange;
        }

        /// <summary>
        /// On gaining focus the elevation is reset to zero, and _UI_Color is assigned its own
        /// current value so that its setter runs again.
        /// </summary>
        void SearchEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                searchbar.Elevation = 0;
                search_bar_toolbar._UI_Color = search_bar_toolbar._UI_Color;
            }
        }
        /// <summary>
        /// Filled in by the binding to the view model's LoadMoreCommand.
        /// </summary>
        public MvxAsyncCommand LoadMoreCommand { get; set; }
        /// <summary>
        /// There is no change check, so every assignment reapplies visibility. True hides the
        /// indicator and shows both the history wrapper and the suggestions list; false does the
        /// reverse. Whichever of this setter and ShowRecentSearchHistory runs last decides what is
        /// visible.
        /// </summary>
        public bool IsNoResultsIndicatorHidden
        {
            get
            {
                return isNoResultsIndicatorHidden;
            }
            set
            {
                isNoResultsIndicatorHidden = value;
                if (IsNoResultsIndicatorHidden)
                {
                    noResultsIndicator.Visibility = ViewStates.Gone;
                    RecentSearchHistoryItemWrapper.Visibility = ViewStates.Visible;
                    searchSuggestionRecyclerView.Visibility = ViewStates.Visible;
                }
                else
                {
                    noResultsIndicator.Visibility = ViewStates.Visible;
                    RecentSearchHistoryItemWrapper.Visibility = ViewStates.Gone;
                    searchSuggestionRecyclerView.Visibility = ViewStates.Gone;
                }
            }
        }
        /// <summary>
        /// Acts only when the value differs from the stored one. True sets the navbar location view
        /// to Gone and false to Visible.
        /// </summary>
        public bool IsNavbarHidden
        {
            get
            {
                return isNavbarHidden;
            }
            set
            {
                if (isNavbarHidden != value)
                {
                    isNavbarHidden = value;
                    locationButtonNavbarView.Visibility = isNavbarHidden ? ViewStates.Gone : ViewStates.Visible;
                }
            }
        }
        /// <summary>
        /// Acts only when the value differs from the stored one; on a change it stores the value
        /// and sets the search toolbar's visibility to Visible.
        /// </summary>
        public bool IsSearchBarHidden
        {
            get
            {
                return isSearchbarHidden;
            }
            set
            {
                if (isSearchbarHidden != value)
                {
                    isSearchbarHidden = value;
                    search_bar_toolbar.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// These configs are created in OnCreate and registered for customization there.
        /// </summary>
        public SuggestionItemStyleConfig PerformerStyleConfig { get; set; }
        public SuggestionItemStyleConfig EventStyleConfig { get; set; }
        public SuggestionItemStyleConfig VenueStyleConfig { get; set; }

        /// <summary>
        /// The value is always stored, but views change only while _UI_Show_Search_History reads
        /// true from the view model. True shows the history wrapper and hides the suggestions list,
        /// and false does the opposite.
        /// </summary>
        public bool ShowRecentSearchHistory
        {
            get => showRecentSearchHistory;
            set
            {
                showRecentSearchHistory = value;
                if (_UI_Show_Search_History)
                {
                    if (showRecentSearchHistory)
                    {
                        RecentSearchHistoryItemWrapper.Visibility = ViewStates.Visible;
                        searchSuggestionRecyclerView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        RecentSearchHistoryItemWrapper.Visibility = ViewStates.Gone;
                        searchSuggestionRecyclerView.Visibility = ViewStates.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Also forwards to IsNavbarHidden, which ignores a value equal to its current state.
        /// </summary>
        public bool _UI_Hide_NavigationBar
        {
            get => _UI_hide_NavigationBar;
            set
            {
                _UI_hide_NavigationBar = value;
                IsNavbarHidden = value;
            }
        }

        /// <summary>
        /// The cast expects AppBarLayout parameters. Scroll plus EnterAlways lets the navbar
        /// location view scroll away with the content and come back as soon as scrolling reverses,
        /// while 0 keeps it fixed.
        /// </summary>
        public bool _UI_Hide_NavigationBar_OnSwipe
        {
            get => _UI_hide_NavigationBar_OnSwipe;
            set
            {
                _UI_hide_NavigationBar_OnSwipe = value;
                var param = (locationButtonNavbarView.LayoutParameters as AppBarLayout.LayoutParams);

                if (_UI_hide_NavigationBar_OnSwipe)
                {
                    param.ScrollFlags = AppBarLayout.LayoutParams.ScrollFlagScroll | AppBarLayout.LayoutParams.ScrollFlagEnterAlways;
                }
                else
                {
                    param.ScrollFlags = 0;
                }
            }
        }

        /// <summary>
        /// Same scroll flag handling as for the navbar view, here applied to the search toolbar's
        /// AppBarLayout parameters.
        /// </summary>
        public bool _UI_Hide_SearchBar_OnSwipe
        {
            get => _UI_hide_SearchBar_OnSwipe;
            set
            {
                _UI_hide_SearchBar_OnSwipe = value;
                var param = (search_bar_toolbar.LayoutParameters as AppBarLayout.LayoutParams);

                if (_UI_hide_SearchBar_OnSwipe)
                {
                    param.ScrollFlags = AppBarLayout.LayoutParams.ScrollFlagScroll | AppBarLayout.LayoutParams.ScrollFlagEnterAlways;
                }
                else
                {
                    param.ScrollFlags = 0;
                }
            }
        }

        /// <summary>
        /// Only the suggestions list gets this colour. The string has to be one Color.ParseColor
        /// accepts, such as "#FFFFFF", or parsing throws.
        /// </summary>
        public override string _UI_Background_Color
        {
            get
            {
                return _UI_background_Color;
            }
            set
            {
                _UI_background_Color = value;
                searchSuggestionRecyclerView.SetBackgroundColor(Color.ParseColor(_UI_background_Color));
            }
        }

        /// <summary>
        /// Reads and writes go straight through to the view model, so ViewModel must already be
        /// set.
        /// </summary>
        public bool _UI_Show_Performers
        {
            get => ViewModel.ShowPerformers;
            set => ViewModel.ShowPerformers = value;
        }

        public bool _UI_Show_Venues
        {
            get => ViewModel.ShowVenues;
            set => ViewModel.ShowVenues = value;
        }

        /// <summary>
        /// False hides the history wrapper at once, but true does not show it again here; that
        /// happens on the next ShowRecentSearchHistory assignment.
        /// </summary>
        public bool _UI_Show_Search_History
        {
            get => ViewModel.ShowSearchHistory;
            set
            {
                ViewModel.ShowSearchHistory = value;
                if (!value)
                {
                    RecentSearchHistoryItemWrapper.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Equal values return early, and negative values are clamped to 0: for example, -5 stores
        /// 0. The check compares the raw value, so -5 arriving while 0 is stored still reapplies
        /// the padding. The dp value is converted to pixels and used as top padding on both lists.
        /// </summary>
        public  long _UI_Top_Margin
        {
            get => _UI_top_Margin;
            set
            {
                if (_UI_top_Margin == value)
                {
                    return;
                }

                _UI_top_Margin = value < 0 ? 0 : value;

                RecentSearchHistoryItemWrapper.SetPadding(0, SizeUtils.ConvertDpToPixel(_UI_top_Margin), 0, 0);
                searchSuggestionRecyclerView.SetPadding(0, SizeUtils.ConvertDpToPixel(_UI_top_Margin), 0, 0);
            }
        }

        /// <summary>
        /// True shows the location button and gives the history wrapper 50 dp of top padding, while
        /// false hides it and clears the padding. This overwrites any padding set through
        /// _UI_Top_Margin, and the other way round, so the last setter to run wins.
        /// </summary>
        public bool _UI_Show_Location_Button
        {
            get => _UI_show_Location_Button;
            set
            {
                _UI_show_Location_Button = value;
                if (_UI_show_Location_Button)
                {
                    locationButtonView.Visibility = ViewStates.Visible;
                    RecentSearchHistoryItemWrapper.SetPadding(0, SizeUtils.ConvertDpToPixel(50), 0, 0);
                }
                else
                {
                    locationButtonView.Visibility = ViewStates.Gone;
                    RecentSearchHistoryItemWrapper.SetPadding(0, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// This sets the navbar view's visibility directly without updating isNavbarHidden, so a
        /// later IsNavbarHidden assignment may see no change and skip its own update.
        /// </summary>
        public bool _UI_Show_Location_Navbar_Button
        {
            get => _UI_show_Location_Navbar_Button;
            set
            {
                _UI_show_Location_Navbar_Button = value;
                if (_UI_show_Location_Navbar_Button)
                {
                    locationButtonNavbarView.Visibility = ViewStates.Visible;
                }
                else
                {
                    locationButtonNavbarView.Visibility = ViewStates.Gone;
                }
            }
        }
    }
}
