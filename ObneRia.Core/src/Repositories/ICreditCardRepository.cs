/*
 * Asynchronous CreditCard store with single and bulk saves, lookup by integer id, full listing and
 * delete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
	public interface ICreditCardRepository
	{
		Task Save(CreditCard creditCard);
        Task SaveAll(List<CreditCard> creditCards);
        Task<CreditCard> GetById(int Id);
		Task<List<CreditCard>> GetAll();
		Task Delete(CreditCard address);
    }
}
