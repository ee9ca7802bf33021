/*
 * Maps the Java interface com/yandex/mapkit/map/PolygonMapObject to C#, taking its members from
 * IMapObject.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.Register ("com/yandex/mapkit/map/PolygonMapObject", "", "Com.Yandex.Mapkit.Map.IPolygonMapObjectInvoker")]
public interface IPolygonMapObject : global::Com.Yandex.Mapkit.Map.IMapObject
{
}
