/*
 * Binds one row of a suggestions list, and the row takes one of two shapes depending on the views
 * the inflated layout contains. If the nested recycler view is present, the row is a section: a
 * header titled by Type, then a horizontal list whose adapter is bound to
 * SuggestionsItemViewModel.SuggestionItems. Otherwise it is a single event row bound to
 * EventSuggestionViewModel, showing a name, two date labels and a description. Sizes and spacing
 * come from the SuggestionItemStyleConfig passed in and are converted from dp to pixels. The date,
 * description and template properties share their backing fields, and each setter recomputes the
 * texts from all of them, so the order in which values arrive does not change the result.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Graphics.Drawables;

using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Binding.Droid.BindingContext;
using ObneRia.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
	
	public class SuggestionVerticalViewHolder : MvxRecyclerViewHolderExtended
	{
		
		/// <summary>
		/// Header label. It is null when the layout has no header, which is why every use of it is
		/// guarded.
		/// </summary>
		private readonly LabelCustomizable FeedTypeName;

		public MvxRecyclerViewExtended FeedItemRecyclerView;

		private LinearLayout FeedItemNameView;
		private LinearLayout FeedItemImageView;

		public UILinearLayoutCustomizable FeedItemWrapperView;
		public UILinearLayoutCustomizable FeedItemTextWrapperView;

		public LabelCustomizable FeedItemDateLabel1;
		public LabelCustomizable FeedItemDateLabel2;
		public LabelCustomizable FeedItemName;
		public LabelCustomizable FeedItemDescription;
		public MvxImageViewCustomizable FeedItemImage;
		public LinearLayout main_feeditem_monthDate_linearlayout;
		private ImageViewCustomizable ArrowImageIndicator;

		private bool isShowHeader;
		private bool isShowItems;

		private DateTime itemDate;
		private string itemDescription;

		/// <summary>
		/// Stored in dp and converted to pixels only when applied to a view.
		/// </summary>
		private long _UI_name_Left_Margin;
		private long _UI_date_Width;

		/// <summary>
		/// .NET DateTime format strings applied to itemDate. The flag decides whether the
		/// description gets the formatted date as a prefix.
		/// </summary>
		private string _UI_date_In_Description_Template;
		private string _UI_date_Label_One_Template;
		private string _UI_date_Label_Two_Template;
		private bool _UI_date_In_Description;

		/// <summary>
		/// Read inside the delayed binding to choose the header text and the adapter's type, so it
		/// must be set before that binding runs.
		/// </summary>
		public SuggestionViewModelType Type { get; set; }

		public SuggestionItemStyleConfig StyleConfig { get; set; }

		/// <summary>
		/// When shown, the header gets a 20dp left margin and a top margin of ElementsSpacing. For
		/// example, a spacing of 8 gives 8dp, and a spacing of 0 or less falls back to 20dp. When
		/// hidden, it becomes Gone with zero margins so no blank gap remains. StyleConfig must be
		/// set first, because it is dereferenced here.
		/// </summary>
		public bool IsShowHeader
		{
			get { return isShowHeader; }
			set
			{
				isShowHeader = value;
				if (FeedTypeName != null)
				{
					if (isShowHeader)
					{
						FeedTypeName.Visibility = ViewStates.Visible;

						// The cast assumes the header's parent is a LinearLayout.
						var parameters = (LinearLayout.LayoutParams)FeedTypeName.LayoutParameters;

						if(StyleConfig.ElementsSpacing > 0)
                        {
							parameters.SetMargins(SizeUtils.ConvertDpToPixel(20), SizeUtils.ConvertDpToPixel((float)StyleConfig.ElementsSpacing), 0, 0);
						}
						else
                        {
							parameters.SetMargins(SizeUtils.ConvertDpToPixel(20), SizeUtils.ConvertDpToPixel(20), 0, 0);
						}

						FeedTypeName.LayoutParameters = parameters;
					}
					else
					{
						FeedTypeName.Visibility = ViewStates.Gone;
						var parameters = (LinearLayout.LayoutParams)(FeedTypeName.LayoutParameters);
						parameters.SetMargins(0, 0, 0, 0);
						FeedTypeName.LayoutParameters = parameters;
					}
				}
			}
		}

		/// <summary>
		/// When shown, the list's height is CollectionItemHeight and its top margin is
		/// ElementsSpacing, with no fallback for zero, unlike the header. When hidden, it collapses
		/// to Gone with no margins.
		/// </summary>
		public bool IsShowItems
		{
			get { return isShowItems; }
			set
			{
				isShowItems = value;
				if (FeedItemRecyclerView != null)
				{
					if (IsShowItems)
					{
						FeedItemRecyclerView.Visibility = ViewStates.Visible;
						var parameters = (LinearLayout.LayoutParams)(FeedItemRecyclerView.LayoutParameters);
						parameters.Height = SizeUtils.ConvertDpToPixel(StyleConfig.CollectionItemHeight);
						parameters.SetMargins(0, SizeUtils.ConvertDpToPixel(StyleConfig.ElementsSpacing), 0, 0);
						FeedItemRecyclerView.LayoutParameters = parameters;
					}
					else
					{
						FeedItemRecyclerView.Visibility = ViewStates.Gone;
						var parameters = (LinearLayout.LayoutParams)(FeedItemRecyclerView.LayoutParameters);
						parameters.SetMargins(0, 0, 0, 0);
						FeedItemRecyclerView.LayoutParameters = parameters;
					}
				}
			}
		}

		public DateTime ItemDate
		{
			get
			{
				return itemDate;
			}
			set
			{
				itemDate = value;
				// The default date means "no date yet"; clearing the labels avoids
				// showing the year-1 date that DateTime.MinValue would format to.
				if (itemDate == default(DateTime))
				{
					// Without a date, the description shows the bare text even if a date prefix is
					// enabled.
					if (FeedItemDescription != null) FeedItemDescription.Text = ItemDescription;
					if (FeedItemDateLabel1 != null) FeedItemDateLabel1.Text = "";
					if (FeedItemDateLabel2 != null) FeedItemDateLabel2.Text = "";
					return;
				}
				
				//Description Setup
				if (FeedItemDescription != null)
				{ 
					// With the prefix enabled, a template of "MMM d" and a date of 5 March, the
					// text becomes "Mar 5, " followed by the description.
					FeedItemDescription.Text = _UI_date_In_Description ? GetDateTextFromStringTemplate(_UI_date_In_Description_Template,ItemDate)+", "+ItemDescription : ItemDescription ;
				}

				//Date Label 1
				if(FeedItemDateLabel1 != null)
                {					
					FeedItemDateLabel1.Text = GetDateTextFromStringTemplate(_UI_date_Label_One_Template, ItemDate);
				}

				//Date Label 2
				if(FeedItemDateLabel2 != null)
                {					
					FeedItemDateLabel2.Text = GetDateTextFromStringTemplate(_UI_date_Label_Two_Template, ItemDate);
				}

			}
		}

		/// <summary>
		/// Recomposes the description with the same rule used by ItemDate. The prefix is added only
		/// when it is enabled and a date exists.
		/// </summary>
		public string ItemDescription
		{
			get 
			{
				return itemDescription;
			}
			set
			{
				itemDescription = value;
				if(FeedItemDescription != null)
                {					
					FeedItemDescription.Text = _UI_date_In_Description && ItemDate != default(DateTime) ? GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription : ItemDescription;
				}
			}
		}



		/// <summary>
		/// An invalid format string makes DateTime.ToString throw. The exception is swallowed and
		/// an empty string is returned, so a bad template blanks the label instead of crashing the
		/// bind. A null template uses the general format.
		/// </summary>
		private string GetDateTextFromStringTemplate(string template, DateTime _date)
		{
			try
			{
				var formatedDate = _date.ToString(template);
				return formatedDate;
			} catch (Exception e)
			{				
				return "";
			}
		}

		public long _UI_Name_Left_Margin
		{
			get { return _UI_name_Left_Margin; }
			set
			{
				this._UI_name_Left_Margin = value;

				if (FeedItemNameView != null)
				{
					// Applied as left padding inside the name wrapper, not as a margin.
					FeedItemNameView.SetPadding(SizeUtils.ConvertDpToPixel(_UI_name_Left_Margin), 0, 0, 0);
				}
			}
		}
		public long _UI_Date_Width
		{
			get { return _UI_date_Width; }
			set
			{
				this._UI_date_Width = value;

				if (main_feeditem_monthDate_linearlayout != null)
				{
					var lp = main_feeditem_monthDate_linearlayout.LayoutParameters;
					// Sets the date column's width in pixels from the stored dp value.
					lp.Width = SizeUtils.ConvertDpToPixel(_UI_date_Width);
					main_feeditem_monthDate_linearlayout.LayoutParameters = lp;
				}
			}
		}

		public string _UI_Date_In_Description_Template
		{
			get { return _UI_date_In_Description_Template; }
			set
			{
				this._UI_date_In_Description_Template = value;

				if (FeedItemDescription != null)
				{
					FeedItemDescription.Text = _UI_date_In_Description && ItemDate != default(DateTime) ? GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription : ItemDescription;
				}
			}
		}
		public string _UI_Date_Label_One_Template
		{
			get { return _UI_date_Label_One_Template; }
			set
			{
				this._UI_date_Label_One_Template = value;

				// With no date yet, the label is left alone. The ItemDate setter fills it later
				// using the template stored here.
				if (ItemDate == default(DateTime) || FeedItemDateLabel1 == null) return;
				FeedItemDateLabel1.Text = GetDateTextFromStringTemplate(_UI_date_Label_One_Template, ItemDate);

			}
		}

		public string _UI_Date_Label_Two_Template
		{
			get { return _UI_date_Label_Two_Template; }
			set
			{
				this._UI_date_Label_Two_Template = value;

				if (ItemDate == default(DateTime) || FeedItemDateLabel2 == null) return;
				FeedItemDateLabel2.Text = GetDateTextFromStringTemplate(_UI_date_Label_Two_Template, ItemDate);

			}
		}

		public bool _UI_Date_In_Description
		{
			get { return _UI_date_In_Description; }
			set
			{
                // An unchanged value returns early, so the description text is not rewritten.
                if (_UI_date_In_Description == value) return;
				
                this._UI_date_In_Description = value;
				if (FeedItemDescription != null)
				{
					FeedItemDescription.Text = _UI_date_In_Description && ItemDate != default(DateTime) ? GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate) + ", " + ItemDescription : ItemDescription;
				}
			}
		}

		public SuggestionVerticalViewHolder(View itemView, IMvxAndroidBindingContext context, SuggestionItemStyleConfig StyleConfig) : base(itemView, context)
		{
			this.StyleConfig = StyleConfig;

			// Each lookup can return null when the inflated layout lacks that id. The delayed
			// binding branches on these results to pick the row's shape.
			FeedTypeName = itemView.FindViewById<LabelCustomizable>(Resource.Id.feed_item_tile_view_feed_type_name);
			FeedItemRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feed_item_tile_view_feed_item_view);
			FeedItemWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.Id.feed_item_tile_view_feed_wrapper_view);
			FeedItemTextWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.Id.feed_item_tile_view_text_container);

			FeedItemImageView = itemView.FindViewById<LinearLayout>(Resource.Id.feed_item_tile_view_feed_item_image_wrapper);
			FeedItemImage = itemView.FindViewById<MvxImageViewCustomizable>(Resource.Id.feed_item_tile_view_feed_item_image);
			FeedItemDateLabel1 = itemView.FindViewById<LabelCustomizable>(Resource.Id.main_feeditem_monthDate_textview_day);
			FeedItemDateLabel2 = itemView.FindViewById<LabelCustomizable>(Resource.Id.main_feeditem_monthDate_textview_month);
			FeedItemNameView = itemView.FindViewById<LinearLayout>(Resource.Id.feed_item_tile_view_feed_item_name_wrapper);
			FeedItemName = itemView.FindViewById<LabelCustomizable>(Resource.Id.feed_item_tile_view_feed_item_name);
			FeedItemDescription = itemView.FindViewById<LabelCustomizable>(Resource.Id.feed_item_tile_view_feed_item_description);
			main_feeditem_monthDate_linearlayout = itemView.FindViewById<LinearLayout>(Resource.Id.main_feeditem_monthDate_linearlayout);
			ArrowImageIndicator = itemView.FindViewById<ImageViewCustomizable>(Resource.Id.feed_item_tile_view_card_end_arrow);

			// Bindings and type-dependent setup are deferred through DelayBind rather than run
			// while the constructor executes. Type is read only when this block runs.
			this.DelayBind(() =>
			{
				List<CustomizableUIObject> allCustomizableUIObject = new List<CustomizableUIObject>();
				// The holder itself is registered under "general_setting". All collected objects
				// are passed on together at the end.
				allCustomizableUIObject.Add(new CustomizableUIObject(this, "general_setting"));

				//Type Name
				if (FeedTypeName != null)
				{
					var feedTypeNameObjectItemViewLayoutParams = FeedTypeName.LayoutParameters;
					feedTypeNameObjectItemViewLayoutParams.Height = SizeUtils.ConvertDpToPixel(StyleConfig.HeaderHeight);
					FeedTypeName.LayoutParameters = feedTypeNameObjectItemViewLayoutParams;

					allCustomizableUIObject.Add(new CustomizableUIObject(FeedTypeName, "title_label"));

					// Any other Type leaves the header text unchanged.
					if (Type == SuggestionViewModelType.Event)
					{
						FeedTypeName.Text = "Events";
					}
					else if (Type == SuggestionViewModelType.Performer)
					{
						FeedTypeName.Text = "Performers";
					}
					else if (Type == SuggestionViewModelType.Venue)
					{
						FeedTypeName.Text = "Venues";
					}
				}

				//Feed Item Container
				if (FeedItemWrapperView != null)
				{
					allCustomizableUIObject.Add(new CustomizableUIObject(FeedItemWrapperView, "feed_item_wrapper_view"));                    
				}
			

				//Feed Item Text Container
				if (FeedItemTextWrapperView != null)
				{			
					allCustomizableUIObject.Add(new CustomizableUIObject(FeedItemTextWrapperView, "feed_item_text_wrapper_view"));
				}


				//Collection Feed Type
				if (FeedItemRecyclerView != null)
				{
					FeedItemRecyclerView = itemView.FindViewById<MvxRecyclerViewExtended>(Resource.Id.feed_item_tile_view_feed_item_view);
					FeedItemRecyclerView.Layoutmanager.Orientation = LinearLayoutManager.Horizontal;

					// Twenty offscreen item views are kept cached, and a fixed size is declared
					// for the horizontal list.
					FeedItemRecyclerView.Layoutmanager.RecycleChildrenOnDetach = true;
					FeedItemRecyclerView.isDebug = false;
					FeedItemRecyclerView.name = "FeedItemRecyclerView";
					FeedItemRecyclerView.HasFixedSize = true;
					FeedItemRecyclerView.NestedScrollingEnabled = false;
					FeedItemRecyclerView.SetItemViewCacheSize(20);
					FeedItemRecyclerView.DrawingCacheEnabled = true;
					FeedItemRecyclerView.DrawingCacheQuality = DrawingCacheQuality.High;

					// The left and right insets are applied as padding, so the first and last
					// items are offset from the edges.
					FeedItemRecyclerView.SetPadding(SizeUtils.ConvertDpToPixel(StyleConfig.CollectionLeftInset), 0, SizeUtils.ConvertDpToPixel(StyleConfig.CollectionRightInset), 0);
					RecyclerViewHorizontalSpacing itemDecoration = new RecyclerViewHorizontalSpacing(Resource.Dimension.collection_horizontal_item_spacing, false);
					FeedItemRecyclerView.AddItemDecoration(itemDecoration);

					// The adapter shares this holder's binding context and style. Type is copied
					// once here, so a later change to Type does not reach the adapter.
					var adapter = new SuggestionItemAdapter((IMvxAndroidBindingContext)this.BindingContext, StyleConfig, "FeedItemAdapter", false);
					adapter.HasStableIds = true;
					adapter.Type = Type;
					FeedItemRecyclerView.Adapter = adapter;
					var set = this.CreateBindingSet<SuggestionVerticalViewHolder, SuggestionsItemViewModel>();
					// The horizontal list's contents come only from this binding to
					// SuggestionItems.
					set.Bind(adapter).For(v => v.ItemsSource).To(viewModel => viewModel.SuggestionItems);
					set.Apply();

				}
				else
				{

					// Single-row layout: each visible element is registered under its own key.
					allCustomizableUIObject.Add(new CustomizableUIObject(FeedItemName, "name"));
					allCustomizableUIObject.Add(new CustomizableUIObject(FeedItemDateLabel1, "date_label_one"));
					allCustomizableUIObject.Add(new CustomizableUIObject(FeedItemDateLabel2, "date_label_two"));
					allCustomizableUIObject.Add(new CustomizableUIObject(FeedItemDescription, "description"));
					allCustomizableUIObject.Add(new CustomizableUIObject(ArrowImageIndicator, "arrow_image"));
			

					var set = this.CreateBindingSet<SuggestionVerticalViewHolder, EventSuggestionViewModel>();

					//Date and Description
					set.Bind(this).For(c => c.ItemDate).To(ViewModel => ViewModel.Date);
					set.Bind(this).For(c => c.ItemDescription).To(ViewModel => ViewModel.Description).OneWay();

					//Name
					set.Bind(FeedItemName).To(ViewModel => ViewModel.EventName);

					//Click - Suggestion item View
					set.Bind(itemView).For("Click").To(ViewModel => ViewModel.ViewEventDetailCommand);
					set.Apply();
				}				
					

				// Runs after either branch, so both row shapes register their views in a single
				// call.
				this.AddCustomizableUIObjects(allCustomizableUIObject);
			});
		}
	}
}
