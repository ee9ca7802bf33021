// Stand-in of Google Maps (Android.Gms.Maps, .Model; no Android runs here): a map object holding
// its camera, markers and listeners and raising their callbacks on the UI loop; no tiles are drawn.
// Stand-in hooks for a device or test: MapView.Map, GoogleMap.Markers, PerformMarkerClick, PerformMapClick,
// MoveCameraByUser (a user's drag: CameraMoveStarted with ReasonGesture, then CameraIdle).
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public static class MapsInitializer
    {
        public static void Initialize(Android.Content.Context context) { }
    }

    public class MapView : Android.Widget.FrameLayout
    {
        GoogleMap _map;

        public MapView(Android.Content.Context context) : base(context) { }

        public void OnCreate(Android.OS.Bundle savedInstanceState) => _map ??= new GoogleMap();

        // Stand-in hook: the map this view shows (null before OnCreate/GetMapAsync).
        public GoogleMap Map => _map;
        /// <summary>
        /// OnResume, OnPause and OnDestroy do nothing in this stub, unlike Android, where they must
        /// be forwarded for the map view to draw and release its resources.
        /// </summary>
        public void OnResume() { }
        public void OnPause() { }
        public void OnDestroy() { }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            // OnMapLoaded follows OnMapReady in the same posted action in this stub, whereas
            // Android reports it only once the map's tiles have been rendered.
            _map ??= new GoogleMap();
            GoogleMap.Post(() =>
            {
                callback.OnMapReady(_map);
                _map.Loaded();
            });
        }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal readonly Func<CameraPosition, CameraPosition> Apply;
        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply) => Apply = apply;
    }

    public static class CameraUpdateFactory
    {
        // The viewport the stand-in fits bounds into, in pixels.
        const int ViewportSize = 1080;

        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(c => new CameraPosition(latLng, c.Zoom));
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(c => new CameraPosition(latLng, zoom));
        public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate(c => new CameraPosition(c.Target, zoom));

        // Centres the bounds and takes the largest zoom at which they fit (256 px tiles at zoom 0).
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(c =>
        {
            double lngSpan = Math.Max(bounds.Northeast.Longitude - bounds.Southwest.Longitude, 1e-6);
            double latSpan = Math.Max(bounds.Northeast.Latitude - bounds.Southwest.Latitude, 1e-6);
            // The viewport is a fixed 1080-pixel square in this stub, while Android uses the map
            // view's measured size and throws if the view has not been laid out yet.
            double pixels = Math.Max(ViewportSize - 2 * padding, 1);
            double zoom = Math.Min(Math.Log2(pixels * 360 / (256 * lngSpan)), Math.Log2(pixels * 180 / (256 * latSpan)));
            return new CameraPosition(bounds.Center, (float)Math.Clamp(zoom, GoogleMap.MinZoom, GoogleMap.MaxZoom));
        });
    }

    public interface IOnMapLoadedCallback
    {
        void OnMapLoaded();
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        internal const float MinZoom = 2, MaxZoom = 21;

        public static class OnCameraMoveStartedListener
        {
            public const int ReasonGesture = 1;
            public const int ReasonApiAnimation = 2;
            public const int ReasonDeveloperAnimation = 3;
        }

        public sealed class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker) { Handled = handled; Marker = marker; }
            public bool Handled { get; set; }
            public Marker Marker { get; }
        }

        public sealed class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point) => Point = point;
            public LatLng Point { get; }
        }

        public sealed class CameraMoveStartedEventArgs : EventArgs
        {
            public CameraMoveStartedEventArgs(int reason) => Reason = reason;
            public int Reason { get; }
        }

        readonly List<Marker> _markers = new List<Marker>();
        IOnMapLoadedCallback _loadedCallback;
        bool _loaded;

        internal GoogleMap() { }

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), MinZoom);
        public bool MyLocationEnabled { get; set; }

        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<MapClickEventArgs> MapClick;
        public event EventHandler<CameraMoveStartedEventArgs> CameraMoveStarted;
        public event EventHandler CameraIdle;

        public void SetOnMapLoadedCallback(IOnMapLoadedCallback callback)
        {
            _loadedCallback = callback;
            if (_loaded && callback != null)
                Post(callback.OnMapLoaded);
        }

        public void MoveCamera(CameraUpdate update) => Move(update, OnCameraMoveStartedListener.ReasonDeveloperAnimation);
        /// <summary>
        /// The camera jumps to its new position at once in this stub, like MoveCamera, whereas
        /// Android moves it gradually over a duration.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => Move(update, OnCameraMoveStartedListener.ReasonDeveloperAnimation);

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, "m" + _markers.Count, options);
            _markers.Add(marker);
            return marker;
        }

        public void Clear() => _markers.Clear();

        internal void Remove(Marker marker) => _markers.Remove(marker);

        // Stand-in hooks (a user on the map).
        public IReadOnlyList<Marker> Markers => _markers;

        public void PerformMarkerClick(Marker marker)
        {
            var args = new MarkerClickEventArgs(false, marker);
            MarkerClick?.Invoke(this, args);
            if (!args.Handled)
            {
                marker.ShowInfoWindow();
                MoveCamera(CameraUpdateFactory.NewLatLng(marker.Position));
            }
        }

        public void PerformMapClick(LatLng point) => MapClick?.Invoke(this, new MapClickEventArgs(point));

        public void MoveCameraByUser(CameraUpdate update) => Move(update, OnCameraMoveStartedListener.ReasonGesture);

        void Move(CameraUpdate update, int reason)
        {
            CameraPosition = update.Apply(CameraPosition);
            CameraMoveStarted?.Invoke(this, new CameraMoveStartedEventArgs(reason));
            Post(() => CameraIdle?.Invoke(this, EventArgs.Empty));
        }

        internal void Loaded()
        {
            _loaded = true;
            _loadedCallback?.OnMapLoaded();
        }

        internal static void Post(Action action) => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(action);
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Clamp(latitude, -90, 90);
            // The longitude is stored as given in this stub, unlike Android, which wraps it into
            // the range from -180 up to but not including 180.
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
        /// <summary>
        /// A plain average in this stub, unlike Android's centre, which allows for bounds that
        /// cross the 180th meridian.
        /// </summary>
        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId) => ResourceId = resourceId;
        internal int ResourceId { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId);
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        internal string Title, Snippet;
        internal BitmapDescriptor Icon;

        public MarkerOptions SetPosition(LatLng latLng) { Position = latLng; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public sealed class Marker : Java.Lang.Object
    {
        readonly GoogleMap _map;
        BitmapDescriptor _icon;

        internal Marker(GoogleMap map, string id, MarkerOptions options)
        {
            _map = map;
            Id = id;
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
            _icon = options.Icon;
        }

        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public bool IsInfoWindowShown { get; private set; }

        public void SetIcon(BitmapDescriptor icon) => _icon = icon;
        public void ShowInfoWindow() => IsInfoWindowShown = true;
        public void HideInfoWindow() => IsInfoWindowShown = false;
        public void Remove() => _map.Remove(this);
    }
}
