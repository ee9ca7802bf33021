/*
 * Wraps a Java geometry object that can carry a point, polyline, polygon, multipolygon, circle or
 * bounding box. The static From methods each take one shape, pass its handle to a matching static
 * Java factory, and wrap the returned Java object as a managed Geometry. The instance getters each
 * call the matching Java getter and wrap the result, so callers get the shape types rather than
 * raw handles. Serialize hands the object to an archive. Every call resolves through the shared
 * static _members table, and the cb_ delegates with their n_ methods route Java calls back into
 * managed overrides.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry
{
    //
    // Union for geo-objects.
    //
    [Register("com/yandex/mapkit/geometry/Geometry", DoNotGenerateAcw=true)]
    public partial class Geometry : global::Java.Lang.Object
    {
        /// <summary>
        /// Creates a Java Geometry through its no-argument constructor; the shape getters then read
        /// whatever the Java object reports.
        /// </summary>
        [Register (".ctor", "()V", "")]
        public unsafe Geometry () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips allocation when a handle is already set, so the runtime or a subclass
            // constructor does not end up with a second Java object.
            if (Handle != IntPtr.Zero)
            {
                return ;
            }

                        const string __id = "()V";
        // The local reference from StartCreateInstance goes to SetHandle with TransferLocalRef,
        // making this peer responsible for it; FinishCreateInstance must follow so the Java
        // constructor runs on that object.
        var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
                    SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (__id, this, null);
        }
        /// <summary>
        /// Callback cache for BoundingBox, built on the first request from GetGetBoundingBoxHandler
        /// and reused afterwards.
        /// </summary>
        static Delegate? cb_getBoundingBox;

        public virtual unsafe global::Com.Yandex.Mapkit.Geometry.BoundingBox? BoundingBox {
            [Register ("getBoundingBox", "()Lcom/yandex/mapkit/geometry/BoundingBox;", "GetGetBoundingBoxHandler")]
            get {
                // Each shape getter follows this pattern: invoke the Java getter virtually, then
                // GetObject wraps the local reference and takes ownership of it; a null handle
                // from Java becomes null here.
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.BoundingBox> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getBoundingBox.()Lcom/yandex/mapkit/geometry/BoundingBox;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

            /// <summary>
            /// Named in the BoundingBox Register attribute; the runtime asks for it when a managed
            /// subclass overrides that property, so Java calls reach the override.
            /// </summary>
            static Delegate GetGetBoundingBoxHandler ()
            {
                if (cb_getBoundingBox == null)
                    cb_getBoundingBox = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBoundingBox);
                return cb_getBoundingBox;
            }

            /// <summary>
            /// Called from Java: finds the managed peer for native__this without owning that
            /// reference, reads the possibly overridden property, and returns a new local JNI
            /// handle to Java.
            /// </summary>
            static IntPtr n_GetBoundingBox (IntPtr jnienv, IntPtr native__this)
            {
                return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Geometry> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).BoundingBox);
            }
        /// <summary>
        /// Same lazy cache as the other cb_ fields, here for the Circle getter's callback.
        /// </summary>
        static Delegate? cb_getCircle;

        public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Circle? Circle {
            [Register ("getCircle", "()Lcom/yandex/mapkit/geometry/Circle;", "GetGetCircleHandler")]
            get {
                // GetObject reuses a registered managed peer for the same Java object when one
                // exists, so repeated reads may return the same wrapper rather than a new one.
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Circle> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getCircle.()Lcom/yandex/mapkit/geometry/Circle;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

            static Delegate GetGetCircleHandler ()
            {
                if (cb_getCircle == null)
                    cb_getCircle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCircle);
                return cb_getCircle;
            }

            /// <summary>
            /// Mirrors n_GetBoundingBox for the circle: borrowed this reference in, new local
            /// reference to the result out.
            /// </summary>
            static IntPtr n_GetCircle (IntPtr jnienv, IntPtr native__this)
            {
                return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Geometry> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Circle);
            }
        static Delegate? cb_getMultiPolygon;

        public virtual unsafe global::Com.Yandex.Mapkit.Geometry.MultiPolygon? MultiPolygon {
            [Register ("getMultiPolygon", "()Lcom/yandex/mapkit/geometry/MultiPolygon;", "GetGetMultiPolygonHandler")]
            get {
                // Returns the multipolygon part as the Java getter reports it, wrapped with
                // ownership of the local reference.
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.MultiPolygon> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMultiPolygon.()Lcom/yandex/mapkit/geometry/MultiPolygon;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

            static Delegate GetGetMultiPolygonHandler ()
            {
                if (cb_getMultiPolygon == null)
                    cb_getMultiPolygon = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMultiPolygon);
                return cb_getMultiPolygon;
            }

            /// <summary>
            /// Java-side callback for MultiPolygon, routing to an override of the property on the
            /// managed peer.
            /// </summary>
            static IntPtr n_GetMultiPolygon (IntPtr jnienv, IntPtr native__this)
            {
                return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Geometry> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).MultiPolygon);
            }
        static Delegate? cb_getPoint;

        public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point? Point {
            [Register ("getPoint", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetPointHandler")]
            get {
                // Returns the point part through the Java getPoint call; the Point type here is
                // the geometry point class, not the property of the same name.
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPoint.()Lcom/yandex/mapkit/geometry/Point;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

            static Delegate GetGetPointHandler ()
            {
                if (cb_getPoint == null)
                    cb_getPoint = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPoint);
                return cb_getPoint;
            }

            static IntPtr n_GetPoint (IntPtr jnienv, IntPtr native__this)
            {
                // Java-side callback for Point, returning a fresh local handle that Java owns
                // after the call.
                return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Geometry> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Point);
            }
        static Delegate? cb_getPolygon;

        public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Polygon? Polygon {
            [Register ("getPolygon", "()Lcom/yandex/mapkit/geometry/Polygon;", "GetGetPolygonHandler")]
            get {
                // Returns the polygon part through Java getPolygon, wrapped the same way as the
                // other shape getters.
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Polygon> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPolygon.()Lcom/yandex/mapkit/geometry/Polygon;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

            static Delegate GetGetPolygonHandler ()
            {
                if (cb_getPolygon == null)
                    cb_getPolygon = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPolygon);
                return cb_getPolygon;
            }

            /// <summary>
            /// Java-side callback for Polygon, using the same borrow-then-return-local-handle steps
            /// as the other n_ getters.
            /// </summary>
            static IntPtr n_GetPolygon (IntPtr jnienv, IntPtr native__this)
            {
                return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Geometry> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Polygon);
            }
        static Delegate? cb_getPolyline;

        public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Polyline? Polyline {
            [Register ("getPolyline", "()Lcom/yandex/mapkit/geometry/Polyline;", "GetGetPolylineHandler")]
            get {
                // Returns the polyline part through Java getPolyline; as with the other getters,
                // no value is cached on the managed side.
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Polyline> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPolyline.()Lcom/yandex/mapkit/geometry/Polyline;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

            static Delegate GetGetPolylineHandler ()
            {
                if (cb_getPolyline == null)
                    cb_getPolyline = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPolyline);
                return cb_getPolyline;
            }

            static IntPtr n_GetPolyline (IntPtr jnienv, IntPtr native__this)
            {
                // Java-side callback for Polyline, routing to an override of that property on the
                // managed peer.
                return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Geometry> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Polyline);
            }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Geometry']/method[@name='fromBoundingBox' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.geometry.BoundingBox']]"
        [Register ("fromBoundingBox", "(Lcom/yandex/mapkit/geometry/BoundingBox;)Lcom/yandex/mapkit/geometry/Geometry;", "")]
        public static unsafe global::Com.Yandex.Mapkit.Geometry.Geometry? FromBoundingBox (global::Com.Yandex.Mapkit.Geometry.BoundingBox? geometry)
        {
            // Each From method follows this shape: pack one handle argument, call the static Java
            // factory, wrap the result, and keep the argument alive in finally.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null bounding box is sent to Java as a null reference; what the Java factory
                // does with it is decided on the Java side.
                __args [0] = new JniArgumentValue (geometry == null ? IntPtr.Zero : ((global::Java.Lang.Object) geometry).Handle);
                // A static call needs no instance, so it goes through StaticMethods, and the
                // method ID is looked up by name and signature on the Geometry class.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("fromBoundingBox.(Lcom/yandex/mapkit/geometry/BoundingBox;)Lcom/yandex/mapkit/geometry/Geometry;", __args);
                // TransferLocalRef hands the factory's local reference to the new wrapper, so the
                // caller does not release it separately.
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geometry> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Prevents geometry from being collected while its raw handle is still in use by
                // the JNI call above.
                GC.KeepAlive (geometry);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Geometry']/method[@name='fromCircle' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.geometry.Circle']]"
        [Register ("fromCircle", "(Lcom/yandex/mapkit/geometry/Circle;)Lcom/yandex/mapkit/geometry/Geometry;", "")]
        public static unsafe global::Com.Yandex.Mapkit.Geometry.Geometry? FromCircle (global::Com.Yandex.Mapkit.Geometry.Circle? geometry)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (geometry == null ? IntPtr.Zero : ((global::Java.Lang.Object) geometry).Handle);
                // Wraps a circle in a Geometry through the Java fromCircle factory; the result
                // reads back through the Circle getter as Java reports it.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("fromCircle.(Lcom/yandex/mapkit/geometry/Circle;)Lcom/yandex/mapkit/geometry/Geometry;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geometry> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (geometry);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Geometry']/method[@name='fromMultiPolygon' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.geometry.MultiPolygon']]"
        [Register ("fromMultiPolygon", "(Lcom/yandex/mapkit/geometry/MultiPolygon;)Lcom/yandex/mapkit/geometry/Geometry;", "")]
        public static unsafe global::Com.Yandex.Mapkit.Geometry.Geometry? FromMultiPolygon (global::Com.Yandex.Mapkit.Geometry.MultiPolygon? polygon)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (polygon == null ? IntPtr.Zero : ((global::Java.Lang.Object) polygon).Handle);
                // Builds a Geometry from a multipolygon; a null polygon is passed as a Java null
                // reference.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("fromMultiPolygon.(Lcom/yandex/mapkit/geometry/MultiPolygon;)Lcom/yandex/mapkit/geometry/Geometry;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geometry> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (polygon);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Geometry']/method[@name='fromPoint' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.geometry.Point']]"
        [Register ("fromPoint", "(Lcom/yandex/mapkit/geometry/Point;)Lcom/yandex/mapkit/geometry/Geometry;", "")]
        public static unsafe global::Com.Yandex.Mapkit.Geometry.Geometry? FromPoint (global::Com.Yandex.Mapkit.Geometry.Point? geometry)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (geometry == null ? IntPtr.Zero : ((global::Java.Lang.Object) geometry).Handle);
                // Builds a Geometry from a single point through Java fromPoint.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("fromPoint.(Lcom/yandex/mapkit/geometry/Point;)Lcom/yandex/mapkit/geometry/Geometry;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geometry> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (geometry);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Geometry']/method[@name='fromPolygon' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.geometry.Polygon']]"
        [Register ("fromPolygon", "(Lcom/yandex/mapkit/geometry/Polygon;)Lcom/yandex/mapkit/geometry/Geometry;", "")]
        public static unsafe global::Com.Yandex.Mapkit.Geometry.Geometry? FromPolygon (global::Com.Yandex.Mapkit.Geometry.Polygon? geometry)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (geometry == null ? IntPtr.Zero : ((global::Java.Lang.Object) geometry).Handle);
                // Builds a Geometry from a polygon through Java fromPolygon, wrapping the returned
                // local reference.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("fromPolygon.(Lcom/yandex/mapkit/geometry/Polygon;)Lcom/yandex/mapkit/geometry/Geometry;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geometry> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (geometry);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='Geometry']/method[@name='fromPolyline' and count(parameter)=1 and parameter[1][@type='com.yandex.mapkit.geometry.Polyline']]"
        [Register ("fromPolyline", "(Lcom/yandex/mapkit/geometry/Polyline;)Lcom/yandex/mapkit/geometry/Geometry;", "")]
        public static unsafe global::Com.Yandex.Mapkit.Geometry.Geometry? FromPolyline (global::Com.Yandex.Mapkit.Geometry.Polyline? polyline)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (polyline == null ? IntPtr.Zero : ((global::Java.Lang.Object) polyline).Handle);
                // Builds a Geometry from a polyline through Java fromPolyline; polyline is kept
                // alive in finally until the call completes.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("fromPolyline.(Lcom/yandex/mapkit/geometry/Polyline;)Lcom/yandex/mapkit/geometry/Geometry;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Geometry> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (polyline);
            }
        }
        static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;

        /// <summary>
        /// Writes this geometry into the given archive by calling Java serialize; a managed
        /// subclass can override it, and Java calls then arrive through the handler below.
        /// </summary>
        [Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
        public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? a)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null archive is passed to Java as a null reference.
                __args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("serialize.(Lcom/yandex/runtime/bindings/Archive;)V", this, __args);
            } finally {
                GC.KeepAlive (a);
            }
        }

            static Delegate GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler ()
            {
                if (cb_serialize_Lcom_yandex_runtime_bindings_Archive_ == null)
                    cb_serialize_Lcom_yandex_runtime_bindings_Archive_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Serialize_Lcom_yandex_runtime_bindings_Archive_);
                return cb_serialize_Lcom_yandex_runtime_bindings_Archive_;
            }

            /// <summary>
            /// Both references are borrowed, so neither is released here; the work is passed to the
            /// virtual Serialize on the managed peer.
            /// </summary>
            static unsafe void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
            {
                global::Com.Yandex.Mapkit.Geometry.Geometry __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Geometry> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                global::Com.Yandex.Runtime.Bindings.IArchive? a = global::Java.Lang.Object.GetObject<Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
                __this.Serialize (a);
            }

        /// <summary>
        /// Exposes the JNI class handle for this type, hiding the base class member of the same
        /// name.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Binds this managed type to its Java class once per type; every getter, factory and
        /// constructor in the class uses it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/Geometry", typeof (Com.Yandex.Mapkit.Geometry.Geometry));

        public override global::Java.Interop.JniPeerMembers? JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType report the Java class and managed type this binding
        /// declares, which the base Java.Lang.Object uses when dispatching calls for this type.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap an existing Java Geometry, such as one returned by the From
        /// factories, with transfer deciding who owns javaReference.
        /// </summary>
        protected Geometry (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
