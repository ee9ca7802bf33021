/*
 * Binds the Java visitor interface for walking the objects of a map collection. Circles,
 * placemarks, polygons and polylines each get one void callback. Plain collections and clusterized
 * collections each get a start callback that returns a boolean and an end callback that returns
 * void.
 */
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map;

[Register("com/yandex/mapkit/map/MapObjectVisitor", "", "Com.Yandex.Mapkit.Map.IMapObjectVisitorInvoker")]
public interface IMapObjectVisitor : IJavaObject
{
	/// <summary>
	/// The callbacks for circles, placemarks, polygons and polylines all return void and take the
	/// object's specific interface, so no cast from IMapObject is needed.
	/// </summary>
	[Register("onCircleVisited", "(Lcom/yandex/mapkit/map/CircleMapObject;)V", "GetOnCircleVisited_Lcom_yandex_mapkit_map_CircleMapObject_Handler:Com.Yandex.Mapkit.Map.IMapObjectVisitorInvoker, YandexMaps.AndroidBinding")]
	void OnCircleVisited (ICircleMapObject p0);

	/// <summary>
	/// Clusterized collections have their own start and end pair, separate from
	/// OnCollectionVisitStart and OnCollectionVisitEnd.
	/// </summary>
	[Register("onClusterizedCollectionVisitEnd", "(Lcom/yandex/mapkit/map/ClusterizedPlacemarkCollection;)V", "GetOnClusterizedCollectionVisitEnd_Lcom_yandex_mapkit_map_ClusterizedPlacemarkCollection_Handler:Com.Yandex.Mapkit.Map.IMapObjectVisitorInvoker, YandexMaps.AndroidBinding")]
	void OnClusterizedCollectionVisitEnd (IClusterizedPlacemarkCollection p0);

	/// <summary>
	/// Returns a boolean to Java (Z in the signature) and pairs with the void
	/// OnClusterizedCollectionVisitEnd above.
	/// </summary>
	[Register("onClusterizedCollectionVisitStart", "(Lcom/yandex/mapkit/map/ClusterizedPlacemarkCollection;)Z", "GetOnClusterizedCollectionVisitStart_Lcom_yandex_mapkit_map_ClusterizedPlacemarkCollection_Handler:Com.Yandex.Mapkit.Map.IMapObjectVisitorInvoker, YandexMaps.AndroidBinding")]
	bool OnClusterizedCollectionVisitStart (IClusterizedPlacemarkCollection p0);

	[Register("onCollectionVisitEnd", "(Lcom/yandex/mapkit/map/MapObjectCollection;)V", "GetOnCollectionVisitEnd_Lcom_yandex_mapkit_map_MapObjectCollection_Handler:Com.Yandex.Mapkit.Map.IMapObjectVisitorInvoker, YandexMaps.AndroidBinding")]
	void OnCollectionVisitEnd (IMapObjectCollection p0);

	/// <summary>
	/// The same pairing of a boolean start and a void end as the clusterized form, but for a plain
	/// IMapObjectCollection.
	/// </summary>
	[Register("onCollectionVisitStart", "(Lcom/yandex/mapkit/map/MapObjectCollection;)Z", "GetOnCollectionVisitStart_Lcom_yandex_mapkit_map_MapObjectCollection_Handler:Com.Yandex.Mapkit.Map.IMapObjectVisitorInvoker, YandexMaps.AndroidBinding")]
	bool OnCollectionVisitStart (IMapObjectCollection p0);

	[Register("onPlacemarkVisited", "(Lcom/yandex/mapkit/map/PlacemarkMapObject;)V", "GetOnPlacemarkVisited_Lcom_yandex_mapkit_map_PlacemarkMapObject_Handler:Com.Yandex.Mapkit.Map.IMapObjectVisitorInvoker, YandexMaps.AndroidBinding")]
	void OnPlacemarkVisited (IPlacemarkMapObject p0);

	[Register("onPolygonVisited", "(Lcom/yandex/mapkit/map/PolygonMapObject;)V", "GetOnPolygonVisited_Lcom_yandex_mapkit_map_PolygonMapObject_Handler:Com.Yandex.Mapkit.Map.IMapObjectVisitorInvoker, YandexMaps.AndroidBinding")]
	void OnPolygonVisited (IPolygonMapObject p0);

	[Register("onPolylineVisited", "(Lcom/yandex/mapkit/map/PolylineMapObject;)V", "GetOnPolylineVisited_Lcom_yandex_mapkit_map_PolylineMapObject_Handler:Com.Yandex.Mapkit.Map.IMapObjectVisitorInvoker, YandexMaps.AndroidBinding")]
	void OnPolylineVisited (IPolylineMapObject p0);
}
