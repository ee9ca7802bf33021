/*
 * C# face of the Java interface com/yandex/mapkit/map/PlacemarksStyler; the Register attribute
 * names the invoker that wraps Java instances.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.Register ("com/yandex/mapkit/map/PlacemarksStyler", "", "Com.Yandex.Mapkit.Map.IPlacemarksStylerInvoker")]
public interface IPlacemarksStyler : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
}
