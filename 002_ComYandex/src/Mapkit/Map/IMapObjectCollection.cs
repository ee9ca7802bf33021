/*
 * Adds factory methods to the base collection binding. They create map objects inside a Java
 * MapObjectCollection and return .NET wrappers for them. Each Add method returns the new object
 * typed by its own interface and declared nullable, so callers get back a circle, placemark,
 * polygon, polyline, nested collection or clusterized placemark collection to set up afterwards.
 * AddPlacemark has eight overloads: C# picks one by parameter types, and the JNI signature ties
 * each to a distinct Java addPlacemark. Methods that take or return lists pass a java.util.List,
 * and the JNI signature does not record its element type.
 */
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Yandex.Mapkit.Map;

[Register("com/yandex/mapkit/map/MapObjectCollection", "", "Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker")]
public interface IMapObjectCollection : IBaseMapObjectCollection
{

	/// <summary>
	/// Takes a geometry Circle and returns the CircleMapObject wrapper. The type is fully qualified
	/// because this file does not import Com.Yandex.Mapkit.Geometry.
	/// </summary>
	[Register("addCircle", "(Lcom/yandex/mapkit/geometry/Circle;)Lcom/yandex/mapkit/map/CircleMapObject;", "GetAddCircle_Lcom_yandex_mapkit_geometry_Circle_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	ICircleMapObject? AddCircle (Com.Yandex.Mapkit.Geometry.Circle p0);

	/// <summary>
	/// Creates and returns a ClusterizedPlacemarkCollection tied to the given IClusterListener,
	/// which is passed to Java as a ClusterListener.
	/// </summary>
	[Register("addClusterizedPlacemarkCollection", "(Lcom/yandex/mapkit/map/ClusterListener;)Lcom/yandex/mapkit/map/ClusterizedPlacemarkCollection;", "GetAddClusterizedPlacemarkCollection_Lcom_yandex_mapkit_map_ClusterListener_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IClusterizedPlacemarkCollection? AddClusterizedPlacemarkCollection (IClusterListener p0);

	/// <summary>
	/// Takes no arguments and returns a child collection of this same interface type, so the
	/// returned collection can add further collections of its own.
	/// </summary>
	[Register("addCollection", "()Lcom/yandex/mapkit/map/MapObjectCollection;", "GetAddCollectionHandler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IMapObjectCollection? AddCollection ();

	/// <summary>
	/// Creates a placemark at a point and passes no image argument, unlike the AddPlacemark
	/// overloads that take an ImageProvider, ViewProvider or AnimatedImageProvider.
	/// </summary>
	[Register("addEmptyPlacemark", "(Lcom/yandex/mapkit/geometry/Point;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddEmptyPlacemark_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarkMapObject? AddEmptyPlacemark (Com.Yandex.Mapkit.Geometry.Point p0);

	/// <summary>
	/// The list form of AddEmptyPlacemark: one Java call takes a list of points and returns a list
	/// of placemarks. The signature records only java.util.List for both, so the element types come
	/// from the C# declaration.
	/// </summary>
	[Register("addEmptyPlacemarks", "(Ljava/util/List;)Ljava/util/List;", "GetAddEmptyPlacemarks_Ljava_util_List_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IList<IPlacemarkMapObject>? AddEmptyPlacemarks (IList<Com.Yandex.Mapkit.Geometry.Point> p0);

	/// <summary>
	/// Parameterless overload: no point, image or style is passed to Java.
	/// </summary>
	[Register("addPlacemark", "()Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemarkHandler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarkMapObject? AddPlacemark ();

	/// <summary>
	/// Point-only overload. It takes one Point like AddEmptyPlacemark above, but it binds the Java
	/// addPlacemark rather than addEmptyPlacemark.
	/// </summary>
	[Register("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarkMapObject? AddPlacemark (Com.Yandex.Mapkit.Geometry.Point p0);

	/// <summary>
	/// Animated-image overload. The point and the AnimatedImageProvider are declared non-nullable,
	/// while the IconStyle may be null.
	/// </summary>
	[Register("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/image/AnimatedImageProvider;Lcom/yandex/mapkit/map/IconStyle;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_image_AnimatedImageProvider_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarkMapObject? AddPlacemark (Com.Yandex.Mapkit.Geometry.Point p0, Com.Yandex.Runtime.Image.AnimatedImageProvider p1, IconStyle? p2);

	/// <summary>
	/// Two-argument ImageProvider overload with no icon style; here p1 is declared non-nullable.
	/// The three-argument form that follows allows null for both p1 and p2.
	/// </summary>
	[Register("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/image/ImageProvider;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_image_ImageProvider_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarkMapObject? AddPlacemark (Com.Yandex.Mapkit.Geometry.Point p0, Com.Yandex.Runtime.Image.ImageProvider p1);

	[Register("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/image/ImageProvider;Lcom/yandex/mapkit/map/IconStyle;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_image_ImageProvider_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarkMapObject? AddPlacemark (Com.Yandex.Mapkit.Geometry.Point p0, Com.Yandex.Runtime.Image.ImageProvider? p1, IconStyle? p2);

	/// <summary>
	/// This overload and the next take a ViewProvider instead of an image. The next one adds an
	/// IconStyle that may be null.
	/// </summary>
	[Register("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/ui_view/ViewProvider;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_ui_view_ViewProvider_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarkMapObject? AddPlacemark (Com.Yandex.Mapkit.Geometry.Point p0, Com.Yandex.Runtime.Ui_view.ViewProvider p1);

	[Register("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/ui_view/ViewProvider;Lcom/yandex/mapkit/map/IconStyle;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_ui_view_ViewProvider_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarkMapObject? AddPlacemark (Com.Yandex.Mapkit.Geometry.Point p0, Com.Yandex.Runtime.Ui_view.ViewProvider p1, IconStyle? p2);

	/// <summary>
	/// Overload whose only argument is a nullable IPlacemarkCreatedCallback, sent to Java as a
	/// PlacemarkCreatedCallback. No point is passed in this call.
	/// </summary>
	[Register("addPlacemark", "(Lcom/yandex/mapkit/map/PlacemarkCreatedCallback;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_map_PlacemarkCreatedCallback_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarkMapObject? AddPlacemark (IPlacemarkCreatedCallback? p0);

	/// <summary>
	/// Adds placemarks for a list of points in one call. One ImageProvider and one IconStyle are
	/// passed for the whole list, and both are declared nullable.
	/// </summary>
	[Register("addPlacemarks", "(Ljava/util/List;Lcom/yandex/runtime/image/ImageProvider;Lcom/yandex/mapkit/map/IconStyle;)Ljava/util/List;", "GetAddPlacemarks_Ljava_util_List_Lcom_yandex_runtime_image_ImageProvider_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IList<IPlacemarkMapObject>? AddPlacemarks (IList<Com.Yandex.Mapkit.Geometry.Point> p0, Com.Yandex.Runtime.Image.ImageProvider? p1, IconStyle? p2);

	/// <summary>
	/// Takes a geometry Polygon and returns the PolygonMapObject wrapper.
	/// </summary>
	[Register("addPolygon", "(Lcom/yandex/mapkit/geometry/Polygon;)Lcom/yandex/mapkit/map/PolygonMapObject;", "GetAddPolygon_Lcom_yandex_mapkit_geometry_Polygon_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPolygonMapObject? AddPolygon (Com.Yandex.Mapkit.Geometry.Polygon p0);

	/// <summary>
	/// Parameterless overload; the one below takes a Polyline geometry. Both return
	/// IPolylineMapObject.
	/// </summary>
	[Register("addPolyline", "()Lcom/yandex/mapkit/map/PolylineMapObject;", "GetAddPolylineHandler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPolylineMapObject? AddPolyline ();

	[Register("addPolyline", "(Lcom/yandex/mapkit/geometry/Polyline;)Lcom/yandex/mapkit/map/PolylineMapObject;", "GetAddPolyline_Lcom_yandex_mapkit_geometry_Polyline_Handler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPolylineMapObject? AddPolyline (Com.Yandex.Mapkit.Geometry.Polyline p0);

	/// <summary>
	/// Declared as a method, not a property: it binds placemarksStyler() and returns an
	/// IPlacemarksStyler declared nullable.
	/// </summary>
	[Register("placemarksStyler", "()Lcom/yandex/mapkit/map/PlacemarksStyler;", "GetPlacemarksStylerHandler:Com.Yandex.Mapkit.Map.IMapObjectCollectionInvoker, YandexMaps.AndroidBinding")]
	IPlacemarksStyler? PlacemarksStyler ();
}
