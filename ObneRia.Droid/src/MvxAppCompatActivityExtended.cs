/*
 * Base activities, one plain and one generic over a view model, that let the shared UI
 * customization system restyle their screens. Both keep a CustomizableUIObjects and the last
 * CustomizedUIObjects, and apply the latter only once the customizable objects are flagged as
 * created. SetContentView caches the navigation bar, search bar and app bar views from the new
 * layout. The _UI_ string properties then push colors and the status bar style onto whichever of
 * those views were found. The two classes mostly repeat the same logic; among the differences, the
 * generic one skips the search bar on the main feed view and sets the status bar color only when a
 * bar view was found.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V7.AppCompat;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace ObneRia.Droid
{
    public abstract class MvxAppCompatActivityExtended : MvxAppCompatActivity, IViewControllerExtended, IUICustomizable
    {
        /// <summary>
        /// Backing field for CustomizedUIObjects. It never becomes null through the property,
        /// because the setter ignores null.
        /// </summary>
        private CustomizedUIObjects customizedUIObjects;

        /// <summary>
        /// View references cached by SetContentView; they are null until a layout containing them
        /// has been set, and the _UI_ setters check the ones they use for null before touching
        /// them.
        /// </summary>
        private FrameLayout NavFrame;
        private ImageButton NavCloseButton;
        private TextView NavTitle;
        private UISearchBarCustomizable search_bar_toolbar;
        private Toolbar toolbar;
        private AppBarLayout appBarLayout;

        #region Constructors

        /// <summary>
        /// IsCustomizableUIObjectsCreated is still false at this point, so assigning the new empty
        /// CustomizedUIObjects only stores it and applies nothing.
        /// </summary>
        public MvxAppCompatActivityExtended() : base()
        {
            CustomizableUIObjects = new CustomizableUIObjects();
            CustomizedUIObjects = new CustomizedUIObjects();
        }

        /// <summary>
        /// Constructor the Xamarin runtime uses when wrapping an existing Java instance; it sets up
        /// the same two customization objects as the default constructor.
        /// </summary>
        protected MvxAppCompatActivityExtended(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(
                javaReference, transfer)
        {
            CustomizableUIObjects = new CustomizableUIObjects();
            CustomizedUIObjects = new CustomizedUIObjects();
        }

        #endregion

        #region IViewModelExtended Implementation

        public CustomizableUIObjects CustomizableUIObjects { get; }

        /// <summary>
        /// A non-null value is stored and applied at once only when it has entries and the
        /// customizable objects already exist; otherwise it is only stored. A null value is ignored
        /// and the previous one kept.
        /// </summary>
        public CustomizedUIObjects CustomizedUIObjects
        {
            get => customizedUIObjects;
            set
            {
                if (value == null) return;
                customizedUIObjects = value;

                if (!customizedUIObjects.IsEmpty() && IsCustomizableUIObjectsCreated)
                    CustomizableUIObjects.Customize(customizedUIObjects);
            }
        }

        public IMvxAsyncCommand OnCustomizableUIObjectAddedCommand { get; set; }
        /// <summary>
        /// Gates the CustomizedUIObjects setter; while it is false, assigned customizations are
        /// stored without being applied.
        /// </summary>
        public bool IsCustomizableUIObjectsCreated { get; set; }
        public IMvxAsyncCommand<CustomizedUIObjects> CreateCustomizableUIPropertiesCommand { get; set; }

        #endregion

        #region Life Cycles

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.CreateBindingSetCommon<MvxAppCompatActivityExtended, MvxViewModelExtended>(this);
            this.TrackEvent("Loaded");
        }

        /// <summary>
        /// NavFrame, toolbar and appBarLayout are looked up again on each call. The type-checked
        /// fields keep their previous value when the new layout lacks that view. Properties set
        /// before this call are not reapplied to the newly found views.
        /// </summary>
        public override void SetContentView(int layoutResId)
        {
            base.SetContentView(layoutResId);
            // NavBar
            NavFrame = FindViewById<FrameLayout>(Resource.Id.NavFrame);

            // The type test leaves the field unassigned when the id is missing or names a view of
            // another type.
            if (FindViewById(Resource.Id.NavCloseButton) is ImageButton)
                NavCloseButton = FindViewById<ImageButton>(Resource.Id.NavCloseButton);

            if (FindViewById(Resource.Id.NavTitle) is TextView)
                NavTitle = FindViewById<TextView>(Resource.Id.NavTitle);

            // SearchBar

            if (FindViewById(Resource.Id.search_bar_toolbar) is UISearchBarCustomizable)
                search_bar_toolbar = FindViewById<UISearchBarCustomizable>(Resource.Id.search_bar_toolbar);

            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            appBarLayout = FindViewById<AppBarLayout>(Resource.Id.appBarLayout);
        }

        #endregion

        #region IUICustomizable Implementation

        public IMvxInteraction<AnalyticsObject> SendAnalytics { get; set; }

        private string _UI_navigationBar_Color = null;

        /// <summary>
        /// The status bar color is set on every call, before any view. When a search bar is cached,
        /// it takes the color instead of NavFrame, and the app bar is colored in either case.
        /// Example: a layout with a search bar and an app bar but no NavFrame colors the status
        /// bar, the search bar background and the app bar. Color.ParseColor expects a form such as
        /// #RRGGBB or #AARRGGBB.
        /// </summary>
        public string _UI_NavigationBar_Color
        {
            get => _UI_navigationBar_Color;
            set
            {
                _UI_navigationBar_Color = value;
                this.SetStatusBarColor(_UI_navigationBar_Color.ToColor());
                if (search_bar_toolbar != null)
                {
                    search_bar_toolbar._UI_Background_Color = _UI_navigationBar_Color;
                }
                else if (NavFrame != null)
                {
                    NavFrame.SetBackgroundColor(Color.ParseColor(_UI_navigationBar_Color));
                }
                
                
                if(appBarLayout != null)
                {
                    this.SetStatusBarColor(_UI_navigationBar_Color.ToColor());
                    appBarLayout.SetBackgroundColor(Color.ParseColor(_UI_navigationBar_Color));
                }
            }
        }

        private string _UI_navigationBar_Text_Color = null;

        /// <summary>
        /// Applies the color to the title text and tints the close button icon with it through a
        /// color filter; views missing from the layout are skipped.
        /// </summary>
        public string _UI_NavigationBar_Text_Color
        {
            get => _UI_navigationBar_Text_Color;
            set
            {
                _UI_navigationBar_Text_Color = value;
                if (NavTitle != null)
                {
                    NavTitle.SetTextColor(_UI_navigationBar_Text_Color.ToColor());
                }

                if (NavCloseButton != null)
                {
                    NavCloseButton.SetColorFilter(_UI_navigationBar_Text_Color.ToColor()); 
                }
            }
        }

        private string _UI_background_Color = null;

        /// <summary>
        /// Colors the first child of the window's content frame, which is the root view of the
        /// layout passed to SetContentView. When the frame has no child yet, nothing is colored,
        /// but the value is still stored.
        /// </summary>
        public string _UI_Background_Color
        {
            get => _UI_background_Color;
            set
            {
                _UI_background_Color = value;
                var view = (ViewGroup) Window.DecorView.RootView.FindViewById(Android.Resource.Id.Content);
                var rootView = (ViewGroup) view.GetChildAt(0);
                if (rootView != null) rootView.SetBackgroundColor(Color.ParseColor(_UI_background_Color));
            }
        }

        /// <summary>
        /// Starts as the name of the Default style, so the getter returns a parseable value before
        /// any set.
        /// </summary>
        private string _UI_statusbar_Style = ViewUtils.UIStatusBarStyle.Default.ToString();

        public virtual string _UI_Statusbar_Style
        {
            get => _UI_statusbar_Style;
            set
            {
                // Only names that Enum.TryParse accepts for UIStatusBarStyle are stored and
                // applied; any other value is ignored and the previous style is kept. This
                // overload is case-sensitive, so "Default" is accepted and "default" is ignored.
                // The original string, not the parsed value, is passed on.
                if (Enum.TryParse (value, out ViewUtils.UIStatusBarStyle style))
                {
                    _UI_statusbar_Style = value;
                    this.SetStatusBarStyle(_UI_statusbar_Style);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Same customization surface as the non-generic class, for activities bound to a typed view
    /// model that implements IMvxViewModelExtended.
    /// </summary>
    public abstract class MvxAppCompatActivityExtended<TViewModel> : MvxAppCompatActivity<TViewModel>,
        IViewControllerExtended, IUICustomizable
        where TViewModel : class, IMvxViewModelExtended
    {
        private CustomizedUIObjects customizedUIObjects;

        private FrameLayout NavFrame;
        private ImageButton NavCloseButton;
        private TextView NavTitle;
        private UISearchBarCustomizable search_bar_toolbar;
        private AppBarLayout appBarLayout;

        #region Constructors

        public MvxAppCompatActivityExtended() : base()
        {
            CustomizableUIObjects = new CustomizableUIObjects();
            CustomizedUIObjects = new CustomizedUIObjects();
        }

        protected MvxAppCompatActivityExtended(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(
                javaReference, transfer)
        {
            CustomizableUIObjects = new CustomizableUIObjects();
            CustomizedUIObjects = new CustomizedUIObjects();
        }
        #endregion

        #region IViewModelExtended Implementation

        public CustomizableUIObjects CustomizableUIObjects { get; }

        /// <summary>
        /// Same rules as the non-generic setter: null is ignored, and the value is applied
        /// immediately only when it is non-empty and IsCustomizableUIObjectsCreated is true.
        /// </summary>
        public CustomizedUIObjects CustomizedUIObjects
        {
            get => customizedUIObjects;
            set
            {
                if (value == null) return;
                customizedUIObjects = value;

                if (!customizedUIObjects.IsEmpty() && IsCustomizableUIObjectsCreated)
                    CustomizableUIObjects.Customize(customizedUIObjects);
            }
        }

        public IMvxAsyncCommand OnCustomizableUIObjectAddedCommand { get; set; }
        public bool IsCustomizableUIObjectsCreated { get; set; }
        public IMvxAsyncCommand<CustomizedUIObjects> CreateCustomizableUIPropertiesCommand { get; set; }
        #endregion
        
        #region Life Cycles

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.CreateBindingSetCommon<MvxAppCompatActivityExtended<TViewModel>, MvxViewModelExtended>(this);
            this.TrackEvent("Loaded");
        }

        /// <summary>
        /// Unlike the non-generic version, no toolbar is cached. The search bar is also skipped
        /// when this activity is a MainFeedCustomizableView, so on that screen the navigation bar
        /// color goes to NavFrame and the app bar instead of the search bar.
        /// </summary>
        public override void SetContentView(int layoutResId)
        {
            base.SetContentView(layoutResId);
            // NavBar
            NavFrame = FindViewById<FrameLayout>(Resource.Id.NavFrame);

            if (FindViewById(Resource.Id.NavCloseButton) is ImageButton)
                NavCloseButton = FindViewById<ImageButton>(Resource.Id.NavCloseButton);

            if (FindViewById(Resource.Id.NavTitle) is TextView)
                NavTitle = FindViewById<TextView>(Resource.Id.NavTitle);

            // SearchBar
            if (!(this is Views.MainFeedCustomizableView) &&
                FindViewById(Resource.Id.search_bar_toolbar) is UISearchBarCustomizable)
                search_bar_toolbar = FindViewById<UISearchBarCustomizable>(Resource.Id.search_bar_toolbar);

            appBarLayout = FindViewById<AppBarLayout>(Resource.Id.appBarLayout);
        }

        #endregion

        #region IUICustomizable Implementation

        public IMvxInteraction<AnalyticsObject> SendAnalytics { get; set; }

        string _UI_navigationBar_Color = null;

        /// <summary>
        /// The status bar is recolored only when a search bar, NavFrame or app bar was cached; with
        /// none of them, the value is only stored. The property is virtual, so subclasses may
        /// replace this behavior.
        /// </summary>
        public virtual string _UI_NavigationBar_Color
        {
            get => _UI_navigationBar_Color;
            set
            {
                _UI_navigationBar_Color = value;
                if (search_bar_toolbar != null)
                {
                    this.SetStatusBarColor(_UI_navigationBar_Color.ToColor());
                    search_bar_toolbar._UI_Background_Color = _UI_navigationBar_Color;
                }
                else if (NavFrame != null)
                {
                    this.SetStatusBarColor(_UI_navigationBar_Color.ToColor());
                    NavFrame.SetBackgroundColor(Color.ParseColor(_UI_navigationBar_Color));
                }
                
                // Runs after the search bar or NavFrame branch, so the status bar may be set twice
                // to the same color.
                if(appBarLayout != null)
                {
                    this.SetStatusBarColor(_UI_navigationBar_Color.ToColor());
                    appBarLayout.SetBackgroundColor(Color.ParseColor(_UI_navigationBar_Color));
                }
            }
        }

        string _UI_navigationBar_Text_Color = null;

        public string _UI_NavigationBar_Text_Color
        {
            get => _UI_navigationBar_Text_Color;
            set
            {
                _UI_navigationBar_Text_Color = value;
                if (NavTitle != null)
                    NavTitle.SetTextColor(_UI_navigationBar_Text_Color.ToColor());

                if (NavCloseButton != null)
                    NavCloseButton.SetColorFilter(_UI_navigationBar_Text_Color.ToColor());
            }
        }

        string _UI_background_Color = null;

        /// <summary>
        /// Virtual here; this base behavior colors the root of the current layout, as in the
        /// non-generic class.
        /// </summary>
        public virtual string _UI_Background_Color
        {
            get => _UI_background_Color;
            set
            {
                _UI_background_Color = value;
                var view = (ViewGroup) Window.DecorView.RootView.FindViewById(Android.Resource.Id.Content);
                var rootView = (ViewGroup) view.GetChildAt(0);
                if (rootView != null) rootView.SetBackgroundColor(Color.ParseColor(_UI_background_Color));
            }
        }

        string _UI_statusbar_Style = ViewUtils.UIStatusBarStyle.Default.ToString();

        public virtual string _UI_Statusbar_Style
        {
            get => _UI_statusbar_Style;
            set
            {
                if (Enum.TryParse (value, out ViewUtils.UIStatusBarStyle style))
                {
                    _UI_statusbar_Style = value;
                    this.SetStatusBarStyle(_UI_statusbar_Style);
                }
            }
        }

        #endregion
    }

}
