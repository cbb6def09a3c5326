/*
 * Shows a list item that holds a horizontally scrolling inner recycler view of venues. Its adapter
 * shares this holder's binding context and takes its items from the bound view model's Venues.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
	public class VenuesViewHolder : MvxRecyclerViewHolderExtended
	{
		public MvxRecyclerViewExtended venueRecyclerView;

		public VenuesViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			venueRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.venueRecyclerView);

			// Horizontal orientation makes the inner list scroll sideways.
			venueRecyclerView.Layoutmanager.Orientation = LinearLayoutManager.Horizontal;
			venueRecyclerView.name = "VenuesViewHolder";
			venueRecyclerView.isDebug = false;
			venueRecyclerView.HasFixedSize = true;
			venueRecyclerView.NestedScrollingEnabled = false;
			VenuesAdapter venuesAdapter = new VenuesAdapter((IMvxAndroidBindingContext)BindingContext, "VenuesAdapter", false);
			venueRecyclerView.Adapter = venuesAdapter;

			// DelayBind defers these bindings until a data context is assigned, so each recycled
			// item binds to its own VenuesSuggestionViewModel.
			this.DelayBind(() =>
			{
				var set = this.CreateBindingSet<VenuesViewHolder, VenuesSuggestionViewModel>();
				set.Bind(venuesAdapter).For(a => a.ItemsSource).To(ViewModel => ViewModel.Venues);
				set.Apply();
			});
		}

	}



}
