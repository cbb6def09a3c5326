/*
 * Drives one feed segment cell: a button whose text, selection state and click command are bound
 * to a FeedSegmentViewModel, and whose look switches between a selected and a not-selected style.
 * Each style value is kept as a pair of fields. The IsSelected setter copies the whole matching
 * set onto the button, while each single style setter stores its value and pushes it to the button
 * only when that state is active. Taps on the item view report the holder's layout position to a
 * callback supplied by the adapter.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using ObneRia.Core;

namespace ObneRia.Droid.Views
{
    public class FeedSegmentSourceViewHolder : MvxRecyclerViewHolderExtended
    {
		public UIButtonCustomizable FeedTypeCategoryButton;
		/// <summary>
		/// Starts false, so style setters used before binding write not-selected values to the
		/// button.
		/// </summary>
		bool isSelected;

		string _UI_selected_Background_Color, _UI_not_Selected_Background_Color;
		/// <summary>
		/// Corner radius and border width get no default in the constructor and stay 0 until set.
		/// </summary>
		long _UI_selected_Corner_Radius, _UI_not_selected_Corner_Radius;
		long _UI_selected_Border_Width, _UI_not_Selected_Border_Width;
		string _UI_selected_Border_Color, _UI_not_Selected_Border_Color;
		string _UI_selected_Text_Color, _UI_not_Selected_Text_Color;
		long _UI_not_Selected_Text_Size, _UI_selected_Text_Size;
		string _UI_not_Selected_Text_Weight, _UI_selected_Text_Weight;

        public FeedSegmentSourceViewHolder(View itemView, IMvxAndroidBindingContext context, Action<int> listener) : base (itemView, context)
        {
			_UI_selected_Background_Color = Color.Transparent.ToHexString();
			_UI_not_Selected_Background_Color = Color.Transparent.ToHexString();
			_UI_selected_Border_Color = Color.White.ToHexString();
			_UI_not_Selected_Border_Color = Color.White.ToHexString();
			_UI_selected_Text_Color = Color.DarkGray.ToHexString();
			_UI_not_Selected_Text_Color = Color.LightGray.ToHexString();
			_UI_not_Selected_Text_Size = 14;
			_UI_selected_Text_Size = 14;
			_UI_not_Selected_Text_Weight = "Regular";
			_UI_selected_Text_Weight = "Regular";

			// The button must be found before any style property is set, because every style
			// setter writes to it.
			FeedTypeCategoryButton = itemView.FindViewById<UIButtonCustomizable>(Resource.Id.FeedSegmentButton);
			// Keeps the button from consuming taps, so they reach the item view's Click handler
			// added at the end of the constructor.
			FeedTypeCategoryButton.Clickable = false;
			FeedTypeCategoryButton._UI_Background_Color = "";

			// These go through the property setters after the field defaults of 14. With
			// IsSelected still false, only the not-selected size of 16 reaches the button at once;
			// the selected 16 is applied when IsSelected turns true.
			_UI_Selected_Text_Size = 16;
			_UI_Not_Selected_Text_Size = 16;


			// Runs once the holder gets its data context, so the bindings below attach to that
			// segment's view model.
			this.DelayBind(() => {
				var set = this.CreateBindingSet<FeedSegmentSourceViewHolder, ObneRia.Core.ViewModels.FeedSegmentViewModel>();

				//Add Customizable UI Objects
				this.AddCustomizableUIObjects(new List<CustomizableUIObject>{ new CustomizableUIObject(this, "FeedSegmentCell") });

				set.Bind(FeedTypeCategoryButton).For(v => v.Text).To(vm => vm.Name).OneWay();
				// Binding IsSelected one-way lets the view model's selection drive the style swap
				// in the IsSelected setter.
				set.Bind(this).For(c => c.IsSelected).To(vm => vm.IsSelected).OneWay();
				set.Bind(this).For("Click").To(vm => vm.SelectSegmentCommand).OneWay();

				set.Apply();

				// Set after Apply, so the size in effect once binding is done is 16 sp whichever
				// state was applied.
				FeedTypeCategoryButton.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
			});

            // LayoutPosition is read at tap time, so a recycled holder reports its current
            // position to the adapter's indicator animation.
            itemView.Click += (sender, e) => listener(LayoutPosition);

        }

		#region Styles

		public bool IsSelected
		{
			get => isSelected;
			// Writes every style attribute of the chosen state, so values stored while the other
			// state was active show up here.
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
					FeedTypeCategoryButton.SetTextSize(Android.Util.ComplexUnitType.Sp, _UI_Selected_Text_Size);
					// The weight name is mapped through ToTypefaceStyle; passing null as the
					// typeface keeps the default family with that style.
					FeedTypeCategoryButton.SetTypeface(null, _UI_Selected_Text_Weight.ToTypefaceStyle());
				}
				else
				{
					FeedTypeCategoryButton._UI_Corner_Radius = _UI_Not_Selected_Corner_Radius;
					FeedTypeCategoryButton._UI_Border_Width = _UI_Not_Selected_Border_Width;
					FeedTypeCategoryButton._UI_Border_Color = _UI_Not_Selected_Border_Color;
					FeedTypeCategoryButton._UI_Text_Color = _UI_Not_Selected_Text_Color;
					FeedTypeCategoryButton._UI_Background_Color = _UI_Not_Selected_Background_Color;
					FeedTypeCategoryButton.SetTextSize(Android.Util.ComplexUnitType.Sp, _UI_Not_Selected_Text_Size);
					FeedTypeCategoryButton.SetTypeface(null, _UI_Not_Selected_Text_Weight.ToTypefaceStyle());
				}
			}
		}

		/// <summary>
		/// Every selected and not-selected setter below follows this pattern: store the value, then
		/// push it only if the button is currently in that state.
		/// </summary>
		public string _UI_Selected_Background_Color
		{
			get => _UI_selected_Background_Color;
			set
			{
				_UI_selected_Background_Color = value;
				if (IsSelected) { FeedTypeCategoryButton._UI_Background_Color = value; }
			}
		}

		public string _UI_Not_Selected_Background_Color
		{
			get => _UI_not_Selected_Background_Color;
			set
			{
				_UI_not_Selected_Background_Color = value;
				if (!IsSelected) { FeedTypeCategoryButton._UI_Background_Color = value; }
			}
		}

		public long _UI_Selected_Corner_Radius
		{
			get => _UI_selected_Corner_Radius;
			set
			{
				_UI_selected_Corner_Radius = value;
				if (IsSelected) { FeedTypeCategoryButton._UI_Corner_Radius = value; }
			}
		}

		public long _UI_Not_Selected_Corner_Radius
		{
			get => _UI_not_selected_Corner_Radius;
			set
			{
				_UI_not_selected_Corner_Radius = value;
				if (!IsSelected) { FeedTypeCategoryButton._UI_Corner_Radius = value; }
			}
		}

		public long _UI_Selected_Border_Width
		{
			get => _UI_selected_Border_Width;
			set
			{
				_UI_selected_Border_Width = value;
				if (IsSelected) { FeedTypeCategoryButton._UI_Border_Width = value; }
			}
		}

		public long _UI_Not_Selected_Border_Width
		{
			get => _UI_not_Selected_Border_Width;
			set
			{
				_UI_not_Selected_Border_Width = value;
				if (!IsSelected) { FeedTypeCategoryButton._UI_Border_Width = value; }
			}
		}

		public string _UI_Selected_Border_Color
		{
			get => _UI_selected_Border_Color;
			set
			{
				_UI_selected_Border_Color = value;
				if (IsSelected) { FeedTypeCategoryButton._UI_Border_Color = value; }
			}
		}

		public string _UI_Not_Selected_Border_Color
		{
			get => _UI_not_Selected_Border_Color;
			set
			{
				_UI_not_Selected_Border_Color = value;
				if (!IsSelected) { FeedTypeCategoryButton._UI_Border_Color = value; }
			}
		}

		public string _UI_Selected_Text_Color
		{
			get => _UI_selected_Text_Color;
			set
			{
				_UI_selected_Text_Color = value;
				if (IsSelected) { FeedTypeCategoryButton._UI_Text_Color = value; }
			}
		}

		public string _UI_Not_Selected_Text_Color
		{
			get => _UI_not_Selected_Text_Color;
			set
			{
				_UI_not_Selected_Text_Color = value;
				if (!IsSelected) { FeedTypeCategoryButton._UI_Text_Color = value; }
			}
		}

		public long _UI_Not_Selected_Text_Size
		{
			get => _UI_not_Selected_Text_Size;
			set
			{
				_UI_not_Selected_Text_Size = value;
				// The TextSize property is used here instead of SetTextSize with Sp; Android reads
				// both as scaled pixels.
				if (!IsSelected) { FeedTypeCategoryButton.TextSize = _UI_not_Selected_Text_Size; }
			}
		}

		public long _UI_Selected_Text_Size
		{
			get => _UI_selected_Text_Size;
			set
			{
				_UI_selected_Text_Size = value;
				if (IsSelected) { FeedTypeCategoryButton.TextSize = _UI_selected_Text_Size; }
			}
		}

		public string _UI_Not_Selected_Text_Weight
		{
			get => _UI_not_Selected_Text_Weight;
			set
			{
				_UI_not_Selected_Text_Weight = value;
				if (!IsSelected) { FeedTypeCategoryButton.SetTypeface(null, _UI_not_Selected_Text_Weight.ToTypefaceStyle()); }
			}
		}

		public string _UI_Selected_Text_Weight
		{
			get => _UI_selected_Text_Weight;
			set
			{
				_UI_selected_Text_Weight = value;
				if (IsSelected) { FeedTypeCategoryButton.SetTypeface(null, _UI_selected_Text_Weight.ToTypefaceStyle()); }
			}
		}

		#endregion
	}
}
