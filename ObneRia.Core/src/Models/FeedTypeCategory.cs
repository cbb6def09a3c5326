/*
 * Plain holder for a category's name, image URL, query path and event type.
 */
namespace ObneRia.Core.Models
{
    public class FeedTypeCategory
    {
        public string Name { get; set; }
        public string ImageURL { get; set; }
        public string ItemQueryPath { get; set; }

		public MainFeedType EventType { get; set; }
    }
}
