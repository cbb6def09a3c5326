/*
 * Asynchronous RecentSearchHistory store: save one entry, list all, or clear all, with no
 * single-entry delete.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
    public interface IRecentSearchHistoryRepository
    {
        Task Save(RecentSearchHistory recentSearchHistory);
        Task<List<RecentSearchHistory>> GetAll();
        Task DeleteAll();
    }
}
