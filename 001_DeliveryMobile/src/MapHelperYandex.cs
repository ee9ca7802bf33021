using System;
using System.Collections.Generic;
using System.Linq;
using Com.Yandex.Mapkit;
using Com.Yandex.Mapkit.Geometry;
using Com.Yandex.Mapkit.Map;
using Com.Yandex.Runtime.Image;
using DeliveryMobile.Extensions;
using YandexCameraPosition = Com.Yandex.Mapkit.Map.CameraPosition;
using YandexMapView = Com.Yandex.Mapkit.Mapview.MapView;

namespace DeliveryMobile
{
    /// <summary>
    /// Карта Яндекса (MapKit): создаёт MapView, сообщает о готовности (OnReady с самим MapView,
    /// который форма добавляет к себе) и загрузке карты, ставит метки, двигает камеру; выбор метки
    /// сообщает её Id, нажатие на карту мимо меток - null. Размер экрана и масштаб по умолчанию
    /// передаются сразу: по ним строится область показа нескольких точек.
    /// </summary>
    public class MapHelperYandex : Java.Lang.Object, IMapHelper, ICameraListener, IInputListener, IMapLoadedListener, IMapObjectTapListener
    {
        const float AnimationDuration = 0.5f;

        readonly Android.App.Activity _activity;
        readonly int _width, _height;
        readonly float _density, _defaultZoom;
        YandexMapView _mapView;
        IMap _map;

        public event Action<object> OnReady;
        public event Action OnLoaded;
        public event Action OnUserMoveCamera;
        public event Action<Guid?> OnMarkerSelect;

        public MapHelperYandex(Android.App.Activity activity, int widthPixels, int heightPixels, float density, float defaultZoom)
        {
            _activity = activity;
            _width = widthPixels;
            _height = heightPixels;
            _density = density;
            _defaultZoom = defaultZoom;

            MapKitFactory.Initialize(activity);
        }

        /// <summary>
        /// Ключ задаётся до первой инициализации MapKit (StartForm).
        /// </summary>
        public static void SetApiKey(string apiKey)
        {
            MapKitFactory.SetApiKey(apiKey);
        }

        /// <summary>
        /// Карта есть, если MapKit инициализирован.
        /// </summary>
        public bool IsMapAvailable => MapKitFactory.GetInstance() != null;

        public void Init(object rootView)
        {
            _mapView = new YandexMapView(_activity);
            _map = _mapView.Map;
            if (_map == null)
                return;

            _map.AddCameraListener(this);
            _map.AddInputListener(this);
            _map.SetMapLoadedListener(this);

            // Формы подписываются на OnReady после Init, поэтому готовность сообщается следующим шагом UI-потока
            _mapView.Post(() => OnReady?.Invoke(_mapView));
        }

        public void Start()
        {
            MapKitFactory.GetInstance()?.OnStart();
            _mapView?.OnStart();
        }

        public void Stop()
        {
            _mapView?.OnStop();
            MapKitFactory.GetInstance()?.OnStop();
        }

        public void OnMapLoaded(MapLoadStatistics statistics)
        {
            OnLoaded?.Invoke();
        }

        public void MoveCamera(double latitude, double longitude, float? zoom = default, bool isAnimate = true)
        {
            if (_map == null)
                return;

            Move(new YandexCameraPosition(new Point(latitude, longitude), zoom ?? _map.CameraPosition?.Zoom ?? _defaultZoom, 0, 0), isAnimate);
        }

        /// <summary>
        /// Область между двумя точками с отступом padding (в пикселях) от краёв экрана.
        /// </summary>
        public void MoveCamera(double latitude1, double longitude1, double latitude2, double longitude2, int padding, bool isAnimate = true)
        {
            if (_map == null)
                return;

            var box = new BoundingBox(
                new Point(Math.Min(latitude1, latitude2), Math.Min(longitude1, longitude2)),
                new Point(Math.Max(latitude1, latitude2), Math.Max(longitude1, longitude2)));
            var focus = new ScreenRect(new ScreenPoint(padding, padding), new ScreenPoint(_width - padding, _height - padding));
            var position = _map.InvokeCameraPosition(Geometry.FromBoundingBox(box), focus);
            if (position != null)
                Move(position, isAnimate);
        }

        void Move(YandexCameraPosition position, bool isAnimate)
        {
            if (isAnimate)
                _map.Move(position, new Animation(Animation.Type.Smooth, AnimationDuration), null);
            else
                _map.Move(position);
        }

        /// <summary>
        /// Прежние метки убираются; метки без координат пропускаются. Id точки хранится в UserData
        /// метки.
        /// </summary>
        public void MapMarkerInit(List<MapMarker> markerList)
        {
            var mapObjects = _map?.MapObjects;
            if (mapObjects == null)
                return;

            mapObjects.Clear();
            foreach (var item in markerList.Where(m => m.Location != null))
            {
                var point = new Point(item.Location.Latitude, item.Location.Longitude);
                var placemark = item.IconResource != 0
                    ? mapObjects.AddPlacemark(point, ImageProvider.FromResource(_activity, item.IconResource))
                    : mapObjects.AddPlacemark(point);
                if (placemark == null)
                    continue;

                placemark.UserData = new Java.Lang.String(item.Id.ToString());
                placemark.AddTapListener(this);
            }
        }

        public bool OnMapObjectTap(IMapObject mapObject, Point point)
        {
            var id = mapObject?.UserData?.ToString();
            OnMarkerSelect?.Invoke(Guid.TryParse(id, out var markerId) ? markerId : null);
            return true;
        }

        public void OnMapTap(IMap map, Point point)
        {
            OnMarkerSelect?.Invoke(null);
        }

        public void OnMapLongTap(IMap map, Point point)
        {
        }

        /// <summary>
        /// Сдвиг камеры жестом пользователя сообщается один раз, в начале движения.
        /// </summary>
        public void OnCameraPositionChanged(IMap map, YandexCameraPosition position, CameraUpdateReason reason, bool finished)
        {
            if (reason == CameraUpdateReason.Gestures && !finished)
                OnUserMoveCamera?.Invoke();
        }

        public MapCameraPosition CameraPosition
        {
            get
            {
                var position = _map?.CameraPosition;
                if (position?.Target == null)
                    return null;
                return new MapCameraPosition { Latitude = position.Target.Latitude, Longitude = position.Target.Longitude, Zoom = position.Zoom };
            }
        }

        /// <summary>
        /// Точка в центре карты.
        /// </summary>
        public MapCameraPosition Target => CameraPosition;
    }
}
