/*
 * Abstracts a map component: callers initialize it with an untyped root view, start and stop it,
 * move the camera to a point or a two-point area, place markers, and listen for ready, loaded,
 * user camera-move and marker-select events.
 */
using System;
using System.Collections.Generic;

namespace DeliveryMobile;

public interface IMapHelper
{
    bool IsMapAvailable { get; }
    void Init(object rootView);
    void Start();
    void Stop();
    event Action<object> OnReady;
    event Action OnLoaded;
    event Action OnUserMoveCamera;
    void MoveCamera(double latitude, double longitude, float? zoom = default, bool isAnimate = true);
    void MoveCamera(double latitude1, double longitude1, double latitude2, double longitude2, int padding, bool isAnimate = true);
    void MapMarkerInit(List<MapMarker> markerList);
    event Action<Guid?> OnMarkerSelect;
    MapCameraPosition CameraPosition { get; }
    MapCameraPosition Target { get; }
}
