/*
 * Supplies row holders for a RecyclerView of quantity choices. Each row gets its own binding
 * context, built from the parent view's context and this adapter's layout inflater holder. The
 * inflated row is wrapped in a PopupQuantityFilterViewHolder, which does the binding once its item
 * arrives.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class PopupQuantityFilterAdapter : MvxRecyclerAdapterExtended
    {
        public PopupQuantityFilterAdapter(MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext bindingContext, string name = "PopupQuantityFilterAdapter", bool isDebug = true) : base(bindingContext, name, isDebug)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The context is created before inflating so that the row view and the holder share
            // the same per-row context rather than the adapter's own.
            var bindingContext = new MvvmCross.Binding.Droid.BindingContext.MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);

            var view = this.InflateViewForHolder(parent, viewType, bindingContext);
            return new PopupQuantityFilterViewHolder(view, bindingContext);
        }
    }
}
