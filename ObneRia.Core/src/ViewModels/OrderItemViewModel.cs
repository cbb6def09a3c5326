/*
 * Shows one order in two stages. Summary getters read the Order passed to Prepare. Initialize
 * first loads the current user's email, then awaits the detail request, whose result goes through
 * the CurrentOrderDetailed setter into the delivery, payment and notes properties. Prepare has to
 * run before Initialize, because the detail request reads the summary order's id. The location and
 * notes commands may run while that request is pending, so they poll the shared
 * isFullOrderDetailRequestDone flag and the detailed order in 100 ms steps until data arrives or
 * the request ends.
 */
using System;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Core;
using ObneRia.Core.HelperClasses;
using Plugin.ExternalMaps.Abstractions;
using System.Globalization;

namespace ObneRia.Core.ViewModels
{
    /// <summary>
    /// Shows one order. Summary fields come from the passed Order at once; delivery, payment and
    /// notes fill in when the full detail request returns.
    /// </summary>
    public class OrderItemViewModel : MvxViewModelExtended<Order>
    {
        /// <summary>
        /// Set by Prepare. Every summary getter and the detail request read it, so none of them can
        /// be used before Prepare.
        /// </summary>
        Order currentOrder;
        /// <summary>
        /// Not null after the constructor. It is replaced only by a non-null detail response.
        /// </summary>
        Order currentOrderDetailed;
        /// <summary>
        /// Kept only to read the email address during Initialize.
        /// </summary>
        User currentUser;

        readonly IOrderService orderService;
        readonly IExternalMaps externalMaps;
        readonly IUserService userService;

        private string deliveryEmail;
        private string deliveryAddress;
        private string deliveryMethodInfo;
        private string ticketImportantNotes;
        private string paymentMethod;
        /// <summary>
        /// Set to true once GetFullOrderDetail returns, whether or not it got a response. This lets
        /// the polling loops stop instead of waiting forever.
        /// </summary>
        private bool isFullOrderDetailRequestDone;

        public Order CurrentOrderDetailed
        {
            get { return currentOrderDetailed; }
            // The field is stored even when the response has no Event, so later reads of
            // currentOrderDetailed see that response.
            set
            {
                currentOrderDetailed = value;
                // A response without an Event leaves the "Loading..." texts in place and raises no
                // change. ShowLocation waits on Event becoming non-null or the request ending.
                if (currentOrderDetailed.Event != null)
                {
                    this.RaisePropertyChanged(() => CurrentOrderDetailed);
                    // These assignments go through SetProperty setters, so bound views update one
                    // field at a time. Null or empty values still read as the placeholder through
                    // the getters.
                    PaymentMethod = currentOrderDetailed.payment.method;
                    TicketImportantNotes = currentOrderDetailed.tickets.notes;
                    DeliveryMethodInfo = currentOrderDetailed.delivery.disclaimer;
                    // A missing shipping address becomes "N/A" rather than empty, so the address
                    // no longer shows the loading text.
                    if (currentOrderDetailed.delivery.shippingAddress != null)
                    {
                        DeliveryAddress = currentOrderDetailed.delivery.shippingAddress.ToString();
                    } else {
                        DeliveryAddress = "N/A";
                    }

                }
            }
        }

        public IMvxAsyncCommand ViewCheckoutOrderDetailCommand { get; }
        public IMvxAsyncCommand ShowLocationCommand { get; }
        public IMvxAsyncCommand ShowTicketNotesCommand { get; }
        public IMvxAsyncCommand BackCommand { get; }

        /// <summary>
        /// Placeholder returned by the delivery and payment getters. ShowTicketNotes compares
        /// against it by value, so changing the text here changes both.
        /// </summary>
        string loadingString = "Loading...";

        /// <summary>
        /// Commands wrap the private handlers. Order-specific state stays empty until Prepare and
        /// Initialize run.
        /// </summary>
        public OrderItemViewModel(IOrderService orderService, IExternalMaps externalMaps, IUserService userService)
        {
            this.orderService = orderService;
            this.userService = userService;
            this.externalMaps = externalMaps;
            this.ViewCheckoutOrderDetailCommand = new MvxAsyncCommand(ViewCheckoutOrderDetail);
            this.ShowLocationCommand = new MvxAsyncCommand(ShowLocation);
            this.ShowTicketNotesCommand = new MvxAsyncCommand(ShowTicketNotes);
            this.BackCommand = new MvxAsyncCommand(Back);
            // A blank Order starts with a null Event, which ShowLocation treats as still loading.
            this.currentOrderDetailed = new Order();


        }

		public override async Task Initialize()
		{
            // The user's email is used as the delivery email; if it is empty the getter keeps
            // showing "Loading...".
            this.currentUser = await this.userService.GetCurrentUser(false);
            DeliveryEmail = currentUser.EmailAddress;
            // The flag is set only after this await completes.
            await GetFullOrderDetail();
            isFullOrderDetailRequestDone = true;
        }


        public override void Prepare(Order parameter)
        {
            // Stored before base.Prepare so the order is in place before the base class handles
            // the parameter.
            currentOrder = parameter;
            base.Prepare(parameter);
        }


        private async Task Back()
        {
            // navigationService comes from the base class. Closing this view model returns to the
            // previous screen.
            await navigationService.Close(this);
        }

        private async Task ShowLocation()
        {
            // The loading indicator stays up while the code polls and fetches the event, and is
            // hidden below on every path.
            await DialogsUtility.ShowLoadingAsync();

            if (currentOrderDetailed.Event == null)
            {
                // Polls every 100 ms until the detail request is done. If it failed or returned no
                // Event, the venue of the summary order is shown below.
                while (currentOrderDetailed.Event == null && !isFullOrderDetailRequestDone)
                {
                    await Task.Delay(100).ConfigureAwait(true);
                }

            }

            // response is null when the detailed order has no Event. Otherwise the event is
            // fetched by the eventId of the detailed order through ServiceUtility.ExecuteAsync.
            Event response = currentOrderDetailed.Event == null ? null : await ServiceUtility.ExecuteAsync<Event>(false, "", "", "", null, null, "", "", "", "", "", "", "","", "", "", null, null, "", "", "", "", "", "",null,
                                                                      () => { return orderService.GetEventById(currentOrderDetailed.Event.eventId); }
                                                                     );

            await DialogsUtility.HideLoadingAsync();
            // If the event cannot be fetched, the venue name and address from the summary order
            // are shown as plain text.
            if (response == null)
            {
                await DialogsUtility.AlertAsync(currentOrder.venueName, currentOrder.venueAddress, "", null);
                return;
            }

            // One option is offered. The result is matched by its exact text, and a null selection
            // does nothing.
            string[] options = new string[] { "Show On Map"};
            var selectedOption = await DialogsUtility.ShowActionSheetAsync(null, options);


            if (selectedOption != null)
            {
                switch (selectedOption)
                {
                    case "Show On Map":
                        // The map label is the venue name from the summary order, while the
                        // coordinates come from the fetched event's GeoLocation.
                        await externalMaps.NavigateTo(EventVenue, response.GeoLocation.Latitude, response.GeoLocation.Longitude, NavigationType.Default);
                        break;
                }
            }
        }

        private async Task ShowTicketNotes()
        {
            
            // Waiting happens only while the placeholder shows. Notes that are already loaded open
            // the alert at once.
            if (TicketImportantNotes == loadingString)
            {
                await DialogsUtility.ShowLoadingAsync();

                // Polls until the notes change from the placeholder or the detail request is done,
                // as empty notes from the server still read as "Loading...".
                while (TicketImportantNotes == loadingString && !isFullOrderDetailRequestDone)
                {
                    await Task.Delay(100).ConfigureAwait(true);
                }

                await DialogsUtility.HideLoadingAsync();
            }
            // If the request ended with empty notes, the alert body is the placeholder text.
            await DialogsUtility.AlertAsync("Important Notes", TicketImportantNotes, "", null);
            }
    

        #region Web Requests

        /// <summary>
        /// Called once from Initialize. Its result reaches the bound properties only through the
        /// CurrentOrderDetailed setter.
        /// </summary>
        async Task GetFullOrderDetail()
        {
            Order response = await ServiceUtility.ExecuteAsync<Order>(false, "", "", "", null, null, "", "", "", "", "", "", "","", "", "", null, null, "", "", "", "", "", "",null,
                                                                      () => { return orderService.GetFullOrderDetail(currentOrder.orderId); }
                                                                     );

            // On failure the detail fields keep their "Loading..." placeholders.
            if (response == null)
            {
                return;
            }


            // Assigned through the property, not the field, so the setter's Event check and
            // property updates run.
            CurrentOrderDetailed = response;
        }


        #endregion

        #region Properties

        public int Id
        {
            // Matches PurchaseId, which gives the same id as a string.
            get { return currentOrder.orderId; }
        }

        public string DayOfTheWeek
        {
            get
            {
                // Three-letter upper-case day name, e.g. Saturday gives "SAT". The name comes from
                // the DayOfWeek enum, so it does not depend on culture.
                return currentOrder.eventDate.Date.DayOfWeek.ToString().ToUpper().Substring(0, 3);
            }
        }
        public string DayOfTheMonth
        {
            get
            {
                // No leading zero, e.g. the 5th gives "5".
                return currentOrder.eventDate.Date.Day.ToString();
            }
        }
        public string Month
        {
            get
            {
                // Invariant culture keeps the English abbreviation, e.g. January gives "JAN".
                return currentOrder.eventDate.Date.ToString("MMM", CultureInfo.InvariantCulture).ToUpper();
            }
        }
        public string EventName
        {
            get
            {
                return currentOrder.eventName;
            }
        }


        public string EventTimeAndLocation
        {
            get
            {
                // Example: 19:30 at "Arena" gives "7:30 PM - Arena". The time format follows the
                // current culture, unlike Month.
                return string.Format("{0} - {1}", currentOrder.eventDate.ToString("h:mm tt"), currentOrder.venueName);
            }
        }

        public string EventTime
        {
            get
            {
                // Same time format as EventTimeAndLocation, without the venue.
                return currentOrder.eventDate.ToString("h:mm tt");
            }
        }

        public string EventVenue
        {
            get
            {
                // Also passed as the map label in ShowLocation.
                return currentOrder.venueName;
            }
        }

        public string EventLocation
        {
            get
            {
                return currentOrder.venueAddress;
            }
        }

        public string TicketSection
        {
            get
            {
                // Returned as stored on the summary order.
                return currentOrder.section;
            }
        }

        public string TicketRow
        {
            get
            {
                return currentOrder.row;
            }
        }

        public string TicketQuantity
        {
            get
            {
                // Example: 1 gives "1 Ticket", 3 gives "3 Tickets"; 0 gives "0 Ticket".
                return String.Format("{0} Ticket{1}",currentOrder.ticketQuantity, currentOrder.ticketQuantity > 1 ? "s": "");
            }
        }


        public string TotalPrice
        {
            get
            {
                // The dollar sign is fixed; the number uses the current culture's default format.
                return String.Format("${0}", currentOrder.orderTotal);
            }
        }

        public string PurchaseId
        {
            get
            {
                // Same value as Id, formatted with the current culture.
                return currentOrder.orderId.ToString();
            }
        }

        public string PurchaseStatus
        {
            get
            {
                return currentOrder.orderStatus;
            }
        }

        public string PurchaseDate
        {
            get
            {
                // Uses the default string form of orderDate in the current culture.
                return currentOrder.orderDate.ToString();
            }
        }

        public string DeliveryMethod
        {
            get
            {
                // Comes from the summary order, unlike DeliveryMethodInfo, which waits for the
                // detail request.
                return currentOrder.deliveryMethod;
            }
        }

        public string DeliveryEmail
        {
            get {
                // The delivery and payment getters below share this rule: null or empty shows the
                // loading placeholder, which ShowTicketNotes compares against.
                if(String.IsNullOrEmpty(deliveryEmail)) {
                    return loadingString;
                }
                return deliveryEmail;
            }
            set {
                // SetProperty raises a change notification only when the value differs from the
                // stored one.
                SetProperty(ref deliveryEmail, value);
            }
        }

        public string DeliveryAddress
        {
            get
            {
                if (String.IsNullOrEmpty(deliveryAddress))
                {
                    return loadingString;
                }
                return deliveryAddress;
            }
            set
            {
                // Set from CurrentOrderDetailed, either to the shipping address text or to "N/A".
                SetProperty(ref deliveryAddress, value);
            }
        }

        public string DeliveryMethodInfo
        {
            get
            {
                if (String.IsNullOrEmpty(deliveryMethodInfo))
                {
                    return loadingString;
                }
                return deliveryMethodInfo;
            }
            set
            {
                // Set from the delivery disclaimer in the detail response.
                SetProperty(ref deliveryMethodInfo, value);
            }
        }

        public string TicketImportantNotes
        {
            get
            {
                if (String.IsNullOrEmpty(ticketImportantNotes))
                {
                    return loadingString;
                }
                return ticketImportantNotes;
            }
            set
            {
                // ShowTicketNotes polls this property's getter, so setting it ends that wait
                // unless the value is empty.
                SetProperty(ref ticketImportantNotes, value);
            }
        }

        public string PaymentMethod
        {
            get
            {
                if (String.IsNullOrEmpty(paymentMethod))
                {
                    return loadingString;
                }
                return paymentMethod;
            }
            set
            {
                // Set from the detail response's payment method.
                SetProperty(ref paymentMethod, value);
            }
        }
        #endregion


        #region
        public async Task ViewCheckoutOrderDetail()
        {
            // Passes this same view model instance to navigationService.Navigate.
            // ViewCheckoutOrderDetailCommand calls this method.
            await this.navigationService.Navigate(this);

        }
  

        #endregion
    }
}
