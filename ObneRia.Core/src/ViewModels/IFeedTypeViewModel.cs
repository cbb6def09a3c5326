namespace ObneRia.Core.ViewModels
{
    /// <summary>
    /// A row of the customizable main feed: a single feed item or a feed type with its items.
    /// </summary>
    public interface IFeedTypeViewModel
    {
    }
}
