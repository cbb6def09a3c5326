/*
 * Wraps an Event for display in a list of suggestions and opens its detail screen when activated.
 * Prepare stores the event, and each display property reads straight from it, so Prepare must run
 * before any of them are read. Type is set by whoever builds the suggestion list, letting items of
 * different kinds share ISuggestionViewModel.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public interface ISuggestionViewModel
    {
        SuggestionViewModelType Type { get; set; }
    }

    public class EventSuggestionViewModel : MvxViewModelExtended<Event>, ISuggestionViewModel
	{
		public SuggestionViewModelType Type { get; set; }

        public IMvxAsyncCommand ViewEventDetailCommand { get; }
        private Event event_result;

        public EventSuggestionViewModel(IMvxNavigationService navigationService)
		{
			ViewEventDetailCommand = new MvxAsyncCommand(ViewEventDetail);
		}

		/// <summary>
		/// The stored event is also what ViewEventDetail passes to EventDetailViewModel.
		/// </summary>
		public override void Prepare(Event parameter)
		{
			this.event_result = parameter;
			base.Prepare(parameter);
        }

        public async Task ViewEventDetail()
        {
	        TrackEvent("ViewEventDetail");
	        await navigationService.Navigate<Event>(typeof(EventDetailViewModel), event_result);
        }

        public int Id
        {
			get { return event_result.Id; }
        }

        public string DayOfTheMonth
		{
			get { return event_result.DisplayDayOfTheMonth; }
		}

		public DateTime Date
		{
			get { return event_result.Date.Datetime; }
		}

		public string Month
		{
			get { return event_result.DisplayMonth; }
        }
        /// <summary>
        /// Description returns the event's display location, not a separate description text.
        /// </summary>
        public string Description
        {
            get { return event_result.DisplayLocation; }
        }

        public string EventName
        {
            get { return event_result.DisplayName; }
        }

        public string EventTimeAndLocation
        {
            get { return event_result.DisplayEventTimeAndLocation; }
        }

        public string StartingPrice
        {
			// Shows the formatted text of the event's lowest price.
			get { return event_result.LowPrice.Text.Formatted; }
        }
	}
}
