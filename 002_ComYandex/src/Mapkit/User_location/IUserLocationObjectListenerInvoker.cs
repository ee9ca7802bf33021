/*
 * Wraps a Java object that implements the user-location object listener so managed code can call
 * its three callbacks through JNI, and routes calls coming from Java into a managed
 * implementation. The constructor checks the handle with Validate, then keeps the object's own
 * class in a global reference. Each outgoing method uses that class reference to look up its
 * method ID on first use and caches it, packs its arguments into a stack-allocated JValue array
 * and calls the Java method. Incoming calls go the other way: a lazily built delegate calls a
 * static n_ method, which turns the Java handles into managed objects and calls the interface
 * member. Dispose frees the global class reference before the base object is disposed.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.User_location;

[global::Android.Runtime.Register ("com/yandex/mapkit/user_location/UserLocationObjectListener", DoNotGenerateAcw=true)]
internal class IUserLocationObjectListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.User_location.IUserLocationObjectListener {
	/// <summary>
	/// Peer metadata bound to the Java interface name; java_class_ref reads the interface class
	/// from it, and Validate uses that class for its check.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/user_location/UserLocationObjectListener", typeof (IUserLocationObjectListenerInvoker));

	static nint java_class_ref => _members.JniPeerType.PeerReference.Handle;

	public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

	protected override nint ThresholdClass => class_ref;

	protected override global::System.Type ThresholdType => _members.ManagedPeerType;

	/// <summary>
	/// Global reference to the concrete class of the wrapped object, set in the constructor and
	/// deleted in Dispose; zero means not yet set or already released.
	/// </summary>
	IntPtr class_ref;

	public static new global::Com.Yandex.Mapkit.User_location.IUserLocationObjectListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationObjectListener> (handle, transfer);
	}

	/// <summary>
	/// Runs before the base constructor adopts the handle, so an object that does not implement the
	/// interface is rejected with an InvalidCastException naming its actual class.
	/// </summary>
	static IntPtr Validate (IntPtr handle)
	{
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (
				"Unable to convert instance of type '" +
				   global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle) +
				   "' to type 'com.yandex.mapkit.user_location.UserLocationObjectListener'.");
		return handle;
	}

	protected override void Dispose (bool disposing)
	{
		// The zero check plus the reset make a second Dispose skip DeleteGlobalRef instead of
		// deleting the same reference twice.
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	public IUserLocationObjectListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// GetObjectClass returns a local reference that lives only in the current JNI frame, so it
		// is promoted to a global reference for later calls and the local one is freed at once.
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	/// <summary>
	/// Built on first request and shared by all instances; it is the entry point through which Java
	/// reaches n_OnObjectAdded.
	/// </summary>
	static Delegate? cb_onObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_;
#pragma warning disable 0169
	static Delegate GetOnObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_Handler ()
	{
		if (cb_onObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_ == null)
			cb_onObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_);
		return cb_onObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_;
	}

	/// <summary>
	/// Handles a call from Java: both handles are borrowed from the calling frame, so DoNotTransfer
	/// leaves their ownership with Java; a null Java argument reaches OnObjectAdded as null.
	/// </summary>
	static void n_OnObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationObjectListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Com.Yandex.Mapkit.User_location.IUserLocationView? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationView> (native_p0, JniHandleOwnership.DoNotTransfer);
		__this.OnObjectAdded (p0!);
	}
#pragma warning restore 0169

	IntPtr id_onObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_;
	public unsafe void OnObjectAdded (global::Com.Yandex.Mapkit.User_location.IUserLocationView p0)
	{
		// The ID is looked up once on this instance's class_ref; the signature takes one
		// UserLocationView and returns void, matching the single JValue below.
		if (id_onObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_ == IntPtr.Zero)
			id_onObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_ = JNIEnv.GetMethodID (class_ref, "onObjectAdded", "(Lcom/yandex/mapkit/user_location/UserLocationView;)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (p0);
		JNIEnv.CallVoidMethod  (Handle, id_onObjectAdded_Lcom_yandex_mapkit_user_location_UserLocationView_, __args);
	}

	static Delegate? cb_onObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_;
#pragma warning disable 0169
	static Delegate GetOnObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_Handler ()
	{
		if (cb_onObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_ == null)
			cb_onObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_);
		return cb_onObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_;
	}

	/// <summary>
	/// Mirrors n_OnObjectAdded but forwards to OnObjectRemoved.
	/// </summary>
	static void n_OnObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationObjectListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Com.Yandex.Mapkit.User_location.IUserLocationView? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationView> (native_p0, JniHandleOwnership.DoNotTransfer);
		__this.OnObjectRemoved (p0!);
	}
#pragma warning restore 0169

	IntPtr id_onObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_;
	public unsafe void OnObjectRemoved (global::Com.Yandex.Mapkit.User_location.IUserLocationView p0)
	{
		if (id_onObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_ == IntPtr.Zero)
			id_onObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_ = JNIEnv.GetMethodID (class_ref, "onObjectRemoved", "(Lcom/yandex/mapkit/user_location/UserLocationView;)V");
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (p0);
		JNIEnv.CallVoidMethod  (Handle, id_onObjectRemoved_Lcom_yandex_mapkit_user_location_UserLocationView_, __args);
	}

	/// <summary>
	/// The delegate for the update callback takes two object handles, one for the view and one for
	/// the event.
	/// </summary>
	static Delegate? cb_onObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_;
#pragma warning disable 0169
	static Delegate GetOnObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_Handler ()
	{
		if (cb_onObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_ == null)
			cb_onObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_);
		return cb_onObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_;
	}

	/// <summary>
	/// Resolves both handles without taking ownership and forwards them in order, view first and
	/// event second.
	/// </summary>
	static void n_OnObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationObjectListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Com.Yandex.Mapkit.User_location.IUserLocationView? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationView> (native_p0, JniHandleOwnership.DoNotTransfer);
		global::Com.Yandex.Mapkit.Layers.IObjectEvent? p1 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.IObjectEvent> (native_p1, JniHandleOwnership.DoNotTransfer);
		__this.OnObjectUpdated (p0!, p1!);
	}
#pragma warning restore 0169

	IntPtr id_onObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_;
	public unsafe void OnObjectUpdated (global::Com.Yandex.Mapkit.User_location.IUserLocationView p0, global::Com.Yandex.Mapkit.Layers.IObjectEvent p1)
	{
		if (id_onObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_ == IntPtr.Zero)
			id_onObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_ = JNIEnv.GetMethodID (class_ref, "onObjectUpdated", "(Lcom/yandex/mapkit/user_location/UserLocationView;Lcom/yandex/mapkit/layers/ObjectEvent;)V");
		// Two slots in the order of the JNI signature: index 0 holds the view and index 1 the
		// event; swapping them would pass arguments of the wrong Java types.
		JValue* __args = stackalloc JValue [2];
		__args [0] = new JValue (p0);
		__args [1] = new JValue (p1);
		JNIEnv.CallVoidMethod  (Handle, id_onObjectUpdated_Lcom_yandex_mapkit_user_location_UserLocationView_Lcom_yandex_mapkit_layers_ObjectEvent_, __args);
	}

}
