/*
 * Builds query parameters for an event search, either from free text or from a feed category with
 * the wildcard query, plus an optional nearby() geo filter. Newtonsoft still serializes private
 * members tagged JsonProperty, so perPage, geoFilter, categoryFilter and sort are sent along with
 * the public fields.
 */
using System.Globalization;
using Newtonsoft.Json;
using ObneRia.Core.Models;

namespace ObneRia.Core.Models
{
	public class EventGetRequest
	{
		public EventGetRequest(string SearchText, int LoadCount, Location Location = null)
		{
			this.q = SearchText;
			// LoadCount counts pages already loaded, so page is one-based: LoadCount 0 requests
			// page 1, and LoadCount 2 requests page 3.
			this.page = LoadCount + 1;
			if (Location != null)
			{
				// Invariant-culture formatting: the decimal separator inside nearby() is always a dot,
				// whatever the device locale.
				this.geoFilter = string.Format(CultureInfo.InvariantCulture, "nearby({0}, {1})", Location.latitude, Location.longitude);
			}
		}
		public EventGetRequest(FeedTypeCategory feedTypeCategory, int LoadCount, Location Location = null)
		{
			this.q = "*";
            this.page = LoadCount + 1;
            if (Location != null)
            {
                this.geoFilter = string.Format(CultureInfo.InvariantCulture, "nearby({0}, {1})", Location.latitude, Location.longitude);
            }
			this.categoryFilter = feedTypeCategory.ItemQueryPath;
		}
		public string q { get; set; }
		public int page { get; set; }
		public bool showPerformers { get; set; }
		public bool showVenues { get; set; }
		[JsonProperty("categoryFilter")]
		private string categoryFilter { get; }
		[JsonProperty("perPage")]
		private int perPage { get { return 10; } }
        [JsonProperty("geoFilter")]
		private string geoFilter { get; set; }
		/// <summary>
		/// sort is "-distance" only when a geo filter was set, and null otherwise.
		/// </summary>
		[JsonProperty("sort")]
		private string sort { get {
                if (!string.IsNullOrEmpty(this.geoFilter))
                {
					return "-distance";
				}
				return null;
			}}
	}
}
