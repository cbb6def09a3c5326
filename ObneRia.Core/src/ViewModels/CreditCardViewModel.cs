/*
 * Drives a screen that either creates a new card or edits an existing one. Prepare sets IsAddNew
 * from the card's Id before assigning CurrentCreditCard, whose setter copies the card into
 * bindable properties and then turns on IsSetupComplete. After that, each edit to holder name,
 * number, expiry text, month or billing address reruns CheckCreditCardValidation, which sets
 * IsDoneEnabled. Done copies the edited values back onto the card, sends it to ICreditCardService
 * through ServiceUtility.ExecuteAsync, and closes with the returned card. When
 * CreditCardsViewModel builds an instance as a list row, EditCreditCard either hands the card back
 * to that list or opens this same instance as an edit screen.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class CreditCardViewModel : MvxViewModelExtended<CreditCard, CreditCard>
    {
        CreditCard creditCard;
        /// <summary>
        /// The list that created this row; it stays null when the constructor gets no list.
        /// </summary>
        readonly CreditCardsViewModel creditCardsViewModel;
        readonly ICreditCardService creditCardService;

        string cardHolderName;
        string fullCardNumber;
        string maskedCardNumber;
        string expirationDateText;
        /// <summary>
        /// In add mode, -1 in this field and the next marks a month or year that has not been
        /// entered yet.
        /// </summary>
        int expirationYear;
        int expirationMonth;
        Address billingAddress;
        string billingAddressShortenName;
        string billingAddressPostalCode;
        string creditCardBasicInfo;
        bool isDoneEnabled;

        public CreditCard CurrentCreditCard
        {
            get
            {
                return creditCard;
            }
            set
            {
                // The branch below reads IsAddNew, so IsAddNew must be set before this setter
                // runs; Prepare does that.
                creditCard = value;
                MaskedCardNumber = creditCard.MaskedCardNumber;
                CardHolderName = creditCard.CardHolderName;
                BillingAddress = creditCard.BillingAddress;
                if(!IsAddNew)
                {
                    ExpirationYear = creditCard.ExpirationYear;
                    ExpirationMonth = creditCard.ExpirationMonth;
                    string yearStr = ExpirationYear.ToString();
                    // Formats the stored expiry as MM/YY, e.g. month 3 and year 2027 become "03"
                    // and "27", giving "03/27".
                    yearStr = yearStr.Substring(yearStr.Length - 2);
                    string monthStr = ExpirationMonth.ToString();
                    monthStr = monthStr.Length == 1 ? "0" + monthStr : monthStr;
                    ExpirationDateText =  string.Format("{0}/{1}", monthStr, yearStr);
                }
                else
                {
                    ExpirationDateText = "";
                    // The -1 values make CheckCreditCardValidation keep Done disabled until a full
                    // date is typed.
                    ExpirationYear = -1;
                    ExpirationMonth = -1;
                }
                // Set last so the setters above skip validation; Done therefore stays disabled
                // until the user's first edit triggers a check.
                IsSetupComplete = true;
            }
        }
        public bool IsAddNew { get; set; }
        public IMvxAsyncCommand SelectBillingAddressCommand { get; }
        public IMvxAsyncCommand EditCreditCardCommand { get; set; }
        public IMvxAsyncCommand DoneCommand { get; }

        public CreditCardViewModel(ICreditCardService creditCardService, CreditCardsViewModel creditCardsViewModel = null)
        {
            this.creditCardsViewModel = creditCardsViewModel;
            this.creditCardService = creditCardService;
            SelectBillingAddressCommand = new MvxAsyncCommand(SelectBillingAddress);
            EditCreditCardCommand = new MvxAsyncCommand(EditCreditCard);
            DoneCommand = new MvxAsyncCommand(Done);
        }
        public override void Prepare(CreditCard parameter)
        {
            // Id 0 means an unsaved card and selects add mode; this must run before
            // CurrentCreditCard is assigned.
            IsAddNew = parameter.Id == 0;
            CurrentCreditCard = parameter;
            base.Prepare(parameter);
        }

        private async Task SelectBillingAddress()
        {
            // Awaits an Address picked from the address list, opened with true; a null result
            // leaves the current billing address as it is.
            var Address = await navigationService.Navigate<AddressesViewModel, bool, Address>(true);
            if(Address != null)
            {
                BillingAddress = Address;
            }
        }

        private async Task EditCreditCard()
        {
            // In selector mode a tap records this card on the list and closes the list with it as
            // the result; otherwise this same instance is opened as the edit screen for its card.
            if(creditCardsViewModel.IsSelector)
            {
                creditCardsViewModel.SelectedCreditCard = creditCard;
                await creditCardsViewModel.SelectedClose();
            }
            else
            {
                await navigationService.Navigate(this, creditCard);
            }
        }
        public async Task Done()
        {
            // The edits are written onto the card object before the service call, so the object
            // keeps them even when the call returns null and the screen stays open.
            CurrentCreditCard.CardHolderName = cardHolderName;
            CurrentCreditCard.BillingAddress = billingAddress;
            CurrentCreditCard.CardNumber = fullCardNumber;
            CurrentCreditCard.ExpirationYear = expirationYear;
            CurrentCreditCard.ExpirationMonth = expirationMonth;
            if(IsAddNew)
            {
                var newCreditCard = await ServiceUtility.ExecuteAsync<CreditCard>(true, "", "", "", null, null, "", "", "", "", "", "", "This action is currently unavailable", "Please try again later", "", "", null, null, "", "", "", "", "", "", null, ()=>
                                                            {
                    return creditCardService.AddCreditCard(CurrentCreditCard);
                });
                // A null result keeps the screen open; otherwise the saved card becomes this
                // screen's close result.
                if(newCreditCard == null)
                {
                    return;
                }
                await navigationService.Close(this, newCreditCard);
            }
            else
            {
                var newCreditCard = await ServiceUtility.ExecuteAsync<CreditCard>(true, "", "", "", null, null, "", "", "", "", "Oops, The Card was not found", "Please try again later", "This action is currently unavailable", "Please try again later", "", "", null, null, "", "", "", "", "", "", null, ()=>
                                                            {
                    return creditCardService.UpdateCreditCard(CurrentCreditCard);
                });
                if(newCreditCard == null)
                {
                    return;
                }
                await navigationService.Close(this, newCreditCard);
            }
        }

        bool IsSetupComplete { get; set; }

        /// <summary>
        /// In add mode Done requires holder name, card number, a five-character MM/YY text, month
        /// and year other than -1, and a billing address. In edit mode it requires a name and a
        /// full date, and then something that differs from the stored card. For example, changing
        /// the holder name from "A" to "B" enables Done, and changing it back to "A" disables it
        /// again. The card number is not part of the edit-mode comparison.
        /// </summary>
        void CheckCreditCardValidation()
        {
            // This returns early while Prepare is still filling in the fields.
            if(!IsSetupComplete)
            {
                return;
            }
            if(IsAddNew)
            {
                if(!string.IsNullOrEmpty(cardHolderName) && !string.IsNullOrEmpty(fullCardNumber) && expirationDateText.Length == 5 && expirationYear != -1 && expirationMonth != -1 && billingAddress != null)
                {
                    IsDoneEnabled = true;
                }
                else
                {
                    IsDoneEnabled = false;
                }
            }
            else
            {
                if(string.IsNullOrEmpty(cardHolderName) || expirationDateText.Length != 5)
                {
                    IsDoneEnabled = false;
                }
                else
                {
                    // The card is updated only in Done, so these comparisons still see the values
                    // it had when it loaded.
                    if(cardHolderName != CurrentCreditCard.CardHolderName || billingAddress != CurrentCreditCard.BillingAddress || expirationYear != CurrentCreditCard.ExpirationYear || expirationMonth != CurrentCreditCard.ExpirationMonth)
                    {
                        IsDoneEnabled = true;
                    }
                    else
                    {
                        IsDoneEnabled = false;
                    }
                }
            }
        }

        public string ViewTitle
        {
            get
            {
                if(!IsAddNew)
                {
                    return "Edit Credit Card";
                }
                else
                {
                    return "New Credit Card";
                }
            }
        }

        public string CardHolderName
        {
            get
            {
                return cardHolderName;
            }
            set
            {
                cardHolderName = value;
                RaisePropertyChanged(() => CardHolderName);
                CheckCreditCardValidation();
            }
        }

        public string FullCardNumber
        {
            get
            {
                return fullCardNumber;
            }
            set
            {
                fullCardNumber = value;
                RaisePropertyChanged(() => FullCardNumber);
                CheckCreditCardValidation();
            }
        }
        public string MaskedCardNumber
        {
            get
            {
                return maskedCardNumber;
            }
            set
            {
                maskedCardNumber = value;
                RaisePropertyChanged(() => MaskedCardNumber);
            }
        }
        /// <summary>
        /// Input is checked against the previous text, and the stage depends on the new length. A
        /// rejected character leaves the old text in place.
        /// </summary>
        public string ExpirationDateText
        {
            get
            {
                return expirationDateText;
            }
            set
            {
                // A null previous text becomes "" so that the Length comparisons below work.
                if(string.IsNullOrEmpty(expirationDateText))
                {
                    expirationDateText = "";
                }
                //the user removed a character, set it as is
                if(value.Length < expirationDateText.Length)
                {
                    // Deleting characters leaves ExpirationMonth and ExpirationYear as they were,
                    // so the length-5 check in CheckCreditCardValidation is what disables Done.
                    expirationDateText = value;
                }
                //Filter the characters typed so the text stays in the MM/YY form
                //First time, 0 and 1 as is, other digits get a leading zero
                else if(value.Length == 1)
                {
                    if(value == "0" || value == "1")
                    {
                        expirationDateText = value;
                    }
                    else if(value == "2" || value == "3" || value == "4" || value == "5" || value == "6" || value == "7" || value == "8" || value == "9")
                    {
                        // For example, typing "4" gives "04/", since no month can start with 4.
                        expirationDateText = string.Format("0{0}/", value);
                    }
                }
                //Second time, only digits 1-9 after 0, only digits 0, 1 and 2 after 1
                else if(value.Length == 2)
                {
                    if(value.Substring(0, 1) == "0" && value[1] >= '1' && value[1] <= '9')
                    {
                        expirationDateText = string.Format("{0}/", value);
                    }
                    else if(value.Substring(0, 1) == "1" && (value.Substring(1) == "0" || value.Substring(1) == "1" || value.Substring(1) == "2"))
                    {
                        expirationDateText = string.Format("{0}/", value);
                    }
                }
                //Third time, only digits 1-9, inserting the slash character "/"
                else if(value.Length == 3)
                {
                    // This case is reached after deleting back to "MM". Typing a digit, e.g.
                    // "125", gives "12/5" with the slash put back in.
                    string tempValue = value.Substring(2);
                    if(tempValue == "1" || tempValue == "2" || tempValue == "3" || tempValue == "4" || tempValue == "5" || tempValue == "6" || tempValue == "7" || tempValue == "8" || tempValue == "9")
                    {
                        expirationDateText = string.Format("{0}/{1}", expirationDateText, tempValue);
                    }
                }
                //Fourth time, only digits 1-9
                else if(value.Length == 4)
                {
                    string tempValue = value.Substring(3);
                    // Only 1 through 9 are accepted as the first year digit here; 0 is rejected.
                    if(tempValue == "1" || tempValue == "2" || tempValue == "3" || tempValue == "4" || tempValue == "5" || tempValue == "6" || tempValue == "7" || tempValue == "8" || tempValue == "9")
                    {
                        expirationDateText = value;
                    }
                }
                //Fifth time has full expiration date in MM/YY, accepted only if it lies in the future
                else if(value.Length == 5)
                {
                    string tempValue = value.Substring(4);
                    if(tempValue == "0" || tempValue == "1" || tempValue == "2" || tempValue == "3" || tempValue == "4" || tempValue == "5" || tempValue == "6" || tempValue == "7" || tempValue == "8" || tempValue == "9")
                    {
                        // ParseExact with "MM/yy" gives the first day of that month, which must be
                        // later than now. A card that expires this month is therefore rejected,
                        // because its first day has already passed.
                        if(DateTime.Compare(DateTime.ParseExact(value, "MM/yy", CultureInfo.InvariantCulture), DateTime.Now) == 1)
                        {
                            expirationDateText = value;
                            // The ExpirationMonth setter runs validation before the year is
                            // updated. The check at the end of this setter sees both values.
                            ExpirationMonth = expirationDateTextToMonth(expirationDateText);
                            ExpirationYear = expirationDateTextToYear(expirationDateText);
                        }
                    }
                }
                // This is raised even when the input was rejected, so the bound field goes back to
                // the stored text.
                RaisePropertyChanged(() => ExpirationDateText);
                CheckCreditCardValidation();
            }
        }
        /// <summary>
        /// For example, "12/27" gives 12.
        /// </summary>
        int expirationDateTextToMonth(string expDateText)
        {
            string[] expDateSplit = expDateText.Split('/');

            return Convert.ToInt32(expDateSplit[0]);
        }
        /// <summary>
        /// Prepends "20", so "12/27" gives 2027.
        /// </summary>
        int expirationDateTextToYear(string expDateText)
        {
            string[] expDateSplit = expDateText.Split('/');

            return Convert.ToInt32("20" + expDateSplit[1]);
        }

        public int ExpirationYear
        {
            get
            {
                return expirationYear;
            }
            // Unlike the month setter, this does not rerun validation; the callers run it
            // afterwards.
            set
            {
                expirationYear = value;
                RaisePropertyChanged(() => ExpirationYear);
            }
        }
        public int ExpirationMonth
        {
            get
            {
                return expirationMonth;
            }
            set
            {
                expirationMonth = value;
                RaisePropertyChanged(() => ExpirationMonth);
                CheckCreditCardValidation();
            }
        }

        public Address BillingAddress
        {
            get
            {
                return billingAddress;
            }
            set
            {
                billingAddress = value;
                RaisePropertyChanged(() => BillingAddress);
                // The short name joins city and state text, e.g. "Springfield, IL". A null address
                // shows prompt text and "None" instead.
                if(billingAddress != null)
                {
                    BillingAddressShortenName = string.Format("{0}, {1}", billingAddress.City, billingAddress.StateProvinceText);
                    BillingAddressPostalCode = billingAddress.PostalCode;
                }
                else
                {
                    BillingAddressShortenName = "Select Billing Address";
                    BillingAddressPostalCode = "None";
                }
                CheckCreditCardValidation();
            }
        }
        public string BillingAddressShortenName
        {
            get
            {
                return billingAddressShortenName;
            }
            set
            {
                billingAddressShortenName = value;
                RaisePropertyChanged(() => BillingAddressShortenName);
            }
        }
        public string BillingAddressPostalCode
        {
            get
            {
                return billingAddressPostalCode;
            }
            set
            {
                billingAddressPostalCode = value;
                RaisePropertyChanged(() => BillingAddressPostalCode);
            }
        }

        public string CreditCardBasicInfo
        {
            get
            {
                return creditCard.ToString();
            }
            set
            {
                creditCardBasicInfo = !string.IsNullOrEmpty(value) ? value : null;
                RaisePropertyChanged(() => CreditCardBasicInfo);
            }
        }

        public string CreditCardImageSource
        {
            get
            {
                // Builds a lower-case image name from the card type, e.g. "Visa" becomes
                // "creditcard_visa".
                return string.Format("creditcard_{0}", creditCard.Type.ToLower());
            }
        }
        public bool IsDoneEnabled
        {
            get
            {
                return isDoneEnabled;
            }
            set
            {
                // The change notice is raised only when the value actually changes.
                if(isDoneEnabled == value)
                {
                    return;
                }
                isDoneEnabled = value;
                RaisePropertyChanged(() => IsDoneEnabled);
            }
        }
    }
}
