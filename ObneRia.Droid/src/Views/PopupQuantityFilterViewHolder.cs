/*
 * Shows one quantity choice as a styled button inside a list row. It binds the button text to
 * Value, a click on the whole row to SelectQuantityCommand, and its IsSelected to the view model's
 * selection. The IsSelected setter copies either the selected or the not-selected style group onto
 * the button. Each _UI_* style setter stores its value and pushes it to the button only when it
 * belongs to the current state, so styles and selection can arrive in any order. _UI_Is_Circle
 * overrides both corner radii with half of 50 dp.
 */
using System;
using System.Collections.Generic;

using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;

using ObneRia.Core.ViewModels;
using ObneRia.Droid.HelperClasses;


namespace ObneRia.Droid.Views
{
    public class PopupQuantityFilterViewHolder : MvxRecyclerViewHolderExtended
    {
        /// <summary>
        /// The row's only styled child; every style property below writes straight to it, so it
        /// must be assigned before any of them run.
        /// </summary>
        UIButtonCustomizable QuantityButton;

        public PopupQuantityFilterViewHolder(Android.Views.View itemView, MvvmCross.Binding.Droid.BindingContext.IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // No null check: the row layout is required to contain this id as a
            // UIButtonCustomizable, or the next line throws.
            QuantityButton = itemView.FindViewById<UIButtonCustomizable>(Resource.Id.popup_quantity_filter_item_container);
            // Clicks are bound on the whole item view below; a non-clickable button does not
            // consume the touch, so it reaches the row.
            QuantityButton.Clickable = false; ;
            // Deferred until the holder receives its item's DataContext, so the bindings target a
            // real PopupQuantityFilterViewModel.
            this.DelayBind(() =>
            {

                // Runs before the bindings are applied, so any style values it sets are already
                // stored when IsSelected first copies them onto the button.
                this.AddCustomizableUIObjects(new List<CustomizableUIObject> { new CustomizableUIObject(this, "PopupQuantityFilter") });
                var set = this.CreateBindingSet<PopupQuantityFilterViewHolder, PopupQuantityFilterViewModel>();
                set.Bind(QuantityButton).For(t => t.Text).To(vm => vm.Value);
                // OneWay: a row click invokes SelectQuantityCommand, and nothing flows back from
                // the view.
                set.Bind(itemView).For("Click").To(vm => vm.SelectQuantityCommand).OneWay();
                // Selection is driven only by the view model; the holder never writes IsSelected
                // back.
                set.Bind(this).For(v => v.IsSelected).To(vm => vm.IsSelected).OneWay();
                set.Apply();

            });


        }
        bool isSelected;
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            // Restyles the whole button from the stored group for the new state, so a switch needs
            // no record of which single values changed. ContentDescription exposes the state as
            // one of two fixed strings.
            set
            {
                try
                {
                    isSelected = value;
                    ItemView.ContentDescription = isSelected ? "QuantitySelected" : "Quantity";

                    if (isSelected)
                    {
                        // Circle mode ignores the stored radius. Example: if ConvertDpToPixel(50)
                        // returns 150 on a 3x screen, the radius is (long)(150 * 0.5) = 75 in both
                        // states.
                        QuantityButton._UI_Corner_Radius = _UI_Is_Circle ? (long)(SizeUtils.ConvertDpToPixel(50) * 0.5) : _UI_Selected_Corner_Radius;
                        QuantityButton._UI_Border_Width = _UI_Selected_Border_Width;

                        QuantityButton._UI_Border_Color = _UI_Selected_Border_Color;
                        QuantityButton._UI_Text_Color = _UI_Selected_Text_Color;
                        QuantityButton._UI_Background_Color = _UI_Selected_Background_Color;
                    }
                    else
                    {
                        QuantityButton._UI_Corner_Radius = _UI_Is_Circle ? (long)(SizeUtils.ConvertDpToPixel(50) * 0.5) : _UI_Not_Selected_Corner_Radius;
                        QuantityButton._UI_Border_Width = _UI_Not_Selected_Border_Width;

                        QuantityButton._UI_Border_Color = _UI_Not_Selected_Border_Color;
                        QuantityButton._UI_Text_Color = _UI_Not_Selected_Text_Color;
                        QuantityButton._UI_Background_Color = _UI_Not_Selected_Background_Color;

                    }
                }catch(Exception e)
                {
                    // An exception is printed and swallowed; isSelected is already updated even if
                    // the button was only partly restyled.
                    System.Console.WriteLine(e);

                }
            }
        }

        private string _UI_selected_Background_Color;

        public string _UI_Selected_Background_Color
        {
            get
            {
                return _UI_selected_Background_Color;
            }
            // A value for the other state is only stored and shows up when IsSelected next flips.
            // Example: setting this while unselected changes nothing visible until the row is
            // selected.
            set
            {
                _UI_selected_Background_Color = value;
                if (IsSelected)
                {
                    QuantityButton._UI_Background_Color = value;
                }
            }
        }

        private string _UI_not_Selected_Background_Color;

        public string _UI_Not_Selected_Background_Color
        {
            get
            {
                return _UI_not_Selected_Background_Color;
            }
            set
            {
                _UI_not_Selected_Background_Color = value;
                // isSelected starts false, so not-selected values apply as soon as they are set,
                // before any selection binding fires.
                if (!IsSelected)
                {
                    QuantityButton._UI_Background_Color = value;
                }
            }
        }
        private long _UI_selected_Corner_Radius;

        public long _UI_Selected_Corner_Radius
        {
            get
            {
                return _UI_selected_Corner_Radius;
            }
            set
            {
                _UI_selected_Corner_Radius = value;
                // Also yields to circle mode: while _UI_is_Circle is true the radius is kept but
                // not shown.
                if (IsSelected && !_UI_is_Circle)
                {
                    QuantityButton._UI_Corner_Radius = value;
                }
            }
        }
        private long _UI_not_selected_Corner_Radius;

        public long _UI_Not_Selected_Corner_Radius
        {
            get
            {
                return _UI_not_selected_Corner_Radius;
            }
            set
            {
                _UI_not_selected_Corner_Radius = value;
                if (!IsSelected && !_UI_is_Circle)
                {
                    QuantityButton._UI_Corner_Radius = value;
                }

            }
        }
        private bool _UI_is_Circle;

        public bool _UI_Is_Circle
        {
            get
            {
                return _UI_is_Circle;
            }
            // Turning circle mode off restores whichever stored radius matches the current state,
            // since the button still holds the circle radius until then.
            set
            {
                _UI_is_Circle = value;
                if (_UI_is_Circle)
                {
                    QuantityButton._UI_Corner_Radius = (long)(SizeUtils.ConvertDpToPixel(50) * 0.5);
                }
                else
                {
                    if (!IsSelected)
                    {
                        QuantityButton._UI_Corner_Radius = _UI_not_selected_Corner_Radius;
                    }
                    if (IsSelected)
                    {
                        QuantityButton._UI_Corner_Radius = _UI_selected_Corner_Radius;
                    }
                }
            }
        }

        private long _UI_selected_Border_Width;

        public long _UI_Selected_Border_Width
        {
            get
            {
                return _UI_selected_Border_Width;
            }
            set
            {
                _UI_selected_Border_Width = value;
                if (IsSelected)
                {
                    QuantityButton._UI_Border_Width = value;
                }
            }
        }
        private long _UI_not_Selected_Border_Width;

        public long _UI_Not_Selected_Border_Width
        {
            get
            {
                return _UI_not_Selected_Border_Width;
            }
            set
            {
                _UI_not_Selected_Border_Width = value;
                if (!IsSelected)
                {
                    QuantityButton._UI_Border_Width = value;
                }

            }
        }
        private string _UI_selected_Border_Color;

        public string _UI_Selected_Border_Color
        {
            get
            {
                return _UI_selected_Border_Color;
            }
            set
            {
                _UI_selected_Border_Color = value;
                if (IsSelected)
                {
                    QuantityButton._UI_Border_Color = value;
                }
            }
        }

        private string _UI_not_Selected_Border_Color;

        public string _UI_Not_Selected_Border_Color
        {
            get
            {
                return _UI_not_Selected_Border_Color;
            }
            set
            {
                _UI_not_Selected_Border_Color = value;
                if (!IsSelected)
                {
                    QuantityButton._UI_Border_Color = value;
                }

            }
        }
        private string _UI_selected_Text_Color;

        public string _UI_Selected_Text_Color
        {
            get
            {
                return _UI_selected_Text_Color;
            }
            set
            {
                _UI_selected_Text_Color = value;
                if (IsSelected)
                {
                    QuantityButton._UI_Text_Color = value;
                }
            }
        }

        private string _UI_not_Selected_Text_Color;

        public string _UI_Not_Selected_Text_Color
        {

            get
            {
                return _UI_not_Selected_Text_Color;
            }
            set
            {
                _UI_not_Selected_Text_Color = value;
                if (!IsSelected)
                {
                    QuantityButton._UI_Text_Color = value;
                }
            }
        }
    }
}
