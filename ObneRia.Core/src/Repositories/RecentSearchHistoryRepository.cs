/*
 * Recent search table store using only BaseRepository's inherited operations.
 */
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
	public class RecentSearchHistoryRepository : BaseRepository<RecentSearchHistory>, IRecentSearchHistoryRepository
	{
		public RecentSearchHistoryRepository()
		{
		}
	}
}
