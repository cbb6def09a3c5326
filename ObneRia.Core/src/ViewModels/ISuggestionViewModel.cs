using System;

namespace ObneRia.Core.ViewModels
{
    public enum SuggestionViewModelType
    {
        Performers,
        Venues,
        Event,
        EventWithHeader,
        // The names the Droid suggestion adapters and view holders use.
        EventGrid = Event,
        Performer = Performers,
        Artist = Performers,
        Venue = Venues
    }
}
