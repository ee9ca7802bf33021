/*
 * Lets managed code and Java call each other through the Java StorageErrorListener interface. When
 * managed code holds a Java listener, the invoker wraps its JNI handle and forwards OnStorageError
 * to the Java method through a cached method ID. When Java calls a managed implementation,
 * n_OnStorageError_Lcom_yandex_runtime_LocalError_ finds the managed peer and calls it. The
 * delegate for that entry point is built once by the handler getter. Validate must pass before the
 * base constructor adopts the handle, and class_ref is held from construction until Dispose.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Yandex.Mapkit.Storage
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageErrorListener']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/storage/StorageErrorListener", DoNotGenerateAcw=true)]
	internal class IStorageErrorListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Storage.IStorageErrorListener {
		/// <summary>
		/// Shared by every instance. Its JniPeerType gives the interface class that Validate tests
		/// against, and its ManagedPeerType backs ThresholdType.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/storage/StorageErrorListener", typeof (IStorageErrorListenerInvoker));

		/// <summary>
		/// Global reference to the wrapped object's own runtime class, taken in the constructor and
		/// released in Dispose. OnStorageError looks its method ID up against this class.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static IStorageErrorListener? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IStorageErrorListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base constructor's argument list, so a handle whose object does not
			// implement the interface throws InvalidCastException before any peer is created.
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ("Unable to convert instance of type '" + global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.yandex.mapkit.storage.StorageErrorListener'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Setting the field to zero after the delete makes a second Dispose skip
			// DeleteGlobalRef.
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IStorageErrorListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference, which is valid only in the current JNI
			// frame. It is promoted to a global one and the local copy is freed at once.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onStorageError_Lcom_yandex_runtime_LocalError_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the JNI entry-point delegate on the first request and returns that same instance
		/// afterwards, so the static field keeps it reachable.
		/// </summary>
		static Delegate GetOnStorageError_Lcom_yandex_runtime_LocalError_Handler ()
		{
			if (cb_onStorageError_Lcom_yandex_runtime_LocalError_ == null)
				cb_onStorageError_Lcom_yandex_runtime_LocalError_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnStorageError_Lcom_yandex_runtime_LocalError_);
			return cb_onStorageError_Lcom_yandex_runtime_LocalError_;
		}

		static void n_OnStorageError_Lcom_yandex_runtime_LocalError_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer leaves both handles owned by the Java caller. The ! only suppresses
			// the nullable warning, so a null error object reaches the implementer as null.
			global::Com.Yandex.Mapkit.Storage.IStorageErrorListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Storage.IStorageErrorListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.ILocalError? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.ILocalError> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.OnStorageError (p0!);
		}
#pragma warning restore 0169

		IntPtr id_onStorageError_Lcom_yandex_runtime_LocalError_;
		public unsafe void OnStorageError (global::Com.Yandex.Runtime.ILocalError p0)
		{
			// The method ID is cached per instance after the first call, because class_ref is the
			// wrapped object's own class and can differ between instances.
			if (id_onStorageError_Lcom_yandex_runtime_LocalError_ == IntPtr.Zero)
				id_onStorageError_Lcom_yandex_runtime_LocalError_ = JNIEnv.GetMethodID (class_ref, "onStorageError", "(Lcom/yandex/runtime/LocalError;)V");
			JValue* __args = stackalloc JValue [1];
			// A null argument is sent to Java as a null reference (IntPtr.Zero).
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onStorageError_Lcom_yandex_runtime_LocalError_, __args);
		}
	}
}
