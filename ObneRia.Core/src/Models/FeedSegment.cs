using System.Collections.Generic;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// A top-level tab of the main feed, made of segments; the JSON keys match the property names.
    /// </summary>
    public class FeedSegment
    {
        public string Name { get; set; }
        public List<Segment> Segments { get; set; }
    }
}
