/*
 * Sets up the portrait main feed screen. On creation it initialises the dialog helper once,
 * registers the install id for push on a background task, and starts the location service if it is
 * not already running. It then wires the search bar, toolbar buttons, pull-to-refresh control,
 * location button and feed-type list to the view model through one binding set. The search bar
 * never takes input here: gaining focus runs ShowSearchPageCommand instead, except during a
 * one-second window while the bar is expanded in code. Permission results go to the Permissions
 * plugin before the base handling.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ObneRia.Core;
using ObneRia.Core.ViewModels;
using Plugin.CurrentActivity;
using System.Threading.Tasks;
using Android.Support.V4.Widget;
using ObneRia.Core.HelperClasses;

using System.Collections.Generic;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using SearchView = Android.Support.V7.Widget.SearchView;
using Android.Net;
using Acr.UserDialogs;
using MvvmCross.Core;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using ObneRia.Core.Services;
using Microsoft.AppCenter.Analytics;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.slide_in_right, ExitAnimation = Resource.Animation.slide_out_left)]
    [Activity(Label = "MainFeedView", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainFeedView : MvxAppCompatActivityExtended<MainFeedViewModel>
    {
        public string _UI_NavigationBar_Color { get; set; } = "#FFFFFF";

        /// <summary>
        /// Filled by the binding below from the view model's command and null until the binding set
        /// is applied, which is why the focus handler checks it for null.
        /// </summary>
        public MvxAsyncCommand ShowSearchPageCommand { get; set; }

        #region Associated Views
        public LocationButtonView locationButtonView;
        #endregion

        /// <summary>
        /// True only for the first second after the search bar is expanded in OnCreate, so a focus
        /// gain during that setup does not open the search page.
        /// </summary>
        private bool isSettingUpActivity = false;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // INIT DIALOG UTILITY
            if (!DialogsUtility.HasInit)
            {
                // UserDialogs is initialised with this activity only the first time; the shared
                // flag stops later creations of this screen from initialising it again.
                UserDialogs.Init(this);
                DialogsUtility.HasInit = true;
            }

            SetContentView(Resource.Layout.main_feed_page);

            // Runs off the UI thread so awaiting the install id and the push update does not hold
            // up OnCreate; any failure is only written to the console.
            Task.Run(async () => {
                try
                {
                    var id = await AppCenter.GetInstallIdAsync();
                    PushInfo.PushId = id.ToString();

                    await PushInfo.UpdatePushInfo();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            });
            
            // The lambda is async void, so OnCreate carries on without waiting for Start to
            // finish.
            RunOnUiThread(async () => {
                if (!ViewModel.mobileLocationService.HasStarted)
                {
                    await ViewModel.mobileLocationService.Start();
                }
            });
            
            var uiSearchBar = FindViewById<UISearchBarCustomizable>(Resource.Id.main_search_bar);
            var searchbar = uiSearchBar.SearchView;

            // API level 26 and later use the focusability enum; older levels use the boolean
            // property.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                searchbar.SetFocusable(ViewFocusability.NotFocusable);
            }
            else
            {
                searchbar.Focusable = false;
            }

            searchbar.QueryHint = "Search for events...";

            searchbar.SetOnQueryTextFocusChangeListener(new OnFocusChangeListener((v, hasFocus) =>
            {
                // Focus is dropped at once, so the bar acts like a button: each focus gain opens
                // the search page unless setup is still running or the command is not yet bound.
                if (hasFocus)
                {
                    searchbar.ClearFocus();
                    searchbar.Elevation = 0;

                    if (!isSettingUpActivity && ShowSearchPageCommand != null)
                    {
                        ShowSearchPageCommand.Execute();
                    }
                }
            }));

            // Set before expanding the bar so any focus gain it causes is ignored; the handler
            // posted below clears the flag after 1000 ms.
            isSettingUpActivity = true;
            searchbar.OnActionViewExpanded();
            searchbar.Iconified = false;

            new Handler().PostDelayed(delegate {
                isSettingUpActivity = false;
            }, 1000);


            var uiNavBar = FindViewById<NavbarToolbar>(Resource.Id.main_feed_toolbar);
            var uiNavButtonRight = uiNavBar.RightButton;
            var uiNavButtonLeft = uiNavBar.LeftButton;
            
            var refreshLayout = FindViewById<MvxUIRefreshControlCustomizable>(Resource.Id.feed_refreshLayout);
            refreshLayout.SetColorSchemeResources(Resource.Color.colorPrimary);

            locationButtonView = FindViewById<LocationButtonView>(Resource.Id.main_feed_location_view);

            var recyclerView_feedTypes = FindViewById<MvxRecyclerViewExtended>(Resource.Id.main_feed_recyclerView);
            recyclerView_feedTypes.name = "FeedTypeRecyclerView";
            recyclerView_feedTypes.isDebug = false;

            recyclerView_feedTypes.HasFixedSize = true;
            // Zero spacing between items; the same decoration instance is also handed to the
            // adapter.
            var recyclerItemDecoration = new RecyclerViewVerticalSpacing(Resource.Dimension.dp0);
            recyclerView_feedTypes.AddItemDecoration(recyclerItemDecoration);


            // The adapter shares the activity's binding context, and its items arrive through the
            // FeedTypes binding below.
            var feedTypesAdapter = new FeedTypeAdapter(null, (IMvxAndroidBindingContext)BindingContext, recyclerItemDecoration, "FeedTypeAdapter", false);

            recyclerView_feedTypes.Adapter = feedTypesAdapter;

            recyclerView_feedTypes.AddOnScrollListener(new MainFeedScrollListener(this));

            // Its loading state is bound to IsInitializing below.
            var loadingIndicator = new LoadingIndicator(context: this);

            // OBJECT CACHING
            this.AddCustomizableUIObjects(new List<CustomizableUIObject>(){
                new CustomizableUIObject(uiNavButtonRight, "profile_button"),
                new CustomizableUIObject(uiNavButtonLeft, "referral_button"),
                new CustomizableUIObject(uiSearchBar, "main_search_button"),
            });
            #region binding
            // None of these bindings takes effect until Apply at the end, so ShowSearchPageCommand
            // stays null until then.
            var set = this.CreateBindingSet<MainFeedView, MainFeedViewModel>();

            set.Bind(
                this).For(v => v.ShowSearchPageCommand).To(vm => vm.ShowSearchPageCommand);

            set.Bind(
                locationButtonView.locationButton).For("Click").To(vm => vm.ShowLocationSelectionCommand);

            set.Bind(
                locationButtonView).For(v => v.LocationText).To(vm => vm.LocationText);

            set.Bind(
                uiNavButtonLeft).For("Click").To(vm => vm.ShowReferralPageCommand);

            set.Bind(
                uiNavButtonRight).For("Click").To(vm => vm.ShowProfilePageCommand);

            // The refresh spinner follows IsBusy, and a pull gesture runs ReloadCommand.
            set.Bind(
                refreshLayout).For(r => r.Refreshing).To(vm => vm.IsBusy);

            set.Bind(
                refreshLayout).For(r => r.RefreshCommand).To(vm => vm.ReloadCommand);

            set.Bind(
                feedTypesAdapter).For(v => v.ItemsSource).To(vm => vm.FeedTypes);

            set.Bind(
                loadingIndicator).For(v => v.IsLoading).To(vm => vm.IsInitializing);

            set.Apply();
            #endregion
        }


        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // The Permissions plugin is given the result before the base activity handles it.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
