using System;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// Maps a discounted ticket listing; PriceSlash is read beside Price as the higher amount
    /// before the discount.
    /// </summary>
    public class DiscountTicket
    {
        /// <summary>
		/// Gets or sets the name of the event.
		/// </summary>
		/// <value>The name of the event.</value>
		[JsonProperty("name")]
        public string EventName  { get; set; }

        /// <summary>
        /// Gets or sets the name of the venue.
        /// </summary>
        /// <value>The name of the venue.</value>
        [JsonProperty("venueName")]
        public string VenueName  { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        [JsonProperty("date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the tg price slash.
        /// </summary>
        /// <value>The tg price slash.</value>
        [JsonProperty("tgPriceSlash")]
        public double PriceSlash { get; set; }

        /// <summary>
        /// Gets or sets the tg price.
        /// </summary>
        /// <value>The tg price.</value>
        [JsonProperty("tgPrice")]
        public double Price  { get; set; }

        /// <summary>
        /// Gets or sets the tg qty.
        /// </summary>
        /// <value>The tg qty.</value>
        [JsonProperty("tgQty")]
        public int Quantity  { get; set; }

        /// <summary>
        /// Gets or sets the name of the state.
        /// </summary>
        /// <value>The name of the state.</value>
        [JsonProperty("stateName")]
        public string StateName  { get; set; }

        /// <summary>
        /// Gets or sets the name of the city.
        /// </summary>
        /// <value>The name of the city.</value>
        [JsonProperty("cityName")]
        public string CityName  { get; set; }

        /// <summary>
        /// Gets or sets the tg user section.
        /// </summary>
        /// <value>The tg user section.</value>
        [JsonProperty("tgUserSec")]
        public string UserSection { get; set; }

        /// <summary>
        /// Gets or sets the tg user row.
        /// </summary>
        /// <value>The tg user row.</value>
        [JsonProperty("tgUserRow")]
        public string UserRow  { get; set; }
    }
}
