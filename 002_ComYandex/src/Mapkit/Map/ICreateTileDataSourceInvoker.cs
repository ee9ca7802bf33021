/*
 * Wraps a Java object that implements the tile-data-source factory interface, so managed code can
 * call its single method, and routes calls from Java into a managed implementation. The
 * constructor checks the handle's Java type and keeps a global reference to the object's runtime
 * class. CreateTileDataSource looks up its Java method ID against that class once and caches it.
 * Dispose releases the class reference. The static n_ method turns raw JNI handles into managed
 * wrappers and forwards the call to the managed method.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.map']/interface[@name='CreateTileDataSource']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/CreateTileDataSource", DoNotGenerateAcw=true)]
	internal class ICreateTileDataSourceInvoker : global::Java.Lang.Object, ICreateTileDataSource {

		/// <summary>
		/// Shared JNI metadata for the Java interface type; java_class_ref, JniPeerMembers and
		/// ThresholdType all read from it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/CreateTileDataSource", typeof (ICreateTileDataSourceInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the runtime class of the wrapped object, taken in the constructor, rather than
		/// the interface class, so it is zero after Dispose.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		IntPtr class_ref;

		public static new ICreateTileDataSource GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ICreateTileDataSource> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument, so a Java object that does not implement the
		/// interface throws InvalidCastException, naming its actual class, before any wrapper is
		/// built.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.yandex.mapkit.map.CreateTileDataSource"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The global reference is deleted at most once and the field is then zeroed, so a
			// second Dispose does nothing here.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ICreateTileDataSourceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass gives a local reference that is valid only in the current JNI frame,
			// so it is promoted to a global one for later method lookups and the local one is
			// freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_createTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_;
#pragma warning disable 0169
		static Delegate GetCreateTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_Handler ()
		{
			if (cb_createTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_ == null)
				cb_createTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_CreateTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_);
			return cb_createTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_;
		}

		static void n_CreateTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The handles belong to the Java caller's frame, so DoNotTransfer leaves ownership
			// there; a null builder from Java reaches the managed method as null.
			global::Com.Yandex.Mapkit.Map.ICreateTileDataSource __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ICreateTileDataSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.CreateTileDataSource (p0!);
		}
#pragma warning restore 0169

		IntPtr id_createTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_;

		public unsafe void CreateTileDataSource (global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder builder)
		{
			// The method ID is resolved once per instance, by name and exact JNI signature,
			// against class_ref and then reused.
			if (id_createTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_ == IntPtr.Zero)
				id_createTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_ = JNIEnv.GetMethodID (class_ref, "createTileDataSource", "(Lcom/yandex/mapkit/map/TileDataSourceBuilder;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (builder);
			JNIEnv.CallVoidMethod (Handle, id_createTileDataSource_Lcom_yandex_mapkit_map_TileDataSourceBuilder_, __args);
		}

	}
}
