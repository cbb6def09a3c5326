/*
 * Asynchronous User store with save, id lookup, listing and delete, plus a separate PurgeDB
 * operation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public interface IUserRepository
    {
		Task Save(User user);
		Task<User> GetById(int Id);
		Task<List<User>> GetAll();
		Task Delete(User user);
		Task PurgeDB();
	}
}
