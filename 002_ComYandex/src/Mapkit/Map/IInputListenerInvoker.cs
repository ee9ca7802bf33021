/*
 * Wraps a Java map input listener so managed code can call its tap and long-tap methods, and
 * routes the same two calls from Java into a managed listener. Construction validates the handle's
 * type and keeps a global reference to the object's runtime class. Both outgoing methods use that
 * reference to resolve their Java method IDs on first call, and Dispose releases it. Each incoming
 * n_ callback turns the raw map and point handles into managed wrappers without taking ownership
 * and forwards them. Its delegate is built on first request and kept in a static field.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.map']/interface[@name='InputListener']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/InputListener", DoNotGenerateAcw=true)]
	internal class IInputListenerInvoker : global::Java.Lang.Object, IInputListener {

		/// <summary>
		/// Shared JNI metadata for the Java listener interface; java_class_ref, JniPeerMembers and
		/// ThresholdType read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/InputListener", typeof (IInputListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the runtime class of the wrapped object rather than the interface class; it is
		/// zero once the invoker is disposed.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static new IInputListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IInputListener> (handle, transfer);
		}

		/// <summary>
		/// Evaluated in the base-constructor argument, so a handle whose object does not implement
		/// the listener interface throws InvalidCastException, naming its real class, before any
		/// wrapper state exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.map.InputListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deletes the global class reference once and zeroes it, so repeated Dispose calls
			// never delete it twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IInputListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class comes back as a local reference valid only in the current JNI frame; it is
			// made global for the method lookups in OnMapTap and OnMapLongTap, and the local one
			// is freed immediately.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static cache of the long-tap callback delegate, filled on the first handler request and
		/// shared by every instance.
		/// </summary>
		static Delegate cb_onMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_;
#pragma warning disable 0169
		static Delegate GetOnMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_Handler ()
		{
			if (cb_onMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ == null)
				cb_onMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_);
			return cb_onMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_;
		}

		static void n_OnMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// All three handles belong to the Java caller's frame, so DoNotTransfer leaves
			// ownership there. The receiver is asserted non-null, and a null map or point from
			// Java reaches the managed listener as null.
			global::Com.Yandex.Mapkit.Map.IInputListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IInputListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Map.IMap? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IMap> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Yandex.Mapkit.Geometry.Point? p1 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnMapLongTap (p0!, p1!);
		}
#pragma warning restore 0169

		IntPtr id_onMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_;

		public unsafe void OnMapLongTap (global::Com.Yandex.Mapkit.Map.IMap map, global::Com.Yandex.Mapkit.Geometry.Point tapLocation)
		{
			// The onMapLongTap method ID is resolved once per instance against class_ref using the
			// exact JNI signature, then reused on every later call.
			if (id_onMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ == IntPtr.Zero)
				id_onMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ = JNIEnv.GetMethodID (class_ref, "onMapLongTap", "(Lcom/yandex/mapkit/map/Map;Lcom/yandex/mapkit/geometry/Point;)V");
			// Arguments go in signature order, map then point, in a stack buffer that lives only
			// for this call.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (map);
			__args [1] = new JValue (tapLocation);
			JNIEnv.CallVoidMethod (Handle, id_onMapLongTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_, __args);
		}

		/// <summary>
		/// Separate static cache for the tap callback, built the same way as the long-tap one.
		/// </summary>
		static Delegate cb_onMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_;
#pragma warning disable 0169
		static Delegate GetOnMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_Handler ()
		{
			if (cb_onMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ == null)
				cb_onMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_);
			return cb_onMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_;
		}

		static void n_OnMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// Same conversion as the long-tap callback: borrowed handles, with a null map or point
			// passed through as null.
			global::Com.Yandex.Mapkit.Map.IInputListener __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IInputListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Map.IMap? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IMap> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Yandex.Mapkit.Geometry.Point? p1 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnMapTap (p0!, p1!);
		}
#pragma warning restore 0169

		IntPtr id_onMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_;

		public unsafe void OnMapTap (global::Com.Yandex.Mapkit.Map.IMap map, global::Com.Yandex.Mapkit.Geometry.Point tapLocation)
		{
			// Cached in its own field, apart from the long-tap ID; the two lookups differ only in
			// the Java method name.
			if (id_onMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ == IntPtr.Zero)
				id_onMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_ = JNIEnv.GetMethodID (class_ref, "onMapTap", "(Lcom/yandex/mapkit/map/Map;Lcom/yandex/mapkit/geometry/Point;)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (map);
			__args [1] = new JValue (tapLocation);
			JNIEnv.CallVoidMethod (Handle, id_onMapTap_Lcom_yandex_mapkit_map_Map_Lcom_yandex_mapkit_geometry_Point_, __args);
		}

	}
}
