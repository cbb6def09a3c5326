/*
 * Creates the rows of the membership ticket list, pairing each inflated item layout with a
 * MembershipTicketViewHolder that binds it to a ticket view model.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;

using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class MembershipTicketAdapter : MvxRecyclerAdapterExtended
    {
        public MembershipTicketAdapter(IMvxAndroidBindingContext bindingContext, string name = "MembershipTicketAdapter", bool isDebug = true) : base(bindingContext, name, isDebug)
        {
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each holder gets a binding context of its own, which shares the adapter's layout
            // inflater holder but starts with no data context until a row is bound.
            var context = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder, null);
            var itemView = InflateViewForHolder(parent, viewType, context);
            return new MembershipTicketViewHolder(itemView, context);
        }
    }
}
