/*
 * Defines the JSON shapes for search suggestions: a container whose four properties bind to the
 * "events", "performers", "venues" and "cities" keys, a generic wrapper pairing a result list with
 * a total count, and one record per suggestion kind. Properties without a JsonProperty attribute
 * bind to JSON keys by name, and the image URLs on performer and venue suggestions are skipped by
 * the serializer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// Search suggestions. Events come as a paged response, while the other groups use
    /// SuggestionResults.
    /// </summary>
    public class SuggestionsResultSet
    {
        /// <summary>
        /// Events arrive as a PagedResponse of Event items with CatalogLink, not as
        /// SuggestionResults of EventSuggest, so this group pages differently from the other three.
        /// </summary>
        [JsonProperty("events")]
        public PagedResponse<CatalogLink, Event> Events { get; set; }

        [JsonProperty("performers")]
        public SuggestionResults<PerformerSuggest> Performers { get; set; }

        [JsonProperty("venues")]
        public SuggestionResults<VenueSuggest> Venues { get; set; }

        [JsonProperty("cities")]
        public SuggestionResults<CitySuggest> Cities { get; set; }
    }

    /// <summary>
    /// List of one kind of suggestion with the total count across all results.
    /// </summary>
    public class SuggestionResults<T> where T: ISuggestion
    {
        [JsonProperty("totalResultCount")]
        public int TotalResultCount { get; set; }
        [JsonProperty("results")]
        public List<T> Results { get; set; }
    }

    public class EventSuggest: ISuggestion
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// The date and the time come as separate fields, and the time stays a string that is never
        /// parsed.
        /// </summary>
        public DateTime date { get; set; }
        public string time { get; set; }
        public int weekday { get; set; }
        public List<Performer> performers { get; set; }
    }

    public class PerformerSuggest : ISuggestionWithImage
    {
        public int id { get; set; }
        public string name { get; set; }
        public int eventCount { get; set; }

        /// <summary>
        /// Not read from JSON, so it stays null until set in code.
        /// </summary>
        [JsonIgnore]
        public string ImageUrl { get; set; }
    }

    public class VenueSuggest : ISuggestionWithImage
    {
        public int id { get; set; }
        public string name { get; set; }
        public string city { get; set; }
        public string state  { get; set; }
        public string country { get; set; }
        public string postalCode { get; set; }

        /// <summary>
        /// Skipped by the serializer in both directions, as on PerformerSuggest.
        /// </summary>
        [JsonIgnore]
        public string ImageUrl { get; set; }
    }

    public class CitySuggest : ISuggestion
    {
        public int id { get; set; }
        public string name { get; set; }
        public string state { get; set; }
        public string country { get; set; }
        /// <summary>
        /// Cities are the only suggestion kind here that carries coordinates.
        /// </summary>
        public double latitude { get; set; }
        public double longitude { get; set; }
        public string postalCode { get; set; }
    }
}
