/*
 * Resolves the user's location, either from the device's latest position or from locally stored
 * data. It looks up places through the backend's "rpc/location" methods. GetLocation reads the
 * position that MobileLocationService writes into the static MobileLocationInfo. It converts that
 * position to a place with GetLocationFromCoordinates and saves the result as the stored default.
 * Search and coordinate lookups go to the backend, while saved and default locations come from the
 * injected repository.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Plugin.Geolocator.Abstractions;

namespace ObneRia.Core.Services
{
    public class LocationService : BaseService<Location>, ILocationService
    {
        readonly ILocationRepository locationRepository;

        public LocationService(IBackendService backendService, ILocationRepository locationRepository)
            : base(backendService)
        {
            this.locationRepository = locationRepository;
        }

        public override string BasePath => "rpc/";

        public override string CollectionName => "location";

        /// <summary>
        /// With fromCurrentLocation false, it only returns the stored default. Otherwise, a missing
        /// device position throws NotFoundServiceException. A cached CurrentLocation within 5 km of
        /// the new fix is returned with no backend call. For example, a fix 3 km away reuses the
        /// cache, while one 7 km away triggers a lookup whose result is cached and saved.
        /// </summary>
        public async Task<Location> GetLocation(bool fromCurrentLocation = false)
        {
            if (fromCurrentLocation)
            {
                if (MobileLocationInfo.CurrentGeoLocation == null) throw new NotFoundServiceException();

                var geoLocation = new Location();
                geoLocation.latitude = MobileLocationInfo.CurrentGeoLocation.Coordinates.Latitude;
                geoLocation.longitude = MobileLocationInfo.CurrentGeoLocation.Coordinates.Longitude;

                if (MobileLocationInfo.CurrentLocation != null)
                {
                    double distance = Location.DistanceBetween(MobileLocationInfo.CurrentLocation, geoLocation, UnitOfLength.Kilometers);
                    if (distance <= 5)
                        return MobileLocationInfo.CurrentLocation;
                }

                MobileLocationInfo.CurrentLocation = await GetLocationFromCoordinates(geoLocation);

                await SaveLocation(MobileLocationInfo.CurrentLocation);
                return MobileLocationInfo.CurrentLocation;
            }
            
            return await locationRepository.GetDefault();
        }

        public async Task<List<Location>> SearchLocation(string searchText)
        {
            return await PostAsync<List<Location>>("SearchLocation", new { searchText = searchText });
        }

        public async Task SaveLocation(Location location)
        {
            await locationRepository.SaveDefault(location);
        }

        public async Task<Location> GetLocationFromCoordinates(Location location)
        {
            // Coordinates are sent as strings built with ToString, using the invariant
            // culture's number format.
            var body = new { lat = location.latitude.ToString(CultureInfo.InvariantCulture), lon = location.longitude.ToString(CultureInfo.InvariantCulture) };
            return await PostAsync("GetLocationFromCoordinates", body);
        }

        async Task<Location> getDefaultLocation()
        {
            return await locationRepository.GetDefault();
        }

        public async Task<List<Location>> GetAllStoredLocations()
        {
            return await locationRepository.GetAll();
        }
    }
}
