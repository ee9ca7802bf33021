/*
 * Binds the Java listener for changes to the contents of a map object collection. One callback
 * receives an object reported as added and the other an object reported as removed.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map;

[Register("com/yandex/mapkit/map/MapObjectCollectionListener", "", "Com.Yandex.Mapkit.Map.IMapObjectCollectionListenerInvoker")]
public interface IMapObjectCollectionListener :IJavaObject
{
	/// <summary>
	/// Both callbacks pass the base IMapObject, so a handler must cast or type-check to reach
	/// circle, placemark or other specific members.
	/// </summary>
	[Register("onMapObjectAdded", "(Lcom/yandex/mapkit/map/MapObject;)V", "GetOnMapObjectAdded_Lcom_yandex_mapkit_map_MapObject_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionListenerInvoker, YandexMaps.AndroidBinding")]
	void OnMapObjectAdded (IMapObject p0);

	[Register("onMapObjectRemoved", "(Lcom/yandex/mapkit/map/MapObject;)V", "GetOnMapObjectRemoved_Lcom_yandex_mapkit_map_MapObject_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionListenerInvoker, YandexMaps.AndroidBinding")]
	void OnMapObjectRemoved (IMapObject p0);
}
