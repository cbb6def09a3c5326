/*
 * Drives a native checkout screen for one ticket group. Prepare stores the input, and the Display
 * properties read from it. Initialize asks the checkout service to create an order, and the
 * CurrentCheckoutOrder setter copies its quantity, total, delivery and email into the bindable
 * text. When the user picks a quantity, SelectedQuantityIndex rebuilds the ticket text and starts
 * a quantity update. That update writes the returned order back through the same setter.
 * ShowPaymentCommand loads the user's cards and opens either the saved-cards list or a blank card
 * screen. IsBusy is raised around each service call.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Plugins.PhoneCall;
using ObneRia.Core.HelperClasses;
using Plugin.ExternalMaps;
using Plugin.ExternalMaps.Abstractions;
using System.Linq;
using System.Globalization;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace ObneRia.Core.ViewModels
{
    public class CheckoutViewModel : MvxViewModelExtended<CheckoutViewModelInput>
    {
        CheckoutViewModelInput checkoutViewModelInput;
        CheckoutOrder currentCheckoutOrder;

        private readonly ICheckoutService checkoutService;
        private readonly ICreditCardService creditCardService;

        //Bindable data
        private string ticketQuantityText;
        private string totalText;
        private string deliveryMethod;
        private string deliveryMethodInfo;
        private string emailAddress;
        private bool isBusy;

        public CheckoutOrder CurrentCheckoutOrder {
            get { return currentCheckoutOrder; }
            set {
                currentCheckoutOrder = value;
                // Only an order with a Guid updates the text; an order without one is stored, but
                // every bound text keeps its previous value or its placeholder.
                if (!string.IsNullOrEmpty(currentCheckoutOrder.Guid))
                {
                    // If the selected quantity is not found in AvailableQuantities, FindIndex
                    // gives -1. The index getter then shows 0, and the setter skips the text
                    // update and the order update.
                    SelectedQuantityIndex = 
                        AvailableQuantities.FindIndex(x => x == currentCheckoutOrder.Cart.LineItems[0].productChoices.quantity.selected.optionValue);
                    TotalText = string.Format("${0}", currentCheckoutOrder.Cart.TotalPrice.value);
                    // The ship date uses the invariant culture, so day and month names stay
                    // English whatever the device locale is.
                    DeliveryMethod = string.Format("{0} - Get it by {1}", 
                                                   currentCheckoutOrder.Cart.LineItems[0].productChoices.delivery.selected.optionText, 
                                                   currentCheckoutOrder.Cart.LineItems[0].productChoices.delivery.selected.expectedShipDate.ToString("ddd, dd MMM yyyy", CultureInfo.InvariantCulture));
                    // Only the first line item is read for quantity, delivery and unit price.
                    DeliveryMethodInfo = currentCheckoutOrder.Cart.LineItems[0].productChoices.delivery.selected.deliveryHelpText;
                    EmailAddress = currentCheckoutOrder.Customer.EmailAddress;
                }
            }
        }

        //Payment Methods
        public IMvxAsyncCommand ShowPaymentCommand { get; private set; }

        private int selectedQuantityIndex = -1;

        public string DayOfTheMonth
        {
            get { return checkoutViewModelInput.TicketEvent.DisplayDayOfTheMonth; }
        }

        public string Month
        {
            get { return checkoutViewModelInput.TicketEvent.DisplayMonth; }
        }

        public string EventName
        {
            get { return checkoutViewModelInput.TicketEvent.DisplayName; }
        }

        public string EventTimeAndLocation
        {
            get { return checkoutViewModelInput.TicketEvent.DisplayEventTimeAndLocation; }
        }

        public string TicketSection
        {
            get {
                // When the ticket has no Section object, the section text the user typed is shown
                // instead.
                if (checkoutViewModelInput.TicketData.Section == null) {
                    return checkoutViewModelInput.TicketData.UserSection;
                }
                return checkoutViewModelInput.TicketData.Section.Name;
            }
        }

        public string TicketRow
        {
            get { return checkoutViewModelInput.TicketData.UserRow; }
        }

        public string TicketQuantityText
        {
            // This getter and the other text getters below return a placeholder such as
            // "Loading..." while their field is null or empty, so the view never shows blank text.
            get { return string.IsNullOrEmpty(ticketQuantityText) ? "Loading..." : ticketQuantityText; }
            set { ticketQuantityText = value; RaisePropertyChanged(() => TicketQuantityText); }
        }
        public int SelectedQuantityIndex
        {
            // -1 means no match or nothing chosen yet; the getter reports 0 so a bound picker
            // always points at a real row.
            get { return selectedQuantityIndex == -1 ? 0 : selectedQuantityIndex; }
            set
            {
                // Without this early return, the refreshed order that an update writes back would
                // start the same update again.
                if (selectedQuantityIndex == value) {
                    return;
                }

                selectedQuantityIndex = value;
                RaisePropertyChanged(() => SelectedQuantityIndex);
                if (selectedQuantityIndex == -1) {
                    return;
                }
                // Example: AvailableQuantities "1","2","4", index 1 and unit price 50 give "2
                // Tickets ($50 each)"; index 0 gives "1 Ticket ($50 each)", because the plural "s"
                // is added only when the count is above 1.
                TicketQuantityText = string.Format("{0} Ticket{1} (${2} each)", 
                                                   AvailableQuantities[selectedQuantityIndex], 
                                                   Convert.ToInt32(AvailableQuantities[selectedQuantityIndex]) > 1 ? "s" : "", 
                                                   currentCheckoutOrder.Cart.LineItems[0].unitPrice.Value);
                // The task is not awaited, so the setter returns while the request runs. When the
                // returned order has the same selected quantity, FindIndex gives the same index
                // and the early return above ends the chain.
                UpdateCheckoutOrderQuantity().ConfigureAwait(true);
            }
        }

        public List<string> AvailableQuantities
        {
            get {
                // The list is rebuilt from Splits on every read; for example, splits 1, 2 and 4
                // become the strings "1", "2" and "4", which are matched against the order's
                // option value.
                return checkoutViewModelInput.TicketData.Splits.Select(x => x.ToString()).ToList();
            }
        }

        public string TotalText
        {
            get { return string.IsNullOrEmpty(totalText) ? "$" : totalText; }
            set { totalText = value; RaisePropertyChanged(() => TotalText); }
        }

        public string DeliveryMethod
        {
            get { return string.IsNullOrEmpty(deliveryMethod) ? "Loading..." : deliveryMethod; }
            set { deliveryMethod = value; RaisePropertyChanged(() => DeliveryMethod); }
        }

        public string DeliveryMethodInfo
        {
            get { return string.IsNullOrEmpty(deliveryMethodInfo) ? "Loading Method..." : deliveryMethodInfo; }
            set { deliveryMethodInfo = value; RaisePropertyChanged(() => DeliveryMethodInfo); }
        }

        public string EmailAddress
        {
            get { return string.IsNullOrEmpty(emailAddress) ? "Loading..." : emailAddress; }
            set { emailAddress = value; RaisePropertyChanged(() => EmailAddress); }
        }

        /// <summary>
        /// Unlike SetProperty, this raises a change notification on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public CheckoutViewModel(ICheckoutService checkoutService, ICreditCardService creditCardService)
        {
            this.checkoutService = checkoutService;
            this.creditCardService = creditCardService;
            // MvxAsyncCommand runs ShowPayment as an awaited task when the view executes the
            // command.
            ShowPaymentCommand = new MvxAsyncCommand(ShowPayment);
        }

        public override async Task Initialize()
        {
            // Creating the order also sets SelectedQuantityIndex from -1 to the matched index,
            // which starts one quantity update right after creation.
            IsBusy = true;

            await CreateCheckoutOrder();

            IsBusy = false;

        }

        public override void Prepare(CheckoutViewModelInput parameter)
        {
            // Prepare runs before Initialize, so every getter that reads checkoutViewModelInput
            // can rely on it from then on.
            checkoutViewModelInput = parameter;

        }

        private async Task ShowPayment()
        {
            IsBusy = true;
            var creditCards = await creditCardService.GetUserCreditCards(true);
            IsBusy = false;

            CreditCard creditCard = null;
            // The saved-cards list is shown when there is at least one card; otherwise a new
            // blank card is opened.
            if(creditCards.Count > 0) {
                bool forceAddNew = true;
                creditCard = await navigationService.Navigate<CreditCardsViewModel, bool, CreditCard>(forceAddNew);
            } else {
                var inputCard = new CreditCard();
                creditCard = await navigationService.Navigate<CreditCardViewModel, CreditCard, CreditCard>(inputCard);
            }

            if (creditCard == null)
            {
                // The chosen card is only written to the console here; nothing else in this class
                // uses it.
                Console.WriteLine("No credit card was selected");
            }
            else
            {
                Console.WriteLine(creditCard.MaskedCardNumber);
            }
        }

        private async Task CreateCheckoutOrder()
        {
            // The new order is built from the ticket group id alone; the quantity is sent later by
            // UpdateCheckoutOrderQuantity.
            var postRequest = new ProductLineItemPostRequest(checkoutViewModelInput.TicketData.Id);
            CurrentCheckoutOrder = await checkoutService.CreateCheckoutOrder(postRequest);
        }

        private async Task UpdateCheckoutOrderQuantity()
        {
            IsBusy = true;
            try
            {
                // The current order's Guid and the quantity string at the selected index are sent.
                // A failure is only logged and leaves CurrentCheckoutOrder as it was; finally
                // always clears IsBusy.
                CurrentCheckoutOrder = await checkoutService.UpdateCheckoutOrderQuantity(CurrentCheckoutOrder.Guid, AvailableQuantities[SelectedQuantityIndex]);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
