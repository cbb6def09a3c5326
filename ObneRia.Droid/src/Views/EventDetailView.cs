/*
 * Shows one event's detail screen: a map page in a WebView, a ticket list, horizontal quantity
 * filters, and sort and quantity pickers. OnCreate wires the views, registers them for keyed UI
 * customization and binds them to EventDetailViewModel. The nested bridge turns JSON messages from
 * the page into ticket, filter and sort data on the view model. Changes coming back from the view
 * model, such as a new filter, a cleared filter or a selected ticket, go to the page through
 * bridge_* JavaScript calls. The map area has three modes and a show/hide toggle, driven by the
 * map height fields.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;
using ObneRia.Core.ValueConverters;
using MvvmCross.Droid.Support.V7.AppCompat;
using System.Collections.Generic;
using System;
using ObneRia.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.Webkit;

using Android.Widget;
using Android.Graphics;

namespace ObneRia.Droid.Views
{
    /// <summary>
    /// Runs in portrait only and slides in and out vertically. As IUICustomizable, the _UI_*
    /// properties at the end of the class are the settings the customization keys can set.
    /// </summary>
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.slide_in_up, ExitAnimation = Resource.Animation.slide_out_up)]
    [Activity(Label = "EventDetailView", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EventDetailView : MvxAppCompatActivityExtended<EventDetailViewModel>, IUICustomizable
    {
        #region Components
        LabelCustomizable EventName;
        LabelCustomizable DayOfTheMonth;
        LabelCustomizable EventDescription;
        LabelCustomizable Month;

        LabelTextCustomizable ButtonFilterLabel;
        LabelTextCustomizable ButtonSortLabel;

        UINavButtonCustomizable BackButton;
        UINavButtonCustomizable MoreInfoButton;

        /// <summary>
        /// Hosts the map page. The page both receives bridge_* calls from this class and posts
        /// commands back through EventDetailWebAppInterface.
        /// </summary>
        UIWevViewCustomizable webview;
        MvxRecyclerViewExtended ticketsRecyclerView;
        MvxRecyclerViewExtended quantityFiltersRecyclerView;

        DialogSpinnerSelector SortDialogSpinnerSelector;
        DialogSpinnerSelector SelectedTicketQuantitySpinnerSelector;

        public UILinearLayoutCustomizable SortButton;
        public UILinearLayoutCustomizable FilterButton;

        // Current Month & Date Bar Section
        LinearLayout MonthDateView;

        // Map Action Button Section
        LinearLayout MapBottomView;
        
        // Show Map Button in Bottom-center
        UILinearLayoutCustomizable ShowMapButton;

        // Hide Map Button on below the map
        UILinearLayoutCustomizable HideMapButton;

        // Show Map Button Label
        LabelCustomizable ShowMapButtonLabel;
        
        // Hide Map Button Label
        LabelCustomizable HideMapButtonLabel;

        ImageViewCustomizable ShowMapButtonIcon;
        ImageViewCustomizable HideMapButtonIcon;

        UIViewCustomizable MapDisplayWrapper;
        #endregion

        #region Properties and Fields
        /// <summary>
        /// Backing fields for bound properties. Each setter pushes its value to the matching
        /// widget.
        /// </summary>
        bool showTicketQuantitySelection;
        String itemDescription;
        string itemDayOfMonth;
        string itemMonth;

        // Map information
        public bool hasMap = true;

        /// <summary>
        /// Defaults to true, so the formatted event time is put before the description text.
        /// </summary>
        private bool _UI_date_In_Description = true;
        private string _UI_background_Color;
        bool _UI_hide_Month_Indicator;
        /// <summary>
        /// A DateTime format string. With "h:mm tt", 19:30 becomes "7:30 PM" in an English culture.
        /// </summary>
        private string _UI_date_In_Description_Template = "h:mm tt";
        private bool _UI_hide_Quantity_Filters;
        private bool _UI_show_PreCheckout;
        /// <summary>
        /// Map heights in dp. They are converted to pixels each time the map layout is applied: 300
        /// when the map is shown and 100 when it is collapsed.
        /// </summary>
        private long _UI_show_Map_Height = 300;
        private long _UI_hidden_Map_Height = 100;

        /// <summary>
        /// Keeps the last value so SelectedTicketDataIndex can ignore repeats. It starts at 0, so a
        /// first assignment of 0 does nothing.
        /// </summary>
        bool isInitializing;
        DateTime itemDate;
        int selectedTicketDataIndex;
        FilterOption currentFilterOption;
        /// <summary>
        /// The overlay opacity to restore when the map is collapsed. MapHiddenSetting saves it, and
        /// IsHideMap reads it back.
        /// </summary>
        double mapHiddenWrapperAlpha;
        bool isHideMap;
        /// <summary>
        /// Backing field for the map mode. Its setter rebuilds the map layout; assigning the field
        /// directly does not.
        /// </summary>
        InteractiveMapHiddenSetting mapHiddenSetting;
        #endregion
        /// <summary>
        /// The views must be looked up after SetContentView, and everything else here needs them.
        /// The bindings are applied near the end, so bound setters that touch views do not meet
        /// null fields.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.EventsDetailView);

            // Components Connections
            EventName = FindViewById<LabelCustomizable>(Resource.Id.EventDetailView_EventName);
            DayOfTheMonth = FindViewById<LabelCustomizable>(Resource.Id.EventDetailView_DayOfTheMonth);
            EventDescription = FindViewById<LabelCustomizable>(Resource.Id.EventDetailView_EventDescription);
            Month = FindViewById<LabelCustomizable>(Resource.Id.EventDetailView_Month);

            BackButton = FindViewById<UINavButtonCustomizable>(Resource.Id.EventDetailView_BackButton);
            MoreInfoButton = FindViewById<UINavButtonCustomizable>(Resource.Id.EventDetailView_InfoButton);

            SortButton = FindViewById<UILinearLayoutCustomizable>(Resource.Id.EventDetailView_SortButton);
            FilterButton = FindViewById<UILinearLayoutCustomizable>(Resource.Id.EventDetailView_FilterButton);

            webview = FindViewById<UIWevViewCustomizable>(Resource.Id.EventDetailView_WebView);
            quantityFiltersRecyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.EventDetailView_QuantityFilterRecyclerView);
            ticketsRecyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.EventDetailView_TicketsRecyclerView);
            // Both pickers take the activity twice and a dialog theme, and are titled "Sort" and
            // "Select Ticket's Quantity". Their item lists and selected index are filled by the
            // bindings below.
            SortDialogSpinnerSelector = new DialogSpinnerSelector(this, this, Resource.Style.MyDialogTheme, "Sort");
            SelectedTicketQuantitySpinnerSelector = new DialogSpinnerSelector(this, this, Resource.Style.MyDialogTheme, "Select Ticket's Quantity");

            ImageViewCustomizable FilterButtonIcon = FindViewById<ImageViewCustomizable>(Resource.Id.EventDetailView_FilterButtonIcon);
            ImageViewCustomizable SortButtonIcon = FindViewById<ImageViewCustomizable>(Resource.Id.EventDetailView_SortButtonIcon);
            ButtonFilterLabel = FindViewById<LabelTextCustomizable>(Resource.Id.EventDetailView_FilterButtonLabel);
            ButtonSortLabel = FindViewById<LabelTextCustomizable>(Resource.Id.EventDetailView_SortButtonLabel);
            UILinearLayoutCustomizable FitlerAndSortWrapper = FindViewById<UILinearLayoutCustomizable>(Resource.Id.EventDetailView_FitlerAndSortWrapper);
            UIViewCustomizable FitlerAndSortDivider = FindViewById<UIViewCustomizable>(Resource.Id.EventDetailView_FilterAndSortDivider);

            MonthDateView = FindViewById<LinearLayout>(Resource.Id.EventDetailView_MonthDate);

            UIFrameLayoutCustomizable MapWrapper = FindViewById<UIFrameLayoutCustomizable>(Resource.Id.EventDetailView_MapWrapper);
            MapBottomView = FindViewById<LinearLayout>(Resource.Id.EventDetailView_MapBottomView);
            MapDisplayWrapper = FindViewById<UIViewCustomizable>(Resource.Id.EventDetailView_MapDisplayWrapper);

            // Show Map Button
            ShowMapButton = FindViewById<UILinearLayoutCustomizable>(Resource.Id.EventDetailView_ShowMapButton);
            ShowMapButtonLabel = FindViewById<LabelCustomizable>(Resource.Id.EventDetailView_ShowMapButtonLabel);
            ShowMapButtonIcon = FindViewById<ImageViewCustomizable>(Resource.Id.EventDetailView_ShowMapButtonIcon);
            HideMapButton = FindViewById<UILinearLayoutCustomizable>(Resource.Id.EventDetailView_HideMapButton);
            HideMapButtonLabel = FindViewById<LabelCustomizable>(Resource.Id.EventDetailView_HideMapButtonLabel);
            HideMapButtonIcon = FindViewById<ImageViewCustomizable>(Resource.Id.EventDetailView_HideMapButtonIcon);

            // Setup Click Event
            SortButton.Click += (a, e) =>
            {
                // The sort dialog is opened directly on click. The chosen index flows back to the
                // view model through the SelectedIndex binding.
                SortDialogSpinnerSelector.Show();
            };

            // The ticket list does not scroll by itself inside the parent. The scroll listener
            // gets the activity, so it can drive members such as SelectedTicketDataIndex.
            ticketsRecyclerView.HasFixedSize = true;
            ticketsRecyclerView.NestedScrollingEnabled = false;

            // The scroll listener, pool and adapter are set before the ItemsSource binding is
            // applied, so incoming tickets already have an adapter.
            ticketsRecyclerView.AddOnScrollListener(new TicketDataScrollListener(this));
            var recyclerPool = new RecycledViewPoolExtended("tickets");
            ticketsRecyclerView.SetRecycledViewPool(recyclerPool);
            var ticketAdapter = new TicketDataAdapter(BindingContext, nameof(TicketDataAdapter));
            ticketsRecyclerView.Adapter = ticketAdapter;

            // 0 is the horizontal orientation constant for a linear layout manager, so the
            // quantity filters scroll sideways with 10dp spacing decorations.
            quantityFiltersRecyclerView.Layoutmanager.Orientation = 0;
            quantityFiltersRecyclerView.HasFixedSize = true;
            quantityFiltersRecyclerView.NestedScrollingEnabled = false;
            RecyclerViewHorizontalSpacing spacing = new RecyclerViewHorizontalSpacing(Resource.Dimension.padding_10dp, true);
            quantityFiltersRecyclerView.AddItemDecoration(spacing);
            QuantityFilterAdapter quantityFilterAdapter = new QuantityFilterAdapter(BindingContext, nameof(QuantityFilterAdapter));
            quantityFiltersRecyclerView.Adapter = quantityFilterAdapter;


            // The page needs JavaScript enabled to run at all. It can call the bridge through the
            // global name "android".
            webview.Settings.JavaScriptEnabled = true;
            // The bridge holds references to both this activity and the view model, so page
            // messages can update either one.
            webview.AddJavascriptInterface(new EventDetailWebAppInterface(this, ViewModel), "android");
            // The map URL is read from the view model when the activity is created; later changes
            // to it do not reload the page.
            webview.LoadUrl(ViewModel.MapWebViewUrl);
            // The map mode is then set through the string property to ShowMap. That runs
            // MapHiddenSetting once with the default heights, before any customization. The button
            // radii and the black 60% overlay are set as starting values that customization can
            // later replace.
            LoadingIndicator LoadingOverlay = new LoadingIndicator(this);
            // Setup Map Hidden Setting
            _UI_Map_Hidden_Setting = InteractiveMapHiddenSetting.ShowMap.ToString();
            ShowMapButton._UI_Corner_Radius = 14;
            HideMapButton._UI_Corner_Radius = 14;
            MapDisplayWrapper._UI_Background_Color_Opacity = 0.6;
            MapDisplayWrapper._UI_Background_Color = "#000000";

            // Setup IUI
            this.AddCustomizableUIObjects(new List<CustomizableUIObject>
            {
                new CustomizableUIObject(this, "general_setting"),
                new CustomizableUIObject(LoadingOverlay, "loading_indicator"),
                new CustomizableUIObject(BackButton, "back_button"),
                new CustomizableUIObject(MoreInfoButton, "info_button"),

                new CustomizableUIObject(EventName, "eventname_label"),
                new CustomizableUIObject(DayOfTheMonth, "dayofthemonth_label"),
                new CustomizableUIObject(Month, "month_label"),
                new CustomizableUIObject(EventDescription, "eventdescription_label"),

                new CustomizableUIObject(SortButton, "sort_button"),
                new CustomizableUIObject(FilterButton, "filter_button"),
                new CustomizableUIObject(SortButtonIcon, "sort_button_image"),
                new CustomizableUIObject(FilterButtonIcon, "filter_button_image"),
                new CustomizableUIObject(ButtonSortLabel, "sort_button_label"),
                new CustomizableUIObject(ButtonFilterLabel, "filter_button_label"),
                new CustomizableUIObject(FitlerAndSortDivider, "sort_and_filter_divider"),
                new CustomizableUIObject(FitlerAndSortWrapper, "filter_and_sort_wrapper"),

                new CustomizableUIObject(webview, "map_wrapper"),

                new CustomizableUIObject(ShowMapButton, "show_map_button"),
                new CustomizableUIObject(HideMapButton, "hide_map_button"),

                new CustomizableUIObject(ShowMapButtonLabel, "show_map_button_label"),
                new CustomizableUIObject(HideMapButtonLabel, "hide_map_button_label"),
                new CustomizableUIObject(ShowMapButtonIcon, "show_map_button_icon"),
                new CustomizableUIObject(HideMapButtonIcon, "hide_map_button_icon"),
                new CustomizableUIObject(MapDisplayWrapper, "map_display_wrapper")
            });

            // Fixed labels for the sort and filter buttons, assigned after the views are
            // registered for customization.
            ButtonFilterLabel._UI_Text = "FILTERS";
            ButtonSortLabel._UI_Text = "SORT";

            // Setup Bindings
            var set = this.CreateBindingSet<EventDetailView, EventDetailViewModel>();
            // Only the event name, the back button and the filter button bind straight to widgets.
            // Most other values go through this activity's own properties, so their setters can
            // format text or call the page.
            set.Bind(EventName).To(vm => vm.EventName);
            set.Bind(BackButton).For("Click").To(vm => vm.CustomBackCommand);
            set.Bind(FilterButton).For("Click").To(vm => vm.FilterButtonCommand);

            // Recyclerview Binding
            set.Bind(ticketAdapter).For(a => a.ItemsSource).To(vm => vm.Tickets);
            // Both adapters are fed by view-model collections that the bridge fills when the page
            // reports tickets and filters.
            set.Bind(quantityFilterAdapter).For(a => a.ItemsSource).To(vm => vm.QuantityFilters);

            // Ticket Sorting Spinner - Domain & Database binding
            set.Bind(SortDialogSpinnerSelector).For(s => s.DialogItemLists).To(vm => vm.SortOptions).WithConversion(new SortOptionsToListOfStringValueConverter(), null);

            // Ticket Sorting Spinner - UI Update binding
            set.Bind(SortDialogSpinnerSelector).For("SelectedIndex").To(vm => vm.SelectedSortOptionsIndex);

            // Filtering Update
            set.Bind(this).For(v => v.CurrentFilterOption).To(vm => vm.CurrentFilterOption);
            // IsClearFilter is one-way: the view model turning it on makes the page clear its
            // filters.
            set.Bind(this).For(v => v.IsClearFilter).To(vm => vm.IsClearFilter);

            // Loading UI & indicator display
            set.Bind(this).For(v => v.IsInitializing).To(vm => vm.IsInitializing);

            // Star event time setup
            set.Bind(this).For(v => v.ItemDate).To(vm => vm.Date);

            // Loading Indicator setup
            set.Bind(LoadingOverlay).For(v => v.IsLoading).To(vm => vm.IsInitializing);

            // Ticket Quantity Spinner
            set.Bind(SelectedTicketQuantitySpinnerSelector).For(s => s.DialogItemLists).To(vm => vm.SelectedTicketQuantityOptions);
            // When the view model sets ShowTicketQuantitySelection to true, its setter opens this
            // picker. The chosen index then returns through SelectedIndex.
            set.Bind(SelectedTicketQuantitySpinnerSelector).For("SelectedIndex").To(vm => vm.SelectedTicketQuantityIndex);
            // A false value only stores the flag; it does not close an open dialog.
            set.Bind(this).For(v => v.ShowTicketQuantitySelection).To(vm => vm.ShowTicketQuantitySelection);

            #region UI customizable string description and values
            // Month, day and description each update their labels as they change. The description
            // combines with the bound date, so the label is correct whichever of the two arrives
            // first.
            set.Bind(this).For(c => c.ItemMonth).To(vm => vm.Month);
            set.Bind(this).For(c => c.ItemDayOfMonth).To(vm => vm.DayOfTheMonth);
            set.Bind(this).For(c => c.ItemDescription).To(vm => vm.EventTimeAndLocation);
            // The info button opens the view model's event info popup.
            set.Bind(MoreInfoButton).For("Click").To(vm => vm.EventInfoPopupCommand);
            #endregion

            // Hide & Show Map Function
            set.Bind(ShowMapButton).For("Click").To(vm => vm.MapButtonClickCommand);
            // Both map buttons use the same command. The view model then flips IsHideMap, which
            // the binding on the next line applies to the layout.
            set.Bind(HideMapButton).For("Click").To(vm => vm.MapButtonClickCommand);
            // IsHideMap ignores equal values, so an update that only echoes the current state
            // changes no layout.
            set.Bind(this).For(c => c.IsHideMap).To(c => c.IsHideMap);

            // No binding takes effect until Apply is called, so every Bind call must come before
            // it.
            set.Apply();

            // Bind Label String
            ShowMapButtonLabel.Text = Resources.GetString(Resource.String.show_map);
            // Both map button labels come from string resources after binding, so they follow the
            // device language.
            HideMapButtonLabel.Text = Resources.GetString(Resource.String.hide_map);
        }

        /// <summary>
        /// Receives commands from the map page as JSON objects whose "cmd" field picks a handler.
        /// Handlers deserialize the other fields into model types and push them to the view model.
        /// </summary>
        private class EventDetailWebAppInterface : BaseWebAppInterface
        {
            EventDetailView View;
            EventDetailViewModel ViewModel;

            public EventDetailWebAppInterface(EventDetailView View, EventDetailViewModel ViewModel)
            {
                this.ViewModel = ViewModel;
                this.View = View;
            }

            /// <summary>
            /// Known commands are initialize, ticketsReloaded, filtersReloaded, noTickets, noEvent
            /// and noMap. Any other value falls to the default case and is ignored.
            /// </summary>
            public override void MethodCaller(JObject data)
            {
                // "cmd" is read as a string. Matching is exact and case-sensitive because it goes
                // through a switch on string constants.
                string cmd = data["cmd"].ToString();

                switch (cmd)
                {
                    case "initialize":
                        Initialize(data);
                        break;

                    case "ticketsReloaded":
                        TicketReloaded(data);
                        break;

                    case "filtersReloaded":
                        FiltersReloaded(data);
                        break;

                    case "noTickets":
                        NoTicketsHandler();
                        break;

                    case "noEvent":
                        NoEventHandler();
                        break;

                    case "noMap":
                        NoMapHandler();
                        break;

                    default:
                        break;
                }
            }

            /// <summary>
            /// Handles the page's first full data load: tickets, the current filter, delivery type
            /// filters, quantity filters and sort options, in that order. It then clears
            /// IsInitializing, which shows the sort and filter buttons and hides the loading
            /// overlay.
            /// </summary>
            public void Initialize(JObject data)
            {
                // Unknown JSON members are skipped and null values are not assigned. A model
                // property whose JSON value is null keeps its default.
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore
                };
                var ticketsData = data["tickets"].ToString();
                List<TicketData> tickets = Newtonsoft.Json.JsonConvert.DeserializeObject<List<TicketData>>(ticketsData, settings);
                // Tickets are loaded before the filter state, so the list has data when the filter
                // bindings fire.
                ViewModel.LoadTickets(tickets);

                var filterOptionData = data["currentFilterOption"].ToString();
                var currentFilterOption = Newtonsoft.Json.JsonConvert.DeserializeObject<FilterOption>(filterOptionData, settings);
                // Setting CurrentFilterOption on the view model reaches this activity's
                // CurrentFilterOption through the binding. The first time, that setter only stores
                // the value and does not send it back to the page.
                ViewModel.CurrentFilterOption = currentFilterOption;

                var deliveryTypeOptionsData = data["deliveryTypeFilterOptions"].ToString();
                var deliveryTypeOptions = Newtonsoft.Json.JsonConvert.DeserializeObject<DeliveryTypeFilters>(deliveryTypeOptionsData, settings);
                ViewModel.DeliveryTypeFilterOptions = deliveryTypeOptions;

                var quantityFiltersData = data["quantityFilterOptions"].ToString();
                List<QuantityFilter> quantityFilters = Newtonsoft.Json.JsonConvert.DeserializeObject<List<QuantityFilter>>(quantityFiltersData, settings);
                ViewModel.LoadQuantityFilterOptions(quantityFilters);

                var sortOptionsData = data["sortOptions"].ToString();
                var sortOptions = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SortType>>(sortOptionsData, settings);
                ViewModel.SortOptions = sortOptions;

                // Set only after every field has been loaded. The buttons bound to IsInitializing
                // stay hidden until then.
                ViewModel.IsInitializing = false;

                // The event is tracked once the page has finished initializing.
                View.TrackEvent("Initialized");
            }

            /// <summary>
            /// Replaces the ticket list when the page reports that its ticket set changed. Filters
            /// and sort options are left as they are.
            /// </summary>
            private void TicketReloaded(JObject data)
            {
                var ticketsData = data["tickets"].ToString();
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore
                };
                List<TicketData> tickets = Newtonsoft.Json.JsonConvert.DeserializeObject<List<TicketData>>(ticketsData, settings);
                ViewModel.LoadTickets(tickets);
            }

            /// <summary>
            /// Updates the current filter and rebuilds the quantity filter options. Delivery types
            /// and sort options are not touched.
            /// </summary>
            private void FiltersReloaded(JObject data)
            {
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore
                };
                var filterOptionData = data["currentFilterOption"].ToString();
                var currentFilterOption = Newtonsoft.Json.JsonConvert.DeserializeObject<FilterOption>(filterOptionData, settings);
                ViewModel.CurrentFilterOption = currentFilterOption;

                var quantityFiltersData = data["quantityFilterOptions"].ToString();
                List<QuantityFilter> quantityFilters = Newtonsoft.Json.JsonConvert.DeserializeObject<List<QuantityFilter>>(quantityFiltersData, settings);
                ViewModel.LoadQuantityFilterOptions(quantityFilters);
            }

            /// <summary>
            /// A missing event still ends initialization, so the loading state is cleared after the
            /// alert is shown.
            /// </summary>
            private void NoEventHandler()
            {
                System.Console.WriteLine("NoEvent");
                ViewModel.ShowNoEventAlert();
                ViewModel.IsInitializing = false;
                View.TrackEvent("Initialized_NoEvent");
            }

            /// <summary>
            /// Shows the no-tickets alert and clears IsInitializing, just as a normal initialize
            /// does.
            /// </summary>
            private void NoTicketsHandler()
            {
                System.Console.WriteLine("NoTickets");
                ViewModel.ShowNoTicketsAlert();
                ViewModel.IsInitializing = false;
                View.TrackEvent("Initialized_NoTickets");

            }

            /// <summary>
            /// Turns off map selection calls. From then on SelectedTicketDataIndex updates only the
            /// view model and no longer calls the page.
            /// </summary>
            private void NoMapHandler()
            {
                System.Console.WriteLine("NoMap");

                // Writes the public field straight on the activity; nothing here turns it back on.
                View.hasMap = false;
            }
        }

        #region Properties & Fields Encapsulations

        /// <summary>
        /// Bound to the view model. Each true value opens the quantity picker again, even if the
        /// flag was already true.
        /// </summary>
        public bool ShowTicketQuantitySelection
        {
            get => showTicketQuantitySelection;
            set
            {
                showTicketQuantitySelection = value;
                if (showTicketQuantitySelection)
                {
                    // Show is called from the binding's setter, so the dialog appears as soon as
                    // the view model raises the flag.
                    SelectedTicketQuantitySpinnerSelector.Show();
                }
            }
        }

        /// <summary>
        /// Hides the sort and filter buttons while data loads, using Invisible rather than Gone so
        /// the header keeps its space.
        /// </summary>
        public bool IsInitializing
        {
            get => isInitializing;
            set
            {
                isInitializing = value;
                if (isInitializing)
                {
                    FilterButton.Visibility = ViewStates.Invisible;
                    SortButton.Visibility = ViewStates.Invisible;
                }
                else
                {
                    FilterButton.Visibility = ViewStates.Visible;
                    SortButton.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Stores the event start time and rebuilds the description label: the formatted time, a
        /// comma, then the description text.
        /// </summary>
        public DateTime ItemDate
        {
            get => itemDate;
            set
            {
                itemDate = value;
                // The default DateTime means no date has arrived yet. The label is left alone
                // until a real date is set.
                if (itemDate == default(DateTime)) return;
                if (EventDescription != null)
                {
                    // With the default template, a 19:30 start and the description "Main Hall"
                    // give "7:30 PM, Main Hall". With the date flag off, the label shows only
                    // "Main Hall".
                    EventDescription.Text = _UI_date_In_Description ? GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription : ItemDescription;
                }
            }
        }

        /// <summary>
        /// Formats the date with a customizable template. A template that DateTime.ToString rejects
        /// gives an empty string, so the label then starts with ", " and no time.
        /// </summary>
        private string GetDateTextFromStringTemplate(string template, DateTime _date)
        {
            try
            {
                return _date.ToString(template);
            }
            catch (Exception)
            {
                return "";
            }

        }
        /// <summary>
        /// Moves the selected ticket to the view model and, while a map exists, highlights it on
        /// the page. Repeats of the current index are ignored.
        /// </summary>
        public int SelectedTicketDataIndex
        {
            get => selectedTicketDataIndex;
            set
            {
                if (selectedTicketDataIndex == value) return;
                selectedTicketDataIndex = value;
                ViewModel.SelectedTicketDataIndex = selectedTicketDataIndex;
                // hasMap stays true unless the page sends noMap, which stops these page calls.
                if (hasMap)
                {
                    SendMapTicketDataSelected(selectedTicketDataIndex);
                }
            }
        }

        /// <summary>
        /// Bound to the view model's filter. The first value while the field is still null is only
        /// stored; each later value is also sent to the page.
        /// </summary>
        public FilterOption CurrentFilterOption
        {
            get => currentFilterOption;
            set
            {
                // Only a null current value counts as the first time. After a null is assigned,
                // the next value is again stored without being sent.
                if (currentFilterOption == null)
                {
                    currentFilterOption = value;
                    return;
                }
                currentFilterOption = value;
                /// Send new filter options to webview
                SendNewFilterOption(currentFilterOption);
            }
        }

        /// <summary>
        /// Acts only when set to true, by sending the clear-filter call. The getter always returns
        /// false, so the property holds no state.
        /// </summary>
        public bool IsClearFilter
        {
            get => false;
            set
            {
                if (!value) return;
                SendClearFilter();
            }
        }

        /// <summary>
        /// The index goes into the script text as a number: index 3 gives
        /// bridge_MapTicketDataSelected(3).
        /// </summary>
        private void SendMapTicketDataSelected(int index)
        {
            SendRequest($"bridge_MapTicketDataSelected({index})");
        }

        /// <summary>
        /// Serializes the filter with the same null-skipping settings used for reading page data.
        /// </summary>
        private void SendNewFilterOption(FilterOption filterOption)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore
            };
            string serializedFilterOptions = Newtonsoft.Json.JsonConvert.SerializeObject(filterOption, settings);
            // The JSON is serialized a second time, which turns it into a quoted, escaped
            // JavaScript string. {"a":1} becomes bridge_SetFilterOptions("{\"a\":1}"), so the page
            // receives text that it has to parse.
            SendRequest("bridge_SetFilterOptions(" + Newtonsoft.Json.JsonConvert.SerializeObject(serializedFilterOptions) + ")");
        }

        private void SendClearFilter()
        {
            SendRequest("bridge_ClearFilter()");
        }

        /// <summary>
        /// Every call to the page goes through here. The result callback does nothing, so return
        /// values and script errors are dropped.
        /// </summary>
        private void SendRequest(string javascriptCall)
        {
            webview.EvaluateJavascript(javascriptCall, new ValueCallBack((result, error) => { }));
        }

        /// <summary>
        /// Stores the time-and-location text and rebuilds the label. Unlike the ItemDate setter, it
        /// still writes the plain text when no date has arrived yet.
        /// </summary>
        public string ItemDescription
        {
            get => itemDescription;
            set
            {
                itemDescription = value;

                if (EventDescription == null) return;
                // The time prefix is added only when the flag is on and a real date is known.
                // Otherwise the label shows just the description.
                EventDescription.Text = (_UI_date_In_Description && ItemDate != default(DateTime)) ? GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription : ItemDescription;
            }
        }
        /// <summary>
        /// Mirrors the bound day value to its label, skipping the write if the label is null.
        /// </summary>
        public string ItemDayOfMonth
        {
            get => itemDayOfMonth;
            set
            {
                itemDayOfMonth = value;
                if (DayOfTheMonth == null) return;
                DayOfTheMonth.Text = itemDayOfMonth;
            }
        }
        /// <summary>
        /// Mirrors the bound month text to its label. _UI_Hide_Month_Indicator can hide the whole
        /// month and date bar.
        /// </summary>
        public string ItemMonth
        {
            get => itemMonth;
            set
            {
                itemMonth = value;
                if (Month == null) return;
                Month.Text = itemMonth;
            }
        }
        // User Select Show Map or Not 
        public bool IsHideMap
        {
            // Switches between the collapsed map and the full-height map. Equal values return
            // early, so an echo from the binding changes nothing.
            get => isHideMap;
            set
            {
                if (isHideMap == value) return;
                isHideMap = value;
                // Both layout params are cast to FrameLayout.LayoutParams, which only holds if
                // these views sit directly inside a FrameLayout in the layout.
                Android.Widget.FrameLayout.LayoutParams mapBottomViewLayoutParams = (Android.Widget.FrameLayout.LayoutParams)MapBottomView.LayoutParameters;
                Android.Widget.FrameLayout.LayoutParams hideMapButtonLayoutParams = (Android.Widget.FrameLayout.LayoutParams)HideMapButton.LayoutParameters;
                if (isHideMap)
                {
                    MapDisplayWrapper.Visibility = ViewStates.Visible;
                    ShowMapButton.Visibility = ViewStates.Visible;
                    HideMapButton.Visibility = ViewStates.Gone;
                    // Collapsed: the content below the map starts at the hidden height, and the
                    // show button is centred in that strip.
                    mapBottomViewLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(_UI_Hidden_Map_Height), 0, 0);
                    Android.Widget.FrameLayout.LayoutParams showMapButtonLayoutParams = (Android.Widget.FrameLayout.LayoutParams)ShowMapButton.LayoutParameters;
                    // The show button's top margin is half the hidden height minus 20dp, each
                    // converted to pixels. At 100dp that is 50dp minus 20dp, so 30dp.
                    showMapButtonLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(_UI_Hidden_Map_Height) / 2 - SizeUtils.ConvertDpToPixel(20), 0, 0);
                    MapDisplayWrapper._UI_Background_Color_Opacity = mapHiddenWrapperAlpha;
                }
                else
                {
                    MapDisplayWrapper.Visibility = ViewStates.Gone;
                    ShowMapButton.Visibility = ViewStates.Gone;
                    HideMapButton.Visibility = ViewStates.Visible;
                    mapBottomViewLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(_UI_Show_Map_Height), 0, 0);
                    MapDisplayWrapper._UI_Background_Color_Opacity = 0;
                    // Expanded: the content starts at the full map height and the hide button sits
                    // 50dp above it. At 300dp the hide button's margin is 250dp.
                    hideMapButtonLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(_UI_Show_Map_Height - 50), 0, 0);
                }
                // Commit changes
                MapBottomView.LayoutParameters = mapBottomViewLayoutParams;
                // Assigning the params back to the views makes the new margins take effect on the
                // next layout pass.
                HideMapButton.LayoutParameters = hideMapButtonLayoutParams;

            }
        }

        /// <summary>
        /// Sets the map mode and lays out the map for it. ShowMap keeps the map open with no toggle
        /// buttons. HiddingMap starts collapsed with a show button. Hidden starts open with a hide
        /// button.
        /// </summary>
        public InteractiveMapHiddenSetting MapHiddenSetting
        {
            get => mapHiddenSetting;
            set
            {
                mapHiddenSetting = value;
                Android.Widget.FrameLayout.LayoutParams mapBottomViewLayoutParams = (Android.Widget.FrameLayout.LayoutParams)MapBottomView.LayoutParameters;
                Android.Widget.FrameLayout.LayoutParams hideMapButtonLayoutParams = (Android.Widget.FrameLayout.LayoutParams)HideMapButton.LayoutParameters;
                // Each case writes the isHideMap field directly instead of the IsHideMap property.
                // The state is set here without the toggle code, and later toggles compare against
                // this value.
                switch (mapHiddenSetting)
                {
                    case InteractiveMapHiddenSetting.ShowMap:
                        // ShowMap clears both map buttons and the overlay, and saves an alpha of
                        // 0. The map then cannot be collapsed from the buttons.
                        isHideMap = false;
                        ViewModel.IsHideMap = false;
                        // Setting Map Bottom Wrapper Layout
                        mapBottomViewLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(_UI_Show_Map_Height), 0, 0);
                        // UI updated
                        ShowMapButton.Visibility = ViewStates.Gone;
                        HideMapButton.Visibility = ViewStates.Gone;
                        MapDisplayWrapper.Visibility = ViewStates.Gone;
                        // Saved here and read back by IsHideMap the next time the map is
                        // collapsed.
                        this.mapHiddenWrapperAlpha = 0;
                        break;
                    case InteractiveMapHiddenSetting.HiddingMap:
                        // HiddingMap uses the same collapsed layout as IsHideMap, with the show
                        // button margin at hidden height / 2 − 20dp.
                        isHideMap = true;
                        ViewModel.IsHideMap = true;
                        // UI updated
                        ShowMapButton.Visibility = ViewStates.Visible;
                        HideMapButton.Visibility = ViewStates.Gone;
                        mapBottomViewLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(_UI_Hidden_Map_Height), 0, 0);
                        Android.Widget.FrameLayout.LayoutParams showMapButtonLayoutParams = (Android.Widget.FrameLayout.LayoutParams)ShowMapButton.LayoutParameters;
                        showMapButtonLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(_UI_Hidden_Map_Height) / 2 - SizeUtils.ConvertDpToPixel(20), 0, 0);
                        MapDisplayWrapper.Visibility = ViewStates.Visible;
                        // Saves the overlay's current opacity so a later collapse restores the
                        // same dimming.
                        this.mapHiddenWrapperAlpha = MapDisplayWrapper._UI_Background_Color_Opacity;
                        break;
                    case InteractiveMapHiddenSetting.Hidden:
                        // Hidden starts expanded with the hide button shown, so the user can
                        // collapse the map.
                        isHideMap = false;
                        ViewModel.IsHideMap = false;
                        // UI updated
                        ShowMapButton.Visibility = ViewStates.Gone;
                        HideMapButton.Visibility = ViewStates.Visible;
                        // The hide button sits 50dp above the bottom of the expanded map, the same
                        // as in the expanded branch of IsHideMap.
                        hideMapButtonLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(_UI_Show_Map_Height - 50), 0, 0);
                        mapBottomViewLayoutParams.SetMargins(0, SizeUtils.ConvertDpToPixel(_UI_Show_Map_Height), 0, 0);
                        MapDisplayWrapper.Visibility = ViewStates.Gone;
                        this.mapHiddenWrapperAlpha = MapDisplayWrapper._UI_Background_Color_Opacity;
                        break;
                    default:
                        break;
                }
                // Commit changes
                MapBottomView.LayoutParameters = mapBottomViewLayoutParams;
                // The updated params are only applied once assigned back. A default mode value
                // changes no margins but still reapplies them.
                HideMapButton.LayoutParameters = hideMapButtonLayoutParams;
            }
        }
        #endregion

        #region UI Option Overided

        /// <summary>
        /// The screen background colour is applied to the ticket list, not to the activity's root
        /// view.
        /// </summary>
        public override string _UI_Background_Color
        {
            get => _UI_background_Color;
            set
            {
                this._UI_background_Color = value;
                // The list must already be found, so this works only after OnCreate has looked up
                // its views.
                this.ticketsRecyclerView.SetBackgroundColor(_UI_background_Color.ToColor());
            }
        }

        /// <summary>
        /// Hides or shows the month and date bar. Gone removes its space from the layout.
        /// </summary>
        public bool _UI_Hide_Month_Indicator
        {
            get => _UI_hide_Month_Indicator;
            set
            {
                _UI_hide_Month_Indicator = value;
                if (_UI_hide_Month_Indicator == true)
                {
                    MonthDateView.Visibility = ViewStates.Gone;
                }
                else
                {
                    MonthDateView.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Turns the time prefix on or off and rebuilds the description with the same rule as
        /// ItemDescription. Equal values skip the rebuild.
        /// </summary>
        public bool _UI_Date_In_Description
        {
            get => _UI_date_In_Description;
            set
            {
                // The early return skips the label write when the flag does not change.
                if (_UI_date_In_Description == value) return;
                _UI_date_In_Description = value;
                EventDescription.Text = (_UI_date_In_Description && ItemDate != default(DateTime)) ? GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription : ItemDescription;
            }
        }

        /// <summary>
        /// Swaps the date format and rebuilds the description right away. An invalid format gives
        /// an empty time part through GetDateTextFromStringTemplate.
        /// </summary>
        public string _UI_Date_In_Description_Template
        {
            get => _UI_date_In_Description_Template;
            set
            {
                _UI_date_In_Description_Template = value;
                if (EventDescription == null) return;
                EventDescription.Text = (_UI_date_In_Description && ItemDate != default(DateTime)) ? GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription : ItemDescription;
            }
        }

        /// <summary>
        /// Hides or shows the horizontal quantity filter row. Gone lets the ticket list take its
        /// space.
        /// </summary>
        public bool _UI_Hide_Quantity_Filters
        {
            get => _UI_hide_Quantity_Filters;
            set
            {
                this._UI_hide_Quantity_Filters = value;
                if (_UI_hide_Quantity_Filters == true)
                {
                    this.quantityFiltersRecyclerView.Visibility = ViewStates.Gone;
                }
                else
                {
                    this.quantityFiltersRecyclerView.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Stored on the view model and not in this view, as is the quantity popup flag below.
        /// </summary>
        public bool _UI_Require_Login
        {
            get => ViewModel.RequireLogin;
            set => ViewModel.RequireLogin = value;
        }

        public bool _UI_Show_Quantity_Selection
        {
            get => ViewModel.ShouldShowPopupQuantity;
            set => ViewModel.ShouldShowPopupQuantity = value;
        }

        /// <summary>
        /// Customization passes the map mode as a string. The getter returns the current mode's
        /// name.
        /// </summary>
        public string _UI_Map_Hidden_Setting
        {
            get => MapHiddenSetting.ToString();
            set
            {
                // Enum.TryParse without ignoreCase is case-sensitive, so only exact mode names or
                // numeric values change the mode. Any other string leaves the current mode in
                // place.
                if (Enum.TryParse(value, out InteractiveMapHiddenSetting settingFlag))
                {
                    MapHiddenSetting = settingFlag;
                }
            }
        }

        /// <summary>
        /// The height setters do not re-layout. A new height takes effect the next time
        /// MapHiddenSetting or IsHideMap applies the layout.
        /// </summary>
        public long _UI_Show_Map_Height
        {
            get => _UI_show_Map_Height;
            set => _UI_show_Map_Height = value;
        }
        public long _UI_Hidden_Map_Height
        {
            get => _UI_hidden_Map_Height;
            set => _UI_hidden_Map_Height = value;
        }

        /// <summary>
        /// Keeps a local copy and passes the value on to the view model's pre-checkout popup flag.
        /// </summary>
        public bool _UI_Show_PreCheckout
        {
            get => _UI_show_PreCheckout;
            set
            {
                _UI_show_PreCheckout = value;
                ViewModel.ShouldShowPreCheckoutPopup = _UI_show_PreCheckout;
            }
        }
        #endregion        
    }
}
