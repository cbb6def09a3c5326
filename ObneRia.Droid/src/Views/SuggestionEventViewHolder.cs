/*
 * A RecyclerView row holder for one event suggestion. The constructor looks up the row's labels,
 * the day-and-month container and the arrow image. Once the binding context is ready, DelayBind
 * runs its action: it registers these views under style keys and binds the row's click, the event
 * name, and month, day and description. Month, day and description are bound to properties on the
 * holder itself rather than to labels. Their setters then write to the labels, and the description
 * can take the date as a prefix. Because of this, the order in which those properties are set
 * decides what the description label shows.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class SuggestionEventViewHolder : MvxRecyclerViewHolderExtended
    {
        public SuggestionEventViewHolder(Android.Views.View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            EventTitleLabel = itemView.FindViewById<LabelCustomizable>(Resource.Id.search_suggestion_event_view_EventTitle);
            EventName = itemView.FindViewById<LabelCustomizable>(Resource.Id.search_suggestion_event_view_eventname);
            DayOfTheMonth = itemView.FindViewById<LabelCustomizable>(Resource.Id.search_suggestion_event_view_dayofthemonth);
            Month = itemView.FindViewById<LabelCustomizable>(Resource.Id.search_suggestion_event_view_month);
            EventTimeAndLocation = itemView.FindViewById<LabelCustomizable>(Resource.Id.search_suggestion_event_view_eventtimeandlocation);
            DayMonth = itemView.FindViewById<LinearLayout>(Resource.Id.search_suggestion_event_view_Daymonth);
            ArrowImageIndicator = itemView.FindViewById<ImageViewCustomizable>(Resource.Id.search_suggestion_event_Imageview);

            // DelayBind postpones this block until a data context exists, so the bindings and
            // style registration see the row's view model rather than an empty one.
            this.DelayBind(() => {
                var objectList = new System.Collections.Generic.List<CustomizableUIObject>();

                objectList.Add(
                    new CustomizableUIObject(this, "general_setting")
                );
                // Only the title label is checked for null before it is registered; every other
                // view is registered whatever FindViewById returned.
                if (EventTitleLabel != null)
                {
                    objectList.Add(
                        new CustomizableUIObject(EventTitleLabel, "event_title_label")
                    );
                }
                objectList.Add(
                    new CustomizableUIObject(EventName, "name")
                );
                objectList.Add(
                    new CustomizableUIObject(DayOfTheMonth, "day_of_the_month")
                );
                objectList.Add(
                    new CustomizableUIObject(Month, "month")
                );
                objectList.Add(
                    new CustomizableUIObject(EventTimeAndLocation, "description")
                );
                objectList.Add(
                    new CustomizableUIObject(ArrowImageIndicator, "arrow_image")
                );

                var set = this.CreateBindingSet<SuggestionEventViewHolder, EventSuggestionViewModel>();

                // Binding the whole item view's Click makes a tap anywhere on the row run the view
                // model's command.
                set.Bind(itemView).For("Click").To(ViewModel => ViewModel.ViewEventDetailCommand);
                set.Bind(EventName).To(ViewModel => ViewModel.EventName);
                // Month, day and description go through the holder's own properties so their
                // setters can compose text, instead of binding straight to each label.
                set.Bind(this).For(c => c.ItemMonth).To(ViewModel => ViewModel.Month);
                set.Bind(this).For(c => c.ItemDayOfMonth).To(ViewModel => ViewModel.DayOfTheMonth);
                set.Bind(this).For(c => c.ItemDescription).To(ViewModel => ViewModel.EventTimeAndLocation);
                set.Apply();

                // Registration runs after the bindings are applied, so styling is set up on views
                // that already carry their bound values.
                this.AddCustomizableUIObjects(objectList);
            });
        }

        private string itemDescription;

        /// <summary>
        /// The text is composed from whatever ItemMonth and ItemDayOfMonth hold at the moment this
        /// setter runs. A later change to month or day updates only their own labels, not this one.
        /// </summary>
        public string ItemDescription
        {
            get
            {
                return this.itemDescription;
            }

            set
            {
                this.itemDescription = value;

                // The value is still stored when the label is missing, so a later toggle of
                // _UI_Date_In_Description can use it.
                if (EventTimeAndLocation == null)
                {
                    return;
                }
                else
                {
                    // With the flag on, day "12" and description "20:00 Arena" give "<month via
                    // ToLowerWithFirstCharUpper> 12, 20:00 Arena". With the flag off, the
                    // description is shown unchanged.
                    EventTimeAndLocation.Text = _UI_date_In_Description ? this.ItemMonth.ToLowerWithFirstCharUpper() + " " + this.ItemDayOfMonth + ", " + this.itemDescription : this.itemDescription;
                }
            }
        }

        private string itemDayOfMonth;

        public string ItemDayOfMonth
        {
            get
            {
                return this.itemDayOfMonth;
            }

            set
            {
                this.itemDayOfMonth = value;

                if (DayOfTheMonth == null)
                {
                    return;
                }
                else
                {
                    DayOfTheMonth.Text = this.itemDayOfMonth;
                }
            }
        }

        private string itemMonth;

        public string ItemMonth
        {
            get
            {
                return this.itemMonth;
            }

            set
            {
                this.itemMonth = value;

                if (Month == null)
                {
                    return;
                }
                else
                {
                    Month.Text = this.itemMonth;
                }
            }
        }

        public LabelCustomizable EventTitleLabel;
        public LabelCustomizable EventName;
        public LabelCustomizable DayOfTheMonth;
        public LabelCustomizable Month;
        public LabelCustomizable EventTimeAndLocation;
        public LinearLayout DayMonth;
        public ImageViewCustomizable ArrowImageIndicator;

        /// <summary>
        /// Backing flags for the two style switches below; both default to off.
        /// </summary>
        private bool _UI_hide_Month_Indicator = false;
        private bool _UI_date_In_Description = false;

        public bool _UI_Hide_Month_Indicator
        {
            get { return _UI_hide_Month_Indicator; }
            // Gone also removes the container's space from the layout; Visible restores it.
            set { _UI_hide_Month_Indicator = value; if (_UI_hide_Month_Indicator) { DayMonth.Visibility = ViewStates.Gone; } else { DayMonth.Visibility = ViewStates.Visible; } }
        }

        public bool _UI_Date_In_Description
        {
            get { return _UI_date_In_Description; }
            // When the label is missing, the setter returns before storing the flag, so the flag
            // keeps its old value. When the value is unchanged, it skips the rewrite. Otherwise it
            // rebuilds the description with the same formula as the ItemDescription setter.
            set { if (_UI_date_In_Description == value) { return; } if (EventTimeAndLocation == null) { return; } _UI_date_In_Description = value; EventTimeAndLocation.Text = _UI_date_In_Description ? this.ItemMonth.ToLowerWithFirstCharUpper() + " " + this.ItemDayOfMonth + ", " + this.ItemDescription : this.ItemDescription; }
        }
    }
}
