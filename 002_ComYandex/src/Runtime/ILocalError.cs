using Android.Runtime;

#nullable enable

namespace Com.Yandex.Runtime;

/// <summary>
/// An error raised on the device itself rather than by a server (the storage listener reports these).
/// </summary>
[global::Android.Runtime.Register ("com/yandex/runtime/LocalError", "", "Com.Yandex.Runtime.ILocalErrorInvoker")]
public interface ILocalError : global::Com.Yandex.Runtime.IError
{
}
