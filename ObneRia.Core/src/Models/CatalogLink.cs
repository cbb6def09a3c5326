namespace ObneRia.Core.Models
{
    /// <summary>
    /// An entry of a catalog object's "_links" list. The app only carries these lists along and
    /// reads nothing from them.
    /// </summary>
    public class CatalogLink
    {
    }
}
