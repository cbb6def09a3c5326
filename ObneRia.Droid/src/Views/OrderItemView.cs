/*
 * Builds the order-details screen as an Android activity whose widgets are bound to
 * OrderItemViewModel through MvvmCross. OnCreate inflates the layout, looks up each widget by id,
 * and registers the activity and six widgets for customizable styling under string keys. It then
 * builds one binding set that maps view model properties to widget text, and three widgets' clicks
 * to commands. Nothing is bound until Apply runs at the end.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using ObneRia.Core.ViewModels;

namespace ObneRia.Droid.Views
{
	/// <summary>
	/// Slides the screen in from the right and out to the right. The Activity attribute below locks
	/// it to portrait.
	/// </summary>
	[MvxActivityPresentationAttributeExtended(EnterAnimation = Resource.Animation.slide_in_right, ExitAnimation = Resource.Animation.slide_out_right)]
	[Activity(Label = "OrderItemView", ScreenOrientation = ScreenOrientation.Portrait)]
	public class OrderItemView : MvxAppCompatActivityExtended
	{
		protected override void OnCreate(Bundle bundle)
		{
			// The base call comes first, as Android requires for an activity's OnCreate.
			base.OnCreate(bundle);
			// The layout must be inflated before any FindViewById call. A lookup on an id that is
			// not in this layout returns null.
			SetContentView(Resource.Layout.OrderItemView);

			// The generic type in each lookup must match the widget class declared in the layout
			// for that id.
			var order_backbutton = FindViewById<ImageButtonCustomizable>(Resource.Id.order_backbutton);
            var order_details_title_Label = FindViewById<LabelCustomizable>(Resource.Id.order_details_title_Label);
			var event_title_label = FindViewById<LabelCustomizable>(Resource.Id.event_title_label);
			var month_label = FindViewById<LabelCustomizable>(Resource.Id.month_label);
			var eventtime_label = FindViewById<LabelCustomizable>(Resource.Id.eventtime_label);
			var day_of_the_week_label = FindViewById<LabelCustomizable>(Resource.Id.day_of_the_week_label);
			var location_button = FindViewById<SettingSelectorTabWithHeader>(Resource.Id.location_button);
			var number_of_tickets_button = FindViewById<SettingSelectorTabWithHeader>(Resource.Id.number_of_tickets_button);
			var tickettype_row = FindViewById<SettingSelectorTab>(Resource.Id.tickettype_row);
			var ticketquantity_row = FindViewById<SettingSelectorTab>(Resource.Id.ticketquantity_row);
			var important_notes_button = FindViewById<SettingSelectorTab>(Resource.Id.important_notes_button);
			var payment_button = FindViewById<SettingSelectorTabWithHeader>(Resource.Id.payment_button);
			var total_row = FindViewById<SettingSelectorTab>(Resource.Id.total_row);
			var order_row = FindViewById<SettingSelectorTab>(Resource.Id.order_row);
			var purchaseid_row = FindViewById<SettingSelectorTab>(Resource.Id.purchaseid_row);
			var deliverytype_button = FindViewById<SettingSelectorTabWithHeader>(Resource.Id.deliverytype_button);
			var deliveryemail_row = FindViewById<SettingSelectorTab>(Resource.Id.deliveryemail_row);
			var deliveryaddress_row = FindViewById<SettingSelectorTab>(Resource.Id.deliveryaddress_row);
			var card_button = FindViewById<SettingSelectorTabWithHeader>(Resource.Id.card_button);

			// Keys do not always mirror the variable names: event_title_label goes under
			// "eventname_label" and day_of_the_week_label under "dayofthemonth_label". Keep the
			// keys as written if the variables are renamed. None of the selector rows are in this
			// list.
			this.AddCustomizableUIObjects(new List<CustomizableUIObject> {
				new CustomizableUIObject(this, "general_setting"),
				new CustomizableUIObject(order_backbutton, "close_button"),
				new CustomizableUIObject(order_details_title_Label, "order_details_title_Label"),
				new CustomizableUIObject(month_label, "month_label"),
				new CustomizableUIObject(event_title_label, "eventname_label"),
				new CustomizableUIObject(eventtime_label, "eventtime_label"),
				new CustomizableUIObject(day_of_the_week_label, "dayofthemonth_label")
			});

			// The typed set lets the lambdas below be checked at compile time against both
			// classes.
			var set = this.CreateBindingSet<OrderItemView, OrderItemViewModel>();
			// "Click" is named as a string because it is an event rather than a property; a tap
			// runs BackCommand.
			set.Bind(order_backbutton).For("Click").To(ViewModel => ViewModel.BackCommand);
			set.Bind(event_title_label).For(t => t.Text).To(ViewModel => ViewModel.EventName);
			set.Bind(day_of_the_week_label).For(t => t.Text).To(ViewModel => ViewModel.DayOfTheMonth);
			set.Bind(month_label).For(t => t.Text).To(ViewModel => ViewModel.Month);
			set.Bind(eventtime_label).For(t => t.Text).To(ViewModel => ViewModel.EventTime);

			// location_button takes two bindings: its detail text shows the venue, and its click
			// runs ShowLocationCommand. important_notes_button is wired the same way below.
			set.Bind(location_button).For(t => t.TitleDetailText).To(ViewModel => ViewModel.EventVenue);
			set.Bind(location_button).For("Click").To(ViewModel => ViewModel.ShowLocationCommand);
			// The target property depends on the widget class. SettingSelectorTabWithHeader
			// widgets use RightText or TitleDetailText, while SettingSelectorTab rows use
			// SettingRightText or SettingTitleDetail.
			set.Bind(number_of_tickets_button).For(t => t.RightText).To(ViewModel => ViewModel.TicketSection);
			set.Bind(tickettype_row).For(t => t.SettingRightText).To(ViewModel => ViewModel.TicketRow);
			set.Bind(ticketquantity_row).For(t => t.SettingRightText).To(ViewModel => ViewModel.TicketQuantity);
			set.Bind(important_notes_button).For(t => t.SettingTitleDetail).To(ViewModel => ViewModel.TicketImportantNotes);
			set.Bind(important_notes_button).For("Click").To(ViewModel => ViewModel.ShowTicketNotesCommand);
			set.Bind(total_row).For(t => t.SettingRightText).To(ViewModel => ViewModel.TotalPrice);
			set.Bind(order_row).For(t => t.SettingRightText).To(ViewModel => ViewModel.PurchaseDate);
			set.Bind(purchaseid_row).For(t => t.SettingRightText).To(ViewModel => ViewModel.PurchaseId);
			set.Bind(payment_button).For(t => t.RightText).To(ViewModel => ViewModel.PurchaseStatus);
			set.Bind(deliverytype_button).For(t => t.TitleDetailText).To(ViewModel => ViewModel.DeliveryMethod);
			set.Bind(deliveryemail_row).For(t => t.SettingTitleDetail).To(ViewModel => ViewModel.DeliveryEmail);
			set.Bind(deliveryaddress_row).For(t => t.SettingTitleDetail).To(ViewModel => ViewModel.DeliveryAddress);
			set.Bind(card_button).For(t => t.TitleDetailText).To(ViewModel => ViewModel.PaymentMethod);
			// All bindings declared above take effect together here. A binding added to the set
			// after this call is not applied by it.
			set.Apply();
		}
	}
}
