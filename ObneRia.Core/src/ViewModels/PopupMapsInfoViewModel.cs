/*
 * Shows a popup with an event's name, date and location, and offers to open the venue in an
 * external maps app. Prepare picks the image source from the passed event. Initialize may replace
 * that event with a fully loaded copy when its performers are missing. ShowLocationAction shares
 * currentEvent and initializeFinished with Initialize and waits on them before it reads the venue
 * and coordinates.
 */
using System;
using System.Threading.Tasks;
using Plugin.ExternalMaps.Abstractions;
using PCLStorage;
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;
using Plugin.Geolocator;
using ObneRia.Core.Models;
using ObneRia.Core.HelperClasses;
using MvvmCross.Platform;
using System.Net.Http;
using MvvmCross.Core.ViewModels;
using ObneRia.Core.Services;

namespace ObneRia.Core.ViewModels
{
    public class PopupMapsInfoViewModel : MvxViewModelExtended<Event>
    {
        private Event currentEvent;
        private bool initializeFinished;
        public IMvxCommand ShowLocationActionCommand { get; }
        public IMvxCommand CustomCloseCommand { get; }

        public Event CurrentEvent
        {
            get
            {
                return currentEvent;
            }
        }

        readonly IExternalMaps externalMaps;
		readonly IOrderService orderService;
		readonly IEventImageService eventImageService;
        public PopupMapsInfoViewModel(IExternalMaps externalMaps, IOrderService orderService, IEventImageService eventImageService)
        {
            this.externalMaps = externalMaps;
			this.orderService = orderService;
			this.eventImageService = eventImageService;
            ShowLocationActionCommand = new MvxAsyncCommand(ShowLocationAction);
            CustomCloseCommand = new MvxCommand(CustomClose);
        }

        /// <summary>
        /// A display image URL takes priority. Only when there is none is the first performer's Id
        /// used as LinkId, and with neither, both keep their defaults.
        /// </summary>
        public override void Prepare(Event parameter)
        {
            currentEvent = parameter;
			if (!string.IsNullOrEmpty(currentEvent.DisplayImageUrl))
			{
				ImageUrl = currentEvent.DisplayImageUrl;
			}
			else if (currentEvent.Performers != null && currentEvent.Performers.Count > 0)
			{
				LinkId = currentEvent.Performers[0].Id;
			}
			base.Prepare(parameter);
        }

		public override async Task Initialize()
		{
			// Performers being null marks a partial event, so the full event is fetched and,
			// when the fetch returns one, replaces currentEvent.
			try
			{
				if (currentEvent.Performers == null)
				{
					var fetchedEvent = await ServiceUtility.ExecuteAsync(false, exec: () => orderService.GetEventById(CurrentEvent.Id));
					// If the fetch returns null, the partial event is kept, and LinkId stays unset
					// because its Performers is still null.
					if (fetchedEvent != null)
					{
						currentEvent = fetchedEvent;
					}
					if (currentEvent.Performers != null && currentEvent.Performers.Count > 0)
					{
						LinkId = currentEvent.Performers[0].Id;
					}
				}
			}
			finally
			{
				// Set in finally so that a failed fetch still ends the wait loop in
				// ShowLocationAction and the loading dialog is hidden.
				initializeFinished = true;
			}
		}

        /// <summary>
        /// These properties read CurrentEvent on each get, and Initialize raises no change for them
        /// when it swaps in the fetched event.
        /// </summary>
        public string EventName
        {
            get
            {
                return CurrentEvent.DisplayName;
            }
        }

        public string DateAndTime
        {
            get
            {
                return CurrentEvent.DisplayDateAndTime;
            }
        }

        public string EventTimeAndLocation
        {
            get
            {
                return CurrentEvent.DisplayLocation;
            }
        }

		private int linkId;
		public int LinkId
		{
			get
			{
				return linkId;
			}
			set
			{
				SetProperty(ref linkId, value);
			}
		}

		private string imageUrl;
		public string ImageUrl
		{
			get
			{
				return imageUrl;
			}
			set
			{
				SetProperty(ref imageUrl, value);
			}
		}

        private bool isDismiss;
        /// <summary>
        /// Closing is signalled only through IsDismiss; no navigation call is made here.
        /// </summary>
        private void CustomClose()
        {
            IsDismiss = true;
        }

        public bool IsDismiss
        {
            get
            {
                return isDismiss;
            }
            set
            {
                isDismiss = value;
                RaisePropertyChanged(() => IsDismiss);             
            }
        }

        private async Task ShowLocationAction()
		{
			await DialogsUtility.ShowLoadingAsync();
			// Waits for Initialize to finish loading performers, polling every 100 ms while the
			// loading dialog stays up, and stops once Initialize has finished.
			while (currentEvent.Performers == null && !initializeFinished)
			{
				// ConfigureAwait(true) resumes on the captured context, so the dialog calls after
				// the loop continue there.
				await Task.Delay(100).ConfigureAwait(true);
			}

			await DialogsUtility.HideLoadingAsync();
			string[] actionOptions = new string[] { "Show On Map" };
			var action = await DialogsUtility.ShowActionSheetAsync(null, actionOptions);

			// Navigation happens only when the sheet returns its single option and the event has
			// both a venue and coordinates; in any other case the action ends without doing
			// anything.
			if (currentEvent.Venue != null && currentEvent.GeoLocation != null && action != null && action == "Show On Map")
			{
				await externalMaps.NavigateTo(currentEvent.Venue.Text.Name, currentEvent.GeoLocation.Latitude,
				                              currentEvent.GeoLocation.Longitude, NavigationType.Default);
			}
		}
    }
}
