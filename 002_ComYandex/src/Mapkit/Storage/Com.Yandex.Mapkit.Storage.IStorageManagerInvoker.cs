/*
 * Declares the managed side of the Java StorageManager interface. Nested inside it are the two
 * callback interfaces its methods take as parameters: IClearListener for clear, and ISizeListener
 * for the size queries and limits. Each method-level Register attribute ties a managed member to a
 * Java method name, a JNI signature and a handler getter. The nested invoker classes wrap
 * Java-side listener objects for managed callers. They also supply the static n_ entry points
 * through which Java reaches managed listener implementations. Every invoker validates its handle
 * first, keeps a global class reference for method lookups and drops it on Dispose.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Yandex.Mapkit.Storage
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageManager']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/storage/StorageManager", "", "Com.Yandex.Mapkit.Storage.IStorageManagerInvoker")]
	public interface IStorageManager : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
	{
		bool IsValid {
			// The JNI signature ()Z means no arguments and a boolean result. The third string
			// names the handler getter and the assembly that holds it, which the runtime binds to
			// by that exact text.
			[global::Android.Runtime.Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Storage.IStorageManagerInvoker, YandexMaps.AndroidBinding")]
			get;
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageManager']/method[@name='addStorageErrorListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.storage.StorageErrorListener']]"
		[global::Android.Runtime.Register ("addStorageErrorListener", "(Lcom/yandex/mapkit/storage/StorageErrorListener;)V", "GetAddStorageErrorListener_Lcom_yandex_mapkit_storage_StorageErrorListener_Handler:Com.Yandex.Mapkit.Storage.IStorageManagerInvoker, YandexMaps.AndroidBinding")]
		void AddStorageErrorListener (global::Com.Yandex.Mapkit.Storage.IStorageErrorListener p0);

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageManager']/method[@name='clear' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.storage.StorageManager.ClearListener']]"
		[global::Android.Runtime.Register ("clear", "(Lcom/yandex/mapkit/storage/StorageManager$ClearListener;)V", "GetClear_Lcom_yandex_mapkit_storage_StorageManager_ClearListener_Handler:Com.Yandex.Mapkit.Storage.IStorageManagerInvoker, YandexMaps.AndroidBinding")]
		void Clear (global::Com.Yandex.Mapkit.Storage.IStorageManager.IClearListener p0);

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageManager']/method[@name='computeSize' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.storage.StorageManager.SizeListener']]"
		[global::Android.Runtime.Register ("computeSize", "(Lcom/yandex/mapkit/storage/StorageManager$SizeListener;)V", "GetComputeSize_Lcom_yandex_mapkit_storage_StorageManager_SizeListener_Handler:Com.Yandex.Mapkit.Storage.IStorageManagerInvoker, YandexMaps.AndroidBinding")]
		void ComputeSize (global::Com.Yandex.Mapkit.Storage.IStorageManager.ISizeListener p0);

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageManager']/method[@name='maxTileStorageSize' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.storage.StorageManager.SizeListener']]"
		[global::Android.Runtime.Register ("maxTileStorageSize", "(Lcom/yandex/mapkit/storage/StorageManager$SizeListener;)V", "GetMaxTileStorageSize_Lcom_yandex_mapkit_storage_StorageManager_SizeListener_Handler:Com.Yandex.Mapkit.Storage.IStorageManagerInvoker, YandexMaps.AndroidBinding")]
		void MaxTileStorageSize (global::Com.Yandex.Mapkit.Storage.IStorageManager.ISizeListener p0);

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageManager']/method[@name='removeStorageErrorListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.storage.StorageErrorListener']]"
		[global::Android.Runtime.Register ("removeStorageErrorListener", "(Lcom/yandex/mapkit/storage/StorageErrorListener;)V", "GetRemoveStorageErrorListener_Lcom_yandex_mapkit_storage_StorageErrorListener_Handler:Com.Yandex.Mapkit.Storage.IStorageManagerInvoker, YandexMaps.AndroidBinding")]
		void RemoveStorageErrorListener (global::Com.Yandex.Mapkit.Storage.IStorageErrorListener p0);

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageManager']/method[@name='resetMaxTileStorageSize' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.storage.StorageManager.SizeListener']]"
		[global::Android.Runtime.Register ("resetMaxTileStorageSize", "(Lcom/yandex/mapkit/storage/StorageManager$SizeListener;)V", "GetResetMaxTileStorageSize_Lcom_yandex_mapkit_storage_StorageManager_SizeListener_Handler:Com.Yandex.Mapkit.Storage.IStorageManagerInvoker, YandexMaps.AndroidBinding")]
		void ResetMaxTileStorageSize (global::Com.Yandex.Mapkit.Storage.IStorageManager.ISizeListener p0);

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.storage']/interface[@name='StorageManager']/method[@name='setMaxTileStorageSize' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='com.yandex.mapkit.storage.StorageManager.SizeListener']]"
		[global::Android.Runtime.Register ("setMaxTileStorageSize", "(JLcom/yandex/mapkit/storage/StorageManager$SizeListener;)V", "GetSetMaxTileStorageSize_JLcom_yandex_mapkit_storage_StorageManager_SizeListener_Handler:Com.Yandex.Mapkit.Storage.IStorageManagerInvoker, YandexMaps.AndroidBinding")]
		void SetMaxTileStorageSize (long p0, global::Com.Yandex.Mapkit.Storage.IStorageManager.ISizeListener p1);

		/// <summary>
		/// DoNotGenerateAcw marks this class as a wrapper over an existing Java type, so no Java
		/// callable wrapper class is generated for it.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/storage/StorageManager$ClearListener", DoNotGenerateAcw=true)]
		internal class IClearListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Storage.IStorageManager.IClearListener {
			/// <summary>
			/// The $ in the name is the JNI form for the nested Java type ClearListener inside
			/// StorageManager. The peer type built from it supplies the interface class that
			/// Validate tests.
			/// </summary>
			static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/storage/StorageManager$ClearListener", typeof (IStorageManager.IClearListenerInvoker));

			/// <summary>
			/// Per-instance global reference to the wrapped object's own class. OnClearCompleted
			/// resolves its method ID against this, not against the interface.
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

			public static IStorageManager.IClearListener? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IStorageManager.IClearListener> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Evaluated in the base constructor's argument list, so the instance check happens
				// before the handle is adopted. A non-matching object throws InvalidCastException
				// naming its actual Java class.
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException ("Unable to convert instance of type '" + global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.yandex.mapkit.storage.StorageManager.ClearListener'.");
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				// The class reference is released before base.Dispose runs. Zeroing it afterwards
				// keeps a repeated Dispose from deleting the same global reference twice.
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public IClearListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The class comes back as a local reference that dies with the JNI frame. Only the
				// global copy made from it is kept.
				IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onClearCompleted;
#pragma warning disable 0169
			/// <summary>
			/// Builds on first request the delegate that the IClearListener Register attribute
			/// points at, then returns the cached one to later callers.
			/// </summary>
			static Delegate GetOnClearCompletedHandler ()
			{
				if (cb_onClearCompleted == null)
					cb_onClearCompleted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnClearCompleted);
				return cb_onClearCompleted;
			}

			static void n_OnClearCompleted (IntPtr jnienv, IntPtr native__this)
			{
				// Java-to-managed path. The receiver handle is resolved to its managed
				// IClearListener without taking ownership, and the call is forwarded with no
				// arguments.
				global::Com.Yandex.Mapkit.Storage.IStorageManager.IClearListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Storage.IStorageManager.IClearListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				__this.OnClearCompleted ();
			}
#pragma warning restore 0169

			IntPtr id_onClearCompleted;
			public unsafe void OnClearCompleted ()
			{
				// Looked up once per instance. With no arguments, the CallVoidMethod overload
				// without an argument array is used.
				if (id_onClearCompleted == IntPtr.Zero)
					id_onClearCompleted = JNIEnv.GetMethodID (class_ref, "onClearCompleted", "()V");
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onClearCompleted);
			}
		}

		/// <summary>
		/// Wraps Java SizeListener objects that reach managed code without a managed peer. Both of
		/// its Java callbacks are handled in this one class.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/storage/StorageManager$SizeListener", DoNotGenerateAcw=true)]
		internal class ISizeListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Storage.IStorageManager.ISizeListener {
			static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/storage/StorageManager$SizeListener", typeof (IStorageManager.ISizeListenerInvoker));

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

			public static IStorageManager.ISizeListener? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IStorageManager.ISizeListener> (handle, transfer);
			}

			static IntPtr Validate (IntPtr handle)
			{
				// Same guard as the other invokers: a handle whose object is not a
				// StorageManager$SizeListener is rejected before the base constructor sees it.
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException ("Unable to convert instance of type '" + global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.yandex.mapkit.storage.StorageManager.SizeListener'.");
				return handle;
			}

			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			public ISizeListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// As in the other invokers, only a global copy of the object's class survives the
				// constructor. OnError and OnSuccess both look their method IDs up against it.
				IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
				this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
			}

			static Delegate? cb_onError_Lcom_yandex_runtime_Error_;
#pragma warning disable 0169
			static Delegate GetOnError_Lcom_yandex_runtime_Error_Handler ()
			{
				// Lazily creates and caches one delegate per Java callback method. This one serves
				// onError; the onSuccess getter below keeps its own field.
				if (cb_onError_Lcom_yandex_runtime_Error_ == null)
					cb_onError_Lcom_yandex_runtime_Error_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnError_Lcom_yandex_runtime_Error_);
				return cb_onError_Lcom_yandex_runtime_Error_;
			}

			static void n_OnError_Lcom_yandex_runtime_Error_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Yandex.Mapkit.Storage.IStorageManager.ISizeListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Storage.IStorageManager.ISizeListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				// Resolves the error argument without taking ownership. The ! silences the
				// nullable warning only, so a null error reaches OnError as null.
				global::Com.Yandex.Runtime.IError? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.IError> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnError (p0!);
			}
#pragma warning restore 0169

			IntPtr id_onError_Lcom_yandex_runtime_Error_;
			public unsafe void OnError (global::Com.Yandex.Runtime.IError p0)
			{
				if (id_onError_Lcom_yandex_runtime_Error_ == IntPtr.Zero)
					id_onError_Lcom_yandex_runtime_Error_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/yandex/runtime/Error;)V");
				JValue* __args = stackalloc JValue [1];
				// Passes the error's JNI handle, or a null reference when p0 is null.
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onError_Lcom_yandex_runtime_Error_, __args);
			}

			static Delegate? cb_onSuccess_Ljava_lang_Long_;
#pragma warning disable 0169
			static Delegate GetOnSuccess_Ljava_lang_Long_Handler ()
			{
				if (cb_onSuccess_Ljava_lang_Long_ == null)
					cb_onSuccess_Ljava_lang_Long_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSuccess_Ljava_lang_Long_);
				return cb_onSuccess_Ljava_lang_Long_;
			}

			static void n_OnSuccess_Ljava_lang_Long_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Yandex.Mapkit.Storage.IStorageManager.ISizeListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Storage.IStorageManager.ISizeListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				// The size arrives as a boxed java.lang.Long object, not a primitive long, so it
				// is wrapped like any other Java object and may be null.
				global::Java.Lang.Long? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnSuccess (p0!);
			}
#pragma warning restore 0169

			IntPtr id_onSuccess_Ljava_lang_Long_;
			public unsafe void OnSuccess (global::Java.Lang.Long p0)
			{
				// Signature (Ljava/lang/Long;)V: one object argument of class java.lang.Long and a
				// void result. The ID is cached separately from the onError one.
				if (id_onSuccess_Ljava_lang_Long_ == IntPtr.Zero)
					id_onSuccess_Ljava_lang_Long_ = JNIEnv.GetMethodID (class_ref, "onSuccess", "(Ljava/lang/Long;)V");
				JValue* __args = stackalloc JValue [1];
				// A null Long is sent as a null reference. Otherwise the boxed object's own handle
				// is passed unchanged.
				__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSuccess_Ljava_lang_Long_, __args);
			}
		}

		/// <summary>
		/// The invoker named here is what the runtime uses to wrap a Java ClearListener that
		/// arrives in managed code with no managed peer.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/storage/StorageManager$ClearListener", "", "Com.Yandex.Mapkit.Storage.IStorageManager/IClearListenerInvoker")]
		public interface IClearListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
		{
			/// <summary>
			/// Points the runtime at GetOnClearCompletedHandler, which yields the delegate for
			/// n_OnClearCompleted when Java calls onClearCompleted on a managed listener.
			/// </summary>
			[global::Android.Runtime.Register ("onClearCompleted", "()V", "GetOnClearCompletedHandler:Com.Yandex.Mapkit.Storage.IStorageManager/IClearListenerInvoker, YandexMaps.AndroidBinding")]
			void OnClearCompleted ();
		}

		/// <summary>
		/// The same listener type is passed to computeSize, maxTileStorageSize,
		/// resetMaxTileStorageSize and setMaxTileStorageSize, so one implementation can serve any
		/// of those calls.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/storage/StorageManager$SizeListener", "", "Com.Yandex.Mapkit.Storage.IStorageManager/ISizeListenerInvoker")]
		public interface ISizeListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable
		{
			/// <summary>
			/// Handler names here must match the getter methods in ISizeListenerInvoker exactly,
			/// since the runtime binds them by this string.
			/// </summary>
			[global::Android.Runtime.Register ("onError", "(Lcom/yandex/runtime/Error;)V", "GetOnError_Lcom_yandex_runtime_Error_Handler:Com.Yandex.Mapkit.Storage.IStorageManager/ISizeListenerInvoker, YandexMaps.AndroidBinding")]
			void OnError (global::Com.Yandex.Runtime.IError p0);

			/// <summary>
			/// onSuccess carries the size result as a boxed Long. onError is the other outcome
			/// reported to the same listener.
			/// </summary>
			[global::Android.Runtime.Register ("onSuccess", "(Ljava/lang/Long;)V", "GetOnSuccess_Ljava_lang_Long_Handler:Com.Yandex.Mapkit.Storage.IStorageManager/ISizeListenerInvoker, YandexMaps.AndroidBinding")]
			void OnSuccess (global::Java.Lang.Long p0);
		}
	}
}
