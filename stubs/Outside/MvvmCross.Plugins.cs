// Stand-in for the MvvmCross 5.5 plugins the app uses: Messenger, Location, PhoneCall and
// Network.Reachability. The location watcher reads this machine's settings for the device:
// OBNERIA_DEVICE_LAT / OBNERIA_DEVICE_LON (position; unset means no location service) and
// OBNERIA_DEVICE_LOCATION_PERMISSION (Granted, Denied or Unknown; default Granted).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; private set; }
    }

    /// <summary>Keeps its subscription alive; disposing it ends the subscription.</summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        readonly Action unsubscribe;

        public MvxSubscriptionToken(Action unsubscribe)
        {
            this.unsubscribe = unsubscribe;
        }

        public void Dispose() => unsubscribe();
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    /// <summary>Delivers each message synchronously on the publishing thread (there is no UI thread here).</summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        readonly object sync = new object();
        readonly Dictionary<Type, List<Action<MvxMessage>>> subscriptions = new Dictionary<Type, List<Action<MvxMessage>>>();

        /// <summary>
        /// The delivery action is held by a strong reference until the token is disposed. The
        /// MvvmCross messenger holds it weakly by default, so there a dropped token lets the
        /// subscription lapse.
        /// </summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            Action<MvxMessage> delivery = message => deliveryAction((TMessage)message);
            lock (sync)
            {
                if (!subscriptions.TryGetValue(typeof(TMessage), out var list))
                    subscriptions[typeof(TMessage)] = list = new List<Action<MvxMessage>>();
                list.Add(delivery);
            }
            return new MvxSubscriptionToken(() =>
            {
                lock (sync)
                    subscriptions[typeof(TMessage)].Remove(delivery);
            });
        }

        /// <summary>
        /// Same as Subscribe: delivery runs on the publishing thread and is not marshalled to the
        /// UI thread as in MvvmCross.
        /// </summary>
        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Subscribe(deliveryAction);

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            Action<MvxMessage>[] deliveries;
            lock (sync)
            {
                if (!subscriptions.TryGetValue(typeof(TMessage), out var list))
                    return;
                deliveries = list.ToArray();
            }
            foreach (var delivery in deliveries)
                delivery(message);
        }
    }
}

namespace MvvmCross.Plugins.Location
{
    public enum MvxLocationAccuracy { Fine, Coarse }

    public enum MvxLocationTrackingMode { Foreground, Background }

    public enum MvxLocationPermission { Unknown, Denied, Granted }

    public enum MvxLocationErrorCode { ServiceUnavailable, PermissionDenied }

    public class MvxLocationOptions
    {
        public MvxLocationAccuracy Accuracy { get; set; }
        public MvxLocationTrackingMode TrackingMode { get; set; }
        public double MovementThresholdInM { get; set; }
    }

    public class MvxCoordinates
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class MvxGeoLocation
    {
        public MvxCoordinates Coordinates { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public class MvxLocationError
    {
        public MvxLocationError(MvxLocationErrorCode code)
        {
            Code = code;
        }

        public MvxLocationErrorCode Code { get; private set; }
    }

    public interface IMvxLocationWatcher
    {
        void Start(MvxLocationOptions options, Action<MvxGeoLocation> success, Action<MvxLocationError> error);
        void Stop();
        bool Started { get; }
        MvxGeoLocation CurrentLocation { get; }
        MvxGeoLocation LastSeenLocation { get; }
        event EventHandler<MvxValueEventArgs<MvxLocationPermission>> OnPermissionChanged;
    }

    /// <summary>
    /// Starting reports the device permission through OnPermissionChanged, then the device position
    /// through the success callback, or an error when permission is denied or no position is set.
    /// </summary>
    public class MvxLocationWatcher : IMvxLocationWatcher
    {
        public bool Started { get; private set; }
        public MvxGeoLocation CurrentLocation { get; private set; }
        public MvxGeoLocation LastSeenLocation { get; private set; }
        public event EventHandler<MvxValueEventArgs<MvxLocationPermission>> OnPermissionChanged;

        /// <summary>
        /// The options are ignored, and the single position is reported synchronously inside Start
        /// with no later updates. The MvvmCross watcher applies the accuracy and movement threshold
        /// and keeps reporting while started.
        /// </summary>
        public void Start(MvxLocationOptions options, Action<MvxGeoLocation> success, Action<MvxLocationError> error)
        {
            if (Started)
                throw new InvalidOperationException("The location watcher is already started");
            Started = true;

            var permission = DevicePermission();
            OnPermissionChanged?.Invoke(this, new MvxValueEventArgs<MvxLocationPermission>(permission));
            if (permission == MvxLocationPermission.Denied)
            {
                error(new MvxLocationError(MvxLocationErrorCode.PermissionDenied));
                return;
            }

            var location = DeviceLocation();
            if (location == null)
            {
                error(new MvxLocationError(MvxLocationErrorCode.ServiceUnavailable));
                return;
            }
            CurrentLocation = LastSeenLocation = location;
            success(location);
        }

        public void Stop()
        {
            Started = false;
            CurrentLocation = null;
        }

        /// <summary>OBNERIA_DEVICE_LOCATION_PERMISSION, Granted when unset.</summary>
        public static MvxLocationPermission DevicePermission()
        {
            var text = Environment.GetEnvironmentVariable("OBNERIA_DEVICE_LOCATION_PERMISSION");
            return Enum.TryParse(text, true, out MvxLocationPermission permission) ? permission : MvxLocationPermission.Granted;
        }

        /// <summary>OBNERIA_DEVICE_LAT / OBNERIA_DEVICE_LON, or null when either is unset or not a number.</summary>
        public static MvxGeoLocation DeviceLocation()
        {
            var lat = Environment.GetEnvironmentVariable("OBNERIA_DEVICE_LAT");
            var lon = Environment.GetEnvironmentVariable("OBNERIA_DEVICE_LON");
            if (!double.TryParse(lat, NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(lon, NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                return null;
            return new MvxGeoLocation
            {
                Coordinates = new MvxCoordinates { Latitude = latitude, Longitude = longitude },
                Timestamp = DateTimeOffset.Now
            };
        }
    }
}

namespace MvvmCross.Plugins.PhoneCall
{
    public interface IMvxPhoneCallTask
    {
        void MakePhoneCall(string name, string number);
    }

    /// <summary>Records each call as "name: number" and prints it.</summary>
    public class MvxPhoneCallTask : IMvxPhoneCallTask
    {
        public List<string> Calls { get; } = new List<string>();

        /// <summary>
        /// Nothing is dialled here, whereas the platform MvvmCross task hands the number to the
        /// phone dialler.
        /// </summary>
        public void MakePhoneCall(string name, string number)
        {
            var call = name + ": " + number;
            Calls.Add(call);
            Console.WriteLine("phone call: " + call);
        }
    }
}

namespace MvvmCross.Plugins.Network.Reachability
{
    public interface IMvxReachability
    {
        bool IsHostReachable(string host);
    }

    /// <summary>
    /// Opens a TCP connection to the host: the port of a URL (80 for http, 443 for https), the port
    /// after a colon, or else 443 and then 80; each try waits at most two seconds.
    /// </summary>
    public class MvxReachability : IMvxReachability
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(2);

        public bool IsHostReachable(string host)
        {
            if (string.IsNullOrWhiteSpace(host))
                return false;

            string hostName;
            int[] ports;
            if (host.Contains("://") && Uri.TryCreate(host, UriKind.Absolute, out var uri))
            {
                hostName = uri.Host;
                ports = new[] { uri.Port };
            }
            else
            {
                var parts = host.Split(':');
                hostName = parts[0];
                ports = parts.Length == 2 && int.TryParse(parts[1], out var port) ? new[] { port } : new[] { 443, 80 };
            }
            return ports.Any(port => CanConnect(hostName, port));
        }

        static bool CanConnect(string hostName, int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    return client.ConnectAsync(hostName, port).Wait(Timeout) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
