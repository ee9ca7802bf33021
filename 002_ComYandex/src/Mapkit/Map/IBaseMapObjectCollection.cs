/*
 * Binds com/yandex/mapkit/map/BaseMapObjectCollection, and because the interface extends
 * IMapObject, a collection can itself be used as a map object. Its methods add or remove
 * listeners, remove one object or clear all of them, and visit the contents. Each call forwards
 * through a connector on IBaseMapObjectCollectionInvoker.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/BaseMapObjectCollection", "", "Com.Yandex.Mapkit.Map.IBaseMapObjectCollectionInvoker")]
public interface IBaseMapObjectCollection : global::Com.Yandex.Mapkit.Map.IMapObject, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	/// <summary>
	/// AddListener and RemoveListener are a registered pair over the same listener type. Both
	/// signatures end in V, so neither call reports whether the listener was already present.
	/// </summary>
	[global::Android.Runtime.Register ("addListener", "(Lcom/yandex/mapkit/map/MapObjectCollectionListener;)V", "GetAddListener_Lcom_yandex_mapkit_map_MapObjectCollectionListener_Handler:Com.Yandex.Mapkit.Map.IBaseMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	void AddListener (global::Com.Yandex.Mapkit.Map.IMapObjectCollectionListener p0);

	[global::Android.Runtime.Register ("clear", "()V", "GetClearHandler:Com.Yandex.Mapkit.Map.IBaseMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	void Clear ();

	[global::Android.Runtime.Register ("remove", "(Lcom/yandex/mapkit/map/MapObject;)V", "GetRemove_Lcom_yandex_mapkit_map_MapObject_Handler:Com.Yandex.Mapkit.Map.IBaseMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	void Remove (global::Com.Yandex.Mapkit.Map.IMapObject p0);

	[global::Android.Runtime.Register ("removeListener", "(Lcom/yandex/mapkit/map/MapObjectCollectionListener;)V", "GetRemoveListener_Lcom_yandex_mapkit_map_MapObjectCollectionListener_Handler:Com.Yandex.Mapkit.Map.IBaseMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	void RemoveListener (global::Com.Yandex.Mapkit.Map.IMapObjectCollectionListener p0);

	/// <summary>
	/// Traverse passes the visitor p0 to the Java traverse method and returns void, so any results
	/// reach the caller only through calls made on the visitor.
	/// </summary>
	[global::Android.Runtime.Register ("traverse", "(Lcom/yandex/mapkit/map/MapObjectVisitor;)V", "GetTraverse_Lcom_yandex_mapkit_map_MapObjectVisitor_Handler:Com.Yandex.Mapkit.Map.IBaseMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	void Traverse (global::Com.Yandex.Mapkit.Map.IMapObjectVisitor p0);
}
