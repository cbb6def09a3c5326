/*
 * Describes an event as read from JSON and as stored in SQLite, where nested objects are kept as
 * text blobs. It can also be built from a FeedItem, which fills only the id, CurrentDate, image
 * URL and display strings. Each Display* getter returns its stored string when one is set, and
 * otherwise composes one from Text, Date, Venue, City, StateProvince and Country. Those nested
 * objects must therefore be present whenever the matching stored string is empty. Most Display*
 * properties carry JsonProperty, so serializing an event writes out the computed strings, and
 * reading that JSON back stores them as fixed values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Globalization;
using ObneRia.Core.HelperClasses;

namespace ObneRia.Core.Models
{
	public class Event
	{
		public Event()
		{
		}

		/// <summary>
		/// Date and every nested object stay null here. If feedItem.Name or Description is empty,
		/// the matching getter falls back to Text or Venue and dereferences null.
		/// </summary>
		public Event(FeedItem feedItem)
		{
			DisplayName = feedItem.Name;
			// The day number is written without a leading zero, for example "8".
			DisplayDayOfTheMonth = feedItem.Date.Day.ToString();
            DisplayEventTimeAndLocation = feedItem.Description;
			DisplayLocation = feedItem.Description;
			// "MMM" here follows the current culture, while the DisplayMonth fallback uses the
			// invariant culture, so the two can differ on a non-English device.
			DisplayMonth = feedItem.Date.ToString("MMM").ToUpper();
			DisplayImageUrl = feedItem.ImageUrl;
			// Link must hold a decimal integer; anything else makes int.Parse throw, and no event
			// is built.
			Id = int.Parse(feedItem.Link);
			// Set explicitly because Date stays null, and the CurrentDate getter would otherwise
			// read Date.Datetime.
			CurrentDate = feedItem.Date;
            // For 19:30 on a Friday the 8th of March under an English culture, this gives "Friday,
            // MAR 08 @ 7:30 PM". DayOfWeek prints its enum name, which does not change with
            // culture.
            DisplayDateAndTime = string.Format("{0}, {1} {2} @ {3}",
                feedItem.Date.DayOfWeek,
                feedItem.Date.ToString("MMM").ToUpper(),
                feedItem.Date.ToString("dd"),
                feedItem.Date.ToString("h:mm tt").ToUpper());
		}


        /// <summary>
        /// Not AutoIncrement: the key comes from JSON or the feed link, so two events with the same
        /// id map to one row.
        /// </summary>
        [PrimaryKey]
        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// SQLiteNetExtensions serializes each TextBlob member to text under the named property, so
        /// a nested object is saved in one text column instead of a related table.
        /// </summary>
        [JsonProperty("date")]
        [TextBlob("DateBlobbed")]
        public Date Date { get; set; }

        [JsonProperty("endDate")]
        [TextBlob("EndDateBlobbed")]
        public Date EndDate { get; set; }

        [JsonProperty("isMultiDayEvent")]
        public bool IsMultiDayEvent { get; set; }

        [JsonProperty("isTest")]
        public bool IsTest { get; set; }

        [JsonProperty("text")]
        [TextBlob("TextBlobbed")]
        public LocalizedEventText Text { get; set; }

        [JsonProperty("geoLocation")]
        [TextBlob("GeoLocationBlobbed")]
        public GeoLocation GeoLocation { get; set; }

        [JsonProperty("distance")]
        public double Distance { get; set; }

        [JsonProperty("salesRank")]
        public double SalesRank { get; set; }

        [JsonProperty("_links")]
        [TextBlob("LinksBlobbed")]
        public List<CatalogLink> Links { get; set; }

        [JsonProperty("_metadata")]
        [TextBlob("MetaDataBlobbed")]
        public EventMetadata MetaData { get; set; }

        [JsonProperty("country")]
        [TextBlob("CountryBlobbed")]
        public CountryEmbedded Country { get; set; }

        [JsonProperty("stateProvince")]
        [TextBlob("StateProvinceBlobbed")]
        public StateProvinceEmbedded StateProvince { get; set; }

        [JsonProperty("city")]
        [TextBlob("CityBlobbed")]
        public CityEmbedded City { get; set; }

        [JsonProperty("venue")]
        [TextBlob("VenueBlobbed")]
        public VenueEmbedded Venue { get; set; }

        [JsonProperty("defaultCategory")]
        [TextBlob("DefaultCategoryBlobbed")]
        public CategoryEmbedded DefaultCategory { get; set; }

        [JsonProperty("performers")]
        [TextBlob("PerformersBlobbed")]
        public List<Performer> Performers { get; set; }

        [JsonProperty("lowPrice")]
        [TextBlob("LowPriceBlobbed")]
        public Price LowPrice { get; set; }

        [JsonProperty("eventPriority")]
        public int EventPriority { get; set; }

        [JsonProperty("createdAt")]
        public string CreatedAt { get; set; }

        [JsonProperty("updatedAt")]
        public string UpdatedAt { get; set; }

        [JsonProperty("version")]
        public long Version { get; set; }

        [JsonProperty("uriComponent")]
        public string UriComponent { get; set; }

        [JsonProperty("uriComponentHistory")]
        [TextBlob("UriComponentHistoryBlobbed")]
        public List<string> UriComponentHistory { get; set; }


        [JsonIgnore]
        private string displayName;
        [JsonProperty("displayName")]
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(displayName))
                {
                    // Throws if Text is null.
                    return Text.Name;
                }
                else
                {
                    return displayName;
                }
            }
            set
            {
                displayName = value;
            }
        }

        [JsonIgnore]
        private string displayMonth;
        [JsonProperty("displayMonth")]
        public string DisplayMonth
        {
            get
            {
                if (string.IsNullOrEmpty(displayMonth))
                {
                    // The invariant culture keeps the abbreviation in English, for example "MAR",
                    // whatever the device language is.
                    return Date.Datetime.ToString("MMM", CultureInfo.InvariantCulture).ToUpper();
                }
                else
                {
                    return displayMonth;
                }
            }
            set
            {
                displayMonth = value;
            }
        }

        [JsonIgnore]
        private string displayImageUrl;
        [JsonProperty("displayImageUrl")]
        public string DisplayImageUrl
        {
            get
            {
                // Has no fallback, so it stays null unless something sets it.
                return displayImageUrl;
            }
            set
            {
                displayImageUrl = value;
            }
        }

        [JsonIgnore]
        private string displayDayOfTheMonth;
        [JsonProperty("displayDayOfTheMonth")]
        public string DisplayDayOfTheMonth
        {
            get
            {
                if (string.IsNullOrEmpty(displayDayOfTheMonth))
                {
                    // Uses the same unpadded day number as the FeedItem constructor.
                    return Date.Datetime.Day.ToString();
                }
                else
                {
                    return displayDayOfTheMonth;
                }
            }
            set
            {
                displayDayOfTheMonth = value;
            }
        }

        [JsonIgnore]
        private string displayEventTimeAndLocation;
        [JsonProperty("displayEventTimeAndLocation")]
        public string DisplayEventTimeAndLocation
        {
            get
            {
                if (string.IsNullOrEmpty(displayEventTimeAndLocation))
                {
					string localized = "";

					// US events show the state name passed through StateNameShortener. Venue, City
					// and StateProvince must all be non-null here.
					if (Country != null && !string.IsNullOrEmpty(Country.AlphaCode) && Country.AlphaCode == "US")
					{
						localized = $"{Venue.Text.Name}, {City.Text.Name}, {StateNameShortener.GetStateByName(StateProvince.Text.Name)}";
					}
					else if (Country != null && !string.IsNullOrEmpty(Country.AlphaCode))
					{
						// Other countries with a non-empty code show that code after the city.
						localized = $"{Venue.Text.Name}, {City.Text.Name}, {Country.AlphaCode}";
					}
					else {
						// With no country or an empty code, only the venue and city are shown.
						localized = $"{Venue.Text.Name}, {City.Text.Name}";                    
					}

					// The time comes first, for example "7:30 PM - <venue>, <city>, <code>". The
					// time format follows the current culture.
					return string.Format("{0} - {1}", Date.Datetime.ToString("h:mm tt"), localized);
                }
                else
                {
                    return displayEventTimeAndLocation;
                }
            }
            set
            {
                displayEventTimeAndLocation = value;
            }
        }

        [JsonIgnore]
        private string displayLocation;
        [JsonProperty("displayLocation")]
        public string DisplayLocation
        {
            get
            {
                if (string.IsNullOrEmpty(displayLocation))
                {
					string localized = "";

					// Builds the same location text as DisplayEventTimeAndLocation, but without
					// the time prefix.
					if (Country != null && !string.IsNullOrEmpty(Country.AlphaCode) && Country.AlphaCode == "US")
					{
						localized = $"{Venue.Text.Name}, {City.Text.Name}, {StateNameShortener.GetStateByName(StateProvince.Text.Name)}";
					}
					else if (Country != null && !string.IsNullOrEmpty(Country.AlphaCode))
					{
						localized = $"{Venue.Text.Name}, {City.Text.Name}, {Country.AlphaCode}";
					}
					else {
						localized = $"{Venue.Text.Name}, {City.Text.Name}";
					}

					return localized;
                }
                else
                {
                    return displayLocation;
                }
            }
            set
            {
                displayLocation = value;
            }
        }

        [JsonIgnore]
        private string displayDateAndTime;
        /// <summary>
        /// JsonIgnore, unlike the other Display* properties, so this string is not written to JSON
        /// and is rebuilt from Date after a round-trip.
        /// </summary>
        [JsonIgnore]
        public string DisplayDateAndTime
        {
            get
            {
                if (string.IsNullOrEmpty(displayDateAndTime))
                {
                return string.Format("{0}, {1} {2} @ {3}",
                    Date.Datetime.DayOfWeek,
                    Date.Datetime.ToString("MMM").ToUpper(),
                    Date.Datetime.ToString("dd"),
                    Date.Datetime.ToString("h:mm tt").ToUpper());
                }
                else
                {
                    return displayDateAndTime;
                }
            }
            set
            {
                displayDateAndTime = value;
            }
        }

        [JsonIgnore]
        private DateTime currentDate;
        [JsonIgnore]
        public DateTime CurrentDate
        {
            get
            {
                // default(DateTime) serves as the unset marker, so assigning DateTime.MinValue
                // also falls through to Date.Datetime.
                if (currentDate == default(DateTime))
                {
                    return Date.Datetime;
                }
                return currentDate;
            }
            set
            {
                currentDate = value;
            }
        }

        /// <summary>
        /// Nullable, so null stays distinct from false and from 0. Both properties are left out of
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public bool? IsNearby { get; set; }

        [JsonIgnore]
        public double? CalculatedDistance { get; set; }
	}
}
