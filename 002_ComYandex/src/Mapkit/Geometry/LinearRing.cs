/*
 * Wraps a Java linear ring, a geometry made of a list of points, so .NET code can build one from a
 * point list, read the points back, and write the ring to an archive. The list constructor
 * converts the .NET list into a Java list handle before the Java constructor runs and releases
 * that handle afterwards. NativeName is a static call that needs no instance. As with the other
 * bindings, the static _members table resolves every JNI call, and the cb_ delegates with their n_
 * methods send Java calls back to managed overrides.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Yandex.Mapkit.Geometry
{
    //
    // Linear ring geometry.
    //
    [Register("com/yandex/mapkit/geometry/LinearRing", DoNotGenerateAcw=true)]
    public partial class LinearRing : global::Java.Lang.Object
    {
        [Register (".ctor", "()V", "")]
        public unsafe LinearRing () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means the Java object exists, so construction returns
            // without creating another.
            if (Handle != IntPtr.Zero)
            {
                return ;
            }

                        const string __id = "()V";
        var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
                    SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
                    _members.InstanceMethods.FinishCreateInstance (__id, this, null);
        }

        /// <summary>
        /// Builds the ring from a .NET point list, which the Java constructor receives as a
        /// java.util.List.
        /// </summary>
        [Register (".ctor", "(Ljava/util/List;)V", "")]
        public unsafe LinearRing (global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Geometry.Point> points) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (Handle != IntPtr.Zero)
            {
                return ;
            }

                        const string __id = "(Ljava/util/List;)V";
            // Converts points into a local Java list reference that this constructor owns and must
            // delete itself.
            IntPtr native_points = global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.Point>.ToLocalJniHandle (points);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_points);
                var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
                // The new ring's local reference is taken over by this peer before
                // FinishCreateInstance runs the Java constructor with the list argument.
                SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance (__id, this, __args);
            } finally {
                // The list reference is local and owned here, so it is deleted once the
                // constructor has used it, whether construction succeeded or threw.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_points);
                // Keeps the .NET list reachable until the JNI call is done.
                GC.KeepAlive (points);
            }
        }

        public static unsafe string? NativeName {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.yandex.mapkit.geometry']/class[@name='LinearRing']/method[@name='getNativeName' and count(parameter)=0]"
            [Register ("getNativeName", "()Ljava/lang/String;", "")]
            get {
                // Calls the static Java getNativeName and converts the returned Java string to a
                // .NET string, releasing the local reference; a Java null gives null.
                return JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("getNativeName.()Ljava/lang/String;", null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
        /// <summary>
        /// Holds the delegate for n_GetPoints, created on first request and reused afterwards.
        /// </summary>
        static Delegate? cb_getPoints;

        public virtual unsafe global::System.Collections.Generic.IList<global::Com.Yandex.Mapkit.Geometry.Point>? Points {
            [Register ("getPoints", "()Ljava/util/List;", "GetGetPointsHandler")]
            get {
                // Calls Java getPoints and wraps the returned java.util.List as an IList of Point,
                // taking ownership of the local reference.
                return global::Android.Runtime.JavaList<global::Com.Yandex.Mapkit.Geometry.Point>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPoints.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

            static Delegate GetGetPointsHandler ()
            {
                if (cb_getPoints == null)
                    cb_getPoints = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPoints);
                return cb_getPoints;
            }

            /// <summary>
            /// Java-side callback for Points: borrows the this reference, reads the possibly
            /// overridden property, and converts the managed list into a new local Java list
            /// handle.
            /// </summary>
            static IntPtr n_GetPoints (IntPtr jnienv, IntPtr native__this)
            {
                return JavaList<global::Com.Yandex.Mapkit.Geometry.Point>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.LinearRing> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).Points);
            }
        static Delegate? cb_serialize_Lcom_yandex_runtime_bindings_Archive_;

        [Register ("serialize", "(Lcom/yandex/runtime/bindings/Archive;)V", "GetSerialize_Lcom_yandex_runtime_bindings_Archive_Handler")]
        public virtual unsafe void Serialize (global::Com.Yandex.Runtime.Bindings.IArchive? a)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
                // Writes this ring into the archive through Java serialize; a null archive is
                // passed as a Java null reference.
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
            /// Both handles are borrowed, so neither Java reference is released here; the call goes
            /// to the virtual Serialize on the managed peer.
            /// </summary>
            static unsafe void n_Serialize_Lcom_yandex_runtime_bindings_Archive_ (IntPtr jnienv, IntPtr native__this, IntPtr native_archive)
            {
                global::Com.Yandex.Mapkit.Geometry.LinearRing __this = global::Java.Lang.Object.GetObject<Com.Yandex.Mapkit.Geometry.LinearRing> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
                global::Com.Yandex.Runtime.Bindings.IArchive? a = global::Java.Lang.Object.GetObject<Com.Yandex.Runtime.Bindings.IArchive> (native_archive, JniHandleOwnership.DoNotTransfer)!;
                __this.Serialize (a);
            }

        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Binds this managed type to its Java class once per type; constructors, Points,
        /// NativeName and Serialize all resolve JNI IDs through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/yandex/mapkit/geometry/LinearRing", typeof (Com.Yandex.Mapkit.Geometry.LinearRing));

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
        /// Used by the runtime to wrap an existing Java ring; transfer decides whether the peer
        /// takes over javaReference.
        /// </summary>
        protected LinearRing (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }
    }
}
