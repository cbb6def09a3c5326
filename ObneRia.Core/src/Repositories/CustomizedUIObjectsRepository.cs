/*
 * Keeps one stored CustomizableUIObjectsResponse per page name, looked up with a parameterized
 * query. When several rows share a name, only the first is used.
 */
using System;
using System.Linq;
using ObneRia.Core.Models;
using System.Threading.Tasks;

namespace ObneRia.Core.Repositories
{
	public class CustomizedUIObjectsRepository : BaseRepository<CustomizableUIObjectsResponse>, ICustomizedUIObjectsRepository
	{
		public CustomizedUIObjectsRepository()
		{
		}

		public async  Task<CustomizableUIObjectsResponse> GetByPagename(string pageName)
		{
			if (string.IsNullOrEmpty(pageName))
			{
				return null;
			}

			string selectSqlQuery = "SELECT * FROM CustomizableUIObjectsResponse WHERE PageName = ?";
			// Null here means the query failed, not that nothing matched.
			var foundUIObjects = await QueryWithSQL(selectSqlQuery, pageName);
			if (foundUIObjects == null)
			{
				return null;
			}
			if (foundUIObjects.Count > 0)
			{
				return foundUIObjects[0];
			}

			return null;
		}

		public async Task UpdateOrCreate(CustomizableUIObjectsResponse uIObject)
		{
			if (string.IsNullOrEmpty(uIObject.PageName))
			{
				return;
			}

			string selectSqlQuery = "SELECT * FROM CustomizableUIObjectsResponse WHERE PageName = ?";
			var foundUIObjects = await QueryWithSQL(selectSqlQuery, uIObject.PageName);
			// If the lookup failed, the object is saved with whatever Id it already carries.
			if (foundUIObjects == null)
			{
				await Save(uIObject);
				return;
			}
			// Stored Ids 1 and 4 give the new page Id 5; an empty table gives Id 1.
			if (foundUIObjects.Count == 0)
			{
				// A new page gets the next free Id; with Id 0 every new page would replace the same row.
				uIObject.Id = (await GetAll()).Select(o => o.Id).DefaultIfEmpty(0).Max() + 1;
				await Save(uIObject);
			}
			else
			{
				// Reusing the found row's Id makes Save replace that row instead of adding a
				// second one for the page.
				uIObject.Id = foundUIObjects[0].Id;
				await Save(uIObject);
			}
		}


	}
}
