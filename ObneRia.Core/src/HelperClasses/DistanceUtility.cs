/*
 * Wraps each coordinate pair in a Location and passes both to Location.DistanceBetween, asking for
 * kilometres.
 */
using ObneRia.Core.Models;

namespace ObneRia.Core.HelperClasses
{
    /// <summary>
    /// Distance in kilometres between two coordinates, through Location.DistanceBetween.
    /// </summary>
    public static class DistanceUtility
    {
        public static double DistanceTo(double latitudeOne, double longitudeOne, double latitudeTwo, double longitudeTwo)
        {
            // No range check is made here, so latitude and longitude values go straight into
            // Location unchanged.
            return Location.DistanceBetween(
                new Location { latitude = latitudeOne, longitude = longitudeOne },
                new Location { latitude = latitudeTwo, longitude = longitudeTwo },
                UnitOfLength.Kilometers);
        }
    }
}
