/*
 * Renders one selectable quantity option in a RecyclerView list and styles it according to whether
 * it is selected. QuantityFilterAdapter creates a fresh binding context for each row and hands the
 * inflated view to QuantityFilterViewHolder. Once a QuantityFilterViewModel arrives, the holder
 * binds the button text to Value, row clicks to SelectQuantityCommand, and its own IsSelected to
 * the view model's IsSelected. The holder keeps two sets of style values, one for selected and one
 * for not selected. IsSelected copies the matching set onto the button, while each style setter
 * updates the button at once only when its own set is the active one.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using Android.Support.V7.Widget;
using MvvmCross.Binding.BindingContext;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class QuantityFilterAdapter : MvxRecyclerAdapterExtended
    {
        public QuantityFilterAdapter(IMvxAndroidBindingContext bindingContext, String name = "QuantityFilterAdapter", bool isDebug = true) : base(bindingContext, name, isDebug)
        {
        }

        /// <summary>
        /// Each holder gets its own MvxAndroidBindingContext, built from the parent's Android
        /// context and the adapter's LayoutInflaterHolder. The row is inflated through that same
        /// context, so the bindings the holder creates are tied to that per-row context.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);
            var itemView = this.InflateViewForHolder(parent, viewType, context);
            return new QuantityFilterViewHolder(itemView, context);
        }
    }

    public class QuantityFilterViewHolder : MvxRecyclerViewHolderExtended
    {
        /// <summary>
        /// Looked up once in the constructor, and every style change below is written to this
        /// button, so the row layout must contain a quantityButton of this type.
        /// </summary>
        private UIButtonCustomizable QuantityButton;

        public QuantityFilterViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            this.QuantityButton = itemView.FindViewById<UIButtonCustomizable>(Resource.Id.quantityButton);

            // With the button not clickable it does not consume taps, so they reach the item view,
            // whose Click is bound to SelectQuantityCommand below.
            this.QuantityButton.Clickable = false;


            // The work is deferred with DelayBind until the holder receives its data context,
            // because the binding set targets QuantityFilterViewModel members that only exist once
            // a row is bound.
            this.DelayBind(() => {
                this.AddCustomizableUIObjects(new System.Collections.Generic.List<CustomizableUIObject> {
                    new CustomizableUIObject(this, "QuantityFilter")
                });

                var set = this.CreateBindingSet<QuantityFilterViewHolder, QuantityFilterViewModel>();
                // OneWay means the button only displays Value, and nothing the button does is
                // written back to the view model.
                set.Bind<UIButtonCustomizable>(this.QuantityButton).For(t => t.Text).To(ViewModel => ViewModel.Value).OneWay();
                set.Bind<View>((itemView)).For("Click").To(ViewModel => ViewModel.SelectQuantityCommand).OneWay();

                // This target is the holder's own IsSelected property, so each change in the view
                // model runs the styling setter below.
                set.Bind<QuantityFilterViewHolder>((this)).For((v) => v.IsSelected).To(ViewModel => ViewModel.IsSelected);

                set.Apply();
            });
        }

        private bool isSelected;

        /// <summary>
        /// Selection state switches the button between the two stored style sets. For example,
        /// setting true copies the five _UI_Selected_* values (corner radius, border width, border
        /// colour, text colour and background) onto the button. Setting false copies the five
        /// _UI_Not_Selected_* values instead. Style values assigned before the first selection
        /// change are therefore picked up here.
        /// </summary>
        public bool IsSelected {
            get {
                return isSelected;
            }

            set {
                try
                {
                    isSelected = value;
                    // The content description changes with selection, so the row reports
                    // "QuantitySelected" or "Quantity" depending on its state.
                    this.ItemView.ContentDescription = isSelected ? "QuantitySelected" : "Quantity";

                    if (isSelected)
                    {
                        QuantityButton._UI_Corner_Radius = _UI_Selected_Corner_Radius;
                        QuantityButton._UI_Border_Width = _UI_Selected_Border_Width;
                        QuantityButton._UI_Border_Color = _UI_Selected_Border_Color;
                        QuantityButton._UI_Text_Color = _UI_Selected_Text_Color;
                        QuantityButton._UI_Background_Color = _UI_Selected_Background_Color;
                    }
                    else
                    {
                        QuantityButton._UI_Corner_Radius = _UI_Not_Selected_Corner_Radius;
                        QuantityButton._UI_Border_Width = _UI_Not_Selected_Border_Width;
                        QuantityButton._UI_Border_Color = _UI_Not_Selected_Border_Color;
                        QuantityButton._UI_Text_Color = _UI_Not_Selected_Text_Color;
                        QuantityButton._UI_Background_Color = _UI_Not_Selected_Background_Color;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while restyling is only logged. isSelected has already been
                    // assigned by then, so the stored state can differ from what the button shows.
                    Console.WriteLine(ex);
                }
            }
        }

        private string _UI_selected_Background_Color;

        /// <summary>
        /// Stores the background for the selected state and pushes it to the button only while the
        /// row is selected. If it is set while unselected, nothing visible changes until IsSelected
        /// turns true and copies it over.
        /// </summary>
        public string _UI_Selected_Background_Color
        {
            get
            {
                return _UI_selected_Background_Color;
            }

            set
            {
                _UI_selected_Background_Color = value;

                if (this.IsSelected)
                {
                    this.QuantityButton._UI_Background_Color = value;
                }
            }
        }

        private string _UI_not_Selected_Background_Color;

        /// <summary>
        /// Counterpart of the selected background: the value is kept for later, and it is applied
        /// immediately only while the row is unselected.
        /// </summary>
        public string _UI_Not_Selected_Background_Color
        {
            get
            {
                return _UI_not_Selected_Background_Color;
            }

            set
            {
                _UI_not_Selected_Background_Color = value;

                if (!this.IsSelected)
                {
                    this.QuantityButton._UI_Background_Color = value;
                }
            }
        }

        private long _UI_selected_Corner_Radius;

        /// <summary>
        /// Corner radius follows the same pattern: the value is always stored, but it reaches the
        /// button at once only when IsSelected is true.
        /// </summary>
        public long _UI_Selected_Corner_Radius
        {
            get
            {
                return _UI_selected_Corner_Radius;
            }

            set
            {
                _UI_selected_Corner_Radius = value;

                if (this.IsSelected)
                {
                    this.QuantityButton._UI_Corner_Radius = value;
                }
            }
        }

        private long _UI_not_selected_Corner_Radius;

        /// <summary>
        /// Not-selected corner radius, applied immediately only while unselected and otherwise
        /// copied over by the IsSelected setter.
        /// </summary>
        public long _UI_Not_Selected_Corner_Radius
        {
            get
            {
                return _UI_not_selected_Corner_Radius;
            }

            set
            {
                _UI_not_selected_Corner_Radius = value;

                if (!this.IsSelected)
                {
                    this.QuantityButton._UI_Corner_Radius = value;
                }
            }
        }

        private long _UI_selected_Border_Width;

        /// <summary>
        /// Border width for the selected state, with the same store-then-apply-if-active rule as
        /// the other style setters.
        /// </summary>
        public long _UI_Selected_Border_Width
        {
            get
            {
                return _UI_selected_Border_Width;
            }

            set
            {
                _UI_selected_Border_Width = value;

                if (this.IsSelected)
                {
                    this.QuantityButton._UI_Border_Width = value;
                }
            }
        }

        private long _UI_not_Selected_Border_Width;

        /// <summary>
        /// Border width for the unselected state, applied at once only when IsSelected is false.
        /// </summary>
        public long _UI_Not_Selected_Border_Width
        {
            get
            {
                return _UI_not_Selected_Border_Width;
            }

            set
            {
                _UI_not_Selected_Border_Width = value;

                if (!this.IsSelected)
                {
                    this.QuantityButton._UI_Border_Width = value;
                }
            }
        }

        private string _UI_selected_Border_Color;

        /// <summary>
        /// Border colour for the selected state; while the row is unselected it is only stored.
        /// </summary>
        public string _UI_Selected_Border_Color
        {
            get
            {
                return _UI_selected_Border_Color;
            }

            set
            {
                _UI_selected_Border_Color = value;

                if (this.IsSelected)
                {
                    this.QuantityButton._UI_Border_Color = value;
                }
            }
        }

        private string _UI_not_Selected_Border_Color;

        /// <summary>
        /// Border colour for the unselected state, pushed to the button only while unselected.
        /// </summary>
        public string _UI_Not_Selected_Border_Color
        {
            get
            {
                return _UI_not_Selected_Border_Color;
            }

            set
            {
                _UI_not_Selected_Border_Color = value;

                if (!this.IsSelected)
                {
                    this.QuantityButton._UI_Border_Color = value;
                }
            }
        }

        private string _UI_selected_Text_Color;

        /// <summary>
        /// Text colour for the selected state, applied immediately only if the row is currently
        /// selected.
        /// </summary>
        public string _UI_Selected_Text_Color
        {
            get
            {
                return _UI_selected_Text_Color;
            }

            set
            {
                _UI_selected_Text_Color = value;

                if (this.IsSelected)
                {
                    this.QuantityButton._UI_Text_Color = value;
                }
            }
        }

        private string _UI_not_Selected_Text_Color;

        /// <summary>
        /// Text colour for the unselected state, applied immediately only while unselected;
        /// otherwise it waits for IsSelected to become false.
        /// </summary>
        public string _UI_Not_Selected_Text_Color
        {
            get
            {
                return _UI_not_Selected_Text_Color;
            }

            set
            {
                _UI_not_Selected_Text_Color = value;

                if (!this.IsSelected)
                {
                    this.QuantityButton._UI_Text_Color = value;
                }
            }
        }
    }
}
