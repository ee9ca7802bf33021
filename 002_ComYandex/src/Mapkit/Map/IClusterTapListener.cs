/*
 * Binds com/yandex/mapkit/map/ClusterTapListener. Unlike IClusterListener, its one method returns
 * a Java boolean (JNI Z) to the caller. ICluster.AddClusterTapListener and
 * RemoveClusterTapListener take it as their argument.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/ClusterTapListener", "", "Com.Yandex.Mapkit.Map.IClusterTapListenerInvoker")]
public interface IClusterTapListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	[global::Android.Runtime.Register ("onClusterTap", "(Lcom/yandex/mapkit/map/Cluster;)Z", "GetOnClusterTap_Lcom_yandex_mapkit_map_Cluster_Handler:Com.Yandex.Mapkit.Map.IClusterTapListenerInvoker, YandexMaps.AndroidBinding")]
	bool OnClusterTap (global::Com.Yandex.Mapkit.Map.ICluster p0);
}
