/*
 * Binds com/yandex/mapkit/map/CircleMapObject as a map object with a circle geometry plus fill and
 * stroke styling. Every property is read-write, and its getter and setter are registered
 * separately against connectors on ICircleMapObjectInvoker. Because it extends IMapObject, it can
 * be passed wherever a generic map object is accepted, such as IBaseMapObjectCollection.Remove.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/CircleMapObject", "", "Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker")]
public interface ICircleMapObject : global::Com.Yandex.Mapkit.Map.IMapObject, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	/// <summary>
	/// FillColor and StrokeColor are JNI ints (I), passed through as raw 32-bit values.
	/// </summary>
	int FillColor{
		[global::Android.Runtime.Register ("getFillColor", "()I", "GetGetFillColorHandler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setFillColor", "(I)V", "GetSetFillColor_IHandler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	/// <summary>
	/// Geodesic maps to isGeodesic and setGeodesic. The boolean getter uses the Java "is" prefix
	/// rather than "get".
	/// </summary>
	bool Geodesic{
		[global::Android.Runtime.Register ("isGeodesic", "()Z", "GetIsGeodesicHandler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setGeodesic", "(Z)V", "GetSetGeodesic_ZHandler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	/// <summary>
	/// Geometry passes a com/yandex/mapkit/geometry/Circle object in both directions.
	/// </summary>
	global::Com.Yandex.Mapkit.Geometry.Circle Geometry{
		[global::Android.Runtime.Register ("getGeometry", "()Lcom/yandex/mapkit/geometry/Circle;", "GetGetGeometryHandler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setGeometry", "(Lcom/yandex/mapkit/geometry/Circle;)V", "GetSetGeometry_Lcom_yandex_mapkit_geometry_Circle_Handler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	int StrokeColor{
		[global::Android.Runtime.Register ("getStrokeColor", "()I", "GetGetStrokeColorHandler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setStrokeColor", "(I)V", "GetSetStrokeColor_IHandler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	/// <summary>
	/// StrokeWidth is a Java float (JNI F) for both get and set.
	/// </summary>
	float StrokeWidth{
		[global::Android.Runtime.Register ("getStrokeWidth", "()F", "GetGetStrokeWidthHandler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setStrokeWidth", "(F)V", "GetSetStrokeWidth_FHandler:Com.Yandex.Mapkit.Map.ICircleMapObjectInvoker, YandexMaps.AndroidBinding")]
		set;
	}
}
