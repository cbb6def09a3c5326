/*
 * Drives the membership prompt shown before ticket checkout, where the user can buy a membership
 * or decline and go on. Prepare copies the ticket, event and membership offer from the input, then
 * picks the service-fee tier, which fills the price and savings text. Initialize fetches a payment
 * client token and enables the join button. CheckoutMembership charges the membership with the
 * Nonce, refreshes the current user and closes with Accept. CloseCommand closes with Decline, so
 * the caller receives one of the two MembershipReturnType results.
 */
using System;using System.Collections.Generic;using MvvmCross.Core.ViewModels;using ObneRia.Core.HelperClasses;using ObneRia.Core.Models;using ObneRia.Core.Services;using System.Threading.Tasks;

namespace ObneRia.Core.ViewModels
{
    public class EventDetailMembershipViewModel : MvxViewModelExtended<PreCheckoutMembershipPromptInput, MembershipReturnType>
    {
        private readonly IUserService userService;
        private readonly IMembershipService membershipService;

        /// <summary>
        /// Ticket being bought. Its Price and QuantitySelected feed every derived price string.
        /// </summary>
        private TicketData ticketData;
        private Event currentEvent;
        private string joinButtonTitle; 
        private string applepayMerchantIdentifier;
        private string purchaseClientToken;
        private string nonce;
        private bool joinButtonEnabled;
        private bool isBusy; 
        /// <summary>
        /// Quantity used for the price totals. Prepare sets it before the fee tier is chosen.
        /// </summary>
        private int quantitySelected;
        /// <summary>
        /// Percentage added to the ticket price, taken from the first tier whose range holds the
        /// ticket price. It stays 0 when no tier matches.
        /// </summary>
        private double serviceFeePercentage;
        /// <summary>
        /// Display strings start empty and stay empty unless a non-zero service fee is applied.
        /// </summary>
        private string noServiceFeePrice = "";
        private string price = "";
        private string priceSavingText = "";
        private string quantityText = "";
        private string membershipMessageTemplate;
        private string declineButtonTitle;

        public IMvxAsyncCommand CloseCommand { get; }
        /// <summary>
        /// Holds -1 until Prepare copies the offer price. JoinButtonTitle shows "Loading..." while
        /// it is -1.
        /// </summary>
        public double membershipPrice = -1;

        public EventDetailMembershipViewModel(IUserService userService, IMembershipService membershipService) {
            this.userService = userService;
            this.membershipService = membershipService;

            CloseCommand = new MvxAsyncCommand(Close);
        }

        /// <summary>
        /// Order matters here. QuantitySelected, membershipPrice and MembershipMessageTemplate must
        /// be set before ServiceFeePercentage, because its setter reads all three to build the
        /// price and savings text.
        /// </summary>
        public override void Prepare(PreCheckoutMembershipPromptInput parameter)
        {
            base.Prepare(parameter);

            ticketData = parameter.checkoutViewModelInput.TicketData;
            currentEvent = parameter.checkoutViewModelInput.TicketEvent;
         
            // A stored quantity of -1 means none was chosen, so the first allowed split is used
            // instead.
            QuantitySelected = ticketData.QuantitySelected != -1 ? ticketData.QuantitySelected : ticketData.Splits[0];
            membershipPrice = parameter.membershipInfo.MembershipPrice;
            JoinButtonTitle = parameter.membershipInfo.MembershipPurchaseButtonTemplate;
            DeclineButtonTitle = parameter.membershipInfo.MembershipDeclineButtonTemplate;
            MembershipMessageTemplate = parameter.membershipInfo.MembershipMessageTemplate;

            // Both tier bounds are inclusive and the loop stops at the first match. For example, a
            // price of 80 picks a 50–100 tier over a later 80–200 tier.
            foreach (var entry in parameter.membershipInfo.TierPrices)
            {
                if (ticketData.Price >= entry.StartPrice && ticketData.Price <= entry.EndPrice)
                {
                    ServiceFeePercentage = entry.ServiceFee;
                    break;
                }
            }
        }

        /// <summary>
        /// The join button is enabled after the token request finishes, even when that request
        /// returns nothing.
        /// </summary>
        public override async Task Initialize()
        {
            await LoadClientPurchaseToken();
            JoinButtonEnabled = true;

            TrackEvent("Initialized", new Dictionary<string, string>()
            {
                {"MembershipPrice", membershipPrice.ToString()}, 
                {"ServiceFeePercentage", ServiceFeePercentage.ToString()}, 
                {"Price", Price}, 
                {"NoServiceFeePrice", NoServiceFeePrice},
                {"MembershipMessage", MembershipMessageTemplate},
                {"JoinButtonTitle", JoinButtonTitle},
                {"DeclineButtonTitle", DeclineButtonTitle}
            });
        }

        /// <summary>
        /// Reports "Loading..." until a real membership price arrives. After that it returns the
        /// stored template.
        /// </summary>
        public string JoinButtonTitle { get { if (membershipPrice.CompareTo(-1) == 0) { return "Loading..."; } return joinButtonTitle; } set { SetProperty(ref joinButtonTitle, value); } }
        public string ApplepayMerchantIdentifier { get { return applepayMerchantIdentifier;} set { SetProperty(ref applepayMerchantIdentifier, value); } }
        public string PurchaseClientToken { get { return purchaseClientToken; } set { SetProperty(ref purchaseClientToken, value); } }
        public string Nonce { get { return nonce; } set { SetProperty(ref nonce, value); } }

        public bool JoinButtonEnabled { get { return joinButtonEnabled; } set { SetProperty(ref joinButtonEnabled, value); } }

        /// <summary>
        /// Not built on SetProperty, so every assignment shows or hides the loading dialog and
        /// raises a change, even when the value is unchanged.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                isBusy = value;

                if (isBusy)
                {
                    DialogsUtility.ShowLoading();
                }
                else
                {
                    DialogsUtility.HideLoading();
                }

                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Does nothing until Nonce has been assigned through its public setter.
        /// </summary>
        public async Task CheckoutMembership() 
        {
            if(string.IsNullOrEmpty(Nonce)) { return; }

            // Under the "MembershipMessage" key, this event logs the filled-in PriceSavingText,
            // while Initialized logs the raw template.
            TrackEvent("CheckoutMembership", new Dictionary<string, string>()
            {
                {"MembershipPrice", membershipPrice.ToString()}, 
                {"ServiceFeePercentage", ServiceFeePercentage.ToString()}, 
                {"Price", Price}, 
                {"NoServiceFeePrice", NoServiceFeePrice},
                {"MembershipMessage", PriceSavingText},
                {"JoinButtonTitle", JoinButtonTitle},
                {"DeclineButtonTitle", DeclineButtonTitle}
            });

            // The final delegate makes the charge. The success callback starts
            // SuccessfullyPurchasedMembership without awaiting it, so this method can return
            // before the screen closes.
            await ServiceUtility.ExecuteAsync(true, "Success!", "You are now a Permanent Premier Member of Brilatec", "Ok",
                () => { SuccessfullyPurchasedMembership().ConfigureAwait(true); }, (Func<Task>)null, "You already have an account created or pending creations", "You were not charged again",
                "", "", "", "", "Something went wrong", "Please make sure that your payment info was correct",
                "", "", (Action)null, (Func<Task>)null, "", "", "", "", "", "", (Func<Task>)null, new Func<Task>(() => { return membershipService.CheckoutMembership(Nonce); }));            
        }

        /// <summary>
        /// Refreshes the current user with GetCurrentUser(true) and only then closes with Accept.
        /// </summary>
        private async Task SuccessfullyPurchasedMembership()
        {
            TrackEvent("SuccessfullyPurchasedMembership", new Dictionary<string, string>()
            {
                {"MembershipPrice", membershipPrice.ToString()}, 
                {"ServiceFeePercentage", ServiceFeePercentage.ToString()}, 
                {"Price", Price}, 
                {"NoServiceFeePrice", NoServiceFeePrice},
                {"MembershipMessage", PriceSavingText},
                {"JoinButtonTitle", JoinButtonTitle},
                {"DeclineButtonTitle", DeclineButtonTitle}
            });

            await ServiceUtility.ExecuteAsync<User>(true, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "",
                null, null, "", "", "", "", "", "", null, () => { return userService.GetCurrentUser(true); });

            await navigationService.Close(this, MembershipReturnType.Accept);
        }

        /// <summary>
        /// When the call yields null, both token properties keep their previous values.
        /// </summary>
        private async Task LoadClientPurchaseToken()
        {
            var response = await ServiceUtility.ExecuteAsync<PurchaseTokenResponse>(false, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null, () => { return membershipService.GetPaymentClientToken(); });
            if (response == null) { return; }
            PurchaseClientToken = response.ClientToken;
            ApplepayMerchantIdentifier = response.ApplepayMerchantIdentifier;
        }

        /// <summary>
        /// Backs CloseCommand and reports Decline to the caller.
        /// </summary>
        private async Task Close()
        {
            TrackEvent("MembershipDeclined", new Dictionary<string, string>()
            {
                {"MembershipPrice", membershipPrice.ToString()}, 
                {"ServiceFeePercentage", ServiceFeePercentage.ToString()}, 
                {"Price", Price}, 
                {"NoServiceFeePrice", NoServiceFeePrice},
                {"MembershipMessage", PriceSavingText},
                {"JoinButtonTitle", JoinButtonTitle},
                {"DeclineButtonTitle", DeclineButtonTitle}
            });

            await navigationService.Close(this, MembershipReturnType.Decline);
        }

        public int QuantitySelected { get { return quantitySelected; } set { SetProperty(ref quantitySelected, value); } }
        /// <summary>
        /// The setter derives all display prices. For example, a price of 100, quantity 2, a 25%
        /// fee and a membership of 30 give NoServiceFeePrice "$200.00", a per-ticket price of 125,
        /// Price "$250.00", savings of 250 − (200 + 30) = 20 shown as "$20", and QuantityText "2
        /// Tickets ($125.00 each)".
        /// </summary>
        public double ServiceFeePercentage { 
            get { 
                return serviceFeePercentage;  
            } 
            set {
                serviceFeePercentage = value; 

                // A zero fee leaves every derived string at its previous value.
                if(!serviceFeePercentage.Equals(0))
                {
                    var totalPriceNoServiceFee = ticketData.Price * QuantitySelected;
                    var pricePlusServiceFee = ticketData.Price * (1 + serviceFeePercentage / 100);
                    var totalPrice = pricePlusServiceFee * QuantitySelected;
                    var moneySaved = totalPrice - (totalPriceNoServiceFee + membershipPrice);

                    NoServiceFeePrice = string.Format("${0:0.00}", ticketData.Price * QuantitySelected);
                    Price = string.Format("${0:0.00}", totalPrice);
                    // Savings are floored to whole dollars before being put in place of
                    // "{MoneySaved}" in the template.
                    PriceSavingText = MembershipMessageTemplate.Replace("{MoneySaved}", "$" + Convert.ToInt32(Math.Floor(moneySaved)).ToString());
                    QuantityText = QuantitySelected > 1 ? string.Format("{0} Tickets (${1:0.00} each)", QuantitySelected, pricePlusServiceFee) : string.Format("{0} Ticket", QuantitySelected);
                }
            }
        }

        public string MembershipMessageTemplate { get { return membershipMessageTemplate; } set { SetProperty(ref membershipMessageTemplate, value); } }

        /// <summary>
        /// Reads straight from the event, so it is only valid after Prepare has stored it.
        /// </summary>
        public string EventName 
        {
            get 
            {
                return currentEvent.DisplayName;
            }
        }

        public string EventTimeAndLocation 
        {
            get 
            {
                return currentEvent.DisplayEventTimeAndLocation;
            }
        }

        public string NoServiceFeePrice { get { return noServiceFeePrice; } set { SetProperty(ref noServiceFeePrice, value); } }
        public string DeclineButtonTitle { get { return declineButtonTitle; } set { SetProperty(ref declineButtonTitle, value); } }
        public string Price { get { return price; } set { SetProperty(ref price, value); } }
        public string PriceSavingText { get { return priceSavingText; } set { SetProperty(ref priceSavingText, value); } }
        public string QuantityText { get { return quantityText; } set { SetProperty(ref quantityText, value); } }

    }

    /// <summary>
    /// Carries the checkout input and the membership offer into Prepare.
    /// </summary>
    public class PreCheckoutMembershipPromptInput
    {
        public CheckoutViewModelInput checkoutViewModelInput { get; set; }
        public MembershipInfoResponse membershipInfo { get; set; }
    }
}
