/*
 * Generic async SQLite store that each repository subclasses for one model type T. Every instance
 * opens its own connection to the same versioned file in local storage and creates T's table
 * during construction. Reads and writes go through the SQLiteNetExtensions WithChildren calls, so
 * TextBlob properties are serialized on save and restored on load.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PCLStorage;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;

namespace ObneRia.Core.Repositories
{
	public abstract class BaseRepository<T> : IBaseRepository<T> where T : new()
	{
		readonly SQLite.SQLiteAsyncConnection connection;

		/// <summary>
		/// The version number fills the placeholder, so raising db_version starts a fresh file
		/// instead of migrating the old one; with version 1 the file is ObneRia_1.db3.
		/// </summary>
		private readonly string db_name = "ObneRia_{0}.db3";
		private readonly int db_version = 1;
		public BaseRepository()
		{
			var docFolder = PCLStorage.FileSystem.Current.LocalStorage.Path;

			var db_name_with_version = string.Format(db_name, db_version);
			var dbPath = System.IO.Path.Combine(docFolder, db_name_with_version);
			// The true argument stores DateTime values as ticks.
			connection = new SQLiteAsyncConnection(dbPath, true);

			// Created synchronously so the table exists before the first async call; an existing
			// table is kept.
			connection.GetConnection().CreateTable<T>();
		}

		//Add or Update
		public Task Save(T obj)
		{
			// Insert-or-replace by primary key: saving an object whose Id is already stored
			// overwrites that row.
			return connection.InsertOrReplaceWithChildrenAsync(obj);
		}

        public Task Update(T obj)
		{
			return connection.UpdateWithChildrenAsync(obj);
		}

		public Task<List<T>> GetAll()
		{
			return connection.GetAllWithChildrenAsync<T>();
		}

		public Task<T> GetById(int Id)
		{
			return connection.GetWithChildrenAsync<T>(Id);
		}

		public Task Delete(T obj)
		{
			return connection.DeleteAsync(obj);
		}

		public async Task DeleteAll()
		{
			// Dropping and then recreating the table empties it; between the two awaits the table
			// does not exist.
			await connection.DropTableAsync<T>();
			await connection.CreateTableAsync<T>();
		}

		public Task SaveAll(List<T> objects)
		{
			return connection.InsertOrReplaceAllWithChildrenAsync(objects);
		}

		public async Task PurgeDB()
		{
			// Clears these four tables whatever T is. A table that does not exist yet raises
			// SQLiteException, which is skipped so the remaining tables are still cleared.
			var tableNames = new List<string>(){"User", "Address", "CreditCard", "MapVenue"};
			foreach (var tablename in tableNames)
			{
                try
                {
                    await connection.ExecuteAsync(string.Format("DELETE FROM {0}", tablename));
                }
                catch (SQLiteException)
                {
                    //Do nothing
                }
            }
		}

		public async Task<List<T>> QueryWithSQL(string queryString)
		{
			try
			{
				// Any failure is logged and turned into null, not an empty list, so callers must
				// check for null.
				return await connection.QueryAsync<T>(queryString);
			}
			catch (Exception ex)
			{
                Console.WriteLine(ex);
				return null;				
			}
		}

		protected async Task<List<T>> QueryWithSQL(string queryString, params object[] args)
		{
			try
			{
				return await connection.QueryAsync<T>(queryString, args);
			}
			catch (Exception ex)
			{
                Console.WriteLine(ex);
				return null;
			}
		}
	}
}
