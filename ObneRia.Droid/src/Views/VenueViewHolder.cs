/*
 * Backs one venue row in a recycler list: it finds the row's name label and image, and once
 * binding runs it registers them for customization and binds them, along with a row click, to a
 * VenueSuggestionViewModel.
 */
using System.Collections.Generic;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.ViewModels;
using MvvmCross.Binding.Droid.BindingContext;

namespace ObneRia.Droid.Views
{
	public class VenueViewHolder : MvxRecyclerViewHolderExtended
	{
        public LabelCustomizable VenueName;
        public MvxImageViewCustomizable VenueImage;

        public VenueViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // FindViewById returns null when the item layout lacks this id, so the row layout must
            // contain both views.
            VenueName = itemView.FindViewById<LabelCustomizable>(Resource.Id.VenueName);
            VenueImage = itemView.FindViewById<MvxImageViewCustomizable>(Resource.Id.VenueImage);

            this.DelayBind(() =>
            {
                this.AddCustomizableUIObjects(new List<CustomizableUIObject> {
                    new CustomizableUIObject(this, nameof(NearByVenuesListCustomizable.general_setting)),
                    new CustomizableUIObject(VenueName, "name"),
                    new CustomizableUIObject(VenueImage, "image")
                });

                var set = this.CreateBindingSet<VenueViewHolder, VenueSuggestionViewModel>();

                // Tapping anywhere on the row runs the item's SearchVenueEventsCommand.
                set.Bind(itemView)
                    .For("Click")
                    .To(vm => vm.SearchVenueEventsCommand);

                set.Bind(VenueName)
                   .To(vm => vm.VenueName);

                set.Bind(VenueImage)
                .To(vm => vm.EventImage);

                // The bindings declared on the set take effect only once Apply is called.
                set.Apply();
            });
        }
	}
}
