/*
 * Wraps one Event as a search result row, exposing its display fields and opening
 * EventDetailViewModel for it when tapped. Every data property reads the Event stored by Prepare,
 * so none can be read before Prepare runs.
 */
namespace ObneRia.Core.ViewModels
{
    using MvvmCross.Core.ViewModels;
    using System;
    using System.Threading.Tasks;
    using ObneRia.Core.Models;

    public class SearchEventResultViewModel : MvxViewModelExtended<Event>
    {
        private Event event_result;

        public int Id => event_result.Id;
        public DateTime Date => event_result.Date.Datetime;
        public string Description => event_result.DisplayLocation;
        public string DayOfTheMonth => event_result.DisplayDayOfTheMonth;
        public string Month => event_result.DisplayMonth;
        public string EventName => event_result.DisplayName;
        public string EventTimeAndLocation => event_result.DisplayEventTimeAndLocation;
        public string StartingPrice => event_result.LowPrice.Text.Formatted;
        /// <summary>
        /// SearchViewModel sets this on the first row of the nearby group and on the first row of
        /// the other group, and IsNearby tells which group that row starts.
        /// </summary>
        public bool IsFirst { get; set; }
        public bool IsNearby { get; set; }
        public IMvxAsyncCommand ViewEventDetailCommand { get; }

        public SearchEventResultViewModel()
        {
            this.ViewEventDetailCommand = new MvxAsyncCommand(this.ViewEventDetail);
        }

        public async Task ViewEventDetail()
        {
            TrackEvent(nameof(ViewEventDetail));
            await navigationService.Navigate<EventDetailViewModel, Event>(this.event_result);
        }

        public override void Prepare(Event parameter)
        {
            this.event_result = parameter;
            base.Prepare(parameter);
        }
    }
}
