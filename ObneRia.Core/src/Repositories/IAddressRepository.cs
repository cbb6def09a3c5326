/*
 * Asynchronous storage contract for Address records: save one or a list, fetch one by id or all,
 * and delete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public interface IAddressRepository
    {
        Task Save(Address address);
        Task SaveAll(List<Address> addresses);
        Task<Address> GetById(int Id);
        Task<List<Address>> GetAll();
        Task Delete(Address address);
    }
}
