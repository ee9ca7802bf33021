/*
 * Binds the Java placemark interface to C#: the Register attribute names the Java type and the
 * invoker class that forwards calls to a Java object, and the single property maps to that
 * object's point.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

/// <summary>
/// A point marker on the map. AddPlacemark on a map object collection returns one.
/// </summary>
[global::Android.Runtime.Register ("com/yandex/mapkit/map/PlacemarkMapObject", "", "Com.Yandex.Mapkit.Map.IPlacemarkMapObjectInvoker")]
public interface IPlacemarkMapObject : global::Com.Yandex.Mapkit.Map.IMapObject
{
	/// <summary>
	/// Each accessor is bound to its Java method by JNI signature; the handler string names where
	/// the invoker's connector lives.
	/// </summary>
	global::Com.Yandex.Mapkit.Geometry.Point Geometry {
		[global::Android.Runtime.Register ("getGeometry", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetGeometryHandler:Com.Yandex.Mapkit.Map.IPlacemarkMapObjectInvoker, YandexMaps.AndroidBinding")] get;
		[global::Android.Runtime.Register ("setGeometry", "(Lcom/yandex/mapkit/geometry/Point;)V", "GetSetGeometry_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IPlacemarkMapObjectInvoker, YandexMaps.AndroidBinding")] set;
	}

}
