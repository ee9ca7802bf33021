/*
 * Lets managed code ask a Java UrlProvider to format a URL for a tile, and lets Java call a
 * managed UrlProvider through n_FormatUrl. FormatUrl passes the tile and version handles as they
 * are and converts the dictionary into a temporary Map reference. It invokes formatUrl by a method
 * ID cached on first use and copies the returned Java string into a managed string. The reverse
 * path wraps the three Java arguments without taking ownership and returns the managed result as a
 * new Java string. Validate gates construction, and the class reference lives until Dispose.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Yandex.Mapkit.Tiles
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.tiles']/interface[@name='UrlProvider']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/tiles/UrlProvider", DoNotGenerateAcw=true)]
	internal class IUrlProviderInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Tiles.IUrlProvider {
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/tiles/UrlProvider", typeof (IUrlProviderInvoker));

		/// <summary>
		/// Global reference to the wrapped object's own class, used only to look up the formatUrl
		/// method ID. Dispose deletes it and sets it to zero.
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

		public static IUrlProvider? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IUrlProvider> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs in the base constructor's argument list, so a handle to an object that is not a
			// UrlProvider is rejected before it is adopted.
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ("Unable to convert instance of type '" + global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.yandex.mapkit.tiles.UrlProvider'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IUrlProviderInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Only the global copy of the class reference is kept. The local one is freed before
			// the constructor returns.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_formatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetFormatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Handler ()
		{
			// The delegate for n_FormatUrl is created once and reused, and the static field keeps
			// it reachable.
			if (cb_formatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_ == null)
				cb_formatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_L) n_FormatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_);
			return cb_formatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_;
		}

		static IntPtr n_FormatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Yandex.Mapkit.Tiles.IUrlProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Tiles.IUrlProvider> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.TileId? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.TileId> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Yandex.Mapkit.Version p1 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Version> (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The Map argument becomes an IDictionary from string to string. As with the other
			// arguments, DoNotTransfer leaves the handle owned by Java.
			global::System.Collections.Generic.IDictionary<string, string?>? p2 = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_p2, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string __ret = __this.FormatUrl (p0!, p1, p2!);
			// NewString creates a local java.lang.String that Java receives as the return value.
			return global::Android.Runtime.JNIEnv.NewString (__ret);
		}
#pragma warning restore 0169

		IntPtr id_formatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_;
		public unsafe string FormatUrl (global::Com.Yandex.Mapkit.TileId p0, global::Com.Yandex.Mapkit.Version p1, global::System.Collections.Generic.IDictionary<string, string?> p2)
		{
			// Looked up against class_ref on the first call, then reused for later calls on this
			// instance.
			if (id_formatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_ == IntPtr.Zero)
				id_formatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_ = JNIEnv.GetMethodID (class_ref, "formatUrl", "(Lcom/yandex/mapkit/TileId;Lcom/yandex/mapkit/Version;Ljava/util/Map;)Ljava/lang/String;");
			// This local Map reference is owned here and is deleted after the Java call.
			IntPtr native_p2 = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (p2);
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (native_p2);
			// With TransferLocalRef, GetString copies the characters and then frees the returned
			// local reference, so nothing from the call is kept on the JNI side.
			string __ret = JNIEnv.GetString (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_formatUrl_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_, __args), JniHandleOwnership.TransferLocalRef)!;
			// Freed only after CallObjectMethod returns, since Java reads the Map during
			// formatUrl.
			JNIEnv.DeleteLocalRef (native_p2);
			return __ret;
		}
	}
}
