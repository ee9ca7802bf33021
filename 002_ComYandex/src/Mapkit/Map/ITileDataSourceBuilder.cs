using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

/// <summary>
/// All its setters come from BaseTileDataSourceBuilder; the invoker implements them against this class.
/// </summary>
[global::Android.Runtime.Register ("com/yandex/mapkit/map/TileDataSourceBuilder", "", "Com.Yandex.Mapkit.Map.ITileDataSourceBuilderInvoker")]
public interface ITileDataSourceBuilder : global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder
{
}
