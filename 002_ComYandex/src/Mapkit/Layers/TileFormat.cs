/*
 * Exposes a Java enum of tile formats to managed code as a sealed wrapper class. Each static
 * property reads the matching Java enum constant from its static field over JNI on every access
 * and wraps it. ValueOf and Values call the Java enum's own static methods to find a constant by
 * name or to list them all. Managed code cannot add new values: the only constructor is internal
 * and wraps a Java reference that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Layers {

	/// <summary>
	/// <para>Supported tiles formats.</para> 
	/// </summary>
	[global::Android.Runtime.Register ("com/yandex/mapkit/layers/TileFormat", DoNotGenerateAcw=true)]
	public sealed class TileFormat : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.layers']/enum[@name='TileFormat']/value[@name='GEO_JSON']/@managedName"
		[Register ("GEO_JSON")]
		public static global::Com.Yandex.Mapkit.Layers.TileFormat GeoJson {
			get {
				// The id joins the Java field name with its JNI type, so the name part must match
				// the Java constant exactly.
				const string __id = "GEO_JSON.Lcom/yandex/mapkit/layers/TileFormat;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				// A static field read yields a local reference, which TransferLocalRef hands to
				// the wrapper so it is freed.
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.TileFormat> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.layers']/enum[@name='TileFormat']/value[@name='JPG']/@managedName"
		[Register ("JPG")]
		public static global::Com.Yandex.Mapkit.Layers.TileFormat Jpg {
			get {
				const string __id = "JPG.Lcom/yandex/mapkit/layers/TileFormat;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.TileFormat> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.layers']/enum[@name='TileFormat']/value[@name='PNG']/@managedName"
		[Register ("PNG")]
		public static global::Com.Yandex.Mapkit.Layers.TileFormat Png {
			get {
				const string __id = "PNG.Lcom/yandex/mapkit/layers/TileFormat;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.TileFormat> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.layers']/enum[@name='TileFormat']/value[@name='VECTOR2']/@managedName"
		[Register ("VECTOR2")]
		public static global::Com.Yandex.Mapkit.Layers.TileFormat Vector2 {
			get {
				const string __id = "VECTOR2.Lcom/yandex/mapkit/layers/TileFormat;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.TileFormat> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.yandex.mapkit.layers']/enum[@name='TileFormat']/value[@name='VECTOR3']/@managedName"
		[Register ("VECTOR3")]
		public static global::Com.Yandex.Mapkit.Layers.TileFormat Vector3 {
			get {
				const string __id = "VECTOR3.Lcom/yandex/mapkit/layers/TileFormat;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.TileFormat> (__v.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Shared by every property and static method here; it finds the Java enum class once and
		/// caches field and method IDs by their id strings.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/layers/TileFormat", typeof (TileFormat));

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// With ThresholdType, tells the base class which Java class and managed type this wrapper
		/// binds.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Only wraps a Java enum constant that already exists; it never creates a new Java value.
		/// </summary>
		internal TileFormat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/enum[@name='TileFormat']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/yandex/mapkit/layers/TileFormat;", "")]
		public static unsafe global::Com.Yandex.Mapkit.Layers.TileFormat ValueOf (string p0)
		{
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/yandex/mapkit/layers/TileFormat;";
			// The name match is exact and case-sensitive: "PNG" yields the same constant as Png,
			// while "png" or an unknown name makes Java's valueOf throw IllegalArgumentException,
			// and a null name makes it throw NullPointerException, both surfacing here as Java
			// exceptions.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Layers.TileFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Frees the Java copy of the name whether valueOf returned or threw.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.layers']/enum[@name='TileFormat']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/yandex/mapkit/layers/TileFormat;", "")]
		public static unsafe Com.Yandex.Mapkit.Layers.TileFormat[] Values ()
		{
			// Java's values() returns a fresh array on each call, in the Java declaration order,
			// which need not match the order of the properties above; GetArray copies it into a
			// managed array of wrappers and frees the Java array reference.
			return (Com.Yandex.Mapkit.Layers.TileFormat[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/yandex/mapkit/layers/TileFormat;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (Com.Yandex.Mapkit.Layers.TileFormat))!;
		}
	}
}
