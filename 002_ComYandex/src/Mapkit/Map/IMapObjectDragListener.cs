/*
 * Binds the Java drag callbacks for a map object, which are attached through
 * IMapObject.SetDragListener. The notifications are split into drag start, ongoing drag and drag
 * end.
 */
using Android.Runtime;
using Com.Yandex.Mapkit.Geometry;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map;

[Register("com/yandex/mapkit/map/MapObjectDragListener", "", "Com.Yandex.Mapkit.Map.IMapObjectDragListenerInvoker")]
public interface IMapObjectDragListener : IJavaObject
{
	/// <summary>
	/// The only one of the three that also passes a Point; the start and end callbacks pass just
	/// the object.
	/// </summary>
	[Register("onMapObjectDrag", "(Lcom/yandex/mapkit/map/MapObject;Lcom/yandex/mapkit/geometry/Point;)V", "GetOnMapObjectDrag_Lcom_yandex_mapkit_map_MapObject_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IMapObjectDragListenerInvoker, YandexMaps.AndroidBinding")]
	void OnMapObjectDrag (IMapObject p0, Point p1);

	/// <summary>
	/// All three callbacks return void, so a handler has no way to send a result back to Java.
	/// </summary>
	[Register("onMapObjectDragEnd", "(Lcom/yandex/mapkit/map/MapObject;)V", "GetOnMapObjectDragEnd_Lcom_yandex_mapkit_map_MapObject_Handler:Com.Yandex.Mapkit.Map.IMapObjectDragListenerInvoker, YandexMaps.AndroidBinding")]
	void OnMapObjectDragEnd (IMapObject p0);

	[Register("onMapObjectDragStart", "(Lcom/yandex/mapkit/map/MapObject;)V", "GetOnMapObjectDragStart_Lcom_yandex_mapkit_map_MapObject_Handler:Com.Yandex.Mapkit.Map.IMapObjectDragListenerInvoker, YandexMaps.AndroidBinding")]
	void OnMapObjectDragStart (IMapObject p0);
}
