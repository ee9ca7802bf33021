/*
 * Binds the Java tap callback for a single map object; IMapObject.AddTapListener and
 * RemoveTapListener take this type.
 */
using Android.Runtime;

using Com.Yandex.Mapkit.Geometry;

using Java.Interop;

namespace Com.Yandex.Mapkit.Map;
[Register("com/yandex/mapkit/map/MapObjectTapListener", "", "Com.Yandex.Mapkit.Map.IMapObjectTapListenerInvoker")]
public interface IMapObjectTapListener : IJavaObject
{
	/// <summary>
	/// Unlike the other listeners in this namespace, this returns a boolean (Z in the JNI
	/// signature) that goes back to the Java caller.
	/// </summary>
	[Register("onMapObjectTap", "(Lcom/yandex/mapkit/map/MapObject;Lcom/yandex/mapkit/geometry/Point;)Z", "GetOnMapObjectTap_Lcom_yandex_mapkit_map_MapObject_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IMapObjectTapListenerInvoker, YandexMaps.AndroidBinding")]
	bool OnMapObjectTap (IMapObject p0, Point p1);
}
