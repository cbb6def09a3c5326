using System.Collections.Generic;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// One feed section of a FeedSegment, split into sub-segments.
    /// </summary>
    public class Segment
    {
        public string Name { get; set; }
        public List<SubSegment> SubSegments { get; set; }
    }
}
