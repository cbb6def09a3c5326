/*
 * Android RecyclerView holder for one feed entry. It looks up its child views, and when it first
 * gets a data context it binds date, name, description, image URL, link id, date visibility and
 * the click command from FeedItemViewModel. At the same time it registers each view that exists
 * under a key built from IsMultiItem and ItemType. Bound values land in properties whose setters
 * write straight into the views, formatting dates through .NET custom format templates. The _UI_
 * properties carry sizes, ratios, templates and border settings; their setters resize views by
 * reassigning layout parameters and share cached pixel sizes through three int fields. Several
 * setters only act on state that other setters leave behind, so their call order decides what the
 * views end up showing.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using ObneRia.Core.Models;
using ObneRia.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using ObneRia.Droid.HelperClasses;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Android.Graphics;
using MvvmCross.Droid.Support.V4;

namespace ObneRia.Droid.Views
{
	/// <summary>
	/// Any child lookup can return null when the inflated layout lacks that id, so every later use
	/// of a view field first checks it, except the fixed image size setters, which check only the
	/// image container.
	/// </summary>
	public class FeedItemViewHolder : MvxRecyclerViewHolderExtended
	{
		LinearLayout FeedItemNameView;
		LinearLayout FeedItemImageView;
		public UILinearLayoutCustomizable FeedItemWrapperView;
		public UILinearLayoutCustomizable FeedItemTextWrapperView;
		public LabelCustomizable FeedItemDateLabel1;
		public LabelCustomizable FeedItemDateLabel2;
		public LabelCustomizable FeedItemName;
		public LabelCustomizable FeedItemDescription;
		public MvxImageViewCustomizable FeedItemImage;
		public LinearLayout main_feeditem_monthDate_linearlayout;
        View ImageAndTextSpacing;
		RelativeLayout EventFeedItemMain;
		/// <summary>
		/// Base height in dp, converted with SizeUtils.ConvertDpToPixel by the ratio setters
		/// whenever no cached pixel height is positive yet.
		/// </summary>
		public double CollectionItemHeight { get; set; }

		public FeedItemViewHolder(View itemView, IMvxAndroidBindingContext context, double itemHeight) : base(itemView, context)
		{
			CollectionItemHeight = itemHeight;
			EventFeedItemMain = itemView.FindViewById<RelativeLayout>(Resource.Id.event_feed_item_main);
			FeedItemWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.Id.feed_item_wrapper_view);
			FeedItemTextWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.Id.feed_item_text_wrapper_view);
			FeedItemImageView = itemView.FindViewById<LinearLayout>(Resource.Id.main_feeditem_image_linearlayout);
			FeedItemImage = itemView.FindViewById<MvxImageViewCustomizable>(Resource.Id.main_feeditem_image);
			FeedItemDateLabel1 = itemView.FindViewById<LabelCustomizable>(Resource.Id.main_feeditem_monthDate_month_textview);
			FeedItemDateLabel2 = itemView.FindViewById<LabelCustomizable>(Resource.Id.main_feeditem_monthDate_day_textview);
            FeedItemNameView = itemView.FindViewById<LinearLayout>(Resource.Id.main_feeditem_box_linearlayout);
			FeedItemName = itemView.FindViewById<LabelCustomizable>(Resource.Id.main_feeditem_box_header_textview);
			FeedItemDescription = itemView.FindViewById<LabelCustomizable>(Resource.Id.main_feeditem_image_text_textview);
			main_feeditem_monthDate_linearlayout = itemView.FindViewById<LinearLayout>(Resource.Id.main_feeditem_monthDate_linearlayout);
            ImageAndTextSpacing = itemView.FindViewById<View>(Resource.Id.image_and_text_spacing_View);


			// DelayBind holds this block until the holder first gets a data context, so
			// IsMultiItem and ItemType must already be set by then, because every key below is
			// built from them.
			this.DelayBind(()=>{


				// Labels are emptied before the bindings are applied, so they show nothing until
				// bound values arrive.
				if (FeedItemDateLabel1 != null)
				{
					FeedItemDateLabel1.Text = "";
				}

				if (FeedItemDateLabel2 != null)
				{
					FeedItemDateLabel2.Text = "";
				}
				if (FeedItemDescription != null)
				{
					FeedItemDescription.Text = "";
				}
				if (FeedItemName != null)
				{
					FeedItemName.Text = "";
				}


				// With IsMultiItem false the holder key is Single_<ItemType>_FeedItem and the name
				// label key is single_<itemtype in lower case>_name; the holder key keeps the
				// original casing.
				string additionItem = (IsMultiItem == true)? "Multi" : "Single";
             

				List<CustomizableUIObject> customizableUIOnjects = new List<CustomizableUIObject>(){
					new CustomizableUIObject(this, $"{additionItem}_{ItemType.ToString()}_FeedItem")};

				var set = this.CreateBindingSet<FeedItemViewHolder,FeedItemViewModel>();

				set.Bind(this)
				.For(v => v.ItemDate)
				.To(c => c.Date);

				if (FeedItemName != null)
				{
					set.Bind(FeedItemName)
					.To(c => c.Name)
					.OneWay();
					customizableUIOnjects.Add(new CustomizableUIObject(FeedItemName, $"{additionItem.ToLower()}_{ItemType.ToString().ToLower()}_name"));

				}
				if (FeedItemImage != null)
				{
					// LinkId is bound next to ImageUrl because, with an image template present,
					// its setter overwrites ImageUrl.
					set.Bind(this)
					.For(v => v.ImageUrl)
					.To(c => c.ImageUrl);
					set.Bind(this)
					.For(v => v.LinkId)
					.To(c => c.LinkId);
					customizableUIOnjects.Add(new CustomizableUIObject(FeedItemImage, $"{additionItem.ToLower()}_{ItemType.ToString().ToLower()}_image"));

				}
				if (FeedItemDateLabel1 != null)
				{
					customizableUIOnjects.Add(new CustomizableUIObject(FeedItemDateLabel1, $"{additionItem.ToLower()}_{ItemType.ToString().ToLower()}_date_label_one"));

				}
				if (FeedItemDateLabel2 != null)
				{
					customizableUIOnjects.Add(new CustomizableUIObject(FeedItemDateLabel2, $"{additionItem.ToLower()}_{ItemType.ToString().ToLower()}_date_label_two"));
				}
				if (FeedItemDescription != null)
				{
					// The description goes through ItemDescription instead of straight to the
					// label, so the optional date prefix can be added.
					set.Bind(this)
					.For(c => c.ItemDescription)
					.To(v => v.Description)
					.OneWay();
					customizableUIOnjects.Add(new CustomizableUIObject(FeedItemDescription, $"{additionItem.ToLower()}_{ItemType.ToString().ToLower()}_description"));

				}

				if (FeedItemWrapperView != null)
				{
					customizableUIOnjects.Add(new CustomizableUIObject(FeedItemWrapperView, $"{additionItem.ToLower()}_{ItemType.ToString().ToLower()}_feed_item_wrapper_view"));
				}

				if (FeedItemTextWrapperView != null)
				{
					customizableUIOnjects.Add(new CustomizableUIObject(FeedItemTextWrapperView, $"{additionItem.ToLower()}_{ItemType.ToString().ToLower()}_feed_item_text_wrapper_view"));
				}

				// The list is handed over before Apply, so this happens before any bound value
				// reaches the setters.
				this.AddCustomizableUIObjects(customizableUIOnjects);

				// The whole item view is clickable, not just one child.
				set.Bind(itemView)
				.For("Click")
				.To(c => c.ShowFeedItemDetailCommand)
				.OneWay();

				set.Bind(this)
				.For(x => x.HasDate)
				.To(c => c.HasDate);

				// None of the bindings above are active until this call.
				set.Apply();
			});
		}



		DateTime itemDate;
		/// <summary>
		/// Date of the entry; its setter fills both date labels and may prefix the description.
		/// </summary>
		public DateTime ItemDate
		{
			get { return itemDate; }
			set
			{
				itemDate = value;
				// default(DateTime) means no date: the value is stored, but the labels keep their
				// current text.
				if (itemDate == default(DateTime))
				{
					return;
				}
				if (FeedItemDescription != null)
				{
					// Unlike the other description setters, which rebuild from ItemDescription
					// joined by ", ", this prefixes whatever the label currently shows, separated
					// by a space.
					FeedItemDescription.Text = (_UI_date_In_Description)? String.Format("{0} {1}", GetDateTextFromStringTemplate(_UI_date_In_Description_Template,ItemDate), FeedItemDescription.Text) : FeedItemDescription.Text;
				}
				if (FeedItemDateLabel1 != null)
				{
					FeedItemDateLabel1.Text = GetDateTextFromStringTemplate(_UI_date_Label_One_Template,ItemDate);
				}
				if (FeedItemDateLabel2 != null)
				{
					FeedItemDateLabel2.Text = GetDateTextFromStringTemplate(_UI_date_Label_Two_Template,ItemDate);

				}

			}

		}
		public FeedItemType ItemType { get; set; }
		/// <summary>
		/// Read only inside the DelayBind block, so changing it afterwards leaves the registered
		/// keys as they were.
		/// </summary>
		public bool IsMultiItem { get; set; }
		int linkId;
		public int LinkId
		{
			get { return linkId; }
			set
			{
				linkId = value;
				// With the template "img_{{id}}" and LinkId 42, ImageUrl becomes "img_42". A
				// LinkId of 0 or an empty template leaves ImageUrl untouched.
				if (linkId != 0 && !String.IsNullOrEmpty(_UI_image_Template))
				{
					string formatedUrl = _UI_image_Template.Replace("{{id}}", linkId.ToString());
					ImageUrl = formatedUrl;
				}
			}
		}
		string imageUrl;
		public string ImageUrl
		{
			get { return imageUrl; }
			set
			{
				imageUrl = value;
				// A null or empty URL is stored but not pushed, so the image view keeps whatever
				// URL it had before.
				if (!String.IsNullOrEmpty(imageUrl) && FeedItemImage != null)
				{
					FeedItemImage.ImageUrl = imageUrl;
				}
			}
		}
		string _UI_image_Template;
		public string _UI_Image_Template
		{
			get { return _UI_image_Template; }
			set
			{
				// Only stored: a template set after LinkId has no effect until LinkId is set
				// again.
				_UI_image_Template = value;
			}
		}
		bool hasDate;
		public bool HasDate
		{
			get { return hasDate; }
			set
			{
				hasDate = value;
				// Hides the date column with Gone rather than Invisible, so it also gives up its
				// space.
				if (!hasDate)
				{
					if ((main_feeditem_monthDate_linearlayout != null)) {
						main_feeditem_monthDate_linearlayout.Visibility = ViewStates.Gone;
					}
						
				}
				else if (main_feeditem_monthDate_linearlayout != null)
				{
					main_feeditem_monthDate_linearlayout.Visibility = ViewStates.Visible;
				}
			}
		}

		/// <summary>
		/// Formats the date with a .NET custom format string; for 5 March, "dd" gives "05". An
		/// invalid pattern throws FormatException, which is turned into an empty string so a bad
		/// template blanks the label instead of crashing the bind.
		/// </summary>
		string GetDateTextFromStringTemplate(string template, DateTime _date)
		{
			try
			{
				return _date.ToString(template);
			}
			catch (Exception)
			{
				return "";
			}
		}

		string itemDescription;
		public string ItemDescription
		{
			get { return itemDescription; }
			set
			{
				itemDescription = value;
				if (FeedItemDescription != null)
				{ 
					// This path builds the date from ItemDate and the description template, joined
					// by ", ".
					FeedItemDescription.Text = (_UI_date_In_Description && ItemDate != default(DateTime)) ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {itemDescription}" : itemDescription;
				}
			}
		}

        string itemDayOfMonth;
		/// <summary>
		/// Not part of the binding set; it writes raw text over what the label two template
		/// produced, and a later ItemDate or template change overwrites it again.
		/// </summary>
		public string ItemDayOfMonth
		{
            get { return itemDayOfMonth; }
			set
			{
				itemDayOfMonth = value;
				if (FeedItemDateLabel2 != null)
				{
					FeedItemDateLabel2.Text = itemDayOfMonth;
				}
			}
		}

        string itemMonth;
		/// <summary>
		/// Same as ItemDayOfMonth, but for the first date label.
		/// </summary>
		public string ItemMonth
		{
            get { return itemMonth; }
			set
			{
				itemMonth = value;
				if (FeedItemDateLabel1 != null)
				{
                    FeedItemDateLabel1.Text = itemMonth;
				}
			}
		}
		long _UI_name_Left_Margin;
		public long _UI_Name_Left_Margin
		{
			get { return _UI_name_Left_Margin; }
			set
			{
				_UI_name_Left_Margin = value;
				if (FeedItemNameView != null)
				{
					// Applied as left padding on the name container, not as a margin; top, right
					// and bottom padding are reset to 0.
					FeedItemNameView.SetPadding(SizeUtils.ConvertDpToPixel(_UI_name_Left_Margin), 0, 0, 0);
				}
			}
		}

		long _UI_date_Width;
		public long _UI_Date_Width
		{
			get { return _UI_date_Width; }
			set
			{
				_UI_date_Width = value;
				// The width is applied whether or not HasDate is set yet; HasDate only controls
				// the column's visibility.
				if (main_feeditem_monthDate_linearlayout != null)
				{
					var layoutParams = main_feeditem_monthDate_linearlayout.LayoutParameters;
					layoutParams.Width = SizeUtils.ConvertDpToPixel(_UI_date_Width);
					// Reassigning LayoutParameters makes the view request a new layout; changing
					// the returned object alone would not.
					main_feeditem_monthDate_linearlayout.LayoutParameters = layoutParams;
				}
			}
		}

		string _UI_date_In_Description_Template;
		public string _UI_Date_In_Description_Template
		{
			get { return _UI_date_In_Description_Template; }
			set
			{
				_UI_date_In_Description_Template = value;
				if (FeedItemDescription != null)
				{
					// Rebuilds the description from ItemDescription, so an already bound
					// description gets the new date format immediately.
					FeedItemDescription.Text = (_UI_date_In_Description && ItemDate != default(DateTime)) ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;
				}

			}
		}

		string _UI_date_Label_One_Template;
		public string _UI_Date_Label_One_Template
		{
			get { return _UI_date_Label_One_Template; }
			set
			{
				_UI_date_Label_One_Template = value;
				// Reformats only when a date is already set; otherwise ItemDate's setter applies
				// this template later.
				if (ItemDate != default(DateTime) && FeedItemDateLabel1 != null)
				{
					FeedItemDateLabel1.Text = GetDateTextFromStringTemplate(_UI_date_Label_One_Template, ItemDate);
				}
			}
		}

		string _UI_date_Label_Two_Template;
		public string _UI_Date_Label_Two_Template
		{
			get { return _UI_date_Label_Two_Template; }
			set
			{
				_UI_date_Label_Two_Template = value;
				if (ItemDate != default(DateTime) && FeedItemDateLabel2 != null)
				{
					FeedItemDateLabel2.Text = GetDateTextFromStringTemplate(_UI_date_Label_Two_Template, ItemDate);
				}
			}
		}

		double _UI_feed_Item_Height_Ratio;
		public double _UI_Feed_Item_Height_Ratio
		{
			get { return _UI_feed_Item_Height_Ratio; }
			set
			{
				// The field starts at 0, so setting 0 before any other value returns here and
				// leaves the layout unchanged.
				if (_UI_feed_Item_Height_Ratio.CompareTo(value) == 0)
				{
					return;
				}
				_UI_feed_Item_Height_Ratio = value;
				if (FeedItemWrapperView != null)
				{
					var layoutParams = FeedItemWrapperView.LayoutParameters;
					// MainItemHeight is computed once from CollectionItemHeight and cached;
					// ItemHeight is derived from it each time. For example, with MainItemHeight
					// 400 and ratio 0.5, ItemHeight becomes 200.
					if (MainItemHeight <= 0)
					{
						MainItemHeight = SizeUtils.ConvertDpToPixel((float)CollectionItemHeight);

					}
					// The image and text wrapper ratio setters read this ItemHeight, so setting
					// them after this property sizes them relative to the scaled item. Setting
					// them first sizes them relative to the full height, and a later change here
					// does not resize them.
					ItemHeight = (int)(MainItemHeight * _UI_feed_Item_Height_Ratio);
					layoutParams.Height = ItemHeight;
					FeedItemWrapperView.LayoutParameters = layoutParams;
				}
			}

		}

		double _UI_feed_Item_Width_Ratio;
		public double _UI_Feed_Item_Width_Ratio
		{
			get { return _UI_feed_Item_Width_Ratio; }
			set
			{
				if (_UI_feed_Item_Width_Ratio.CompareTo(value) == 0)
				{
					return;
				}
				_UI_feed_Item_Width_Ratio = value;
				if (FeedItemWrapperView != null)
				{
					var layoutParams = FeedItemWrapperView.LayoutParameters;
					if (ScreenWidth <= 0)
					{
						ScreenWidth = SizeUtils.GetScreenWidthInPixels();
					}
					// This equals ScreenWidth times the ratio: 1080 / (1 / 0.5) = 540. A ratio of
					// 0 gives 1 / 0 = infinity, and the width becomes 0.
					int itemWidth = (int)(ScreenWidth / (1 / _UI_feed_Item_Width_Ratio));
					layoutParams.Width = itemWidth;
					FeedItemWrapperView.LayoutParameters = layoutParams;
				}
			}
		}
		double _UI_feed_Item_Image_Height_Ratio;
		public double _UI_Feed_Item_Image_Height_Ratio
		{
			get { return _UI_feed_Item_Image_Height_Ratio; }
			set
			{
				_UI_feed_Item_Image_Height_Ratio = value;
				// The ratio applies only when the layout has no image container. Layouts that do
				// have the container use the fixed image height and width setters instead, so the
				// two sizing modes never both apply.
				if (FeedItemImage != null && FeedItemImageView == null)
				{
					var layoutParams = FeedItemImage.LayoutParameters;
					if (ItemHeight <= 0)
					{
                        ItemHeight = SizeUtils.ConvertDpToPixel((float)CollectionItemHeight);
					}
					// With ItemHeight 200 and ratio 0.5 the image is 200 / 2 = 100 px; the int
					// cast truncates any fraction.
					int itemHeight = (int)(ItemHeight / (1 / _UI_feed_Item_Image_Height_Ratio));
					layoutParams.Height = itemHeight;
					FeedItemImage.LayoutParameters = layoutParams;

				}
			}
		}

		double _UI_feed_Item_Text_Wrapper_Height_Ratio;
		public double _UI_Feed_Item_Text_Wrapper_Height_Ratio
		{
			get { return _UI_feed_Item_Text_Wrapper_Height_Ratio; }
			set
			{
				_UI_feed_Item_Text_Wrapper_Height_Ratio = value;
				if (FeedItemTextWrapperView != null)
				{
					var layoutParams = FeedItemTextWrapperView.LayoutParameters;
					// Falls back to the unscaled height and caches it in ItemHeight, which later
					// ratio setters then share.
					if (ItemHeight <= 0)
					{
                        ItemHeight = SizeUtils.ConvertDpToPixel((float)CollectionItemHeight);
					}
					int textHeight = (int)(ItemHeight / (1 / _UI_feed_Item_Text_Wrapper_Height_Ratio));
					layoutParams.Height = textHeight;
					FeedItemTextWrapperView.LayoutParameters = layoutParams;

				}
			}
		}
		long _UI_feed_Item_Image_Height;
		public long _UI_Feed_Item_Image_Height
		{
			get { return _UI_feed_Item_Image_Height; }
			set
			{
				_UI_feed_Item_Image_Height = value;
				// The check is on the container, but the size is written to the image view inside
				// it.
				if (FeedItemImageView != null)
				{
					var layoutParams = FeedItemImage.LayoutParameters;
					layoutParams.Height = SizeUtils.ConvertDpToPixel(_UI_feed_Item_Image_Height);
					FeedItemImage.LayoutParameters = layoutParams;

				}
			}
		}
		long _UI_feed_Item_Image_Width;
		public long _UI_Feed_Item_Image_Width
		{
			get { return _UI_feed_Item_Image_Width; }
			set
			{
				_UI_feed_Item_Image_Width = value;
				if (FeedItemImageView != null)
				{
					var layoutParams = FeedItemImage.LayoutParameters;
					layoutParams.Width = SizeUtils.ConvertDpToPixel(_UI_feed_Item_Image_Width);
					FeedItemImage.LayoutParameters = layoutParams;

				}
			}
		}

        long _UI_image_And_Text_Spacing;
        public long _UI_Image_And_Text_Spacing
        {
            get { return _UI_image_And_Text_Spacing; }
            set
            {
                _UI_image_And_Text_Spacing = value;
                if(ImageAndTextSpacing != null) {
                    var layoutParams = ImageAndTextSpacing.LayoutParameters;
                    // Width and height are set to the same value, so the spacer works whether the
                    // image and text sit side by side or stacked.
                    layoutParams.Width = SizeUtils.ConvertDpToPixel(_UI_image_And_Text_Spacing);
                    layoutParams.Height = SizeUtils.ConvertDpToPixel(_UI_image_And_Text_Spacing);
                    ImageAndTextSpacing.LayoutParameters = layoutParams;
                }
            }
        }

		bool _UI_date_In_Description;
		public bool _UI_Date_In_Description
		{
			get { return _UI_date_In_Description; }
			set
			{

				// Skips the rebuild when the flag doesn't change, since the description text would
				// come out the same.
				if (_UI_date_In_Description == value)
				{
					return;
				}
				_UI_date_In_Description = value;
				if (FeedItemDescription != null)
				{
					FeedItemDescription.Text = (_UI_date_In_Description && ItemDate != default(DateTime)) ? $"{GetDateTextFromStringTemplate(_UI_date_In_Description_Template, ItemDate)}, {ItemDescription}" : ItemDescription;
				}
			}
		}

		View BottomView;
		long _UI_bottomBorder_Width;
		public long _UI_BottomBorder_Width
		{
			get { return _UI_bottomBorder_Width; }
			set
			{
				// Zero or negative values are ignored and not stored.
				if (value > 0)
				{
					_UI_bottomBorder_Width = value;
					// Each positive value adds another full-width view pinned to the bottom of the
					// main layout; BottomView refers only to the most recent one.
					BottomView = new View(EventFeedItemMain.Context);
					var bottomViewLP = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, SizeUtils.ConvertDpToPixel(value));
					bottomViewLP.AddRule(LayoutRules.AlignParentBottom);
					BottomView.LayoutParameters = bottomViewLP;
					// Starts black; _UI_BottomBorder_Color recolors it afterwards.
					BottomView.SetBackgroundColor("#000000".ToColor());
					EventFeedItemMain.AddView(BottomView);
				}
			}
		}

		string _UI_bottomBorder_Color;
		public string _UI_BottomBorder_Color
		{
			get { return _UI_bottomBorder_Color; }
			set
			{
				_UI_bottomBorder_Color = value;

				// A color set before any positive width is stored but never applied, because the
				// width setter always starts the new view black.
				if (BottomView != null)
				{
					BottomView.SetBackgroundColor(_UI_bottomBorder_Color.ToColor());
				}
			}
		}
		/// <summary>
		/// Cached pixel sizes shared by the ratio setters; 0 means not computed yet, and a later
		/// setter reuses whatever an earlier one stored.
		/// </summary>
		int MainItemHeight, ItemHeight, ScreenWidth;





}
}
