namespace ObneRia.Core.ViewModels
{
    /// <summary>
    /// Default is first, which matches the FeedFormat.Default optional argument in
    /// IFeedTypeService.
    /// </summary>
    public enum FeedFormat
    {
        Default,
        Tab,
        Footer,
        Tab_SingleEvent,
        Footer_SingleEvent,
        SingleEvent
    }
}
