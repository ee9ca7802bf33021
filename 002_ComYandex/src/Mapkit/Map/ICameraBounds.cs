/*
 * Binds com/yandex/mapkit/map/CameraBounds, which exposes a read-write latitude-longitude bounding
 * box, read-only minimum and maximum zoom values, and three methods that set or reset zoom
 * preferences. MinZoom and MaxZoom register getters only. Their values can therefore be influenced
 * only through SetMinZoomPreference, SetMaxZoomPreference and ResetMinMaxZoomPreference.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/CameraBounds", "", "Com.Yandex.Mapkit.Map.ICameraBoundsInvoker")]
public interface ICameraBounds : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	bool IsValid{
		[global::Android.Runtime.Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Map.ICameraBoundsInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// Unlike the zoom values, the bounds form a read-write property, with getLatLngBounds and
	/// setLatLngBounds both registered against the geometry BoundingBox type.
	/// </summary>
	global::Com.Yandex.Mapkit.Geometry.BoundingBox LatLngBounds{
		[global::Android.Runtime.Register ("getLatLngBounds", "()Lcom/yandex/mapkit/geometry/BoundingBox;", "GetGetLatLngBoundsHandler:Com.Yandex.Mapkit.Map.ICameraBoundsInvoker, YandexMaps.AndroidBinding")]
		get;
		[global::Android.Runtime.Register ("setLatLngBounds", "(Lcom/yandex/mapkit/geometry/BoundingBox;)V", "GetSetLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_Handler:Com.Yandex.Mapkit.Map.ICameraBoundsInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	float MaxZoom{
		[global::Android.Runtime.Register ("getMaxZoom", "()F", "GetGetMaxZoomHandler:Com.Yandex.Mapkit.Map.ICameraBoundsInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	float MinZoom{
		[global::Android.Runtime.Register ("getMinZoom", "()F", "GetGetMinZoomHandler:Com.Yandex.Mapkit.Map.ICameraBoundsInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	[global::Android.Runtime.Register ("resetMinMaxZoomPreference", "()V", "GetResetMinMaxZoomPreferenceHandler:Com.Yandex.Mapkit.Map.ICameraBoundsInvoker, YandexMaps.AndroidBinding")]
	void ResetMinMaxZoomPreference ();

	/// <summary>
	/// Each preference setter takes one Java float (JNI F) in p0 and returns nothing. MinZoom and
	/// MaxZoom are the registered way to read zoom values back.
	/// </summary>
	[global::Android.Runtime.Register ("setMaxZoomPreference", "(F)V", "GetSetMaxZoomPreference_FHandler:Com.Yandex.Mapkit.Map.ICameraBoundsInvoker, YandexMaps.AndroidBinding")]
	void SetMaxZoomPreference (float p0);

	[global::Android.Runtime.Register ("setMinZoomPreference", "(F)V", "GetSetMinZoomPreference_FHandler:Com.Yandex.Mapkit.Map.ICameraBoundsInvoker, YandexMaps.AndroidBinding")]
	void SetMinZoomPreference (float p0);

}
