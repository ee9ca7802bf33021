/*
 * Binds two Java interfaces of a traffic map layer to C#, so managed code can drive the layer and
 * receive its events. ITrafficLayer carries calls from C# into Java: it shows or hides traffic,
 * sets or resets styles, and takes ITrafficListener objects through AddTrafficListener and
 * RemoveTrafficListener. ITrafficListener runs the other way: Java calls OnTrafficLoading,
 * OnTrafficChanged and OnTrafficExpired on a registered listener. Each member has a Register
 * attribute holding the Java method name, its JNI signature and a handler name. These strings must
 * match the Java side exactly, or the method lookups fail at run time.
 */
using System;
using Android.Runtime;

namespace Com.Yandex.Mapkit.Traffic;

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficLayer']"
[global::Android.Runtime.Register ("com/yandex/mapkit/traffic/TrafficLayer", "", "Com.Yandex.Mapkit.Traffic.ITrafficLayerInvoker")]
public interface ITrafficLayer : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	/// <summary>
	/// Binds Java isValid with signature ()Z: it takes no arguments and returns a Java boolean,
	/// which arrives as a C# bool. The property has only a getter, so assigning IsValid does not
	/// compile. The JNI signatures below explain the return types.
	/// setTrafficStyle(ILjava/lang/String;)Z takes an int and a string and returns a boolean, and
	/// setTrafficStyle(Ljava/lang/String;)Z takes only a string. That is why both SetTrafficStyle
	/// overloads return bool, while ResetTrafficStyles, with ()V, returns nothing.
	/// </summary>
	bool IsValid {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficLayer']/method[@name='isValid' and count(parameter)=0]"
		[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Traffic.ITrafficLayerInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficLayer']/method[@name='addTrafficListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.traffic.TrafficListener']]"
	[Register ("addTrafficListener", "(Lcom/yandex/mapkit/traffic/TrafficListener;)V", "GetAddTrafficListener_Lcom_yandex_mapkit_traffic_TrafficListener_Handler:Com.Yandex.Mapkit.Traffic.ITrafficLayerInvoker, YandexMaps.AndroidBinding")]
	void AddTrafficListener (global::Com.Yandex.Mapkit.Traffic.ITrafficListener p0);

	/// <summary>
	/// One C# property joins two Java methods, so each accessor carries its own Register attribute.
	/// The getter is bound to isTrafficVisible with ()Z, and the setter to setTrafficVisible with
	/// (Z)V. Writing TrafficVisible = true passes Java true to setTrafficVisible, and reading the
	/// property calls isTrafficVisible. The C# property name can change freely, but the Java names
	/// and signatures in the attributes must stay as they are. AddTrafficListener and
	/// RemoveTrafficListener below both take a non-nullable ITrafficListener, unlike most object
	/// parameters in this file, which are marked nullable.
	/// </summary>
	bool TrafficVisible {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficLayer']/method[@name='isTrafficVisible' and count(parameter)=0]"
		[Register ("isTrafficVisible", "()Z", "GetIsTrafficVisibleHandler:Com.Yandex.Mapkit.Traffic.ITrafficLayerInvoker, YandexMaps.AndroidBinding")]
		get;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficLayer']/method[@name='setTrafficVisible' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setTrafficVisible", "(Z)V", "GetSetTrafficVisible_ZHandler:Com.Yandex.Mapkit.Traffic.ITrafficLayerInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficLayer']/method[@name='removeTrafficListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.traffic.TrafficListener']]"
	[Register ("removeTrafficListener", "(Lcom/yandex/mapkit/traffic/TrafficListener;)V", "GetRemoveTrafficListener_Lcom_yandex_mapkit_traffic_TrafficListener_Handler:Com.Yandex.Mapkit.Traffic.ITrafficLayerInvoker, YandexMaps.AndroidBinding")]
	void RemoveTrafficListener (global::Com.Yandex.Mapkit.Traffic.ITrafficListener p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficLayer']/method[@name='resetTrafficStyles' and count(parameter)=0]"
	[Register ("resetTrafficStyles", "()V", "GetResetTrafficStylesHandler:Com.Yandex.Mapkit.Traffic.ITrafficLayerInvoker, YandexMaps.AndroidBinding")]
	void ResetTrafficStyles ();

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficLayer']/method[@name='setTrafficStyle' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
	[Register ("setTrafficStyle", "(ILjava/lang/String;)Z", "GetSetTrafficStyle_ILjava_lang_String_Handler:Com.Yandex.Mapkit.Traffic.ITrafficLayerInvoker, YandexMaps.AndroidBinding")]
	bool SetTrafficStyle (int p0, string? p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficLayer']/method[@name='setTrafficStyle' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("setTrafficStyle", "(Ljava/lang/String;)Z", "GetSetTrafficStyle_Ljava_lang_String_Handler:Com.Yandex.Mapkit.Traffic.ITrafficLayerInvoker, YandexMaps.AndroidBinding")]
	bool SetTrafficStyle (string? p0);

}

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficListener']"
[global::Android.Runtime.Register ("com/yandex/mapkit/traffic/TrafficListener", "", "Com.Yandex.Mapkit.Traffic.ITrafficListenerInvoker")]
public interface ITrafficListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficListener']/method[@name='onTrafficChanged' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.traffic.TrafficLevel']]"
	[Register ("onTrafficChanged", "(Lcom/yandex/mapkit/traffic/TrafficLevel;)V", "GetOnTrafficChanged_Lcom_yandex_mapkit_traffic_TrafficLevel_Handler:Com.Yandex.Mapkit.Traffic.ITrafficListenerInvoker, YandexMaps.AndroidBinding")]
	void OnTrafficChanged (global::Com.Yandex.Mapkit.Traffic.TrafficLevel? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficListener']/method[@name='onTrafficExpired' and count(parameter)=0]"
	[Register ("onTrafficExpired", "()V", "GetOnTrafficExpiredHandler:Com.Yandex.Mapkit.Traffic.ITrafficListenerInvoker, YandexMaps.AndroidBinding")]
	void OnTrafficExpired ();

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.traffic']/interface[@name='TrafficListener']/method[@name='onTrafficLoading' and count(parameter)=0]"
	[Register ("onTrafficLoading", "()V", "GetOnTrafficLoadingHandler:Com.Yandex.Mapkit.Traffic.ITrafficListenerInvoker, YandexMaps.AndroidBinding")]
	void OnTrafficLoading ();

}
