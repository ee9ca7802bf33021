using System;
using Android.Runtime;

namespace Com.Yandex.Mapkit.Storage;

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageErrorListener']"
[global::Android.Runtime.Register ("com/yandex/mapkit/storage/StorageErrorListener", "", "Com.Yandex.Mapkit.Storage.IStorageErrorListenerInvoker")]
public interface IStorageErrorListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageErrorListener']/method[@name='onStorageError' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.LocalError']]"
	[Register ("onStorageError", "(Lcom/yandex/runtime/LocalError;)V", "GetOnStorageError_Lcom_yandex_runtime_LocalError_Handler:Com.Yandex.Mapkit.Storage.IStorageErrorListenerInvoker, YandexMaps.AndroidBinding")]
	void OnStorageError (global::Com.Yandex.Runtime.ILocalError p0);

}
