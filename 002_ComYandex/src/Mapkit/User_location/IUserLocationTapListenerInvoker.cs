/*
 * Wraps a Java object that implements the user-location tap listener so managed code can call its
 * single callback, onUserLocationObjectTap, through JNI, and routes the same call from Java into a
 * managed implementation. Construction validates the handle and keeps a global reference to the
 * object's class; the outgoing call caches its method ID on first use, and Dispose deletes the
 * class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.User_location;

[global::Android.Runtime.Register ("com/yandex/mapkit/user_location/UserLocationTapListener", DoNotGenerateAcw=true)]
internal class IUserLocationTapListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.User_location.IUserLocationTapListener {
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/user_location/UserLocationTapListener", typeof (IUserLocationTapListenerInvoker));

	static nint java_class_ref => _members.JniPeerType.PeerReference.Handle;

	public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

	protected override nint ThresholdClass => class_ref;

	protected override global::System.Type ThresholdType => _members.ManagedPeerType;

	IntPtr class_ref;

	public static new global::Com.Yandex.Mapkit.User_location.IUserLocationTapListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationTapListener> (handle, transfer);
	}

	static IntPtr Validate (IntPtr handle)
	{
		// Rejects a handle whose object is not an instance of the tap listener interface before
		// the base constructor adopts it.
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (
				"Unable to convert instance of type '" +
				   global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle) +
				   "' to type 'com.yandex.mapkit.user_location.UserLocationTapListener'.");
		return handle;
	}

	protected override void Dispose (bool disposing)
	{
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	public IUserLocationTapListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// The local class reference would expire with the current JNI frame, so a global copy is
		// kept for later GetMethodID calls and the local one is released.
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	/// <summary>
	/// Built once and shared by all instances.
	/// </summary>
	static Delegate? cb_onUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_;
#pragma warning disable 0169
	static Delegate GetOnUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_Handler ()
	{
		if (cb_onUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_ == null)
			cb_onUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_);
		return cb_onUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_;
	}

	/// <summary>
	/// Converts the tap point handle to a managed Point while ownership stays with the Java caller,
	/// then calls the managed listener.
	/// </summary>
	static void n_OnUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationTapListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Com.Yandex.Mapkit.Geometry.Point? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (native_p0, JniHandleOwnership.DoNotTransfer);
		__this.OnUserLocationObjectTap (p0!);
	}
#pragma warning restore 0169

	IntPtr id_onUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_;
	public unsafe void OnUserLocationObjectTap (global::Com.Yandex.Mapkit.Geometry.Point p0)
	{
		// Looked up once per instance on the object's own class; the signature means one Point
		// argument and no return value.
		if (id_onUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_ == IntPtr.Zero)
			id_onUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_ = JNIEnv.GetMethodID (class_ref, "onUserLocationObjectTap", "(Lcom/yandex/mapkit/geometry/Point;)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (p0);
		JNIEnv.CallVoidMethod  (Handle, id_onUserLocationObjectTap_Lcom_yandex_mapkit_geometry_Point_, __args);
	}

}
