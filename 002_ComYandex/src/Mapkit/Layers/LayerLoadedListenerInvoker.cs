/*
 * Lets managed code notify a Java object that implements the layer-loaded listener interface, and
 * lets Java notify a managed one. OnLayerLoaded takes no arguments and returns nothing, so the
 * outgoing call is a single CallVoidMethod. It uses a method ID looked up once against the
 * object's class, which is held as a global reference from construction until Dispose. The
 * incoming n_OnLayerLoaded resolves the Java receiver without taking ownership and calls the
 * managed listener.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Layers
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.layers']/interface[@name='LayerLoadedListener']"
	[Register ("com/yandex/mapkit/layers/LayerLoadedListener", DoNotGenerateAcw=true)]
	internal class ILayerLoadedListenerInvoker : Java.Lang.Object, Com.Yandex.Mapkit.Layers.ILayerLoadedListener {
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/layers/LayerLoadedListener", typeof (ILayerLoadedListenerInvoker));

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

		public static new Com.Yandex.Mapkit.Layers.ILayerLoadedListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.ILayerLoadedListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// The instance check happens before the base constructor runs, so a mismatched handle
			// throws InvalidCastException and never becomes a peer.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.layers.LayerLoadedListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The base Dispose still runs after the class reference is released and zeroed, even
			// when no reference was held.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		
		public ILayerLoadedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onLayerLoaded;
#pragma warning disable 0169
		static Delegate GetOnLayerLoadedHandler ()
		{
			// Built lazily and kept in the static field, so the native wrapper is created at most
			// once.
			if (cb_onLayerLoaded == null)
				cb_onLayerLoaded = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnLayerLoaded);
			return cb_onLayerLoaded;
		}

		static void n_OnLayerLoaded (IntPtr jnienv, IntPtr native__this)
		{
			var __this = Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Layers.ILayerLoadedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnLayerLoaded ();
		}
#pragma warning restore 0169

		IntPtr id_onLayerLoaded;
		public void OnLayerLoaded ()
		{
			// id_onLayerLoaded stays IntPtr.Zero until the first call, which is the cue to look it
			// up.
			if (id_onLayerLoaded == IntPtr.Zero)
				id_onLayerLoaded = JNIEnv.GetMethodID (class_ref, "onLayerLoaded", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onLayerLoaded);
		}
	}
}
