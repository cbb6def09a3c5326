/*
 * Holds one row of the location list. The constructor looks up the row's label and container
 * layout. Once a view model is attached, it registers both for UI customization and binds the
 * row's click and label text to LocationViewModel. The selection colour property recolours the
 * first drawable inside the container's state-list background.
 */
using Android.Graphics.Drawables;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core;
using ObneRia.Core.Models;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class LocationItemViewHolder : MvxRecyclerViewHolderExtended
    {
        public LabelCustomizable LocationText;
        public Android.Widget.RelativeLayout location_Item;
        private string _UI_selection_Color;
        public LocationItemViewHolder(Android.Views.View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            LocationText = itemView.FindViewById<LabelCustomizable>(Resource.Id.locationText);
            location_Item = itemView.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.location_item);
            // DelayBind postpones this block until the row's binding context receives its data
            // context, so registration and binding happen only once a LocationViewModel is
            // available.
            this.DelayBind(() => {

                this.AddCustomizableUIObjects(new System.Collections.Generic.List<CustomizableUIObject>{
                    new CustomizableUIObject(this,"general_setting"),
                    new CustomizableUIObject(LocationText, "location_text")
                });


                var set = this.CreateBindingSet<LocationItemViewHolder, LocationViewModel>();
                // Tapping anywhere on the row runs the view model's SelectLocationCommand; OneWay
                // means the view never writes back to the command.
                set.Bind(itemView).For("Click").To(vm => vm.SelectLocationCommand).OneWay();
                set.Bind(LocationText).For(t => t.Text).To(vm => vm.LocationText).OneWay();

                set.Apply();
            });
        }

        public string _UI_Selection_Color
        {
            set
            {
                _UI_selection_Color = value;
                // The colour is always stored. It is only applied when the container's background
                // is a StateListDrawable, and otherwise the value is kept but nothing is
                // repainted.
                StateListDrawable background = location_Item.Background as StateListDrawable;
                if (background != null)
                {
                    // use constant state of StateListDrawable.
                    // it will allow you to manipulate the drawables inside it regardless of its current state
                    DrawableContainer.DrawableContainerState constantState = (DrawableContainer.DrawableContainerState)background.GetConstantState();
                    Drawable[] drawableItems = constantState.GetChildren();
                    // cast children to your actual drawable types
                    GradientDrawable selectedItem = (GradientDrawable)drawableItems[0];
                    selectedItem.SetColor((int)ColorExtensions.ToColor(_UI_selection_Color));
                }
            }
            get
            {
                return _UI_selection_Color;
            }
        }
    }
}
