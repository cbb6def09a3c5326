/*
 * Presents one TicketData as a row in the event detail list, formatting its section, color, row,
 * quantity, delivery option and price for binding. Selecting a row stores this view model as the
 * owning EventDetailViewModel's SelectedTicket. CheckoutSelectedTicket then chooses between a
 * pre-checkout popup and the checkout web view. If login is required, it first runs the login,
 * register and forgot-password screens until the user logs in or gives up.
 */
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;
using ObneRia.Core.HelperClasses;
using System;
using System.Collections.Generic;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class TicketDataViewModel : MvxViewModelExtended<TicketData>
    {
        EventDetailViewModel eventDetailViewModel;
        IUserService userService;
        public TicketData ticketData;

        public TicketDataViewModel(EventDetailViewModel eventDetailViewModel, IUserService userService)
        {
            this.eventDetailViewModel = eventDetailViewModel;
            this.userService = userService;
            SelectTicketCommand = new MvxCommand(SelectTicket);
        }

        public override void Prepare(TicketData parameter)
        {
            this.ticketData = parameter;
            base.Prepare(parameter);
        }

        public IMvxCommand SelectTicketCommand
        {
            get;
            private set;
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        public int Id
        {
            get { return ticketData.Id; }
        }

        public string RowText
        {
            get
            {
                // A ticket without a Section falls back to the free-text UserSection.
                if (ticketData.Section == null)
                {
                    return ticketData.UserSection;
                }
                else
                {
                    return ticketData.Section.Name;
                }
            }
        }

        public string RowColorIndicator
        {
			get
			{
                // A null or empty Color falls back to a fixed default.
                if (string.IsNullOrEmpty(ticketData.Color))
                {
                    return "#32a4a4";
                }
                else
                {
                    return ticketData.Color;
                }
            }
        }

        public string RowDescriptionText
        {
            get
            {
                // With a delivery option the text spans two lines. For example, UserRow 12,
                // QuantityText Q and option O give "Row 12", a line break, then "Q | O". Without
                // an option it is the single line "Row 12 | Q".
                if (!string.IsNullOrEmpty(ticketData.DeliveryOptions.GetOption()))
                {
                    return $"Row {ticketData.UserRow}\n{ticketData.QuantityText} | {ticketData.DeliveryOptions.GetOption()}";
                }
                else
                {
                    return $"Row {ticketData.UserRow} | {ticketData.QuantityText}";
                }
            }
        }

        public string PriceText
        {
            get
            {
                // Padded with two spaces on each side, so a Price of 45 renders as "  $45  ".
                return $"  ${ticketData.Price}  ";
            }
        }

        #region methods
        private void SelectTicket()
        {
            eventDetailViewModel.SelectedTicket = this;
        }

        public async Task CheckoutSelectedTicket()
        {
            // The tracked properties reuse the display getters, so they log exactly what the row
            // shows.
            TrackEvent("CheckoutSelectedTicket", new Dictionary<string, string>{
                {"Id", Id.ToString() },
                {"RowText", RowText },
                {"RowDescriptionText", RowDescriptionText },
                {"Price", ticketData.Price.ToString() },
            });

            // The popup path is checked before the login requirement. It receives the event detail
            // view model, the current event and the ticket.
            if (eventDetailViewModel.ShouldShowPreCheckoutPopup)
            {
                PopupPreCheckoutViewModelInput p = new PopupPreCheckoutViewModelInput(eventDetailViewModel, eventDetailViewModel.CurrentEvent, this.ticketData);
                await navigationService.Navigate<PopupPreCheckoutViewModelInput>(typeof(PopupPreCheckoutViewModel), p);
            }
            else
            {
                CheckoutViewModelInput checkoutViewModelInput = new CheckoutViewModelInput(this.ticketData, eventDetailViewModel.CurrentEvent, eventDetailViewModel.RequireLogin);
                if (!eventDetailViewModel.RequireLogin)
                {
                    await navigationService.Navigate<CheckoutViewModelInput>(typeof(CheckoutWebViewModel), checkoutViewModelInput);
                }
                else
                {
                    if (UserUtility.IsLoggedIn)
                    {
                        await navigationService.Navigate<CheckoutViewModelInput>(typeof(CheckoutWebViewModel), checkoutViewModelInput);
                    }
                    else
                    {
                        // The loop starts as if the user asked to register. That opens
                        // LoginRegisterViewModel with true, so the screen closes with a result
                        // instead of navigating itself. Each Switch result opens the matching
                        // screen again, and any other result ends the loop. The local shares its
                        // type's name, so RegisterAndLoginCloseType.X still resolves to the enum
                        // members.
                        RegisterAndLoginCloseType RegisterAndLoginCloseType = RegisterAndLoginCloseType.SwitchToRegister;
                        while (RegisterAndLoginCloseType == RegisterAndLoginCloseType.SwitchToForgotPassword
                               || RegisterAndLoginCloseType == RegisterAndLoginCloseType.SwitchToRegister
                               || RegisterAndLoginCloseType == RegisterAndLoginCloseType.SwitchToLogin)
                        {
                            switch (RegisterAndLoginCloseType)
                            {
                                
                                case RegisterAndLoginCloseType.SwitchToRegister:                                    
                                    // SwitchToRegister and SwitchToLogin both reopen the same
                                    // combined screen.
                                    RegisterAndLoginCloseType = await navigationService.Navigate<LoginRegisterViewModel, bool, RegisterAndLoginCloseType>(true);
                                    break;
                                case RegisterAndLoginCloseType.SwitchToLogin:
                                    RegisterAndLoginCloseType = await navigationService.Navigate<LoginRegisterViewModel, bool, RegisterAndLoginCloseType>(true);
                                    break;
                                case RegisterAndLoginCloseType.SwitchToForgotPassword:
                                    // Both closes in ForgotPasswordViewModel report Close, so
                                    // after this screen the loop ends without checkout. For
                                    // example, login, then forgot password, then a sent reset
                                    // stops here.
                                    RegisterAndLoginCloseType = await navigationService.Navigate<ForgotPasswordViewModel,bool, RegisterAndLoginCloseType>(true);
                                    break;
                                default:
                                    break;
                            }
                        }
                        // Only a successful login or registration continues to checkout. Close or
                        // any other result returns without navigating.
                        if (RegisterAndLoginCloseType == RegisterAndLoginCloseType.CreatedOrLoggedInUser)
                        {
                            await navigationService.Navigate<CheckoutViewModelInput>(typeof(CheckoutWebViewModel), checkoutViewModelInput);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
