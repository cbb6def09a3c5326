/*
 * Binds one row of a suggestions list, in one of two layouts chosen by which views the inflated
 * row contains. If the row has the nested recycler, it becomes a section: a header label set from
 * Type and a horizontal carousel whose adapter is fed the view model's SuggestionItems. Otherwise
 * it becomes a single event row that binds the date, description, name and click command. The date
 * and description setters and the _UI_ template properties all rebuild the same label texts from
 * shared fields, so they give the same result whatever order they are set in.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class SuggestionViewHolder : MvxRecyclerViewHolderExtended
    {
        /// <summary>
        /// Looked up by the same resource id as FeedItemName, so both fields refer to one label
        /// when that id exists.
        /// </summary>
        readonly LabelCustomizable FeedTypeName;
        public MvxRecyclerViewExtended FeedItemRecyclerView;
        LinearLayout FeedItemNameView;
        LinearLayout FeedItemImageView;
        public UILinearLayoutCustomizable FeedItemWrapperView;
        public UILinearLayoutCustomizable FeedItemTextWrapperView;

        public LabelCustomizable FeedItemDateLabel1;
        public LabelCustomizable FeedItemDateLabel2;
        public LabelCustomizable FeedItemName;
        public LabelCustomizable FeedItemDescription;
        public MvxImageViewCustomizable FeedItemImage;
        public LinearLayout main_feeditem_monthDate_linearlayout;
        readonly ImageViewCustomizable ArrowImageIndicator;

        bool isShowHeader;

        /// <summary>
        /// StyleConfig is stored before anything else because the delayed binding and the
        /// IsShowHeader and IsShowItems setters read its insets, heights and spacing.
        /// </summary>
        public SuggestionViewHolder(View itemView, IMvxAndroidBindingContext context, SuggestionItemStyleConfig StyleConfig) : base(itemView, context)
        {
            this.StyleConfig = StyleConfig;
            FeedTypeName = itemView.FindViewById<LabelCustomizable>(Resource.Id.feed_item_name);
            FeedItemRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feed_item_sub_recycler);

            FeedItemWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.Id.feed_item_rv_wrapper);
            FeedItemTextWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.Id.feed_item_numberBoxes_wrapper);

            FeedItemImageView = itemView.FindViewById<LinearLayout>(Resource.Id.linearLayout2);
            FeedItemImage = itemView.FindViewById<MvxImageViewCustomizable>(Resource.Id.metro_feeditem_image);


            FeedItemDateLabel1 = itemView.FindViewById<LabelCustomizable>(Resource.Id.metro_feeditem_title);
            FeedItemDateLabel2 = itemView.FindViewById <LabelCustomizable>(Resource.Id.main_feeditem_dateMonth);
            FeedItemNameView = itemView.FindViewById<LinearLayout>(Resource.Id.feed_item_name_wrapper);

            FeedItemName = itemView.FindViewById<LabelCustomizable>(Resource.Id.feed_item_name);
            FeedItemDescription = itemView.FindViewById<LabelCustomizable>(Resource.Id.metro_feeditem_description);

            main_feeditem_monthDate_linearlayout = itemView.FindViewById<LinearLayout>(Resource.Id.main_feeditem_monthDate_linearlayout);

            ArrowImageIndicator = itemView.FindViewById<ImageViewCustomizable>(Resource.Id.arrow_image);
            // The block is deferred until the binding context exists, so Type must be assigned
            // before then for the header text and the child adapter to get the right value.
            this.DelayBind(() =>
            {
                // The holder itself is registered under general_setting alongside its child views;
                // each child is added only when its view was found in this layout.
                var uiObjects = new List<CustomizableUIObject>()
                {
                    new CustomizableUIObject(this, "general_setting"),
                };
            
            
                if (FeedTypeName != null)
                {
                    uiObjects.Add(new CustomizableUIObject(FeedTypeName, "title_label"));
                    // Any other Type value leaves the label text as the layout defined it.
                    if (Type == SuggestionViewModelType.EventWithHeader)
                    {
                        FeedTypeName.Text = "Events";
                    }
                    else if (Type == SuggestionViewModelType.Performer)
                    {
                        FeedTypeName.Text = "Performers";
                    }
                    else if (Type == SuggestionViewModelType.Venue)
                    {
                        FeedTypeName.Text = "Venues";
                    }
                }

                if (FeedItemWrapperView != null)
                    uiObjects.Add(new CustomizableUIObject(FeedItemWrapperView, "feed_item_wrapper_view"));
               
                if (FeedItemTextWrapperView != null)
                    uiObjects.Add(new CustomizableUIObject(FeedItemTextWrapperView, "feed_item_text_wrapper_view"));
                

                if (FeedItemRecyclerView != null)
                {
                    FeedItemRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feed_item_sub_recycler);

                    // The carousel scrolls sideways inside the vertical list;
                    // RecycleChildrenOnDetach hands its children back for reuse when it is
                    // detached from the window.
                    FeedItemRecyclerView.Layoutmanager.Orientation = LinearLayoutManager.Horizontal;
                    FeedItemRecyclerView.Layoutmanager.RecycleChildrenOnDetach = true;
                    FeedItemRecyclerView.isDebug = false;
                    FeedItemRecyclerView.name = "FeedItemRecyclerView";
                    FeedItemRecyclerView.HasFixedSize = true;
                    // Turning off nested scrolling keeps the inner carousel from taking part in
                    // the parent's nested scroll handling.
                    FeedItemRecyclerView.NestedScrollingEnabled = false;
                    // Up to 20 off-screen item views are kept ready before being recycled, so
                    // short back-and-forth swipes avoid rebinding.
                    FeedItemRecyclerView.SetItemViewCacheSize(20);
                    FeedItemRecyclerView.DrawingCacheEnabled = true;
                    FeedItemRecyclerView.DrawingCacheQuality = Android.Views.DrawingCacheQuality.High;
                    // Only the left and right padding come from the style config; top and bottom
                    // are always 0.
                    FeedItemRecyclerView.SetPadding(SizeUtils.ConvertDpToPixel((float)StyleConfig.CollectionLeftInset), 0,
                        SizeUtils.ConvertDpToPixel((float)StyleConfig.CollectionRightInset), 0);
                    var verticalItemDecoration = new RecyclerViewHorizontalSpacing(Resource.Dimension.ui_cast_carousel_spacing, false);

                    FeedItemRecyclerView.AddItemDecoration(verticalItemDecoration);
                    var Adapter = new SuggestionItemAdapter((IMvxAndroidBindingContext)BindingContext, StyleConfig, "FeedItemAdapter", false);

                    // RecyclerView allows stable ids to be switched on only while the adapter has
                    // no observers, so this must happen before the adapter is attached on the next
                    // lines.
                    Adapter.HasStableIds = true;
                    Adapter.Type = Type;
                    FeedItemRecyclerView.Adapter = Adapter;
                    // This branch expects a SuggestionsItemViewModel as data context; the
                    // adapter's items follow its SuggestionItems collection.
                    var set = this.CreateBindingSet<SuggestionViewHolder, SuggestionsItemViewModel>();
                    set.Bind(Adapter).For(v => v.ItemsSource).To(viewModel => viewModel.SuggestionItems);
                    set.Apply();
                }
                else
                {
                    // Without a nested recycler the row is a single event, so its text views and
                    // arrow are registered for customization instead.
                    uiObjects.Add(new CustomizableUIObject(FeedItemName, "name"));
                    uiObjects.Add(new CustomizableUIObject(FeedItemDateLabel1, "date_label_one"));
                    uiObjects.Add(new CustomizableUIObject(FeedItemDateLabel2, "date_label_two"));
                    uiObjects.Add(new CustomizableUIObject(FeedItemDescription, "description"));
                    uiObjects.Add(new CustomizableUIObject(ArrowImageIndicator, "arrow_image"));

                    var set = this.CreateBindingSet<SuggestionViewHolder, EventSuggestionViewModel>();
                    // Date and description go through this holder's own properties rather than
                    // straight to the labels, so the date templates can be applied and combined
                    // with the description.
                    set.Bind(this).For(c => c.ItemDate).To(ViewModel => ViewModel.Date);
                    set.Bind(this).For(c => c.ItemDescription).To(ViewModel => ViewModel.Description).OneWay();
                    set.Bind(FeedItemName).To(ViewModel => ViewModel.EventName);
                    // Tapping anywhere on the row runs the view model's ViewEventDetailCommand.
                    set.Bind(itemView).For("Click").To(ViewModel => ViewModel.ViewEventDetailCommand);
                    set.Apply();
                }
                this.AddCustomizableUIObjects(uiObjects);
            }
            );
        }

        public SuggestionViewModelType Type { get; set; }
        public SuggestionItemStyleConfig StyleConfig { get; set; }
        /// <summary>
        /// Showing the header sets a 20 dp left margin and a top margin of ElementsSpacing, or 20
        /// dp when ElementsSpacing is 0 or less: spacing 8 gives top 8 dp, spacing 0 gives top 20
        /// dp. Hiding it zeroes every margin so the gone label leaves no gap. The cast requires the
        /// label's parent to be a LinearLayout.
        /// </summary>
        public bool IsShowHeader
        {
            get { return isShowHeader; }
            set
            {
                isShowHeader = value;
                if (FeedTypeName != null)
                {
                    if (isShowHeader)
                    {
                        FeedTypeName.Visibility = ViewStates.Visible;

                        var layoutParam = (LinearLayout.LayoutParams)FeedTypeName.LayoutParameters;
                        if (StyleConfig.ElementsSpacing > 0)
                        {
                            layoutParam.SetMargins(SizeUtils.ConvertDpToPixel(20), SizeUtils.ConvertDpToPixel((float)StyleConfig.ElementsSpacing), 0, 0);
                        }
                        else
                        {
                            layoutParam.SetMargins(SizeUtils.ConvertDpToPixel(20), SizeUtils.ConvertDpToPixel(20), 0, 0);
                        }
                        // Assigning the changed parameters back makes the view lay itself out
                        // again with the new margins.
                        FeedTypeName.LayoutParameters = layoutParam;
                    }
                    else
                    {
                        FeedTypeName.Visibility = ViewStates.Gone;
                        var layoutParam = (LinearLayout.LayoutParams)FeedTypeName.LayoutParameters;
                        layoutParam.SetMargins(0, 0, 0, 0);
                        FeedTypeName.LayoutParameters = layoutParam;
                    }
                }
            }
        }

        bool isShowItems;
        /// <summary>
        /// Unlike the header, the top margin here is ElementsSpacing even when it is 0, with no 20
        /// dp fallback. The height comes from CollectionItemHeight, so the carousel's height is
        /// fixed by the style config.
        /// </summary>
        public bool IsShowItems
        {
            get { return isShowItems; }
            set
            {
                isShowItems = value;
                if (FeedItemRecyclerView != null)
                {
                    if (IsShowItems)
                    {
                        FeedItemRecyclerView.Visibility = ViewStates.Visible;
                        var layoutParam = (LinearLayout.LayoutParams)FeedItemRecyclerView.LayoutParameters;
                        layoutParam.Height = SizeUtils.ConvertDpToPixel((float)StyleConfig.CollectionItemHeight);
                        layoutParam.SetMargins(0, SizeUtils.ConvertDpToPixel((float)StyleConfig.ElementsSpacing), 0, 0);
                        FeedItemRecyclerView.LayoutParameters = layoutParam;
                    }
                    else
                    {
                        FeedItemRecyclerView.Visibility = ViewStates.Gone;
                        var layoutParam = (LinearLayout.LayoutParams)FeedItemRecyclerView.LayoutParameters;
                        layoutParam.SetMargins(0, 0, 0, 0);
                        FeedItemRecyclerView.LayoutParameters = layoutParam;
                    }
                }
            }
        }

        DateTime itemDate;
        string itemDescription;
        /// <summary>
        /// A default DateTime is treated as no date: the value is stored but every label keeps its
        /// current text. Otherwise all three date-dependent labels are rebuilt from their
        /// templates.
        /// </summary>
        public DateTime ItemDate { 
            get { return itemDate; }
            set
            {
                itemDate = value;
                if (itemDate == default(DateTime))
                {
                    return;
                }
                if (FeedItemDescription != null)
                {
                    // With the date flag on, template "dd" and day-of-month 7, the description
                    // reads "07, " followed by the description text.
                    FeedItemDescription.Text = _UI_date_In_Description ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;
                }
                if (FeedItemDateLabel1 != null)
                {
                    FeedItemDateLabel1.Text = GetDateTextFromStringTemplate(_UI_date_Label_One_Template, ItemDate);
                }
                if (FeedItemDateLabel2 != null)
                {
                    FeedItemDateLabel2.Text = GetDateTextFromStringTemplate(_UI_date_Label_Two_Template, ItemDate);
                }
            }
        }
        /// <summary>
        /// The date prefix is added only when the flag is on and a real date is set; otherwise the
        /// description is shown alone. Because this and ItemDate each read the other's field,
        /// whichever binding arrives last produces the complete text.
        /// </summary>
        public string ItemDescription { 
            get { return itemDescription; }
            set
            {
                itemDescription = value;
                if (FeedItemDescription != null)
                {
                    FeedItemDescription.Text = _UI_date_In_Description && ItemDate != default(DateTime) ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;
                }
            }
        }

        /// <summary>
        /// DateTime.ToString throws FormatException on a malformed format, and every exception here
        /// is turned into an empty string, so a bad template blanks the label rather than failing
        /// the bind. A null or empty template gives the general date format.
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
        /// Backing fields for the _UI_ properties below; each setter applies its value to the view
        /// straight away when that view exists in the layout.
        /// </summary>
        long _UI_name_Left_Margin;
        long _UI_date_Width;
        string _UI_date_In_Description_Template;
        string _UI_date_Label_One_Template;
        string _UI_date_Label_Two_Template;
        bool _UI_date_In_Description;

        public long _UI_Name_Left_Margin
        {
            get { return _UI_name_Left_Margin; }
            set
            {
                _UI_name_Left_Margin = value;
                if (FeedItemNameView != null)
                {
                    // Only the left padding is set; the other three sides are reset to 0.
                    FeedItemNameView.SetPadding(SizeUtils.ConvertDpToPixel(_UI_name_Left_Margin), 0, 0, 0);
                }
            }
        }

        public long _UI_Date_Width {
            get { return _UI_date_Width; }
            set
            {
                _UI_date_Width = value;
                if (main_feeditem_monthDate_linearlayout != null)
                {
                    // Only the width changes and the height keeps its current value; assigning the
                    // parameters back makes the new width take effect.
                    var param = main_feeditem_monthDate_linearlayout.LayoutParameters;
                    param.Width = SizeUtils.ConvertDpToPixel(_UI_date_Width);
                    main_feeditem_monthDate_linearlayout.LayoutParameters = param;
                }
            }
        }

        public string _UI_Date_In_Description_Template
        {
            get { return _UI_date_In_Description_Template; }
            set
            {
                _UI_date_In_Description_Template = value;
                if (FeedItemDescription != null)
                {
                    // A new template is applied at once only when the date flag is on and a real
                    // date is set; otherwise the description is rewritten without a prefix.
                    FeedItemDescription.Text = _UI_date_In_Description && ItemDate != default(DateTime) ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;
                }
            }
        }

        public string _UI_Date_Label_One_Template
        {
            get { return _UI_date_Label_One_Template; }
            set
            {
                _UI_date_Label_One_Template = value;
                // When no real date is set yet, only the template is stored; the ItemDate setter
                // applies it later.
                if (ItemDate != default(DateTime) && FeedItemDateLabel1 != null)
                    FeedItemDateLabel1.Text = GetDateTextFromStringTemplate(_UI_date_Label_One_Template, ItemDate);
            }
        }

        public string _UI_Date_Label_Two_Template
        {
            get { return _UI_date_Label_Two_Template; }
            set
            {
                _UI_date_Label_Two_Template = value;
                if (ItemDate != default(DateTime) && FeedItemDateLabel2 != null)
                    FeedItemDateLabel2.Text = GetDateTextFromStringTemplate(_UI_date_Label_Two_Template, ItemDate);
            }
        }

        public bool _UI_Date_In_Description
        {
            get { return _UI_date_In_Description; }
            set
            {
                // Setting the current value does nothing. Since the field starts false, setting
                // false before any change leaves the description text untouched.
                if (_UI_date_In_Description == value) 
                {
                    return;
                }
                _UI_date_In_Description = value;
                if (FeedItemDescription != null)
                {
                    FeedItemDescription.Text = _UI_date_In_Description && ItemDate != default(DateTime) ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;
                }
            }
        }
    }
}
