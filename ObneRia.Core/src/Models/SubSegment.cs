namespace ObneRia.Core.Models
{
    /// <summary>
    /// The smallest feed unit; Type holds a FeedItemType name, and the whole object is posted back
    /// as elementId to fetch its items.
    /// </summary>
    public class SubSegment
    {
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
