/*
 * Asynchronous contract for a user's Address records: list them with a fromServer flag, fetch one
 * by id, add, update or remove.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface IAddressService
    {
        Task<List<Address>> GetUserAddresses(bool fromServer);
        Task<Address> GetAddress(int id);
        Task<Address> UpdateUserAddress(Address address);
        Task<Address> AddUserAddress(Address address);
        Task RemoveUserAddress(Address address);
    }
}
