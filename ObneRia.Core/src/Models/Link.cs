namespace ObneRia.Core.Models
{
    /// <summary>
    /// An entry of an account object's "_links" list (addresses, cards, orders, checkout). The app
    /// only carries and stores these lists and reads nothing from them.
    /// </summary>
    public class Link
    {
    }
}
