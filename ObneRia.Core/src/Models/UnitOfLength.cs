namespace ObneRia.Core.Models
{
    /// <summary>
    /// A unit for distances computed in statute miles; ConvertFromMiles gives the distance in this
    /// unit, e.g. Kilometers turns 1 mile into 1.609344.
    /// </summary>
    public class UnitOfLength
    {
        public static UnitOfLength Kilometers = new UnitOfLength(1.609344);

        readonly double fromMilesFactor;

        UnitOfLength(double fromMilesFactor)
        {
            this.fromMilesFactor = fromMilesFactor;
        }

        public double ConvertFromMiles(double input)
        {
            return input * fromMilesFactor;
        }
    }
}
