/*
 * Shows an event's name, date, location and picture in a dialog fragment bound to a
 * PopupMapsInfoViewModel. OnCreateView inflates the layout, OnViewCreated looks up the widgets,
 * registers them for customization and wires the bindings, and OnStart sizes the window. The view
 * model controls the dialog through bound properties: IsDismiss closes it, and LinkId or ImageUrl
 * choose the picture. LinkId fills a URL template to build ImageUrl, which is then passed to the
 * image view.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platform.Core;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class PopupEventDetailInfo : MvxDialogFragmentExtended<PopupMapsInfoViewModel>
    {
        LabelCustomizable EventName;
        LabelCustomizable EventDate;
        LabelCustomizable EventLocation;
        UIButtonCustomizable DirectionButton;

        MvxImageViewCustomizable EventInfoImage;
        ImageViewCustomizable CloseButton;

        Android.Widget.RelativeLayout EventFeedItem;


        public PopupEventDetailInfo() { }

        protected PopupEventDetailInfo(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the view inflated through BindingInflate is what the
            // dialog shows.
            base.OnCreateView(inflater, container, savedInstanceState);

            View v = this.BindingInflate(Resource.Layout.popup_eventdetail, null);
            return v;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Lookups happen here rather than in OnCreateView because this.View is only available
            // once OnCreateView has returned.
            this.EventFeedItem = this.View.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.EventFeedItem);
            
            this.EventInfoImage = this.View.FindViewById<MvxImageViewCustomizable>(Resource.Id.EventInfoImage);
            this.EventName = view.FindViewById<LabelCustomizable>(Resource.Id.feedEiventTitle);
            this.EventDate = this.View.FindViewById<LabelCustomizable>(Resource.Id.EventDate);
            this.EventLocation = this.View.FindViewById<LabelCustomizable>(Resource.Id.EventLocation);
            this.DirectionButton = this.View.FindViewById<UIButtonCustomizable>(Resource.Id.btnDirection);
            this.CloseButton = view.FindViewById<ImageViewCustomizable>(Resource.Id.btnClose);

            // Each widget is paired with a key string, and the fragment itself is registered under
            // "general_setting".
            this.AddCustomizableUIObjects(new List<CustomizableUIObject>()
            {
                new CustomizableUIObject(this, "general_setting"),
                new CustomizableUIObject(this.CloseButton, "close_button"),
                new CustomizableUIObject( this.EventName,"event_name"),
                new CustomizableUIObject( this.EventDate,"event_date"),
                new CustomizableUIObject( this.EventLocation,"event_location"),
                new CustomizableUIObject( this.DirectionButton,"direction_button"),
                new CustomizableUIObject( this.EventInfoImage,"event_info_image"),
            });

            var set = this.CreateBindingSet<PopupEventDetailInfo, PopupMapsInfoViewModel>();
            set.Bind(this.EventName).For(t => t.Text).To(ViewModel => ViewModel.EventName);
            set.Bind(this.EventDate).For(t => t.Text).To(ViewModel => ViewModel.DateAndTime);
            set.Bind(this.EventLocation).For(t => t.Text).To(ViewModel => ViewModel.EventTimeAndLocation);

            // LinkId's setter writes ImageUrl, so whichever of these two bindings last delivers a
            // usable value decides the picture shown.
            set.Bind(this).For(v => v.LinkId).To(t => t.LinkId);

            set.Bind(this).For(v => v.ImageUrl).To(t => t.ImageUrl);


            set.Bind(DirectionButton).For("Click").To(vm => vm.ShowLocationActionCommand);
            set.Bind(this.CloseButton).For("Click").To(vm => vm.CustomCloseCommand);
            // Tapping the event item runs the same close command as the close button.
            set.Bind(this.EventFeedItem).For("Click").To(vm => vm.CustomCloseCommand);

            set.Bind(this).For(v => v.IsDismiss).To(t => t.IsDismiss);
            set.Apply();
        }

        bool isDismiss;
        public bool IsDismiss
        {
            get
            {
                return isDismiss;
            }
            set
            {
                isDismiss = value;
                // Only true has an effect; setting false just stores the value and leaves the
                // dialog open.
                if (isDismiss)
                {
                    this.Dismiss();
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
                // Zero counts as no link. For a link id of 42, every "{{id}}" in the template
                // becomes "42", so both placeholders in the path are filled.
                if (linkId != 0 && !string.IsNullOrEmpty(_UI_image_Template))
                {
                    var new_url = _UI_image_Template.Replace("{{id}}", linkId.ToString());
                    this.ImageUrl = new_url;
                }
            }
        }

        string imageUrl;
        public string ImageUrl
        {
            get
            {
                return imageUrl;
            }
            set
            {
                imageUrl = value;
                // A null or empty URL leaves the image view showing whatever it had before.
                if (!string.IsNullOrEmpty(imageUrl))
                {
                    EventInfoImage.ImageUrl = imageUrl;
                }
            }
        }


        string _UI_image_Template = "https://images.example/auto-resized/responsive-images/performer/{{id}}/{{id}}-285x215.jpg";
        /// <summary>
        /// Changing the template only stores it; the picture is rebuilt from it the next time
        /// LinkId is set to a nonzero value.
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


        public override void OnStart()
        {
            base.OnStart();
            // Done in OnStart, once the dialog window exists: full width, height sized to the
            // content.
            this.Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        }
    }
}
