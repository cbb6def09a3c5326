/*
 * JSON shapes embedded in an event: country, state or province, city, venue, category and price.
 * Each carries localized text, and most carry catalog links. Categories nest through Ancestors, a
 * list of the same type, and a category can be turned into a FeedTypeCategory for feed navigation.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    public class CountryEmbedded
	{
		[JsonProperty("alphaCode")]
		public string AlphaCode { get; set; }

		[JsonProperty("text")]
		public LocalizedCountryText Text { get; set; }

		[JsonProperty("_links")]
		public List<CatalogLink> Links { get; set; }

	}

	/// <summary>
	/// State, city and venue reuse LocalizedEventText for their names, which the Event display
	/// getters read through Text.Name.
	/// </summary>
	public class StateProvinceEmbedded
	{
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("text")]
		public LocalizedEventText Text { get; set; }

		[JsonProperty("_links")]
		public List<CatalogLink> Links { get; set; }

	}

	public class CityEmbedded
	{
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("text")]
		public LocalizedEventText Text { get; set; }

		[JsonProperty("_links")]
		public List<CatalogLink> Links { get; set; }

	}

	public class VenueEmbedded
	{
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("text")]
		public LocalizedEventText Text { get; set; }

		[JsonProperty("_links")]
		public List<CatalogLink> Links { get; set; }

	}

	public class CategoryEmbedded
	{
		[JsonProperty("path")]
		public string Path { get; set; }

		[JsonProperty("depth")]
		public int Depth { get; set; }

		[JsonProperty("text")]
		public LocalizedCategoryText Text { get; set; }

		[JsonProperty("ancestors")]
		public List<CategoryEmbedded> Ancestors { get; set; }

		[JsonProperty("_links")]
		public List<CatalogLink> Links { get; set; }

        /// <summary>
        /// Copies Text.Name to Name and Path to ItemQueryPath, and leaves ImageURL and EventType at
        /// their defaults. Throws if Text is null.
        /// </summary>
        public FeedTypeCategory ToFeedTypeCategory()
        {
            return new FeedTypeCategory
            {
                Name = Text.Name,
                ItemQueryPath = Path
            };
        }
	}

	/// <summary>
	/// Value is numeric, while Text.Formatted holds the display string.
	/// </summary>
	public class Price
	{
		[JsonProperty("value")]
		public double Value { get; set; }

		[JsonProperty("currencyCode")]
		public string CurrencyCode { get; set; }

		[JsonProperty("text")]
		public LocalizedPriceText Text { get; set; }

	}
}
