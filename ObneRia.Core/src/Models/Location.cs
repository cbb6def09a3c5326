/*
 * A saved location row in SQLite with an auto-incremented key. ToString joins its city, region and
 * country, and DistanceBetween computes the great-circle distance between two locations.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace ObneRia.Core.Models
{
	public class Location
	{
        public Location()
        {
            latitude = 0.0;
            longitude = 0.0;
        }
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string region_code { get; set; }
		public string city { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
		public string country_code { get; set; }

        [JsonIgnore]
        public bool isDefault { get; set; }

		/// <summary>
		/// "Austin", "TX" and "US" give "Austin, TX, US". An empty city and region give just the
		/// country code.
		/// </summary>
		public override string ToString()
		{
			string location = "";
			if (!string.IsNullOrEmpty(city))
			{
				location += string.Format("{0}, ", city);
			}

			if (!string.IsNullOrEmpty(region_code))
			{
				location += string.Format("{0}, ", region_code);
			}

			location += country_code;

			return location;
		}


        /// <summary>
        /// Uses the spherical law of cosines on degrees converted to radians, then converts the
        /// central angle to miles.
        /// </summary>
        public static double DistanceBetween(Location locationOne, Location locationTwo, UnitOfLength unitOfLength)
        {
            double theta = locationOne.longitude - locationTwo.longitude;

            double degToRad = Math.PI * locationOne.latitude / 180.0;
            double targetToRad = Math.PI * locationTwo.latitude / 180.0;
            double sinOne = Math.Sin(degToRad);
            double sinTwo = Math.Sin(targetToRad);
            double cosOne = Math.Cos(degToRad);
            double cosTwo = Math.Cos(targetToRad);

            double cosTheta = Math.Cos(Math.PI * theta / 180.0);

            double distance = ( sinOne * sinTwo) + (cosOne * cosTwo * cosTheta);
            // Rounding can push the cosine just past ±1 for identical or opposite points, and Acos
            // would then return NaN, so the value is clamped first.
            distance = Math.Acos(Math.Max(-1.0, Math.Min(1.0, distance)));

            distance = distance * 180.0 / Math.PI;

            // Each degree is 60 nautical miles, and ×1.1515 converts to statute miles. Points one
            // degree of latitude apart give 60 × 1.1515 = 69.09.
            distance = distance * 60 * 1.1515;

            return unitOfLength.ConvertFromMiles(distance);
        }
	}
}
