/*
 * Lets managed code call a Java object that implements the map window size-changed listener, and
 * lets Java call back into a managed implementation of it. The constructor checks the handle
 * against the Java interface and keeps a global reference to the object's concrete class. The
 * call's method ID is looked up against that class on first use and then kept. The static n_
 * method unwraps JNI arguments into managed peers and forwards them to the managed listener,
 * through a delegate built once by its Get...Handler method.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map {
	[Register ("com/yandex/mapkit/map/SizeChangedListener", DoNotGenerateAcw=true)]
	internal class ISizeChangedListenerInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Map.ISizeChangedListener {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/SizeChangedListener", typeof (ISizeChangedListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class, owned by this instance; method
		/// IDs and ThresholdClass come from it, and Dispose deletes it.
		/// </summary>
		IntPtr class_ref;

		public static new ISizeChangedListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return GetObject<ISizeChangedListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Fails fast when the handle is not an instance of the Java interface; the message
			// names the object's actual Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.yandex.mapkit.map.SizeChangedListener'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing after deletion lets a repeated Dispose skip the delete.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return this.class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public ISizeChangedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class arrives as a local reference, valid only in the current JNI frame, so it
			// is promoted to a global one and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II;
#pragma warning disable 0169
		static Delegate GetOnMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_IIHandler ()
		{
			// Built on first request and reused; the check is unsynchronized, so racing first
			// callers may each build one, and the last assignment is kept.
			if (cb_onMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II == null)
				cb_onMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_OnMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II);
			return cb_onMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II;
		}

		static void n_OnMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2)
		{
			global::Com.Yandex.Mapkit.Map.ISizeChangedListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ISizeChangedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Map.IMapWindow? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IMapWindow> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnMapWindowSizeChanged (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II;
		public unsafe void OnMapWindowSizeChanged (global::Com.Yandex.Mapkit.Map.IMapWindow? p0, int p1, int p2)
		{
			// Looked up once per instance; the signature means a MapWindow object plus two ints,
			// returning void.
			if (id_onMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II == IntPtr.Zero)
				id_onMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II = JNIEnv.GetMethodID (class_ref, "onMapWindowSizeChanged", "(Lcom/yandex/mapkit/map/MapWindow;II)V");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod (Handle, id_onMapWindowSizeChanged_Lcom_yandex_mapkit_map_MapWindow_II, __args);
		}

	}
}
