/*
 * C# face of the Java interface offline_cache.DataMoveListener, with no methods; the invoker named
 * in Register wraps Java implementations.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Offline_cache;

[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/DataMoveListener", "", "Com.Yandex.Mapkit.Offline_cache.IDataMoveListenerInvoker")]
public interface IDataMoveListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
}
