/*
 * Binds com/yandex/mapkit/map/Cluster. It gives read access to a placemark returned as its
 * appearance, a list of placemarks, an int size and a validity flag, plus a pair of methods to
 * attach and detach tap listeners. It does not extend IMapObject, so in this binding a cluster
 * cannot be passed where a map object is expected.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/Cluster", "", "Com.Yandex.Mapkit.Map.IClusterInvoker")]
public interface ICluster : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	Com.Yandex.Mapkit.Map.IPlacemarkMapObject Appearance{
		[global::Android.Runtime.Register ("getAppearance", "()Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetGetAppearanceHandler:Com.Yandex.Mapkit.Map.IClusterInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	bool IsValid{
		[global::Android.Runtime.Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Map.IClusterInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// The java/util/List returned by getPlacemarks is surfaced as a generic IList of
	/// IPlacemarkMapObject. Size comes from a separate int getter.
	/// </summary>
	System.Collections.Generic.IList<Com.Yandex.Mapkit.Map.IPlacemarkMapObject> Placemarks{
		[global::Android.Runtime.Register ("getPlacemarks", "()Ljava/util/List;", "GetGetPlacemarksHandler:Com.Yandex.Mapkit.Map.IClusterInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	int Size{
		[global::Android.Runtime.Register ("getSize", "()I", "GetGetSizeHandler:Com.Yandex.Mapkit.Map.IClusterInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// Both tap-listener methods take an IClusterTapListener and return void.
	/// </summary>
	[global::Android.Runtime.Register ("addClusterTapListener", "(Lcom/yandex/mapkit/map/ClusterTapListener;)V", "GetAddClusterTapListener_Lcom_yandex_mapkit_map_ClusterTapListener_Handler:Com.Yandex.Mapkit.Map.IClusterInvoker, YandexMaps.AndroidBinding")]
	void AddClusterTapListener (global::Com.Yandex.Mapkit.Map.IClusterTapListener p0);

	[global::Android.Runtime.Register ("removeClusterTapListener", "(Lcom/yandex/mapkit/map/ClusterTapListener;)V", "GetRemoveClusterTapListener_Lcom_yandex_mapkit_map_ClusterTapListener_Handler:Com.Yandex.Mapkit.Map.IClusterInvoker, YandexMaps.AndroidBinding")]
	void RemoveClusterTapListener (global::Com.Yandex.Mapkit.Map.IClusterTapListener p0);
}
