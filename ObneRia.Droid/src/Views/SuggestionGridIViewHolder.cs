/*
 * Builds one row of an Android suggestions list, in one of two shapes chosen by which views the
 * inflated layout contains. If the layout has the nested recycler view, the holder is a section: a
 * header label titled by Type and a horizontal grid whose adapter is bound to the row view model's
 * SuggestionItems. Otherwise it is a single event row, with bindings that push date, description,
 * name and click into the properties below. The date and description setters and the template
 * setters all rebuild the same label texts, so they produce the same result in whatever order
 * bindings and style settings arrive.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class SuggestionGridIViewHolder : MvxRecyclerViewHolderExtended
    {
        /// <summary>
        /// Each view field is looked up by id in the constructor and stays null when the inflated
        /// layout lacks that id, so every later use is guarded by a null check.
        /// </summary>
        private readonly LabelCustomizable FeedTypeName;
        public MvxRecyclerViewExtended FeedItemRecyclerView;
        private LinearLayout FeedItemNameView;
        private LinearLayout FeedItemImageView;
        public UILinearLayoutCustomizable FeedItemWrapperView;
        public UILinearLayoutCustomizable FeedItemTextWrapperView;
        public LabelCustomizable FeedItemDateLabel1;
        public LabelCustomizable FeedItemDateLabel2;
        public LabelCustomizable FeedItemName;
        public LabelCustomizable FeedItemDescription;
        public MvxImageViewCustomizable FeedItemImage;
        public LinearLayout main_feeditem_monthDate_linearlayout;

        private ImageViewCustomizable ArrowImageIndicator;
        private bool isShowHeader;
        private bool isShowItems;
        /// <summary>
        /// Starts as DateTime.MinValue, which the setters below treat as "no date yet" and skip
        /// date formatting for.
        /// </summary>
        private DateTime itemDate;
        private String itemDescription;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ObneRia.Droid.Views.SuggestionGridIViewHolder"/> class.
        /// Init Holder
        /// </summary>
        /// <param name="itemView">Item view.</param>
        /// <param name="context">Context.</param> 
        /// <param name="StyleConfig">StyleConfig.</param>
        public SuggestionGridIViewHolder(View itemView, IMvxAndroidBindingContext context, SuggestionItemStyleConfig StyleConfig) : base(itemView, context)
        {
            // The deferred block below reads the constructor argument it captures, not this
            // property, so changing StyleConfig later does not affect the header height, grid
            // spans or insets.
            this.StyleConfig = StyleConfig;
            FeedTypeName = itemView.FindViewById<LabelCustomizable>(Resource.UIId.Suggestion_FeedTypeName);
            FeedItemRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.UIId.Suggestion_FeedItemRecyclerView);
            FeedItemWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.UIId.Suggestion_Grid_FeedItemWrapperView);
            FeedItemTextWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.UIId.Suggestion_Grid_FeedItemTextWrapperView);
            FeedItemImageView = itemView.FindViewById<LinearLayout>(Resource.UIId.Suggestion_Grid_FeedItemImageView);
            FeedItemImage = itemView.FindViewById<MvxImageViewCustomizable>(Resource.UIId.Suggestion_Grid_FeedItemImage);
            FeedItemDateLabel1 = itemView.FindViewById<LabelCustomizable>(Resource.UIId.Suggestion_Grid_FeedItemDateLabel1);
            FeedItemDateLabel2 = itemView.FindViewById<LabelCustomizable>(Resource.UIId.Suggestion_Grid_FeedItemDateLabel2);
            FeedItemNameView = itemView.FindViewById<LinearLayout>(Resource.UIId.Suggestion_Grid_FeedItemNameView);
            FeedItemName = itemView.FindViewById<LabelCustomizable>(Resource.UIId.Suggestion_Grid_FeedItemName);
            FeedItemDescription = itemView.FindViewById<LabelCustomizable>(Resource.UIId.Suggestion_Grid_FeedItemDescription);
            main_feeditem_monthDate_linearlayout = itemView.FindViewById<LinearLayout>(Resource.UIId.main_feeditem_monthDate_linearlayout);
            ArrowImageIndicator = itemView.FindViewById<ImageViewCustomizable>(Resource.UIId.feeditem_arrow_indicator_image);
            // MvvmCross runs this block once a data context is available, which is after
            // construction, so Type can still be set by the creator before it runs.
            this.DelayBind(() =>
            {
                // The holder itself is registered under "general_setting" next to its child views,
                // and the list is handed over in one call at the end of the block.
                var customizableUIObjects = new List<CustomizableUIObject>
                {
                    new CustomizableUIObject(this, "general_setting")
                };

                // Suggestion_FeedTypeName
                if (FeedTypeName != null)
                {
                    var FeedTypeNameParams = FeedTypeName.LayoutParameters;
                    FeedTypeNameParams.Height = SizeUtils.ConvertDpToPixel((float)StyleConfig.HeaderHeight);
                    FeedTypeName.LayoutParameters = FeedTypeNameParams;
                    customizableUIObjects.Add(new CustomizableUIObject(FeedTypeName, "title_label"));
                    // Only Event, Artist and Venue get a title; any other type leaves whatever
                    // text the layout already had.
                    if (Type == SuggestionViewModelType.Event)
                    {
                        FeedTypeName.Text = "Events";
                    }
                    else if (Type == SuggestionViewModelType.Artist)
                    {
                        FeedTypeName.Text = "Performers";
                    }
                    else if (Type == SuggestionViewModelType.Venue)
                    {
                        FeedTypeName.Text = "Venues";
                    }
                }

                // Suggestion_Grid_FeedItemWrapperView
                if (FeedItemWrapperView != null)
                {
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemWrapperView, "feed_item_wrapper_view"));
                }

                // Suggestion_Grid_FeedItemTextWrapperView
                if (FeedItemTextWrapperView != null)
                {
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemTextWrapperView, "feed_item_text_wrapper_view"));
                }

                // Chooses the layout shape: a found grid recycler view makes this a section
                // holder, and its absence makes it a single item row.
                if (FeedItemRecyclerView != null)
                {
                    FeedItemRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.UIId.Suggestion_FeedItemRecyclerView);
                    FeedItemRecyclerView.Layoutmanager.Orientation = LinearLayoutManager.Horizontal;
                    FeedItemRecyclerView.Layoutmanager.RecycleChildrenOnDetach = true;
                    FeedItemRecyclerView.isDebug = false;
                    FeedItemRecyclerView.name = "FeedItemRecyclerView";
                    FeedItemRecyclerView.HasFixedSize = true;
                    FeedItemRecyclerView.NestedScrollingEnabled = false;
                    FeedItemRecyclerView.SetItemViewCacheSize(20);
                    FeedItemRecyclerView.DrawingCacheEnabled = true;
                    FeedItemRecyclerView.DrawingCacheQuality = DrawingCacheQuality.High;
                    // Only horizontal padding is applied, from the configured left and right
                    // insets converted from dp to pixels; top and bottom stay 0.
                    FeedItemRecyclerView.SetPadding(SizeUtils.ConvertDpToPixel((float)StyleConfig.CollectionLeftInset), 0, SizeUtils.ConvertDpToPixel((float)StyleConfig.CollectionRightInset), 0);

                    int ElementSpacing = Resource.Dimension.suggestion_element_spacing;
                    RecyclerViewHorizontalSpacing WordListItemSpace = new RecyclerViewHorizontalSpacing(ElementSpacing, false);
                    FeedItemRecyclerView.AddItemDecoration(WordListItemSpace);

                    // For a horizontal GridLayoutManager the span count is the number of rows, so
                    // this is how many items fit in the collection height, truncated toward zero.
                    // Example: CollectionItemHeight 300 and ItemHeight 100 give 3 rows, while 250
                    // and 100 give 2. A ratio below 1 gives 0, which GridLayoutManager rejects
                    // because it needs at least one span.
                    int itemPerRow = (int)(StyleConfig.CollectionItemHeight / StyleConfig.ItemHeight);
                    GridLayoutManager gridLayoutManager = new GridLayoutManager(FeedItemRecyclerView.Context, itemPerRow, GridLayoutManager.Horizontal, false);
                    // Installing this grid manager replaces the layout manager whose orientation
                    // and recycling flags were set above.
                    FeedItemRecyclerView.SetLayoutManager(gridLayoutManager);

                    // The inner adapter shares this holder's binding context and style config, and
                    // receives Type so the items it creates know their kind.
                    var adapter = new SuggestionItemAdapter((IMvxAndroidBindingContext)this.BindingContext, StyleConfig, "FeedItemAdapter", false);
                    adapter.HasStableIds = true;
                    adapter.Type = Type;
                    FeedItemRecyclerView.Adapter = adapter;
                    var set2 = this.CreateBindingSet<SuggestionGridIViewHolder, SuggestionsItemViewModel>();
                    // The grid's items come only from this binding to SuggestionItems on the row
                    // view model, so the list follows the view model's collection.
                    set2.Bind(adapter).For(v => v.ItemsSource).To(viewModel => viewModel.SuggestionItems);
                    set2.Apply();
                }
                else
                {
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemName, "name"));
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemDateLabel1, "date_label_one"));
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemDateLabel2, "date_label_two"));
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemDescription, "description"));
                    customizableUIObjects.Add(new CustomizableUIObject(ArrowImageIndicator, "arrow_image"));

                    // Do your binding. E.G: feedItemDateLabel
                    var set = this.CreateBindingSet<SuggestionGridIViewHolder, EventSuggestionViewModel>();
                    // The holder's own properties are binding targets, so their setters format the
                    // labels. Date and description may arrive in either order, which is why both
                    // setters rebuild the description text.
                    set.Bind(this).For(v => v.ItemDate).To(c => c.Date);
                    set.Bind(this).For(v => v.ItemDescription).To(c => c.Description).OneWay();
                    set.Bind(FeedItemName).To(c => c.EventName);
                    // Tapping anywhere on the row runs the view model's detail command.
                    set.Bind(itemView).For("Click").To(ViewModel => ViewModel.ViewEventDetailCommand);
                    set.Apply();
                }

                // Hands the collected views and their keys to the customization helper in one
                // call, after all of them are added.
                IViewControllerExtendedExtensions.AddCustomizableUIObjects(this, customizableUIObjects);
            });
        }
        public SuggestionViewModelType Type { get; set; }

        public SuggestionItemStyleConfig StyleConfig { get; set; }

        /// <summary>
        /// Shows or hides the section title. When shown it gets a 20 dp left margin and a top
        /// margin of ElementsSpacing, or 20 dp if that is 0 or less. When hidden it is removed from
        /// layout with zero margins, so it leaves no gap.
        /// </summary>
        public bool IsShowHeader
        {
            get
            {
                return isShowHeader;
            }
            set
            {
                isShowHeader = value;

                if (FeedTypeName != null)
                {
                    if (isShowHeader)
                    {
                        FeedTypeName.Visibility = ViewStates.Visible;

                        LinearLayout.LayoutParams FeedTypeNameParams;
                        // The cast assumes the title's parent is a LinearLayout, since its layout
                        // params must be LinearLayout.LayoutParams.
                        FeedTypeNameParams = (LinearLayout.LayoutParams)FeedTypeName.LayoutParameters;
                        if (StyleConfig.ElementsSpacing > 0)
                        {
                            FeedTypeNameParams.SetMargins(SizeUtils.ConvertDpToPixel(20), SizeUtils.ConvertDpToPixel((float)StyleConfig.ElementsSpacing), 0, 0);
                        }
                        else
                        {
                            FeedTypeNameParams.SetMargins(SizeUtils.ConvertDpToPixel(20), SizeUtils.ConvertDpToPixel(20), 0, 0);
                        }
                        FeedTypeName.LayoutParameters = FeedTypeNameParams;
                    }
                    else
                    {
                        FeedTypeName.Visibility = ViewStates.Gone;

                        LinearLayout.LayoutParams FeedTypeNameParams;
                        FeedTypeNameParams = (LinearLayout.LayoutParams)FeedTypeName.LayoutParameters;
                        FeedTypeNameParams.SetMargins(0, 0, 0, 0);
                        FeedTypeName.LayoutParameters = FeedTypeNameParams;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the nested grid. When shown its height is set to CollectionItemHeight and
        /// its top margin to ElementsSpacing, with no 20 dp fallback, unlike the header. When
        /// hidden it is Gone with zero margins.
        /// </summary>
        public bool IsShowItems
        {
            get
            {
                return isShowItems;
            }
            set
            {
                isShowItems = value;

                if (FeedItemRecyclerView != null)
                {
                    if (IsShowItems)
                    {
                        FeedItemRecyclerView.Visibility = ViewStates.Visible;

                        LinearLayout.LayoutParams FeedItemRecyclerViewParams;
                        FeedItemRecyclerViewParams = (LinearLayout.LayoutParams)FeedItemRecyclerView.LayoutParameters;
                        FeedItemRecyclerViewParams.Height = SizeUtils.ConvertDpToPixel((float)StyleConfig.CollectionItemHeight);
                        FeedItemRecyclerViewParams.SetMargins(0, SizeUtils.ConvertDpToPixel((float)StyleConfig.ElementsSpacing), 0, 0);
                        FeedItemRecyclerView.LayoutParameters = FeedItemRecyclerViewParams;
                    }
                    else
                    {
                        FeedItemRecyclerView.Visibility = ViewStates.Gone;

                        LinearLayout.LayoutParams FeedItemRecyclerViewParams;
                        FeedItemRecyclerViewParams = (LinearLayout.LayoutParams)FeedItemRecyclerView.LayoutParameters;
                        FeedItemRecyclerViewParams.SetMargins(0, 0, 0, 0);
                        FeedItemRecyclerView.LayoutParameters = FeedItemRecyclerViewParams;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the date, then refreshes the description and both date labels only for a real
        /// date. MinValue is stored but leaves the current texts untouched.
        /// </summary>
        public DateTime ItemDate
        {
            get
            {
                return itemDate;
            }
            set
            {
                itemDate = value;

                if (itemDate == DateTime.MinValue)
                {
                    return;
                }

                if (FeedItemDescription != null)
                {
                    // With the date-in-description flag on, the text becomes the formatted date, a
                    // comma and space, then the description. For example, template "ddd" on a
                    // Monday gives "Mon, " followed by the description in an English culture.
                    FeedItemDescription.Text = _UI_date_In_Description ?
                    GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription
                    : ItemDescription;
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
        /// If the description arrives before the date, ItemDate is still MinValue and the plain
        /// description is shown. The date setter later prefixes the date once the date arrives.
        /// </summary>
        public String ItemDescription
        {
            get
            {
                return itemDescription;
            }
            set
            {
                itemDescription = value;

                // Could be called before ItemDate binding. 
                // so we need to handle ItemDescription one more time when setting it.
                if (FeedItemDescription != null)
                {
                    FeedItemDescription.Text = _UI_date_In_Description && ItemDate != DateTime.MinValue ?
                    GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription
                    : ItemDescription;
                }
            }
        }

        /// <summary>
        /// Formats with DateTime.ToString in the current culture. A null or empty template falls
        /// back to the general date format, and an invalid format string yields an empty string
        /// instead of throwing.
        /// </summary>
        private string GetDateTextFromStringTemplate(string template, DateTime _date)
        {
            try
            {
                string result = _date.ToString(template);
                return result;
            }
            catch (Exception)
            {
                return "";
            }
        }

        private long _UI_name_Left_Margin;
        /// <summary>
        /// Applies the value, in dp, as left padding on the name container, not as a margin; the
        /// other three paddings are reset to 0.
        /// </summary>
        public long _UI_Name_Left_Margin
        {
            get
            {
                return _UI_name_Left_Margin;
            }
            set
            {
                _UI_name_Left_Margin = value;
                if (FeedItemNameView != null)
                {
                    FeedItemNameView.SetPadding(SizeUtils.ConvertDpToPixel(_UI_name_Left_Margin), 0, 0, 0);
                }
            }
        }

        private long _UI_date_Width;
        /// <summary>
        /// Sets the width, in dp, of the month and date container. The stored value is only applied
        /// when this setter runs, not when the view is re-laid out later.
        /// </summary>
        public long _UI_Date_Width
        {
            get
            {
                return _UI_date_Width;
            }
            set
            {
                _UI_date_Width = value;
                if (main_feeditem_monthDate_linearlayout != null)
                {
                    var a = main_feeditem_monthDate_linearlayout.LayoutParameters;
                    a.Width = SizeUtils.ConvertDpToPixel(_UI_date_Width);
                    main_feeditem_monthDate_linearlayout.LayoutParameters = a;
                }
            }
        }

        private string _UI_date_In_Description_Template;
        /// <summary>
        /// Changing the template rebuilds the description at once, using the same date-prefix rule
        /// as the description setter.
        /// </summary>
        public string _UI_Date_In_Description_Template
        {
            get
            {
                return _UI_date_In_Description_Template;
            }
            set
            {
                _UI_date_In_Description_Template = value;
                if(FeedItemDescription != null)
                {
                    FeedItemDescription.Text = _UI_date_In_Description && ItemDate != DateTime.MinValue ?
                    GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription
                    : ItemDescription;
                }
            }
        }

        private string _UI_date_Label_One_Template;
        /// <summary>
        /// The label is only reformatted when a real date is already known. Otherwise the stored
        /// template is used later when ItemDate is set.
        /// </summary>
        public string _UI_Date_Label_One_Template
        {
            get
            {
                return _UI_date_Label_One_Template;
            }
            set
            {
                _UI_date_Label_One_Template = value;
                if (ItemDate != DateTime.MinValue && FeedItemDateLabel1 != null)
                {
                    FeedItemDateLabel1.Text = GetDateTextFromStringTemplate(_UI_date_Label_One_Template, ItemDate);
                }
            }
        }

        private string _UI_date_Label_Two_Template;
        /// <summary>
        /// Same rule as label one: the template is applied immediately only when a real date
        /// exists, and is otherwise picked up by the ItemDate setter.
        /// </summary>
        public string _UI_Date_Label_Two_Template
        {
            get
            {
                return _UI_date_Label_Two_Template;
            }
            set
            {
                _UI_date_Label_Two_Template = value;
                if (ItemDate != DateTime.MinValue && FeedItemDateLabel2 != null)
                {
                    FeedItemDateLabel2.Text = GetDateTextFromStringTemplate(_UI_date_Label_Two_Template, ItemDate);
                }
            }
        }

        private bool _UI_date_In_Description;
        /// <summary>
        /// Toggles whether the description carries a date prefix. The text is only rebuilt when the
        /// value actually changes, so setting the same value again does nothing.
        /// </summary>
        public bool _UI_Date_In_Description
        {
            get
            {
                return _UI_date_In_Description;
            }
            set
            {
                if (_UI_date_In_Description != value)
                {
                    _UI_date_In_Description = value;
                    FeedItemDescription.Text = _UI_date_In_Description && ItemDate != DateTime.MinValue ?
                    GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription
                    : ItemDescription;
                }
            }
        }
    }
}
