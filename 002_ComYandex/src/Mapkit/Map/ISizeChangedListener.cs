/*
 * Listener interface mirroring the Java com/yandex/mapkit/map/SizeChangedListener; Java calls
 * reach a C# implementation through OnMapWindowSizeChanged.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.Register ("com/yandex/mapkit/map/SizeChangedListener", "", "Com.Yandex.Mapkit.Map.ISizeChangedListenerInvoker")]
public interface ISizeChangedListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	/// <summary>
	/// The JNI signature takes a MapWindow and two ints; the handler string names the connector, in
	/// the YandexMaps.AndroidBinding assembly, that routes Java calls here.
	/// </summary>
	[global::Android.Runtime.Register ("onMapWindowSizeChanged", "(Lcom/yandex/mapkit/map/MapWindow;II)V", "GetOnMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_IIHandler:Com.Yandex.Mapkit.Map.ISizeChangedListenerInvoker, YandexMaps.AndroidBinding")]
	void OnMapWindowSizeChanged (global::Com.Yandex.Mapkit.Map.IMapWindow? p0, int p1, int p2);
}
