/*
 * Stores one recent search text per SQLite row, with an auto-incremented key.
 */
using SQLite;

namespace ObneRia.Core.Models
{
    public class RecentSearchHistory
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string RecentSearchText{ get; set; }
    }
}
