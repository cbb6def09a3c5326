/*
 * Shows performer suggestions. PerformersAdapter inflates each row through InflateViewForHolder
 * with the view type passed as the layout, and wraps it in a PerformerViewHolder with a fresh
 * binding context. The holder finds its name label and image. Once a data context exists, it
 * registers them and itself for styling under keys. It then binds a tap on the row to the view
 * model's command for searching that performer's events, the name to the label, and EventImage to
 * the image view.
 */
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class PerformersAdapter : MvxRecyclerAdapterExtended
    {
        public PerformersAdapter(IMvxAndroidBindingContext bindingContext, string name = "PerformersAdapter", bool isDebug = true) 
            : base(bindingContext, name, isDebug)
        {

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each row gets its own binding context, built on the parent's context and the shared
            // layout inflater holder, so its bindings stay separate from other rows.
            var context = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            var itemView = InflateViewForHolder(parent, viewType, context);
            var viewHolder = new PerformerViewHolder(itemView, context);

            return viewHolder;
        }

    }

    public class PerformerViewHolder : MvxRecyclerViewHolderExtended
    {
        public PerformerViewHolder(Android.Views.View itemView, IMvxAndroidBindingContext context): base(itemView, context)
        {
            PerformerName = itemView.FindViewById<LabelCustomizable>(Resource.Id.search_suggestion_performer_name);
            PerformerImage = itemView.FindViewById<MvxImageViewCustomizable>(Resource.Id.search_suggestion_performer_image);

            // DelayBind holds this block until the row has a data context to bind against.
            this.DelayBind(() => {

                var objectList = new System.Collections.Generic.List<CustomizableUIObject>();

                objectList.Add(
                    new CustomizableUIObject(this, "general_setting")
                );
                objectList.Add(
                    new CustomizableUIObject(PerformerName, "name")
                );
                objectList.Add(
                    new CustomizableUIObject(PerformerImage, "image")
                );

                // Unlike the event holder, styling is registered here before the binding set is
                // applied.
                this.AddCustomizableUIObjects(objectList);

                var set = this.CreateBindingSet<PerformerViewHolder, PerformerSuggestionViewModel>();

                // The click is bound on the whole item view, so a tap anywhere in the row runs the
                // command.
                set.Bind(itemView).For("Click").To(ViewModel => ViewModel.SearchPerformerEventsCommand);
                set.Bind(PerformerName).To(ViewModel => ViewModel.PerformerName);
                set.Bind(PerformerImage).To(ViewModel => ViewModel.EventImage);

                set.Apply();
            });

        }

        public LabelCustomizable PerformerName;
        public MvxImageViewCustomizable PerformerImage;
    }
}
