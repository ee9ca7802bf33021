/*
 * Binds com/yandex/mapkit/map/CompositeIcon. SetIcon, SetIconStyle and RemoveIcon address one
 * entry by a string key in p0, while RemoveAll takes no key. Every method returns void. The only
 * completion hook visible in this binding is the ICallback passed to the four-argument SetIcon.
 */
using Android.Runtime;

#nullable enable

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.RegisterAttribute ("com/yandex/mapkit/map/CompositeIcon", "", "Com.Yandex.Mapkit.Map.ICompositeIconInvoker")]
public interface ICompositeIcon : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{
	bool IsValid{
		[global::Android.Runtime.Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Map.ICompositeIconInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	[global::Android.Runtime.Register ("removeAll", "()V", "GetRemoveAllHandler:Com.Yandex.Mapkit.Map.ICompositeIconInvoker, YandexMaps.AndroidBinding")]
	void RemoveAll ();

	/// <summary>
	/// The key crosses to Java as java/lang/String, marshalled from the C# string.
	/// </summary>
	[global::Android.Runtime.Register ("removeIcon", "(Ljava/lang/String;)V", "GetRemoveIcon_Ljava_lang_String_Handler:Com.Yandex.Mapkit.Map.ICompositeIconInvoker, YandexMaps.AndroidBinding")]
	void RemoveIcon (string p0);

	/// <summary>
	/// The two SetIcon overloads differ only in the trailing ICallback p3. The three-argument form
	/// gives the caller no callback object.
	/// </summary>
	[global::Android.Runtime.Register ("setIcon", "(Ljava/lang/String;Lcom/yandex/runtime/image/ImageProvider;Lcom/yandex/mapkit/map/IconStyle;)V", "GetSetIcon_Ljava_lang_String_Lcom_yandex_runtime_image_ImageProvider_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.ICompositeIconInvoker, YandexMaps.AndroidBinding")]
	void SetIcon (string p0, global::Com.Yandex.Runtime.Image.ImageProvider p1, global::Com.Yandex.Mapkit.Map.IconStyle p2);

	[global::Android.Runtime.Register ("setIcon", "(Ljava/lang/String;Lcom/yandex/runtime/image/ImageProvider;Lcom/yandex/mapkit/map/IconStyle;Lcom/yandex/mapkit/map/Callback;)V", "GetSetIcon_Ljava_lang_String_Lcom_yandex_runtime_image_ImageProvider_Lcom_yandex_mapkit_map_IconStyle_Lcom_yandex_mapkit_map_Callback_Handler:Com.Yandex.Mapkit.Map.ICompositeIconInvoker, YandexMaps.AndroidBinding")]
	void SetIcon (string p0, global::Com.Yandex.Runtime.Image.ImageProvider p1, global::Com.Yandex.Mapkit.Map.IconStyle p2, global::Com.Yandex.Mapkit.Map.ICallback p3);

	/// <summary>
	/// SetIconStyle takes a key and an IconStyle but no ImageProvider, so it cannot supply a new
	/// image.
	/// </summary>
	[global::Android.Runtime.Register ("setIconStyle", "(Ljava/lang/String;Lcom/yandex/mapkit/map/IconStyle;)V", "GetSetIconStyle_Ljava_lang_String_Lcom_yandex_mapkit_map_IconStyle_Handler:Com.Yandex.Mapkit.Map.ICompositeIconInvoker, YandexMaps.AndroidBinding")]
	void SetIconStyle (string p0, global::Com.Yandex.Mapkit.Map.IconStyle p1);
}
