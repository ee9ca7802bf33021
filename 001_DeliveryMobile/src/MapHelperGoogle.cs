/*
 * Puts a Google Maps MapView behind IMapHelper. Init creates the view and requests the map
 * asynchronously. OnMapReady stores the GoogleMap, attaches the click and camera handlers and
 * raises OnReady with the view so the form can add it to its layout; OnMapLoaded then raises
 * OnLoaded. Camera moves and marker setup return silently until OnMapReady has run. MapMarkerInit
 * rebuilds _markerIdList, and the marker click handler reads it to turn map marker ids into item
 * Guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using DeliveryMobile.Extensions;

namespace DeliveryMobile
{
    /// <summary>
    /// Карта Google: создаёт MapView, сообщает о готовности (OnReady с самим MapView, который форма
    /// добавляет к себе) и загрузке (OnLoaded), ставит маркеры, двигает камеру; выбор маркера
    /// сообщает его Id, нажатие на карту мимо маркеров - null.
    /// </summary>
    public class MapHelperGoogle : Java.Lang.Object, IMapHelper, IOnMapReadyCallback, IOnMapLoadedCallback
    {
        /// <summary>
        /// Static, so a key set once is seen by every instance. Only its presence is checked; the
        /// key is not passed to the map in this class.
        /// </summary>
        static string _apiKey;

        readonly Android.App.Activity _activity;
        /// <summary>
        /// Maps the string id the map assigns to a marker onto the item Guid. It is cleared
        /// together with the map, so no stale ids remain.
        /// </summary>
        readonly Dictionary<string, Guid> _markerIdList = new Dictionary<string, Guid>();
        MapView _mapView;
        GoogleMap _map;

        public event Action<object> OnReady;
        public event Action OnLoaded;
        public event Action OnUserMoveCamera;
        public event Action<Guid?> OnMarkerSelect;

        public MapHelperGoogle(Android.App.Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Ключ из настроек (StartForm); без ключа карта не показывается.
        /// </summary>
        public static void SetApiKey(string apiKey)
        {
            _apiKey = apiKey;
        }

        /// <summary>
        /// Depends only on SetApiKey having stored a key that passes IsNotNull, not on the map
        /// being ready.
        /// </summary>
        public bool IsMapAvailable => _apiKey.IsNotNull();

        /// <summary>
        /// MapView создаётся здесь, а в разметку его добавляет форма по OnReady.
        /// </summary>
        public void Init(object rootView)
        {
            // Maps are initialised before the MapView is built. OnCreate(null) starts the view
            // with no saved state.
            MapsInitializer.Initialize(_activity);
            _mapView = new MapView(_activity);
            _mapView.OnCreate(null);
            // GetMapAsync calls OnMapReady later. Until then _map is null and the map methods
            // return early.
            _mapView.GetMapAsync(this);
        }

        public void Start()
        {
            // The null-conditional call makes Start or Stop before Init do nothing.
            _mapView?.OnResume();
        }

        public void Stop()
        {
            _mapView?.OnPause();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;

            // Each handler is removed before it is added, so a repeated OnMapReady does not attach
            // it twice.
            _map.MarkerClick -= Map_MarkerClick;
            _map.MarkerClick += Map_MarkerClick;
            _map.MapClick -= Map_MapClick;
            _map.MapClick += Map_MapClick;
            _map.CameraMoveStarted -= Map_CameraMoveStarted;
            _map.CameraMoveStarted += Map_CameraMoveStarted;
            _map.SetOnMapLoadedCallback(this);

            // The form receives the MapView here, not the GoogleMap.
            OnReady?.Invoke(_mapView);
        }

        public void OnMapLoaded()
        {
            OnLoaded?.Invoke();
        }

        public void MoveCamera(double latitude, double longitude, float? zoom = default, bool isAnimate = true)
        {
            if (_map == null)
                return;

            var target = new LatLng(latitude, longitude);
            // Without a zoom, NewLatLng keeps the current zoom. For example, (10, 20, 14) centres
            // on that point at zoom 14.
            Move(zoom.HasValue ? CameraUpdateFactory.NewLatLngZoom(target, zoom.Value) : CameraUpdateFactory.NewLatLng(target), isAnimate);
        }

        public void MoveCamera(double latitude1, double longitude1, double latitude2, double longitude2, int padding, bool isAnimate = true)
        {
            if (_map == null)
                return;

            // Min and Max normalise the corners, so the points may come in any order. For example,
            // (10, 30) and (5, 40) give south-west (5, 30) and north-east (10, 40).
            var bounds = new LatLngBounds(
                new LatLng(Math.Min(latitude1, latitude2), Math.Min(longitude1, longitude2)),
                new LatLng(Math.Max(latitude1, latitude2), Math.Max(longitude1, longitude2)));
            Move(CameraUpdateFactory.NewLatLngBounds(bounds, padding), isAnimate);
        }

        void Move(CameraUpdate update, bool isAnimate)
        {
            // Animation moves the camera smoothly; MoveCamera jumps at once.
            if (isAnimate)
                _map.AnimateCamera(update);
            else
                _map.MoveCamera(update);
        }

        /// <summary>
        /// Прежние маркеры убираются; маркеры без координат пропускаются.
        /// </summary>
        public void MapMarkerInit(List<MapMarker> markerList)
        {
            if (_map == null)
                return;

            // Clear removes everything drawn on the map, not only the markers added by this
            // method.
            _map.Clear();
            _markerIdList.Clear();
            // Items without a Location get no marker and can never be selected.
            foreach (var item in markerList.Where(m => m.Location != null))
            {
                var options = new MarkerOptions()
                    .SetPosition(new LatLng(item.Location.Latitude, item.Location.Longitude))
                    .SetTitle(item.Name)
                    .SetSnippet(item.Description);
                // IconResource 0 means no custom icon, so the default marker is used.
                if (item.IconResource != 0)
                    options.SetIcon(BitmapDescriptorFactory.FromResource(item.IconResource));

                var marker = _map.AddMarker(options);
                _markerIdList[marker.Id] = item.Id;
            }
        }

        void Map_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            // Handled = false: карта сама покажет подпись маркера и сдвинет к нему камеру
            e.Handled = false;
            // A marker missing from the dictionary reports null, just like a tap on empty map.
            OnMarkerSelect?.Invoke(_markerIdList.TryGetValue(e.Marker.Id, out var id) ? id : null);
        }

        void Map_MapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            OnMarkerSelect?.Invoke(null);
        }

        void Map_CameraMoveStarted(object sender, GoogleMap.CameraMoveStartedEventArgs e)
        {
            // Only gesture moves are reported, so moves made through MoveCamera do not count as
            // user moves.
            if (e.Reason == GoogleMap.OnCameraMoveStartedListener.ReasonGesture)
                OnUserMoveCamera?.Invoke();
        }

        /// <summary>
        /// Null until the map is ready. Otherwise it holds the current centre and zoom.
        /// </summary>
        public MapCameraPosition CameraPosition => _map == null
            ? null
            : new MapCameraPosition { Latitude = _map.CameraPosition.Target.Latitude, Longitude = _map.CameraPosition.Target.Longitude, Zoom = _map.CameraPosition.Zoom };

        /// <summary>
        /// Точка в центре карты.
        /// </summary>
        public MapCameraPosition Target => CameraPosition;
    }
}
