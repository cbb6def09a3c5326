/*
 * Asynchronous store for CustomizableUIObjectsResponse entries, which can be found by integer id
 * or by page name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public interface ICustomizedUIObjectsRepository
    {
        Task Save(CustomizableUIObjectsResponse uiObject);
        Task SaveAll(List<CustomizableUIObjectsResponse> uiObjects);
        Task<CustomizableUIObjectsResponse> GetById(int Id);
        Task<List<CustomizableUIObjectsResponse>> GetAll();
        Task Delete(CustomizableUIObjectsResponse uiObject);
        Task Update(CustomizableUIObjectsResponse uIObject);
        Task<CustomizableUIObjectsResponse> GetByPagename(string pageName);
        /// <summary>
        /// The interface does not say which field decides whether an entry already exists; only the
        /// implementation fixes that.
        /// </summary>
        Task UpdateOrCreate(CustomizableUIObjectsResponse uIObject);
    }
}
