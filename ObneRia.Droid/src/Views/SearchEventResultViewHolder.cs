/*
 * A recycler-list row for one event search result, showing its name, description, two date labels,
 * an arrow image and an optional section header. Setup in the constructor is deferred through
 * DelayBind, which finds the child views, sizes the row from the style config, registers the
 * customizable views and binds to the view model. Bound view-model values (date, description,
 * first and nearby flags) and the _UI_ customization properties all feed setters that rebuild the
 * visible text from whichever values are already stored, so the text ends up the same whichever
 * input arrives first. Date text comes from formatting the item date with a per-label format
 * string.
 */
using System;
using Android.Widget;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using ObneRia.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding;
using System.Collections.Generic;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    /// <summary>
    /// Holds the child views as public fields so the customization list and the bindings can refer
    /// to them after DelayBind has run.
    /// </summary>
    public class SearchEventResultViewHolder : MvxRecyclerViewHolderExtended
    {
        public LabelCustomizable FeedItemName;
        public LabelCustomizable FeedItemDateLabel2;
        public LabelCustomizable FeedItemDateLabel1;
        public LabelCustomizable FeedItemDescription;
        public LinearLayout DayMonth;
        public ImageViewCustomizable ArrowImageIndicator;
        public LabelCustomizable HeaderTitle;

        /// <summary>
        /// Backing values are kept so that each setter can rebuild the text when any other input
        /// changes later.
        /// </summary>
        DateTime itemDate;
        bool isShowHeader;
        bool isFirst, isNearby;
        string itemDescription;

        #region UI template variable
        /// <summary>
        /// Customization values; widths and margins are in dp and are converted to pixels when
        /// applied.
        /// </summary>
        long _UI_name_Left_Margin;
        long _UI_date_Width;
        string _UI_date_In_Description_Template;
        string _UI_date_Label_One_Template;
        string _UI_date_Label_Two_Template;
        bool _UI_date_In_Description;
        string _UI_isNearby_Title, _UI_isElsewhere_Title; 
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ObneRia.Droid.Views.SearchEventResultViewHolder"/> class.
        /// </summary>
        /// <param name="itemView">Item view.</param>
        /// <param name="context">Context.</param>
        /// <param name="styleConfig">Style config.</param>
        public SearchEventResultViewHolder(View itemView, IMvxAndroidBindingContext context, SuggestionItemStyleConfig styleConfig) : base(itemView, context)
        {

            // Lookup, sizing and binding run in DelayBind rather than directly in the constructor.
            DelayBind(() =>
            {
                // The holder itself is registered under "general_setting", alongside the
                // individual child views added below.
                var AUIO = new List<CustomizableUIObject>() {
                    new CustomizableUIObject(this,"general_setting"),
                };

                // FindViewById returns null when the inflated layout lacks an id, which is why
                // every setter null-checks the view it touches.
                FeedItemName = itemView.FindViewById<LabelCustomizable>(Resource.Id.textview_name);
                FeedItemDescription = itemView.FindViewById<LabelCustomizable>(Resource.Id.feeditem_description);
                FeedItemDateLabel1 = itemView.FindViewById<LabelCustomizable>(Resource.Id.tvMonth);
                FeedItemDateLabel2 = itemView.FindViewById<LabelCustomizable>(Resource.Id.tvDate);
                DayMonth = itemView.FindViewById<LinearLayout>(Resource.Id.daymonth_holder);
                ArrowImageIndicator = itemView.FindViewById<ImageViewCustomizable>(Resource.Id.arrow_image_indicator);
                HeaderTitle = itemView.FindViewById<LabelCustomizable>(Resource.Id.headerTitle);
                StyleConfig = styleConfig;

                AUIO.Add(new CustomizableUIObject(FeedItemName, "name"));
                AUIO.Add(new CustomizableUIObject(FeedItemDateLabel1, "date_label_one"));
                AUIO.Add(new CustomizableUIObject(FeedItemDateLabel2, "date_label_two"));
                AUIO.Add(new CustomizableUIObject(FeedItemDescription, "description"));
                AUIO.Add(new CustomizableUIObject(ArrowImageIndicator, "arrow_image"));

                var layoutParams = itemView.LayoutParameters;
                // The presence of the header view selects the row height. For example, with
                // HeaderHeight 30, ElementsSpacing 10 and ItemHeight 60, the row is 100 dp
                // converted to pixels; without a header it is CollectionItemHeight.
                if (HeaderTitle != null)
                {
                    layoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.HeaderHeight + StyleConfig.ElementsSpacing + StyleConfig.ItemHeight);
                    AUIO.Add(new CustomizableUIObject(HeaderTitle, "header_label"));
                }
                else
                {
                    layoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.CollectionItemHeight);
                }
                // The layout parameters are assigned back so the new height is applied to the
                // view.
                itemView.LayoutParameters = layoutParams;

                // Registration happens after lookup and only includes the header view when the
                // layout has one.
                this.AddCustomizableUIObjects(AUIO);

                var sets = this.CreateBindingSet<SearchEventResultViewHolder, SearchEventResultViewModel>();
                sets.Bind(this).For(v => v.ItemDate).To(ViewModel => ViewModel.Date);
                // The description is one-way, so edits to the label never flow back into the view
                // model.
                sets.Bind(this).For(c => c.ItemDescription).To(ViewModel => ViewModel.Description).OneWay();
                sets.Bind(FeedItemName).To(ViewModel => ViewModel.EventName);
                // The whole row, not a single label, triggers the detail command on click.
                sets.Bind(itemView).For("Click").To(ViewModel => ViewModel.ViewEventDetailCommand);
                // Header text depends on both IsFirst and IsNearby, so both setters recompute it
                // and their binding order does not matter.
                sets.Bind(this).For(c => c.IsFirst).To(ViewModel => ViewModel.IsFirst);
                sets.Bind(this).For(c => c.IsNearby).To(ViewModel => ViewModel.IsNearby);

                // Apply pushes the current view-model values into the setters below.
                sets.Apply();
            });


        }

        public DateTime ItemDate
        {
            set
            {
                itemDate = value;
                // A default date is treated as "no date": the labels keep their previous text and
                // the description is not refreshed here.
                if (itemDate != default(DateTime))
                {
                    // With the date-in-description flag on, the date is prefixed, e.g. the
                    // template "dd MMM" gives something like "05 Mar, " followed by the
                    // description.
                    if (FeedItemDescription != null)
                        FeedItemDescription.Text = _UI_date_In_Description ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;

                    if (FeedItemDateLabel1 != null)
                        FeedItemDateLabel1.Text = GetDateTextFromStringTemplate(_UI_date_Label_One_Template, ItemDate);

                    if (FeedItemDateLabel2 != null)
                        FeedItemDateLabel2.Text = GetDateTextFromStringTemplate(_UI_date_Label_Two_Template, ItemDate);
                }
            }
            get
            {
                return itemDate;
            }
        }

        public SuggestionItemStyleConfig StyleConfig { get; set; }

        /// <summary>
        /// Shows or collapses the header view; nothing in the binding set above drives this
        /// property.
        /// </summary>
        public bool IsShowHeader
        {
            set
            {
                isShowHeader = value;
                if(HeaderTitle != null)
                {
                    if(isShowHeader)
                    {
                        HeaderTitle.Visibility = ViewStates.Visible;
                        var lp = (LinearLayout.LayoutParams)HeaderTitle.LayoutParameters;
                        // A visible header gets HeaderHeight in dp and a 20 dp left margin; its
                        // top margin is ElementsSpacing when positive, otherwise 20 dp.
                        lp.Height = SizeUtils.ConvertDpToPixel(StyleConfig.HeaderHeight);
                        if (StyleConfig.ElementsSpacing > 0)
                        {
                            lp.SetMargins(SizeUtils.ConvertDpToPixel(20), SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing),0,0);
                        }
                        else
                        {
                            lp.SetMargins(SizeUtils.ConvertDpToPixel(20),SizeUtils.ConvertDpToPixel(20), 0, 0); //Harding cording margin top 20, desing spec
                        }

                        HeaderTitle.LayoutParameters = lp;

                    }
                    else
                    {
                        // Gone together with zero margins means the hidden header takes no space
                        // in the row.
                        HeaderTitle.Visibility = ViewStates.Gone;
                        var lp = (LinearLayout.LayoutParams)HeaderTitle.LayoutParameters;
                        lp.SetMargins(0, 0, 0, 0);
                        HeaderTitle.LayoutParameters = lp;
                    }
                }
            }
            get
            {
                return isShowHeader;
            }
        }

        /// <summary>
        /// Formats the date with a .NET custom or standard format string. A null template falls
        /// back to the general format, and a format that throws yields an empty string instead of
        /// breaking the row.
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

        public bool IsFirst
        {
            set
            {
                isFirst = value;
                // Only the first row of a group shows header text; it is "nearby" or "elsewhere"
                // depending on the current flag.
                if (HeaderTitle != null && isFirst)
                    HeaderTitle.Text = isNearby ? _UI_IsNearby_Title : _UI_IsElsewhere_Title;

            }
            get
            {
                return isFirst;
            }
        }

        public bool IsNearby
        {
            set
            {
                isNearby = value;
                if (HeaderTitle != null && isFirst)
                    HeaderTitle.Text = isNearby ? _UI_IsNearby_Title : _UI_IsElsewhere_Title;
            }
            get
            {
                return isNearby;
            }
        }

        public string ItemDescription
        {
            set
            {
                itemDescription = value;
                // This expression recurs in four setters; it prefixes the date only when the flag
                // is on and a real date is set.
                if (FeedItemDescription != null)
                    FeedItemDescription.Text = _UI_date_In_Description && ItemDate != default ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;
            }
            get
            {
                return itemDescription;
            }
        }

        /// <summary>
        /// Applies the value as the left padding of the header view in dp, not of the name label.
        /// </summary>
        public long _UI_Name_Left_Margin
        {
            set
            {
                _UI_name_Left_Margin = value;
                if (HeaderTitle != null)
                    HeaderTitle.SetPadding(SizeUtils.ConvertDpToPixel(_UI_name_Left_Margin), 0, 0, 0);
            }
            get
            {
                return _UI_name_Left_Margin;
            }
        }

        public long _UI_Date_Width
        {
            set
            {
                _UI_date_Width = value;
                // Resizes the day/month container when the layout has one.
                if (DayMonth != null) {
                    var param = DayMonth.LayoutParameters;
                    param.Width = SizeUtils.ConvertDpToPixel(_UI_date_Width);
                    DayMonth.LayoutParameters = param;
                }
                
            }
            get
            {
                return _UI_date_Width;
            }
        }

        public string _UI_Date_In_Description_Template
        {
            set
            {
                _UI_date_In_Description_Template = value;

                // Changing the template redraws the description at once when a date is already
                // present.
                if (FeedItemDescription != null)
                    FeedItemDescription.Text = _UI_date_In_Description && ItemDate != default ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;
            }
            get
            {
                return _UI_date_In_Description_Template;
            }
        }

        public string _UI_Date_Label_One_Template
        {
            set
            {
                _UI_date_Label_One_Template = value;
                // Each label template is applied immediately only if a date has already arrived;
                // otherwise the ItemDate setter uses it later.
                if (ItemDate != default(DateTime) && FeedItemDateLabel1 != null)
                    FeedItemDateLabel1.Text = GetDateTextFromStringTemplate(_UI_date_Label_One_Template, ItemDate);
            }
            get
            {
                return _UI_date_Label_One_Template;
            }
        }

        public string _UI_Date_Label_Two_Template
        {
            set
            {
                _UI_date_Label_Two_Template = value;
                if (ItemDate != default(DateTime) && FeedItemDateLabel2 != null)
                    FeedItemDateLabel2.Text = GetDateTextFromStringTemplate(_UI_date_Label_Two_Template, ItemDate);
            }
            get
            {
                return _UI_date_Label_Two_Template;
            }
        }

        public bool _UI_Date_In_Description
        {
            set
            {
                // The text is rebuilt only on an actual change; the field starts false, so setting
                // false first does nothing.
                if (_UI_date_In_Description != value)
                {
                    _UI_date_In_Description = value;
                    if (FeedItemDescription != null)
                        FeedItemDescription.Text = _UI_date_In_Description && ItemDate != default ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;
                }
            }
            get
            {
                return _UI_date_In_Description;
            }
        }

        public string _UI_IsNearby_Title
        {
            set
            {
                _UI_isNearby_Title = value;
                // The new title is shown only when this row currently displays the nearby header.
                if(IsFirst && IsNearby && HeaderTitle != null)
                    HeaderTitle.Text = value;
            }
            get
            {
                return _UI_isNearby_Title;
            }
    }

        public string _UI_IsElsewhere_Title
        {
            set
            {
                _UI_isElsewhere_Title = value;
                // Mirrors the nearby title: applied only on a first row that is not nearby.
                if (IsFirst && !IsNearby && HeaderTitle != null)
                    HeaderTitle.Text = value;
            }
            get
            {
                return _UI_isElsewhere_Title;
            }
        }

    }
}
