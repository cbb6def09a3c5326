/*
 * Models a search facet: a field name, a total count and its values. Each value has its own count
 * and catalog links, all read from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class Facet
	{
		[JsonProperty("fieldName")]
		public string FieldName { get; set; }

		[JsonProperty("count")]
		public int Count { get; set; }

		[JsonProperty("values")]
		public List<FacetValue> Values { get; set; }

		public Facet()
		{
		}
	}

	public class FacetValue
	{
		[JsonProperty("value")]
		public string Value { get; set; }

		[JsonProperty("count")]
		public int Count { get; set; }

		[JsonProperty("_links")]
		public List<CatalogLink> Links { get; set; }

		public FacetValue()
		{
		}
	}
}
