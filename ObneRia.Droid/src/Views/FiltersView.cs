/*
 * Builds a filter screen where the user narrows a ticket list by price range, quantity and
 * delivery type, and passes each choice to a `FiltersViewModel`. `OnCreate` looks up every view
 * and hooks the range slider's thumb events so that they write into the view model. It then sets
 * up the horizontal quantity list, registers the views for customization and applies MvvmCross
 * bindings. Bound properties on the activity take view-model values and push them back into the
 * slider, the labels and the row visibility. The `_UI_` properties switch whole sections on or
 * off. A delivery-type row is shown only when both its availability flag and
 * `_UI_delivery_Types_Filter` are true, and both kinds of setter check the other flag.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;
using Xamarin.RangeSlider;

namespace ObneRia.Droid.Views
{
    [MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.slide_from_bottom, ExitAnimation = Resource.Animation.no_animate)]
    [Activity(Label = "FiltersView",ScreenOrientation = ScreenOrientation.Portrait)]

    public class FiltersView:MvxAppCompatActivityExtended<FiltersViewModel>, IUICustomizable
    {
        /// <summary>
        /// Backing values for the slider's absolute bounds, set through the bound `MinPrice` and
        /// `MaxPrice` properties.
        /// </summary>
        int minPrice;
        int maxPrice;

        /// <summary>
        /// The currently selected lower and upper prices, mirrored from the view model and shown in
        /// the min/max labels.
        /// </summary>
        int filterOptionMinPrice;
        int filterOptionMaxPrice;

        RelativeLayout eTicketsLayout;
        RelativeLayout mobileDeliveryLayout;
        RelativeLayout instantDownloadLayout;
        RelativeLayout localPickupLayout;

        /// <summary>
        /// Availability flags kept so that `_UI_Delivery_Types_Filter` can re-show only the rows
        /// the view model reported as available.
        /// </summary>
        bool isETicketsAvaliable;
        bool isInstantDownloadAvaliable;
        bool isLocalPickupAvaliable;
        bool isMobileEntryAvaliable;

        LabelCustomizable MinPriceLabel;
        LabelCustomizable MaxPriceLabel;
        RangeSliderControl priceRangeSlider;
        MvxRecyclerViewExtended quantityFiltersRecyclerView;
        LabelCustomizable TicketCountsLabel;

        LabelTextCustomizable QuantityTextLabel;
        LabelTextCustomizable TitleLabel;

        UINavButtonCustomizable CloseButton;
        UINavButtonCustomizable ClearFilterButton;
        UIButtonTextCustomizable DoneButton;

        SwitchCustomizable ETicketsSwitch;
        SwitchCustomizable MobileEntrySwitch;
        SwitchCustomizable InstantDownloadSwitch;
        SwitchCustomizable LocalPickupSwitch;

        LabelTextCustomizable PriceTextLabel;
        LabelTextCustomizable MobileEntryLabel;
        LabelTextCustomizable InstantDownloadLabel;
        LabelTextCustomizable ETicketsLabel;
        LabelTextCustomizable LocalPickupLabel;
        RelativeLayout filtersLayout;
        LabelTextCustomizable DeliveryTypesTextLabel;
        UIFrameLayoutCustomizable TicketCountWrapper;


        /// <summary>
        /// Views must be found before the bindings are applied, because the bound property setters
        /// below read `priceRangeSlider`, the labels and the row layouts straight away.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.FiltersView);
            CloseButton = FindViewById<UINavButtonCustomizable>(Resource.Id.CloseButton);
            TitleLabel = FindViewById<LabelTextCustomizable>(Resource.Id.TitleLabel);
            ClearFilterButton = FindViewById<UINavButtonCustomizable>(Resource.Id.ClearFilterButton);
            TicketCountsLabel = FindViewById<LabelCustomizable>(Resource.Id.TicketCountsLabel);
            quantityFiltersRecyclerView = FindViewById<MvxRecyclerViewExtended>(Resource.Id.quantityFiltersRecyclerView);
            priceRangeSlider = FindViewById<RangeSliderControl>(Resource.Id.priceRangeSlider);
            eTicketsLayout = FindViewById<RelativeLayout>(Resource.Id.eTicketsLayout);
            filtersLayout = FindViewById<RelativeLayout>(Resource.Id.filtersLayout);
            ETicketsSwitch = FindViewById<SwitchCustomizable>(Resource.Id.ETicketsSwitch);
            mobileDeliveryLayout = FindViewById<RelativeLayout>(Resource.Id.mobileDeliveryLayout);
            MobileEntrySwitch = FindViewById<SwitchCustomizable>(Resource.Id.MobileEntrySwitch);
            instantDownloadLayout = FindViewById<RelativeLayout>(Resource.Id.instantDownloadLayout);
            InstantDownloadSwitch = FindViewById<SwitchCustomizable>(Resource.Id.InstantDownloadSwitch);
            localPickupLayout = FindViewById<RelativeLayout>(Resource.Id.localPickupLayout);
            LocalPickupSwitch = FindViewById<SwitchCustomizable>(Resource.Id.LocalPickupSwitch);
            DoneButton = FindViewById<UIButtonTextCustomizable>(Resource.Id.DoneButton);
            MinPriceLabel = FindViewById<LabelCustomizable>(Resource.Id.MinPriceLabel);
            MaxPriceLabel = FindViewById<LabelCustomizable>(Resource.Id.MaxPriceLabel);
            QuantityTextLabel = FindViewById<LabelTextCustomizable>(Resource.Id.QuantityTextLabel);
            PriceTextLabel = FindViewById<LabelTextCustomizable>(Resource.Id.PriceTextLabel);
            MobileEntryLabel = FindViewById<LabelTextCustomizable>(Resource.Id.MobileEntryLabel);
            InstantDownloadLabel = FindViewById<LabelTextCustomizable>(Resource.Id.InstantDownloadLabel);
            DeliveryTypesTextLabel = FindViewById<LabelTextCustomizable>(Resource.Id.DeliveryTypesTextLabel);
            ETicketsLabel = FindViewById<LabelTextCustomizable>(Resource.Id.ETicketsLabel);
            LocalPickupLabel = FindViewById<LabelTextCustomizable>(Resource.Id.LocalPickupLabel);
            TicketCountWrapper = FindViewById<UIFrameLayoutCustomizable>(Resource.Id.TicketCountWrapper);




            // Pushes the dragged lower thumb into the view model, truncated to an int (49.7
            // becomes 49). The comparison skips the write when the view model already holds that
            // value, so a value that came from the view model and was placed on the slider is not
            // written back again.
            priceRangeSlider.LowerValueChanged += (sender, e) =>
            {
                if (ViewModel.FilterOptionMinPrice != (int)priceRangeSlider.GetSelectedMinValue())
                {
                    ViewModel.FilterOptionMinPrice = (int)priceRangeSlider.GetSelectedMinValue();
                }
            };

            // Same as the lower thumb, for the upper bound: a dragged value of 300.9 is stored as
            // 300 unless the view model already has 300.
            priceRangeSlider.UpperValueChanged += (sender, e) =>
            {
                if (ViewModel.FilterOptionMaxPrice != (int)priceRangeSlider.GetSelectedMaxValue())
                {
                    ViewModel.FilterOptionMaxPrice = (int)priceRangeSlider.GetSelectedMaxValue();
                }
            };

            // The quantity choices scroll sideways in one row. Nested scrolling is turned off so
            // the list does not hand its scroll gestures on to an enclosing scroll container.
            quantityFiltersRecyclerView.Layoutmanager.Orientation = LinearLayoutManager.Horizontal;
            quantityFiltersRecyclerView.HasFixedSize = true;
            quantityFiltersRecyclerView.NestedScrollingEnabled = false;
            RecyclerViewHorizontalSpacing itemDecoration = new RecyclerViewHorizontalSpacing(Resource.Dimension.TicketsListSpacing, true);
            quantityFiltersRecyclerView.AddItemDecoration(itemDecoration);
            // The adapter is created with the activity's binding context so that its item views
            // can bind to the quantity filter items, and its `ItemsSource` is bound below.
            var adapter = new QuantityFilterAdapter((IMvxAndroidBindingContext)BindingContext, "QuantityFilterAdapter", false);
            quantityFiltersRecyclerView.Adapter = adapter;
               


            // Each view is paired with a key under which its look is customized; the activity
            // itself uses "general_setting", which reaches the `_UI_` properties in the region
            // below.
            this.AddCustomizableUIObjects(new List<CustomizableUIObject>() {
                new CustomizableUIObject(this,"general_setting"),

                new CustomizableUIObject(TitleLabel,"title_label"),
                new CustomizableUIObject(CloseButton,"close_button"),
                new CustomizableUIObject(ClearFilterButton,"clearfilter_button"),
                new CustomizableUIObject(TicketCountsLabel,"filters_ticketscount"),
                new CustomizableUIObject(TicketCountWrapper,"ticketscount_wrapper"),
                new CustomizableUIObject(QuantityTextLabel,"quantity_title"),
                new CustomizableUIObject(PriceTextLabel,"price_title"),
                new CustomizableUIObject(DeliveryTypesTextLabel,"deliverytype_title"),
                new CustomizableUIObject(DoneButton,"done_button"),
                new CustomizableUIObject(MinPriceLabel,"filters_minprice"),
                new CustomizableUIObject(MaxPriceLabel,"filters_maxprice"),
                new CustomizableUIObject(ETicketsLabel,"etickets_title"),
                new CustomizableUIObject(ETicketsSwitch,"etickets_switch"),
                new CustomizableUIObject(MobileEntryLabel,"mobiledelivery_title"),
                new CustomizableUIObject(MobileEntrySwitch,"mobiledelivery_switch"),
                new CustomizableUIObject(InstantDownloadLabel,"instantdownload_title"),
                new CustomizableUIObject(InstantDownloadSwitch,"instantdownload_switch"),
                new CustomizableUIObject(LocalPickupLabel,"localpickup_title"),
                new CustomizableUIObject(LocalPickupSwitch,"localpickup_switch"),

            });


            // `Click` bindings forward the three buttons to commands. The `Checked` state of each
            // delivery switch tracks an `IsXNotFiltered` flag, so a checked switch means that
            // delivery type is kept in the results. The remaining bindings target properties of
            // this activity, whose setters update the slider, the labels and the row visibility.
            // The range bounds are bound before the selected prices.
            var set = this.CreateBindingSet<FiltersView, FiltersViewModel>();
            set.Bind(CloseButton).For("Click").To(vm => vm.CloseCommand);
            set.Bind(DoneButton).For("Click").To(vm => vm.DoneCommand);
            set.Bind(ClearFilterButton).For("Click").To(vm => vm.ClearFilterCommand);
            set.Bind(TicketCountsLabel).For(t => t.Text).To(vm => vm.TicketsCount);
            set.Bind(adapter).For(a => a.ItemsSource).To(vm => vm.QuantityFilters);
            set.Bind(MobileEntrySwitch).For("Checked").To(vm => vm.IsMobileEntryNotFiltered);
            set.Bind(ETicketsSwitch).For("Checked").To(vm => vm.IsETicketsNotFiltered);
            set.Bind(InstantDownloadSwitch).For("Checked").To(vm => vm.IsInstantDownloadNotFiltered);
            set.Bind(LocalPickupSwitch).For("Checked").To(vm => vm.IsLocalPickupNotFiltered);
            set.Bind(this).For(v => v.IsLocalPickupAvaliable).To(vm => vm.IsLocalPickupAvaliable);
            set.Bind(this).For(v => v.IsMobileEntryAvaliable).To(vm => vm.IsMobileEntryAvaliable);
            set.Bind(this).For(v => v.IsETicketsAvailable).To(vm => vm.IsETicketsAvailable);
            set.Bind(this).For(v => v.IsInstantDownloadAvailable).To(vm => vm.IsInstantDownloadAvailable);
            set.Bind(this).For(v => v.MinPrice).To(vm => vm.MinPrice);
            set.Bind(this).For(v => v.MaxPrice).To(vm => vm.MaxPrice);
            set.Bind(this).For(v => v.FilterOptionMinPrice).To(vm => vm.FilterOptionMinPrice);
            set.Bind(this).For(v => v.FilterOptionMaxPrice).To(vm => vm.FilterOptionMaxPrice);
            // Nothing above is bound until `Apply` runs, so any new binding must be added before
            // this call.
            set.Apply();


        }

        /// <summary>
        /// Setting the lower bound keeps the slider's current upper bound: with a range of 0–500,
        /// `MinPrice = 20` gives a range of 20–500.
        /// </summary>
        public int MinPrice
        {
            get
            {
                return minPrice;
            }
            set
            {
                minPrice = value;
                priceRangeSlider.SetRangeValues(minPrice, priceRangeSlider.AbsoluteMaxValue);
            }
        }

        /// <summary>
        /// Mirrors `MinPrice`: the current lower bound is kept and only the upper one is replaced,
        /// so a range of 20–500 with `MaxPrice = 400` becomes 20–400.
        /// </summary>
        public int MaxPrice
        {
            get
            {
                return maxPrice;
            }
            set
            {
                maxPrice = value;
                priceRangeSlider.SetRangeValues(priceRangeSlider.AbsoluteMinValue, maxPrice);
            }
        }

        /// <summary>
        /// Updates the label and moves the lower thumb. The second `$` in the format string is a
        /// literal, so a value of 25 shows "Min: $25". The `false` argument is passed to the slider
        /// call together with the new value.
        /// </summary>
        public int FilterOptionMinPrice
        {
            get
            {
                return filterOptionMinPrice;
            }
            set
            {
                filterOptionMinPrice = value;
                MinPriceLabel.Text = $"Min: ${filterOptionMinPrice}";
                priceRangeSlider.SetSelectedMinValue(filterOptionMinPrice, false);
            }
        }

        /// <summary>
        /// Same as `FilterOptionMinPrice` for the upper thumb: 350 shows "Max: $350" and moves the
        /// upper thumb to 350.
        /// </summary>
        public int FilterOptionMaxPrice
        {
            get
            {
                return filterOptionMaxPrice;
            }
            set
            {
                filterOptionMaxPrice = value;
                MaxPriceLabel.Text = $"Max: ${filterOptionMaxPrice}";
                priceRangeSlider.SetSelectedMaxValue(filterOptionMaxPrice, false);
            }
        }


        /// <summary>
        /// The e-tickets row is visible only when the view model says the type is available and the
        /// delivery-types section is turned on; otherwise it is collapsed with `Gone`, so it takes
        /// no layout space.
        /// </summary>
        public bool IsETicketsAvailable
        {
            get { 
                return isETicketsAvaliable; 
            }
            set
            {
                isETicketsAvaliable = value;
                eTicketsLayout.Visibility = isETicketsAvaliable && _UI_delivery_Types_Filter ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Same rule for the instant-download row: it is visible only when the type is available
        /// and the delivery-types section is on.
        /// </summary>
        public bool IsInstantDownloadAvailable
        {
            get { 
                return isInstantDownloadAvaliable; 
            }
            set
            {
                isInstantDownloadAvaliable = value;
                instantDownloadLayout.Visibility = isInstantDownloadAvaliable && _UI_delivery_Types_Filter ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Same rule for the local-pickup row. The property name keeps the `Avaliable` spelling
        /// used by the bound view-model property.
        /// </summary>
        public bool IsLocalPickupAvaliable
        {
            get { 
                return isLocalPickupAvaliable; 
            }
            set
            {
                isLocalPickupAvaliable = value;
                localPickupLayout.Visibility = isLocalPickupAvaliable && _UI_delivery_Types_Filter ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Same rule for the mobile-entry row, which is shown through `mobileDeliveryLayout`.
        /// </summary>
        public bool IsMobileEntryAvaliable
        {
            get { 
                return isMobileEntryAvaliable; 
            }
            set
            {
                isMobileEntryAvaliable = value;
                mobileDeliveryLayout.Visibility = isMobileEntryAvaliable && _UI_delivery_Types_Filter ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        #region  view customization

        /// <summary>
        /// Backing field for the background colour string.
        /// </summary>
        string _UI_background_Color;
        /// <summary>
        /// Sets the stored colour, passes it on to the base activity, and paints the quantity list
        /// with the same colour so the list matches the screen background.
        /// </summary>
        public string _UI_Background_Color {
            get
            {
                return _UI_background_Color;
            }
            set
            {
                _UI_background_Color = value;
                base._UI_Background_Color = value;
                quantityFiltersRecyclerView.SetBackgroundColor(_UI_background_Color.ToColor());
            }
        }

        /// <summary>
        /// Backing field for the tickets-count section switch.
        /// </summary>
        bool _UI_show_Tickets_Count_Filter;
        /// <summary>
        /// Shows or collapses the wrapper around the ticket-count label; the label's text binding
        /// stays active either way.
        /// </summary>
        public bool _UI_Show_Tickets_Count_Filter {
            get
            {
                return _UI_show_Tickets_Count_Filter;
            }
            set
            {
                _UI_show_Tickets_Count_Filter = value;
                if (_UI_show_Tickets_Count_Filter)
                    TicketCountWrapper.Visibility = ViewStates.Visible;
                else
                    TicketCountWrapper.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Backing field for the quantity section switch.
        /// </summary>
        bool _UI_show_Quantity_Filter;
        /// <summary>
        /// Hides or shows the quantity heading together with its list, so the heading never appears
        /// without the list below it.
        /// </summary>
        public bool _UI_Show_Quantity_Filter
        {
            get
            {
                return _UI_show_Quantity_Filter;
            }
            set
            {
                _UI_show_Quantity_Filter = value;
                if (_UI_show_Quantity_Filter)
                {
                    QuantityTextLabel.Visibility = ViewStates.Visible;
                    quantityFiltersRecyclerView.Visibility = ViewStates.Visible;
                }
                else
                {
                    QuantityTextLabel.Visibility = ViewStates.Gone;
                    quantityFiltersRecyclerView.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Backing field for the price section switch.
        /// </summary>
        bool _UI_show_Price_Filter;
        /// <summary>
        /// Toggles the slider, its heading and `filtersLayout` together; the selected prices stay
        /// in the view model while these views are hidden.
        /// </summary>
        public bool _UI_Show_Price_Filter
        {
            get
            {
                return _UI_show_Price_Filter;
            }
            set
            {
                _UI_show_Price_Filter = value;
                if (_UI_show_Price_Filter)
                {
                    priceRangeSlider.Visibility = ViewStates.Visible;
                    PriceTextLabel.Visibility = ViewStates.Visible;
                    filtersLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    priceRangeSlider.Visibility = ViewStates.Gone;
                    PriceTextLabel.Visibility = ViewStates.Gone;
                    filtersLayout.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Starts as true so that, until customization says otherwise, delivery rows are shown
        /// according to their availability flags alone.
        /// </summary>
        bool _UI_delivery_Types_Filter = true;
        /// <summary>
        /// When turned on, this shows the heading and re-shows only the rows whose availability
        /// flag is set; the other rows keep the visibility given to them by their own setters. When
        /// turned off, the heading and all four rows are collapsed whatever their availability.
        /// </summary>
        public bool _UI_Delivery_Types_Filter {
            get
            {
                return _UI_delivery_Types_Filter;
            }
            set
            {
                _UI_delivery_Types_Filter = value;
                if (_UI_Delivery_Types_Filter)
                {
                    DeliveryTypesTextLabel.Visibility = ViewStates.Visible;
                    if (isETicketsAvaliable)
                        eTicketsLayout.Visibility = ViewStates.Visible;
                    if (isMobileEntryAvaliable)
                        mobileDeliveryLayout.Visibility = ViewStates.Visible;
                    if (isInstantDownloadAvaliable)
                        instantDownloadLayout.Visibility = ViewStates.Visible;
                    if (isLocalPickupAvaliable)
                        localPickupLayout.Visibility = ViewStates.Visible;
                }
                else {
                    DeliveryTypesTextLabel.Visibility = ViewStates.Gone;
                    eTicketsLayout.Visibility = ViewStates.Gone;
                    mobileDeliveryLayout.Visibility = ViewStates.Gone;
                    instantDownloadLayout.Visibility = ViewStates.Gone;
                    localPickupLayout.Visibility = ViewStates.Gone;
                }
            }
        }

        #endregion //view customization

    }

}
