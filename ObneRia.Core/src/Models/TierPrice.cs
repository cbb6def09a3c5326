namespace ObneRia.Core.Models
{
    /// <summary>
    /// Service fee in percent for ticket prices from StartPrice to EndPrice, both inclusive.
    /// </summary>
    public class TierPrice
    {
        public double StartPrice { get; set; }
        public double EndPrice { get; set; }
        public double ServiceFee { get; set; }
    }
}
