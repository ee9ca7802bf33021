/*
 * Binds the Java interface com/yandex/mapkit/map/Callback, whose single method takes no arguments
 * and returns nothing; ICompositeIcon.SetIcon accepts it as its last argument.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.Register ("com/yandex/mapkit/map/Callback", "", "Com.Yandex.Mapkit.Map.ICallbackInvoker")]
public interface ICallback : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	[global::Android.Runtime.Register ("onTaskFinished", "()V", "GetOnTaskFinishedHandler:Com.Yandex.Mapkit.Map.ICallbackInvoker, YandexMaps.AndroidBinding")]
	void OnTaskFinished ();
}
