/*
 * Shows the user's cards as CreditCardViewModel rows. Each row is given this instance so that a
 * tap can report back to it. The bool passed to Prepare turns on selector mode, in which a tap on
 * a row closes this screen with that card as the result. Initialize loads once, with fromServer
 * true on the settings path and false in selector mode, and then sets HasInit. Each later
 * ViewAppearing reloads with fromServer false, which refreshes the list after returning from the
 * add or edit screens. HideNoCreditCardsLabel shows the empty-state text when a load yields no
 * cards or no result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class CreditCardsViewModel : MvxViewModelExtended<bool, CreditCard>
    {
        private readonly ICreditCardService creditCardService;
        private bool isInitializing;
        private bool hideNoCreditCardsLabel;

        public MvxObservableCollection<CreditCardViewModel> CreditCards { get; }

        public IMvxAsyncCommand AddNewCreditCardCommand { get; }
        /// <summary>
        /// A row sets this before calling SelectedClose.
        /// </summary>
        public CreditCard SelectedCreditCard { get; set; }

        public CreditCardsViewModel(ICreditCardService creditCardService) : base()
        {
            this.creditCardService = creditCardService;
            CreditCards = new MvxObservableCollection<CreditCardViewModel>();
            AddNewCreditCardCommand = new MvxAsyncCommand(AddNewCreditCard);
        }
        public override void Prepare(bool parameter)
        {
            IsSelector = parameter;
            base.Prepare(parameter);
        }
        public bool IsSelector { get; set; }
        public async Task SelectedClose()
        {
            // Closes the list and returns SelectedCreditCard to whatever opened it.
            await navigationService.Close(this, SelectedCreditCard);
        }
        public async override Task Initialize()
        {
            IsInitializing = true;
            if(IsSelector)
            {
                await LoadCreditCards(false);
            }
            else
            {
                await LoadCreditCards();
            }
            IsInitializing = false;
            HasInit = true;
        }

        public override void ViewAppearing()
        {
            // The label is hidden before any reload, so it appears only if LoadCreditCards finds
            // nothing.
            HideNoCreditCardsLabel = true;
            // Before Initialize completes, HasInit is false, which keeps the first appearance from
            // starting a second load.
            if(!HasInit)
            {
                return;
            }
            // The reload starts without being awaited, so this method returns before the cards
            // arrive.
            LoadCreditCards(false).ConfigureAwait(true);
        }

        private async Task LoadCreditCards(bool fromServer = true)
        {
            // Clearing before the await empties the list while the call runs, so a reload replaces
            // the rows instead of adding duplicates.
            CreditCards.Clear();
            var creditCards = await ServiceUtility.ExecuteAsync<List<CreditCard>>(false, "", "", "", null, null, "", "", "", "", "", "", "", "", "", "", null, null, "", "", "", "", "", "", null, ()=>
                                                      {
                return creditCardService.GetUserCreditCards(fromServer);
            }
                                                     );
            // A null result means the call gave no list; the empty-state label is shown and the
            // list stays empty.
            if (creditCards == null)
            {
                HideNoCreditCardsLabel = false;
                return;
            }
            if (creditCards.Count == 0)
            {
                HideNoCreditCardsLabel = false;
            }
            foreach(var creditCard in creditCards)
            {
                // Each row gets this list so that its EditCreditCard can check IsSelector and set
                // SelectedCreditCard.
                var creditCardVM = new CreditCardViewModel(creditCardService, this);
                creditCardVM.Prepare(creditCard);
                CreditCards.Add(creditCardVM);
            }
        }
        private async Task AddNewCreditCard()
        {
            // CreditCardViewModel treats Id 0 as add mode. The list refreshes through
            // ViewAppearing when this screen appears again.
            await navigationService.Navigate(typeof(CreditCardViewModel), new CreditCard());
        }

        bool HasInit { get; set;}

        public bool IsInitializing
        {
            get
            {
                return isInitializing;
            }
            set
            {
                SetProperty(ref isInitializing, value);
            }
        }
        public bool HideNoCreditCardsLabel
        {
            get
            {
                return hideNoCreditCardsLabel;
            }
            set
            {
                SetProperty(ref hideNoCreditCardsLabel, value);
            }
        }
        public string NoCreditCardsLabelText
        {
            get
            {
                return "No Creditcards Found";
            }
        }
    }
}
