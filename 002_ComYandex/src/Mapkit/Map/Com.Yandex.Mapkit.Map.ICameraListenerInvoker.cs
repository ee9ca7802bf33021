/*
 * Wraps a Java object that implements the CameraListener interface so managed code can call it as
 * an ICameraListener, and supplies the static native entry point through which Java calls reach a
 * managed implementation. Construction checks the handle's Java type, then keeps the object's
 * runtime class as a global reference, which method lookups and Dispose use later. A managed call
 * to OnCameraPositionChanged looks up the Java method ID once per instance, packs the four
 * arguments and invokes the method through JNI. The reverse path turns each incoming handle into a
 * managed peer before calling the interface method.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map;

[global::Android.Runtime.Register ("com/yandex/mapkit/map/CameraListener", DoNotGenerateAcw=true)]
internal partial class ICameraListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Map.ICameraListener {
	/// <summary>
	/// Peer members keyed by the interface's JNI name; java_class_ref and ThresholdType both read
	/// from this shared static.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/CameraListener", typeof (ICameraListenerInvoker));

	static IntPtr java_class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public static global::Com.Yandex.Mapkit.Map.ICameraListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraListener> (handle, transfer);
	}

	/// <summary>
	/// Runs before the base constructor, so a handle whose object is not a CameraListener throws
	/// InvalidCastException before any peer is built.
	/// </summary>
	static IntPtr Validate (IntPtr handle)
	{
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.map.CameraListener"));
		return handle;
	}

	protected override void Dispose (bool disposing)
	{
		// Releases the global class reference taken in the constructor; zeroing it afterwards
		// stops a second Dispose from deleting it twice.
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get {return _members;}
	}

	/// <summary>
	/// This is the object's concrete runtime class, not the interface class held by _members.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return this.class_ref; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	IntPtr class_ref;

	public ICameraListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// GetObjectClass returns a local reference that is valid only in the current JNI frame, so
		// it is promoted to a global one for the instance's lifetime and the local one is freed.
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	static Delegate? cb_onCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z;
#pragma warning disable 0169
	/// <summary>
	/// The wrapper delegate is created lazily and cached in the static field, so later requests
	/// return the same delegate.
	/// </summary>
	static Delegate GetOnCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_ZHandler ()
	{
		if (cb_onCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z == null)
			cb_onCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLZ_V) n_OnCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z);
		return cb_onCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z;
	}

	/// <summary>
	/// Handles are borrowed (DoNotTransfer), so the managed peers do not take ownership of the
	/// caller's references. Only the camera position is treated as nullable; the other lookups use
	/// the null-forgiving operator.
	/// </summary>
	static void n_OnCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, bool p3)
	{
		global::Com.Yandex.Mapkit.Map.ICameraListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Com.Yandex.Mapkit.Map.IMap p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IMap> (native_p0, JniHandleOwnership.DoNotTransfer)!;
		global::Com.Yandex.Mapkit.Map.CameraPosition? p1 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.CameraPosition> (native_p1, JniHandleOwnership.DoNotTransfer);
		global::Com.Yandex.Mapkit.Map.CameraUpdateReason p2 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.CameraUpdateReason> (native_p2, JniHandleOwnership.DoNotTransfer)!;
		__this.OnCameraPositionChanged (p0, p1, p2, p3);
	}
#pragma warning restore 0169

	/// <summary>
	/// The method ID is cached per instance and resolved on class_ref, so it is looked up against
	/// the object's concrete class.
	/// </summary>
	IntPtr id_onCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z;
	public unsafe void OnCameraPositionChanged (global::Com.Yandex.Mapkit.Map.IMap p0, global::Com.Yandex.Mapkit.Map.CameraPosition? p1, global::Com.Yandex.Mapkit.Map.CameraUpdateReason p2, bool p3)
	{
		if (id_onCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z == IntPtr.Zero)
			id_onCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z = JNIEnv.GetMethodID (class_ref, "onCameraPositionChanged", "(Lcom/yandex/mapkit/map/Map;Lcom/yandex/mapkit/map/CameraPosition;Lcom/yandex/mapkit/map/CameraUpdateReason;Z)V");
		JValue* __args = stackalloc JValue [4];
		// A null managed argument is sent as a zero handle, which Java receives as null; the
		// boolean is passed directly as a JNI value.
		__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
		__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : p1.Handle);
		__args [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
		__args [3] = new JValue (p3);
		JNIEnv.CallVoidMethod  (Handle, id_onCameraPositionChanged_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_map_CameraPosition_Lcom_yandex_mapkit_map_CameraUpdateReason_Z, __args);
	}

}
