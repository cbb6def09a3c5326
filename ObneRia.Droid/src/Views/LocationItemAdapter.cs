/*
 * Supplies the location list's RecyclerView with rows. Each new row gets its own binding context
 * and an inflated row layout. The row is then wrapped in a LocationItemViewHolder, which sets up
 * its own bindings.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Views;

namespace ObneRia.Droid.Views
{
    public class LocationItemAdapter : MvxRecyclerAdapterExtended
    {

        public LocationItemAdapter(IMvxAndroidBindingContext bindingContext, string name = "LocationItemAdapter", bool isDebug = false) : base(bindingContext, name, isDebug)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // A fresh context per row, built from the parent's Android context and the adapter's
            // shared inflater holder, keeps each row's bindings separate from the others.
            var bindingContext = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);
            var view = InflateViewForHolder(parent, viewType, bindingContext);
            return new LocationItemViewHolder(view, bindingContext);
        }
    }

}
