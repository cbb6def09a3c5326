/*
 * Generic asynchronous persistence contract, limited to types with a public parameterless
 * constructor by the new() constraint.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObneRia.Core.Repositories
{
    public interface IBaseRepository<T> where T : new()
    {
		Task Save(T obj);
        Task SaveAll(List<T> objects);
		Task<T> GetById(int Id);
		Task<List<T>> GetAll();
		Task Delete(T obj);
		Task DeleteAll();
    }
}
