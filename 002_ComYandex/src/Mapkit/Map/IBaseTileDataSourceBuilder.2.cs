using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

/// <summary>
/// Binds the Java BaseTileDataSourceBuilder; every setter returns void, so calls cannot be chained.
/// </summary>
[global::Android.Runtime.Register ("com/yandex/mapkit/map/BaseTileDataSourceBuilder", "", "Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker")]
public interface IBaseTileDataSourceBuilder : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	bool IsValid {
		[global::Android.Runtime.Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// The Java signatures take ImageUrlProvider, Projection, TileFormat, TileProvider and
	/// UrlProvider from separate packages; each .NET type must match the one named in its
	/// signature.
	/// </summary>
	[global::Android.Runtime.Register ("setImageUrlProvider", "(Lcom/yandex/mapkit/images/ImageUrlProvider;)V", "GetSetImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
	void SetImageUrlProvider (global::Com.Yandex.Mapkit.Images.IImageUrlProvider p0);

	[global::Android.Runtime.Register ("setProjection", "(Lcom/yandex/mapkit/geometry/geo/Projection;)V", "GetSetProjection_Lcom_yandex_mapkit_geometry_geo_Projection_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
	void SetProjection (global::Com.Yandex.Mapkit.Geometry.Geo.IProjection p0);

	[global::Android.Runtime.Register ("setTileFormat", "(Lcom/yandex/mapkit/layers/TileFormat;)V", "GetSetTileFormat_Lcom_yandex_mapkit_layers_TileFormat_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
	void SetTileFormat (global::Com.Yandex.Mapkit.Layers.TileFormat p0);

	[global::Android.Runtime.Register ("setTileProvider", "(Lcom/yandex/mapkit/tiles/TileProvider;)V", "GetSetTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
	void SetTileProvider (global::Com.Yandex.Mapkit.Tiles.ITileProvider p0);

	[global::Android.Runtime.Register ("setTileUrlProvider", "(Lcom/yandex/mapkit/tiles/UrlProvider;)V", "GetSetTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
	void SetTileUrlProvider (global::Com.Yandex.Mapkit.Tiles.IUrlProvider p0);

	/// <summary>
	/// A .NET IList is marshalled to java.util.List, so the Java side works on a converted list and
	/// not on the caller's instance.
	/// </summary>
	[global::Android.Runtime.Register ("setZoomRanges", "(Ljava/util/List;)V", "GetSetZoomRanges_Ljava_util_List_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
	void SetZoomRanges (global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Map.ZoomRange> p0);

}
