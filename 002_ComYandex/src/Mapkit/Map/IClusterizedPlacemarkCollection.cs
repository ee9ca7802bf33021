/*
 * Binds com/yandex/mapkit/map/ClusterizedPlacemarkCollection, a base map object collection that
 * creates placemarks and offers ClusterPlacemarks. Every creation method returns an
 * IPlacemarkMapObject or a list of them, and callers work with each placemark through the returned
 * object. The Java addPlacemark overloads differ only by JNI signature. Each C# overload carries
 * its matching signature and a connector whose name encodes the parameter types. Listeners,
 * removal, clearing and traversal are inherited from IBaseMapObjectCollection.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/ClusterizedPlacemarkCollection", "", "Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker")]
public interface IClusterizedPlacemarkCollection : global::Com.Yandex.Mapkit.Map.IBaseMapObjectCollection, global::Com.Yandex.Mapkit.Map.IMapObject, global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	/// <summary>
	/// AddEmptyPlacemark takes only a Point and no image or view. AddEmptyPlacemarks takes a C#
	/// IList of Point, sent as java/util/List, and its java/util/List result is mapped back to an
	/// IList of placemarks.
	/// </summary>
	[global::Android.Runtime.Register ("addEmptyPlacemark", "(Lcom/yandex/mapkit/geometry/Point;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddEmptyPlacemark_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject AddEmptyPlacemark (global::Com.Yandex.Mapkit.Geometry.Point p0);

	[global::Android.Runtime.Register ("addEmptyPlacemarks", "(Ljava/util/List;)Ljava/util/List;", "GetAddEmptyPlacemarks_Ljava_util_List_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	System.Collections.Generic.IList<Com.Yandex.Mapkit.Map.IPlacemarkMapObject> AddEmptyPlacemarks (System.Collections.Generic.IList<Com.Yandex.Mapkit.Geometry.Point> p0);

	/// <summary>
	/// The no-argument overload's signature is ()L...PlacemarkMapObject;, so it takes neither a
	/// position nor an image. The Point-only overload below differs from AddEmptyPlacemark only in
	/// the Java method it calls.
	/// </summary>
	[global::Android.Runtime.Register ("addPlacemark", "()Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemarkHandler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject AddPlacemark ();

	[global::Android.Runtime.Register ("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject AddPlacemark (global::Com.Yandex.Mapkit.Geometry.Point p0);

	/// <summary>
	/// The image argument is an AnimatedImageProvider, a separate type from ImageProvider, so this
	/// call resolves to a different Java overload than the ImageProvider variants.
	/// </summary>
	[global::Android.Runtime.Register ("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/image/AnimatedImageProvider;Lcom/yandex/mapkit/map/IconStyle;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_image_AnimatedImageProvider_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject AddPlacemark (global::Com.Yandex.Mapkit.Geometry.Point p0, global::Com.Yandex.Runtime.Image.AnimatedImageProvider p1, global::Com.Yandex.Mapkit.Map.IconStyle p2);

	/// <summary>
	/// The ImageProvider overloads come with and without an IconStyle. In both, p0 is the position
	/// and p1 the image source.
	/// </summary>
	[global::Android.Runtime.Register ("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/image/ImageProvider;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_image_ImageProvider_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject AddPlacemark (global::Com.Yandex.Mapkit.Geometry.Point p0, global::Com.Yandex.Runtime.Image.ImageProvider p1);

	[global::Android.Runtime.Register ("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/image/ImageProvider;Lcom/yandex/mapkit/map/IconStyle;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_image_ImageProvider_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject AddPlacemark (global::Com.Yandex.Mapkit.Geometry.Point p0, global::Com.Yandex.Runtime.Image.ImageProvider p1, global::Com.Yandex.Mapkit.Map.IconStyle p2);

	/// <summary>
	/// The ViewProvider overloads take a provider from the Com.Yandex.Runtime.Ui_view namespace in
	/// place of an image, again with and without IconStyle.
	/// </summary>
	[global::Android.Runtime.Register ("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/ui_view/ViewProvider;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_ui_view_ViewProvider_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject AddPlacemark (global::Com.Yandex.Mapkit.Geometry.Point p0, global::Com.Yandex.Runtime.Ui_view.ViewProvider p1);

	[global::Android.Runtime.Register ("addPlacemark", "(Lcom/yandex/mapkit/geometry/Point;Lcom/yandex/runtime/ui_view/ViewProvider;Lcom/yandex/mapkit/map/IconStyle;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_geometry_Point_Lcom_yandex_runtime_ui_view_ViewProvider_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject AddPlacemark (global::Com.Yandex.Mapkit.Geometry.Point p0, global::Com.Yandex.Runtime.Ui_view.ViewProvider p1, global::Com.Yandex.Mapkit.Map.IconStyle p2);

	/// <summary>
	/// This overload takes only an IPlacemarkCreatedCallback and no Point. Its JNI signature still
	/// ends in PlacemarkMapObject, so a placemark is returned directly from the call.
	/// </summary>
	[global::Android.Runtime.Register ("addPlacemark", "(Lcom/yandex/mapkit/map/PlacemarkCreatedCallback;)Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetAddPlacemark_Lcom_yandex_mapkit_map_PlacemarkCreatedCallback_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject AddPlacemark (global::Com.Yandex.Mapkit.Map.IPlacemarkCreatedCallback p0);

	/// <summary>
	/// Bulk variant: one ImageProvider and one IconStyle are passed alongside the whole point list,
	/// and a list of placemarks comes back. Both lists cross the boundary as java/util/List.
	/// </summary>
	[global::Android.Runtime.Register ("addPlacemarks", "(Ljava/util/List;Lcom/yandex/runtime/image/ImageProvider;Lcom/yandex/mapkit/map/IconStyle;)Ljava/util/List;", "GetAddPlacemarks_Ljava_util_List_Lcom_yandex_runtime_image_ImageProvider_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	System.Collections.Generic.IList<Com.Yandex.Mapkit.Map.IPlacemarkMapObject> AddPlacemarks (System.Collections.Generic.IList<Com.Yandex.Mapkit.Geometry.Point> p0, global::Com.Yandex.Runtime.Image.ImageProvider p1, global::Com.Yandex.Mapkit.Map.IconStyle p2);

	/// <summary>
	/// Takes a Java double (D) in p0 and an int (I) in p1 and returns void. The binding gives
	/// neither value any further meaning.
	/// </summary>
	[global::Android.Runtime.Register ("clusterPlacemarks", "(DI)V", "GetClusterPlacemarks_DIHandler:Com.Yandex.Mapkit.Map.IClusterizedPlacemarkCollectionInvoker, YandexMaps.AndroidBinding")]
	void ClusterPlacemarks (double p0, int p1);
}
