/*
 * Lets a C# object receive single taps and long taps on a MapKit map through the Java
 * InputListener interface. Each callback gets the IMap that was tapped and the geographic Point of
 * the tap.
 */
using Android.Runtime;
using Com.Yandex.Mapkit.Geometry;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map;

[Register("com/yandex/mapkit/map/InputListener", "", "Com.Yandex.Mapkit.Map.IInputListenerInvoker")]
public interface IInputListener : IJavaObject
{
	/// <summary>
	/// The JNI signature takes a Map and a Point and returns void. The connector string names the
	/// handler on IInputListenerInvoker, in the YandexMaps.AndroidBinding assembly, that routes the
	/// Java call to this method.
	/// </summary>
	[Register("onMapLongTap", "(Lcom/yandex/mapkit/map/Map;Lcom/yandex/mapkit/geometry/Point;)V", "GetOnMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IInputListenerInvoker, YandexMaps.AndroidBinding")]
	void OnMapLongTap (IMap p0, Point p1);
	[Register("onMapTap", "(Lcom/yandex/mapkit/map/Map;Lcom/yandex/mapkit/geometry/Point;)V", "GetOnMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IInputListenerInvoker, YandexMaps.AndroidBinding")]
	void OnMapTap (IMap p0, Point p1);
}
