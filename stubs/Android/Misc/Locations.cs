// Stand-in of Android.Locations (no Android runs here): the device stands at one place, set by the
// device or a test through the stand-in hook LocationManager.DeviceLocation (null: location off).
// Setting it tells the registered listeners on the UI loop, as a new fix would.
using System.Collections.Generic;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider) { }
        void OnProviderEnabled(string provider) { }
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras) { }
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) => Provider = provider;

        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; }
        public long Time { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        static Location _deviceLocation;
        static readonly Dictionary<ILocationListener, string> Listeners = new Dictionary<ILocationListener, string>();

        // Made by Context.GetSystemService(Context.LocationService).
        internal LocationManager() { }

        public static Location DeviceLocation
        {
            get => _deviceLocation;
            set
            {
                bool wasOn = _deviceLocation != null;
                _deviceLocation = value;
                List<KeyValuePair<ILocationListener, string>> listeners;
                lock (Listeners)
                    listeners = new List<KeyValuePair<ILocationListener, string>>(Listeners);
                foreach (var (listener, provider) in listeners)
                    Post(() =>
                    {
                        if (value == null)
                        {
                            if (wasOn)
                                listener.OnProviderDisabled(provider);
                            return;
                        }
                        if (!wasOn)
                            listener.OnProviderEnabled(provider);
                        listener.OnLocationChanged(Fix(provider));
                    });
            }
        }

        public bool IsProviderEnabled(string provider) => _deviceLocation != null;

        public Location GetLastKnownLocation(string provider) => _deviceLocation == null ? null : Fix(provider);

        public void RequestLocationUpdates(string provider, long minTimeMs, float minDistanceM, ILocationListener listener)
        {
            lock (Listeners)
                Listeners[listener] = provider;
            if (_deviceLocation != null)
                Post(() => listener.OnLocationChanged(Fix(provider)));
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (Listeners)
                Listeners.Remove(listener);
        }

        static Location Fix(string provider) => new Location(provider)
        {
            Latitude = _deviceLocation.Latitude,
            Longitude = _deviceLocation.Longitude,
            Accuracy = _deviceLocation.Accuracy,
            Time = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
        };

        static void Post(System.Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);
    }
}
