/*
 * C# face of Java's com/yandex/mapkit/map/PolylineMapObject; it adds nothing to IMapObject, which
 * it extends.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.Register ("com/yandex/mapkit/map/PolylineMapObject", "", "Com.Yandex.Mapkit.Map.IPolylineMapObjectInvoker")]
public interface IPolylineMapObject : global::Com.Yandex.Mapkit.Map.IMapObject
{
}
