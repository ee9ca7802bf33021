/*
 * Lets managed code call a Java object that implements the tap-listener interface, and lets Java
 * call a managed implementation. The constructor checks the handle against the interface, then
 * keeps the object's concrete class as a global reference that OnObjectTap uses to find its method
 * ID; Dispose releases that reference. The static handler path runs the other way: it wraps the
 * raw Java handles and returns the listener's boolean to the Java caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Layers
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='GeoObjectTapListener']"
	[Register ("com/yandex/mapkit/layers/GeoObjectTapListener", DoNotGenerateAcw=true)]
	internal class IGeoObjectTapListenerInvoker : Java.Lang.Object, Com.Yandex.Mapkit.Layers.IGeoObjectTapListener {
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/layers/GeoObjectTapListener", typeof (IGeoObjectTapListenerInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static new Com.Yandex.Mapkit.Layers.IGeoObjectTapListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.IGeoObjectTapListener> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base-constructor argument, so a handle whose object does not implement the
		/// interface throws InvalidCastException before any peer is made; the message names the
		/// object's real Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.layers.GeoObjectTapListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		
		public IGeoObjectTapListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass gives a local reference that ends with the current JNI frame, so it
			// is promoted to a global one for later calls and then freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_;
#pragma warning disable 0169
		static Delegate GetOnObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_Handler ()
		{
			if (cb_onObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_ == null)
				cb_onObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_OnObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_);
			return cb_onObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_;
		}

		/// <summary>
		/// Both handles are wrapped with DoNotTransfer because the Java caller still owns them.
		/// </summary>
		static bool n_OnObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.IGeoObjectTapListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.IGeoObjectTapEvent> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.OnObjectTap (p0);
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_onObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_;
		public unsafe bool OnObjectTap (Com.Yandex.Mapkit.Layers.IGeoObjectTapEvent? p0)
		{
			// The method ID is looked up on the first call and cached per instance; a null event
			// goes to Java as a null reference.
			if (id_onObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_ == IntPtr.Zero)
				id_onObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_ = JNIEnv.GetMethodID (class_ref, "onObjectTap", "(Lcom/yandex/mapkit/layers/GeoObjectTapEvent;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			bool __ret = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_onObjectTap_Lcom_yandex_mapkit_layers_GeoObjectTapEvent_, __args);
			return __ret;
		}
	}
}
