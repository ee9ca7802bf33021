/*
 * Binds com/yandex/mapkit/map/ClusterListener, whose one void method receives an ICluster. A
 * managed implementation is reached from Java through the OnClusterAdded handler on
 * IClusterListenerInvoker.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/ClusterListener", "", "Com.Yandex.Mapkit.Map.IClusterListenerInvoker")]
public interface IClusterListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	[global::Android.Runtime.Register ("onClusterAdded", "(Lcom/yandex/mapkit/map/Cluster;)V", "GetOnClusterAdded_Lcom_yandex_mapkit_map_Cluster_Handler:Com.Yandex.Mapkit.Map.IClusterListenerInvoker, YandexMaps.AndroidBinding")]
	void OnClusterAdded (global::Com.Yandex.Mapkit.Map.ICluster p0);
}
