/*
 * Exposes the Java map-loaded callback interface to .NET. Its one method receives a
 * MapLoadStatistics object and returns void, as its JNI signature shows.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map;

[Register("com/yandex/mapkit/map/MapLoadedListener", "", "Com.Yandex.Mapkit.Map.IMapLoadedListenerInvoker")]
public interface IMapLoadedListener : IJavaObject
{
	[Register("onMapLoaded", "(Lcom/yandex/mapkit/map/MapLoadStatistics;)V", "GetOnMapLoaded_Lcom_yandex_mapkit_map_MapLoadStatistics_Handler:Com.Yandex.Mapkit.Map.IMapLoadedListenerInvoker, YandexMaps.AndroidBinding")]
	void OnMapLoaded (MapLoadStatistics p0);
}
