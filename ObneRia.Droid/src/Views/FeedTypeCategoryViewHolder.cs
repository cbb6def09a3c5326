/*
 * Shows one category as a styled button inside a section's category strip and binds it to a
 * FeedTypeCategoryViewModel. Binding is deferred until a data context arrives. At that point the
 * holder registers for UI customization under a key built from its item type, then binds the
 * button text, the row click and the selected state. Each look property comes in a selected and a
 * not-selected form. Setting one stores it and pushes it to the button only if the holder's
 * current state matches, while changing IsSelected copies the whole matching set onto the button
 * at once.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Platform;
using System.Collections.Generic;
using ObneRia.Core.Models;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class FeedTypeCategoryViewHolder : MvxRecyclerViewHolderExtended
    {
        public UIButtonCustomizable FeedTypeCategoryButton;
        /// <summary>
        /// Read when the deferred binding runs, to build the customization key; for example, Event
        /// gives Event_FeedTypeCategory. It therefore needs its value before the data context is
        /// first set.
        /// </summary>
        public FeedItemType ItemType { get; set; }

        public FeedTypeCategoryViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            FeedTypeCategoryButton = itemView.FindViewById<UIButtonCustomizable>(Resource.Id.feed_type_category_button);
            // The button does not take clicks itself, so taps fall through to itemView, whose
            // Click is bound to SelectCategoryCommand.
            FeedTypeCategoryButton.Clickable = false;
            this.DelayBind(() =>
            {
                this.AddCustomizableUIObjects(new List<CustomizableUIObject> {
                    new CustomizableUIObject(this, ItemType.ToString() + "_FeedTypeCategory"),
                });

                var bindingSet = this.CreateBindingSet<FeedTypeCategoryViewHolder, FeedTypeCategoryViewModel>();

                // Text flows one way from the view model's Name, passed through the indentation
                // converter first.
                bindingSet.Bind(FeedTypeCategoryButton).For(v => v.Text).To(vm => vm.Name).WithConversion<Core.ValueConverters.IndentationStringValueConverter>(null).OneWay();
                bindingSet.Bind(itemView).For("Click").To(vm => vm.SelectCategoryCommand).OneWay();

                // Drives IsSelected, which restyles the button whenever the view model's selection
                // changes.
                bindingSet.Bind(this).For(c => c.IsSelected).To(vm => vm.IsSelected).OneWay();

                // Both states use the Regular weight. These values are set after registering for
                // customization and before the bindings are applied.
                _UI_Selected_Text_Weight = "Regular";
                _UI_Not_Selected_Text_Weight = "Regular";

                bindingSet.Apply();
            });
        }

        /// <summary>
        /// Starts false, so until selection is bound, only the not-selected setters reach the
        /// button.
        /// </summary>
        private bool isSelected;
        /// <summary>
        /// Copies all seven values of the new state onto the button. Values stored earlier for the
        /// inactive state take effect only here, when the state flips.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                if (isSelected)
                {
                    FeedTypeCategoryButton._UI_Corner_Radius = _UI_Selected_Corner_Radius;
                    FeedTypeCategoryButton._UI_Border_Width = _UI_Selected_Border_Width;
                    FeedTypeCategoryButton._UI_Border_Color = _UI_Selected_Border_Color;
                    FeedTypeCategoryButton._UI_Text_Color = _UI_Selected_Text_Color;
                    FeedTypeCategoryButton._UI_Background_Color = _UI_Selected_Background_Color;
                    FeedTypeCategoryButton._UI_Text_Size = _UI_Selected_Text_Size;
                    FeedTypeCategoryButton._UI_Text_Weight = _UI_Selected_Text_Weight;
                }
                else
                {
                    FeedTypeCategoryButton._UI_Corner_Radius = _UI_Not_Selected_Corner_Radius;
                    FeedTypeCategoryButton._UI_Border_Width = _UI_Not_Selected_Border_Width;
                    FeedTypeCategoryButton._UI_Border_Color = _UI_Not_Selected_Border_Color;
                    FeedTypeCategoryButton._UI_Text_Color = _UI_Not_Selected_Text_Color;
                    FeedTypeCategoryButton._UI_Background_Color = _UI_Not_Selected_Background_Color;
                    FeedTypeCategoryButton._UI_Text_Size = _UI_Not_Selected_Text_Size;
                    FeedTypeCategoryButton._UI_Text_Weight = _UI_Not_Selected_Text_Weight;
                }
            }
        }

        private string _UI_selected_Background_Color;
        /// <summary>
        /// Every style property below follows the same rule: store the value, and write it to the
        /// button only when it belongs to the current state.
        /// </summary>
        public string _UI_Selected_Background_Color
        {
            get => _UI_selected_Background_Color;
            set
            {
                _UI_selected_Background_Color = value;

                if (IsSelected)
                {
                    FeedTypeCategoryButton._UI_Background_Color = value;
                }
            }
        }

        private string _UI_not_Selected_Background_Color;
        public string _UI_Not_Selected_Background_Color
        {
            get => _UI_not_Selected_Background_Color;
            set
            {
                _UI_not_Selected_Background_Color = value;
                if (!IsSelected)
                {
                    FeedTypeCategoryButton._UI_Background_Color = value;
                }

            }
        }

        private long _UI_selected_Corner_Radius;
        public long _UI_Selected_Corner_Radius
        {
            get => _UI_selected_Corner_Radius;
            set
            {
                _UI_selected_Corner_Radius = value;
                if (IsSelected)
                {
                    FeedTypeCategoryButton._UI_Corner_Radius = value;
                }
            }
        }

        private long _UI_not_selected_Corner_Radius;
        public long _UI_Not_Selected_Corner_Radius
        {
            get => _UI_not_selected_Corner_Radius;
            set
            {
                _UI_not_selected_Corner_Radius = value;
                if (!IsSelected)
                {
                    FeedTypeCategoryButton._UI_Corner_Radius = value;
                }
            }
        }

        private long _UI_selected_Border_Width;
        public long _UI_Selected_Border_Width
        {
            get => _UI_selected_Border_Width;
            set
            {
                _UI_selected_Border_Width = value;
                if (IsSelected)
                {
                    FeedTypeCategoryButton._UI_Border_Width = value;
                }
            }
        }

        private long _UI_not_Selected_Border_Width;
        public long _UI_Not_Selected_Border_Width
        {
            get => _UI_not_Selected_Border_Width;
            set
            {
                _UI_not_Selected_Border_Width = value;
                if (!IsSelected)
                {
                    FeedTypeCategoryButton._UI_Border_Width = value;
                }
            }
        }

        private string _UI_selected_Border_Color;
        public string _UI_Selected_Border_Color
        {
            get => _UI_selected_Border_Color;
            set
            {
                _UI_selected_Border_Color = value;
                if (IsSelected)
                {
                    FeedTypeCategoryButton._UI_Border_Color = value;
                }
            }
        }

        private string _UI_not_Selected_Border_Color;
        public string _UI_Not_Selected_Border_Color
        {
            get => _UI_not_Selected_Border_Color;
            set
            {
                _UI_not_Selected_Border_Color = value;
                if (!IsSelected)
                {
                    FeedTypeCategoryButton._UI_Border_Color = value;
                }
            }
        }

        private string _UI_selected_Text_Color;
        public string _UI_Selected_Text_Color
        {
            get => _UI_selected_Text_Color;
            set
            {
                _UI_selected_Text_Color = value;
                if (IsSelected)
                {
                    FeedTypeCategoryButton._UI_Text_Color = value;
                }
            }
        }

        private string _UI_not_Selected_Text_Color;
        public string _UI_Not_Selected_Text_Color
        {
            get => _UI_not_Selected_Text_Color;
            set
            {
                _UI_not_Selected_Text_Color = value;
                if (!IsSelected)
                {
                    FeedTypeCategoryButton._UI_Text_Color = value;
                }

            }
        }

        private long _UI_not_Selected_Text_Size;
        public long _UI_Not_Selected_Text_Size
        {
            get => _UI_not_Selected_Text_Size;
            set
            {
                _UI_not_Selected_Text_Size = value;
                if (!IsSelected)
                {
                    // Unlike IsSelected, which goes through the button's _UI_Text_Size, this sets
                    // the button's TextSize directly.
                    FeedTypeCategoryButton.TextSize = _UI_not_Selected_Text_Size;
                }
            }
        }

        private long _UI_selected_Text_Size;
        public long _UI_Selected_Text_Size
        {
            get => _UI_selected_Text_Size;
            set
            {
                _UI_selected_Text_Size = value;
                if (IsSelected)
                {
                    FeedTypeCategoryButton.TextSize = _UI_selected_Text_Size;
                }
            }
        }

        private string _UI_not_Selected_Text_Weight;
        public string _UI_Not_Selected_Text_Weight
        {
            get => _UI_not_Selected_Text_Weight;
            set
            {
                _UI_not_Selected_Text_Weight = value;
                if (!IsSelected)
                {
                    // The weight name is turned into a typeface style by ToTypefaceStyle and
                    // applied with a null typeface. Android then uses its default typeface in that
                    // style rather than a custom one.
                    FeedTypeCategoryButton.SetTypeface(null, _UI_not_Selected_Text_Weight.ToTypefaceStyle());
                }
            }
        }

        private string _UI_selected_Text_Weight;
        public string _UI_Selected_Text_Weight
        {
            get => _UI_selected_Text_Weight;
            set
            {
                _UI_selected_Text_Weight = value;
                if (IsSelected)
                {
                    // Same as the not-selected weight but only while selected; IsSelected applies
                    // weight through the button's _UI_Text_Weight instead of SetTypeface.
                    FeedTypeCategoryButton.SetTypeface(null, _UI_selected_Text_Weight.ToTypefaceStyle());
                }
            }
        }
    }
}
