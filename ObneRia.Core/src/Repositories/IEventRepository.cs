/*
 * Asynchronous Event store with save, full listing and delete, and no lookup by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
	public interface IEventRepository
	{
		Task Save(Event counter);
		Task<List<Event>> GetAll();
		Task Delete(Event counter);
    }
}
