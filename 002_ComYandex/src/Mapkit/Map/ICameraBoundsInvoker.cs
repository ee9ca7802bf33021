/*
 * Lets managed code use a Java object that implements the CameraBounds interface, by calling its
 * methods through JNI. Each property or method looks up its Java method ID on first use, caches it
 * in a per-instance field and then calls it on the object's Handle. The static n_ methods go the
 * other way: each turns a native this pointer into the managed ICameraBounds and forwards the
 * call, and its Get…Handler method builds the native-callable delegate once. The constructor
 * checks the handle's type and caches a global reference to the object's class. Every method ID
 * lookup depends on that reference, and Dispose releases it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.map']/interface[@name='CameraBounds']"
	[Register ("com/yandex/mapkit/map/CameraBounds", DoNotGenerateAcw=true)]
	internal class ICameraBoundsInvoker : Java.Lang.Object, global::Com.Yandex.Mapkit.Map.ICameraBounds {
		/// <summary>
		/// Global reference to the runtime class of the wrapped object, taken from GetObjectClass
		/// and not from the interface, so method IDs resolve against the concrete class. It is set
		/// in the constructor and is zero again after Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Static, so the wrapper delegate is shared by all instances and is created at most once,
		/// on the first request to the handler getter below.
		/// </summary>
		static Delegate? cb_isValid;
#pragma warning disable 0169
		static Delegate GetIsValidHandler ()
		{
			if (cb_isValid is null)
				cb_isValid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsValid);
			return cb_isValid;
		}

		/// <summary>
		/// Entry point for calls coming from Java. DoNotTransfer leaves ownership of native__this
		/// with the caller, so wrapping it here does not release the caller's reference.
		/// </summary>
		static bool n_IsValid (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Map.ICameraBounds __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraBounds> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsValid;
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero means the method ID has not been looked up yet for this instance. The lookup and
		/// its cost happen only on the first read.
		/// </summary>
		IntPtr id_isValid;
		public unsafe bool IsValid {
			get {
				if (id_isValid == IntPtr.Zero)
					id_isValid = JNIEnv.GetMethodID (class_ref, "isValid", "()Z");
				// The signature "()Z" means no arguments and a Java boolean result, which
				// CallBooleanMethod returns as a bool.
				return JNIEnv.CallBooleanMethod (Handle, id_isValid);
			}
		}

		static Delegate? cb_getLatLngBounds;
#pragma warning disable 0169
		static Delegate GetGetLatLngBoundsHandler ()
		{
			if (cb_getLatLngBounds is null)
				cb_getLatLngBounds = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLatLngBounds);
			return cb_getLatLngBounds;
		}

		static IntPtr n_GetLatLngBounds (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Map.ICameraBounds __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraBounds> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed result is handed back to Java as a new local reference, because a JNI
			// return value must be a handle that the Java side can use.
			return JNIEnv.ToLocalJniHandle (__this.LatLngBounds);
		}
#pragma warning restore 0169

		static Delegate? cb_setLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_;
#pragma warning disable 0169
		static Delegate GetSetLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_Handler ()
		{
			if (cb_setLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_ is null)
				cb_setLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_);
			return cb_setLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_;
		}

		static void n_SetLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Yandex.Mapkit.Map.ICameraBounds __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraBounds> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The incoming argument is wrapped with DoNotTransfer because the Java caller still
			// owns the native_p0 reference.
			global::Com.Yandex.Mapkit.Geometry.BoundingBox? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.BoundingBox> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.LatLngBounds = p0;
		}
#pragma warning restore 0169

		IntPtr id_getLatLngBounds;
		IntPtr id_setLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_;
		public unsafe global::Com.Yandex.Mapkit.Geometry.BoundingBox? LatLngBounds {
			get {
				if (id_getLatLngBounds == IntPtr.Zero)
					id_getLatLngBounds = JNIEnv.GetMethodID (class_ref, "getLatLngBounds", "()Lcom/yandex/mapkit/geometry/BoundingBox;");
				// TransferLocalRef gives the wrapper ownership of the local reference returned by
				// CallObjectMethod, so that reference is released by the wrapper rather than left
				// in the JNI frame.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.BoundingBox> (JNIEnv.CallObjectMethod (Handle, id_getLatLngBounds), JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				if (id_setLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_ == IntPtr.Zero)
					id_setLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_ = JNIEnv.GetMethodID (class_ref, "setLatLngBounds", "(Lcom/yandex/mapkit/geometry/BoundingBox;)V");
				// One JValue is placed on the stack for the single argument that the
				// "(Lcom/yandex/mapkit/geometry/BoundingBox;)V" signature expects.
				JValue* __args = stackalloc JValue [1];
				// A null value is passed as IntPtr.Zero, which Java receives as null. Otherwise
				// the argument is the object's own JNI handle.
				__args [0] = new JValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				JNIEnv.CallVoidMethod (Handle, id_setLatLngBounds_Lcom_yandex_mapkit_geometry_BoundingBox_, __args);
			}
		}

		static Delegate? cb_getMaxZoom;
#pragma warning disable 0169
		static Delegate GetGetMaxZoomHandler ()
		{
			if (cb_getMaxZoom is null)
				cb_getMaxZoom = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetMaxZoom);
			return cb_getMaxZoom;
		}

		static float n_GetMaxZoom (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Map.ICameraBounds __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraBounds> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.MaxZoom;
		}
#pragma warning restore 0169

		IntPtr id_getMaxZoom;
		public unsafe float MaxZoom {
			get {
				if (id_getMaxZoom == IntPtr.Zero)
					id_getMaxZoom = JNIEnv.GetMethodID (class_ref, "getMaxZoom", "()F");
				// Same lazy lookup pattern as IsValid, with "()F" giving a float return read
				// through CallFloatMethod.
				return JNIEnv.CallFloatMethod (Handle, id_getMaxZoom);
			}
		}

		static Delegate? cb_getMinZoom;
#pragma warning disable 0169
		static Delegate GetGetMinZoomHandler ()
		{
			if (cb_getMinZoom is null)
				cb_getMinZoom = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetMinZoom);
			return cb_getMinZoom;
		}

		static float n_GetMinZoom (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Map.ICameraBounds __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraBounds> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.MinZoom;
		}
#pragma warning restore 0169

		IntPtr id_getMinZoom;
		public unsafe float MinZoom {
			get {
				if (id_getMinZoom == IntPtr.Zero)
					id_getMinZoom = JNIEnv.GetMethodID (class_ref, "getMinZoom", "()F");
				return JNIEnv.CallFloatMethod (Handle, id_getMinZoom);
			}
		}

		static Delegate? cb_resetMinMaxZoomPreference;
#pragma warning disable 0169
		static Delegate GetResetMinMaxZoomPreferenceHandler ()
		{
			if (cb_resetMinMaxZoomPreference is null)
				cb_resetMinMaxZoomPreference = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ResetMinMaxZoomPreference);
			return cb_resetMinMaxZoomPreference;
		}

		static void n_ResetMinMaxZoomPreference (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Yandex.Mapkit.Map.ICameraBounds __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraBounds> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ResetMinMaxZoomPreference ();
		}
#pragma warning restore 0169

		IntPtr id_resetMinMaxZoomPreference;
		public unsafe void ResetMinMaxZoomPreference ()
		{
			if (id_resetMinMaxZoomPreference == IntPtr.Zero)
				id_resetMinMaxZoomPreference = JNIEnv.GetMethodID (class_ref, "resetMinMaxZoomPreference", "()V");
			// Takes no arguments, so no JValue buffer is needed, unlike the two preference setters
			// below.
			JNIEnv.CallVoidMethod (Handle, id_resetMinMaxZoomPreference);
		}

		static Delegate? cb_setMaxZoomPreference_F;
#pragma warning disable 0169
		static Delegate GetSetMaxZoomPreference_FHandler ()
		{
			if (cb_setMaxZoomPreference_F is null)
				cb_setMaxZoomPreference_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetMaxZoomPreference_F);
			return cb_setMaxZoomPreference_F;
		}

		static void n_SetMaxZoomPreference_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Yandex.Mapkit.Map.ICameraBounds __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraBounds> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetMaxZoomPreference (p0);
		}
#pragma warning restore 0169

		IntPtr id_setMaxZoomPreference_F;
		public unsafe void SetMaxZoomPreference (float p0)
		{
			if (id_setMaxZoomPreference_F == IntPtr.Zero)
				id_setMaxZoomPreference_F = JNIEnv.GetMethodID (class_ref, "setMaxZoomPreference", "(F)V");
			JValue* __args = stackalloc JValue [1];
			// The float goes straight into the JValue. For example, SetMaxZoomPreference(17.5f)
			// sends 17.5 as the one float argument that "(F)V" expects.
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setMaxZoomPreference_F, __args);
		}

		static Delegate? cb_setMinZoomPreference_F;
#pragma warning disable 0169
		static Delegate GetSetMinZoomPreference_FHandler ()
		{
			if (cb_setMinZoomPreference_F is null)
				cb_setMinZoomPreference_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetMinZoomPreference_F);
			return cb_setMinZoomPreference_F;
		}

		static void n_SetMinZoomPreference_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			global::Com.Yandex.Mapkit.Map.ICameraBounds __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraBounds> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetMinZoomPreference (p0);
		}
#pragma warning restore 0169

		IntPtr id_setMinZoomPreference_F;
		public unsafe void SetMinZoomPreference (float p0)
		{
			if (id_setMinZoomPreference_F == IntPtr.Zero)
				id_setMinZoomPreference_F = JNIEnv.GetMethodID (class_ref, "setMinZoomPreference", "(F)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setMinZoomPreference_F, __args);
		}

		/// <summary>
		/// Handle of the CameraBounds interface class itself, held by _members. Validate uses it
		/// for the type check, while class_ref is the concrete class used for method lookups.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives the base class the per-object class reference as its threshold class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The new modifier hides the base GetObject so callers get an ICameraBounds instead of a
		/// plain Java object. It returns whatever Java.Lang.Object.GetObject yields for the handle
		/// and transfer mode.
		/// </summary>
		public static new global::Com.Yandex.Mapkit.Map.ICameraBounds? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICameraBounds> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor argument, so the type check happens before any wrapper
		/// state exists. A handle that is not a CameraBounds instance throws InvalidCastException
		/// naming its actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				                                               JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.map.CameraBounds"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference only if one is held. Zeroing it afterwards means
			// a second Dispose call will not delete it again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ICameraBoundsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is only valid in the current native
			// frame. It is promoted to a global reference so later calls can use it, and the local
			// copy is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Binds the Java type name to this invoker type. java_class_ref, JniPeerMembers and
		/// ThresholdType all read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/CameraBounds", typeof (ICameraBoundsInvoker));
	}
}
