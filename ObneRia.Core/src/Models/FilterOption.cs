using System.Collections.Generic;

namespace ObneRia.Core.Models
{
    /// <summary>
    /// The ticket filter of the event map page. The page sends it as JSON and gets it back when
    /// the user changes a filter; DeliveryTypeFilters holds the value of each delivery type kept.
    /// </summary>
    public class FilterOption
    {
        public List<string> DeliveryTypeFilters { get; set; } = new List<string>();
        public int MinPrice { get; set; }
        public int MaxPrice { get; set; }
        public QuantityFilter QuantityFilter { get; set; }
        public SortType SortType { get; set; }
    }

    /// <summary>
    /// The delivery types the map page offers for the event.
    /// </summary>
    public class DeliveryTypeFilters
    {
        public DeliveryTypeFilter ETickets { get; set; }
        public DeliveryTypeFilter InstantDownload { get; set; }
        public DeliveryTypeFilter LocalPickup { get; set; }
        public DeliveryTypeFilter MobileEntry { get; set; }
    }

    public class DeliveryTypeFilter
    {
        public bool IsAvailable { get; set; }
        public string value { get; set; }
    }

    /// <summary>
    /// One ticket quantity choice; Value 0 is "Any".
    /// </summary>
    public class QuantityFilter
    {
        public int Value { get; set; }
        public string DisplayValue { get; set; }
    }

    public class SortType
    {
        public string Name { get; set; }
    }

    public class TicketTypeFilter
    {
    }
}
