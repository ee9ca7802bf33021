/*
 * C# face of the Java callback interface offline_cache.RegionListUpdatesListener, whose one method
 * takes no arguments; Register names the invoker type and handler getter that route onListUpdated
 * to C#.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Offline_cache;

[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/RegionListUpdatesListener", "", "Com.Yandex.Mapkit.Offline_cache.IRegionListUpdatesListenerInvoker")]
public interface IRegionListUpdatesListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	[global::Android.Runtime.Register ("onListUpdated", "()V", "GetOnListUpdatedHandler:Com.Yandex.Mapkit.Offline_cache.IRegionListUpdatesListenerInvoker, YandexMaps.AndroidBinding")]
	void OnListUpdated ();
}
