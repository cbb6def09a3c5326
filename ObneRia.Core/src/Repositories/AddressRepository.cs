/*
 * Gives Address records the shared BaseRepository storage behavior and adds nothing of its own.
 */
using SQLite;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public class AddressRepository : BaseRepository<Address>, IAddressRepository
    {
        public AddressRepository()
        {
		}
    }
}
