/*
 * Wraps a Java tile data source builder so managed code can drive it, and routes Java calls back
 * into a managed implementation. Each member pairs a managed wrapper, which caches its Java method
 * ID on first use and passes arguments as a JValue array, with a static n_ callback that turns JNI
 * handles into managed peers and forwards them to the managed builder. Those callbacks are reached
 * through delegates that the Get...Handler methods build once and keep in static fields. The
 * constructor validates the handle and keeps a global reference to the object's class, which every
 * method lookup uses until Dispose frees it.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Map {
	[Register ("com/yandex/mapkit/map/TileDataSourceBuilder", DoNotGenerateAcw=true)]
	internal class ITileDataSourceBuilderInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder {

		/// <summary>
		/// Ties the Java type name to this class; java_class_ref, taken from it, is the interface
		/// class that Validate tests against, distinct from the per-instance class_ref.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/TileDataSourceBuilder", typeof (ITileDataSourceBuilderInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Set in the constructor to the concrete class of the wrapped object, not the interface,
		/// so GetMethodID resolves against the real implementation; zero after Dispose.
		/// </summary>
		IntPtr class_ref;

		public static new ITileDataSourceBuilder? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return GetObject<ITileDataSourceBuilder> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor takes the handle, so a wrong object throws
			// InvalidCastException before any peer is set up.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.yandex.mapkit.map.TileDataSourceBuilder'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The guard and the reset to zero below make a second Dispose harmless for this field.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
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

		public ITileDataSourceBuilderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Handle is usable here because the base constructor has already taken it; the class
			// comes back as a local reference, kept as a global one, and the local one is freed so
			// it does not pile up in the frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_isValid;
#pragma warning disable 0169
		static Delegate GetIsValidHandler ()
		{
			// Built on first request and shared by all instances, since the field is static; not
			// locked, so concurrent first calls may each build a delegate.
			if (cb_isValid == null)
				cb_isValid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsValid);
			return cb_isValid;
		}

		static bool n_IsValid (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves ownership of the Java reference with the caller; the ! asserts
			// that the peer for this is found.
			global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java reads the managed property and receives its bool as the JNI return value.
			return __this.IsValid;
		}
#pragma warning restore 0169

		IntPtr id_isValid;
		public unsafe bool IsValid {
			get {
				// The ID is cached per instance, so each invoker does one lookup; the "()Z"
				// signature means no arguments and a boolean return.
				if (id_isValid == IntPtr.Zero)
					id_isValid = JNIEnv.GetMethodID (class_ref, "isValid", "()Z");
				// Calls Java isValid on every read; the result is not cached.
				return JNIEnv.CallBooleanMethod (Handle, id_isValid);
			}
		}

		static Delegate? cb_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_;
#pragma warning disable 0169
		static Delegate GetSetImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_Handler ()
		{
			if (cb_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_ == null)
				cb_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_);
			return cb_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_;
		}

		static void n_SetImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Entry from Java: the argument arrives as a raw handle and is wrapped as a managed
			// image URL provider peer before the call is forwarded.
			global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Images.IImageUrlProvider? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Images.IImageUrlProvider> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetImageUrlProvider (p0);
		}
#pragma warning restore 0169

		IntPtr id_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_;
		public unsafe void SetImageUrlProvider (global::Com.Yandex.Mapkit.Images.IImageUrlProvider? p0)
		{
			if (id_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_ == IntPtr.Zero)
				id_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_ = JNIEnv.GetMethodID (class_ref, "setImageUrlProvider", "(Lcom/yandex/mapkit/images/ImageUrlProvider;)V");
			// One JValue slot holds the provider reference; unlike SetZoomRanges, nothing is
			// converted here, so no local reference is freed after the call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_, __args);
		}

		static Delegate? cb_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_;
#pragma warning disable 0169
		static Delegate GetSetProjection_Lcom_yandex_mapkit_geometry_geo_Projection_Handler ()
		{
			if (cb_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ == null)
				cb_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetProjection_Lcom_yandex_mapkit_geometry_geo_Projection_);
			return cb_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_;
		}

		static void n_SetProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Geometry.Geo.IProjection? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geo.IProjection> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetProjection (p0);
		}
#pragma warning restore 0169

		IntPtr id_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_;
		/// <summary>
		/// Same lookup-then-call pattern as the other setters; the projection wrapper's Java
		/// reference goes straight into the single argument slot.
		/// </summary>
		public unsafe void SetProjection (global::Com.Yandex.Mapkit.Geometry.Geo.IProjection? p0)
		{
			if (id_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ == IntPtr.Zero)
				id_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ = JNIEnv.GetMethodID (class_ref, "setProjection", "(Lcom/yandex/mapkit/geometry/geo/Projection;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_, __args);
		}

		static Delegate? cb_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_;
#pragma warning disable 0169
		static Delegate GetSetTileFormat_Lcom_yandex_mapkit_layers_TileFormat_Handler ()
		{
			if (cb_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ == null)
				cb_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTileFormat_Lcom_yandex_mapkit_layers_TileFormat_);
			return cb_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_;
		}

		static void n_SetTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// TileFormat is resolved as a class peer through GetObject, the same way as the
			// interface arguments.
			global::Com.Yandex.Mapkit.Layers.TileFormat? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.TileFormat> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTileFormat (p0);
		}
#pragma warning restore 0169

		IntPtr id_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_;
		public unsafe void SetTileFormat (global::Com.Yandex.Mapkit.Layers.TileFormat? p0)
		{
			// The signature string must match the Java method exactly, or GetMethodID does not
			// find it.
			if (id_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ == IntPtr.Zero)
				id_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ = JNIEnv.GetMethodID (class_ref, "setTileFormat", "(Lcom/yandex/mapkit/layers/TileFormat;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_, __args);
		}

		static Delegate? cb_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_;
#pragma warning disable 0169
		static Delegate GetSetTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_Handler ()
		{
			if (cb_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ == null)
				cb_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_);
			return cb_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_;
		}

		static void n_SetTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Converts the provider handle into a managed tile provider peer before forwarding.
			global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Tiles.ITileProvider? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Tiles.ITileProvider> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTileProvider (p0);
		}
#pragma warning restore 0169

		IntPtr id_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_;
		public unsafe void SetTileProvider (global::Com.Yandex.Mapkit.Tiles.ITileProvider? p0)
		{
			if (id_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ == IntPtr.Zero)
				id_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ = JNIEnv.GetMethodID (class_ref, "setTileProvider", "(Lcom/yandex/mapkit/tiles/TileProvider;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_, __args);
		}

		static Delegate? cb_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_;
#pragma warning disable 0169
		static Delegate GetSetTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_Handler ()
		{
			if (cb_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ == null)
				cb_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_);
			return cb_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_;
		}

		static void n_SetTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Same forwarding path as the other setters, here for the tile URL provider.
			global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Tiles.IUrlProvider? p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Tiles.IUrlProvider> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTileUrlProvider (p0);
		}
#pragma warning restore 0169

		IntPtr id_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_;
		public unsafe void SetTileUrlProvider (global::Com.Yandex.Mapkit.Tiles.IUrlProvider? p0)
		{
			// This setter takes the tiles UrlProvider type, a different Java type from the images
			// ImageUrlProvider passed to SetImageUrlProvider.
			if (id_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ == IntPtr.Zero)
				id_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ = JNIEnv.GetMethodID (class_ref, "setTileUrlProvider", "(Lcom/yandex/mapkit/tiles/UrlProvider;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_, __args);
		}

		static Delegate? cb_setZoomRanges_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetZoomRanges_Ljava_util_List_Handler ()
		{
			if (cb_setZoomRanges_Ljava_util_List_ == null)
				cb_setZoomRanges_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetZoomRanges_Ljava_util_List_);
			return cb_setZoomRanges_Ljava_util_List_;
		}

		static void n_SetZoomRanges_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.ITileDataSourceBuilder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The java.util.List handle is wrapped by JavaList as an IList of ZoomRange; the !
			// only silences the nullable warning on a local declared nullable.
			global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Map.ZoomRange>? p0 = global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Map.ZoomRange>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.SetZoomRanges (p0);
		}
#pragma warning restore 0169

		IntPtr id_setZoomRanges_Ljava_util_List_;
		public unsafe void SetZoomRanges (global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Map.ZoomRange>? p0)
		{
			if (id_setZoomRanges_Ljava_util_List_ == IntPtr.Zero)
				id_setZoomRanges_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setZoomRanges", "(Ljava/util/List;)V");
			// The managed list must become a Java list before the call; ToLocalJniHandle yields a
			// local reference that this method owns.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Map.ZoomRange>.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (Handle, id_setZoomRanges_Ljava_util_List_, __args);
			// Freed only after CallVoidMethod returns, since Java needs the list during the call;
			// skipping this would leak one local reference per call.
			JNIEnv.DeleteLocalRef (native_p0);
		}

	}
}
