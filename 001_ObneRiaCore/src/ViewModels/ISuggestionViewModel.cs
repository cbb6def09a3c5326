using System;

namespace ObneRia.Core.ViewModels
{
    public enum SuggestionViewModelType
    {
        Performers,
        Venues,
        Event,
        EventWithHeader
    }


    /// <summary>
    /// Type lets a list choose how to render each suggestion row.
    /// </summary>
    public interface ISuggestionViewModel
    {
        SuggestionViewModelType Type { get; }
    }
}
