/*
 * Asynchronous credit card contract: list the user's cards with a fromServer flag, add a card or
 * update one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface ICreditCardService
    {
        Task<List<CreditCard>> GetUserCreditCards(bool fromServer);
        Task<CreditCard> AddCreditCard(CreditCard creditCard);
        Task<CreditCard> UpdateCreditCard(CreditCard creditCard);
    }
}
