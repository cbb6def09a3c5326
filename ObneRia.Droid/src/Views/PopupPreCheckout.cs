/*
 * Shows a pre-checkout summary from PopupPreCheckoutViewModel in a dialog window that spans the
 * screen width and sits at the bottom of the screen. OnCreate picks the dialog style, and
 * OnCreateView inflates the layout through MvvmCross so it gets this fragment's binding context.
 * OnViewCreated finds the child views, registers them for customization under string keys, then
 * binds their text and commands to the view model. The IsDismiss property carries control back
 * from the view model: a bound value of true closes the fragment. OnStart sizes and places the
 * dialog window once it exists.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
    public class PopupPreCheckout : MvxDialogFragmentExtended<PopupPreCheckoutViewModel>
    {
        public PopupPreCheckout() : base()
        {
        }

        /// <summary>
        /// The Xamarin runtime calls this constructor when it wraps an existing Java instance, so
        /// it has to stay even though no code here calls it.
        /// </summary>
        protected PopupPreCheckout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // DialogFragment only honours SetStyle before its dialog is built, which is why the
            // style is set here in OnCreate and not later.
            SetStyle(Android.App.DialogFragmentStyle.Normal, Resource.Style.FullScreenDialogStyle);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The base result is discarded and this inflation is returned instead. With a null
            // parent, the root's layout parameters are not resolved against a container, and
            // OnStart sizes the window instead.
            var view = this.BindingInflate(Resource.Layout.PopupPreCheckout, null);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) 
        {
            base.OnViewCreated(view, savedInstanceState);

            // FindViewById returns null when an id is missing from the layout, and the wrapper is
            // dereferenced two statements later without a check.
            var wrapperView = view.FindViewById<UIRelativeLayoutCustomizable>(Resource.Id.popupWrapperViewPreCheckout);

            // event name
            var lblEventName = view.FindViewById<LabelCustomizable>(Resource.Id.eventName);

            // event date
            var lblEventDate = view.FindViewById<LabelCustomizable>(Resource.Id.eventDate);

            // event description
            var lblEventDescription = view.FindViewById<LabelCustomizable>(Resource.Id.eventDescription);

            // ticket quantity
            var lblTicketQuantity = view.FindViewById<LabelCustomizable>(Resource.Id.ticketQuantity);

            // ticket quantity title
            var lblTicketQuantityTitle = view.FindViewById<LabelTextCustomizable>(Resource.Id.ticketQuantityTitle);

            // ticket section
            var lblTicketSection = view.FindViewById<LabelCustomizable>(Resource.Id.ticketSection);

            // ticket section title
            var lblTicketSectionTitle = view.FindViewById<LabelTextCustomizable>(Resource.Id.ticketSectionTitle);

            // ticket seat row
            var lblTicketSeatRow = view.FindViewById<LabelCustomizable>(Resource.Id.ticketSeatRow);

            // ticket delivery title
            var lblTicketDeliveryTitle = view.FindViewById<LabelTextCustomizable>(Resource.Id.ticketDeliveryTitle);

            // ticket delivery
            var lblTicketDelivery = view.FindViewById<LabelCustomizable>(Resource.Id.ticketDelivery);

            // ticket price title
            var lblTicketPriceTitle = view.FindViewById<LabelTextCustomizable>(Resource.Id.ticketPriceTitle);

            // ticket price sub title
            var lblTicketPriceSubTitle = view.FindViewById<LabelTextCustomizable>(Resource.Id.ticketPriceSubTitle);

            // ticket price
            var lblTicketPrice = view.FindViewById<LabelCustomizable>(Resource.Id.ticketPrice);

            // continue button
            var btnContinue = view.FindViewById<UIButtonCustomizable>(Resource.Id.btnContinue);

            var closeButton = view.FindViewById<ImageViewCustomizable>(Resource.Id.close_button);

            // The wrapper gets white, written as a hex string, before it is passed to the
            // customization list below.
            wrapperView._UI_Background_Color = Android.Graphics.Color.White.ToHexString();

            // Each key names the customization entry for its view. The fragment itself is
            // registered under "general_setting", alongside its child views.
            this.AddCustomizableUIObjects(new List<CustomizableUIObject>
            {
                new CustomizableUIObject(this, "general_setting"),
                new CustomizableUIObject(wrapperView, "popup_wrapper_view"),
                new CustomizableUIObject(closeButton, "close_button"),
                new CustomizableUIObject(lblEventName, "event_name"),
                new CustomizableUIObject(lblEventDescription, "event_description"),
                new CustomizableUIObject(lblTicketQuantity, "ticket_quantity"),
                new CustomizableUIObject(lblTicketQuantityTitle, "ticket_quantity_title"),
                new CustomizableUIObject(lblTicketSection, "ticket_section"),
                new CustomizableUIObject(lblTicketSectionTitle, "ticket_section_title"),
                new CustomizableUIObject(lblTicketSeatRow, "ticket_row"),
                new CustomizableUIObject(lblTicketDeliveryTitle, "ticket_delivery_title"),
                new CustomizableUIObject(lblTicketDelivery, "ticket_delivery"),
                new CustomizableUIObject(lblTicketPriceTitle, "ticket_price_title"),
                new CustomizableUIObject(lblTicketPriceSubTitle, "ticket_price_sub_title"),
                new CustomizableUIObject(lblTicketPrice, "ticket_price"),
                new CustomizableUIObject(btnContinue, "continue_button")
            });

            // The set collects every binding below, and none of them take effect until Apply runs
            // at the end.
            var set = this.CreateBindingSet<PopupPreCheckout, PopupPreCheckoutViewModel>();
            set.Bind(lblEventName).For(t=>t.Text).To(vm => vm.EventName);
            set.Bind(lblEventDate).For(t=>t.Text).To(vm => vm.DateAndTime);
            set.Bind(lblEventDescription).For(t=>t.Text).To(vm => vm.EventTimeAndLocation);
            set.Bind(lblTicketQuantity).For(t=>t.Text).To(vm => vm.SelectedQuantity);

            set.Bind(lblTicketSection).For(t=>t.Text).To(vm => vm.RowText);
            set.Bind(lblTicketSeatRow).For(t=>t.Text).To(vm => vm.RowDescriptionText);
            set.Bind(lblTicketDelivery).For(t=>t.Text).To(vm => vm.DeliveryOptions);
            set.Bind(lblTicketPrice).For(t=>t.Text).To(vm => vm.EstimatedSubTotal);

            // An ImageView is bound through its "Click" event by name, while the continue button
            // uses the default binding target for its type.
            set.Bind(closeButton).For("Click").To(vm => vm.CustomCloseCommand);
            set.Bind(btnContinue).To(vm => vm.ContinueCommand);
            // Binding the view model's IsDismiss to this fragment lets the view model close the
            // popup without holding a reference to the view.
            set.Bind(this).For(v => v.IsDismiss).To(vm => vm.IsDismiss);
            set.Apply();
        }

        /// <summary>
        /// Backing field for IsDismiss. It starts false, so the fragment stays open until the view
        /// model sets true.
        /// </summary>
        private bool isDismiss = false;
        public bool IsDismiss 
        {
            get 
            { 
                return isDismiss; 
            }
            set 
            { 
                isDismiss = value;
                // Assigning false only stores the value. Every assignment of true calls Dismiss,
                // including a repeated true.
                if (isDismiss) 
                {   
                    Dismiss();
                }
            }
        }


        public override void OnStart()
        {
            base.OnStart();

            // The dialog window exists by OnStart, so it can be resized here. It takes the full
            // screen width and only the height its content needs.
            Dialog.Window.SetLayout(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.WrapContent
            );

            // With the height set to wrap content, bottom gravity anchors the popup to the lower
            // edge of the screen.
            Dialog.Window.SetGravity(GravityFlags.Bottom);
        }
    }
}
