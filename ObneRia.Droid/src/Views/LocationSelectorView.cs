/*
 * Shows a searchable list of locations bound to LocationSelectorViewModel. OnCreate inflates the
 * layout, styles the search bar, attaches a LocationItemAdapter to the recycler view, registers
 * views for UI customization and binds them. The view model drives the list items, search query,
 * loading state, empty-result text and two visibility flags, which reach the Android views through
 * this activity's IsTableHidden and HideNoSearchResultsIndicator setters. A focus handler on the
 * search text field is attached in OnResume and removed in OnPause, so it only runs while the
 * activity is in the foreground.
 */
using System;
using Android.App;
using MvvmCross.Platform;
using MvvmCross.Droid.Support.V7.AppCompat;
using ObneRia.Core.ViewModels;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.BindingContext;
using System.Timers;
using Android.Support.V7.Widget;
using Android.Support.V4.Widget;
using ObneRia.Core.Models;
using System.Collections.Generic;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding;
using Android.Graphics;
using Android.Graphics.Drawables;
using ObneRia.Core.Services;
using Android.Content;
using Android.Content.PM;
using Com.Airbnb.Lottie;
using Android.Views.InputMethods;
using Plugin.CurrentActivity;
using MvvmCross;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = 2130771978, ExitAnimation = 2130771979)]
    [Activity(Label = "LocationSelectorView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LocationSelectorView : MvxAppCompatActivityExtended, IUICustomizable
    {

        private LabelCustomizable noLocationIndicator;
        private MvxRecyclerViewExtended locationRecyclerView;
        private Android.Widget.EditText SearchEditText;
        private UISearchBarCustomizable search_bar_toolbar;
        private Android.Support.V7.Widget.SearchView searchbar;



        /// <summary>
        /// Backing fields for the two bound visibility flags; they are written only through their
        /// property setters, which also update the views.
        /// </summary>
        private bool isTableHidden;
        private bool hideNoSearchResultsIndicator;

        private string _UI_background_Color;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.LocationSelectorView);
            var cancelButton = FindViewById<Android.Widget.TextView>(Resource.Id.cancelButton);
            noLocationIndicator = FindViewById<LabelCustomizable>(Resource.Id.noLocationTextCustomizable);
            locationRecyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.locationRecyclerView);
            // The search text field is looked up from the whole content view; OnResume and OnPause
            // rely on it being non-null.
            SearchEditText = FindViewById<Android.Widget.EditText>(Resource.Id.search_src_text);
            search_bar_toolbar = FindViewById<UISearchBarCustomizable>(Resource.Id.search_bar_toolbar);

            // The SearchView is taken from the toolbar before binding, because the SearchText
            // binding below targets it.
            searchbar = search_bar_toolbar.SearchView;
            searchbar.Elevation = 0;
            search_bar_toolbar._UI_Search_Icon_Color = Color.LightGray.ToHexString();
            search_bar_toolbar._UI_Show_Cancel_Button = true;
            search_bar_toolbar._UI_Text_Color = Color.LightGray.ToHexString();
            search_bar_toolbar._UI_Background_Color = Color.White.ToHexString();
            //To bind the MvxRecyclerView with adapter and a item of RecyclerView later in detail
            locationRecyclerView.name = "LocationItemRecyclerView";
            locationRecyclerView.isDebug = false;
            locationRecyclerView.HasFixedSize = true;
            // The adapter reuses the activity's binding context, from which OnCreateViewHolder
            // derives a separate context for each row.
            var mAdapter = new LocationItemAdapter((IMvxAndroidBindingContext)BindingContext,"LocationItemAdapter",false);
            locationRecyclerView.Adapter = mAdapter;


            // The loading indicator exists only in code, reached through UI customization and the
            // IsLoading binding.
            var loadingIndicator = new LoadingIndicator(this);

            this.AddCustomizableUIObjects(new List<CustomizableUIObject> {
                new CustomizableUIObject(search_bar_toolbar,"search_bar"),
                new CustomizableUIObject(noLocationIndicator,"nolocations_label"),
                new CustomizableUIObject(loadingIndicator,"loading_indicator"),
                new CustomizableUIObject(this, "general_setting")
            });
            //Binding RecyclerView
            var set = this.CreateBindingSet<LocationSelectorView, LocationSelectorViewModel>();
            // The IsTableHidden and HideNoSearchResultsIndicator bindings call setters that touch
            // locationRecyclerView and noLocationIndicator, so those fields must be assigned
            // before Apply runs.
            set.Bind(this).For(v => v.IsTableHidden).To(vm => vm.IsTableHidden);
            set.Bind(cancelButton).For("Click").To(ViewModel => ViewModel.CancelCommand);
            //Bind With Search Bar
            set.Bind(searchbar).For(s => s.Query).To(vm => vm.SearchText);
            set.Bind(mAdapter).For(v => v.ItemsSource).To(vm => vm.Locations);
            set.Bind(loadingIndicator).For(v => v.IsLoading).To(vm => vm.IsLoading);
            set.Bind(noLocationIndicator).For(l => l.Text).To(vm => vm.NoLocationIndicatorText);
            set.Bind(this).For(v => v.HideNoSearchResultsIndicator).To(vm => vm.HideNoSearchResultsIndicator);

            // Nothing declared on the set takes effect until Apply, so every Bind call must come
            // before this line.
            set.Apply();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Subscribing here and unsubscribing in OnPause keeps exactly one handler attached
            // across repeated pause and resume cycles.
            SearchEditText.FocusChange += SearchEditText_FocusChange;
        }
        protected override void OnPause()
        {
            base.OnPause();
            SearchEditText.FocusChange -= SearchEditText_FocusChange;
        }

        private void SearchEditText_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // Focusing the field resets the elevation to 0, the same value set in OnCreate, so
                // the search bar keeps no shadow.
                searchbar.Elevation = 0;
            }
        }
        public bool IsTableHidden
        {
            get { return isTableHidden; }
            set
            {
                isTableHidden = value;
                // Gone removes the list from layout entirely rather than leaving an empty gap. For
                // example, true hides the list and false shows it.
                locationRecyclerView.Visibility = isTableHidden ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
            }
        }

        public bool HideNoSearchResultsIndicator
        {
            get
            {
                return hideNoSearchResultsIndicator;
            }
            set
            {
                hideNoSearchResultsIndicator = value;
                // Works the same way as IsTableHidden, but the flag controls the "no locations"
                // label instead of the list.
                noLocationIndicator.Visibility = hideNoSearchResultsIndicator ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
            }
        }
        public String _UI_Background_Color
        {
            set
            {
                _UI_background_Color = value;
                // The background colour is applied to the recycler view only, not to the
                // activity's root layout.
                locationRecyclerView.SetBackgroundColor(ColorExtensions.ToColor(_UI_background_Color));
            }
            get
            {
                return _UI_background_Color;
            }
        }
    }

}
