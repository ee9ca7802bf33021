/*
 * Lets managed code call a Java object known only to implement the Java Logo interface, and lets
 * Java call back into managed implementations of it. The constructor checks that the handle is an
 * instance of the interface and keeps a global reference to the object's actual class. IsValid,
 * SetAlignment and SetPadding look up their JNI method IDs against that class on first use and
 * cache them per instance. Dispose releases the class reference before the base peer is released.
 */
using System;

namespace Com.Yandex.Mapkit.Logo
{
	[global::Android.Runtime.Register ("com/yandex/mapkit/logo/Logo", DoNotGenerateAcw=true)]
	internal class ILogoInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Logo.ILogo {
		/// <summary>
		/// Global reference to the runtime class of the wrapped object, not the interface. It is
		/// owned by this instance and freed in Dispose.
		/// </summary>
		IntPtr class_ref;
		/// <summary>
		/// Returns the managed peer for a raw JNI handle, typed as the interface.
		/// </summary>
		public static global::Com.Yandex.Mapkit.Logo.ILogo? GetObject (global::System.IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.ILogo> (handle, transfer);
		}
		static IntPtr Validate(IntPtr handle)
		{
			// Runs as the base constructor argument, so a handle that does not implement the
			// interface throws before any peer is created. The message names the object's actual
			// Java class.
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException ("Unable to convert instance of type '" + global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.yandex.mapkit.logo.Logo'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete stops a second Dispose from deleting the same global
			// reference twice.
			if (class_ref != global::System.IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = global::System.IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ILogoInvoker (nint handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global reference, and the local one is deleted at once.
			nint local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (base.Handle);
			class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// The interface's own class reference, used only to check handles in Validate.
		/// </summary>
		static nint java_class_ref {
			get {
		 		return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override nint ThresholdClass {
			// Reports the object's runtime class rather than the interface.
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed isValid callback, built on first request.
		/// </summary>
		static Delegate? cb_isValid;
		static global::System.Delegate GetIsValidHandler ()
		{
			if (cb_isValid == null)
				cb_isValid = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsValid));
			return cb_isValid;
		}

		static bool n_IsValid (nint jnienv, nint native__this)
		{
			// Called from Java: finds the managed implementation without taking over Java's
			// reference and returns its IsValid.
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.ILogo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!.IsValid;
		}

		/// <summary>
		/// Method ID for isValid; it stays zero until the first read resolves it against class_ref.
		/// </summary>
		nint id_isValid;
		public bool IsValid {
			get {
				if (id_isValid == IntPtr.Zero)
					id_isValid = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "isValid", "()Z");
				return global::Android.Runtime.JNIEnv.CallBooleanMethod  (Handle, id_isValid);
			}
		}

		static Delegate? cb_setAlignment_Lcom_yandex_mapkit_logo_Alignment_;
		static global::System.Delegate GetSetAlignment_Lcom_yandex_mapkit_logo_Alignment_Handler ()
		{
			if (cb_setAlignment_Lcom_yandex_mapkit_logo_Alignment_ == null)
				cb_setAlignment_Lcom_yandex_mapkit_logo_Alignment_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetAlignment_Lcom_yandex_mapkit_logo_Alignment_));
			return cb_setAlignment_Lcom_yandex_mapkit_logo_Alignment_;
		}

		static void n_SetAlignment_Lcom_yandex_mapkit_logo_Alignment_ (nint jnienv, nint native__this, nint native_p0)
		{
			// Called from Java: wraps the Alignment argument without taking ownership of Java's
			// reference and forwards it to the managed SetAlignment.
			global::Com.Yandex.Mapkit.Logo.ILogo __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.ILogo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Logo.Alignment p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.Alignment> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetAlignment (p0);
		}

		IntPtr id_setAlignment_Lcom_yandex_mapkit_logo_Alignment_;
		public unsafe void SetAlignment (global::Com.Yandex.Mapkit.Logo.Alignment? p0)
		{
			// The method ID is resolved once against the object's class and reused on later calls.
			if (id_setAlignment_Lcom_yandex_mapkit_logo_Alignment_ == IntPtr.Zero)
				id_setAlignment_Lcom_yandex_mapkit_logo_Alignment_ = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "setAlignment", "(Lcom/yandex/mapkit/logo/Alignment;)V");
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [1];
			// A null alignment reaches Java as a null reference.
			__args [0] = new global::Android.Runtime.JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Android.Runtime.JNIEnv.CallVoidMethod (Handle, id_setAlignment_Lcom_yandex_mapkit_logo_Alignment_, __args);
		}

		static Delegate? cb_setPadding_Lcom_yandex_mapkit_logo_Padding_;
		static global::System.Delegate GetSetPadding_Lcom_yandex_mapkit_logo_Padding_Handler ()
		{
			if (cb_setPadding_Lcom_yandex_mapkit_logo_Padding_ == null)
				cb_setPadding_Lcom_yandex_mapkit_logo_Padding_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetPadding_Lcom_yandex_mapkit_logo_Padding_));
			return cb_setPadding_Lcom_yandex_mapkit_logo_Padding_;
		}

		static void n_SetPadding_Lcom_yandex_mapkit_logo_Padding_ (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Yandex.Mapkit.Logo.ILogo __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.ILogo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Logo.Padding p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Logo.Padding> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetPadding (p0);
		}

		IntPtr id_setPadding_Lcom_yandex_mapkit_logo_Padding_;
		public unsafe void SetPadding (global::Com.Yandex.Mapkit.Logo.Padding? p0)
		{
			// Same lookup-then-call pattern as SetAlignment, for setPadding with a Padding
			// argument; null also becomes a Java null.
			if (id_setPadding_Lcom_yandex_mapkit_logo_Padding_ == IntPtr.Zero)
				id_setPadding_Lcom_yandex_mapkit_logo_Padding_ = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "setPadding", "(Lcom/yandex/mapkit/logo/Padding;)V");
			global::Android.Runtime.JValue* __args = stackalloc global::Android.Runtime.JValue [1];
			__args [0] = new global::Android.Runtime.JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			global::Android.Runtime.JNIEnv.CallVoidMethod (Handle, id_setPadding_Lcom_yandex_mapkit_logo_Padding_, __args);
		}

		/// <summary>
		/// Registered with the invoker type while using the interface's JNI class name;
		/// java_class_ref and ThresholdType read from it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/logo/Logo", typeof (global::Com.Yandex.Mapkit.Logo.ILogoInvoker));
	}
}
