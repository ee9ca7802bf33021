/*
 * Binds the Java interface com/yandex/mapkit/map/CreateTileDataSource. An implementation receives
 * an ITileDataSourceBuilder as p0 in its one method and has no return value to pass back.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/CreateTileDataSource", "", "Com.Yandex.Mapkit.Map.ICreateTileDataSourceInvoker")]
public interface ICreateTileDataSource : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	[global::Android.Runtime.Register ("createTileDataSource", "(Lcom/yandex/mapkit/map/TileDataSourceBuilder;)V", "GetCreateTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_Handler:Com.Yandex.Mapkit.Map.ICreateTileDataSourceInvoker, YandexMaps.AndroidBinding")]
	void CreateTileDataSource (global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder p0);
}
