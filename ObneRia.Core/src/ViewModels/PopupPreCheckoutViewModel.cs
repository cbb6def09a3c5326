/*
 * Shows a summary of a chosen ticket listing before checkout. On Continue, it sends the user to
 * the checkout web screen, running the login or registration flow first when the event requires
 * it. PopupPreCheckoutViewModelInput carries the detail view model, event and ticket data through
 * navigation. Prepare unpacks that input and Initialize turns it into display strings, so Prepare
 * must run before Initialize.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
	/// <summary>
	/// Bundles the three values that Prepare needs, because navigation passes a single parameter
	/// object.
	/// </summary>
	public class PopupPreCheckoutViewModelInput
	{
		public PopupPreCheckoutViewModelInput(EventDetailViewModel eventDetail, Event ticketEvent, TicketData ticketData)
		{
			EventDetail = eventDetail;
			TicketEvent = ticketEvent;
			TicketData = ticketData;
		}

		public EventDetailViewModel EventDetail { get; set; }

		public Event TicketEvent { get; set; }

		public TicketData TicketData { get; set; }
	}

	public class PopupPreCheckoutViewModel : MvxViewModelExtended<PopupPreCheckoutViewModelInput>
	{
		#region Fields

		PopupPreCheckoutViewModelInput input;

		EventDetailViewModel eventDetailViewModel;
		TicketData ticketData;
		Event ticketEvent;

		string eventName;
		public string EventName
		{
			get { return this.eventName; }
			set { this.SetProperty(ref this.eventName, value); }
		}

		string dateAndTime;
		public string DateAndTime
		{
			get { return this.dateAndTime; }
			set { this.SetProperty(ref this.dateAndTime, value); }
		}

		string eventTimeAndLocation;
		public string EventTimeAndLocation
		{
			get { return this.eventTimeAndLocation; }
			set { this.SetProperty(ref this.eventTimeAndLocation, value); }
		}

		string selectedQuantity;
		public string SelectedQuantity
		{
			get { return this.selectedQuantity; }
			set { this.SetProperty(ref this.selectedQuantity, value); }
		}

		string estimatedSubTotal;
		public string EstimatedSubTotal
		{
			get { return this.estimatedSubTotal; }
			set { this.SetProperty(ref this.estimatedSubTotal, value); }
		}

		double price;
		public double Price
		{
			get { return this.price; }
			set { this.SetProperty(ref this.price, value); }
		}

		string rowText;
		public string RowText
		{
			get { return this.rowText; }
			set { this.SetProperty(ref this.rowText, value); }
		}

		string rowDescriptionText;
		public string RowDescriptionText
		{
			get { return this.rowDescriptionText; }
			set { this.SetProperty(ref this.rowDescriptionText, value); }
		}

		string deliveryOptions;
		public string DeliveryOptions
		{
			get { return this.deliveryOptions; }
			set { this.SetProperty(ref this.deliveryOptions, value); }
		}

		bool isDismiss;
		bool isSelected;

		#endregion

		#region IMvxCommand

		public IMvxCommand CustomCloseCommand { get; }
		public IMvxAsyncCommand ContinueCommand { get; }

		#endregion

		#region Constructors

		public PopupPreCheckoutViewModel()
		{
			this.CustomCloseCommand = new MvxCommand(this.CustomClose);
			this.ContinueCommand = new MvxAsyncCommand(this.Continue);
		}

		#endregion

		#region MvxViewModel

		/// <summary>
		/// Reads the ticketEvent and ticketData stored by Prepare. For example, Price 45.5 and
		/// QuantitySelected 2 give "2 X $45.5 each" and "$91". The doubles use default formatting,
		/// so there are no fixed two decimals.
		/// </summary>
		public override Task Initialize()
		{
			this.EventName = this.ticketEvent.DisplayName;
			this.DateAndTime = this.ticketEvent.DisplayDateAndTime;
			this.EventTimeAndLocation = this.ticketEvent.DisplayLocation;

			this.Price = this.ticketData.Price;
			this.SelectedQuantity = $"{this.ticketData.QuantitySelected} X ${this.Price} each";
			this.EstimatedSubTotal = $"${this.Price * this.ticketData.QuantitySelected}";

			this.RowText = this.ticketData.UserSection;
			this.RowDescriptionText = $"Row {this.ticketData.UserRow}";

			this.DeliveryOptions = this.ticketData.DeliveryOptions.GetOption();

			return base.Initialize();
		}

		public override void Prepare(PopupPreCheckoutViewModelInput parameter)
		{
			this.input = parameter;

			this.eventDetailViewModel = this.input.EventDetail;
			this.ticketData = this.input.TicketData;
			this.ticketEvent = this.input.TicketEvent;
		}

		#endregion

		private void CustomClose()
		{
			this.IsDismiss = true;
		}

		/// <summary>
		/// IsDismiss is raised first, so the popup closes before any navigation. The checkout input
		/// is built from the detail view model's CurrentEvent, not from ticketEvent.
		/// </summary>
		private async Task Continue()
		{
			this.IsDismiss = true;

			CheckoutViewModelInput input = new CheckoutViewModelInput(ticketData, eventDetailViewModel.CurrentEvent, eventDetailViewModel.RequireLogin);

			// Checkout opens directly when no login is required or the user is already logged in;
			// only the remaining case enters the sign-in loop.
			if (!eventDetailViewModel.RequireLogin)
			{
				await this.navigationService.Navigate<CheckoutViewModelInput>(typeof(CheckoutWebViewModel), input);
			}
			else
			{
				if (UserUtility.IsLoggedIn)
				{
					await this.navigationService.Navigate<CheckoutViewModelInput>(typeof(CheckoutWebViewModel), input);
				}
				else
				{
					// Starting at SwitchToRegister makes the loop open LoginRegisterViewModel
					// first.
					var login = RegisterAndLoginCloseType.SwitchToRegister;

					// Each screen returns where to go next, and the loop continues while that
					// result is one of the three switch values. For example, SwitchToRegister
					// opens LoginRegisterViewModel, which returns SwitchToForgotPassword.
					// ForgotPasswordViewModel then returns SwitchToLogin, the login screen returns
					// CreatedOrLoggedInUser, and the loop ends.
					while (login == RegisterAndLoginCloseType.SwitchToLogin || login == RegisterAndLoginCloseType.SwitchToRegister || login == RegisterAndLoginCloseType.SwitchToForgotPassword)
					{
						switch (login)
						{
							case RegisterAndLoginCloseType.SwitchToRegister:
								login = await this.navigationService.Navigate<LoginRegisterViewModel, bool, RegisterAndLoginCloseType>(true);
								break;

							case RegisterAndLoginCloseType.SwitchToLogin:
								login = await this.navigationService.Navigate<LoginRegisterViewModel, bool, RegisterAndLoginCloseType>(true);
								break;

							case RegisterAndLoginCloseType.SwitchToForgotPassword:
								login = await this.navigationService.Navigate<ForgotPasswordViewModel, bool, RegisterAndLoginCloseType>(true);
								break;
						}
					}

					// Any result other than CreatedOrLoggedInUser, such as a cancel, leaves the user on the
					// detail screen without checking out.
					if (login == RegisterAndLoginCloseType.CreatedOrLoggedInUser)
					{
						await this.navigationService.Navigate<CheckoutViewModelInput>(typeof(CheckoutWebViewModel), input);
					}
				}

			}
		}

		/// <summary>
		/// Raises a change on every set, even when the value is unchanged, unlike the
		/// SetProperty-backed properties above.
		/// </summary>
		public bool IsDismiss
		{
			get
			{
				return isDismiss;
			}
			set
			{
				isDismiss = value;
				RaisePropertyChanged(() => IsDismiss);
			}
		}

		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				isSelected = value;
				RaisePropertyChanged(() => IsSelected);
			}
		}
	}
}
