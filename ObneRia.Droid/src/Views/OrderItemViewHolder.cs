/*
 * Holds the views of one order row, binds them to an OrderItemViewModel and lets a caller hide the
 * month and day block. The constructor looks up the labels and the date container and registers
 * the holder for customization under "OrderItem". It then defers its bindings until the adapter
 * supplies a view model. Tapping anywhere on the row runs the view model's detail command.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Core.ViewModels;

using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class OrderItemViewHolder : MvxRecyclerViewHolderExtended
    {
        public LabelCustomizable EventName;
        public LabelCustomizable DayOfTheMonth;
        public LabelCustomizable Month;
        public LabelCustomizable EventTimeAndLocation;
        /// <summary>
        /// Setting this flag switches the month and day container between Gone, which frees its
        /// layout space, and Visible. The setter uses ItemMonthDate, so the flag must not be set
        /// before the constructor has found that view.
        /// </summary>
        public bool _UI_Hide_Month_Indicator {
            get {
                return _UI_hide_Month_Indicator;
            } 
            set {
                _UI_hide_Month_Indicator = value;
                if (_UI_hide_Month_Indicator)
                {
                    ItemMonthDate.Visibility = ViewStates.Gone;
                }
                else
                {
                    ItemMonthDate.Visibility = ViewStates.Visible;
                }
            } 
        }
        public LinearLayout ItemMonthDate;
        private bool _UI_hide_Month_Indicator;
        public OrderItemViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            this.EventName = itemView.FindViewById<LabelCustomizable>(Resource.Id.item_order_ticket_event_title);
            this.EventTimeAndLocation = itemView.FindViewById<LabelCustomizable>(Resource.Id.item_order_ticket_event_time_and_location);
            this.Month = itemView.FindViewById<LabelCustomizable>(Resource.Id.item_ticket_month);
            this.DayOfTheMonth = itemView.FindViewById<LabelCustomizable>(Resource.Id.item_ticket_day);
            this.ItemMonthDate = itemView.FindViewById<LinearLayout>(Resource.Id.item_ticket_month_date);
            this.AddCustomizableUIObjects(new List<CustomizableUIObject>() {
                new CustomizableUIObject(this, "OrderItem")
            });
            // Bindings wait for the first data context, because the holder is built with none. The
            // click is bound to the whole item view, not to a single label, so a tap anywhere on
            // the row triggers it.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<OrderItemViewHolder, OrderItemViewModel>();
                set.Bind(itemView).For("Click").To((vm => vm.ViewCheckoutOrderDetailCommand));
                set.Bind(this.EventName).To(vm => vm.EventName);
                set.Bind(this.EventTimeAndLocation).To(vm => vm.EventTimeAndLocation);
                set.Bind(this.Month).To(vm => vm.Month);
                set.Bind(this.DayOfTheMonth).To(vm => vm.DayOfTheMonth);

                set.Apply();
            });
        }
    }
}
