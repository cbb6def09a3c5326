namespace ObneRia.Core.ViewModels
{
    /// <summary>
    /// A row of the recent search list on the suggestions screen.
    /// </summary>
    public interface IRecentSearchHistoryViewModel
    {
    }
}
