/*
 * Feed entries and the responses that wrap them. FeedItem keeps the name exactly as received and
 * decodes HTML entities only when Name is read. Name is JsonIgnore, so only the encoded form is
 * serialized.
 */
using System;
using System.Net;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class FeedItem : IFeedType, IJsonSerializable
	{
		[JsonProperty("imageUrl")]
		public string ImageUrl { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("date")]
		public DateTime Date { get; set; }

		[JsonProperty("name")]
		public string EncodeName { get; set; }

		/// <summary>
		/// Decoded on every read, so "Rock &amp;amp; Roll" comes back as "Rock &amp; Roll".
		/// </summary>
		[JsonIgnore]
		public string Name { get { return WebUtility.HtmlDecode(EncodeName); } }

		[JsonProperty("link")]
		public string Link { get; set; }

        public FeedItem() {}
	}

	public class FeedItemResponseAbstract
	{
		[JsonProperty("feedItems")]
		public System.Collections.Generic.List<IFeedType> FeedItems { get; set; }

		/// <summary>
		/// Has no JsonProperty, so Json.NET matches it by the member name "Type".
		/// </summary>
		public string Type { get; set; }
	}

	public class FeedItemResponse
	{
		[JsonProperty("feedItems")]
		public System.Collections.Generic.List<FeedItem> FeedItems { get; set; }

		public string Type { get; set; }
	}
}
