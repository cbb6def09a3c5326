/*
 * Keeps the user's addresses in step between the server's "rpc/" endpoints and a local address
 * repository. Create and update post the address and then cache whatever the server sends back, so
 * the local copy matches the server's version rather than the caller's input. A null reply leaves
 * the cache untouched and yields null. Reads either refresh the cache from the server or serve it
 * alone, and removal is a soft delete sent through the update path.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;


namespace ObneRia.Core.Services
{
    public class AddressService : BaseService<List<Address>>, IAddressService
    {
        private readonly IAddressRepository addressRepository;

        public AddressService(IBackendService backendService, IAddressRepository addressRepository) : base(backendService)
        {
            this.addressRepository = addressRepository;
        }

        public override string BasePath => "rpc/";

        public override string CollectionName => "address";

        public async Task<Address> AddUserAddress(Address address)
        {
            Address addedAddress = await PostAsync<Address>("CreateUserAddress", address);

            if (addedAddress != null)
            {
                await addressRepository.Save(addedAddress);
                return addedAddress;
            }

            return null;
        }

        public async Task<Address> GetAddress(int id)
        {
            return await addressRepository.GetById(id);
        }

        /// <summary>
        /// With fromServer true, a null reply returns an empty list without touching the cache;
        /// otherwise inactive entries are dropped before SaveAll, so both the cache and the result
        /// hold only IsActive addresses. With fromServer false, no request is made.
        /// </summary>
        public async Task<List<Address>> GetUserAddresses(bool fromServer)
        {
            if (fromServer)
            {
                List<Address> addresses = await PostAsync<List<Address>>("GetUserAddresses");
                if (addresses == null)
                {
                    return new List<Address>();
                }
                addresses = addresses.Where(address => address.IsActive).ToList();
                await addressRepository.SaveAll(addresses);
                return addresses;
            }
            else
            {
                return await addressRepository.GetAll();
            }
        }

        /// <summary>
        /// Changes the caller's object before posting, so IsActive stays false on it even if the
        /// update throws or returns null.
        /// </summary>
        public async Task RemoveUserAddress(Address address)
        {
            address.IsActive = false;
            await UpdateUserAddress(address);
        }

        public async Task<Address> UpdateUserAddress(Address address)
        {
            Address updateAddressResponse = await PostAsync<Address>("UpdateUserAddress", address);

            if (updateAddressResponse != null)
            {
                await addressRepository.Save(updateAddressResponse);
                return updateAddressResponse;
            }

            return null;
        }
    }
}
