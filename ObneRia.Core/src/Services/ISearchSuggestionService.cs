/*
 * Fetches search suggestions for text, count and Location; showPerformers and showVenues both
 * default to true.
 */
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public interface ISearchSuggestionService
    {
        Task<SuggestionsResultSet> GetSuggestions(string SearchText, int LoadCount, Location Location, bool showPerformers = true, bool showVenues = true);
    }
}
