/*
 * C# view of the Java interface com/yandex/mapkit/location/LocationViewSource; Java objects seen
 * through it are wrapped by the named invoker type.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Location;

[global::Android.Runtime.Register ("com/yandex/mapkit/location/LocationViewSource", "", "Com.Yandex.Mapkit.Location.ILocationViewSourceInvoker")]
public interface ILocationViewSource : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
}
