/*
 * Exposes a Java offline-cache manager and its five nested callback interfaces to C# through the
 * Android JNI bridge. Register attributes on the outer interface and on each nested listener
 * interface tie every member to a Java method name, a JNI signature and a static handler-getter in
 * an invoker class. Each invoker wraps a Java listener object that has no managed counterpart. Its
 * constructor checks the object's type and keeps a global reference to the object's class. Each
 * managed call looks up and caches a method ID on that class and calls through JNI, and Dispose
 * releases the class reference. In the other direction, the static n_ methods are reached through
 * cached delegates and turn a Java callback into a call on the managed listener found for the Java
 * object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Offline_cache
{
	/// <summary>
	/// Register names the Java interface and the invoker type used to wrap a Java object
	/// implementing it when no managed object already stands for it. Each member's Register gives
	/// the Java method name, its JNI signature and a handler-getter in that invoker. For example,
	/// "(I)F" on GetProgress takes an int and returns a float. GetDownloadedReleaseTime returns a
	/// boxed java/lang/Long, so its result is nullable and callers must check for null.
	/// </summary>
	[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager", "", "Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker")]
	public interface IOfflineCacheManager : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

		/// <summary>The manager validity flag.</summary>
		/// <returns>The manager validity flag.</returns>
		bool IsValid {
			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='isValid' and count(parameter)=0]"
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='addErrorListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.offline_cache.OfflineCacheManager.ErrorListener']]"
		[Register ("addErrorListener", "(Lcom/yandex/mapkit/offline_cache/OfflineCacheManager$ErrorListener;)V", "GetAddErrorListener_Lcom_yandex_mapkit_offline_cache_OfflineCacheManager_ErrorListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void AddErrorListener (global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IErrorListener p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='addRegionListUpdatesListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.offline_cache.RegionListUpdatesListener']]"
		[Register ("addRegionListUpdatesListener", "(Lcom/yandex/mapkit/offline_cache/RegionListUpdatesListener;)V", "GetAddRegionListUpdatesListener_Lcom_yandex_mapkit_offline_cache_RegionListUpdatesListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void AddRegionListUpdatesListener (global::Com.Yandex.Mapkit.Offline_cache.IRegionListUpdatesListener p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='addRegionListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.offline_cache.RegionListener']]"
		[Register ("addRegionListener", "(Lcom/yandex/mapkit/offline_cache/RegionListener;)V", "GetAddRegionListener_Lcom_yandex_mapkit_offline_cache_RegionListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void AddRegionListener (global::Com.Yandex.Mapkit.Offline_cache.IRegionListener p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='allowUseCellularNetwork' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("allowUseCellularNetwork", "(Z)V", "GetAllowUseCellularNetwork_ZHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void AllowUseCellularNetwork (bool p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='clear' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.offline_cache.OfflineCacheManager.ClearListener']]"
		[Register ("clear", "(Lcom/yandex/mapkit/offline_cache/OfflineCacheManager$ClearListener;)V", "GetClear_Lcom_yandex_mapkit_offline_cache_OfflineCacheManager_ClearListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void Clear (global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IClearListener p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='computeCacheSize' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.offline_cache.OfflineCacheManager.SizeListener']]"
		[Register ("computeCacheSize", "(Lcom/yandex/mapkit/offline_cache/OfflineCacheManager$SizeListener;)V", "GetComputeCacheSize_Lcom_yandex_mapkit_offline_cache_OfflineCacheManager_SizeListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void ComputeCacheSize (global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.ISizeListener p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='drop' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("drop", "(I)V", "GetDrop_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void Drop (int p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='enableAutoUpdate' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("enableAutoUpdate", "(Z)V", "GetEnableAutoUpdate_ZHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void EnableAutoUpdate (bool p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='getCities' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getCities", "(I)Ljava/util/List;", "GetGetCities_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		global::System.Collections.Generic.IList<string> GetCities (int p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='getDownloadedReleaseTime' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getDownloadedReleaseTime", "(I)Ljava/lang/Long;", "GetGetDownloadedReleaseTime_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		global::Java.Lang.Long? GetDownloadedReleaseTime (int p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='getProgress' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getProgress", "(I)F", "GetGetProgress_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		float GetProgress (int p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='getState' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getState", "(I)Lcom/yandex/mapkit/offline_cache/RegionState;", "GetGetState_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		global::Com.Yandex.Mapkit.Offline_cache.RegionState GetState (int p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='isLegacyPath' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("isLegacyPath", "(I)Z", "GetIsLegacyPath_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		bool IsLegacyPath (int p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='mayBeOutOfAvailableSpace' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("mayBeOutOfAvailableSpace", "(I)Z", "GetMayBeOutOfAvailableSpace_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		bool MayBeOutOfAvailableSpace (int p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='moveData' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.yandex.mapkit.offline_cache.DataMoveListener']]"
		[Register ("moveData", "(Ljava/lang/String;Lcom/yandex/mapkit/offline_cache/DataMoveListener;)V", "GetMoveData_Ljava_lang_String_Lcom_yandex_mapkit_offline_cache_DataMoveListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void MoveData (string p0, global::Com.Yandex.Mapkit.Offline_cache.IDataMoveListener p1);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='pauseDownload' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("pauseDownload", "(I)V", "GetPauseDownload_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void PauseDownload (int p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='regions' and count(parameter)=0]"
		[Register ("regions", "()Ljava/util/List;", "GetRegionsHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Offline_cache.Region> Regions ();

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='removeErrorListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.offline_cache.OfflineCacheManager.ErrorListener']]"
		[Register ("removeErrorListener", "(Lcom/yandex/mapkit/offline_cache/OfflineCacheManager$ErrorListener;)V", "GetRemoveErrorListener_Lcom_yandex_mapkit_offline_cache_OfflineCacheManager_ErrorListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void RemoveErrorListener (global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IErrorListener p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='removeRegionListUpdatesListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.offline_cache.RegionListUpdatesListener']]"
		[Register ("removeRegionListUpdatesListener", "(Lcom/yandex/mapkit/offline_cache/RegionListUpdatesListener;)V", "GetRemoveRegionListUpdatesListener_Lcom_yandex_mapkit_offline_cache_RegionListUpdatesListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void RemoveRegionListUpdatesListener (global::Com.Yandex.Mapkit.Offline_cache.IRegionListUpdatesListener p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='removeRegionListener' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.offline_cache.RegionListener']]"
		[Register ("removeRegionListener", "(Lcom/yandex/mapkit/offline_cache/RegionListener;)V", "GetRemoveRegionListener_Lcom_yandex_mapkit_offline_cache_RegionListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void RemoveRegionListener (global::Com.Yandex.Mapkit.Offline_cache.IRegionListener p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='requestPath' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.offline_cache.OfflineCacheManager.PathGetterListener']]"
		[Register ("requestPath", "(Lcom/yandex/mapkit/offline_cache/OfflineCacheManager$PathGetterListener;)V", "GetRequestPath_Lcom_yandex_mapkit_offline_cache_OfflineCacheManager_PathGetterListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void RequestPath (global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathGetterListener p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='setCachePath' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.yandex.mapkit.offline_cache.OfflineCacheManager.PathSetterListener']]"
		[Register ("setCachePath", "(Ljava/lang/String;Lcom/yandex/mapkit/offline_cache/OfflineCacheManager$PathSetterListener;)V", "GetSetCachePath_Ljava_lang_String_Lcom_yandex_mapkit_offline_cache_OfflineCacheManager_PathSetterListener_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void SetCachePath (string p0, global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathSetterListener p1);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='startDownload' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("startDownload", "(I)V", "GetStartDownload_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void StartDownload (int p0);

		// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager']/method[@name='stopDownload' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("stopDownload", "(I)V", "GetStopDownload_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManagerInvoker, YandexMaps.AndroidBinding")]
		void StopDownload (int p0);

		/// <summary>
		/// Wraps a Java object that implements ClearListener so managed code can call
		/// onClearCompleted on it. It also supplies the static entry point that forwards Java calls
		/// to a managed implementation. DoNotGenerateAcw means no Java callable wrapper class is
		/// produced for this type, because the Java side already exists.
		/// </summary>
		[Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$ClearListener", DoNotGenerateAcw=true)]
		internal class IClearListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IClearListener {
			/// <summary>
			/// Global JNI reference to the concrete Java class of the wrapped object. The
			/// constructor sets it and Dispose releases it. Method IDs are resolved against it, so
			/// it must be non-zero before any call.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Java class of the ClearListener interface itself, read from _members. Validate tests
			/// instances against this interface class, not against the concrete class held in
			/// class_ref.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Hides the base GetObject so the result is already typed as IClearListener. The
			/// result is nullable. transfer decides whether the reference behind handle is taken
			/// over or left with the caller.
			/// </summary>
			public static new global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IClearListener? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IClearListener> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base-constructor argument list. A handle of the wrong Java type
			/// therefore throws InvalidCastException before the base class takes ownership of it.
			/// The message names both the object's actual Java class and the expected interface.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.offline_cache.OfflineCacheManager.ClearListener"));
				// Returning the handle unchanged lets the check sit inline in the base(...) call.
				return handle;
			}

			/// <summary>
			/// Releases the class reference first, then lets the base class dispose the object
			/// handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				// The zero check together with the reset below makes a second Dispose skip the
				// release, so the same global reference is never deleted twice.
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// GetObjectClass returns a local reference that is valid only in the current JNI
			/// frame. It is promoted to a global reference that lives as long as this wrapper. The
			/// local reference is then freed at once so it does not occupy a slot in the local
			/// reference table.
			/// </summary>
			public IClearListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Per-instance cache of the Java method ID, where zero means not yet looked up. The
			/// first OnClearCompleted call resolves "onClearCompleted" with signature "()V" on
			/// class_ref, and later calls reuse that ID.
			/// </summary>
			IntPtr id_onClearCompleted;
			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.ClearListener']/method[@name='onClearCompleted' and count(parameter)=0]"
			public void OnClearCompleted ()
			{
				if (id_onClearCompleted == IntPtr.Zero)
					id_onClearCompleted = JNIEnv.GetMethodID (class_ref, "onClearCompleted", "()V");
				// The call goes through the object handle, so Java's own virtual dispatch chooses
				// the implementation. The "()V" signature means no arguments and no result.
				JNIEnv.CallVoidMethod  (Handle, id_onClearCompleted);
			}

		#pragma warning disable 0169
			/// <summary>
			/// Static cache of the delegate that Java calls enter through. It stays null until
			/// GetOnClearCompletedHandler first runs, and from then on the same delegate is
			/// returned.
			/// </summary>
			static Delegate? cb_onClearCompleted;
		#pragma warning restore 0169

			/// <summary>
			/// Handler-getter named in the Register attribute of IClearListener.OnClearCompleted.
			/// _JniMarshal_PP_V is the delegate shape for two pointers (the JNI environment and the
			/// Java this) with no return value. It wraps n_OnClearCompleted.
			/// </summary>
			static Delegate GetOnClearCompletedHandler ()
			{
				if (cb_onClearCompleted is null)
					cb_onClearCompleted = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnClearCompleted);
				return cb_onClearCompleted;
			}

			/// <summary>
			/// Entry point for a Java call on a managed ClearListener. DoNotTransfer is used
			/// because native__this belongs to the calling JNI frame. The lookup finds the managed
			/// listener for that Java object, and the ! asserts it exists before its
			/// OnClearCompleted runs.
			/// </summary>
			static void n_OnClearCompleted (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IClearListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IClearListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				__this.OnClearCompleted ();
			}

			/// <summary>
			/// Peer-member table keyed by the Java class name and this invoker type. All instances
			/// share it. java_class_ref and ThresholdType both read from it.
			/// </summary>
			private static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/offline_cache/OfflineCacheManager$ClearListener", typeof (IClearListenerInvoker));
			/// <summary>
			/// Makes base-class member lookups use this invoker's table instead of the base
			/// Java.Lang.Object table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Gives the base class the concrete Java class held in class_ref, rather than the
			/// interface class.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed type recorded in _members, which is this invoker type.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

		}

		/// <summary>
		/// Wraps a Java ErrorListener, which has two callbacks: onError with an error object, and
		/// onRegionError with an error object and an int. It follows the same pattern as the
		/// clear-listener invoker, with one method-ID cache and one delegate cache per callback.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$ErrorListener", DoNotGenerateAcw=true)]
		internal class IErrorListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IErrorListener {
			/// <summary>
			/// Global reference to the wrapped object's concrete class. Both method IDs below are
			/// resolved against it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// ErrorListener interface class, used only by Validate.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Typed lookup of the managed peer for a raw handle, with ownership decided by
			/// transfer.
			/// </summary>
			public static new global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IErrorListener? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IErrorListener> (handle, transfer);
			}

			/// <summary>
			/// Rejects any handle that does not implement ErrorListener, before the base
			/// constructor sees it.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.offline_cache.OfflineCacheManager.ErrorListener"));
				return handle;
			}

			/// <summary>
			/// Same release order and double-dispose guard as the other invokers.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Promotes the class of the wrapped object to a global reference and frees the
			/// temporary local one.
			/// </summary>
			public IErrorListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Lazily filled ID for onError, which takes one error object and returns nothing.
			/// </summary>
			IntPtr id_onError_Lcom_yandex_runtime_Error_;
			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.ErrorListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.Error']]"
			public unsafe void OnError (global::Com.Yandex.Runtime.IError? error)
			{
				if (id_onError_Lcom_yandex_runtime_Error_ == IntPtr.Zero)
					id_onError_Lcom_yandex_runtime_Error_ = JNIEnv.GetMethodID (class_ref, "onError", "(Lcom/yandex/runtime/Error;)V");
				// One JValue for the single argument. stackalloc memory lasts until this method
				// returns, which covers the synchronous CallVoidMethod.
				JValue* __args = stackalloc JValue [1];
				// A null error becomes IntPtr.Zero, which Java receives as null. Otherwise the
				// cast to Java.Lang.Object exposes the handle, so a non-null error must be a
				// Java-backed object or the cast throws.
				__args [0] = new JValue (error == null ? IntPtr.Zero : ((global::Java.Lang.Object) error).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_onError_Lcom_yandex_runtime_Error_, __args);
			}

		#pragma warning disable 0169
			/// <summary>
			/// Static delegate cache for onError callbacks coming from Java. It is filled on first
			/// request.
			/// </summary>
			static Delegate? cb_onError_Lcom_yandex_runtime_Error_;
		#pragma warning restore 0169

			/// <summary>
			/// _JniMarshal_PPL_V adds one object reference after the environment and this pointers,
			/// matching onError's single error argument.
			/// </summary>
			static Delegate GetOnError_Lcom_yandex_runtime_Error_Handler ()
			{
				if (cb_onError_Lcom_yandex_runtime_Error_ is null)
					cb_onError_Lcom_yandex_runtime_Error_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnError_Lcom_yandex_runtime_Error_);
				return cb_onError_Lcom_yandex_runtime_Error_;
			}

			/// <summary>
			/// Both the listener and the error are looked up without taking ownership of the
			/// caller's references. p0 is null when Java passed null, and it is forwarded
			/// unchanged.
			/// </summary>
			static void n_OnError_Lcom_yandex_runtime_Error_ (IntPtr jnienv, IntPtr native__this, IntPtr native_error)
			{
				global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IErrorListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IErrorListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				global::Com.Yandex.Runtime.IError? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.IError> (native_error, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnError (p0);
			}

			/// <summary>
			/// Lazily filled ID for onRegionError, whose signature takes an error object followed
			/// by an int.
			/// </summary>
			IntPtr id_onRegionError_Lcom_yandex_runtime_Error_I;
			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.ErrorListener']/method[@name='onRegionError' and count(parameter)=2 and parameter[1][@type='com.yandex.runtime.Error'] and parameter[2][@type='int']]"
			public unsafe void OnRegionError (global::Com.Yandex.Runtime.IError? error, int id)
			{
				if (id_onRegionError_Lcom_yandex_runtime_Error_I == IntPtr.Zero)
					id_onRegionError_Lcom_yandex_runtime_Error_I = JNIEnv.GetMethodID (class_ref, "onRegionError", "(Lcom/yandex/runtime/Error;I)V");
				// Two JValues, filled in the order the JNI signature declares: the error first,
				// then the int. For example, OnRegionError(null, 7) sends [null, 7].
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (error == null ? IntPtr.Zero : ((global::Java.Lang.Object) error).Handle);
				// The int is copied as is, with no conversion.
				__args [1] = new JValue (id);
				JNIEnv.CallVoidMethod  (Handle, id_onRegionError_Lcom_yandex_runtime_Error_I, __args);
			}

		#pragma warning disable 0169
			/// <summary>
			/// Static delegate cache for onRegionError callbacks coming from Java.
			/// </summary>
			static Delegate? cb_onRegionError_Lcom_yandex_runtime_Error_I;
		#pragma warning restore 0169

			/// <summary>
			/// _JniMarshal_PPLI_V describes the environment, this, one object reference and one
			/// int, with no return value.
			/// </summary>
			static Delegate GetOnRegionError_Lcom_yandex_runtime_Error_IHandler ()
			{
				if (cb_onRegionError_Lcom_yandex_runtime_Error_I is null)
					cb_onRegionError_Lcom_yandex_runtime_Error_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_OnRegionError_Lcom_yandex_runtime_Error_I);
				return cb_onRegionError_Lcom_yandex_runtime_Error_I;
			}

			/// <summary>
			/// The int parameter arrives as a plain int. Only the error reference needs a managed
			/// lookup.
			/// </summary>
			static void n_OnRegionError_Lcom_yandex_runtime_Error_I (IntPtr jnienv, IntPtr native__this, IntPtr native_error, int id)
			{
				global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IErrorListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IErrorListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				global::Com.Yandex.Runtime.IError? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.IError> (native_error, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnRegionError (p0, id);
			}

			/// <summary>
			/// Peer-member table for the ErrorListener class name, shared by all ErrorListener
			/// invokers.
			/// </summary>
			private static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/offline_cache/OfflineCacheManager$ErrorListener", typeof (IErrorListenerInvoker));
			/// <summary>
			/// Points base-class member lookups at this invoker's table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// The concrete class captured in the constructor.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed peer type recorded in _members.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

		}

		/// <summary>
		/// Wraps a Java PathGetterListener, whose single callback onPathReceived takes a string.
		/// Unlike the object arguments elsewhere, the string must be converted to and from a Java
		/// string on each crossing.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$PathGetterListener", DoNotGenerateAcw=true)]
		internal class IPathGetterListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathGetterListener {
			/// <summary>
			/// Global reference to the concrete class, released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// PathGetterListener interface class that Validate checks against.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Typed peer lookup, nullable, with ownership chosen by transfer.
			/// </summary>
			public static new global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathGetterListener? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathGetterListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException for a handle that is not a PathGetterListener.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.offline_cache.OfflineCacheManager.PathGetterListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the class reference once, then disposes the base handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// The class reference is taken after the base constructor, so Handle is already set
			/// when GetObjectClass reads it.
			/// </summary>
			public IPathGetterListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Lazily filled ID for onPathReceived, which takes one java/lang/String.
			/// </summary>
			IntPtr id_onPathReceived_Ljava_lang_String_;
			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.PathGetterListener']/method[@name='onPathReceived' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			public unsafe void OnPathReceived (string? path)
			{
				if (id_onPathReceived_Ljava_lang_String_ == IntPtr.Zero)
					id_onPathReceived_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onPathReceived", "(Ljava/lang/String;)V");
				// Converting the managed string creates a new Java string local reference that
				// this method owns and must delete.
				IntPtr native_path = JNIEnv.NewString (path);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_path);
				// The Java string is passed by its handle in the single JValue.
				JNIEnv.CallVoidMethod  (Handle, id_onPathReceived_Ljava_lang_String_, __args);
				// The delete comes after the call, not before it, because Java must still reach
				// the string while onPathReceived runs. Without the delete, each call would leave
				// a local reference behind in the current frame.
				JNIEnv.DeleteLocalRef (native_path);
			}

		#pragma warning disable 0169
			/// <summary>
			/// Static delegate cache for onPathReceived callbacks coming from Java.
			/// </summary>
			static Delegate? cb_onPathReceived_Ljava_lang_String_;
		#pragma warning restore 0169

			/// <summary>
			/// Uses the one-object-argument delegate shape, because a Java string arrives as an
			/// object reference.
			/// </summary>
			static Delegate GetOnPathReceived_Ljava_lang_String_Handler ()
			{
				if (cb_onPathReceived_Ljava_lang_String_ is null)
					cb_onPathReceived_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnPathReceived_Ljava_lang_String_);
				return cb_onPathReceived_Ljava_lang_String_;
			}

			/// <summary>
			/// Entry point for Java calling onPathReceived on a managed listener.
			/// </summary>
			static void n_OnPathReceived_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_path)
			{
				global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathGetterListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathGetterListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				// Copies the Java string into a managed string without taking ownership of the
				// reference. The ! asserts a non-null result, even though the interface parameter
				// is declared string?.
				string p0 = JNIEnv.GetString (native_path, JniHandleOwnership.DoNotTransfer)!;
				__this.OnPathReceived (p0);
			}

			/// <summary>
			/// Peer-member table for the PathGetterListener class name.
			/// </summary>
			private static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/offline_cache/OfflineCacheManager$PathGetterListener", typeof (IPathGetterListenerInvoker));
			/// <summary>
			/// Base-class lookups go through this table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Concrete class from the constructor.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed type from _members.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

		}

		/// <summary>
		/// Wraps a Java PathSetterListener, which has two callbacks: onPathSet with no arguments,
		/// and onPathSetError with an error object.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$PathSetterListener", DoNotGenerateAcw=true)]
		internal class IPathSetterListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathSetterListener {
			/// <summary>
			/// Global class reference shared by both method-ID lookups in this invoker.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// PathSetterListener interface class, used by Validate.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Typed, nullable peer lookup for a raw handle.
			/// </summary>
			public static new global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathSetterListener? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathSetterListener> (handle, transfer);
			}

			/// <summary>
			/// Type check that runs before the base constructor.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.offline_cache.OfflineCacheManager.PathSetterListener"));
				return handle;
			}

			/// <summary>
			/// Releases the class reference at most once, then disposes the base handle.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Keeps a global class reference and frees the temporary local one.
			/// </summary>
			public IPathSetterListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Lazily filled ID for onPathSet, which has no arguments and no result.
			/// </summary>
			IntPtr id_onPathSet;
			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.PathSetterListener']/method[@name='onPathSet' and count(parameter)=0]"
			public void OnPathSet ()
			{
				if (id_onPathSet == IntPtr.Zero)
					id_onPathSet = JNIEnv.GetMethodID (class_ref, "onPathSet", "()V");
				// No argument array is needed for this call.
				JNIEnv.CallVoidMethod  (Handle, id_onPathSet);
			}

		#pragma warning disable 0169
			/// <summary>
			/// Static delegate cache for onPathSet callbacks coming from Java.
			/// </summary>
			static Delegate? cb_onPathSet;
		#pragma warning restore 0169

			/// <summary>
			/// Two-pointer, void delegate shape, the same as onClearCompleted.
			/// </summary>
			static Delegate GetOnPathSetHandler ()
			{
				if (cb_onPathSet is null)
					cb_onPathSet = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnPathSet);
				return cb_onPathSet;
			}

			/// <summary>
			/// Finds the managed PathSetterListener for the Java object and calls its OnPathSet.
			/// </summary>
			static void n_OnPathSet (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathSetterListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathSetterListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				__this.OnPathSet ();
			}

			/// <summary>
			/// Lazily filled ID for onPathSetError, which takes one error object.
			/// </summary>
			IntPtr id_onPathSetError_Lcom_yandex_runtime_Error_;
			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.PathSetterListener']/method[@name='onPathSetError' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.Error']]"
			public unsafe void OnPathSetError (global::Com.Yandex.Runtime.IError? error)
			{
				if (id_onPathSetError_Lcom_yandex_runtime_Error_ == IntPtr.Zero)
					id_onPathSetError_Lcom_yandex_runtime_Error_ = JNIEnv.GetMethodID (class_ref, "onPathSetError", "(Lcom/yandex/runtime/Error;)V");
				// One stack-allocated JValue, which lasts through the call below.
				JValue* __args = stackalloc JValue [1];
				// A null error is sent to Java as null. A non-null error must be a Java-backed
				// object for the cast to succeed.
				__args [0] = new JValue (error == null ? IntPtr.Zero : ((global::Java.Lang.Object) error).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_onPathSetError_Lcom_yandex_runtime_Error_, __args);
			}

		#pragma warning disable 0169
			/// <summary>
			/// Static delegate cache for onPathSetError callbacks coming from Java.
			/// </summary>
			static Delegate? cb_onPathSetError_Lcom_yandex_runtime_Error_;
		#pragma warning restore 0169

			/// <summary>
			/// Uses the one-object-argument delegate shape.
			/// </summary>
			static Delegate GetOnPathSetError_Lcom_yandex_runtime_Error_Handler ()
			{
				if (cb_onPathSetError_Lcom_yandex_runtime_Error_ is null)
					cb_onPathSetError_Lcom_yandex_runtime_Error_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnPathSetError_Lcom_yandex_runtime_Error_);
				return cb_onPathSetError_Lcom_yandex_runtime_Error_;
			}

			/// <summary>
			/// Looks up the listener and the error without taking ownership of either reference. A
			/// null error is forwarded as null.
			/// </summary>
			static void n_OnPathSetError_Lcom_yandex_runtime_Error_ (IntPtr jnienv, IntPtr native__this, IntPtr native_error)
			{
				global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathSetterListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.IPathSetterListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				global::Com.Yandex.Runtime.IError? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.IError> (native_error, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnPathSetError (p0);
			}

			/// <summary>
			/// Peer-member table for the PathSetterListener class name.
			/// </summary>
			private static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/offline_cache/OfflineCacheManager$PathSetterListener", typeof (IPathSetterListenerInvoker));
			/// <summary>
			/// Base-class lookups use this table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Concrete class from the constructor.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed type from _members.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

		}

		/// <summary>
		/// Wraps a Java SizeListener, whose single callback onSizeComputed takes a boxed
		/// java/lang/Long rather than a primitive long, so the value can be null.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$SizeListener", DoNotGenerateAcw=true)]
		internal class ISizeListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.ISizeListener {
			/// <summary>
			/// Global class reference, set once in the constructor.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// SizeListener interface class that Validate checks against.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Typed, nullable peer lookup for a raw handle.
			/// </summary>
			public static new global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.ISizeListener? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.ISizeListener> (handle, transfer);
			}

			/// <summary>
			/// Throws InvalidCastException for a handle that is not a SizeListener.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.offline_cache.OfflineCacheManager.SizeListener"));
				return handle;
			}

			/// <summary>
			/// Releases the class reference at most once, before the base dispose.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Stores a global class reference and frees the temporary local one.
			/// </summary>
			public ISizeListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Lazily filled ID for onSizeComputed with a java/lang/Long argument.
			/// </summary>
			IntPtr id_onSizeComputed_Ljava_lang_Long_;
			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.SizeListener']/method[@name='onSizeComputed' and count(parameter)=1 and parameter[1][@type='java.lang.Long']]"
			public unsafe void OnSizeComputed (global::Java.Lang.Long? @long)
			{
				if (id_onSizeComputed_Ljava_lang_Long_ == IntPtr.Zero)
					id_onSizeComputed_Ljava_lang_Long_ = JNIEnv.GetMethodID (class_ref, "onSizeComputed", "(Ljava/lang/Long;)V");
				JValue* __args = stackalloc JValue [1];
				// A null Long becomes IntPtr.Zero. Otherwise its handle is passed as an object
				// reference.
				__args [0] = new JValue (@long == null ? IntPtr.Zero : ((global::Java.Lang.Object) @long).Handle);
				JNIEnv.CallVoidMethod  (Handle, id_onSizeComputed_Ljava_lang_Long_, __args);
			}

		#pragma warning disable 0169
			/// <summary>
			/// Static delegate cache for onSizeComputed callbacks coming from Java.
			/// </summary>
			static Delegate? cb_onSizeComputed_Ljava_lang_Long_;
		#pragma warning restore 0169

			/// <summary>
			/// One-object-argument delegate shape, because the boxed Long arrives as a reference.
			/// </summary>
			static Delegate GetOnSizeComputed_Ljava_lang_Long_Handler ()
			{
				if (cb_onSizeComputed_Ljava_lang_Long_ is null)
					cb_onSizeComputed_Ljava_lang_Long_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSizeComputed_Ljava_lang_Long_);
				return cb_onSizeComputed_Ljava_lang_Long_;
			}

			/// <summary>
			/// Entry point for Java calling onSizeComputed on a managed listener.
			/// </summary>
			static void n_OnSizeComputed_Ljava_lang_Long_ (IntPtr jnienv, IntPtr native__this, IntPtr native_long)
			{
				global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.ISizeListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager.ISizeListener> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
				// The Long is wrapped without taking ownership. p0 is null when Java passed null,
				// although the interface parameter is declared non-nullable.
				global::Java.Lang.Long? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (native_long, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
				__this.OnSizeComputed (p0);
			}

			/// <summary>
			/// Peer-member table for the SizeListener class name.
			/// </summary>
			private static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/offline_cache/OfflineCacheManager$SizeListener", typeof (ISizeListenerInvoker));
			/// <summary>
			/// Base-class lookups use this table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Concrete class from the constructor.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Managed type from _members.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

		}

		/// <summary>
		/// Managed form of Java's ClearListener. Register names IClearListenerInvoker for wrapping
		/// Java objects. The method's Register points at GetOnClearCompletedHandler, so a managed
		/// implementation receives Java calls through n_OnClearCompleted.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$ClearListener", "", "Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IClearListenerInvoker")]
		public interface IClearListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.ClearListener']/method[@name='onClearCompleted' and count(parameter)=0]"
			[Register ("onClearCompleted", "()V", "GetOnClearCompletedHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IClearListenerInvoker, YandexMaps.AndroidBinding")]
			void OnClearCompleted ();
		}

		/// <summary>
		/// Managed form of Java's ErrorListener. OnError and OnRegionError declare non-nullable
		/// error parameters, but the native handlers can pass null when Java does. OnRegionError's
		/// int arrives unchanged.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$ErrorListener", "", "Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IErrorListenerInvoker")]
		public interface IErrorListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.ErrorListener']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.Error']]"
			[Register ("onError", "(Lcom/yandex/runtime/Error;)V", "GetOnError_Lcom_yandex_runtime_Error_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IErrorListenerInvoker, YandexMaps.AndroidBinding")]
			void OnError (global::Com.Yandex.Runtime.IError p0);

			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.ErrorListener']/method[@name='onRegionError' and count(parameter)=2 and parameter[1][@type='com.yandex.runtime.Error'] and parameter[2][@type='int']]"
			[Register ("onRegionError", "(Lcom/yandex/runtime/Error;I)V", "GetOnRegionError_Lcom_yandex_runtime_Error_IHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IErrorListenerInvoker, YandexMaps.AndroidBinding")]
			void OnRegionError (global::Com.Yandex.Runtime.IError p0, int p1);

		}

		/// <summary>
		/// Managed form of Java's PathGetterListener. Its path parameter is declared nullable,
		/// while the native handler asserts non-null on the way in.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$PathGetterListener", "", "Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IPathGetterListenerInvoker")]
		public interface IPathGetterListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.PathGetterListener']/method[@name='onPathReceived' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("onPathReceived", "(Ljava/lang/String;)V", "GetOnPathReceived_Ljava_lang_String_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IPathGetterListenerInvoker, YandexMaps.AndroidBinding")]
			void OnPathReceived (string? p0);

		}

		/// <summary>
		/// Managed form of Java's PathSetterListener. It has separate callbacks for success
		/// (OnPathSet) and failure (OnPathSetError), each wired to its own handler-getter in
		/// IPathSetterListenerInvoker.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$PathSetterListener", "", "Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IPathSetterListenerInvoker")]
		public interface IPathSetterListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.PathSetterListener']/method[@name='onPathSet' and count(parameter)=0]"
			[Register ("onPathSet", "()V", "GetOnPathSetHandler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IPathSetterListenerInvoker, YandexMaps.AndroidBinding")]
			void OnPathSet ();

			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.PathSetterListener']/method[@name='onPathSetError' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.Error']]"
			[Register ("onPathSetError", "(Lcom/yandex/runtime/Error;)V", "GetOnPathSetError_Lcom_yandex_runtime_Error_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/IPathSetterListenerInvoker, YandexMaps.AndroidBinding")]
			void OnPathSetError (global::Com.Yandex.Runtime.IError p0);

		}

		/// <summary>
		/// Managed form of Java's SizeListener. OnSizeComputed receives a Java.Lang.Long object,
		/// which the native handler may pass as null.
		/// </summary>
		[global::Android.Runtime.Register ("com/yandex/mapkit/offline_cache/OfflineCacheManager$SizeListener", "", "Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/ISizeListenerInvoker")]
		public interface ISizeListener : global::Android.Runtime.IJavaObject, global::System.IDisposable, global::Java.Interop.IJavaPeerable {

			// Metadata.xml XPath method reference: path="/api/interface[@name='OfflineCacheManager.SizeListener']/method[@name='onSizeComputed' and count(parameter)=1 and parameter[1][@type='java.lang.Long']]"
			[Register ("onSizeComputed", "(Ljava/lang/Long;)V", "GetOnSizeComputed_Ljava_lang_Long_Handler:Com.Yandex.Mapkit.Offline_cache.IOfflineCacheManager/ISizeListenerInvoker, YandexMaps.AndroidBinding")]
			void OnSizeComputed (global::Java.Lang.Long p0);

		}
	}
}
