/*
 * Mirrors a Java enum of overzoom modes on the managed side. The named constants are read from the
 * Java static fields on each access, and ValueOf and Values call the Java static methods. Every
 * returned Java object is wrapped with TransferLocalRef, so the wrapper owns the reference. All
 * members go through the static _members table bound to the Java class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Layers {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='OverzoomMode']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/layers/OverzoomMode", DoNotGenerateAcw=true)]
	public sealed class OverzoomMode : global::Java.Lang.Enum {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/layers/OverzoomMode", typeof (OverzoomMode));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='OverzoomMode']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/mapkit/layers/OverzoomMode;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Layers.OverzoomMode ValueOf (string? p0)
		{
			// The managed string becomes a Java string local reference that must be freed by hand;
			// the finally block deletes it whether or not the lookup throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// A name that matches no constant makes the Java valueOf throw instead of
				// returning a value.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/yandex/mapkit/layers/OverzoomMode;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.OverzoomMode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='OverzoomMode']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/yandex/mapkit/layers/OverzoomMode;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Layers.OverzoomMode[]? Values ()
		{
			var __rm = _members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/yandex/mapkit/layers/OverzoomMode;", null);
			// GetArray turns the returned Java array into a managed OverzoomMode array, taking
			// over the local reference to the Java array.
			return (global::Com.Yandex.Mapkit.Layers.OverzoomMode[]?) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Yandex.Mapkit.Layers.OverzoomMode));
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='OverzoomMode']/field[@name='DISABLED']"
		[Register ("DISABLED")]
		public static global::Com.Yandex.Mapkit.Layers.OverzoomMode Disabled {
			get {
				// The key joins the Java field name and its type signature; the field is fetched
				// anew on every read.
				const string __id = "DISABLED.Lcom/yandex/mapkit/layers/OverzoomMode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.OverzoomMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='OverzoomMode']/field[@name='ENABLED']"
		[Register ("ENABLED")]
		public static global::Com.Yandex.Mapkit.Layers.OverzoomMode Enabled {
			get {
				const string __id = "ENABLED.Lcom/yandex/mapkit/layers/OverzoomMode;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.OverzoomMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.layers']/class[@name='OverzoomMode']/field[@name='WITH_PREFETCH']"
		[Register ("WITH_PREFETCH")]
		public static global::Com.Yandex.Mapkit.Layers.OverzoomMode WithPrefetch {
			get {
				const string __id = "WITH_PREFETCH.Lcom/yandex/mapkit/layers/OverzoomMode;";

				// Same pattern as Disabled: fetch the static field, then wrap its local reference.
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.OverzoomMode> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the Java class handle from the peer members, the same value as class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps an existing Java reference; managed code gets no constructor for making new
		/// constants.
		/// </summary>
		internal OverzoomMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
}
}
