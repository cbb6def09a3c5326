/*
 * View holder for a row that holds a horizontal, nested list of performers, whose adapter items
 * are bound to the view model's Performers.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class PerformersViewHolder : MvxRecyclerViewHolderExtended
    {
        public MvxRecyclerViewExtended performerRecyclerView;

        public PerformersViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            performerRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.performersRecyclerView);
            // Lays the inner list out horizontally with a fixed size and nested scrolling
            // disabled, so it scrolls on its own inside the outer vertical list.
            performerRecyclerView.Layoutmanager.Orientation = LinearLayoutManager.Horizontal;
            performerRecyclerView.name = "PerformersViewHolder";
            performerRecyclerView.isDebug = false;
            performerRecyclerView.HasFixedSize = true;
            performerRecyclerView.NestedScrollingEnabled = false;
            
            var performersAdapter = new PerformersAdapter((IMvxAndroidBindingContext)BindingContext, "PerformersAdapter", false);
            performerRecyclerView.Adapter = performersAdapter;
            
            // Binding is delayed until the holder receives its data context, which gives the
            // adapter the Performers of that row.
            this.DelayBind(() =>
            {
                var bindingSet = this.CreateBindingSet<PerformersViewHolder, PerformersSuggestionViewModel>();

                bindingSet.Bind(performersAdapter).For(a => a.ItemsSource).To(ViewModel => ViewModel.Performers);
                
                bindingSet.Apply();
            });
        }
    }
}
