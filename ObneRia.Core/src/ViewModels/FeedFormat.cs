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
        SingleEvent,
        // The formats the Droid main feed reads from its UI settings.
        Single = SingleEvent,
        Multi,
        Segmented,
        SegmentedFilter,
        FullScreenSegmented,
        CategoryFeed
    }
}
