/*
 * Wraps two Java types for use from .NET on Android: IProjectionInvoker forwards calls to any Java
 * object implementing the Projection interface, and XYPoint wraps a Java class built from two
 * doubles and read back through getX and getY. The invoker checks the handle's class and keeps a
 * global reference to the object's runtime class. It looks up each method ID on first use and
 * calls it through JNIEnv, wrapping returned local references as managed peers. XYPoint instead
 * sends every call through its static _members table, keyed by name-and-signature strings. Each
 * type also has static n_ callbacks, with delegates created once and cached, so Java can call into
 * the managed implementation.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry.Geo {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/interface[@name='Projection']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/geometry/geo/Projection", DoNotGenerateAcw=true)]
	internal class IProjectionInvoker : global::Java.Lang.Object, IProjection {
		/// <summary>
		/// Global reference to the wrapped object's runtime class, taken in the constructor and
		/// released in Dispose; every id_ method ID is looked up against it, so it must outlive
		/// their use.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Turns a raw handle into the managed IProjection; transfer says whether the reference
		/// passed in becomes owned by the returned peer.
		/// </summary>
		public static IProjection GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IProjection> (handle, transfer)!;
		}

		/// <summary>
		/// Runs inside the base-constructor argument, so a handle whose object is not a Projection
		/// fails with InvalidCastException before the base constructor ever sees it; the message
		/// names the actual Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException ($"Unable to convert instance of type '{JNIEnv.GetClassNameFromInstance (handle)}' to type 'com.yandex.mapkit.geometry.geo.Projection'.");
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after the delete means a second Dispose skips DeleteGlobalRef
			// instead of freeing the same reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IProjectionInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that lives only for the current native
			// frame, so it is promoted to a global one for later lookups and the local one is
			// deleted at once to keep the local reference table from filling.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for Java calls to isValid; the handler creates it on first request and
		/// returns the same instance afterward, and the static field keeps it reachable while
		/// native code may call it.
		/// </summary>
		static Delegate? cb_isValid;
#pragma warning disable 0169
		static Delegate GetIsValidHandler () => cb_isValid ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsValid);

		/// <summary>
		/// Wraps the receiver without taking its reference (DoNotTransfer), because that reference
		/// belongs to the JNI caller, then returns the managed IsValid result.
		/// </summary>
		static bool n_IsValid (IntPtr jnienv, IntPtr native__this)
			=> global::Java.Lang.Object.GetObject<IProjection> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.IsValid;
#pragma warning restore 0169

		/// <summary>
		/// Zero until the first IsValid read; the '()Z' signature used below means no arguments and
		/// a boolean result.
		/// </summary>
		IntPtr id_isValid;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/interface[@name='Projection']/method[@name='isValid' and count(parameter)=0]"
		public bool IsValid {
			get {
				if (id_isValid == IntPtr.Zero)
					id_isValid = JNIEnv.GetMethodID (class_ref, "isValid", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isValid);
			}
		}

		static Delegate? cb_worldToXY_Lcom_yandex_mapkit_geometry_Point_I;
#pragma warning disable 0169
		static Delegate GetWorldToXY_Lcom_yandex_mapkit_geometry_Point_IHandler () => cb_worldToXY_Lcom_yandex_mapkit_geometry_Point_I ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_L) n_WorldToXY_Lcom_yandex_mapkit_geometry_Point_I);

		/// <summary>
		/// Wraps the receiver and the Point argument without taking their references, calls the
		/// managed WorldToXY, and returns the result as a new local reference owned by the JNI
		/// caller.
		/// </summary>
		static IntPtr n_WorldToXY_Lcom_yandex_mapkit_geometry_Point_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Yandex.Mapkit.Geometry.Geo.IProjection __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geo.IProjection> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Geometry.Point p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.WorldToXY (p0, p1));
		}
#pragma warning restore 0169

		IntPtr id_worldToXY_Lcom_yandex_mapkit_geometry_Point_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/interface[@name='Projection']/method[@name='worldToXY' and count(parameter)=2 and parameter[1][@type='com.yandex.mapkit.geometry.Point'] and parameter[2][@type='int']]"
		public unsafe global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint WorldToXY (global::Com.Yandex.Mapkit.Geometry.Point p0, int p1)
		{
			// The signature reads as (Point, int) returning XYPoint; the ID is looked up once and
			// reused on every later call.
			if (id_worldToXY_Lcom_yandex_mapkit_geometry_Point_I == IntPtr.Zero)
				id_worldToXY_Lcom_yandex_mapkit_geometry_Point_I = JNIEnv.GetMethodID (class_ref, "worldToXY", "(Lcom/yandex/mapkit/geometry/Point;I)Lcom/yandex/mapkit/geometry/geo/XYPoint;");
			// Arguments go in declaration order as stack-allocated JValues; a null Point is sent
			// as a zero handle, which Java sees as null.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue (p1);
			// CallObjectMethod returns a local reference, and TransferLocalRef hands it to the new
			// peer, which frees it, so it must not be deleted here; a Java null result comes back
			// as null.
			var __rm = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint>(JNIEnv.CallObjectMethod  (Handle, id_worldToXY_Lcom_yandex_mapkit_geometry_Point_I, __args), JniHandleOwnership.TransferLocalRef);
			return __rm!;
		}

		static Delegate? cb_xyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_I;
#pragma warning disable 0169
		static Delegate GetXyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_IHandler () => cb_xyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_I ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_L) n_XyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_I);

		/// <summary>
		/// Same callback pattern as WorldToXY with the types swapped: an XYPoint and an int come
		/// in, a Point goes out.
		/// </summary>
		static IntPtr n_XyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Yandex.Mapkit.Geometry.Geo.IProjection __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geo.IProjection> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint p0 = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.XyToWorld (p0, p1));
		}
#pragma warning restore 0169

		IntPtr id_xyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/interface[@name='Projection']/method[@name='xyToWorld' and count(parameter)=2 and parameter[1][@type='com.yandex.mapkit.geometry.geo.XYPoint'] and parameter[2][@type='int']]"
		public unsafe global::Com.Yandex.Mapkit.Geometry.Point XyToWorld (global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint p0, int p1)
		{
			// Signature (XYPoint, int) returning Point, cached the same way as the worldToXY ID.
			if (id_xyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_I == IntPtr.Zero)
				id_xyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_I = JNIEnv.GetMethodID (class_ref, "xyToWorld", "(Lcom/yandex/mapkit/geometry/geo/XYPoint;I)Lcom/yandex/mapkit/geometry/Point;");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			__args [1] = new JValue (p1);
			// The returned local reference passes to the Point peer through TransferLocalRef, as
			// in WorldToXY.
			var __rm = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point>(JNIEnv.CallObjectMethod  (Handle, id_xyToWorld_Lcom_yandex_mapkit_geometry_geo_XYPoint_I, __args), JniHandleOwnership.TransferLocalRef);
			return __rm!;
		}

		/// <summary>
		/// Peer member table for the Projection interface; Validate reads java_class_ref from it,
		/// and the JniPeerMembers and ThresholdType overrides return its data.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/geo/Projection", typeof (IProjectionInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// Returns the per-instance class_ref taken from the object, whereas XYPoint returns
			// the static class handle held by _members.
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}

	// Metadata.xml XPath class reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/class[@name='XYPoint']"
	[global::Android.Runtime.Register ("com/yandex/mapkit/geometry/geo/XYPoint", DoNotGenerateAcw=true)]
	public class XYPoint : global::Java.Lang.Object {
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe XYPoint () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle here means the peer is already bound to a Java object, so no new
			// Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			// StartCreateInstance creates the Java object and its local reference is handed to
			// this peer with TransferLocalRef; FinishCreateInstance then completes construction
			// with the same signature.
			SetHandle (_members.InstanceMethods.StartCreateInstance ("()V", GetType (), null).Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		[global::Android.Runtime.Register (".ctor", "(DD)V", "")]
		public unsafe XYPoint (double p0, double p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// Both doubles are passed as p0 then p1, matching the (DD)V signature; the same
			// argument block goes to both creation steps.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			SetHandle (_members.InstanceMethods.StartCreateInstance ("(DD)V", GetType (), __args).Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(DD)V", this, __args);
		}

		/// <summary>
		/// Cached delegate for Java calls to getX, created on the first handler request.
		/// </summary>
		static Delegate? cb_getX;
#pragma warning disable 0169
		static Delegate GetGetXHandler () => cb_getX ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_GetX);

		/// <summary>
		/// Lets a Java call to getX reach the managed GetX, including an override in a subclass,
		/// since GetX is virtual and registered with this handler.
		/// </summary>
		static double n_GetX (IntPtr jnienv, IntPtr native__this)
			=> global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.GetX ();
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/class[@name='XYPoint']/method[@name='getX' and count(parameter)=0]"
		[Register ("getX", "()D", "GetGetXHandler")]
		public virtual unsafe double GetX ()
		{
			// The key joins the method name and JNI signature; _members resolves the method ID
			// from it.
			const string __id = "getX.()D";
			return _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
		}

		static Delegate? cb_getY;
#pragma warning disable 0169
		static Delegate GetGetYHandler () => cb_getY ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_GetY);

		/// <summary>
		/// Same as n_GetX, for getY.
		/// </summary>
		static double n_GetY (IntPtr jnienv, IntPtr native__this)
			=> global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.GetY ();
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/class[@name='XYPoint']/method[@name='getY' and count(parameter)=0]"
		[Register ("getY", "()D", "GetGetYHandler")]
		public virtual unsafe double GetY ()
		{
			const string __id = "getY.()D";
			// Invoked through _members with the key getY.()D, returning the Java double directly.
			return _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
		}

		static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
#pragma warning disable 0169
		static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler () => cb_serialize_Lcom_yandex_runtime_bindings_Archive_ ??= JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);

		/// <summary>
		/// Unlike the receiver, the archive may be null here; it is wrapped without taking its
		/// reference and passed to the overridable Serialize.
		/// </summary>
		static void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
		{
			global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint __this = global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geo.XYPoint> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Yandex.Runtime.Bindings.IArchive? archive = global::Java.Lang.Object.GetObject<global::Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer);
			__this.Serialize (archive);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry.geo']/class[@name='XYPoint']/method[@name='serialize' and count(parameter)=1 and parameter[1][@type='com.yandex.runtime.bindings.Archive']]"
		[Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
		public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? p0)
		{
			const string __id = "serialize.(Lcom/yandex/runtime/bindings/Archive;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The archive goes as its Java handle, or as a zero handle when p0 is null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Only the raw handle sits in __args, so KeepAlive keeps the archive's peer from
				// being collected until the Java call returns, even when the call throws.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Member table for the XYPoint Java class, shared by all instances and holding the method
		/// ID lookups used above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/geo/XYPoint", typeof (XYPoint));

		/// <summary>
		/// This handle belongs to _members; no reference is created here, so this type has nothing
		/// to release in Dispose.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Binds an existing Java object rather than creating one, for example when WorldToXY wraps
		/// its result with TransferLocalRef.
		/// </summary>
		protected XYPoint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
