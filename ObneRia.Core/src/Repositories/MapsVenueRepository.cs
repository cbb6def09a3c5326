/*
 * Finds stored venues within a radius using the spherical law of cosines. The test runs in SQL
 * against the SINLAT, COSLAT, SINLNG and COSLNG columns of MapVenue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using ObneRia.Core.Models;

namespace ObneRia.Core.Repositories
{
	public class MapsVenueRepository : BaseRepository<MapVenue>, IMapsVenueRepository
	{
		public MapsVenueRepository()
		{
		}

		///<summary>
		/// convert meters to the cosine of the central angle on the earth's sphere, which the distance query compares against
		///</summary>
		public static double convertMetersToPartials(double meters)
		{
			// Meters become kilometres, and dividing by the 6371 km Earth radius gives the angle
			// in radians. For example, 10000 m gives about 0.00157 rad, whose cosine is about
			// 0.9999988.
			return Math.Cos(meters / 1000.0 / (double)(6371));
		}

		public static double deg2rad(double deg)
		{
			return (deg * Math.PI / 180.0);
		}

		/// <summary>
		/// A venue is in range when sin·sin + cos·cos·cos(Δlongitude) exceeds the limit, since a
		/// smaller angle has a larger cosine. cos(Δlongitude) is expanded into the two column
		/// products.
		/// </summary>
		public static string buildDistanceQuery(double latitude, double longitude, double distanceAllowed)
		{
			double cosOfLatitude = Math.Cos(deg2rad(latitude));
			double sinOfLatitude = Math.Sin(deg2rad(latitude));
			double cosOfLongitude = Math.Cos(deg2rad(longitude));
			double sinOfLongitude = Math.Sin(deg2rad(longitude));
			double restrictionRadisuOnSphere = convertMetersToPartials(distanceAllowed);
			// Invariant culture keeps '.' as the decimal separator in the SQL text on any device
			// locale.
			string buildSQLQuery = string.Format(CultureInfo.InvariantCulture,
			                                           "SELECT * FROM MapVenue WHERE {0} * SINLAT + {1} * COSLAT * (COSLNG * {2} + SINLNG * {3}) > {4};",
													   sinOfLatitude,
													   cosOfLatitude,
													   cosOfLongitude,
													   sinOfLongitude,
													   restrictionRadisuOnSphere);

			return buildSQLQuery;
		}

		public async Task<List<MapVenue>> GetVenuesByLocation(Location location, int withinMeters)
		{
			
			var buildSQLQuery = buildDistanceQuery(location.latitude, location.longitude, withinMeters);
			return await QueryWithSQL(buildSQLQuery);
		}
	}
}
