/*
 * Tracks the device position and the location permission, and broadcasts changes as MvvmCross
 * messages. On iOS an MvxLocationWatcher delivers positions; on any other OS the Geolocator plugin
 * does, with its events mapped onto the same OnLocation and OnError handlers. Each handler writes
 * the latest state into the static MobileLocationInfo, which LocationService reads. It then
 * publishes a GeoLocationChangedMessage, GeoLocationFailedMessage or
 * LocationPermissionChangedMessage for subscribers. On the non-iOS path, Start is what begins
 * listening.
 */
using System;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Repositories;
using MvvmCross.Platform;
using MvvmCross.Plugins.Location;
using MvvmCross.Plugins.Messenger;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;

namespace ObneRia.Core.Services
{
    /// <summary>
    /// Carries the new position to subscribers; GeoLocation is set only at construction.
    /// </summary>
    public class GeoLocationChangedMessage : MvxMessage
    {
        public GeoLocationChangedMessage(object sender, MvxGeoLocation geoLocation) : base(sender)
        {
            GeoLocation = geoLocation;
        }

        public MvxGeoLocation GeoLocation { get; private set; }
    }

    public class GeoLocationFailedMessage : MvxMessage
    {
        public GeoLocationFailedMessage(object sender, MvxLocationError error) : base(sender)
        {
            this.LocationError = error;
        }

        public MvxLocationError LocationError { get; set; }
    }

    public class LocationPermissionChangedMessage : MvxMessage
    {
        public LocationPermissionChangedMessage(object sender, MvxLocationPermission locationPermission) : base(sender)
        {
            LocationPermission = locationPermission;
        }

        public MvxLocationPermission LocationPermission { get; private set; }
    }

    public class SearchEventsChangedMessage : MvxMessage
    {
        public SearchEventsChangedMessage(object sender) : base(sender)
        {
        }
    }

    public class TicketDataChangedMessage : MvxMessage
    {
        public TicketDataChangedMessage(object sender) : base(sender)
        {
        }
    }

    public class MobileLocationService : IMobileLocationService
    {
        readonly IBackendCredentialRepository credentialRepository;
        readonly IMvxLocationWatcher locationWatcher;
        readonly IGeolocator geolocator;
        readonly IMvxMessenger messenger;
        readonly IPermissions permissions;

        public MobileLocationService(IBackendCredentialRepository credentialRepository, IMvxLocationWatcher locationWatcher, IGeolocator geolocator, IMvxMessenger messenger, IPermissions permissions)
        {
            this.credentialRepository = credentialRepository;
            this.locationWatcher = locationWatcher;
            this.messenger = messenger;
            this.geolocator = geolocator;
            this.permissions = permissions;

            // On iOS the constructor starts the watcher only when a permission state was stored
            // earlier; if the stored state is Unknown, nothing is set up here. Other platforms
            // only attach their handlers here and begin listening in Start.
            if (SessionInfo.CurrentOS == OS.iOS)
            {
                if (this.credentialRepository.iOSLocationPermission != MvxLocationPermission.Unknown)
                {
                    setUpIOS();
                }
            }
            else
            {
                setUpAndroid();
            }
        }

        /// <summary>
        /// Starts the iOS watcher with coarse accuracy, foreground tracking and a 5000 m movement
        /// threshold, so smaller movements raise no update. Each permission change is stored in the
        /// repository and in MobileLocationInfo before the message is published, so subscribers
        /// that read either one see the new value.
        /// </summary>
        public void setUpIOS()
        {
            locationWatcher.Start(
                new MvxLocationOptions
                {
                    MovementThresholdInM = 5000,
                    Accuracy = MvxLocationAccuracy.Coarse,
                    TrackingMode = MvxLocationTrackingMode.Foreground
                },
                OnLocation,
                OnError
            );

            locationWatcher.OnPermissionChanged += (sender, e) =>
            {
                this.credentialRepository.iOSLocationPermission = e.Value;
                MobileLocationInfo.CurrentLocationPermission = e.Value;

                var locationPermissionChangedMessage = new LocationPermissionChangedMessage(this, e.Value);

                this.messenger.Publish(locationPermissionChangedMessage);
            };
        }

        /// <summary>
        /// Wraps each Geolocator position in an MvxGeoLocation that carries only latitude and
        /// longitude. Every position error is reported as ServiceUnavailable, whatever its cause.
        /// </summary>
        private void setUpAndroid()
        {
            geolocator.DesiredAccuracy = 50;

            geolocator.PositionChanged +=
                        (sender, e) => { OnLocation(new MvxGeoLocation { Coordinates = new MvxCoordinates { Latitude = e.Position.Latitude, Longitude = e.Position.Longitude } }); };

            geolocator.PositionError += (sender, e) => { OnError(new MvxLocationError(MvxLocationErrorCode.ServiceUnavailable)); };
        }

        private void OnLocation(MvxGeoLocation location)
        {
            MobileLocationInfo.CurrentGeoLocation = location;

            var geoLocationChangedMessage = new GeoLocationChangedMessage(this, location);
            messenger.Publish(geoLocationChangedMessage);
        }

        private void OnError(MvxLocationError error)
        {
            // The failure flag is set before publishing, and neither handler in this class clears
            // it.
            MobileLocationInfo.CurrentLocationDetectionFailed = true;

            var geoLocationFailedMessage = new GeoLocationFailedMessage(this, error);
            messenger.Publish(geoLocationFailedMessage);

            Mvx.Error("Seen location error {0}", error.Code);
        }

        /// <summary>
        /// Checks the location permission and asks for it if it is not yet granted; the request
        /// result replaces the status only when it holds a LocationWhenInUse entry. If permission
        /// is granted and geolocation is enabled, it marks the permission Granted, stores the
        /// status string, publishes the change and starts listening at most every 10 seconds or 10
        /// metres, without heading. A status of Unknown with geolocation enabled changes nothing,
        /// and any other outcome marks the permission Denied.
        /// </summary>
        public async Task Start()
        {
            var status = await permissions.CheckPermissionStatusAsync(Permission.Location);
            if (status != PermissionStatus.Granted)
            {
                var results = await permissions.RequestPermissionsAsync(Permission.Location);
                if (results.ContainsKey(Permission.LocationWhenInUse))
                    status = results[Permission.LocationWhenInUse];
            }

            if (status == PermissionStatus.Granted && geolocator.IsGeolocationEnabled)
            {
                MobileLocationInfo.CurrentLocationPermission = MvxLocationPermission.Granted;

                var locationPermissionChangedMessage = new LocationPermissionChangedMessage(this, MvxLocationPermission.Granted);

                credentialRepository.AndroidLocationPermission = status.ToString();

                messenger.Publish(locationPermissionChangedMessage);

                await geolocator.StartListeningAsync(TimeSpan.FromSeconds(10), 10, false, null);
            }
            else
            if (status != PermissionStatus.Unknown || !geolocator.IsGeolocationEnabled)
            {
                MobileLocationInfo.CurrentLocationPermission = MvxLocationPermission.Denied;

                var locationPermissionChangedMessage = new LocationPermissionChangedMessage(this, MvxLocationPermission.Denied);

                // The denial is published on every start, so a feed waiting for the permission loads;
                // the stored status becomes Denied unless it already is or cannot be read.
                messenger.Publish(locationPermissionChangedMessage);
                if (Enum.TryParse(credentialRepository.AndroidLocationPermission, out PermissionStatus permissionStatus))
                {
                    if (permissionStatus != PermissionStatus.Denied)
                    {
                        credentialRepository.AndroidLocationPermission = PermissionStatus.Denied.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether updates are running by asking whichever source the constructor chose for
        /// this OS.
        /// </summary>
        public bool HasStarted
        {
            get
            {
                if (SessionInfo.CurrentOS == OS.iOS)
                    return locationWatcher.Started;
                else
                    return geolocator.IsListening;
            }
        }
    }
}
