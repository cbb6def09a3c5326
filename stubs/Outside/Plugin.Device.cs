// Stand-in for the device plugins the app uses: Plugin.Geolocator, Plugin.ExternalMaps,
// Plugin.Permissions and Plugin.SecureStorage (CrossX.Current and the called members only).
// Position and location permission come from the same settings as the MvvmCross location watcher
// stand-in (OBNERIA_DEVICE_LAT / OBNERIA_DEVICE_LON, OBNERIA_DEVICE_LOCATION_PERMISSION); secure
// storage is a JSON file in the PCLStorage local folder, so values persist between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Plugins.Location;
using Newtonsoft.Json;
using Plugin.ExternalMaps.Abstractions;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;
using Plugin.SecureStorage.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        public Position Position { get; private set; }
    }

    public enum GeolocationError { PositionUnavailable, Unauthorized }

    public class PositionErrorEventArgs : EventArgs
    {
        public PositionErrorEventArgs(GeolocationError error)
        {
            Error = error;
        }

        public GeolocationError Error { get; private set; }
    }

    public class ListenerSettings
    {
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsListening { get; }
        bool IsGeolocationEnabled { get; }
        event EventHandler<PositionEventArgs> PositionChanged;
        event EventHandler<PositionErrorEventArgs> PositionError;
        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null);
    }
}

namespace Plugin.Geolocator
{
    /// <summary>
    /// Listening reports the device position once through PositionChanged, or PositionError
    /// (PositionUnavailable) when no position is set, or Unauthorized when permission is denied.
    /// With no position set, geolocation is off, as on a phone with location off.
    /// </summary>
    public class GeolocatorStandIn : IGeolocator
    {
        /// <summary>
        /// Stored but not used when listening in this stub.
        /// </summary>
        public double DesiredAccuracy { get; set; } = 100;
        public bool IsListening { get; private set; }
        public bool IsGeolocationEnabled => MvxLocationWatcher.DeviceLocation() != null;
        public event EventHandler<PositionEventArgs> PositionChanged;
        public event EventHandler<PositionErrorEventArgs> PositionError;

        /// <summary>
        /// All four arguments are ignored, and one event is raised synchronously before the task
        /// completes, with true returned even after an error. The Geolocator plugin keeps raising
        /// PositionChanged while listening.
        /// </summary>
        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            if (IsListening)
                return Task.FromResult(true);
            IsListening = true;

            var location = MvxLocationWatcher.DeviceLocation();
            if (MvxLocationWatcher.DevicePermission() == MvxLocationPermission.Denied)
                PositionError?.Invoke(this, new PositionErrorEventArgs(GeolocationError.Unauthorized));
            else if (location == null)
                PositionError?.Invoke(this, new PositionErrorEventArgs(GeolocationError.PositionUnavailable));
            else
                PositionChanged?.Invoke(this, new PositionEventArgs(new Position { Latitude = location.Coordinates.Latitude, Longitude = location.Coordinates.Longitude }));
            return Task.FromResult(true);
        }
    }

    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new GeolocatorStandIn();
    }
}

namespace Plugin.ExternalMaps.Abstractions
{
    public enum NavigationType { Default, Walking, Driving }

    public interface IExternalMaps
    {
        Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType = NavigationType.Default);
    }
}

namespace Plugin.ExternalMaps
{
    /// <summary>Opening a maps app leaves this app: the request is recorded in Requests and printed.</summary>
    public class ExternalMapsStandIn : IExternalMaps
    {
        public List<string> Requests { get; } = new List<string>();

        /// <summary>
        /// Only records and prints the request, whereas the ExternalMaps plugin opens the device's
        /// maps app.
        /// </summary>
        public Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType = NavigationType.Default)
        {
            var request = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} @ {1},{2} ({3})", name, latitude, longitude, navigationType);
            Requests.Add(request);
            Console.WriteLine("external maps: " + request);
            return Task.FromResult(true);
        }
    }

    public static class CrossExternalMaps
    {
        public static IExternalMaps Current { get; } = new ExternalMapsStandIn();
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Unknown, Location, LocationWhenInUse }

    public enum PermissionStatus { Denied, Granted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    /// <summary>Location permissions are answered from OBNERIA_DEVICE_LOCATION_PERMISSION (Granted when unset).</summary>
    public class PermissionsStandIn : IPermissions
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(StatusOf(permission));
        }

        /// <summary>
        /// No prompt is shown, so an Unknown status stays Unknown. The Permissions plugin asks the
        /// user and returns the answer.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            return Task.FromResult(permissions.Distinct().ToDictionary(p => p, StatusOf));
        }

        static PermissionStatus StatusOf(Permission permission)
        {
            if (permission != Permission.Location && permission != Permission.LocationWhenInUse)
                return PermissionStatus.Unknown;
            switch (MvxLocationWatcher.DevicePermission())
            {
                case MvxLocationPermission.Granted: return PermissionStatus.Granted;
                case MvxLocationPermission.Denied: return PermissionStatus.Denied;
                default: return PermissionStatus.Unknown;
            }
        }
    }

    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsStandIn();
    }
}

namespace Plugin.SecureStorage.Abstractions
{
    public interface ISecureStorage
    {
        string GetValue(string key, string defaultValue = null);
        bool SetValue(string key, string value);
        bool DeleteKey(string key);
        bool HasKey(string key);
    }
}

namespace Plugin.SecureStorage
{
    /// <summary>Values live in securestorage.json in the PCLStorage local folder, read and written on each call.</summary>
    public class SecureStorageStandIn : ISecureStorage
    {
        readonly object sync = new object();

        public string GetValue(string key, string defaultValue = null)
        {
            lock (sync)
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public bool SetValue(string key, string value)
        {
            lock (sync)
            {
                var values = Load();
                values[key] = value;
                Save(values);
                return true;
            }
        }

        public bool DeleteKey(string key)
        {
            lock (sync)
            {
                var values = Load();
                var removed = values.Remove(key);
                Save(values);
                return removed;
            }
        }

        public bool HasKey(string key)
        {
            lock (sync)
                return Load().ContainsKey(key);
        }

        static string FilePath => Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "securestorage.json");

        static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        static void Save(Dictionary<string, string> values)
        {
            // Values are written as plain indented JSON with no encryption, unlike the
            // SecureStorage plugin, which keeps them in the platform's protected store.
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }

    public static class CrossSecureStorage
    {
        public static ISecureStorage Current { get; } = new SecureStorageStandIn();
    }
}
