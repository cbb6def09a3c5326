/*
 * Holds the text views of one membership ticket row and binds them to a MembershipTicketViewModel.
 * The constructor looks up each view once, marks the slashed price with strike-through, and
 * registers bindings that only take effect once the adapter gives the holder a view model. Because
 * the views and bindings belong to the holder rather than to one row, the same holder can show
 * another ticket when the list recycles it.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;

using Com.Airbnb.Lottie;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Core.ViewModels;

using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class MembershipTicketViewHolder : MvxRecyclerViewHolderExtended
    {
        public TextView EventName;
        public TextView DayOfTheMonth;
        public TextView Month;
        public TextView EventTimeAndLocation;
        public TextView SeatDetail;
        public TextView Price;
        public TextView SlashedPrice;

        public MembershipTicketViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            this.EventName = itemView.FindViewById<TextView>(Resource.Id.item_discount_ticket_event_title);
            this.EventTimeAndLocation = itemView.FindViewById<TextView>(Resource.Id.item_discount_ticket_event_time_and_location);
            this.Month = itemView.FindViewById<TextView>(Resource.Id.item_discount_ticket_month);
            this.DayOfTheMonth = itemView.FindViewById<TextView>(Resource.Id.item_discount_ticket_day);
            this.Price = itemView.FindViewById<TextView>(Resource.Id.discount_ticket_price);
            this.SlashedPrice = itemView.FindViewById<TextView>(Resource.Id.discount_ticket_slashed_price);
            // The strike-through is set once here rather than through a binding, so it stays on
            // this view for every ticket the holder shows. The assignment makes it the view's only
            // paint flag.
            this.SlashedPrice.PaintFlags = PaintFlags.StrikeThruText;
            this.SeatDetail = itemView.FindViewById<TextView>(Resource.Id.item_discount_ticket_seat_detail);
            
            // DelayBind holds this block back until a data context is first set, because the
            // holder is created with none. The binding set then keeps the views in step with
            // whichever view model the row is given later.
            this.DelayBind(() =>
            {
                var set = this.CreateBindingSet<MembershipTicketViewHolder, MembershipTicketViewModel>();

                set.Bind(this.EventName).To(vm => vm.EventName);
                set.Bind(this.EventTimeAndLocation).To(vm => vm.EventDescription);
                set.Bind(this.Month).To(vm => vm.Month);
                set.Bind(this.DayOfTheMonth).To(vm => vm.DayOfTheMonth);
                set.Bind(this.Price).To(vm => vm.MembershipPriceDetail);
                set.Bind(this.SlashedPrice).To(vm => vm.SlashedPriceDetail);
                set.Bind(this.SeatDetail).To(vm => vm.SeatDetail);
                set.Apply();
            });
        }
    }
}
