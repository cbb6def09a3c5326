/*
 * Creates rows for the venue list. Each row is inflated through InflateViewForHolder using the
 * view type, given its own binding context built on the parent's context, and wrapped in a
 * VenueViewHolder.
 */
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

namespace ObneRia.Droid.Views
{
    public class VenuesAdapter : MvxRecyclerAdapterExtended
    {
        public VenuesAdapter(IMvxAndroidBindingContext bindingContext, string name = "VenuesAdapter", bool isDebug = true) 
            : base(bindingContext, name, isDebug)
        {

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            var itemView = InflateViewForHolder(parent, viewType, context);
            var viewHolder = new VenueViewHolder(itemView, context);

            return viewHolder;
        }
    }
}
