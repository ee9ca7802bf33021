using Android.Runtime;
using Com.Yandex.Mapkit.Geometry.Geo;
using Com.Yandex.Mapkit.Images;
using Com.Yandex.Mapkit.Layers;
using Com.Yandex.Mapkit.Tiles;

using System.Collections;
using Java.Interop;
using System;
using System.Collections.Generic;
#nullable enable

namespace Com.Yandex.Mapkit.Map
{
	/// <summary>
	/// <para>Builder of <c>com.yandex.mapkit.map.BaseTileDataSource</c>. This instance of <c>IBaseTileDataSourceBuilder</c> is valid until the data source is created. </para>
	/// </summary>
	/// <remarks>
	/// <para>Builder of <c>com.yandex.mapkit.map.BaseTileDataSource</c>. This instance of <c>IBaseTileDataSourceBuilder</c> is valid until the data source is created. </para>
	/// <para tool="javadoc-to-mdoc">Builder of <c>com.yandex.mapkit.map.BaseTileDataSource</c>. This instance of <c>IBaseTileDataSourceBuilder</c> is valid until the data source is created. </para>
	/// <para>Binds the Java BaseTileDataSourceBuilder; every setter returns void, so calls cannot be chained.</para>
	/// </remarks>
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/BaseTileDataSourceBuilder", "", "Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker")]
	public partial interface IBaseTileDataSourceBuilder : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// <para>Check that builder is valid and can be used to create data source.</para>
		/// </summary>
		/// <returns>
		///   <para>
		///   is valid</para>
		/// </returns>
		/// <remarks>
		/// <para>Check that builder is valid and can be used to create data source.</para>
		/// <para tool="javadoc-to-mdoc">Check that builder is valid and can be used to create data source.</para>
		/// </remarks>
		bool IsValid {
			[Register ("isValid", "()Z", "GetIsValidHandler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
			get;
		}


		/// <summary>
		/// <para>Set <c>com.yandex.mapkit.images.ImageUrlProvider</c>  to load images by requests.</para>
		/// </summary>
		/// <param name="imageUrlProvider"><para><c>com.yandex.mapkit.images.ImageUrlProvider</c>  to load images by requests.</para></param>
		/// <remarks>
		/// <para>Set <c>com.yandex.mapkit.images.ImageUrlProvider</c>  to load images by requests.</para>
		/// <para tool="javadoc-to-mdoc">Set <c>com.yandex.mapkit.images.ImageUrlProvider</c>  to load images by requests.</para>
		/// <para>The Java signatures take ImageUrlProvider, Projection, TileFormat, TileProvider and
		/// UrlProvider from separate packages; each .NET type must match the one named in its
		/// signature.</para>
		/// </remarks>
		[Register ("setImageUrlProvider", "(Lcom/yandex/mapkit/images/ImageUrlProvider;)V", "GetSetImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
		void SetImageUrlProvider (IImageUrlProvider? imageUrlProvider);


		/// <summary>
		/// <para>Set <c>com.yandex.mapkit.geometry.geo.Projection</c>  used in image uri template for request (for example 4326 for mapnik).</para>
		/// </summary>
		/// <param name="projection"><para><c>com.yandex.mapkit.geometry.geo.Projection</c>  used in image uri template for request (for example 4326 for mapnik).</para></param>
		/// <remarks>
		/// <para>Set <c>com.yandex.mapkit.geometry.geo.Projection</c>  used in image uri template for request (for example 4326 for mapnik).</para>
		/// <para tool="javadoc-to-mdoc">Set <c>com.yandex.mapkit.geometry.geo.Projection</c>  used in image uri template for request (for example 4326 for mapnik).</para>
		/// </remarks>
		[Register ("setProjection", "(Lcom/yandex/mapkit/geometry/geo/Projection;)V", "GetSetProjection_Lcom_yandex_mapkit_geometry_geo_Projection_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
		void SetProjection (IProjection? projection);


		/// <summary>
		/// <para>Set image <c>com.yandex.mapkit.layers.TileFormat</c>  for request.</para>
		/// </summary>
		/// <param name="tileFormat"><para><c>com.yandex.mapkit.layers.TileFormat</c>  for request.</para></param>
		/// <remarks>
		/// <para>Set image <c>com.yandex.mapkit.layers.TileFormat</c>  for request.</para>
		/// <para tool="javadoc-to-mdoc">Set image <c>com.yandex.mapkit.layers.TileFormat</c>  for request.</para>
		/// </remarks>
		[Register ("setTileFormat", "(Lcom/yandex/mapkit/layers/TileFormat;)V", "GetSetTileFormat_Lcom_yandex_mapkit_layers_TileFormat_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
		void SetTileFormat (TileFormat? tileFormat);


		/// <summary>
		/// <para>Set <c>com.yandex.mapkit.tiles.TileProvider</c>  to load tiles by requests.</para>
		/// </summary>
		/// <param name="tileProvider"><para><c>com.yandex.mapkit.tiles.TileProvider</c>  to load tiles by requests.</para></param>
		/// <remarks>
		/// <para>Set <c>com.yandex.mapkit.tiles.TileProvider</c>  to load tiles by requests.</para>
		/// <para tool="javadoc-to-mdoc">Set <c>com.yandex.mapkit.tiles.TileProvider</c>  to load tiles by requests.</para>
		/// </remarks>
		[Register ("setTileProvider", "(Lcom/yandex/mapkit/tiles/TileProvider;)V", "GetSetTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
		void SetTileProvider (ITileProvider? tileProvider);


		/// <summary>
		/// <para>Set <c>com.yandex.mapkit.tiles.UrlProvider</c>  to load image by requests.</para>
		/// </summary>
		/// <param name="urlProvider"><para><c>com.yandex.mapkit.tiles.UrlProvider</c>  to load image by requests.</para></param>
		/// <remarks>
		/// <para>Set <c>com.yandex.mapkit.tiles.UrlProvider</c>  to load image by requests.</para>
		/// <para tool="javadoc-to-mdoc">Set <c>com.yandex.mapkit.tiles.UrlProvider</c>  to load image by requests.</para>
		/// </remarks>
		[Register ("setTileUrlProvider", "(Lcom/yandex/mapkit/tiles/UrlProvider;)V", "GetSetTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
		void SetTileUrlProvider (IUrlProvider? urlProvider);


		/// <summary>
		/// <para>Set zoom ranges as <c>java.util.List&lt;com.yandex.mapkit.map.ZoomRange&gt;</c> </para>
		/// </summary>
		/// <param name="zoomRanges">
		///   <para><c>java.util.List&lt;com.yandex.mapkit.map.ZoomRange&gt;</c> </para>
		/// </param>
		/// <remarks>
		/// <para>Set zoom ranges as <c>java.util.List&lt;com.yandex.mapkit.map.ZoomRange&gt;</c> </para>
		/// <para tool="javadoc-to-mdoc">Set zoom ranges as <c>java.util.List&lt;com.yandex.mapkit.map.ZoomRange&gt;</c> </para>
		/// <para>A .NET IList is marshalled to java.util.List, so the Java side works on a converted list and
		/// not on the caller's instance.</para>
		/// </remarks>
		[Register ("setZoomRanges", "(Ljava/util/List;)V", "GetSetZoomRanges_Ljava_util_List_Handler:Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilderInvoker, YandexMaps.AndroidBinding")]
		void SetZoomRanges (IList<ZoomRange> zoomRanges);

	}

	/// <summary>
	/// Wraps a Java object that implements BaseTileDataSourceBuilder when no managed class backs
	/// it. Every member forwards to the Java method of the same name.
	/// </summary>
	[global::Android.Runtime.Register ("com/yandex/mapkit/map/BaseTileDataSourceBuilder", DoNotGenerateAcw=true)]
	internal class IBaseTileDataSourceBuilderInvoker : global::Java.Lang.Object, global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder {

		IntPtr class_ref;

		/// <summary>
		/// This hides the inherited GetObject so callers get the interface type directly. The
		/// transfer argument decides whether the wrapper takes over the handle.
		/// </summary>
		public static new IBaseTileDataSourceBuilder? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder> (handle, transfer);
		}

		/// <summary>
		/// This runs inside the base constructor call, so a handle of the wrong Java type throws
		/// before the wrapper takes ownership of it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// JNIEnv.IsInstanceOf also accepts subclasses and other implementers of the Java
			// interface. It rejects only unrelated types.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) + "' to type '" + "com.yandex.mapkit.map.BaseTileDataSourceBuilder" + "'.");
			return handle;
		}

		/// <summary>
		/// The global class reference made in the constructor is released here. It is released
		/// before base disposal, while the peer is still intact.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			// Zeroing the field keeps a second Dispose from deleting the same global reference
			// twice.
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IBaseTileDataSourceBuilderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The method IDs below are looked up on the runtime class of the wrapped object rather
			// than on the interface type. So each invoker carries its own class reference.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// The local class reference only lives until the current native frame ends. It is
			// promoted to a global reference so cached method IDs stay resolvable for the life of
			// this invoker.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The global copy holds the class from here on, so the local reference is dropped to
			// free its slot.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_isValid;
#pragma warning disable 0169
		/// <summary>
		/// The name of this method is given as the handler name in the Register attribute on the
		/// interface member. Renaming one without the other breaks registration when Java calls
		/// into a managed implementation. The delegate is built once and then reused.
		/// </summary>
		static Delegate GetIsValidHandler ()
		{
			if (cb_isValid == null)
				cb_isValid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsValid);
			return cb_isValid;
		}

		/// <summary>
		/// Entry point when Java calls isValid on a managed implementation. DoNotTransfer is used
		/// because the Java side keeps ownership of the caller's reference.
		/// </summary>
		static bool n_IsValid (IntPtr jnienv, IntPtr __this)
		{
			var __obj = GetObject<global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			return __obj.IsValid;
		}
#pragma warning restore 0169

		IntPtr id_isValid;
		public bool IsValid {
			get {
				// A zero ID means it has not been looked up yet. The lookup happens on first use
				// and is cached per instance against class_ref.
				if (id_isValid == IntPtr.Zero)
					id_isValid = JNIEnv.GetMethodID (class_ref, "isValid", "()Z");
				return JNIEnv.CallBooleanMethod  (Handle, id_isValid);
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

		static void n_SetImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_ (IntPtr jnienv, IntPtr __this, IntPtr native_p0)
		{
			var __obj = GetObject<global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			// The argument is wrapped without taking ownership. A null Java argument yields null
			// here; the null-forgiving operator only silences the compiler and adds no check.
			var p0 = GetObject<global::Com.Yandex.Mapkit.Images.IImageUrlProvider> (native_p0, JniHandleOwnership.DoNotTransfer);
			__obj.SetImageUrlProvider (p0!);
		}
#pragma warning restore 0169

		IntPtr id_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_;
		public unsafe void SetImageUrlProvider (global::Com.Yandex.Mapkit.Images.IImageUrlProvider? imageUrlProvider)
		{
			if (id_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_ == IntPtr.Zero)
				id_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_ = JNIEnv.GetMethodID (class_ref, "setImageUrlProvider", "(Lcom/yandex/mapkit/images/ImageUrlProvider;)V");
			// One JValue on the stack holds the single argument, so the call makes no heap
			// allocation.
			JValue* __args = stackalloc JValue [1];
			// A null provider is passed to Java as a null reference. A non-null one must derive
			// from Java.Lang.Object, or the cast throws InvalidCastException.
			__args [0] = new JValue (imageUrlProvider == null ? IntPtr.Zero : ((global::Java.Lang.Object) imageUrlProvider).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setImageUrlProvider_Lcom_yandex_mapkit_images_ImageUrlProvider_, __args);
		}

		static Delegate? cb_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_;
#pragma warning disable 0169
		static Delegate GetSetProjection_Lcom_yandex_mapkit_geometry_geo_Projection_Handler ()
		{
			if (cb_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ == null)
				cb_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetProjection_Lcom_yandex_mapkit_geometry_geo_Projection_);
			return cb_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_;
		}

		static void n_SetProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ (IntPtr jnienv, IntPtr __this, IntPtr native_p0)
		{
			var __obj = GetObject<global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			var p0 = GetObject<global::Com.Yandex.Mapkit.Geometry.Geo.IProjection> (native_p0, JniHandleOwnership.DoNotTransfer);
			__obj.SetProjection (p0!);
		}
#pragma warning restore 0169

		IntPtr id_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_;
		public unsafe void SetProjection (global::Com.Yandex.Mapkit.Geometry.Geo.IProjection? projection)
		{
			if (id_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ == IntPtr.Zero)
				id_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_ = JNIEnv.GetMethodID (class_ref, "setProjection", "(Lcom/yandex/mapkit/geometry/geo/Projection;)V");
			JValue* __args = stackalloc JValue [1];
			// Same marshaling rule as for the image URL provider: null becomes a Java null, and
			// anything else must be a Java.Lang.Object.
			__args [0] = new JValue (projection == null ? IntPtr.Zero : ((global::Java.Lang.Object) projection).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setProjection_Lcom_yandex_mapkit_geometry_geo_Projection_, __args);
		}

		static Delegate? cb_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_;
#pragma warning disable 0169
		static Delegate GetSetTileFormat_Lcom_yandex_mapkit_layers_TileFormat_Handler ()
		{
			if (cb_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ == null)
				cb_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTileFormat_Lcom_yandex_mapkit_layers_TileFormat_);
			return cb_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_;
		}

		static void n_SetTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ (IntPtr jnienv, IntPtr __this, IntPtr native_p0)
		{
			var __obj = GetObject<global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			var p0 = GetObject<global::Com.Yandex.Mapkit.Layers.TileFormat> (native_p0, JniHandleOwnership.DoNotTransfer);
			__obj.SetTileFormat (p0!);
		}
#pragma warning restore 0169

		IntPtr id_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_;
		public unsafe void SetTileFormat (global::Com.Yandex.Mapkit.Layers.TileFormat? tileFormat)
		{
			if (id_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ == IntPtr.Zero)
				id_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_ = JNIEnv.GetMethodID (class_ref, "setTileFormat", "(Lcom/yandex/mapkit/layers/TileFormat;)V");
			JValue* __args = stackalloc JValue [1];
			// TileFormat travels as an object reference, so null is passed through as a Java null.
			__args [0] = new JValue (tileFormat == null ? IntPtr.Zero : ((global::Java.Lang.Object) tileFormat).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setTileFormat_Lcom_yandex_mapkit_layers_TileFormat_, __args);
		}

		static Delegate? cb_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_;
#pragma warning disable 0169
		static Delegate GetSetTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_Handler ()
		{
			if (cb_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ == null)
				cb_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_);
			return cb_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_;
		}

		static void n_SetTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ (IntPtr jnienv, IntPtr __this, IntPtr native_p0)
		{
			var __obj = GetObject<global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			var p0 = GetObject<global::Com.Yandex.Mapkit.Tiles.ITileProvider> (native_p0, JniHandleOwnership.DoNotTransfer);
			__obj.SetTileProvider (p0!);
		}
#pragma warning restore 0169

		IntPtr id_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_;
		public unsafe void SetTileProvider (global::Com.Yandex.Mapkit.Tiles.ITileProvider? tileProvider)
		{
			if (id_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ == IntPtr.Zero)
				id_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_ = JNIEnv.GetMethodID (class_ref, "setTileProvider", "(Lcom/yandex/mapkit/tiles/TileProvider;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (tileProvider == null ? IntPtr.Zero : ((global::Java.Lang.Object) tileProvider).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setTileProvider_Lcom_yandex_mapkit_tiles_TileProvider_, __args);
		}

		static Delegate? cb_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_;
#pragma warning disable 0169
		static Delegate GetSetTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_Handler ()
		{
			if (cb_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ == null)
				cb_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_);
			return cb_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_;
		}

		static void n_SetTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ (IntPtr jnienv, IntPtr __this, IntPtr native_p0)
		{
			var __obj = GetObject<global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			var p0 = GetObject<global::Com.Yandex.Mapkit.Tiles.IUrlProvider> (native_p0, JniHandleOwnership.DoNotTransfer);
			__obj.SetTileUrlProvider (p0!);
		}
#pragma warning restore 0169

		IntPtr id_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_;
		public unsafe void SetTileUrlProvider (global::Com.Yandex.Mapkit.Tiles.IUrlProvider? urlProvider)
		{
			if (id_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ == IntPtr.Zero)
				id_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_ = JNIEnv.GetMethodID (class_ref, "setTileUrlProvider", "(Lcom/yandex/mapkit/tiles/UrlProvider;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (urlProvider == null ? IntPtr.Zero : ((global::Java.Lang.Object) urlProvider).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setTileUrlProvider_Lcom_yandex_mapkit_tiles_UrlProvider_, __args);
		}

		static Delegate? cb_setZoomRanges_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetZoomRanges_Ljava_util_List_Handler ()
		{
			if (cb_setZoomRanges_Ljava_util_List_ == null)
				cb_setZoomRanges_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetZoomRanges_Ljava_util_List_);
			return cb_setZoomRanges_Ljava_util_List_;
		}

		static void n_SetZoomRanges_Ljava_util_List_ (IntPtr jnienv, IntPtr __this, IntPtr native_p0)
		{
			// The same ownership rule applies to the builder itself: the Java caller keeps its
			// reference.
			var __obj = GetObject<global::Com.Yandex.Mapkit.Map.IBaseTileDataSourceBuilder> (jnienv, __this, JniHandleOwnership.DoNotTransfer);
			// The incoming list handle belongs to the Java caller, so it is wrapped with
			// DoNotTransfer and not released here.
			var p0 = global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Map.ZoomRange>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__obj.SetZoomRanges (p0!);
		}
#pragma warning restore 0169

		IntPtr id_setZoomRanges_Ljava_util_List_;
		public unsafe void SetZoomRanges (global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Map.ZoomRange> zoomRanges)
		{
			if (id_setZoomRanges_Ljava_util_List_ == IntPtr.Zero)
				id_setZoomRanges_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setZoomRanges", "(Ljava/util/List;)V");
			// This copies the managed list into a Java list for the call. Each ZoomRange element
			// has to be marshalable to Java.
			IntPtr native_zoomRanges = global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Map.ZoomRange>.ToLocalJniHandle (zoomRanges);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_zoomRanges);
			JNIEnv.CallVoidMethod  (Handle, id_setZoomRanges_Ljava_util_List_, __args);
			// The list handle made above is a local reference owned by this method. Release it
			// once the call returns, or each call leaves one more entry in the thread's local
			// reference table.
			JNIEnv.DeleteLocalRef (native_zoomRanges);
		}

		/// <summary>
		/// Binds this invoker to the Java interface name. java_class_ref, used by Validate,
		/// resolves through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/map/BaseTileDataSourceBuilder", typeof (IBaseTileDataSourceBuilderInvoker));
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Hands the base class the instance's own class for its member lookups, not the interface
		/// class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
}
