/*
 * Binds the Java listener com/yandex/mapkit/map/CameraListener, whose one callback receives the
 * map, a CameraPosition, a CameraUpdateReason and a trailing Java boolean.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.Register ("com/yandex/mapkit/map/CameraListener", "", "Com.Yandex.Mapkit.Map.ICameraListenerInvoker")]
public interface ICameraListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	/// <summary>
	/// Arguments follow the JNI signature order: p0 is the map, p1 the position, p2 the reason, and
	/// p3 the boolean. The V return means Java expects no answer.
	/// </summary>
	[global::Android.Runtime.Register ("onCameraPositionChanged", "(Lcom/yandex/mapkit/map/Map;Lcom/yandex/mapkit/map/CameraPosition;Lcom/yandex/mapkit/map/CameraUpdateReason;Z)V", "GetOnCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_ZHandler:Com.Yandex.Mapkit.Map.ICameraListenerInvoker, YandexMaps.AndroidBinding")]
	void OnCameraPositionChanged (global::Com.Yandex.Mapkit.Map.IMap p0, global::Com.Yandex.Mapkit.Map.CameraPosition p1, global::Com.Yandex.Mapkit.Map.CameraUpdateReason p2, bool p3);
}
