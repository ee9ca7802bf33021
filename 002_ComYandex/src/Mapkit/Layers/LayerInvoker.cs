/*
 * Lets managed code drive a Java object implementing the layer interface: it can check validity,
 * get the data-source layer and remove the layer. Each outgoing call lazily looks up its Java
 * method ID against class_ref. That field is a global reference to the object's concrete class,
 * made in the constructor and released in Dispose. Each member also has a static n_ callback, with
 * a delegate built once on demand, which resolves the Java receiver to its managed ILayer and
 * forwards the call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Layers
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='Layer']"
	[Register ("com/yandex/mapkit/layers/Layer", DoNotGenerateAcw=true)]
	internal class ILayerInvoker : Java.Lang.Object, Com.Yandex.Mapkit.Layers.ILayer {
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/layers/Layer", typeof (ILayerInvoker));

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

		public static new Com.Yandex.Mapkit.Layers.ILayer? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.ILayer> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.layers.Layer"));
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference only if one is held, then zeroes the field, so
		/// disposing twice does not delete it again.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		
		public ILayerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class is obtained as a local reference and promoted to a global one, since local
			// references become invalid once the current JNI frame returns.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_isValid;
#pragma warning disable 0169
		static Delegate GetIsValidHandler ()
		{
			// The delegate is created on the first request and stored in the static field; later
			// requests reuse it.
			if (cb_isValid == null)
				cb_isValid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsValid);
			return cb_isValid;
		}

		static bool n_IsValid (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.ILayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			bool __ret = __this.IsValid;
			return __ret;
		}
#pragma warning restore 0169

		IntPtr id_isValid;
		public bool IsValid {
			get {
				// A JNI method ID stays valid while its class stays loaded, and class_ref keeps
				// the class loaded, so the first lookup is kept and reused on every later read.
				if (id_isValid == IntPtr.Zero)
					id_isValid = JNIEnv.GetMethodID (class_ref, "isValid", "()Z");
				bool __ret = JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isValid);
				return __ret;
			}
		}

		static Delegate? cb_dataSourceLayer;
#pragma warning disable 0169
		static Delegate GetDataSourceLayerHandler ()
		{
			if (cb_dataSourceLayer == null)
				cb_dataSourceLayer = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_DataSourceLayer);
			return cb_dataSourceLayer;
		}

		static IntPtr n_DataSourceLayer (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.ILayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// ToLocalJniHandle hands the returned layer back as a local reference, which the Java
			// caller receives as the method's result.
			return JNIEnv.ToLocalJniHandle (__this.DataSourceLayer ());
		}
#pragma warning restore 0169

		IntPtr id_dataSourceLayer;
		public Com.Yandex.Mapkit.Layers.IDataSourceLayer? DataSourceLayer ()
		{
			if (id_dataSourceLayer == IntPtr.Zero)
				id_dataSourceLayer = JNIEnv.GetMethodID (class_ref, "dataSourceLayer", "()Lcom/yandex/mapkit/layers/DataSourceLayer;");
			// CallObjectMethod returns a local reference, and TransferLocalRef passes ownership of
			// it to the wrapper, which frees it.
			return Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.IDataSourceLayer> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_dataSourceLayer), JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate? cb_remove;
#pragma warning disable 0169
		static Delegate GetRemoveHandler ()
		{
			if (cb_remove == null)
				cb_remove = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Remove);
			return cb_remove;
		}

		static void n_Remove (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.ILayer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Remove ();
		}
#pragma warning restore 0169

		IntPtr id_remove;
		public void Remove ()
		{
			if (id_remove == IntPtr.Zero)
				id_remove = JNIEnv.GetMethodID (class_ref, "remove", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_remove);
		}
	}
}
