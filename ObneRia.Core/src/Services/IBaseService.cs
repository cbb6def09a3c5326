/*
 * Generic async GET and POST contract; the path defaults to empty and the payload to null.
 */
using System.Threading.Tasks;

namespace ObneRia.Core.Services
{
    public interface IBaseService<T>
    {
		Task<T> GetAsync(string urlPath = "", object payload = null);
        Task<T> PostAsync(string urlPath = "", object payload = null);
    }
}
