/*
 * Wraps a Java circle object, built from a center point and a float radius, so .NET code can
 * create one, read its center and radius, and write it to an archive. Every call goes through the
 * shared static _members table, which resolves JNI method IDs by name and signature on the Java
 * class registered for this type. The cb_ delegates and their handler methods carry calls the
 * other way: when Java invokes getCenter, getRadius or serialize on an object whose managed type
 * overrides them, the n_ methods find the managed peer and call its member.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry
{
    //
    // Public interface for a circle.
    // A circle is defined by a center and a radius.
    //
    [Register("com/yandex/mapkit/geometry/Circle", DoNotGenerateAcw=true)]
    public partial class Circle : global::Java.Lang.Object
    {
        [Register (".ctor", "()V", "")]
        public unsafe Circle () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero Handle means a Java object is already attached, as when the runtime or a
            // derived type's constructor set it, so a second Java instance must not be created.
            if (Handle != IntPtr.Zero)
            {
                return ;
            }

                        const string __id = "()V";
        // StartCreateInstance makes the Java object for the runtime type from GetType(), SetHandle
        // takes ownership of the returned local reference, and FinishCreateInstance then completes
        // the Java constructor call with the same signature.
        var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
                    SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (__id, this, null);
        }

        [Register (".ctor", "(Lcom/yandex/mapkit/geometry/Point;F)V", "")]
        public unsafe Circle (global::Com.Yandex.Mapkit.Geometry.Point center, float radius) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
            {
                return ;
            }

                        const string __id = "(Lcom/yandex/mapkit/geometry/Point;F)V";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // A null center is passed to Java as a null reference; the radius goes across as a
                // JNI float with no range check on this side.
                __args [0] = new JniArgumentValue (center == null ? IntPtr.Zero : ((global::Java.Lang.Object) center).Handle);
                __args [1] = new JniArgumentValue (radius);
                var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
                SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                // Keeps center reachable until the call returns, so its Java reference cannot be
                // released by a finalizer while the constructor still uses the raw handle.
                GC.KeepAlive (center);
            }
        }
        /// <summary>
        /// Holds the delegate for n_GetCenter, created on first request and reused for every later
        /// request.
        /// </summary>
        static Delegate? cb_getCenter;

        public virtual unsafe global::Com.Yandex.Mapkit.Geometry.Point? Center {
            [Register ("getCenter", "()Lcom/yandex/mapkit/geometry/Point;", "GetGetCenterHandler")]
            get {
                // Calls Java getCenter and wraps the returned local reference as a Point, taking
                // ownership of it; a null from Java comes back as null.
                return global::Java.Lang.Object.GetObject<global::Com.Yandex.Mapkit.Geometry.Point> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getCenter.()Lcom/yandex/mapkit/geometry/Point;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

            /// <summary>
            /// Named in the getter's Register attribute; supplies the callback the runtime binds
            /// when a managed subclass overrides Center.
            /// </summary>
            static Delegate GetGetCenterHandler ()
            {
                if (cb_getCenter == null)
                    cb_getCenter = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCenter);
                return cb_getCenter;
            }

            /// <summary>
            /// Finds the managed Circle for the Java object without taking ownership of that
            /// reference, reads Center (possibly an override), and returns a new local reference
            /// for Java to consume.
            /// </summary>
            static IntPtr n_GetCenter (IntPtr jnienv, IntPtr native__this)
            {
                return JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Circle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Center);
            }
        static Delegate? cb_getRadius;

        public virtual unsafe float Radius {
            [Register ("getRadius", "()F", "GetGetRadiusHandler")]
            get {
                // The radius is read from Java getRadius on every access; this getter stores
                // nothing on the managed side.
                return _members.InstanceMethods.InvokeVirtualSingleMethod ("getRadius.()F", this, null);
            }
        }

            static Delegate GetGetRadiusHandler ()
            {
                if (cb_getRadius == null)
                    cb_getRadius = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetRadius);
                return cb_getRadius;
            }

            static float n_GetRadius (IntPtr jnienv, IntPtr native__this)
            {
                return global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Circle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Radius;
            }
        static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;

        [Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
        public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? a)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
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
            /// Java-to-managed entry for serialize: both handles are borrowed (DoNotTransfer), so
            /// neither Java reference is released here, and the work is passed to the virtual
            /// Serialize.
            /// </summary>
            static unsafe void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
            {
                global::Com.Yandex.Mapkit.Geometry.Circle __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.Circle> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                global::Com.Yandex.Runtime.Bindings.IArchive? a = global::Java.Lang.Object.GetObject<Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
                __this.Serialize (a);
            }

        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Binds this managed type to its Java class once per type; constructors, getters,
        /// Serialize and class_ref all resolve their JNI class and method IDs through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/Circle", typeof (Com.Yandex.Mapkit.Geometry.Circle));

        public override global::Java.Interop.JniPeerMembers? JniPeerMembers {
            get { return _members; }
        }

        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap an existing Java object; transfer says whether the new peer
        /// takes over javaReference or leaves it with the caller.
        /// </summary>
        protected Circle (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
