/*
 * Deserialization target for one JSON date block: raw date and time strings, parsed DateTime and
 * DateTimeOffset, weekday number, localized text and a time zone name.
 */
using System;
using Newtonsoft.Json;

namespace ObneRia.Core.Models
{
	public class Date
	{
		/// <summary>
		/// Named DateSpecified because C# does not let a member share its enclosing class's name;
		/// JsonProperty still maps it to "date".
		/// </summary>
		[JsonProperty("date")]
		public string DateSpecified { get; set; }

		[JsonProperty("time")]
		public string Time { get; set; }

		[JsonProperty("datetime")]
		public DateTime Datetime { get; set; }

		[JsonProperty("datetimeOffset")]
		public DateTimeOffset DatetimeOffset { get; set; }

		[JsonProperty("weekday")]
		public int Weekday { get; set; }

		[JsonProperty("text")]
		public LocalizedDateTimeText Text { get; set; }

		[JsonProperty("timeZone")]
		public string TimeZone { get; set; }

	}
}
