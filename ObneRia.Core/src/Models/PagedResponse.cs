/*
 * A generic page of search results, where X is the link item type and Y the result item type,
 * along with page counters, facets and spellcheck data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class PagedResponse<X,Y>
	{
		[JsonProperty("page")]
		public int Page { get; set; }
		[JsonProperty("count")]
		public int Count { get; set; }
		[JsonProperty("totalCount")]
		public int TotalCount { get; set; }
		[JsonProperty("_links")]
		public List<X> Links { get; set; }
		[JsonProperty("facets")]
		public List<Facet> Facets { get; set; }
		[JsonProperty("results")]
		public List<Y> Results { get; set; }
		[JsonProperty("spellcheck")]
		public SpellCheckResultSet SpellCheckResultSet { get; set; }
	}
}
