/*
 * Top-level feed type: a display name, an enum type, a query method string, and the list of
 * categories shown under it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class FeedType : IFeedType, IJsonSerializable
	{
		[JsonProperty("typeName")]
		public string TypeName { get; set; }

		[JsonProperty("type")]
		public MainFeedType Type { get; set; }

		[JsonProperty("queryMethod")]
		public string QueryMethod { get; set; }

		/// <summary>
		/// A public field rather than a property; Json.NET still maps it through JsonProperty.
		/// </summary>
		[JsonProperty("feedTypeCategories")]
        public List<FeedTypeCategory> FeedTypeCategories;

	}

}
