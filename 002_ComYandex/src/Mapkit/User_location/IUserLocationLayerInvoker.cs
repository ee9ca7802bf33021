/*
 * Binds the Java interfaces of a map layer that shows the user's position, together with the
 * callbacks it raises and the view objects it hands out. Calls flow from C# into
 * IUserLocationLayer to choose a location source, to toggle visibility, heading and auto zoom, and
 * to set or reset the anchor. Results come back from Java through two listeners. An
 * IUserLocationObjectListener registered with SetObjectListener receives an IUserLocationView when
 * one is added, updated with an IObjectEvent, or removed. An IUserLocationTapListener registered
 * with SetTapListener receives the tapped Point. IUserLocationView then exposes the circle and
 * placemark objects tied to that position.
 */
using System;
using Android.Runtime;

namespace Com.Yandex.Mapkit.User_location;

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']"
[global::Android.Runtime.Register ("com/yandex/mapkit/user_location/UserLocationLayer", "", "Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker")]
public interface IUserLocationLayer : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='cameraPosition' and count(parameter)=0]"
	[Register ("cameraPosition", "()Lcom/yandex/mapkit/map/CameraPosition;", "GetCameraPositionHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
	global::Com.Yandex.Mapkit.Map.CameraPosition? CameraPosition ();

	/// <summary>
	/// This property is read-only here: it binds only Java isAnchorEnabled, with ()Z, and the
	/// interface has no setAnchorEnabled. The other anchor members are SetAnchor, which takes two
	/// nullable PointF values, and ResetAnchor, which takes none. CameraPosition above is bound as
	/// a method rather than a property. It must be called as CameraPosition() and returns a
	/// nullable CameraPosition.
	/// </summary>
	bool IsAnchorEnabled {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='isAnchorEnabled' and count(parameter)=0]"
		[Register ("isAnchorEnabled", "()Z", "GetIsAnchorEnabledHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// Bundles Java isAutoZoomEnabled, with ()Z, and setAutoZoomEnabled, with (Z)V, into one C#
	/// property. The managed name drops the "is" prefix, but the Register strings keep the full
	/// Java names. Setting AutoZoomEnabled = false becomes a call to setAutoZoomEnabled with Java
	/// false, and reading the property calls isAutoZoomEnabled. HeadingEnabled and Visible below
	/// use the same pairing of getter and setter.
	/// </summary>
	bool AutoZoomEnabled {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='isAutoZoomEnabled' and count(parameter)=0]"
		[Register ("isAutoZoomEnabled", "()Z", "GetIsAutoZoomEnabledHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
		get;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='setAutoZoomEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setAutoZoomEnabled", "(Z)V", "GetSetAutoZoomEnabled_ZHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	/// <summary>
	/// Follows the same pattern as AutoZoomEnabled, bound to isHeadingEnabled and
	/// setHeadingEnabled. The value is a plain bool in both directions, so it has no null case. On
	/// this layer, only the object arguments and the CameraPosition result are nullable.
	/// </summary>
	bool HeadingEnabled {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='isHeadingEnabled' and count(parameter)=0]"
		[Register ("isHeadingEnabled", "()Z", "GetIsHeadingEnabledHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
		get;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='setHeadingEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setHeadingEnabled", "(Z)V", "GetSetHeadingEnabled_ZHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	/// <summary>
	/// Get-only binding of Java isValid, with ()Z. IUserLocationView at the end of this file
	/// declares its own IsValid with the same Java name and signature. Each Register attribute,
	/// however, names a handler on its own interface, so the two are separate bindings, and
	/// implementing one does not satisfy the other.
	/// </summary>
	bool IsValid {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='isValid' and count(parameter)=0]"
		[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// Binds isVisible and setVisible. This is the only show-or-hide switch in this interface.
	/// Listeners on this layer are passed through SetObjectListener and SetTapListener, each taking
	/// a single nullable listener. There is no matching remove method here, unlike the Add and
	/// Remove pair on the traffic layer. SetSource takes a nullable ILocationViewSource, while
	/// SetDefaultSource takes no argument.
	/// </summary>
	bool Visible {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='isVisible' and count(parameter)=0]"
		[Register ("isVisible", "()Z", "GetIsVisibleHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
		get;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='setVisible' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setVisible", "(Z)V", "GetSetVisible_ZHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
		set;
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='resetAnchor' and count(parameter)=0]"
	[Register ("resetAnchor", "()V", "GetResetAnchorHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
	void ResetAnchor ();

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='setAnchor' and count(parameter)=2 and parameter[1][@type='android.graphics.PointF'] and parameter[2][@type='android.graphics.PointF']]"
	[Register ("setAnchor", "(Landroid/graphics/PointF;Landroid/graphics/PointF;)V", "GetSetAnchor_Landroid_graphics_PointF_Landroid_graphics_PointF_Handler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
	void SetAnchor (global::Android.Graphics.PointF? p0, global::Android.Graphics.PointF? p1);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='setDefaultSource' and count(parameter)=0]"
	[Register ("setDefaultSource", "()V", "GetSetDefaultSourceHandler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
	void SetDefaultSource ();

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='setObjectListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.user_location.UserLocationObjectListener']]"
	[Register ("setObjectListener", "(Lcom/yandex/mapkit/user_location/UserLocationObjectListener;)V", "GetSetObjectListener_Lcom_yandex_mapkit_user_location_UserLocationObjectListener_Handler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
	void SetObjectListener (global::Com.Yandex.Mapkit.User_location.IUserLocationObjectListener? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='setSource' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.location.LocationViewSource']]"
	[Register ("setSource", "(Lcom/yandex/mapkit/location/LocationViewSource;)V", "GetSetSource_Lcom_yandex_mapkit_location_LocationViewSource_Handler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
	void SetSource (global::Com.Yandex.Mapkit.Location.ILocationViewSource? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationLayer']/method[@name='setTapListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.user_location.UserLocationTapListener']]"
	[Register ("setTapListener", "(Lcom/yandex/mapkit/user_location/UserLocationTapListener;)V", "GetSetTapListener_Lcom_yandex_mapkit_user_location_UserLocationTapListener_Handler:Com.Yandex.Mapkit.User_location.IUserLocationLayerInvoker, YandexMaps.AndroidBinding")]
	void SetTapListener (global::Com.Yandex.Mapkit.User_location.IUserLocationTapListener? p0);

}

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationObjectListener']"
[global::Android.Runtime.Register ("com/yandex/mapkit/user_location/UserLocationObjectListener", "", "Com.Yandex.Mapkit.User_location.IUserLocationObjectListenerInvoker")]
public interface IUserLocationObjectListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationObjectListener']/method[@name='onObjectAdded' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.user_location.UserLocationView']]"
	[Register ("onObjectAdded", "(Lcom/yandex/mapkit/user_location/UserLocationView;)V", "GetOnObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_Handler:Com.Yandex.Mapkit.User_location.IUserLocationObjectListenerInvoker, YandexMaps.AndroidBinding")]
	void OnObjectAdded (global::Com.Yandex.Mapkit.User_location.IUserLocationView? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationObjectListener']/method[@name='onObjectRemoved' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.user_location.UserLocationView']]"
	[Register ("onObjectRemoved", "(Lcom/yandex/mapkit/user_location/UserLocationView;)V", "GetOnObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_Handler:Com.Yandex.Mapkit.User_location.IUserLocationObjectListenerInvoker, YandexMaps.AndroidBinding")]
	void OnObjectRemoved (global::Com.Yandex.Mapkit.User_location.IUserLocationView? p0);

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationObjectListener']/method[@name='onObjectUpdated' and count(parameter)=2 and parameter[1][@type='com.yandex.mapkit.user_location.UserLocationView'] and parameter[2][@type='com.yandex.mapkit.layers.ObjectEvent']]"
	[Register ("onObjectUpdated", "(Lcom/yandex/mapkit/user_location/UserLocationView;Lcom/yandex/mapkit/layers/ObjectEvent;)V", "GetOnObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_Handler:Com.Yandex.Mapkit.User_location.IUserLocationObjectListenerInvoker, YandexMaps.AndroidBinding")]
	void OnObjectUpdated (global::Com.Yandex.Mapkit.User_location.IUserLocationView? p0, global::Com.Yandex.Mapkit.Layers.IObjectEvent? p1);

}

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationTapListener']"
[global::Android.Runtime.Register ("com/yandex/mapkit/user_location/UserLocationTapListener", "", "Com.Yandex.Mapkit.User_location.IUserLocationTapListenerInvoker")]
public interface IUserLocationTapListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationTapListener']/method[@name='onUserLocationObjectTap' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.geometry.Point']]"
	[Register ("onUserLocationObjectTap", "(Lcom/yandex/mapkit/geometry/Point;)V", "GetOnUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_Handler:Com.Yandex.Mapkit.User_location.IUserLocationTapListenerInvoker, YandexMaps.AndroidBinding")]
	void OnUserLocationObjectTap (global::Com.Yandex.Mapkit.Geometry.Point? p0);

}

// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationView']"
[global::Android.Runtime.Register ("com/yandex/mapkit/user_location/UserLocationView", "", "Com.Yandex.Mapkit.User_location.IUserLocationViewInvoker")]
public interface IUserLocationView : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
{

	/// <summary>
	/// Bound to Java getAccuracyCircle, whose signature returns a CircleMapObject; C# sees it as
	/// ICircleMapObject. The result is nullable, so check it for null before use. This view reaches
	/// C# as the argument of OnObjectAdded, OnObjectUpdated and OnObjectRemoved, and each of these
	/// also declares it nullable.
	/// </summary>
	global::Com.Yandex.Mapkit.Map.ICircleMapObject? AccuracyCircle {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationView']/method[@name='getAccuracyCircle' and count(parameter)=0]"
		[Register ("getAccuracyCircle", "()Lcom/yandex/mapkit/map/CircleMapObject;", "GetGetAccuracyCircleHandler:Com.Yandex.Mapkit.User_location.IUserLocationViewInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// Arrow and Pin below share the type IPlacemarkMapObject and have the same no-argument
	/// signature shape. The compiler therefore cannot catch a mix-up between them: only the
	/// property name and the Java method name, getArrow here, tell them apart. Both properties are
	/// get-only and nullable.
	/// </summary>
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject? Arrow {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationView']/method[@name='getArrow' and count(parameter)=0]"
		[Register ("getArrow", "()Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetGetArrowHandler:Com.Yandex.Mapkit.User_location.IUserLocationViewInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// Bound to Java getPin. Like Arrow, it cannot be assigned through this interface, because the
	/// view declares no setters. Any change goes through the returned IPlacemarkMapObject.
	/// </summary>
	global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject? Pin {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationView']/method[@name='getPin' and count(parameter)=0]"
		[Register ("getPin", "()Lcom/yandex/mapkit/map/PlacemarkMapObject;", "GetGetPinHandler:Com.Yandex.Mapkit.User_location.IUserLocationViewInvoker, YandexMaps.AndroidBinding")]
		get;
	}

	/// <summary>
	/// Get-only binding of isValid, with ()Z, on the view itself. Views from listener callbacks are
	/// typed nullable, so check for null first. Reading IsValid through a null reference throws
	/// NullReferenceException, like any other member access.
	/// </summary>
	bool IsValid {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.user_location']/interface[@name='UserLocationView']/method[@name='isValid' and count(parameter)=0]"
		[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.User_location.IUserLocationViewInvoker, YandexMaps.AndroidBinding")]
		get;
	}

}
