/*
 * Lets managed code ask a Java TileProvider for a tile, and lets Java call a managed TileProvider
 * through n_Load. Load turns each managed argument into a JNI value: object handles pass directly,
 * while the dictionary and string become new local references. It then calls the Java load method
 * by a cached method ID, adopts the returned RawTile and frees the temporary references. The
 * reverse path converts the four Java arguments to managed objects without taking ownership, runs
 * the managed Load and hands Java a local reference to the result. Validate runs before
 * construction, and class_ref is held until Dispose.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Yandex.Mapkit.Tiles
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.tiles']/interface[@name='TileProvider']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/tiles/TileProvider", DoNotGenerateAcw=true)]
	internal class ITileProviderInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Tiles.ITileProvider {
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/yandex/mapkit/tiles/TileProvider", typeof (ITileProviderInvoker));

		/// <summary>
		/// Global reference to this object's own class, created in the constructor and used for the
		/// load method lookup. It must stay valid until Dispose deletes it.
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

		public static ITileProvider? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ITileProvider> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Checked before the base constructor adopts the handle, so an object that is not a
			// TileProvider throws InvalidCastException naming its actual class.
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ("Unable to convert instance of type '" + global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle) + "' to type 'com.yandex.mapkit.tiles.TileProvider'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITileProviderInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference from GetObjectClass is turned into a global one and freed
			// immediately, so no local reference outlives the constructor.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the Java-to-managed delegate for load on first use and returns the cached
		/// instance afterwards.
		/// </summary>
		static Delegate GetLoad_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_Handler ()
		{
			if (cb_load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_ == null)
				cb_load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLL_L) n_Load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_);
			return cb_load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_;
		}

		static IntPtr n_Load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, IntPtr native_p3)
		{
			global::Com.Yandex.Mapkit.Tiles.ITileProvider __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Tiles.ITileProvider> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.TileId? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.TileId> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Yandex.Mapkit.Version p1 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Version> (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The java.util.Map argument comes through as an IDictionary from string to string.
			// DoNotTransfer leaves the Java caller's reference untouched.
			global::System.Collections.Generic.IDictionary<string, string?>? p2 = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_p2, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string? p3 = global::Android.Runtime.JNIEnv.GetString (native_p3, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.RawTile? __ret = __this.Load (p0!, p1, p2!, p3);
			// ToLocalJniHandle gives Java a local reference to the managed result, or a null
			// reference when the managed Load returned null.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__ret);
		}
#pragma warning restore 0169

		IntPtr id_load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_;
		public unsafe global::Com.Yandex.Mapkit.RawTile? Load (global::Com.Yandex.Mapkit.TileId p0, global::Com.Yandex.Mapkit.Version p1, global::System.Collections.Generic.IDictionary<string, string?> p2, string? p3)
		{
			// The method ID is resolved against class_ref on the first call and reused by later
			// calls on the same instance.
			if (id_load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_ == IntPtr.Zero)
				id_load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "load", "(Lcom/yandex/mapkit/TileId;Lcom/yandex/mapkit/Version;Ljava/util/Map;Ljava/lang/String;)Lcom/yandex/mapkit/RawTile;");
			// Converts the dictionary into a Java Map local reference that this method owns and
			// must delete after the call.
			IntPtr native_p2 = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (p2);
			// NewString makes a java.lang.String local reference. A null p3 becomes a null
			// reference.
			IntPtr native_p3 = JNIEnv.NewString (p3);
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			__args [2] = new JValue (native_p2);
			__args [3] = new JValue (native_p3);
			// TransferLocalRef hands the returned local reference to the RawTile wrapper, so it is
			// not deleted here. A null Java result gives a null RawTile.
			global::Com.Yandex.Mapkit.RawTile? __ret = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.RawTile> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_load_Lcom_yandex_mapkit_TileId_Lcom_yandex_mapkit_Version_Ljava_util_Map_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			// The two temporaries are freed only after the call returns, because Java reads them
			// while load runs.
			JNIEnv.DeleteLocalRef (native_p2);
			JNIEnv.DeleteLocalRef (native_p3);
			return __ret;
		}
	}
}
