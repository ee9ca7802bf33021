/*
 * Wraps a Java user-location view so managed code can read its accuracy circle, arrow, pin and
 * validity through JNI, and lets Java read the same values from a managed implementation. The
 * constructor validates the handle and keeps a global reference to the object's class, which each
 * property getter uses to look up and cache its method ID on first access. Getters that return map
 * objects take ownership of the local reference the Java call returns, while the static n_
 * handlers do the reverse and give Java a new local reference to the managed property's value.
 * Dispose frees the class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.User_location;

[global::Android.Runtime.Register ("com/yandex/mapkit/user_location/UserLocationView", DoNotGenerateAcw=true)]
internal class IUserLocationViewInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.User_location.IUserLocationView {
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/user_location/UserLocationView", typeof (IUserLocationViewInvoker));

	static nint java_class_ref => _members.JniPeerType.PeerReference.Handle;

	public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

	protected override nint ThresholdClass => class_ref;

	protected override global::System.Type ThresholdType => _members.ManagedPeerType;

	IntPtr class_ref;

	public static new global::Com.Yandex.Mapkit.User_location.IUserLocationView? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationView> (handle, transfer);
	}

	static IntPtr Validate (IntPtr handle)
	{
		// Throws InvalidCastException naming the actual Java class when the handle is not a
		// UserLocationView.
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (
				"Unable to convert instance of type '" +
				   global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle) +
				   "' to type 'com.yandex.mapkit.user_location.UserLocationView'.");
		return handle;
	}

	protected override void Dispose (bool disposing)
	{
		// Resetting to zero makes a repeated Dispose skip the delete.
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	public IUserLocationViewInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// Local references expire with the JNI frame, so the class is kept as a global reference
		// and the local one freed.
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	static Delegate? cb_getAccuracyCircle;
#pragma warning disable 0169
	static Delegate GetGetAccuracyCircleHandler ()
	{
		if (cb_getAccuracyCircle == null)
			cb_getAccuracyCircle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAccuracyCircle);
		return cb_getAccuracyCircle;
	}

	/// <summary>
	/// Called from Java: reads AccuracyCircle on the managed object and returns it as a new local
	/// reference, which the Java caller then owns.
	/// </summary>
	static IntPtr n_GetAccuracyCircle (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Yandex.Mapkit.User_location.IUserLocationView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.AccuracyCircle);
	}
#pragma warning restore 0169

	IntPtr id_getAccuracyCircle;
	public global::Com.Yandex.Mapkit.Map.ICircleMapObject? AccuracyCircle {
		get {
			if (id_getAccuracyCircle == IntPtr.Zero)
				id_getAccuracyCircle = JNIEnv.GetMethodID (class_ref, "getAccuracyCircle", "()Lcom/yandex/mapkit/map/CircleMapObject;");
			// CallObjectMethod returns a local reference; TransferLocalRef hands it to the wrapper
			// GetObject builds, so the caller must not delete it again.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICircleMapObject> (JNIEnv.CallObjectMethod (Handle, id_getAccuracyCircle), JniHandleOwnership.TransferLocalRef);
		}
	}

	static Delegate? cb_getArrow;
#pragma warning disable 0169
	static Delegate GetGetArrowHandler ()
	{
		if (cb_getArrow == null)
			cb_getArrow = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetArrow);
		return cb_getArrow;
	}

	static IntPtr n_GetArrow (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Yandex.Mapkit.User_location.IUserLocationView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.Arrow);
	}
#pragma warning restore 0169

	IntPtr id_getArrow;
	public global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject? Arrow {
		get {
			if (id_getArrow == IntPtr.Zero)
				id_getArrow = JNIEnv.GetMethodID (class_ref, "getArrow", "()Lcom/yandex/mapkit/map/PlacemarkMapObject;");
			// Same handling of the returned local reference as in AccuracyCircle.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject> (JNIEnv.CallObjectMethod (Handle, id_getArrow), JniHandleOwnership.TransferLocalRef);
		}
	}

	static Delegate? cb_isValid;
#pragma warning disable 0169
	static Delegate GetIsValidHandler ()
	{
		if (cb_isValid == null)
			cb_isValid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsValid);
		return cb_isValid;
	}

	/// <summary>
	/// A boolean result needs no reference handling, so the value goes straight back to Java.
	/// </summary>
	static bool n_IsValid (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Yandex.Mapkit.User_location.IUserLocationView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.IsValid;
	}
#pragma warning restore 0169

	IntPtr id_isValid;
	public unsafe bool IsValid {
		get {
			if (id_isValid == IntPtr.Zero)
				id_isValid = JNIEnv.GetMethodID (class_ref, "isValid", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_isValid);
		}
	}

	static Delegate? cb_getPin;
#pragma warning disable 0169
	static Delegate GetGetPinHandler ()
	{
		if (cb_getPin == null)
			cb_getPin = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPin);
		return cb_getPin;
	}

	static IntPtr n_GetPin (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Yandex.Mapkit.User_location.IUserLocationView __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.User_location.IUserLocationView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.Pin);
	}
#pragma warning restore 0169

	IntPtr id_getPin;
	public global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject? Pin {
		get {
			if (id_getPin == IntPtr.Zero)
				id_getPin = JNIEnv.GetMethodID (class_ref, "getPin", "()Lcom/yandex/mapkit/map/PlacemarkMapObject;");
			// Pin has the same placemark return type as Arrow but keeps its own cached ID, since
			// each Java method has a separate method ID.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IPlacemarkMapObject> (JNIEnv.CallObjectMethod (Handle, id_getPin), JniHandleOwnership.TransferLocalRef);
		}
	}

}
