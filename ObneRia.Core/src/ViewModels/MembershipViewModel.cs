/*
 * Shows the membership offer. Initialize loads example discount tickets, the membership price and
 * the payment client token in parallel, then enables the join button; until the price arrives,
 * JoinButtonTitle reads "Loading...". CheckoutMembership sends the Nonce to the membership
 * service, and on success the current user is requested again and the screen closes. A reload from
 * saved state is not restored but replaced by the main feed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Services;
using MvvmCross.Core.ViewModels;

namespace ObneRia.Core.ViewModels
{
	public class MembershipViewModel : MvxViewModelExtended
	{
		private readonly IUserService userService;
		private readonly IMembershipService membershipService;
		private readonly IDiscountTicketService discountTicketService;

		/// <summary>
		/// -1 marks the price as not loaded yet, and JoinButtonTitle compares against it; if
		/// loading fails it stays -1, which is also the value the Initialized event records.
		/// </summary>
		public double membershipPrice = -1f;


		public MembershipViewModel(IUserService userService, IMembershipService membershipService, IDiscountTicketService discountTicketService)
		{
			this.userService = userService;
			this.membershipService = membershipService;
			this.discountTicketService = discountTicketService;

			DiscountTicketExamples = new MvxObservableCollection<MembershipTicketViewModel>();

			CloseCommand = new MvxAsyncCommand(Close);
		}

		private string joinButtonTitle;
		public string JoinButtonTitle
		{
			get
			{
				// -1f widens to exactly -1.0, so the comparison holds only for the untouched
				// value.
				if (membershipPrice.CompareTo(-1f) == 0)
					return "Loading...";
				return joinButtonTitle;
			}
			set { SetProperty(ref joinButtonTitle, value, "JoinButtonTitle"); }
		}

        private string applepayMerchantIdentifier;
        public string ApplepayMerchantIdentifier
        {
            get { return applepayMerchantIdentifier; }
            set { SetProperty(ref applepayMerchantIdentifier, value, "ApplepayMerchantIdentifier"); }
        }

        private string purchaseClientToken;
        public string PurchaseClientToken
        {
            get { return purchaseClientToken; }
			set { SetProperty(ref purchaseClientToken, value, "PurchaseClientToken"); }
        }

        private string nonce;
        public string Nonce
        {
            get { return nonce; }
            set { SetProperty(ref nonce, value, "Nonce"); }
        }

		private bool joinButtonEnabled = false;
		public bool JoinButtonEnabled
        {
            get { return joinButtonEnabled; }
            set { SetProperty(ref joinButtonEnabled, value, "JoinButtonEnabled"); }
        }

		public IMvxAsyncCommand CloseCommand { get; private set; }
		public MvxObservableCollection<MembershipTicketViewModel> DiscountTicketExamples { get; private set; }
		public override async Task Initialize()
		{
            // The three loads run at the same time, and each returns early on a null response, so
            // the join button is enabled even if some data never arrived.
            await Task.WhenAll(
                   LoadDiscountTickets(),
			    LoadMembershipInfo(),
			    LoadClientPurchaseToken()
			                   );

            JoinButtonEnabled = true;

			TrackEvent("Initialized", new Dictionary<string, string>
			{
				{ "MembershipPrice", membershipPrice.ToString() }
			});
		}

		/// <summary>
		/// When the view model is rebuilt by a reload, it closes itself and opens the main feed
		/// instead of restoring membership state.
		/// </summary>
		public async override Task InitializeFromReload()
		{
			await navigationService.Close(this);
			await navigationService.Navigate(typeof(MainFeedViewModel));
		}

		public async Task CheckoutMembership()
		{
			TrackEvent("CheckoutMembership");

			// Without a payment nonce nothing is sent and no message is shown.
			if (string.IsNullOrEmpty(Nonce))
				return;
			
            // The texts passed here read as the success, already-member and failure messages, and
            // the success one is paired with SuccessfullyPurchasedMembership as its follow-up;
            // which position means what is defined by ServiceUtility.
            await ServiceUtility.ExecuteAsync(true,
				 "Success!", "You are now a Permanent Premier Member of Brilatec", "Ok", null, () => SuccessfullyPurchasedMembership(),
                                              "You already have an account created or pending creations", "You were not charged again", "", "", "", "",
				                              "Something went wrong", "Please make sure that your payment info was correct", "", "", null, null, "", "", "", "", "", "", null,
                                              () => membershipService.CheckoutMembership(Nonce));
		}

		private async Task SuccessfullyPurchasedMembership()
		{
			TrackEvent("SuccessfullyPurchasedMembership");
			// The current user is requested again, with true, before the screen closes.
			await ServiceUtility.ExecuteAsync(true, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null,
                                             () => userService.GetCurrentUser(true));
			await navigationService.Close(this);
		}

		private async Task LoadClientPurchaseToken()
		{
			var purchaseTokenResponse = await ServiceUtility.ExecuteAsync(false, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null,
                                                                          () => membershipService.GetPaymentClientToken());

            // A null response leaves both the client token and the merchant identifier null.
            if (purchaseTokenResponse == null)
                return;

			PurchaseClientToken = purchaseTokenResponse.ClientToken;
            ApplepayMerchantIdentifier = purchaseTokenResponse.ApplepayMerchantIdentifier;
		}

		private async Task LoadMembershipInfo()
		{
			var membershipInfoResponse = await ServiceUtility.ExecuteAsync(false, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null,
                                                                           () => membershipService.GetMembershipInfo());
            if (membershipInfoResponse == null)
                return;
			
			// The price is stored before the title is set, so the JoinButtonTitle notification
			// reads the real title and not "Loading..."; for example, a price of 9.99 gives "Join
			// Now! ($9.99)" in a culture that uses a dot as the decimal separator.
			this.membershipPrice = membershipInfoResponse.MembershipPrice;
			JoinButtonTitle = "Join Now! ($" + membershipPrice + ")";
		}

		private async Task LoadDiscountTickets()
		{
			var tickets = await ServiceUtility.ExecuteAsync(false, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null,
                                                            () => discountTicketService.GetDiscountTickets());
            if (tickets == null)
                return;

			// Each ticket is wrapped in a MembershipTicketViewModel that is prepared directly, not
			// through navigation, and the collection is appended to without being cleared.
			foreach (var ticket in tickets)
			{
				MembershipTicketViewModel result1 = new MembershipTicketViewModel();
				result1.Prepare(ticket);
				DiscountTicketExamples.Add(result1);
			}
		}

		private async Task Close()
		{
			TrackEvent("Close");
			await navigationService.Close(this);
		}


        /// <summary>
        /// Every assignment shows or hides the shared loading dialog, even when the value is
        /// unchanged, and then raises the change notification.
        /// </summary>
        private bool _isBusy = false;
        public bool IsBusy {
            get { return _isBusy; }
            set 
            { 
                _isBusy = value;

                if (_isBusy)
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
    }
}
