/*
 * Declares the C# side of the Java callback interface
 * com/yandex/mapkit/map/PlacemarkCreatedCallback, with the named invoker wrapping Java
 * implementations.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.Register ("com/yandex/mapkit/map/PlacemarkCreatedCallback", "", "Com.Yandex.Mapkit.Map.IPlacemarkCreatedCallbackInvoker")]
public interface IPlacemarkCreatedCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
}
