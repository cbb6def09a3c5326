/*
 * Hosts the main feed screen, whose look can be changed at runtime through string and number
 * properties. OnCreate inflates the layout, looks up the views, installs adapters, sets default
 * style configs, registers every customizable part under a string key and then binds the views to
 * the view model. After that, setters such as _UI_FeedFormat, the hide-on-swipe flags and the
 * colour properties change the live views, so they can only run once OnCreate has found those
 * views. The feed-segment strip is shown or hidden by the format and by the view model's
 * IsFeedSegmentLoaded flag. Focus on the search bar is turned into a jump to the search page,
 * except while the activity is being set up or resumed.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using Plugin.Permissions;
using Microsoft.AppCenter;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using Acr.UserDialogs;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Views;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(
        EnterAnimation = 2130771968,
        ExitAnimation = 2130771969)]
    [Activity(Label = "MainFeedCustomizableView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainFeedCustomizableView : MvxAppCompatActivityExtended<MainFeedCustomizableViewModel>, IUICustomizable
    {
        /// <summary>
        /// Bound from the view model in OnCreate and run by SearchEditText_FocusChange; it stays
        /// null until the binding set is applied, which is why the handler checks for null.
        /// </summary>
        public MvxAsyncCommand ShowSearchPageCommand { get; set; }

        private UISearchBarCustomizable search_bar_toolbar;
        public LocationButtonView locationButtonView;

        TabLayout tabs_segment;

        MvxRecyclerViewExtended segmentSourceRecyclerView;
        MvxRecyclerViewExtended feedtypeRecyclerView;

        NavbarToolbar navbar;

        CollapsingToolbarLayout MainFeedTypeCategoryToolbar;
        MvxUIRefreshControlCustomizable refreshControl;

        private bool _UI_hide_NavigationBar;
        private bool _UI_hide_NavigationBar_OnSwipe;
        private bool _UI_hide_SearchBar_OnSwipe;
        private bool _UI_hide_FeedSegment_OnSwipe;
        private bool HideFeedSegmentOnSwipe { get; set; }

        private string _UI_feedSegment_Background_Color;
        private long _UI_feedSegment_BottomBorder_Width;
        private string _UI_feedSegment_BottomBorder_Color;
        private string _UI_background_Color;
        /// <summary>
        /// Starts as the Single format name, so the feed-segment helpers treat the screen as
        /// single-format until _UI_FeedFormat is assigned.
        /// </summary>
        private string _UI_feedFormat = ObneRia.Core.ViewModels.FeedFormat.Single.ToString();
        /// <summary>
        /// Default is 10, but the padding is only applied when the _UI_Feed_Top_Margin setter runs.
        /// </summary>
        private long _UI_feed_Top_Margin = 10;
        private bool _UI_show_Location_Button = true;
        private bool _UI_show_Location_Navbar_Button;

        public bool IsFeedSegmentLineNeedSetup { get; set; }
        public UIViewCustomizable SegmentLineIndicator;
        /// <summary>
        /// Wired to MainFeedCustomizableView_SetupFeedSegment in OnCreate; invoking it earlier does
        /// nothing because no handler is attached yet.
        /// </summary>
        public Action<int> SetupFeedSegment { get; private set; }

        View FeedSegmentBottomBorderView;
        LinearLayout SegmentLineIndicatorView;
        UINavButtonCustomizable ProfileButton;
        UINavButtonCustomizable ReferralButton;

        public LocationButtonNavbarView locationButtonNavbarView;

        bool isSettingUpActivity;

        /// <summary>
        /// Sizes the segment indicator line to one segment's share of the feed width and makes it
        /// visible.
        /// </summary>
        void MainFeedCustomizableView_SetupFeedSegment(int numberOfItems)
        {

            // Exits without touching the indicator when the stored format string does not parse or
            // is Single, so a single-format feed never shows the line.
            if (!Enum.TryParse(_UI_feedFormat, out ObneRia.Core.ViewModels.FeedFormat f) || f == ObneRia.Core.ViewModels.FeedFormat.Single) return;

            // For example, a MainFeedSize.Width of 360 with 4 segments gives 90, which is then
            // passed through ConvertDpToPixel to get the width in pixels.
            float segment_Width_Fraction = MainFeedSize.Width / numberOfItems;
            SegmentLineIndicator.Visibility = ViewStates.Visible;
            ViewGroup.LayoutParams layoutParameters = SegmentLineIndicator.LayoutParameters;
            layoutParameters.Width = SizeUtils.ConvertDpToPixel(segment_Width_Fraction);
            // The changed LayoutParams are assigned back so the view picks up the new width.
            SegmentLineIndicator.LayoutParameters = layoutParameters;


        }

        bool isFeedSegmentHidden;
        bool isFeedSegmentLoaded;

        /// <summary>
        /// Shows or hides the whole feed-segment toolbar, changing its visibility only when the
        /// value really changes.
        /// </summary>
        public bool IsFeedSegmentHidden
        {
            get => isFeedSegmentHidden;
            set
            {
                if (isFeedSegmentHidden != value)
                {
                    isFeedSegmentHidden = value;
                    // Gone, not Invisible, so the hidden toolbar gives its space back to the feed
                    // below it.
                    MainFeedTypeCategoryToolbar.Visibility = isFeedSegmentHidden ? ViewStates.Gone : ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Bound to the view model's IsFeedSegmentLoaded; setting it to true, even again, always
        /// unhides the segment toolbar, while setting it to false leaves the toolbar as it is.
        /// </summary>
        public bool IsFeedSegmentLoaded
        {
            get => isFeedSegmentLoaded;
            set
            {
                isFeedSegmentLoaded = value;
                if (isFeedSegmentLoaded)
                {
                    IsFeedSegmentHidden = false;
                }

            }
        }

        /// <summary>
        /// Gone removes the nav bar from the layout entirely; Visible brings it back.
        /// </summary>
        public bool _UI_Hide_NavigationBar
        {
            get => _UI_hide_NavigationBar;
            set
            {
                _UI_hide_NavigationBar = value;
                if (value)
                {
                    navbar.Visibility = ViewStates.Gone;;
                }
                else
                {                   
                    navbar.Visibility = ViewStates.Visible; ;
                }
            }
        }

        /// <summary>
        /// With Scroll plus EnterAlways the nav bar scrolls off with the feed and comes back as
        /// soon as the user scrolls the other way; 0 pins it in place.
        /// </summary>
        public bool _UI_Hide_NavigationBar_OnSwipe
        {
            get => _UI_hide_NavigationBar_OnSwipe;
            set
            {
                _UI_hide_NavigationBar_OnSwipe = value;

                var layout = (AppBarLayout.LayoutParams)navbar.LayoutParameters;

                if (_UI_hide_NavigationBar_OnSwipe)
                {
                    layout.ScrollFlags = AppBarLayout.LayoutParams.ScrollFlagScroll | AppBarLayout.LayoutParams.ScrollFlagEnterAlways;
                }
                else
                {
                    layout.ScrollFlags = 0;
                }
            }
        }

        public bool _UI_Hide_SearchBar_OnSwipe
        {
            get => _UI_hide_SearchBar_OnSwipe;
            set
            {
                _UI_hide_SearchBar_OnSwipe = value;

                // Same scroll-flag rule as the nav bar, applied to the search bar toolbar.
                var layout = (AppBarLayout.LayoutParams)search_bar_toolbar.LayoutParameters;

                if (_UI_hide_SearchBar_OnSwipe)
                {
                    layout.ScrollFlags = AppBarLayout.LayoutParams.ScrollFlagScroll | AppBarLayout.LayoutParams.ScrollFlagEnterAlways;
                }
                else
                {
                    layout.ScrollFlags = 0;
                }
            }
        }

        /// <summary>
        /// The getter returns the setting in effect rather than the one requested, so in Single
        /// format it reads false even after true was assigned.
        /// </summary>
        public bool _UI_Hide_FeedSegment_OnSwipe
        {
            get => HideFeedSegmentOnSwipe;
            set
            {
                _UI_hide_FeedSegment_OnSwipe = value;

                // When the stored format string does not parse, only the requested value is stored
                // and no scroll flags change.
                if (Enum.TryParse(_UI_FeedFormat, out ObneRia.Core.ViewModels.FeedFormat f))
                {
                    if (f == ObneRia.Core.ViewModels.FeedFormat.Single)
                    {
                        // Single format has no segment strip to slide away, so hide-on-swipe is
                        // forced off and the scroll flags are left alone.
                        HideFeedSegmentOnSwipe = false;
                        if (IsFeedSegmentLoaded)
                        {
                            // Assigning true again runs the IsFeedSegmentLoaded setter, which
                            // unhides the segment toolbar.
                            IsFeedSegmentLoaded = true;
                        }
                        return;
                    }

                    // The flags go on the collapsing category toolbar, which holds the segment
                    // strip, not on the segment list itself.
                    var layout = (AppBarLayout.LayoutParams)MainFeedTypeCategoryToolbar.LayoutParameters;

                    if (_UI_hide_FeedSegment_OnSwipe)
                    {
                        layout.ScrollFlags = AppBarLayout.LayoutParams.ScrollFlagScroll | AppBarLayout.LayoutParams.ScrollFlagEnterAlways;
                    }
                    else
                    {
                        layout.ScrollFlags = 0;
                    }

                    HideFeedSegmentOnSwipe = _UI_hide_FeedSegment_OnSwipe;
                }
            }
        }



        /// <summary>
        /// Takes a FeedFormat name; a string that does not parse is ignored and the previous format
        /// stays in place. Enum.TryParse also accepts numeric strings, so a number with no matching
        /// enum member is stored but matches no case below.
        /// </summary>
        public string _UI_FeedFormat
        {
            get => _UI_feedFormat;
            set
            {
                if (Enum.TryParse(value, out ObneRia.Core.ViewModels.FeedFormat f))
                {
                    _UI_feedFormat = value;

                    // The view model gets the parsed format as well, so the view and the view
                    // model agree on how the feed is laid out.
                    ViewModel.Format = f;
                    switch (f)
                    {
                        // Formats that show a segment strip keep their swipe setting and, when
                        // segments are already loaded, re-run IsFeedSegmentLoaded to make the
                        // strip visible.
                        case ObneRia.Core.ViewModels.FeedFormat.Multi:
                            HideFeedSegmentOnSwipe = _UI_Hide_FeedSegment_OnSwipe;
                            if (IsFeedSegmentLoaded)
                            {
                                IsFeedSegmentLoaded = true;
                            }

                            break;

                        // Single and Segmented both turn off hide-on-swipe and hide the segment
                        // toolbar outright.
                        case ObneRia.Core.ViewModels.FeedFormat.Single:
                            HideFeedSegmentOnSwipe = false;
                            IsFeedSegmentHidden = true;
                            break;
                        case ObneRia.Core.ViewModels.FeedFormat.CategoryFeed:
                            HideFeedSegmentOnSwipe = _UI_Hide_FeedSegment_OnSwipe;
                            if (IsFeedSegmentLoaded)
                            {
                                IsFeedSegmentLoaded = true;
                            }

                            break;

                        case ObneRia.Core.ViewModels.FeedFormat.SegmentedFilter:
                            HideFeedSegmentOnSwipe = _UI_Hide_FeedSegment_OnSwipe;
                            if (IsFeedSegmentLoaded)
                            {
                                IsFeedSegmentLoaded = true;
                            }

                            break;
                        case ObneRia.Core.ViewModels.FeedFormat.FullScreenSegmented:
                            HideFeedSegmentOnSwipe = _UI_Hide_FeedSegment_OnSwipe;
                            if (IsFeedSegmentLoaded)
                            {
                                IsFeedSegmentLoaded = true;
                            }

                            break;
                        case ObneRia.Core.ViewModels.FeedFormat.Segmented:
                            HideFeedSegmentOnSwipe = false;
                            IsFeedSegmentHidden = true;
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Color.ParseColor takes forms such as "#RRGGBB" or "#AARRGGBB" and throws on anything
        /// else, so an invalid string fails here after the field has already been updated.
        /// </summary>
        public string _UI_FeedSegment_Background_Color
        {
            get => _UI_feedSegment_Background_Color;
            set
            {
                _UI_feedSegment_Background_Color = value;
                segmentSourceRecyclerView.SetBackgroundColor(Color.ParseColor(_UI_feedSegment_Background_Color));
            }
        }

        /// <summary>
        /// Zero or negative widths are ignored and the previous border height stays; for example, 2
        /// sets the border height to ConvertDpToPixel(2).
        /// </summary>
        public long _UI_FeedSegment_BottomBorder_Width
        {
            get => _UI_feedSegment_BottomBorder_Width;
            set
            {
                if (value > 0)
                {
                    _UI_feedSegment_BottomBorder_Width = value;

                    ViewGroup.LayoutParams layoutParameters = FeedSegmentBottomBorderView.LayoutParameters;
                    layoutParameters.Height = SizeUtils.ConvertDpToPixel(_UI_feedSegment_BottomBorder_Width);
                    FeedSegmentBottomBorderView.LayoutParameters = layoutParameters;
                }
            }
        }

        public string _UI_FeedSegment_BottomBorder_Color
        {
            get => _UI_feedSegment_BottomBorder_Color;
            set
            {
                _UI_feedSegment_BottomBorder_Color = value;
                FeedSegmentBottomBorderView.SetBackgroundColor(_UI_feedSegment_BottomBorder_Color.ToColor());
            }
        }

        /// <summary>
        /// One colour paints both the feed list and the holder behind the segment indicator line,
        /// so the two always match.
        /// </summary>
        public override string _UI_Background_Color
        {

            get => _UI_background_Color;
            set
            {

                _UI_background_Color = value;

                feedtypeRecyclerView.SetBackgroundColor(Color.ParseColor(_UI_background_Color));
                SegmentLineIndicatorView.SetBackgroundColor(Color.ParseColor(_UI_background_Color));

            }
        }

        /// <summary>
        /// Negative values are clamped to 0 (for example, -5 becomes 0) and the value is applied as
        /// top padding of the feed list, not as a layout margin.
        /// </summary>
        public long _UI_Feed_Top_Margin
        {
            get => _UI_feed_Top_Margin; set
            {
                _UI_feed_Top_Margin = value >= 0 ? value : 0;
                feedtypeRecyclerView.SetPadding(0, SizeUtils.ConvertDpToPixel(_UI_feed_Top_Margin), 0, 0);
            }
        }

        /// <summary>
        /// Gone rather than Invisible, so the hidden location button takes no space.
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
                }
                else
                {
                    locationButtonView.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// The nav-bar location view and the pair of referral button and centre logo swap places:
        /// showing one side hides the other.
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

                    ReferralButton.Visibility = ViewStates.Gone;
                    navbar.CenterNavImage.Visibility = ViewStates.Gone;
                }
                else
                {
                    locationButtonNavbarView.Visibility = ViewStates.Gone;
                    ReferralButton.Visibility = ViewStates.Visible;
                    navbar.CenterNavImage.Visibility = ViewStates.Visible;
                }
            }
        }
        /// <summary>
        /// Default style configs for each item type, in single and multi layouts; OnCreate fills
        /// them and registers each under its own key.
        /// </summary>
        public MultiItemStyleConfig MultiEventStyleConfig { get; set; }
        public SingleItemStyleConfig SingleEventStyleConfig { get; set; }
        public MultiItemStyleConfig MultiPerformerStyleConfig { get; set; }
        public SingleItemStyleConfig SinglePerformerStyleConfig { get; set; }
        public MultiItemStyleConfig MultiVenueStyleConfig { get; set; }
        public SingleItemStyleConfig SingleVenueStyleConfig { get; set; }
        public MultiItemStyleConfig MultiPromoStyleConfig { get; set; }
        public SingleItemStyleConfig SinglePromoStyleConfig { get; set; }
        public MultiItemStyleConfig MultiBlogStyleConfig { get; set; }
        public SingleItemStyleConfig SingleBlogStyleConfig { get; set; }

        /// <summary>
        /// Starts the view model's location service only if it has not started; being async void,
        /// its caller cannot await it or see its exceptions.
        /// </summary>
        async void fx()
        {
            if (!ViewModel.mobileLocationService.HasStarted)
            {
                await ViewModel.mobileLocationService.Start();
            }
        }

        /// <summary>
        /// The order matters here: the layout must be set before any FindViewById, the views must
        /// be found before the customizable setters that touch them run, and the binding set is
        /// applied last, once every bound view and adapter exists.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);

            // HasInit is a shared flag, so the dialog library is initialised with an activity only
            // once, no matter how often this activity is created.
            if (!DialogsUtility.HasInit)
            {
                UserDialogs.Init(this);
                DialogsUtility.HasInit = true;
            }

            SetContentView(Resource.Layout.activity_customizable_mainfeed);

            // Push registration runs off the UI thread; any failure, including in the install-id
            // lookup, is only written to the console and does not stop the screen from loading.
            Task.Run(async () =>
            {
                try
                {

                    var idres = await AppCenter.GetInstallIdAsync();
                    PushInfo.PushId = idres.ToString();
                    await PushInfo.UpdatePushInfo();


                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }

            });

            // Starting the location service is posted to the UI thread and skipped when it is
            // already running.
            RunOnUiThread(async () =>
            {
                if (!ViewModel.mobileLocationService.HasStarted)
                {
                    await ViewModel.mobileLocationService.Start();
                }

            });

            // Single-layout defaults use a width of 1, a height of 260 for image styles and 80 for
            // the text-only venue style.
            SingleEventStyleConfig = new SingleItemStyleConfig
            {
                _UI_Item_Height = 260,
                _UI_Item_Width = 1,
                _UI_Style = "ImageAndTextV1"
            };

            SinglePerformerStyleConfig = new SingleItemStyleConfig
            {
                _UI_Item_Height = 260,
                _UI_Item_Width = 1,
                _UI_Style = "ImageAndTextV1"
            };

            SingleBlogStyleConfig = new SingleItemStyleConfig
            {
                _UI_Item_Height = 260,
                _UI_Item_Width = 1,
                _UI_Style = "ImageAndTextV1"
            };

            SingleVenueStyleConfig = new SingleItemStyleConfig
            {
                _UI_Item_Height = 80,
                _UI_Item_Width = 1,
                _UI_Style = "TextV2"
            };

            SinglePromoStyleConfig = new SingleItemStyleConfig
            {
                _UI_Item_Height = 260,
                _UI_Item_Width = 1,
                _UI_Style = "ImageAndTextV2"
            };

            // Multi-layout defaults use a width of 0.8 with 20 left and right insets and a 40
            // header; only item height and style change between item types.
            MultiEventStyleConfig = new MultiItemStyleConfig
            {
                _UI_Category_Height = 40,
                _UI_Category_Spacing = 10,
                _UI_Spacing_Between_Elements = 10,
                _UI_Item_Width = 0.8,
                _UI_Item_Height = 220,
                _UI_Collection_Item_Height = 220,
                _UI_Collection_Item_Spacing = 0,
                _UI_Collection_Item_Left_Inset = 20,
                _UI_Collection_Item_Right_Inset = 20,
                _UI_Header_Height = 40,
                _UI_Style = "ImageAndTextV1"
            };

            MultiPerformerStyleConfig = new MultiItemStyleConfig
            {
                _UI_Category_Height = 40,
                _UI_Category_Spacing = 10,
                _UI_Spacing_Between_Elements = 10,
                _UI_Item_Width = 0.8,
                _UI_Item_Height = 220,
                _UI_Collection_Item_Height = 220,
                _UI_Collection_Item_Spacing = 0,
                _UI_Collection_Item_Left_Inset = 20,
                _UI_Collection_Item_Right_Inset = 20,
                _UI_Header_Height = 40,
                _UI_Style = "ImageAndTextV1"
            };

            MultiBlogStyleConfig = new MultiItemStyleConfig
            {
                _UI_Category_Height = 40,
                _UI_Category_Spacing = 10,
                _UI_Spacing_Between_Elements = 10,
                _UI_Item_Width = 0.8,
                _UI_Item_Height = 260,
                _UI_Collection_Item_Height = 260,
                _UI_Collection_Item_Spacing = 0,
                _UI_Collection_Item_Left_Inset = 20,
                _UI_Collection_Item_Right_Inset = 20,
                _UI_Header_Height = 40,
                _UI_Style = "ImageAndTextV1"
            };

            MultiVenueStyleConfig = new MultiItemStyleConfig
            {
                _UI_Category_Height = 40,
                _UI_Category_Spacing = 10,
                _UI_Spacing_Between_Elements = 10,
                _UI_Item_Width = 0.8,
                _UI_Item_Height = 80,
                _UI_Collection_Item_Height = 80,
                _UI_Collection_Item_Spacing = 0,
                _UI_Collection_Item_Left_Inset = 20,
                _UI_Collection_Item_Right_Inset = 20,
                _UI_Header_Height = 40,
                _UI_Style = "TextV2"
            };

            MultiPromoStyleConfig = new MultiItemStyleConfig
            {
                _UI_Category_Height = 40,
                _UI_Category_Spacing = 10,
                _UI_Spacing_Between_Elements = 10,
                _UI_Item_Width = 0.8,
                _UI_Item_Height = 260,
                _UI_Collection_Item_Height = 260,
                _UI_Collection_Item_Spacing = 0,
                _UI_Collection_Item_Left_Inset = 20,
                _UI_Collection_Item_Right_Inset = 20,
                _UI_Header_Height = 40,
                _UI_Style = "ImageAndTextV1"
            };

            search_bar_toolbar = FindViewById<UISearchBarCustomizable>(Resource.Id.search_bar_toolbar);

            // SetFocusable with a ViewFocusability value exists only from API 26, so older devices
            // fall back to the boolean Focusable property.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                search_bar_toolbar.SearchView.SetFocusable(ViewFocusability.NotFocusable);
            }
            else
            {
                search_bar_toolbar.SearchView.Focusable = false;
            }

            search_bar_toolbar.SearchView.QueryHint = "Search for events...";

            // Set before expanding the search view so that focus changes caused by setup do not
            // open the search page; OnResume clears it again.
            isSettingUpActivity = true;

            // Expanding the search view and turning off iconified mode makes it show as a full
            // search field instead of an icon.
            search_bar_toolbar.SearchView.OnActionViewExpanded();
            search_bar_toolbar.SearchView.Iconified = false;

            search_bar_toolbar._UI_Search_Icon_Color = Color.LightGray.ToHexString();

            // From here on, invoking SetupFeedSegment sizes the segment indicator line.
            SetupFeedSegment += MainFeedCustomizableView_SetupFeedSegment;





            navbar = FindViewById<NavbarToolbar>(Resource.Id.navbar_toolbar);

            // The nav bar's right button serves as the profile button and its left button as the
            // referral button; the Click bindings below depend on this mapping.
            ProfileButton = navbar.RightButton;
            ReferralButton = navbar.LeftButton;

            ProfileButton._UI_Color = Resource.Color.SELLATIXWhite.ToHexString();
            ReferralButton._UI_Color = Resource.Color.SELLATIXWhite.ToHexString();

            refreshControl = FindViewById<MvxUIRefreshControlCustomizable>(Resource.Id.refresh_control);
            refreshControl.SetColorSchemeResources(Resource.Color.SELLATIXBlue);

            locationButtonView = FindViewById<LocationButtonView>(Resource.Id.locationButtonView);

            locationButtonNavbarView = FindViewById<LocationButtonNavbarView>(Resource.Id.locationButtonNavbarView);

            SegmentLineIndicatorView = FindViewById<LinearLayout>(Resource.Id.segment_line_indicator_holder);
            SegmentLineIndicator = FindViewById<UIViewCustomizable>(Resource.Id.segment_line_indicator);

            feedtypeRecyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.feedtype_recyclerview);
            feedtypeRecyclerView.name = "FeedTypeRecyclerView";
            feedtypeRecyclerView.isDebug = false;

            // The feed list gets its own pool of recycled views, built with the "feedtype" name.
            var _sharedPool = new RecycledViewPoolExtended("feedtype", false);
            feedtypeRecyclerView.SetRecycledViewPool(_sharedPool);

            var feedtypeverticalSpace = new RecyclerViewVerticalSpacing(Resource.Dimension.TwoElementSpacingMax);

            feedtypeRecyclerView.AddItemDecoration(feedtypeverticalSpace);
            SegmentLineIndicatorView.SetBackgroundColor(Color.White);
            // The adapter gets the same spacing decoration that was added to the list.
            var feedTypeAdapter = new FeedTypeAdapter(this, (IMvxAndroidBindingContext)BindingContext, feedtypeverticalSpace, "FeedTypeAdapter");

            feedtypeRecyclerView.Adapter = feedTypeAdapter;

            


            // The scroll listener gets this activity so it can reach the view's members while the
            // feed scrolls.
            feedtypeRecyclerView.AddOnScrollListener(new MainFeedScrollListener(this));

            FeedSegmentBottomBorderView = FindViewById<View>(Resource.Id.feed_segment_line_bottom_indicator);

            MainFeedTypeCategoryToolbar = FindViewById<CollapsingToolbarLayout>(Resource.Id.MainFeedTypeCategoryToolbar);
            segmentSourceRecyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.segmentsource_recyclerview);
            segmentSourceRecyclerView.name = "SegmentSourceRecyclerView";
            segmentSourceRecyclerView.isDebug = false;
            // The horizontal segment list is marked fixed size, so changes to its items do not
            // make it measure itself again.
            segmentSourceRecyclerView.HasFixedSize = true;
            segmentSourceRecyclerView.Layoutmanager.Orientation = OrientationHelper.Horizontal;

            var feedSegmentSourceAdapter = new FeedSegmentSourceAdapter((IMvxAndroidBindingContext)BindingContext, this, "FeedSegmentSourceAdapter");
            segmentSourceRecyclerView.Adapter = feedSegmentSourceAdapter;

            // The segment strip starts hidden and the indicator line gone; the strip appears once
            // IsFeedSegmentLoaded is bound true, and the line once SetupFeedSegment runs with a
            // multi-segment format.
            IsFeedSegmentHidden = true;
            IsFeedSegmentLineNeedSetup = true;
            SegmentLineIndicator.Visibility = ViewStates.Gone;

            LoadingIndicator loader = new LoadingIndicator(this);

            // Runs the setter, which needs segmentSourceRecyclerView, found above.
            _UI_FeedSegment_Background_Color = "#ffffff";

            _UI_Show_Location_Button = false;
            // Runs the setter, which hides the referral button and the centre logo, so both must
            // already have been looked up.
            _UI_Show_Location_Navbar_Button = true;
            locationButtonNavbarView.Visibility = ViewStates.Visible;

            // Pairs this activity, nav-bar parts, search bar, adapter, indicators and each style
            // config with the string key used to customise it.
            this.AddCustomizableUIObjects(new List<CustomizableUIObject>()
            {
               new CustomizableUIObject(this, "general_setting"),
               new CustomizableUIObject(navbar.CenterNavImage, "nav_logo_image"),
                 new CustomizableUIObject(ProfileButton, "profile_button"),
                 new CustomizableUIObject(ReferralButton, "referral_button"),
                 new CustomizableUIObject(search_bar_toolbar, "main_search_button"),
                 new CustomizableUIObject(feedTypeAdapter, "main_feed_item"),
                 new CustomizableUIObject(locationButtonView, "location_button"),
                 new CustomizableUIObject(locationButtonNavbarView, "location_navbar_button"),
                 new CustomizableUIObject(SegmentLineIndicator, "feed_segment_indicator"),
                 new CustomizableUIObject(refreshControl, "refresh_indicator"),
                 new CustomizableUIObject(loader, "loading_indicator"),
                new CustomizableUIObject(SingleBlogStyleConfig, "single_blog_style"),
                new CustomizableUIObject(MultiBlogStyleConfig, "multi_blog_style"),

                 new CustomizableUIObject(SingleEventStyleConfig, "single_event_style"),
                 new CustomizableUIObject(MultiEventStyleConfig, "multi_event_style"),

                 new CustomizableUIObject(SingleVenueStyleConfig, "single_venue_style"),
                 new CustomizableUIObject(MultiVenueStyleConfig, "multi_venue_style"),

                 new CustomizableUIObject(SinglePerformerStyleConfig, "single_performer_style"),
                 new CustomizableUIObject(MultiPerformerStyleConfig, "multi_performer_style"),

                 new CustomizableUIObject(SinglePromoStyleConfig, "single_promo_style"),
                 new CustomizableUIObject(MultiPromoStyleConfig, "multi_promo_style")

            });

            // The bindings connect clicks to view-model commands and keep the location text,
            // refresh state, loading state, segment-loaded flag and both item lists in step with
            // the view model.
            var set = this.CreateBindingSet<MainFeedCustomizableView, MainFeedCustomizableViewModel>();

            set.Bind(this)
               .For(v => v.ShowSearchPageCommand)
               .To(vm => vm.ShowSearchPageCommand);

            set.Bind(locationButtonView.locationButton)
                .For("Click")
                .To(vm => vm.ShowLocationSelectionCommand);

            set.Bind(locationButtonView).For(v => v.LocationText)
                .To(vm => vm.LocationText);

            set.Bind(locationButtonNavbarView.locationView)
                .For("Click")
                .To(vm => vm.ShowLocationSelectionCommand);

            set.Bind(locationButtonNavbarView).For(v => v.LocationText)
                .To(vm => vm.LocationText);

            set.Bind(ReferralButton)
                .For("Click")
                .To(vm => vm.ShowReferralPageCommand);

            set.Bind(ProfileButton)
                .For("Click")
                .To(vm => vm.ShowProfilePageCommand);

            // The spinner follows IsBusy, and pulling to refresh runs ReloadCommand.
            set.Bind(refreshControl).For(r => r.Refreshing)
                .To(vm => vm.IsBusy);

            set.Bind(refreshControl).For(r => r.RefreshCommand)
                .To(vm => vm.ReloadCommand);

            set.Bind(feedTypeAdapter).For(v => v.ItemsSource)
                .To(vm => vm.FeedTypes);
            
            set.Bind(loader).For(v => v.IsLoading).To(vm => vm.IsInitializing);

            // Through this binding, the view model turning IsFeedSegmentLoaded on reveals the
            // segment toolbar via the property setter.
            set.Bind(this).For(v => v.IsFeedSegmentLoaded).To(vm => vm.IsFeedSegmentLoaded);

            set.Bind(feedSegmentSourceAdapter).For(r => r.ItemsSource)
                .To(vm => vm.FeedSegments);

            set.Apply();

        }
        /// <summary>
        /// Left empty and base is not called, so the back button does nothing on this screen and
        /// does not close the activity.
        /// </summary>
        public override void OnBackPressed()
        {

        }
        /// <summary>
        /// The focus handler is attached and focus is cleared while isSettingUpActivity is still
        /// true, so the focus changes made during resume cannot open the search page; only then is
        /// the flag cleared.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            search_bar_toolbar.SearchEditText.FocusChange += SearchEditText_FocusChange;
            search_bar_toolbar.SearchEditText.ClearFocus();
            search_bar_toolbar.SearchEditText.ClearFocus();
            isSettingUpActivity = false;

        }
        /// <summary>
        /// Reverses OnResume: the flag blocks navigation again and the handler is detached, so each
        /// resume adds exactly one subscription.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();


            isSettingUpActivity = true;

            search_bar_toolbar.SearchEditText.FocusChange -= SearchEditText_FocusChange;
        }

        /// <summary>
        /// Any focus the search field gains is dropped at once, so the search bar works as a button
        /// that opens the search page.
        /// </summary>
        private void SearchEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                search_bar_toolbar.SearchEditText.ClearFocus();
                search_bar_toolbar.SearchView.ClearFocus();
                search_bar_toolbar.SearchView.Elevation = 0;

                // Navigation is skipped while the activity is setting up or paused, and before the
                // command has been bound.
                if (!isSettingUpActivity && ShowSearchPageCommand != null)
                {
                    ShowSearchPageCommand.Execute();
                }
            }
        }

        /// <summary>
        /// Results are forwarded to the permissions plugin first so that its pending permission
        /// requests can complete, then passed on to the base class.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
