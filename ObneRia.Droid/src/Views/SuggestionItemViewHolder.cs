/*
 * Binds one recycler-view row to a SuggestionItemViewModel. The constructor looks up the row's
 * child views, any of which may be missing, so every later use checks for null. It then defers
 * binding with DelayBind: name and description text are cleared, name, description, ImageUrl,
 * LinkId and the row click are bound, and the holder and its views are registered for UI
 * customization under keys built from ItemType. The _UI_ properties take sizes in dp and resize
 * views right away. LinkId depends on _UI_Image_Template already being set, because it builds
 * ImageUrl from that template.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using ObneRia.Core.ViewModels;
using ObneRia.Droid.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Android.Content;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using Android.Widget;
using static Android.Views.ViewGroup;
using ObneRia.Droid.HelperClasses;

namespace ObneRia.Droid.Views
{
    public class SuggestionItemViewHolder : MvxRecyclerViewHolderExtended
    {
        public double CollectionItemHeight { get; set; }
        private LinearLayout FeedItemNameView, FeedItemImageView;
        public UILinearLayoutCustomizable FeedItemWrapperView, FeedItemTextWrapperView;
        public LabelCustomizable FeedItemDateLabel1, FeedItemDateLabel2,
            FeedItemName, FeedItemDescription;
        public MvxImageViewCustomizable FeedItemImage;
        public LinearLayout main_feeditem_monthDate_linearlayout;
        private View ImageAndTextSpacing;

        public SuggestionItemViewHolder(View itemView, IMvxAndroidBindingContext context, double itemHeight) : base(itemView, context)
        {

            CollectionItemHeight = itemHeight;

            FeedItemWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.Id.main_feeditem_wrapper_linearlayout);
            FeedItemTextWrapperView = itemView.FindViewById<UILinearLayoutCustomizable>(Resource.Id.main_feeditem_text_linearlayout);
            FeedItemImageView = itemView.FindViewById<LinearLayout>(Resource.Id.main_feeditem_image);
            FeedItemImage = itemView.FindViewById<MvxImageViewCustomizable>(Resource.Id.feeditem_image);
            FeedItemNameView = itemView.FindViewById<LinearLayout>(Resource.Id.main_feeditem_name_container);
            FeedItemName = itemView.FindViewById<LabelCustomizable>(Resource.Id.main_feeditem_name);
            FeedItemDescription = itemView.FindViewById<LabelCustomizable>(Resource.Id.feeditem_description);
            main_feeditem_monthDate_linearlayout = itemView.FindViewById<LinearLayout>(Resource.Id.main_feeditem_monthDate_linearlayout);
            ImageAndTextSpacing = itemView.FindViewById<View>(Resource.Id.ImageAndTextSpacing);

            // The month/date container is collapsed to zero width so it takes no horizontal room
            // in this row; layouts without that view skip this.
            if (main_feeditem_monthDate_linearlayout != null)
            {
                LayoutParams imageParams = main_feeditem_monthDate_linearlayout.LayoutParameters;
                imageParams.Width = SizeUtils.ConvertDpToPixel(0);
                main_feeditem_monthDate_linearlayout.LayoutParameters = imageParams;
            }
            // The body runs only once a data context is available, so ItemType and the view-model
            // values are read at that point rather than at construction.
            this.DelayBind(() =>
            {
                // Any text the layout inflated with is blanked so nothing stale shows before the
                // bound values arrive.
                if (FeedItemDescription != null)
                {
                    FeedItemDescription.Text = "";
                }

                if (FeedItemName != null)
                {
                    FeedItemName.Text = "";
                }

                List<CustomizableUIObject> customizableUIObjects = new List<CustomizableUIObject>();
                // The holder's own key keeps ItemType's casing, while the child keys are
                // lowercased: an ItemType named X gives "X_SuggestionItem" here but "x_name" and
                // "x_image" below.
                customizableUIObjects.Add(new CustomizableUIObject(this, ItemType.ToString() + "_SuggestionItem"));

                var set = this.CreateBindingSet<SuggestionItemViewHolder, SuggestionItemViewModel>();

                if (FeedItemDescription != null)
                {
                    FeedItemDescription.Text = "";
                }
                if (FeedItemName != null)
                {
                    set.Bind(FeedItemName).To(vm => vm.Name).OneWay();
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemName, ItemType.ToString().ToLower() + "_name"));
                }
                if (FeedItemImage != null)
                {
                    // The image is bound through the holder's own properties rather than to the
                    // image view, so the ImageUrl setter can ignore empty URLs and the LinkId
                    // setter can build a URL from the template. If LinkId is nonzero and a
                    // template exists, the URL built from it replaces ImageUrl.
                    set.Bind(this).For(v => v.ImageUrl).To(vm => vm.ImageUrl);
                    set.Bind(this).For(v => v.LinkId).To(vm => vm.LinkId);
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemImage, ItemType.ToString().ToLower() + "_image"));
                }

                if (FeedItemDescription != null)
                {
                    set.Bind(FeedItemDescription).To(vm => vm.Description).OneWay();
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemDescription, ItemType.ToString().ToLower() + "_description"));
                }

                if (FeedItemWrapperView != null)
                {
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemWrapperView, ItemType.ToString().ToLower() + "_feed_item_wrapper_view"));
                }

                if (FeedItemTextWrapperView != null)
                {
                    customizableUIObjects.Add(new CustomizableUIObject(FeedItemTextWrapperView, ItemType.ToString().ToLower() + "_feed_item_text_wrapper_view"));
                }

                this.AddCustomizableUIObjects(customizableUIObjects);



                // A tap anywhere on the row view executes the view model's TouchCommand.
                set.Bind(itemView).For("Click").To(vm => vm.TouchCommand);
                // None of the bindings declared on the set take effect until Apply is called.
                set.Apply();


            });
        }


        /// <summary>
        /// Read inside the DelayBind callback to form the customization keys, so it must be
        /// assigned before that callback runs.
        /// </summary>
        public SuggestionViewModelType ItemType { get; set; }

        string imageUrl = "";
        /// <summary>
        /// Holds the last URL assigned, but only a non-empty value is pushed to the image view.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                return imageUrl;

            }
            set
            {
                imageUrl = value;


                // A null or empty URL is stored but leaves the image view as it was, so the
                // previously shown image stays.
                if (!string.IsNullOrEmpty(imageUrl))
                {
                    if (FeedItemImage != null)
                    {
                        FeedItemImage.ImageUrl = imageUrl;
                    }
                }
            }
        }

        int linkId = 0;
        public int LinkId
        {
            get
            {
                return linkId;
            }
            set
            {
                linkId = value;
                // With template "img/{{id}}.png" and LinkId 42, the setter assigns "img/42.png"
                // through ImageUrl, which forwards it to the image view. When LinkId is 0 or no
                // template is set, ImageUrl is left alone. Setting the template afterwards does
                // not rebuild the URL.
                if (linkId != 0 && !string.IsNullOrEmpty(_UI_image_Template))
                {
                    string originalString = _UI_image_Template;

                    originalString = originalString.Replace("{{id}}", linkId.ToString());

                    ImageUrl = originalString;
                }
            }
        }

        long _UI_feed_Item_Image_Height;
        /// <summary>
        /// The value is taken in dp and converted to pixels. Reassigning LayoutParameters is what
        /// makes Android lay the view out again with the new height.
        /// </summary>
        public long _UI_Feed_Item_Image_Height
        {
            get
            {
                return _UI_feed_Item_Image_Height;
            }
            set
            {
                _UI_feed_Item_Image_Height = value;
                if (FeedItemImage != null)
                {
                    LayoutParams imageParams = FeedItemImage.LayoutParameters;
                    imageParams.Height = SizeUtils.ConvertDpToPixel(_UI_feed_Item_Image_Height);
                    FeedItemImage.LayoutParameters = imageParams;
                }
            }

        }

        long _UI_feed_Item_Image_Width;
        /// <summary>
        /// This works the same way as the height property, but it sets the image's width.
        /// </summary>
        public long _UI_Feed_Item_Image_Width
        {
            get
            {
                return _UI_feed_Item_Image_Width;
            }
            set
            {
                _UI_feed_Item_Image_Width = value;
                if (FeedItemImage != null)
                {
                    LayoutParams imageParams = FeedItemImage.LayoutParameters;
                    imageParams.Width = SizeUtils.ConvertDpToPixel(_UI_feed_Item_Image_Width);
                    FeedItemImage.LayoutParameters = imageParams;
                }
            }

        }

        long _UI_image_And_Text_Spacing;
        /// <summary>
        /// The same dp value sets both width and height, so the spacer stays square. That makes it
        /// work as a gap whether the image and text sit side by side or stacked.
        /// </summary>
        public long _UI_Image_And_Text_Spacing
        {
            get
            {
                return _UI_image_And_Text_Spacing;
            }
            set
            {
                _UI_image_And_Text_Spacing = value;
                if (ImageAndTextSpacing != null)
                {
                    LayoutParams imageParams = ImageAndTextSpacing.LayoutParameters;
                    imageParams.Width = SizeUtils.ConvertDpToPixel(_UI_image_And_Text_Spacing);
                    imageParams.Height = SizeUtils.ConvertDpToPixel(_UI_image_And_Text_Spacing);
                    ImageAndTextSpacing.LayoutParameters = imageParams;
                }
            }

        }

        string _UI_image_Template;
        /// <summary>
        /// Setting this has no side effect; it is read only by the LinkId setter, where "{{id}}" is
        /// replaced with the link id.
        /// </summary>
        public string _UI_Image_Template
        {
            get
            {
                return _UI_image_Template;
            }
            set
            {
                _UI_image_Template = value;
            }
        }
    }
}
