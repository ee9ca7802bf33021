/*
 * Tracks the device position through the Android LocationManager using both the GPS and network
 * providers. StartListener registers this object with both providers, using the 5 s / 10 m
 * thresholds. Each fix arrives in OnLocationChanged, is converted to LocationInfo, cached in
 * _lastLocation and raised through LocationChanged. GetLastKnownLocation returns that cached fix
 * first, then the system's stored GPS fix, then its network fix. When the last enabled provider is
 * switched off, the cache is cleared and null is raised; Dispose stops updates and drops all
 * subscribers.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using AndroidX.Core.Content;

namespace DeliveryMobile
{
    /// <summary>
    /// Текущее местоположение устройства через системный LocationManager (GPS и сеть).
    /// IsAvailable - есть разрешение и хотя бы один источник включён; LocationChanged сообщает
    /// каждую новую точку, а при выключении источников - null.
    /// </summary>
    public class CustomLocationManager : Java.Lang.Object, ILocationListener
    {
        // Не чаще раза в 5 секунд и не ближе 10 метров
        const long MinTimeMs = 5000;
        const float MinDistanceM = 10;

        readonly Activity _activity;
        LocationManager _manager;
        LocationInfo _lastLocation;

        public event Action<LocationInfo> LocationChanged;

        public CustomLocationManager(Activity activity)
        {
            _activity = activity;
            // The cast yields null if the service is not a LocationManager. StartListener returns
            // early on a null manager, StopListener uses ?., and IsAvailable becomes false, so the
            // GetLastKnownLocation getter returns null before touching _manager.
            _manager = activity.GetSystemService(Context.LocationService) as LocationManager;
        }

        /// <summary>
        /// Идёт ли сейчас получение обновлений.
        /// </summary>
        public bool IsListener { get; private set; }

        /// <summary>
        /// Either fine or coarse permission is enough. With no manager, both provider checks return
        /// false.
        /// </summary>
        public bool IsAvailable => IsPermission && (IsProviderEnabled(LocationManager.GpsProvider) || IsProviderEnabled(LocationManager.NetworkProvider));

        /// <summary>
        /// Последняя известная точка: полученная в обновлениях или, если их не было, последняя
        /// известная системе (GPS точнее, поэтому он первый). null, если местоположение недоступно.
        /// </summary>
        public LocationInfo GetLastKnownLocation
        {
            get
            {
                if (!IsAvailable)
                    return null;
                if (_lastLocation != null)
                    return _lastLocation;

                var location = _manager.GetLastKnownLocation(LocationManager.GpsProvider) ?? _manager.GetLastKnownLocation(LocationManager.NetworkProvider);
                return location == null ? null : ToLocationInfo(location);
            }
        }

        bool IsPermission =>
            ContextCompat.CheckSelfPermission(_activity, Android.Manifest.Permission.AccessFineLocation) == Permission.Granted
            || ContextCompat.CheckSelfPermission(_activity, Android.Manifest.Permission.AccessCoarseLocation) == Permission.Granted;

        bool IsProviderEnabled(string provider) => _manager?.IsProviderEnabled(provider) ?? false;

        public void StartListener()
        {
            // The IsListener check keeps the listener from being registered twice. Permission is
            // checked first because RequestLocationUpdates requires a granted location permission.
            if (IsListener || _manager == null || !IsPermission)
                return;

            _manager.RequestLocationUpdates(LocationManager.GpsProvider, MinTimeMs, MinDistanceM, this);
            _manager.RequestLocationUpdates(LocationManager.NetworkProvider, MinTimeMs, MinDistanceM, this);
            IsListener = true;
        }

        public void StopListener()
        {
            if (!IsListener)
                return;

            // A single RemoveUpdates call unregisters this listener from both providers at once.
            _manager?.RemoveUpdates(this);
            IsListener = false;
        }

        public void OnLocationChanged(Location location)
        {
            _lastLocation = ToLocationInfo(location);
            LocationChanged?.Invoke(_lastLocation);
        }

        public void OnProviderEnabled(string provider)
        {
            // This raises null when neither the cache nor the system has a fix yet.
            LocationChanged?.Invoke(GetLastKnownLocation);
        }

        public void OnProviderDisabled(string provider)
        {
            // If another provider is still enabled, the cached fix is kept and nothing is raised.
            if (IsAvailable)
                return;
            _lastLocation = null;
            LocationChanged?.Invoke(null);
        }

        /// <summary>
        /// Location.Time is UTC milliseconds since the Unix epoch; it is converted to device-local
        /// time.
        /// </summary>
        static LocationInfo ToLocationInfo(Location location) => new LocationInfo
        {
            Latitude = location.Latitude,
            Longitude = location.Longitude,
            Accuracy = location.Accuracy,
            Date = DateTimeOffset.FromUnixTimeMilliseconds(location.Time).LocalDateTime
        };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopListener();
                // Handlers are dropped so that no event reaches former subscribers after disposal.
                LocationChanged = null;
                _manager = null;
            }
            base.Dispose(disposing);
        }
    }
}
