/*
 * Gets search suggestions from the backend's SearchSuggestionV2 method, reusing the event search
 * request with two flags added.
 */
using System.Threading.Tasks;
using ObneRia.Core.Models;

namespace ObneRia.Core.Services
{
    public class SearchSuggestionService : BaseService<SuggestionsResultSet>, ISearchSuggestionService
    {
        public SearchSuggestionService(IBackendService backendService)
            : base(backendService)
        {
        }

        public override string BasePath => "rpc/";
        public override string CollectionName => "suggestion";

        /// <summary>
        /// Performers and venues are both included unless a caller turns them off. The text, count
        /// and location go into an EventGetRequest.
        /// </summary>
        public async Task<SuggestionsResultSet> GetSuggestions(string SearchText, int LoadCount, Location Location, bool showPerformers = true, bool showVenues = true)
        {
            var request = new EventGetRequest(SearchText, LoadCount, Location);
            request.showVenues = showVenues;
            request.showPerformers = showPerformers;
            return await PostAsync("SearchSuggestionV2", request);
        }
    }

    public class GetSearchSuggestionRequest
    {
        public GetSearchSuggestionRequest(string query)
        {
            this.query = query;
        }

        public string query { get; set; }
    }
}
